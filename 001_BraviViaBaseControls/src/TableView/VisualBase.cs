/*
 * Holds the colors, font, text format, margins and image settings for table cells and uses them to
 * measure, lay out and paint a cell. DrawCell paints the background over the whole rectangle,
 * shrinks the rectangle by the margins, and then calls DrawImageAndText, which picks a text color
 * and hands off to PaintImageAndText. GetRequiredSize, GetEditRect and PaintImageAndText share one
 * layout rule: when the image and text are aligned to the same edge, the text area is pushed past
 * the image plus TextImageDistance. Every property setter raises Change, and subclasses override
 * the protected drawing steps.
 */
namespace BraviVia.BaseControls.TableView
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Printing;
	using System.Windows.Forms;

	using BraviVia.Misc.Drawing;

	public class VisualBase : IVisual, ICloneable
	{
		public event EventHandler Change;
		/// <summary>
		/// Brush color for ordinary cells; AlternateBackColor replaces it on odd rows.
		/// </summary>
		private Color m_BackColor = SystemColors.Window;
		private Color m_AlternateBackColor = SystemColors.Window;
		private Color m_ForeColor = SystemColors.WindowText;
		private Color m_SelectionBackColor = SystemColors.Highlight;
		private Color m_SelectionForeColor = SystemColors.HighlightText;
		private Color m_InactiveSelectionBackColor = SystemColors.GrayText;
		private Color m_InactiveSelectionForeColor = SystemColors.WindowText;
		private Color m_FocusBackColor = SystemColors.Highlight;
		private Color m_FocusForeColor = SystemColors.HighlightText;
		private CellVisualStyle m_Style = CellVisualStyle.Flat;
		/// <summary>
		/// Null means no font of its own; GetCellFont then falls back to Control.DefaultFont.
		/// </summary>
		private Font m_Font;
		/// <summary>
		/// Starts as a copy of GenericDefault, so the constructor's changes do not touch the shared
		/// default format.
		/// </summary>
		private StringFormat m_StringFormat = new StringFormat(StringFormat.GenericDefault);
		private ContentAlignment	m_ImageAlignment = ContentAlignment.MiddleCenter;
		private ImageDrawMode m_ImageDrawMode = ImageDrawMode.Normal;
		private System.Drawing.Text.TextRenderingHint m_TextAntialias = System.Drawing.Text.TextRenderingHint.SystemDefault;
		/// <summary>
		/// Margins takes left, right, top and bottom in that order, so the default is 2 pixels on
		/// each side and 1 pixel above and below.
		/// </summary>
		private Margins m_Margins = new Margins(2, 2, 1, 1);
		private bool m_AlignTextToImage = true;
		private int m_TextImageDistance = 2;

		/// <summary>
		/// Defaults give single-line text that sits at the left, is centered vertically and ends in
		/// an ellipsis when it does not fit.
		/// </summary>
		public VisualBase()
		{
			m_StringFormat.Alignment = StringAlignment.Near;
			m_StringFormat.LineAlignment = StringAlignment.Center;
			m_StringFormat.FormatFlags = m_StringFormat.FormatFlags | StringFormatFlags.NoWrap;
			m_StringFormat.Trimming = StringTrimming.EllipsisCharacter;
		}

		/// <summary>
		/// Handlers attached to Change on Source are not carried over, so the copy starts with no
		/// subscribers.
		/// </summary>
		public VisualBase(VisualBase Source)
		{
			// Every setting is carried over; Font, StringFormat and Margins are cloned so the
			// copy does not share them with Source.
			m_Font = null;
			if (Source.m_Font != null)
			{
				m_Font = (Font)Source.m_Font.Clone();
			}
			m_StringFormat = null;
			if (Source.m_StringFormat != null)
			{
				m_StringFormat = (StringFormat)Source.m_StringFormat.Clone();
			}

			this.m_BackColor = Source.m_BackColor;
			this.m_AlternateBackColor = Source.m_AlternateBackColor;
			this.m_ForeColor = Source.m_ForeColor;
			this.m_SelectionBackColor = Source.m_SelectionBackColor;
			this.m_SelectionForeColor = Source.m_SelectionForeColor;
			this.m_FocusBackColor = Source.m_FocusBackColor;
			this.m_FocusForeColor = Source.m_FocusForeColor;
			this.m_InactiveSelectionBackColor = Source.m_InactiveSelectionBackColor;
			this.m_InactiveSelectionForeColor = Source.m_InactiveSelectionForeColor;
			this.m_Style = Source.m_Style;
			this.m_ImageAlignment = Source.m_ImageAlignment;
			this.m_ImageDrawMode = Source.m_ImageDrawMode;
			this.m_TextAntialias = Source.m_TextAntialias;
			this.m_Margins = Source.m_Margins == null ? null : (Margins)Source.m_Margins.Clone();
			this.m_AlignTextToImage = Source.m_AlignTextToImage;
			this.m_TextImageDistance = Source.m_TextImageDistance;
		}

		public Font Font
		{
			get { return m_Font; }
			set 
			{ 
				m_Font = value;
				OnChange();
			}
		}

		public Color BackColor
		{
			get { return m_BackColor; }
			set 
			{
				m_BackColor = value;
				OnChange();
			}
		}

		public Color AlternateBackColor
		{
			get { return m_AlternateBackColor; }
			set 
			{
				m_AlternateBackColor = value;
				OnChange();
			}
		}

		public Color ForeColor
		{
			get { return m_ForeColor; }
			set 
			{
				m_ForeColor = value;
				OnChange();
			}
		}

		public Color SelectionBackColor
		{
			get { return m_SelectionBackColor; }
			set 
			{
				m_SelectionBackColor = value;
				OnChange();
			}
		}

		public Color SelectionForeColor
		{
			get { return m_SelectionForeColor; }
			set 
			{
				m_SelectionForeColor = value;
				OnChange();
			}
		}

		public Color InactiveSelectionBackColor
		{
			get { return m_InactiveSelectionBackColor; }
			set 
			{
				m_InactiveSelectionBackColor = value;
				OnChange();
			}
		}

		public Color InactiveSelectionForeColor
		{
			get { return m_InactiveSelectionForeColor; }
			set 
			{
				m_InactiveSelectionForeColor = value;
				OnChange();
			}
		}

		public Color FocusBackColor
		{
			get { return m_FocusBackColor; }
			set 
			{
				m_FocusBackColor = value;
				OnChange();
			}
		}

		public Color FocusForeColor
		{
			get { return m_FocusForeColor; }
			set 
			{
				m_FocusForeColor = value;
				OnChange();
			}
		}

		/// <summary>
		/// Text alignment has no field of its own; it is read from and written to m_StringFormat
		/// through ObjectAlign, so it follows whatever format TextStringFormat holds.
		/// </summary>
		public ContentAlignment TextAlignment
		{
			get
			{
				return ObjectAlign.StringFormatToContentAlignment(this.m_StringFormat);
			}
			set
			{
				ObjectAlign.ContentAlignmentToStringFormat(value, this.m_StringFormat);
				OnChange();
			}
		}

		public System.Drawing.Text.TextRenderingHint TextAntialias
		{
			get
			{
				return m_TextAntialias;
			}
			set
			{
				m_TextAntialias = value;
				OnChange();
			}
		}

		public StringFormat TextStringFormat
		{
			get
			{
				return m_StringFormat;
			}
			set
			{
				m_StringFormat = value;
				OnChange();
			}
		}

		public ContentAlignment	ImageAlignment
		{
			get
			{
				return m_ImageAlignment;
			}
			set
			{
				m_ImageAlignment = value;
				OnChange();
			}
		}

		public ImageDrawMode ImageDrawMode
		{
			get { return m_ImageDrawMode; }
			set 
			{
				m_ImageDrawMode = value;
				OnChange();
			}
		}

		public CellVisualStyle Style
		{
			get { return m_Style; }
			set
			{
				m_Style = value;
				OnChange();
			}
		}

		/// <summary>
		/// Only assigning a new Margins raises Change; changing a field of the current Margins
		/// object in place raises nothing.
		/// </summary>
		public Margins Margins
		{
			get { return m_Margins; }
			set { m_Margins = value; OnChange(); }
		}

		public int TextImageDistance
		{
			get { return m_TextImageDistance; }
			set { m_TextImageDistance = value; OnChange(); }
		}

		public bool AlignTextToImage
		{
			get { return m_AlignTextToImage; }
			set { m_AlignTextToImage = value; OnChange(); }
		}

		/// <summary>
		/// Paints a cell: background over the full rectangle, then image and text inside the
		/// margins. Cells whose DataView is not a GalrozaTableView are skipped without drawing.
		/// </summary>
		public virtual void DrawCell(ICell Cell, Position CellPosition, DrawCellStatus CellStatus, PaintEventArgs e, Rectangle ClientRectangle)
		{
			GalrozaTableView DataView = Cell.DataView as GalrozaTableView;
			if (DataView == null)
				return;

			// Background
			DrawBackground(Cell, CellPosition, e, ClientRectangle, CellStatus);

			// ClientRectangle with Margins
			Rectangle ImgAndTextClientRect = ClientRectangle;
			// Width and height are clamped to at least 1. For example, a cell 3 pixels wide with
			// the default margins gives max(3-2-2, 1) = 1, and Offset then moves the area to (X+2,
			// Y+1).
			ImgAndTextClientRect.Width = Math.Max(ImgAndTextClientRect.Width - this.Margins.Left - this.Margins.Right, 1);
			ImgAndTextClientRect.Height = Math.Max(ImgAndTextClientRect.Height - this.Margins.Top - this.Margins.Bottom, 1);
			ImgAndTextClientRect.Offset(this.Margins.Left, this.Margins.Top);

			// Image & Text
			DrawImageAndText(Cell, CellPosition, e, ImgAndTextClientRect, CellStatus);
		}

		/// <summary>
		/// Width adds both side margins plus 1 extra pixel, while height adds only the top and
		/// bottom margins.
		/// </summary>
		public virtual SizeF GetRequiredSize(Graphics Graphics, ICell Cell, Position CellPos)
		{
			SizeF Size = new SizeF(0f, 0f);
	    
			// Text
			string Text = Cell.GetDisplayText(CellPos);
			Font  CellFont = GetCellFont();
			if ((Text != null) &&
			    (Text.Length > 0))
			{
				// MeasureString is limited to a width of 1024, so longer text is measured as
				// wrapped or trimmed to that width, depending on the format flags.
				Size = Graphics.MeasureString(Text, CellFont, 1024, this.TextStringFormat);
			}
	    
			// Image
			Image TheImage = Cell.GetDisplayImage(CellPos);
			if (TheImage != null)
			{
				// If image and text share the left or right edge, the image width plus the gap is
				// added to the text width; otherwise the larger width wins. Height follows the
				// same rule with top and bottom. For example, text 50x14 and an image 16x16 with a
				// gap of 2, both left-aligned and neither top- nor bottom-aligned, gives 68x16,
				// then 73x18 after the default margins.
				if (TheImage != null && this.m_AlignTextToImage && this.m_ImageDrawMode == ImageDrawMode.Normal)
				{
					int extraWidth = TheImage.Width + this.m_TextImageDistance;
					int extraHeight = TheImage.Height + this.m_TextImageDistance;

					if (ObjectAlign.IsLeft(this.ImageAlignment) && ObjectAlign.IsLeft(this.TextStringFormat))
						Size.Width += extraWidth;
					else if (ObjectAlign.IsRight(this.ImageAlignment) && ObjectAlign.IsRight(this.TextStringFormat))
						Size.Width += extraWidth;
					else if (TheImage.Width > Size.Width)
						Size.Width = TheImage.Width;

					if (ObjectAlign.IsTop(this.ImageAlignment) && ObjectAlign.IsTop(this.TextStringFormat))
						Size.Height += extraHeight;
					else if (ObjectAlign.IsBottom(this.ImageAlignment) && ObjectAlign.IsBottom(this.TextStringFormat))
						Size.Height += extraHeight;
					else if (TheImage.Height > Size.Height)
						Size.Height = TheImage.Height;
				}
				else
				{
					// Without text-to-image alignment, or in a non-Normal draw mode, the image may
					// overlap the text, so only the larger of each dimension counts.
					if (TheImage.Height > Size.Height)
						Size.Height = TheImage.Height;
					if (TheImage.Width > Size.Width)
						Size.Width = TheImage.Width;
				}
			}

      // Add Margins
			Size.Width += m_Margins.Left + m_Margins.Right+1;
			Size.Height += m_Margins.Top + m_Margins.Bottom;
	    
			return Size;
		}

		/// <summary>
		/// Starts from the same margin-reduced area as DrawCell, then removes the image strip the
		/// same way PaintImageAndText does, so an editor covers only the area where the text is
		/// drawn.
		/// </summary>
		public virtual Rectangle GetEditRect(ICell Cell, Position CellPos, Rectangle ClientRectangle)
		{
			// ClientRectangle with Margins
			Rectangle ImgAndTextClientRect = ClientRectangle;
			ImgAndTextClientRect.Width = Math.Max(ImgAndTextClientRect.Width - this.Margins.Left - this.Margins.Right, 1);
			ImgAndTextClientRect.Height = Math.Max(ImgAndTextClientRect.Height - this.Margins.Top - this.Margins.Bottom, 1);
			ImgAndTextClientRect.Offset(this.Margins.Left, this.Margins.Top);

	
			// Image --> EditRect is like no image exists
			if (ImgAndTextClientRect.Width > 0 && ImgAndTextClientRect.Height > 0)
			{
				Image TheImage = Cell.GetDisplayImage(CellPos);
				if (TheImage != null && this.AlignTextToImage && this.m_ImageDrawMode == ImageDrawMode.Normal)
				{
					int extraWidth = TheImage.Width + this.m_TextImageDistance;
					int extraHeight = TheImage.Height + this.m_TextImageDistance;

					if (ObjectAlign.IsLeft(this.ImageAlignment) && ObjectAlign.IsLeft(this.m_StringFormat))
					{
						ImgAndTextClientRect.X += extraWidth;
						ImgAndTextClientRect.Width -= extraWidth;
					}
					// When both are right-aligned, only the width shrinks and X stays put, so the
					// image strip is taken from the right side.
					if (ObjectAlign.IsRight(this.ImageAlignment) && ObjectAlign.IsRight(this.m_StringFormat))
						ImgAndTextClientRect.Width -= extraWidth;

					if (ObjectAlign.IsTop(this.ImageAlignment) && ObjectAlign.IsTop(this.m_StringFormat))
					{
						ImgAndTextClientRect.Y += extraHeight;
						ImgAndTextClientRect.Height -= extraHeight;
					}
					if (ObjectAlign.IsBottom(this.ImageAlignment) && ObjectAlign.IsBottom(this.m_StringFormat))
						ImgAndTextClientRect.Height -= extraHeight;
				}
			}

			return ImgAndTextClientRect;
		}
		
		/// <summary>
		/// The result is always a plain VisualBase, because this calls this class's copy
		/// constructor whatever the runtime type of the object is.
		/// </summary>
		public object Clone()
		{
			return new VisualBase(this);
		}

		protected virtual void DrawBackground(ICell Cell, Position CellPosition, PaintEventArgs E, Rectangle ClientRectangle, DrawCellStatus CellStatus)
		{
			Color BackColor = this.BackColor;
			// The Inactive bit is cleared before the other tests, so an inactive cell that is
			// focused or selected gets the inactive selection color. Each check uses exact
			// equality, so a status with several other bits set falls through to the row-based
			// color.
			if ((CellStatus & DrawCellStatus.Inactive) == DrawCellStatus.Inactive)
			{
				CellStatus &= ~DrawCellStatus.Inactive;
				if (CellStatus == DrawCellStatus.Focus || CellStatus == DrawCellStatus.Selected)
					BackColor = this.InactiveSelectionBackColor;
				else if (CellPosition.Row % 2 == 1)
					BackColor = this.AlternateBackColor;
			}
			else if (CellStatus == DrawCellStatus.Focus)
			{
				BackColor = this.FocusBackColor;
			}
			else if (CellStatus == DrawCellStatus.Selected)
			{
				BackColor = this.SelectionBackColor;
			}
			else if (CellPosition.Row % 2 == 1)
			{
				BackColor = this.AlternateBackColor;
			}

			using (SolidBrush brush = new SolidBrush(BackColor))
			{
				E.Graphics.FillRectangle(brush, ClientRectangle);
			}
		}

    protected virtual void DrawImageAndText(ICell Cell, Position CellPosition, PaintEventArgs E, Rectangle ClientRectangle, DrawCellStatus CellStatus)
		{
			Color TextColor = this.ForeColor;
			// Any Inactive bit selects the inactive text color, even for a cell that is not
			// selected, unlike the background, which checks the remaining bits first.
			if ((CellStatus & DrawCellStatus.Inactive) == DrawCellStatus.Inactive)
				TextColor = this.InactiveSelectionForeColor;
			else if (CellStatus == DrawCellStatus.Focus)
				TextColor = this.FocusForeColor;
			else if (CellStatus == DrawCellStatus.Selected)
				TextColor = this.SelectionForeColor;

			Font CellFont = GetCellFont();

			PaintImageAndText(
				E.Graphics,
				ClientRectangle,
				Cell.GetDisplayImage(CellPosition),
				this.m_ImageAlignment,
				this.m_ImageDrawMode,
				Cell.GetDisplayText(CellPosition),
				this.m_StringFormat,
				TextColor,
				CellFont,
				this.m_AlignTextToImage);
		}

		/// <summary>
		/// The image is drawn over the whole DisplayRectangle first. The text rectangle is then
		/// narrowed only when AlignTextToImage is set and the mode is Normal, so in Stretch mode or
		/// without alignment the text is drawn over the image.
		/// </summary>
		protected virtual void PaintImageAndText(Graphics g, Rectangle DisplayRectangle, Image Image, ContentAlignment ImageAlignment, ImageDrawMode ImageMode, string Text, StringFormat AStringFormat, Color TextColor, Font TextFont, bool AlignTextToImage)
		{
			RectangleF Rect = DisplayRectangle;

			if (Image != null)
			{
				if (ImageMode == ImageDrawMode.Stretch)
				{
					g.DrawImage(Image, Rect);
				}
				else
				{
					// In Normal mode the image keeps its natural size and is placed inside
					// DisplayRectangle by ObjectAlign.Align according to ImageAlignment.
					Point Offset = ObjectAlign.Align(ImageAlignment, Image.Size, DisplayRectangle);
					g.DrawImage(Image, new Rectangle(Offset, Image.Size));
				}
			}

			if (Text != null && Text.Length > 0 && Rect.Width > 0 && Rect.Height > 0)
			{
				RectangleF TxRect = Rect;

				if (Image != null)
				{
					if (AlignTextToImage && ImageMode == ImageDrawMode.Normal)
					{
						int extraWidth = Image.Width + this.m_TextImageDistance;
						int extraHeight = Image.Height + this.m_TextImageDistance;

						// For example, a 100-pixel-wide area with a 16-pixel image and a gap of 2,
						// both left-aligned, moves the text to X+18 and narrows it to 82.
						if (ObjectAlign.IsLeft(ImageAlignment) && ObjectAlign.IsLeft(AStringFormat))
						{
							TxRect.X += extraWidth;
							TxRect.Width -= extraWidth;
						}
						if (ObjectAlign.IsRight(ImageAlignment) && ObjectAlign.IsRight(AStringFormat))
							TxRect.Width -= extraWidth;

						if (ObjectAlign.IsTop(ImageAlignment) && ObjectAlign.IsTop(AStringFormat))
						{
							TxRect.Y += extraHeight;
							TxRect.Height -= extraHeight;
						}
						if (ObjectAlign.IsBottom(ImageAlignment) && ObjectAlign.IsBottom(AStringFormat))
							TxRect.Height -= extraHeight;
					}
				}

				using (SolidBrush brush = new SolidBrush(TextColor))
				{
					// The rendering hint is set on the caller's Graphics and stays set after this
					// method returns.
					g.TextRenderingHint = this.m_TextAntialias;
					g.DrawString(Text, TextFont, brush, TxRect, AStringFormat);
				}
			}
		}
		
		public virtual Font GetCellFont()
		{
			if (Font == null)
				return Control.DefaultFont;
			
			return Font;
		}

		/// <summary>
		/// Raised after the field has been assigned, and on every set, even when the new value
		/// equals the old one.
		/// </summary>
		protected virtual void OnChange()
		{
			if (Change != null)
				Change(this, EventArgs.Empty);
		}
	}
}
