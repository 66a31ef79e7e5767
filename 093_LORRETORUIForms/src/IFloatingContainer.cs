using System;
using LORRETOR.UI.Palettes;
using System.Drawing;


namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// A floating container is a Window like object (can be a Window or a UserControl) that is able 
	/// to be shown on the screen is a free-floating manner.
	/// </summary>
	public interface IFloatingContainer
	{
		#region Properties
		/// <summary>
		/// Gets or sets current form.
		/// </summary>
		BaseForm CurrentForm { get; set; }
		/// <summary>
		/// Sets a value indicating whether to close the container when the main applications gets the focus again.
		/// </summary>
		bool CloseOnDeactivate { set; }
		
		/// <summary>
		/// Gets or sets the closed event handler.
		/// </summary>
		EventHandler ClosedEventHandler { get; set; }
		/// <summary>
		/// CanHidePalettes and CanClose are read-only, so each container decides them for itself.
		/// </summary>
		TitlebarType TitlebarType { get; set; }
		bool CanHidePalettes { get; }
		bool CanClose { get; }
		bool TopMost { get; set; }
		IntPtr Handle { get; }
		Size Size { get; }
		Point Location { get; set; }
		#endregion
		
		#region Methods
		/// <summary>
		/// The DisplayType argument decides whether the call waits for the container to close.
		/// </summary>
		void ShowContainer(DisplayType aDisplayType);
		void HideContainer();
		void Close();
		/// <summary>
		/// Forces the container visible.
		/// </summary>
		void ForceVisible();
		#endregion
	}
}
