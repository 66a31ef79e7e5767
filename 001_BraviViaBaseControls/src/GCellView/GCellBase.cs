/*
 * Draws the items of a cell view with one shared cell object per view. Draw paints the background
 * chosen by the item's draw state, then the item's image and text, placed by TextImageRelation and
 * the alignment settings. The item comes from List by index through GetItem, so GetDisplayText and
 * GetDisplayImage are where derived cells change what is shown. Every style setter raises
 * LayoutChanged or VisualChanged so the owner can relayout or repaint. The copy constructor
 * duplicates all style fields and clones the area renderers, which is how GCell.Clone produces an
 * independent cell; editing, selection and input members are inert defaults for derived cells to
 * override.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using BraviVia.BaseControls.Themes;
using BraviVia.Misc.Drawing;

namespace BraviVia.BaseControls.GCellView
{
	/// <summary>
	/// Base of the cells of a GalrozaGCellView. One cell object draws every item of the view: the
	/// view passes the item's index, and the cell shows GetDisplayText and GetDisplayImage of the
	/// list item at that index over the background of the item's draw state. The input handlers
	/// do nothing here; derived cells override the ones they react to.
	/// </summary>
	public abstract class GCellBase : IGCell
	{
		#region Construction

		protected GCellBase()
		{
			// Each state starts as a solid-colour area. The normal one uses Color.Empty, and the
			// three others follow the system highlight and control colours, matching the default
			// text and border colours in the field list.
			m_Background = NewArea(Color.Empty);
			m_SelectionBackground = NewArea(SystemColors.Highlight);
			m_InactiveSelectionBackground = NewArea(SystemColors.Control);
			m_FocusBackground = NewArea(SystemColors.Highlight);
		}

		/// <summary>
		/// Copies the look and size of Source; the copy belongs to no view and list yet.
		/// </summary>
		protected GCellBase(GCellBase Source)
		{
			// Only style and size are copied. m_GCellView and m_List stay null, so the copy shows
			// nothing from a list until an owner sets List.
			m_Size = Source.m_Size;
			m_FinalSize = Source.m_FinalSize;
			m_Font = Source.m_Font;
			// Area renderers are cloned through CloneArea rather than shared, so changing a
			// background on the copy leaves the source untouched; a null renderer stays null.
			m_Background = CloneArea(Source.m_Background);
			m_SelectionBackground = CloneArea(Source.m_SelectionBackground);
			m_InactiveSelectionBackground = CloneArea(Source.m_InactiveSelectionBackground);
			m_FocusBackground = CloneArea(Source.m_FocusBackground);
			m_ForeColor = Source.m_ForeColor;
			m_SelectionForeColor = Source.m_SelectionForeColor;
			m_InactiveSelectionForeColor = Source.m_InactiveSelectionForeColor;
			m_FocusForeColor = Source.m_FocusForeColor;
			m_BorderColor = Source.m_BorderColor;
			m_SelectionBorderColor = Source.m_SelectionBorderColor;
			m_InactiveSelectionBorderColor = Source.m_InactiveSelectionBorderColor;
			m_FocusBorderColor = Source.m_FocusBorderColor;
			m_TextAlignment = Source.m_TextAlignment;
			m_TextAntialias = Source.m_TextAntialias;
			m_ImageAlignment = Source.m_ImageAlignment;
			m_ImageSizeMode = Source.m_ImageSizeMode;
			m_TextImageDistance = Source.m_TextImageDistance;
			m_TextImageRelation = Source.m_TextImageRelation;
			m_ImageDropShadowSize = Source.m_ImageDropShadowSize;
			m_ImageDropShadowColor = Source.m_ImageDropShadowColor;
		}

		/// <summary>
		/// Each concrete cell returns a new instance of its own type, normally through its copy
		/// constructor as GCell does.
		/// </summary>
		public abstract object Clone();

		public virtual void Dispose()
		{
		}

		#endregion

		#region Events

		/// <summary>
		/// LayoutChanged is raised for Size and Font, which change how much room the cell needs.
		/// VisualChanged is raised by every other style setter, which only needs a repaint.
		/// </summary>
		public event CellChangedHandler LayoutChanged;
		public event CellChangedHandler VisualChanged;

		protected virtual void OnLayoutChanged()
		{
			if (LayoutChanged != null)
				LayoutChanged(this);
		}

		protected virtual void OnVisualChanged()
		{
			if (VisualChanged != null)
				VisualChanged(this);
		}

		#endregion

		#region Common properties

		public GalrozaGCellView GCellView
		{
			get { return m_GCellView; }
			set { m_GCellView = value; }
		}

		public IList List
		{
			get { return m_List; }
			set { m_List = value; }
		}

		/// <summary>
		/// The smallest size the cell can be shown at.
		/// </summary>
		public virtual Size MinimumSize
		{
			get { return new Size(1, 1); }
		}

		public Size Size
		{
			get { return m_Size; }
			// Raises LayoutChanged only on an actual change, unlike the other setters, which raise
			// their event even when the same value is set again.
			set
			{
				if (m_Size != value)
				{
					m_Size = value;
					OnLayoutChanged();
				}
			}
		}

		/// <summary>
		/// The size the view's layout finally gives the cell.
		/// </summary>
		public Size FinalSize
		{
			// Setting FinalSize raises no event, so assigning it during layout does not start
			// another layout round.
			get { return m_FinalSize; }
			set { m_FinalSize = value; }
		}

		#endregion

		#region Visual properties

		public Font Font
		{
			get { return m_Font; }
			// A null Font is allowed; drawing then falls back to Control.DefaultFont.
			set { m_Font = value; OnLayoutChanged(); }
		}

		public IAreaRenderer Background
		{
			get { return m_Background; }
			set { m_Background = value; OnVisualChanged(); }
		}

		public Color ForeColor
		{
			get { return m_ForeColor; }
			set { m_ForeColor = value; OnVisualChanged(); }
		}

		public IAreaRenderer SelectionBackground
		{
			get { return m_SelectionBackground; }
			set { m_SelectionBackground = value; OnVisualChanged(); }
		}

		public Color SelectionForeColor
		{
			get { return m_SelectionForeColor; }
			set { m_SelectionForeColor = value; OnVisualChanged(); }
		}

		public IAreaRenderer InactiveSelectionBackground
		{
			get { return m_InactiveSelectionBackground; }
			set { m_InactiveSelectionBackground = value; OnVisualChanged(); }
		}

		public Color InactiveSelectionForeColor
		{
			get { return m_InactiveSelectionForeColor; }
			set { m_InactiveSelectionForeColor = value; OnVisualChanged(); }
		}

		public IAreaRenderer FocusBackground
		{
			get { return m_FocusBackground; }
			set { m_FocusBackground = value; OnVisualChanged(); }
		}

		public Color FocusForeColor
		{
			get { return m_FocusForeColor; }
			set { m_FocusForeColor = value; OnVisualChanged(); }
		}

		public Color BorderColor
		{
			get { return m_BorderColor; }
			set { m_BorderColor = value; OnVisualChanged(); }
		}

		public Color SelectionBorderColor
		{
			get { return m_SelectionBorderColor; }
			set { m_SelectionBorderColor = value; OnVisualChanged(); }
		}

		public Color InactiveSelectionBorderColor
		{
			get { return m_InactiveSelectionBorderColor; }
			set { m_InactiveSelectionBorderColor = value; OnVisualChanged(); }
		}

		public Color FocusBorderColor
		{
			get { return m_FocusBorderColor; }
			set { m_FocusBorderColor = value; OnVisualChanged(); }
		}

		public ContentAlignment TextAlignment
		{
			get { return m_TextAlignment; }
			set { m_TextAlignment = value; OnVisualChanged(); }
		}

		public TextRenderingHint TextAntialias
		{
			get { return m_TextAntialias; }
			set { m_TextAntialias = value; OnVisualChanged(); }
		}

		public ContentAlignment ImageAlignment
		{
			get { return m_ImageAlignment; }
			set { m_ImageAlignment = value; OnVisualChanged(); }
		}

		public ImageSizeMode ImageSizeMode
		{
			get { return m_ImageSizeMode; }
			set { m_ImageSizeMode = value; OnVisualChanged(); }
		}

		public int TextImageDistance
		{
			get { return m_TextImageDistance; }
			set { m_TextImageDistance = value; OnVisualChanged(); }
		}

		public TextImageRelation TextImageRelation
		{
			get { return m_TextImageRelation; }
			set { m_TextImageRelation = value; OnVisualChanged(); }
		}

		public int ImageDropShadowSize
		{
			get { return m_ImageDropShadowSize; }
			set { m_ImageDropShadowSize = value; OnVisualChanged(); }
		}

		public Color ImageDropShadowColor
		{
			get { return m_ImageDropShadowColor; }
			set { m_ImageDropShadowColor = value; OnVisualChanged(); }
		}

		#endregion

		#region Drawing

		public void Draw(PaintEventArgs e, int Index, DrawState DrawState, Rectangle CellRect)
		{
			// Background first, so the image, shadow and text paint over it.
			OnDrawBackground(e, Index, DrawState, CellRect);
			OnDrawForeground(e, Index, DrawState, CellRect);
		}

		/// <summary>
		/// Fills the cell with the background of its state and frames it in the state's border
		/// colour. Focus wins over selection, selection over inactive selection.
		/// </summary>
		protected virtual void OnDrawBackground(PaintEventArgs e, int Index, DrawState DrawState, Rectangle Rect)
		{
			// The normal colours are the fallback when no state flag is set.
			IAreaRenderer background = m_Background;
			Color border = m_BorderColor;
			if ((DrawState & DrawState.Focused) != 0)
			{
				background = m_FocusBackground;
				border = m_FocusBorderColor;
			}
			else if ((DrawState & DrawState.Selected) != 0)
			{
				background = m_SelectionBackground;
				border = m_SelectionBorderColor;
			}
			else if ((DrawState & DrawState.InactiveSelected) != 0)
			{
				background = m_InactiveSelectionBackground;
				border = m_InactiveSelectionBorderColor;
			}

			// A cell with no view draws fully opaque.
			double opacity = (m_GCellView != null) ? m_GCellView.Opacity : 1.0;
			if (background != null)
				background.Draw(e, Rect, opacity);
			// An alpha of zero skips the frame, which is how the default Transparent border of the
			// normal state draws nothing.
			if (border.A != 0)
			{
				// Width and height are reduced by one because DrawRectangle covers one pixel more
				// than the size given. A 100 by 20 cell at 0,0 gets lines at x 0 and 99 and y 0
				// and 19, inside the cell.
				using (Pen pen = new Pen(border))
					e.Graphics.DrawRectangle(pen, Rect.X, Rect.Y, Rect.Width - 1, Rect.Height - 1);
			}
		}

		/// <summary>
		/// Draws the item's image and text, placed by TextImageRelation, in the state's text colour.
		/// </summary>
		protected virtual void OnDrawForeground(PaintEventArgs e, int Index, DrawState DrawState, Rectangle Rect)
		{
			Image image = GetDisplayImage(Index);
			string text = GetDisplayText(Index);
			// Without an image, the text gets the whole cell.
			Rectangle rcText = Rect;

			if (image != null)
			{
				Rectangle rcImage = Rect;
				// The image size is decided first so each layout branch can carve out exactly that
				// much width or height for it.
				Size size = GetImageSize(image, Rect.Size);
				int d = m_TextImageDistance;
				switch (m_TextImageRelation)
				{
					// A 100 by 20 cell at 0,0 with a 16 by 16 image and distance 2 gives the image
					// the strip x 0 to 16 and the text x 18 to 100.
					case TextImageRelation.ImageBeforeText:
						rcImage.Width = size.Width;
						rcText = Rectangle.FromLTRB(rcImage.Right + d, Rect.Top, Rect.Right, Rect.Bottom);
						break;
					case TextImageRelation.TextBeforeImage:
						// The image strip hugs the right edge, and the text ends d pixels before
						// it.
						rcImage = Rectangle.FromLTRB(Rect.Right - size.Width, Rect.Top, Rect.Right, Rect.Bottom);
						rcText = Rectangle.FromLTRB(Rect.Left, Rect.Top, rcImage.Left - d, Rect.Bottom);
						break;
					case TextImageRelation.ImageAboveText:
						// The image takes a strip of its own height at the top, and the text
						// starts d pixels below it.
						rcImage.Height = size.Height;
						rcText = Rectangle.FromLTRB(Rect.Left, rcImage.Bottom + d, Rect.Right, Rect.Bottom);
						break;
					case TextImageRelation.TextAboveImage:
						rcImage = Rectangle.FromLTRB(Rect.Left, Rect.Bottom - size.Height, Rect.Right, Rect.Bottom);
						rcText = Rectangle.FromLTRB(Rect.Left, Rect.Top, Rect.Right, rcImage.Top - d);
						break;
				}
				// Any other relation leaves both image and text over the whole cell. The image is
				// then placed at its computed size inside its strip by ImageAlignment.
				rcImage = ObjectAlign.AlignRect(m_ImageAlignment, size, rcImage);
				// The shadow is filled before the image and offset right and down by its size, so
				// only the part sticking out from under the image stays visible.
				if (m_ImageDropShadowSize > 0)
				{
					Rectangle rcShadow = rcImage;
					rcShadow.Offset(m_ImageDropShadowSize, m_ImageDropShadowSize);
					using (Brush brush = new SolidBrush(m_ImageDropShadowColor))
						e.Graphics.FillRectangle(brush, rcShadow);
				}
				e.Graphics.DrawImage(image, rcImage);
			}

			// Text is skipped when the layout left no room; for example, an image strip wider than
			// the cell makes rcText zero or negative in width.
			if (text != null && text.Length > 0 && rcText.Width > 0 && rcText.Height > 0)
			{
				// Same state precedence as the background.
				Color color = m_ForeColor;
				if ((DrawState & DrawState.Focused) != 0)
					color = m_FocusForeColor;
				else if ((DrawState & DrawState.Selected) != 0)
					color = m_SelectionForeColor;
				else if ((DrawState & DrawState.InactiveSelected) != 0)
					color = m_InactiveSelectionForeColor;

				using (StringFormat format = new StringFormat())
				using (Brush brush = new SolidBrush(color))
				{
					// The StringFormat alignment is set from TextAlignment, so the text is aligned
					// inside rcText and not the whole cell.
					ObjectAlign.ContentAlignmentToStringFormat(m_TextAlignment, format);
					e.Graphics.TextRenderingHint = m_TextAntialias;
					e.Graphics.DrawString(text, (m_Font != null) ? m_Font : Control.DefaultFont, brush, rcText, format);
				}
			}
		}

		/// <summary>
		/// The text shown for the item: the list item's text, or null without one.
		/// </summary>
		protected virtual string GetDisplayText(int Index)
		{
			object item = GetItem(Index);
			// An image item yields no text, so a list of images draws pictures only. Any other
			// non-null item is shown through its ToString.
			return (item != null && !(item is Image)) ? item.ToString() : null;
		}

		/// <summary>
		/// The image shown for the item: the list item when it is an image.
		/// </summary>
		protected virtual Image GetDisplayImage(int Index)
		{
			// Non-image items give null, and the image branch of OnDrawForeground is skipped.
			return GetItem(Index) as Image;
		}

		protected object GetItem(int Index)
		{
			// A missing list, or an index outside 0 to Count-1, gives null, so such an index draws
			// only the background.
			return (m_List != null && Index >= 0 && Index < m_List.Count) ? m_List[Index] : null;
		}

		private Size GetImageSize(Image image, Size bounds)
		{
			// Fill stretches the image to the whole cell, and FillWithRatio delegates to
			// ObjectAlign.FillWithRatio with the cell as bounds. Every other mode keeps the
			// image's own pixel size.
			switch (m_ImageSizeMode)
			{
				case ImageSizeMode.Fill:
					return bounds;
				case ImageSizeMode.FillWithRatio:
					return ObjectAlign.FillWithRatio(image.Size, bounds);
				default:
					return image.Size;
			}
		}

		/// <summary>
		/// The item drawn unselected into an image of the cell's size.
		/// </summary>
		public virtual Image GetDragImage(int Index, Rectangle CellRect)
		{
			// An empty or negative cell size gives no image instead of creating a bitmap with
			// invalid dimensions.
			if (CellRect.Width <= 0 || CellRect.Height <= 0)
				return null;
			// The caller owns and must dispose the returned bitmap.
			Bitmap bmp = new Bitmap(CellRect.Width, CellRect.Height);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				// Drawn at the origin so the item's look does not depend on where the cell sits in
				// the view. The Normal state keeps selection colours out of the drag image.
				Rectangle rc = new Rectangle(Point.Empty, CellRect.Size);
				Draw(new PaintEventArgs(g, rc), Index, DrawState.Normal, rc);
			}
			return bmp;
		}

		/// <summary>
		/// Marks where a drop goes: a frame for a drop on the cell, otherwise a bar along the
		/// named side.
		/// </summary>
		public virtual void DrawDragDropFeedback(PaintEventArgs e, int Index, DragDropFeedback Feedback, Rectangle Rect)
		{
			// The flags can be combined, and each set flag adds its own mark. The 2 pixel pen is
			// centred one pixel inside each edge so the marks stay within Rect.
			using (Pen pen = new Pen(SystemColors.Highlight, 2))
			{
				if ((Feedback & DragDropFeedback.DropCellHit) != 0)
					e.Graphics.DrawRectangle(pen, Rect.X + 1, Rect.Y + 1, Rect.Width - 2, Rect.Height - 2);
				if ((Feedback & DragDropFeedback.DropCellLeft) != 0)
					e.Graphics.DrawLine(pen, Rect.Left + 1, Rect.Top, Rect.Left + 1, Rect.Bottom);
				if ((Feedback & DragDropFeedback.DropCellRight) != 0)
					e.Graphics.DrawLine(pen, Rect.Right - 1, Rect.Top, Rect.Right - 1, Rect.Bottom);
				if ((Feedback & DragDropFeedback.DropCellTop) != 0)
					e.Graphics.DrawLine(pen, Rect.Left, Rect.Top + 1, Rect.Right, Rect.Top + 1);
				if ((Feedback & DragDropFeedback.DropCellBottom) != 0)
					e.Graphics.DrawLine(pen, Rect.Left, Rect.Bottom - 1, Rect.Right, Rect.Bottom - 1);
			}
		}

		/// <summary>
		/// The test as the view made it: a drop anywhere on the cell is a drop on the cell.
		/// </summary>
		public virtual DragDropTestInfo DragDropTest(Point CellPoint, DragDropTestInfo Test)
		{
			return Test;
		}

		#endregion

		#region Edit

		public virtual bool IsEditing
		{
			// The base cell has no editing: IsEditing and CanEdit are false, and StartEdit refuses
			// with no edit control.
			get { return false; }
		}

		public virtual bool CanEdit
		{
			get { return false; }
		}

		public virtual bool StartEdit(int Index, object StartEditValue, out Control EditControl)
		{
			EditControl = null;
			return false;
		}

		public virtual bool EndEdit(bool Cancel)
		{
			// Returning true means ending an edit never blocks the caller, since there is nothing
			// to end.
			return true;
		}

		public virtual bool CanSelect(int Index, Point CellPoint)
		{
			// Every point of every item is selectable by default.
			return true;
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Empty handlers let the view call every input hook on any cell; derived cells override
		/// only those they need.
		/// </summary>
		public virtual void OnMouseDown(IndexMouseEventArgs e) { }
		public virtual void OnMouseUp(IndexMouseEventArgs e) { }
		public virtual void OnMouseMove(IndexMouseEventArgs e) { }
		public virtual void OnMouseEnter(IndexEventArgs e) { }
		public virtual void OnMouseLeave(IndexEventArgs e) { }
		public virtual void OnDoubleClick(IndexMouseEventArgs e) { }
		public virtual void OnClick(IndexMouseEventArgs e) { }
		public virtual void OnKeyUp(IndexKeyEventArgs e) { }
		public virtual void OnKeyDown(IndexKeyEventArgs e) { }
		public virtual void OnKeyPress(IndexKeyPressEventArgs e) { }
		public virtual void OnFocusLeaving(IndexCancelEventArgs e) { }
		public virtual void OnFocusLeft(IndexEventArgs e) { }
		public virtual void OnFocusEntering(IndexCancelEventArgs e) { }
		public virtual void OnFocusEntered(IndexEventArgs e) { }
		public virtual void OnIndexDragAccept(IndexDragEventArgs e) { }
		public virtual void OnIndexDragDrop(IndexDragEventArgs e) { }
		public virtual void OnContextMenuItems(IndexContextMenuItemsCancelEventArgs e) { }
		public virtual void OnToolTip(IndexToolTipEventArgs e) { }

		#endregion

		#region Fields

		/// <summary>
		/// Builds the solid-colour area that the constructor gives each draw state.
		/// </summary>
		private static AreaRenderer NewArea(Color color)
		{
			AreaRenderer ar = new AreaRenderer();
			ar.Style = AreaRendererStyle.SolidColor;
			ar.Color = color;
			return ar;
		}

		private static IAreaRenderer CloneArea(IAreaRenderer ar)
		{
			// Clone returns object, hence the cast back to IAreaRenderer.
			return (ar != null) ? (IAreaRenderer)ar.Clone() : null;
		}

		private GalrozaGCellView m_GCellView;
		private IList m_List;
		/// <summary>
		/// The cell is 100 by 20 until a caller sets Size.
		/// </summary>
		private Size m_Size = new Size(100, 20);
		private Size m_FinalSize;
		private Font m_Font;
		private IAreaRenderer m_Background;
		private IAreaRenderer m_SelectionBackground;
		private IAreaRenderer m_InactiveSelectionBackground;
		private IAreaRenderer m_FocusBackground;
		private Color m_ForeColor = SystemColors.ControlText;
		private Color m_SelectionForeColor = SystemColors.HighlightText;
		private Color m_InactiveSelectionForeColor = SystemColors.ControlText;
		private Color m_FocusForeColor = SystemColors.HighlightText;
		/// <summary>
		/// Transparent has alpha zero, so OnDrawBackground draws no frame around normal cells.
		/// </summary>
		private Color m_BorderColor = Color.Transparent;
		private Color m_SelectionBorderColor = SystemColors.Highlight;
		private Color m_InactiveSelectionBorderColor = SystemColors.ControlDark;
		private Color m_FocusBorderColor = SystemColors.ControlText;
		private ContentAlignment m_TextAlignment = ContentAlignment.MiddleCenter;
		private TextRenderingHint m_TextAntialias = TextRenderingHint.SystemDefault;
		private ContentAlignment m_ImageAlignment = ContentAlignment.MiddleCenter;
		private ImageSizeMode m_ImageSizeMode = ImageSizeMode.NormalSize;
		private int m_TextImageDistance = 2;
		private TextImageRelation m_TextImageRelation = TextImageRelation.ImageBeforeText;
		private int m_ImageDropShadowSize = 0;
		/// <summary>
		/// Black at alpha 80 of 255 gives a translucent shadow.
		/// </summary>
		private Color m_ImageDropShadowColor = Color.FromArgb(80, Color.Black);

		#endregion
	}

	/// <summary>
	/// The plain data cell: shows each list item's text, or the item itself when it is an image.
	/// </summary>
	public class GCell : GCellBase
	{
		public GCell()
		{
		}

		/// <summary>
		/// Copies every style field through the base copy constructor.
		/// </summary>
		public GCell(GCell Source) : base(Source)
		{
		}

		public override object Clone()
		{
			// The copy has the same look but no view or list until they are set.
			return new GCell(this);
		}
	}
}
