/*
 * Draws a string into a rectangle using a font, two alignments and a table of text colors keyed by
 * ControlState. Colors are read through ControlStateHelper.GetFallbackObject, and a null result
 * yields black. Draw copies the current alignment properties into one reused StringFormat on every
 * call, so property changes apply from the next paint.
 */
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace BraviVia.Spezi.Themes
{
	/// <summary>
	/// Summary description for TextRenderer.
	/// </summary>
	public class TextRenderer : ITextRenderer
	{
		public TextRenderer()
		{
		}
		
		private string				m_Name;
		private Font				m_Font = null;
		private StringAlignment		m_Alignment = StringAlignment.Near;
		private StringAlignment		m_LineAlignment = StringAlignment.Near;
		private StringFormat		m_Format = new StringFormat();
		private Hashtable			m_Colors = new Hashtable();

		public Font Font { get { return m_Font; } set { m_Font = value; } }
		public StringAlignment Alignment { get { return m_Alignment; } set { m_Alignment = value; } }
		public StringAlignment LineAlignment { get { return m_LineAlignment; } set { m_LineAlignment = value; } }

		public Color GetTextColor(ControlState state)
		{
			object obj = ControlStateHelper.GetFallbackObject(m_Colors, state);
			if (obj == null)
				return Color.Black;
			return (Color)obj;
		}
		
		public void SetTextColor(ControlState state, Color Color)
		{
			m_Colors[state] = Color;
		}

		#region IRenderer Members

		public void Draw(string text, PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity)
		{
			m_Format.Alignment = Alignment;
			m_Format.LineAlignment = LineAlignment;
			// Opacity from 0 to 1 becomes the alpha byte: 0.5 gives (int)127.5 = 127. Values
			// outside that range give an alpha outside 0..255, which Color.FromArgb rejects with
			// an exception.
			Color color = Color.FromArgb((int)(opacity * 255), GetTextColor(state));
			Font font = Font;
			// With no font set, the Windows Forms default control font is used.
			if (font == null)
				font = System.Windows.Forms.Control.DefaultFont;
			e.Graphics.DrawString(text, font, new SolidBrush(color), rcDest, m_Format);
		}

		public string Name { get { return m_Name; } set { m_Name = value; } }
		/// <summary>
		/// Null here means the renderer declares no fixed list of states.
		/// </summary>
		public ControlState[] SupportedStates { get { return null; } }
		public Size OriginalSize { get { return Size.Empty; } }
		public ResizeOptions ResizeOptions { get { return ResizeOptions.Full; } }
		public Region Region { get { return null; } }
		#endregion
	}
}
