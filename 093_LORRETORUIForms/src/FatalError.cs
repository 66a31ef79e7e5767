/*
 * Shows a modal error box, and only after it is dismissed logs the trace message.
 */
using System.Windows.Forms;
using LORRETOR.Logging;

namespace LORRETOR.UI.Forms
{
	public class FatalError
	{
		public static void Display (string displayMessage, string traceMessage)
		{
			System.Windows.Forms.MessageBox.Show(displayMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			Logger.GetLogger().Error(traceMessage);
		}
	}
}
