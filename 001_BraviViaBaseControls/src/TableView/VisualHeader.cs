/*
 * Paints header cells. The background is brightened by HSL.ChangeBrightness while the column is
 * sorted or the mouse is held down on it, and the Round and Gradient styles fill it with a
 * vertical blend from BackColor to AlternateBackColor. When sorting is shown, DrawImageAndText
 * draws an ascending or descending marker, taken from the assigned images or from small triangles
 * built by CreateSortMarkerImages, and then paints the header text in the remaining space. The
 * marker width found while painting is stored in m_SortMarkerWidth and added by GetRequiredSize,
 * so the measured size reflects the most recent paint.
 */
namespace BraviVia.BaseControls.TableView
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	using BraviVia.Misc.Drawing;

	public class VisualHeader : VisualBase
	{
		private bool m_ShowSorting;
		private Color m_SortMarkerColor = Color.LightSlateGray;
		private ContentAlignment m_SortMarkerAlignment = ContentAlignment.MiddleRight;
		private Image m_SortMarkerAsc;
		private Image m_SortMarkerDesc;
		/// <summary>
		/// Triangles built on demand when SortMarkerAsc or SortMarkerDesc is not set. They are
		/// built only while null, so later changes to height or SortMarkerColor do not rebuild
		/// them.
		/// </summary>
		private Image m_InternalSortMarkerAsc;
		private Image m_InternalSortMarkerDesc;
		/// <summary>
		/// Marker width plus 4 pixels of padding, written during painting and read by
		/// GetRequiredSize. It stays 0 until a sorted header is painted.
		/// </summary>
		private int m_SortMarkerWidth;
		
		public VisualHeader() : this(false)
		{
		}
		
		public VisualHeader(bool ShowSorting)
		{
			m_ShowSorting = ShowSorting;
		}

		public Color SortMarkerColor
		{
			get { return m_SortMarkerColor; }
			set { m_SortMarkerColor = value; OnChange(); }
		}

		public ContentAlignment SortMarkerAlignment
		{
			get { return m_SortMarkerAlignment; }
			set { m_SortMarkerAlignment = value; OnChange(); }
		}

		public Image SortMarkerAsc
		{
			get
			{
				return m_SortMarkerAsc;
			}
			set
			{
				m_SortMarkerAsc = value;
				OnChange();
			}
		}

		public Image SortMarkerDesc
		{
			get
			{
				return m_SortMarkerDesc;
			}
			set
			{
				m_SortMarkerDesc = value;
				OnChange();
			}
		}

		public override SizeF GetRequiredSize(Graphics Graphics, ICell Cell, Position CellPos)
		{
			SizeF ret = base.GetRequiredSize(Graphics, Cell, CellPos);
			ret.Width += m_SortMarkerWidth;
			return ret;
		}
		
		protected override void DrawBackground(ICell Cell, Position CellPosition, PaintEventArgs E, Rectangle ClientRectangle, DrawCellStatus CellStatus)
		{
			Color BackColor = this.BackColor;
			Color AlternateBackColor = this.AlternateBackColor;

			// When sorted and also pressed, both adjustments apply in turn: the colors go through
			// factor 0.96 and then 0.95.
			if ((CellStatus & DrawCellStatus.SortingAsc) != 0 || (CellStatus & DrawCellStatus.SortingDesc) != 0)
			{
				BackColor = HSL.ChangeBrightness(BackColor, 0.96);
				AlternateBackColor = HSL.ChangeBrightness(AlternateBackColor, 0.96);
			}

			// The pressed look is applied only when sorting is shown and the view's mouse-down
			// position is this header cell.
			if (m_ShowSorting && Cell.DataView.MouseDownPosition == CellPosition)
			{
				BackColor = HSL.ChangeBrightness(BackColor, 0.95);
				AlternateBackColor = HSL.ChangeBrightness(AlternateBackColor, 0.95);
			}
			
			if (Style == CellVisualStyle.Round)
			{
				LinearGradientBrush brush =
					new LinearGradientBrush(ClientRectangle, BackColor, AlternateBackColor, 90, false);
				// SetSigmaBellShape with focus 0.5 puts AlternateBackColor at the middle of the
				// cell height, with BackColor at the top and bottom edges.
				brush.SetSigmaBellShape(0.5f, 0.3f);
				E.Graphics.FillRectangle(brush, ClientRectangle);
				brush.Dispose();
			}
			else if (Style == CellVisualStyle.Gradient)
			{
				LinearGradientBrush brush =
					new LinearGradientBrush(ClientRectangle, BackColor, AlternateBackColor, 90, false);
				E.Graphics.FillRectangle(brush, ClientRectangle);
				brush.Dispose();
			}
			else
			{
				using (SolidBrush brush = new SolidBrush(BackColor))
				{
					E.Graphics.FillRectangle(brush, ClientRectangle);	
				}
				
			}
		}

		protected override void DrawImageAndText(ICell Cell, Position CellPosition, PaintEventArgs E, Rectangle ClientRectangle, DrawCellStatus CellStatus)
		{
			// Header text always uses ForeColor, whatever the focus, selection or inactive state.
			Color TextColor = this.ForeColor;

			// Create DefaultFont
			Font CellFont = GetCellFont();

			// SortMarker
			Image TheImage = null;
			if (m_ShowSorting)
			{
				// The assigned images are used only when both are set; if either one is missing,
				// both markers come from the internal triangles.
				if (m_SortMarkerAsc == null || m_SortMarkerDesc == null)
				{
					if (m_InternalSortMarkerAsc == null || m_InternalSortMarkerDesc == null)
					{
						// The internal triangles are sized min(8, height) from the first header
						// painted while they are missing.
						int size = Math.Min(8, ClientRectangle.Height);
						CreateSortMarkerImages(size, size, SortMarkerColor);
					}

					if ((CellStatus & DrawCellStatus.SortingAsc) != 0)
					{
						TheImage = m_InternalSortMarkerAsc;
					}
					else if ((CellStatus & DrawCellStatus.SortingDesc) != 0)
					{
						TheImage = m_InternalSortMarkerDesc;
					}
				}
				else
				{
					if ((CellStatus & DrawCellStatus.SortingAsc) != 0)
					{
						TheImage = m_SortMarkerAsc;
					}
					else if ((CellStatus & DrawCellStatus.SortingDesc) != 0)
					{
						TheImage = m_SortMarkerDesc;
					}
				}

				if (TheImage != null)
				{
					// The area is trimmed by 2 before placing the marker, then by the marker width
					// plus 2 more. For example, a 100-pixel header with an 8-pixel right-aligned
					// marker leaves 88 for the text, and m_SortMarkerWidth becomes 12. For a
					// left-aligned marker, X moves by the same amounts.
					ClientRectangle.Width -= 2;
					if (ObjectAlign.IsLeft(SortMarkerAlignment))
					{
						ClientRectangle.X += 2;
					}
				
					Point Offset = ObjectAlign.Align(SortMarkerAlignment, TheImage.Size, ClientRectangle);
					E.Graphics.DrawImage(TheImage, new Rectangle(Offset, TheImage.Size));

					ClientRectangle.Width -= TheImage.Size.Width + 2;
					if (ObjectAlign.IsLeft(SortMarkerAlignment))
					{
						ClientRectangle.X += TheImage.Size.Width + 2;
					}
					m_SortMarkerWidth = TheImage.Size.Width + 4;
				}
				else
				{
					m_SortMarkerWidth = 0;
				}
			}

			// Header Text
			PaintImageAndText(
				E.Graphics,
				ClientRectangle,
				Cell.GetDisplayImage(CellPosition),
				this.ImageAlignment,
				ImageDrawMode.Normal,
				Cell.GetDisplayText(CellPosition),
				this.TextStringFormat,
				TextColor,
				CellFont,
				false);
		}

		/// <summary>
		/// Any existing internal markers are disposed before new ones are made. Both triangles are
		/// filled with BaseColor and outlined with pens from brightness factors 0.8 and 1.2.
		/// </summary>
		protected virtual void CreateSortMarkerImages(int width, int height, Color BaseColor)
		{
			if (m_InternalSortMarkerAsc != null)
			{
				m_InternalSortMarkerAsc.Dispose();
				m_InternalSortMarkerAsc = null;
			}
			if (m_InternalSortMarkerDesc != null)
			{
				m_InternalSortMarkerDesc.Dispose();
				m_InternalSortMarkerDesc = null;
			}

			try
			{
				m_InternalSortMarkerAsc = new Bitmap(width, height);
				m_InternalSortMarkerDesc = new Bitmap(width, height);
					
				// Reserve space for points
				width -= 1;
				height -= 1;

				Graphics g;
				Point[] MarkerPoints;
				GraphicsPath MarkerPath;
				Pen lightPen = new Pen(HSL.ChangeBrightness(BaseColor, 0.8));
				Pen darkPen = new Pen(HSL.ChangeBrightness(BaseColor, 1.2));
				Brush FillingBrush = new SolidBrush(BaseColor);

				// ASC
				g = Graphics.FromImage(m_InternalSortMarkerAsc);
				g.SmoothingMode = SmoothingMode.HighQuality;
				// The ascending triangle has its base along the bottom and its apex at the top
				// center; the descending one below is flipped.
				MarkerPoints = new Point[3] {new Point(width, height), 
					new Point(0, height),
					new Point(width / 2, 0)};
				// Point types 0, 1, 1 mark a path start followed by two line segments; FillPath
				// closes the triangle.
				MarkerPath = new GraphicsPath(MarkerPoints, new byte[3]{0,1,1});
				g.FillPath(FillingBrush, MarkerPath);
				g.DrawLine(darkPen, MarkerPoints[0], MarkerPoints[1]);
				g.DrawLine(lightPen, MarkerPoints[1], MarkerPoints[2]);
				g.DrawLine(darkPen, MarkerPoints[2], MarkerPoints[0]);
				MarkerPath.Dispose();
				g.Dispose();

				// DESC
				g = Graphics.FromImage(m_InternalSortMarkerDesc);
				g.SmoothingMode = SmoothingMode.HighQuality;
				MarkerPoints = new Point[3] {new Point(0, 0), 
					new Point(width, 0),
					new Point(width / 2, height)};
				MarkerPath = new GraphicsPath(MarkerPoints, new byte[3]{0,1,1});
				g.FillPath(FillingBrush, MarkerPath);
				g.DrawLine(lightPen, MarkerPoints[0], MarkerPoints[1]);
				g.DrawLine(darkPen, MarkerPoints[1], MarkerPoints[2]);
				g.DrawLine(lightPen, MarkerPoints[2], MarkerPoints[0]);
				MarkerPath.Dispose();
				g.Dispose();
			
				FillingBrush.Dispose();
			}
			catch
			{}
		}
	}
}
