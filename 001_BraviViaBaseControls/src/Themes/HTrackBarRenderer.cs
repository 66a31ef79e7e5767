/*
 * Lays out and draws ticks for a horizontal track bar. The base Draw gets a strip as high as the
 * tick image along the bar's top or bottom edge from the two rect methods, then passes that strip
 * to DrawTicks.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.BaseControls.Themes
{
	[ThemeType( typeof( IHTrackBarRenderer ) )]
	public class HTrackBarRenderer : TrackBarRenderer, IHTrackBarRenderer
	{
		#region Constructor

		#endregion

		#region TrackBarRenderer members

		protected override Rectangle GetTopLeftTicksRect( 
			Rectangle rcBar,
			Image imgTick
		)
		{
			return new Rectangle( 
				rcBar.Left,
				rcBar.Top,
				rcBar.Width,
				imgTick.Height
			);
		}

		protected override Rectangle GetBottomRightTicksRect( 
			Rectangle rcBar,
			Image imgTick
		)
		{
			return new Rectangle( 
				rcBar.Left,
				rcBar.Bottom - imgTick.Height,
				rcBar.Width,
				imgTick.Height
			);
		}

		protected override void DrawTicks( 
			PaintEventArgs e,
			Rectangle rc,
			int nCount,
			ControlState state,
			double opacity
		)
		{
			Image imgTick = Tick.Image;

			if( imgTick == null )
			{
				return;
			}

			// A count below 2 is raised to 2, so the divisor nCount - 1 below is never zero.
			if( nCount < 2 )
			{
				nCount = 2;
			}

			Rectangle rcImg = new Rectangle( rc.Left, rc.Top, imgTick.Width, imgTick.Height );

			// When the count reaches half the strip width (ticks about two pixels apart), the
			// strip is tiled with the state's tick image instead of placing each tick.
			if( nCount >= ( rc.Width / 2 ) )
			{
				e.Graphics.FillRectangle( new TextureBrush( Tick.GetImage( state ) ), rc );
			}
			else
			{
				for( int i = 0; i < nCount; i++ )
				{
					// The first tick sits at rc.Left and the last at rc.Left + rc.Width; e.g.
					// width 100 and 3 ticks give x offsets 0, 50 and 100.
					rcImg.X = rc.Left + i * rc.Width / ( nCount - 1 );

					Tick.Draw( e, rcImg, state, opacity );
					
				}
			}
		}
		#endregion
	}
}
