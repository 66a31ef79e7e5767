/*
 * Delegate signature for SynchronizeScroll events, carrying the sender and ScrollArgs.
 */
namespace Elreno.Spezi.Controls.ScrollBar {
	public delegate void SynchronizeScrollHandler(object sender, ScrollArgs s);
}
