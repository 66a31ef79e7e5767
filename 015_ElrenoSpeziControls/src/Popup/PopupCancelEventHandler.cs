/*
 * Delegate for handlers that take a sender and PopupCancelEventArgs.
 */
namespace Elreno.Spezi.Controls.Popup {
	public delegate void PopupCancelEventHandler(object sender, PopupCancelEventArgs e);
}
