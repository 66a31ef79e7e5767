using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elreno.Spezi.Controls.Popup 
{
	/// <summary>
	/// This class wraps the event data for the popup event
	/// <c>Popup</c>. This event is fired when the popup that is
	/// about to be displayed is shown. This event can be vetoed
	/// before the popup is displayed.
	/// </summary>
	public class PopupCancelEventArgs : EventArgs
	{
		/// <summary>
		/// This constructor sets up the event data for the popup event.
		/// It takes the actual popup form and the location that the
		/// event has been fired at (aka the cursor location).
		/// </summary>
		/// <param name="popup">The actual popup form.</param>
		/// <param name="location">The location that the popup is to be displayed.</param>
		public PopupCancelEventArgs(Form popup, Point location)
		{
			this.popup = popup;
			this.location = location;
			// A popup starts out allowed. Handlers set Cancel to veto it, and because all handlers
			// share this object, a later handler sees and can undo an earlier veto.
			this.cancel = false;
		}

		/// <summary>
		/// This property provides access to the actual popup form.
		/// </summary>
		public Form Popup
		{
			get { return popup; }
		}

		/// <summary>
		/// This property provides access to the location that the
		/// popup is about to be displayed at.
		/// </summary>
		public Point CursorLocation
		{
			// Returns the location given to the constructor, unchanged.
			get { return location; }
		}

		/// <summary>
		/// This property is used to indicate whether the event has been
		/// processed or not.
		/// </summary>
		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}

		private bool cancel;

		private Point location;

		private Form popup;
	}
}
