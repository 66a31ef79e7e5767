/*
 * Draws a split container's splitter as a filled area, by default in the system control colour. A
 * grip is then centred on it. The grip draws nothing by default because its style is None.
 */
using System.Drawing;
using System.Windows.Forms;

using BraviVia.Misc.Drawing;

namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Summary description for SplitContainerRenderer.
	/// </summary>
	///
	public abstract class SplitContainerRenderer : ImageRenderer
	{
		public SplitContainerRenderer()
		{
			this.Normal.Color = SystemColors.Control;
			this.Style = AreaRendererStyle.SolidColor;
			// m_irGrip is initialised before this constructor body runs, even though it is
			// declared below.
			m_irGrip.Normal.Color = Color.Empty;
			m_irGrip.Style = AreaRendererStyle.None;
		}

		public override void Draw(PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity)
		{
			base.Draw(e, rcDest, state, opacity);
			AreaRenderer ar = m_irGrip.GetFallbackArea(state);
			// The grip size comes from its image when there is one, otherwise from its shape size.
			Size sz = (ar.Image != null) ? ar.Image.Size : ar.ShapeSize;
			Rectangle rc = ObjectAlign.AlignRect(ContentAlignment.MiddleCenter, sz, rcDest);
			m_irGrip.Draw(e, rc, state, opacity);
		}
		public ImageRenderer Grip { get { return m_irGrip; } }
		private ImageRenderer m_irGrip = new ImageRenderer();
	}
}
