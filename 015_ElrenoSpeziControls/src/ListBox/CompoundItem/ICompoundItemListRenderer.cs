/*
 * Extends IListItemRenderer with a compound item descriptor, a reference height and width, and
 * hooks for before and after rendering.
 */
namespace Elreno.Spezi.Controls.ListBox.CompoundItem {
	public interface ICompoundItemListRenderer : IListItemRenderer {
		ICompoundItemDescriptor ItemDescriptor { get; set; }
		int ReferenceHeight { get; set; }
		int ReferenceWidth { get; set; }
		void BeforeRendering(object sender);
		void AfterRendering(object sender);
	}
}
