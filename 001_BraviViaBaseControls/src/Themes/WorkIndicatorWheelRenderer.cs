/*
 * Draws a spinning wheel: the inherited image renderer paints the still background, then the
 * Foreground image for the state is drawn on top, rotated about the target's centre by an angle
 * taken from the tick count.
 */
using System;
using BraviVia.Misc.Util;
using System.Drawing;
using BraviVia.Misc.Drawing;
using System.Windows.Forms;

namespace BraviVia.BaseControls.Themes
{
	[ThemeType( typeof( IWorkIndicatorRenderer ) )]
	public class WorkIndicatorWheelRenderer : ImageRenderer, IWorkIndicatorRenderer
	{
		#region Attributes

		private ImageRenderer m_Foreground = new ImageRenderer();
		private int m_nAnimationTime = 360 * 4;
		private int m_nStepsPerLoop = 36;

		#endregion

		#region IWorkIndicatorWheelRenderer Members

		public void Draw(	
			PaintEventArgs e, 
			Rectangle rcDest,
			ControlState state,
			double opacity,
			int nTicks
		)
		{
			base.Draw( e, rcDest, state, opacity );

			Image img = m_Foreground.GetImage( state );
			// E.g. 36 steps and tick 9 give 90 degrees; ticks are not wrapped here, so angles past
			// 360 simply turn further.
			float fAngle = ( float ) nTicks * 360 / m_nStepsPerLoop;

			if ( fAngle == 180.000f )
				fAngle = 180.001f;

			// The translation and rotation are applied to e.Graphics and remain on it after Draw
			// returns.
			e.Graphics.TranslateTransform( rcDest.Left + rcDest.Width / 2, rcDest.Top + rcDest.Height / 2 );
			e.Graphics.RotateTransform( fAngle );
			// Drawn at its own size with its top-left corner at minus half the target size, so the
			// image is centred only when its size matches the target.
			e.Graphics.DrawImageUnscaled( img, -rcDest.Width/2, - rcDest.Height/2 );
		}

		public int AnimationTime
		{
			get
			{
				return m_nAnimationTime;
			}
			set
			{
				m_nAnimationTime = Math.Max( 1, value );
			}
		}

		public int StepsPerLoop
		{
			get
			{
				return m_nStepsPerLoop;
			}
			
			set
			{
				m_nStepsPerLoop = Math.Max( 1, value );
			}
		}

		public ImageRenderer Foreground
		{
			get
			{
				return m_Foreground;
			}
		}

		#endregion
	}
}
