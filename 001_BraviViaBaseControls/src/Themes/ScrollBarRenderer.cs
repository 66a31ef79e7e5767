/*
 * Shared drawing for horizontal and vertical scroll bars. Draw receives rectangles that have
 * already been computed for both arrow buttons, both track halves and the thumb. It paints the
 * background under the track and the buttons, then each part with its own renderer. The thumb is
 * drawn with a button renderer that carries the grip image. A part that matches the active element
 * is drawn in the Down state unless the whole bar is disabled.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Summary description for ScrollBarRenderer.
	/// </summary>
	public abstract class ScrollBarRenderer : RendererBase, IScrollBarRenderer
	{
		private ImageRenderer m_irGrip = new ImageRenderer();
		private ImageRenderer m_irBgd = new ImageRenderer();
		private ImageRenderer m_irMinArrow = new ImageRenderer();
		private ImageRenderer m_irMaxArrow = new ImageRenderer();
		private ImageRenderer m_irMinBar = new ImageRenderer();
		private ImageRenderer m_irMaxBar = new ImageRenderer();

		private ButtonRenderer m_brThumb = new ButtonRenderer();

		public ScrollBarRenderer()
		{
			// Every part renderer except Grip gets this renderer as Owner.
			m_irBgd.Owner = this;
			m_irMinArrow.Owner = this;
			m_irMaxArrow.Owner = this;
			m_irMinBar.Owner = this;
			m_irMaxBar.Owner = this;
			m_brThumb.Owner = this;
		}

		/// <summary>
		/// States reported through SupportedStates.
		/// </summary>
		private static readonly ControlState[] m_states = { ControlState.Normal, ControlState.Disabled };

		public void Draw(PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity, Rectangle rcBtnMin, Rectangle rcBtnMax, Rectangle rcAreaMin, Rectangle rcAreaMax, Rectangle rcThumb, ActiveTrackElement ase, ScrollBarLayout layout)
		{
			// Background image:
			m_irBgd.Draw(e, Rectangle.Union(rcAreaMin, rcAreaMax), state, opacity);
			m_irBgd.Draw(e, rcBtnMin, state, opacity);
			m_irBgd.Draw(e, rcBtnMax, state, opacity);

			m_irMinArrow.Draw(e, rcBtnMin, GetTrueState(state, ase, ActiveTrackElement.MinArrow), opacity);
			m_irMaxArrow.Draw(e, rcBtnMax, GetTrueState(state, ase, ActiveTrackElement.MaxArrow), opacity);
			m_irMinBar.Draw(e, rcAreaMin, GetTrueState(state, ase, ActiveTrackElement.MinBar), opacity);
			m_irMaxBar.Draw(e, rcAreaMax, GetTrueState(state, ase, ActiveTrackElement.MaxBar), opacity);
			// An empty thumb rectangle skips the thumb and its grip.
			if (rcThumb.Width > 0 && rcThumb.Height > 0)
			{
				ControlState csThumb = GetTrueState(state, ase, ActiveTrackElement.Thumb);
				m_brThumb.Draw(e, rcThumb, csThumb, opacity, null, m_irGrip);
			}
		}

		public override System.Drawing.Size OriginalSize
		{
			get
			{
				Image img = (m_irBgd != null) ? m_irBgd.Image : null;
				return (img != null) ? img.Size : base.OriginalSize;
			}
		}
		public override ControlState[] SupportedStates { get { return m_states; } }

		public ImageRenderer Grip { get { return m_irGrip; } set { m_irGrip = value; } }
		public ImageRenderer Background { get { return m_irBgd; } }
		public ImageRenderer MinArrow { get { return m_irMinArrow; } }
		public ImageRenderer MaxArrow { get { return m_irMaxArrow; } }
		public ImageRenderer MinBar { get { return m_irMinBar; } }
		public ImageRenderer MaxBar { get { return m_irMaxBar; } }
		public ButtonRenderer Thumb { get { return m_brThumb; } }

		private ControlState GetTrueState(ControlState state, ActiveTrackElement ase, ActiveTrackElement desired)
		{
			// Disabled overrides any pressed part. Otherwise only the part equal to the active
			// element is shown as Down.
			if (state == ControlState.Disabled) return state;
			return (ase == desired) ? ControlState.Down : state;
		}
	}
}
