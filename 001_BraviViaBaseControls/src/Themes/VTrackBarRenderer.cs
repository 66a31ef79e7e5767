/*
 * Vertical counterpart of the horizontal tick layout: ticks go in a strip as wide as the tick
 * image along the bar's left or right edge and are spread down its height.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.BaseControls.Themes
{
	[ThemeType( typeof( IVTrackBarRenderer ) )]
	public class VTrackBarRenderer : TrackBarRenderer, IVTrackBarRenderer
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
				imgTick.Width,
				rcBar.Height
			);
		}

		protected override Rectangle GetBottomRightTicksRect( 
			Rectangle rcBar,
			Image imgTick
		)
		{
			return new Rectangle( 
				rcBar.Right - imgTick.Width,
				rcBar.Top,
				imgTick.Width,
				rcBar.Height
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
			// Draw calls this only after checking that Tick.Image is set.
			Image imgTick = Tick.Image;

			if( nCount < 2 )
			{
				nCount = 2;
			}

			Rectangle rcImg = new Rectangle( rc.Left, rc.Top, imgTick.Width, imgTick.Height );

			// When the count reaches half the strip height, the strip is tiled instead.
			if( nCount >= ( rc.Height / 2 ) )
			{
				e.Graphics.FillRectangle( new TextureBrush( Tick.GetImage( state ) ), rc );
			}
			else
			{
				for( int i = 0; i < nCount; i++ )
				{
					// E.g. height 90 and 4 ticks give y offsets 0, 30, 60 and 90 from the top.
					rcImg.Y = rc.Top + i * rc.Height / ( nCount - 1 );

					Tick.Draw( e, rcImg, state, opacity );
				}
			}
		}
		#endregion
	}
}
