/*
 * Label renderer registered under ILabelRenderer. Each Draw fills the background, writes the text
 * in the colour for the state, faded by opacity, and then paints a border band inside
 * MarginsBorder. The constructor sets a transparent background and a solid black border.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using BraviVia.Misc.Drawing;

namespace BraviVia.BaseControls.Themes 
{	
	[ThemeType(typeof(ILabelRenderer))]
	public class LabelRenderer : TextRendererBase, ILabelRenderer
	{
		#region Member variables

		ImageRenderer		m_BackgroundRenderer = new ImageRenderer();
		PanelRenderer		m_BorderRenderer = new PanelRenderer();

		#endregion

		#region Construction

		//---------------------------------------------------------------------
		public LabelRenderer()
		{
			m_BackgroundRenderer.Style = AreaRendererStyle.SolidColor;
			// Transparent Normal colour means that, by default, the control behind the label shows
			// through.
			m_BackgroundRenderer.SetColor(ControlState.Normal, Color.Transparent);

			// The border is a solid fill; Draw clips it to the margin band, so it appears as a
			// frame.
			m_BorderRenderer.Style = AreaRendererStyle.SolidColor;
			m_BorderRenderer.SetColor(ControlState.Normal, Color.Black);
		}

		#endregion

		#region ILabelRenderer Members

		//---------------------------------------------------------------------
		public System.Drawing.Printing.Margins MarginsBorder
		{
			get
			{
				return m_BorderRenderer.Margins;
			}
			set
			{
				m_BorderRenderer.Margins = value;
			}
		}

		//---------------------------------------------------------------------
		public void Draw(PaintEventArgs e, Rectangle rcDest, ControlState state, 
            double opacity, string text, StringFormat fmt)
		{        
			m_BackgroundRenderer.Draw(e, rcDest, state, opacity);
   
			// Opacity is scaled to an alpha byte and truncated, e.g. 0.5 gives 127; Color.FromArgb
			// only accepts 0 to 255, so opacity must stay within 0..1.
			Color clr = Color.FromArgb((int)(opacity * 255), GetTextColor(state));
			Font fnt = Font;
			// The inherited Font getter already substitutes Control.DefaultFont, so this check
			// matters only if Font is overridden to return null.
			if (fnt == null)
				fnt = Control.DefaultFont;

			e.Graphics.DrawString(text, fnt, new SolidBrush(clr), rcDest, fmt	);
        
			// Null margins skip the border entirely; when set, the clip becomes rcDest minus the
			// deflated interior, so the solid border fill lands only in the margin band.
			if (m_BorderRenderer.Margins != null)
			{
				Rectangle rc = DrawingHelper.Deflate(rcDest, m_BorderRenderer.Margins);
				Region oldClip = e.Graphics.Clip;
				e.Graphics.SetClip(rcDest);
				e.Graphics.SetClip(rc, CombineMode.Exclude);

				m_BorderRenderer.Draw(e, rcDest, state, opacity);
				e.Graphics.Clip = oldClip;
			}
		}
		
		//---------------------------------------------------------------------
		public ImageRenderer Background
		{
			get
			{
				return m_BackgroundRenderer;
			}
		}

		//---------------------------------------------------------------------
		public ImageRenderer Border
		{
			get
			{
				return m_BorderRenderer;
			}
		}

		#endregion
	}
}
