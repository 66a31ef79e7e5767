using System;
using System.Windows.Forms;

namespace Elreno.Spezi.Controls.Popup
{
	/// <summary>
	/// The class wraps up the data accompany the popup closed event.
	/// It references the popup itself to allow clients access to the
	/// PopupForm itself.
	/// </summary>
	public class PopupClosedEventArgs : EventArgs
	{
		/// <summary>
		/// Provides acces to the actual popup dialog.
		/// </summary>
		public Form Popup
		{
			get { return popup; }
		}

		/// <summary>
		/// Carries only the form. Anything else a handler needs has to be read from the popup
		/// itself.
		/// </summary>
		public PopupClosedEventArgs(Form popup)
		{
			this.popup = popup;
		}

		private Form popup;
	}
}
