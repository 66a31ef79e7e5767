namespace Elreno.Spezi.Controls.Forms
{
	using System;

	using System.Windows.Forms;

	/// <summary>
	/// Form that is created as a popup window without a dialog frame and title bar
	/// </summary>
	public class FormWithoutTitle : Form , IDisposable
	{
		public static readonly long WS_POPUP = 0x80000000L;
		public static readonly long WS_DLGFRAME = 0x400000L;

		/// <summary>
		///  Initializes a new instance of <see cref="FormWithoutTitle"/> class
		/// </summary>
		public FormWithoutTitle()
		{
		}

		protected override CreateParams CreateParams
		{
			get
			{
				// Setting WS_POPUP and clearing WS_DLGFRAME before the handle is made gives a
				// window with no title bar or dialog frame; the result is cast back to int, so the
				// high popup bit becomes the sign bit.
				CreateParams cp = base.CreateParams;
				long style = cp.Style;
				style |= WS_POPUP;
				style &= ~WS_DLGFRAME;
				cp.Style = (int)style;
				return cp;
			}
		}
	}
}
