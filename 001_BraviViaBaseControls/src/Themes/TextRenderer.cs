/*
 * Draws single- or multi-line text through one StringFormat that holds alignment, wrapping,
 * trimming and hotkey display. Draw and the public properties share this format. Subclasses reach
 * it through Format, as ScrollLabelRenderer does when it clones it.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;

using BraviVia.BaseControls.Themes;
using BraviVia.Misc.Drawing;


namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Summary description for TextRenderer.
	/// </summary>
	[ThemeType(typeof(ITextRenderer))]
	public class TextRenderer : TextRendererBase, ITextRenderer
	{
		private StringFormat m_Format = new StringFormat();

		private TextRenderingHint m_TextRenderingHint = TextRenderingHint.SystemDefault;

		public TextRenderer()
		{
			// Show draws the character that follows '&' underlined instead of drawing the '&'
			// itself.
			m_Format.HotkeyPrefix = HotkeyPrefix.Show;
			this.Align = ContentAlignment.TopLeft;
		}

		#region ITextRenderer interface implementation

		public void Draw(PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity, string text)
		{
			Color c = Color.FromArgb((int)(opacity * 255), GetTextColor(state));

			Font f = this.Font;
			if (f == null) f = Control.DefaultFont;

			// The hint is set on the caller's Graphics and stays set after this call.
			e.Graphics.TextRenderingHint = m_TextRenderingHint;
			// The text is drawn inside the destination rectangle shrunk by Margins.
			e.Graphics.DrawString(text, f, new SolidBrush(c), DrawingHelper.Deflate(rcDest, Margins), m_Format);
		}
		public virtual Size GetTextSize(Graphics gr, string text)
		{
			StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
			// Measures against a 30000-pixel width and rounds up to whole pixels, so a size of
			// 12.2 x 9.5 becomes 13 x 10.
			return Size.Ceiling(gr.MeasureString(text, this.Font, 30000, sf));
		}

		#region Public properties

		public ContentAlignment Align
		{
			// One ContentAlignment maps to two StringFormat settings: horizontal Alignment and
			// vertical LineAlignment.
			get { return AlignConverter.GetContentAlignment(m_Format.Alignment, m_Format.LineAlignment); }
			set
			{
				m_Format.Alignment = AlignConverter.GetHorizontalStringAlignment(value);
				m_Format.LineAlignment = AlignConverter.GetVerticalStringAlignment(value);
			}
		}
		private HotkeyPrefix HotkeyPrefix { get { return m_Format.HotkeyPrefix; } set { m_Format.HotkeyPrefix = value; } }
		public StringTrimming Trimming { get { return m_Format.Trimming; } set { m_Format.Trimming = value; } }
		public bool MultiLine
		{
			// Multi-line means the NoWrap flag is clear; the setter changes only that flag and
			// keeps the others.
			get { return (m_Format.FormatFlags & StringFormatFlags.NoWrap) == 0; }
			set
			{
				if (value)
				{
					m_Format.FormatFlags &= ~StringFormatFlags.NoWrap;
				}
				else
				{
					m_Format.FormatFlags |= StringFormatFlags.NoWrap;
				}
			}
		}
		public TextRenderingHint TextRenderingHint { get { return m_TextRenderingHint; } set { m_TextRenderingHint = value; } }

		#endregion
		#endregion

		#region Protected properties

		protected StringFormat Format {get { return m_Format; }}

		#endregion
	}
}
