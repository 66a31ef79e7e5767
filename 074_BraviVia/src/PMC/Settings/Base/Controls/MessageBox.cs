/*
 * Static Show overloads here mirror the Windows Forms message box API. Each shorter overload fills
 * one missing argument with a default (no owner, blank caption, OK button, no icon, first button
 * as default) and forwards, so every call ends in the six-parameter overload. That overload fills
 * in a new MessageBoxWindow, turns the icon enum into a system bitmap and shows the window
 * modally, returning the clicked result.
 */
using System.Windows.Forms;

namespace BraviVia.PMC.Settings.Base.Controls
{
	/// <summary>
	/// Although it derives from Form, the shown code never displays an instance of this class; the
	/// static Show methods display a separate MessageBoxWindow instead.
	/// </summary>
	public class MessageBox : Form
	{
		// Return type, Function name, (Parameters)
		// with two, three, four, and five parameter overloads
		// it can be specified whether control's text, caption, buttons, icon or default button should be set

		public static DialogResult Show(string message) {
			return Show(null, message, "");
		}
		public static DialogResult Show(string message, string caption) {
			return Show(null, message, caption, MessageBoxButtons.OK);
		}
		public static DialogResult Show(string message, string caption, MessageBoxButtons buttons) {
			return Show(null, message, caption, buttons, MessageBoxIcon.None);
		}
		public static DialogResult Show(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
			return Show(null, message, caption, buttons, icon, MessageBoxDefaultButton.Button1);
		}
		public static DialogResult Show(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) {
			// Same as the owner form below, with the owner passed as null.
			return Show(null, message, caption, buttons, icon, defaultButton);
		}
		public static DialogResult Show(IWin32Window owner, string message) {
			return Show(owner, message, "");
		}
		public static DialogResult Show(IWin32Window owner, string message, string caption) {
			return Show(owner, message, caption, MessageBoxButtons.OK);
		}
		public static DialogResult Show(IWin32Window owner, string message, string caption, MessageBoxButtons buttons) {
			return Show(owner, message, caption, buttons, MessageBoxIcon.None);
		}
		public static DialogResult Show(IWin32Window owner, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
			return Show(owner, message, caption, buttons, icon, MessageBoxDefaultButton.Button1);
		}
		public static DialogResult Show(IWin32Window owner, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon iconType, MessageBoxDefaultButton defaultButton) {
			MessageBoxWindow messageBox = new MessageBoxWindow();
			
			// Set parameters
			messageBox.Message = message;
			messageBox.Text = caption;
			// TopMost keeps the dialog above other top-level windows, not just above its owner.
			messageBox.TopMost = true;
            System.Drawing.Icon icon = null;

            // Only Error, Exclamation, Information and Question have cases. Warning, Hand, Stop
            // and Asterisk share enum values with these, so they match too. None leaves icon null,
            // and MessageIcon is then not set.
            switch (iconType)
            {
                case MessageBoxIcon.Error: icon = System.Drawing.SystemIcons.Error; break;
                case MessageBoxIcon.Exclamation: icon = System.Drawing.SystemIcons.Exclamation; break;
                case MessageBoxIcon.Information: icon = System.Drawing.SystemIcons.Asterisk; break;
                case MessageBoxIcon.Question: icon = System.Drawing.SystemIcons.Question; break;
            }
            if (icon != null) messageBox.MessageIcon = icon.ToBitmap();
			
			messageBox.SetButtons(buttons);
			messageBox.SetDefaultButton(defaultButton);
			
			// Force this window to go on top of all open windows as it is a Windows MessageBox equivalent
			messageBox.BringToFront();

			// Display dialog
			return messageBox.ShowDialog(owner);
		}
	}

}
