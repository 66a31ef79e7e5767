/*
 * Paints a rectangular two-tone bevel border as a generated image that the inherited image
 * renderer then stretches around a target rectangle. Colour and size setters mark the renderer
 * dirty. The next Draw rebuilds the bitmap and margins, then clips drawing to the band outside the
 * deflated interior so only the border frame is painted.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using BraviVia.Misc.Drawing;

namespace BraviVia.BaseControls.Themes 
{	
	public class BorderRenderer : ImageRenderer
	{
		#region Member variables

		Size m_Size;

		Color m_TopLeftOuterColor;
		Color m_TopLeftInnerColor;
		Color m_BottomRightOuterColor;
		Color m_BottomRightInnerColor;

		/// <summary>
		/// Starts false, so Draw leaves the inherited Image and Margins alone until one of the
		/// setters has changed a colour or the size.
		/// </summary>
		bool m_bDirty;

		#endregion	

		#region Private properties

		Color TopLeftOuterColor
		{
			get
			{
				return m_TopLeftOuterColor;
			}

			set
			{
				m_TopLeftOuterColor = value;
				m_bDirty = true;
			}
		}

		Color TopLeftInnerColor
		{
			get
			{
				return m_TopLeftOuterColor;
			}

			set
			{
				m_TopLeftOuterColor = value;
				m_bDirty = true;
			}
		}

		Color BottomRightOuterColor
		{
			get
			{
				return m_BottomRightOuterColor;
			}

			set
			{
				m_BottomRightOuterColor = value;
				m_bDirty = true;
			}
		}

		Color BottomRightInnerColor
		{
			get
			{
				return m_BottomRightInnerColor;
			}

			set
			{
				m_BottomRightInnerColor = value;
				m_bDirty = true;
			}
		}

		/// <summary>
		/// Width is the horizontal border thickness and Height the vertical one; both feed the
		/// bitmap dimensions and the Margins in UpdateStyle.
		/// </summary>
		Size BorderSize
		{
			get
			{
				return m_Size;
			}

			set
			{
				m_Size = value;
				m_bDirty = true;
			}
		}

		#endregion

		#region Overrides

		//--------------------------------------------------------------------------
        public override void Draw(PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity)
        {
			// The rebuild runs before drawing so the inherited Draw sees the new Image, Margins
			// and Style in the same call.
			if (m_bDirty)
				UpdateStyle();

			// Graphics.Clip returns a copy, so restoring it afterwards stops the exclusion from
			// limiting whatever the caller draws next on the same Graphics.
			Region oldClip = e.Graphics.Clip;
			// Excluding the rectangle that DrawingHelper.Deflate derives from rcDest and Margins
			// keeps the interior untouched, so the composite image only paints the border band.
			e.Graphics.SetClip(DrawingHelper.Deflate(rcDest, Margins), CombineMode.Exclude);
            base.Draw(e, rcDest, state, opacity);
			e.Graphics.Clip = oldClip;
        }
		#endregion

		#region Private methods
		
		//--------------------------------------------------------------------------
		void UpdateStyle()
		{
			int cx = m_Size.Width;
			int cy = m_Size.Height;

			// CompositeImage together with the Margins below lets the base renderer split the
			// small bitmap at cx and cy and stretch it to any rectangle.
			Style = AreaRendererStyle.CompositeImage;

			// The bitmap is twice the border size plus one pixel each way, e.g. a 3x2 border gives
			// a 7x5 bitmap with margins 3, 3, 2, 2, leaving a one-pixel middle row and column.
			Image = new Bitmap(cx * 2 + 1, cy * 2 + 1);
			Margins = new Margins(cx, cx, cy, cy);

			Graphics gr = Graphics.FromImage(Image);

			Brush br = new SolidBrush(m_TopLeftOuterColor);
			// Fills everything except the last row and column, e.g. x 0..5 and y 0..3 in the 7x5
			// case, with the top-left outer colour.
			gr.FillRectangle(br, 0, 0, cx * 2, cy * 2);

			Pen pn = new Pen(m_TopLeftInnerColor, 1);
			// The inner highlight runs one pixel in from the top and left edges and stops short of
			// the bottom-right corner so the shadow lines can meet there.
			gr.DrawLine(pn, 1, 1, cx * 2 - 3, 1);
			gr.DrawLine(pn, 1, 1, 1, cy * 2 - 3);

			pn = new Pen(m_BottomRightInnerColor, 1);
			// The inner shadow sits on the second-to-last row and column (row 3 and column 5 for a
			// 7x5 bitmap).
			gr.DrawLine(pn, 1, cy * 2 - 1, cx * 2 - 1, cy * 2 - 1);
			gr.DrawLine(pn, cx * 2 - 1, 1, cx * 2 - 1, cy * 2 - 1);

			pn = new Pen(m_BottomRightOuterColor, 1);
			// The outer shadow takes the very last row and column, the pixels the initial fill
			// left out.
			gr.DrawLine(pn, 0, cy * 2, cx * 2, cy * 2);
			gr.DrawLine(pn, cx * 2, 0, cx * 2, cy * 2);

			// Clearing the flag makes later Draw calls reuse this bitmap until another setter
			// changes a colour or the size.
			m_bDirty = false;
		}

		#endregion
	}
}
