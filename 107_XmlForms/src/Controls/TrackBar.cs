/*
 * TrackBar with an empty OnPaint, so only the base background painting runs.
 */
using System.Windows.Forms;

namespace XmlForms.Controls
{
	public class TrackBar : System.Windows.Forms.TrackBar, IXmlControl
	{
		protected override void OnPaint(PaintEventArgs e)
		{
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);
		}
	}
}
