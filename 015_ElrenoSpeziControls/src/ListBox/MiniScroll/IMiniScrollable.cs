/*
 * Contract that exposes read-only integer EffectiveHeight and EffectiveWidth values.
 */
namespace Elreno.Spezi.Controls.ListBox.MiniScroll {
	public interface IMiniScrollable {
		int EffectiveHeight { get; }
		int EffectiveWidth { get; }
	}
}
