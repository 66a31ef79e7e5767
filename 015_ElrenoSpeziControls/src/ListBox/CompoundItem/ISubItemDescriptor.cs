/*
 * Sub-item contract with a getter object and name, a Draw method, settable bounds, read-only
 * scaled bounds and a write-only scaling factor.
 */
using System.Drawing;
namespace Elreno.Spezi.Controls.ListBox.CompoundItem {
	public interface ISubItemDescriptor {
		object GetterObject { get; }
		string GetterName { get; }
		void Draw(IGalrozaListBox sender, RenderItemArgs args);
		RectangleF Bounds { get; set; }
		RectangleF ScaledBounds { get; }
		SizeF ScalingFactor { set; }
	}
}
