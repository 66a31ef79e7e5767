/*
 * Scrollable contract that takes a float scroll percentage, reports its visible fraction and
 * raises SynchronizeScroll.
 */
using System.Drawing;
namespace Elreno.Spezi.Controls.ScrollBar {
	public interface IScrollable {
		void OnScroll(float percentage);
		event SynchronizeScrollHandler SynchronizeScroll;
		float GetVisibleFraction();
		Size Size { get; set; }
	}
}
