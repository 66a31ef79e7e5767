/*
 * Text renderer variant for text boxes, registered under ITextRenderer. Its MultiLine property
 * always reports false and ignores any value assigned to it.
 */
using System.Drawing;
using System.Windows.Forms;

using BraviVia.BaseControls.Themes;
using BraviVia.Misc.Drawing;


namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Summary description for TextBoxRenderer.
	/// </summary>
	[ThemeType(typeof(ITextRenderer))]
	public class TextBoxRenderer : TextRendererBase, ITextBoxRenderer
	{
		public TextBoxRenderer()
		{}

		#region ITextRenderer interface implementation

		public void Draw(PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity, string text)
		{
			Color c = Color.FromArgb((int)(opacity * 255), GetTextColor(state));

			Font f = this.Font;
			if (f == null) f = Control.DefaultFont;
		}
		public bool MultiLine
		{
			get { return false; }
			set { }
		}
		
		#endregion
	}
}
