/*
 * Draws an animated busy bar. Each Draw builds a tile twice as wide as the target is high, shades
 * it with Color1, crosses it with a slanted band shaded with Color2, and fills the target with
 * that tile as a texture shifted sideways by the tick count. Setting Color1 or Color2 rebuilds
 * that colour's light-to-dark blend, which GetBrush uses for the vertical gradient. AnimationTime
 * and StepsPerLoop are kept at 1 or more, and StepsPerLoop is how many ticks one full shift of the
 * tile takes.
 */
using System;
using BraviVia.Misc.Util;
using BraviVia.Misc.Drawing;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace BraviVia.BaseControls.Themes
{
	[ThemeType( typeof( IWorkIndicatorRenderer ) )]
	public class WorkIndicatorRenderer : RendererBase, IWorkIndicatorRenderer
	{
		private Color m_Color1;
		private Color m_Color2;
		private ColorBlend m_ColorBlend1;
		private ColorBlend m_ColorBlend2;
		private int m_nAnimationTime = 500;
		private int m_nStepsPerLoop = 16;

		#region WorkIndicatorRenderer Members

		public WorkIndicatorRenderer()
		{
			// Set through the properties so the blends are built too; writing the fields directly
			// would leave them null.
			Color1 = Color.LightGray;
			Color2 = Color.RoyalBlue;
		}

		public void Draw(	
			PaintEventArgs e, 
			Rectangle rcDest,
			ControlState state,
			double opacity,
			int nTicks
		)
		{
			if( rcDest.Width > 0 && rcDest.Height > 0)
			{
				e.Graphics.FillRectangle( GetBrush( rcDest.Size, nTicks ), rcDest );
			}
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

		public Color Color1
		{
			get
			{
				return m_Color1;
			}

			set
			{
				m_Color1 = value;
				m_ColorBlend1 = CreateColorBlend( value );
			}
		}

		public Color Color2
		{
			get
			{
				return m_Color2;
			}

			set
			{
				m_Color2 = value;
				m_ColorBlend2 = CreateColorBlend( value );
			}
		}

		#endregion

		#region Private functions

		private Brush GetBrush( Size sz, int nPos )
		{
			int nHeight = sz.Height;
			
			// The tile is 2h by h, so the pattern repeats every two target heights along the
			// width.
			Image imgAnim = new Bitmap( 2 * nHeight, nHeight );	// Buffer image
			int nW = imgAnim.Width;
			int nH = imgAnim.Height;

			Graphics g = Graphics.FromImage( imgAnim );
			LinearGradientBrush lgBrush = new LinearGradientBrush( 
				new Rectangle( new Point( 0, 0 ), imgAnim.Size ), 
				m_Color1, m_Color2, 90, false );
			lgBrush.InterpolationColors = m_ColorBlend1;
			g.FillRectangle( lgBrush, 0, 0, nW, nH );

			// Parallelogram from the bottom-left corner up to the top middle, across to the
			// top-right corner and back down to the bottom middle.
			Point[] points = {
				new Point( 0, nH ),
				new Point( nW / 2, 0 ),
				new Point( nW, 0 ),
				new Point( nW / 2, nH )
			};

			byte[] types = {
				(byte)PathPointType.Start,
				(byte)PathPointType.Line,
				(byte)PathPointType.Line,
				(byte)PathPointType.Line
			};

			GraphicsPath gp = new GraphicsPath( points, types );

			// The same gradient brush is reused with Color2's blend, so the band is shaded top to
			// bottom like the background.
			lgBrush.InterpolationColors = m_ColorBlend2;
			g.FillPath( lgBrush, gp );
		
			lgBrush.Dispose();
			g.Dispose();

			// Translate brush along the animation
			TextureBrush brush = new TextureBrush( imgAnim );
			nPos %= m_nStepsPerLoop;
			// E.g. 16 steps, a target 20 high (tile width 40) and tick 20: 20 % 16 = 4, so x = 4 *
			// 40 / 16 = 10 pixels.
			int x = ( int )( ( double )nPos * brush.Image.Width / m_nStepsPerLoop );
			brush.TranslateTransform( x, 0 );
			imgAnim.Dispose();

			return brush;
		}

		/// <summary>
		/// Three stops: lightened colour at the top, the colour itself at the middle and darkened
		/// colour at the bottom.
		/// </summary>
		private static ColorBlend CreateColorBlend( Color color )
		{
			ColorBlend colorBlend = new ColorBlend();

			colorBlend.Colors = new Color[] { 
						ControlPaint.Light( color ), 
						 color, 
						ControlPaint.Dark( color ) };

			colorBlend.Positions = new float[] { 
				0.0f, 
				0.5f, 
				1.0f };

			return colorBlend;
		}

		#endregion
	}
}
