/*
 * Draws a progress bar in three layers: a background image over the whole area, a foreground bar
 * whose width follows the value, and optional centred text. The bar is drawn in one of four ways
 * chosen by DrawingMode. The two tiling modes share a cached foreground bitmap that is redrawn to
 * the bar height. Setting DrawingMode clears that cache.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;

using BraviVia.BaseControls.Themes;
using BraviVia.Misc.Drawing;

namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Summary description for ProgressBarRenderer.
	/// </summary>
	[ThemeType(typeof(IProgressBarRenderer))]
	public class ProgressBarRenderer : RendererBase, IProgressBarRenderer
	{
		/// <summary>
		/// Selects how Draw fills the bar rectangle; the default is Tile.
		/// </summary>
		public enum ModeType
		{
			StretchToControl,
			StretchToValue,
			Tile,
			TileToRange,
		}

		/// <summary>
		/// Cached foreground image, rebuilt at the bar height by GetAdjustedFgdImage and cleared
		/// when DrawingMode is set.
		/// </summary>
		private Image m_imgFgdAdjusted = null;

		private ImageRenderer m_irTile = new ImageRenderer();
		private ImageRenderer m_irBgd = new ImageRenderer();
		private ImageRenderer m_irFgd = new ImageRenderer();

		private TextRenderer m_TextRenderer = new TextRenderer();

		private Margins m_BarMargins = new Margins(0, 0, 0, 0);

		private ModeType m_DrawingMode = ModeType.Tile;

		public ProgressBarRenderer()
		{
			m_TextRenderer.Align = ContentAlignment.MiddleCenter;
		}

		public void Draw(PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity, int min, int max, int val, string text)
		{
			// Draw background image
			m_irBgd.Draw(e, rcDest, state, opacity);

			// Draw bar image
			Rectangle rcBar = DrawingHelper.Deflate(rcDest, m_BarMargins);
			int range = max - min;
			// The bar width is scaled from the inner width. Example: inner width 200, min 0, max
			// 50, val 20 gives 200*20/50 = 80. An empty or inverted range gives width 0.
			int x = (range > 0) ? rcBar.Width * (val - min) / range : 0;
			rcBar.Width = x;
			switch (DrawingMode)
			{
				// Stretches the whole foreground image into the value-sized rectangle.
				case ModeType.StretchToValue:
					m_irFgd.Draw(e, rcBar, state, opacity);
					break;

				// Draws the foreground across the full control but clips it to the bar, so more of
				// one fixed image shows as the value grows.
				case ModeType.StretchToControl:
					e.Graphics.SetClip(rcBar);
					m_irFgd.Draw(e, rcDest, state, opacity);
					// Clears the clip so that the text drawn afterwards is not cut to the bar.
					e.Graphics.ResetClip();
					break;

				// Passes the raw value offset, so each unit of value becomes one tile repetition
				// (see DrawStretchedToControl).
				case ModeType.TileToRange:
					DrawStretchedToControl(e, rcBar, state, opacity, val - min, range);
					break;

				case ModeType.Tile:
					DrawTiledBar(e, rcBar, state, opacity);
					break;
			}
			
			// Draw text
			if (text != null && text != string.Empty)
			{
				// The font is bold Arial at half the control height. A new font is created only
				// when that size changes.
				float sz = rcDest.Height * 0.5f;
				if (m_TextRenderer.Font == null || m_TextRenderer.Font.Size != sz)
				{
					m_TextRenderer.Font = new Font("Arial", sz, FontStyle.Bold);
				}
				m_TextRenderer.Draw(e, rcDest, state, opacity, text);
			}
		}

		public override System.Drawing.Size OriginalSize
		{
			get
			{
				// The preferred size is the background image size when one is set, otherwise the
				// base size.
				Image img = (m_irBgd != null) ? m_irBgd.Image : null;
				return (img != null) ? img.Size : base.OriginalSize;
			}
		}
		public TextRenderer Text { get { return m_TextRenderer; } }
		public ImageRenderer Background { get { return m_irBgd; } }
		public ImageRenderer Foreground { get { return m_irFgd; } }
		public Margins BarMargins { get { return m_BarMargins; } set { m_BarMargins = value; } }
		public ModeType DrawingMode
		{
			get { return m_DrawingMode; }
			set
			{
				m_DrawingMode = value;
				m_imgFgdAdjusted = null;
			}
		}

		#region Helpers

		/// <summary>
		/// Returns the foreground image for the state, composed at the requested height. It is
		/// rebuilt only when there is no cache yet or a positive height differs from the cached
		/// one. As a side effect, Foreground.Style is set to CompositeImage, and that setting stays
		/// on Foreground.
		/// </summary>
		private Image GetAdjustedFgdImage(ControlState state, int nHeight)
		{
			Image img = m_irFgd.GetImage(state);

			if (img == null) return null;
			if (m_imgFgdAdjusted == null || (m_imgFgdAdjusted.Height != nHeight && nHeight > 0))
			{
				m_imgFgdAdjusted = new Bitmap(img.Width, nHeight);
				Graphics gr = Graphics.FromImage(m_imgFgdAdjusted);
				PaintEventArgs eAdjusted = new PaintEventArgs(gr, new Rectangle(0, 0, img.Width, nHeight));
				m_irFgd.Style = AreaRendererStyle.CompositeImage;
				m_irFgd.Draw(eAdjusted, eAdjusted.ClipRectangle, state, 1);
			}
			return m_imgFgdAdjusted;
		}
		private void DrawTiledBar(PaintEventArgs e, Rectangle rc, ControlState state, double opacity)
		{
			Image img = GetAdjustedFgdImage(state, rc.Height);
			if (img == null) return;
			int w = img.Width;
			// Rounds up to whole tiles. Example: width 50 with 16-pixel tiles gives (50+15)/16 = 4
			// tiles, so the drawn width is 64.
			int count = (w > 0) ? ((rc.Width + w - 1) / w) : 0;
			rc.Width = img.Width * count;
			m_irTile.SetImage(state, img);
			m_irTile.Style = AreaRendererStyle.TiledImage;
			m_irTile.Draw(e, rc, state, opacity);
		}
		private void DrawStretchedToControl(PaintEventArgs e, Rectangle rc, ControlState state, double opacity, int val, int range)
		{
			// A zero or negative value draws nothing.
			if (val <= 0) return;

			Image imgAdj = GetAdjustedFgdImage(state, rc.Height);
			if (imgAdj == null) return;
			Brush brush = new TextureBrush(imgAdj);
			// Builds a strip that is val tiles wide. Example: 4-pixel tiles and val 30 give a
			// 120-pixel bitmap, which is then stretched into the bar rectangle.
			Image img = new Bitmap(imgAdj.Width * val, imgAdj.Height);
			Graphics gr = Graphics.FromImage(img);
			gr.FillRectangle(brush, 0, 0, img.Width, img.Height);
			gr.Dispose();
			brush.Dispose();
			m_irTile.SetImage(state, img);
			m_irTile.Style = AreaRendererStyle.StretchedImage;
			m_irTile.Draw(e, rc, state, opacity);
			img.Dispose();
		}
		#endregion
	}
}
