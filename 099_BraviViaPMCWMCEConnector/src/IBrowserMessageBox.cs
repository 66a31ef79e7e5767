/*
 * Declares a message box call that also takes a TimeSpan duration, unlike MessageBox.Show.
 */
namespace BraviVia.PMC.WMCEConnector
{
	using System;
	using System.Windows.Forms;

	public interface IBrowserMessageBox
	{
		DialogResult Show(IWin32Window anOwner, string aMessage, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon anIcon, MessageBoxDefaultButton aDefaultButton, TimeSpan aDuration);
	}
}
