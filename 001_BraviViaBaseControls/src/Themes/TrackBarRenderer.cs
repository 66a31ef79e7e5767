/*
 * Draws a track bar from five sub-renderers: background, bar, tick image, slider button and a
 * dotted focus frame. Draw paints them back to front and leaves tick placement to subclasses
 * through three abstract methods, which the horizontal and vertical renderers implement for their
 * axis. The constructor sets the tick, slider-focus and focus-frame styles; the images come from
 * outside through the sub-renderer properties.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.BaseControls.Themes
{
	public abstract class TrackBarRenderer : RendererBase, ITrackBarRenderer
	{
		#region Constants

		/// <summary>
		/// Only Normal and Disabled are reported as supported states.
		/// </summary>
		private static readonly ControlState[] m_states = new ControlState[]{
				 ControlState.Normal, ControlState.Disabled
		};

		#endregion

		public TrackBarRenderer()
		{
			m_irTick.Style = AreaRendererStyle.NormalImage;

			// The slider's own focus drawing is turned off; focus is shown by the frame around the
			// whole control instead.
			m_brSlider.Focus.Style = AreaRendererStyle.None;

			// The focus frame is a dotted black outline inset one pixel on each side, with a
			// transparent fill so the track bar shows through.
			m_arFocus.Margins = new System.Drawing.Printing.Margins( 1, 1, 1, 1 );
			m_arFocus.Style = AreaRendererStyle.Rectangle;
			m_arFocus.ShapeBorder.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			m_arFocus.ShapeBorder.Color = Color.Black;
			m_arFocus.Color = Color.Transparent;

		}

		#region Methods: Specific for ITrackBarRenderer

		public void Draw( PaintEventArgs e,
					Rectangle rcDest, ControlState state, double opacity,
					Rectangle rcBar, Rectangle rcSlider, Orientation o, 
					TickStyle tickStyle, int nTickCount )
		{
			// Background
			m_irBgd.Draw( e, rcDest, state, opacity );

			// Bar
			m_irBar.Draw( e, rcBar, state, opacity );

			// Ticks
			Image imgTick = Tick.Image;
			// Without a tick image no ticks are drawn, and the subclass rect methods, which read
			// that image's size, are not called.
			if( imgTick != null )
			{
				// TickStyle.Both matches both tests, so ticks are drawn on each side.
				if( tickStyle == TickStyle.TopLeft || tickStyle == TickStyle.Both )
				{
					this.DrawTicks( e, GetTopLeftTicksRect( rcBar, imgTick ), nTickCount, state, opacity );
				}
				if( tickStyle == TickStyle.BottomRight || tickStyle == TickStyle.Both )
				{
					DrawTicks( e, GetBottomRightTicksRect( rcBar, imgTick ), nTickCount, state, opacity );
				}
			}

			// Slider
			if( rcSlider.Width > 0 && rcSlider.Height > 0 )
			{
				m_brSlider.Draw( e, 
					rcSlider, 
					state, 
					opacity,
					null,
					null);
			}

			// Focused is tested as a flag bit, so it still matches when combined with other
			// states.
			if( ( state & ControlState.Focused ) != 0 )
			{
				m_arFocus.Draw( e, rcDest, opacity );
			}
		}

		public Size GetSliderSize()
		{
			// The slider size is taken straight from the slider button's image.
			return Slider.Image.Size;
		}

		#endregion

		#region Methods: Specific for RendererBase

		public override ControlState[] SupportedStates
		{
			get
			{
				return m_states;
			}
		}

		public override Size OriginalSize
		{
			get
			{
				// The original size is that of the bar's Normal image, or Size.Empty when none is
				// set.
				Image img = m_irBar.GetImage( ControlState.Normal );

				if( img != null )
				{
					return img.Size;
				}

				return Size.Empty;
			}
		}

		#endregion

		#region Sub-renderes

		public ImageRenderer Background
		{
			get
			{
				return m_irBgd;
			}
		}

		public ImageRenderer Bar
		{
			get
			{
				return m_irBar;
			}
		}

		public ImageRenderer Tick
		{
			get
			{
				return m_irTick;
			}
		}

		public ButtonRenderer Slider
		{
			get
			{
				return m_brSlider;
			}
		}

		public AreaRenderer Focus
		{
			get
			{
				return m_arFocus;
			}
		}

		#endregion



		#region Virtual methods

		protected abstract Rectangle GetTopLeftTicksRect( 
			Rectangle rcBar,
			Image imgTick
		);

		protected abstract Rectangle GetBottomRightTicksRect( 
			Rectangle rcBar,
			Image imgTick
		);

		protected abstract void DrawTicks( 
			PaintEventArgs e,
			Rectangle rcBar,
			int nCount,
			ControlState state,
			double opacity
		);

		#endregion

		#region Attributes

		// Sub-renderers
		private ImageRenderer m_irBgd = new ImageRenderer();
		private ImageRenderer m_irBar = new ImageRenderer();
		private ImageRenderer m_irTick = new ImageRenderer();
		private ButtonRenderer m_brSlider = new ButtonRenderer();
		private AreaRenderer m_arFocus = new AreaRenderer();

		#endregion
	}
}
