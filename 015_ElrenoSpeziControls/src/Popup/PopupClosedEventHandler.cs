/*
 * Delegate for handlers that take a sender and PopupClosedEventArgs.
 */
namespace Elreno.Spezi.Controls.Popup {
	public delegate void PopupClosedEventHandler(object sender, PopupClosedEventArgs e);
}
