/*
 * Creates a disabled menu entry showing fixed text, such as a heading.
 */
using System.Windows.Forms;

namespace BraviVia.PMC.Tools.PMCSIcon
{
	public class TitleMenuItem : MenuItem
	{
		public TitleMenuItem(string text)
		{
			Enabled = false;
			Text = text;
		}
	}
}
