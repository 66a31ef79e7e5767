/*
 * Draws a tab strip entirely by hand, with tabs shown either as two skin images or as 3-D borders
 * and the selected caption in bold. Whenever the size or the background image changes, the
 * control's background is cut to the page area and stored in DefaultTabBackgroundImage, and
 * WinTabPage falls back to that bitmap when it has no image of its own. The colour setters swap
 * their cached brushes and repaint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Summary description for WinTabControl.
	/// </summary>
	public class WinTabControl : System.Windows.Forms.TabControl
	{
		Font boldedFont;
		Color foreColor = SystemColors.ControlText;
		Color backColor = SystemColors.Control;
		Brush foreBrush = new SolidBrush(SystemColors.ControlText);
		Brush backBrush = new SolidBrush(SystemColors.Control);

		Image inactiveTabImage;
		Image activeTabImage;
		bool haveTabImages;
		string controlID;
		Image tabpageImage;
	
		public WinTabControl()
		{
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// With UserPaint set, OnPaint below draws the boundary lines and every tab itself by
			// calling OnDrawItem.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
		
			// Rebuilt in OnFontChanged so the bold caption follows the current font.
			boldedFont = getBoldedFont();

			SizeMode = TabSizeMode.Fixed;

			haveTabImages = false;
			tabpageImage = null;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			updateDefaultTabBackgroundImage();
			base.OnSizeChanged(e);
		}

		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			updateDefaultTabBackgroundImage();
			base.OnBackgroundImageChanged(e);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			boldedFont = getBoldedFont();
			base.OnFontChanged(e);
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// Exclude the tab tabpage region to avoid double-painting
			pevent.Graphics.Clip.Exclude(new Region(this.DisplayRectangle));

			if (this.BackgroundImage==null)
			{
				pevent.Graphics.FillRectangle(backBrush, pevent.ClipRectangle);
			}
			else
			{
				pevent.Graphics.DrawImage(this.BackgroundImage, pevent.ClipRectangle, Helper.SourceSubRect(this.BackgroundImage.Size, ClientSize, pevent.ClipRectangle), GraphicsUnit.Pixel);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			int newTop = 0, oldLeft = 0, oldRight = 0;
			// With no tab selected, SelectedIndex is -1, so all three values stay 0 and the top
			// boundary line runs across the full width at y=0.
			if (SelectedIndex >= 0)
			{
				Rectangle tabRect = GetTabRect(SelectedIndex);
				newTop = tabRect.Bottom;
				oldLeft = tabRect.Left;
				oldRight = tabRect.Right;
			}

			// Draw the partial tabpage boundary
			e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, newTop, oldLeft, newTop);
			// The two top lines leave a gap under the selected tab: a tab from x=50 to x=120 with
			// bottom 24 gives lines from 0 to 50 and from 120 to Width at y=24.
			e.Graphics.DrawLine(SystemPens.ControlLightLight, oldRight, newTop, Width, newTop);
			e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, newTop, 0, Bottom);

			// Paint the tabs
			for(int index = 0; index < this.TabCount; index++) 
			{
				OnDrawItem(new DrawItemEventArgs(e.Graphics, this.Font, GetTabRect(index), index, (index == SelectedIndex) ? DrawItemState.Selected : DrawItemState.None, this.ForeColor, this.BackColor));
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (haveTabImages) 
				DrawTabImage(e.Graphics, e.Bounds, SelectedIndex == e.Index);
			else
				DrawTabBorder(e.Graphics, e.Bounds, SelectedIndex == e.Index);

			DrawTabText(e);
			base.OnDrawItem(e);
		}


		/*
		 * Public properties
		 */
		public override Color BackColor
		{
			get
			{
				return backColor;
			}
			set
			{
				this.backBrush.Dispose();
				this.backBrush = new SolidBrush(value);
				this.backColor = value;
				Invalidate();
			}
		}

		public override Color ForeColor
		{
			get
			{
				return foreColor;
			}
			set
			{
				this.foreBrush.Dispose();
				this.foreBrush = new SolidBrush(value);
				this.foreColor = value;
				Invalidate();
			}
		}

		public override Rectangle DisplayRectangle
		{
			get
			{
				// Pages start 4 pixels below the tab row and span the full width, so
				// ItemSize.Height 20 and Height 300 give (0, 24, Width, 276).
				return new Rectangle(0, ItemSize.Height+4, Width, Height-ItemSize.Height-4);
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public Image DefaultTabBackgroundImage
		{
			get
			{
				return tabpageImage;
			}
		}
		
		public string ControlID
		{
			get { return controlID; }
			set { controlID = value; }
		}

		/// <summary>
		/// Write-only property to set the backgrounds of the tabpages via a list.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public Image[] SkinBackgrounds 
		{
			set
			{
				if (value == null) return;
				if (value.Length == 0) return;

				// Surplus images or surplus pages are ignored, so 3 images with 5 tabs set only
				// the first 3 pages.
				int min = Math.Min(value.Length, this.TabCount);
				for (int i=0 ; i<min ; i++)
					TabPages[i].BackgroundImage = value[i];
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public Image[] SkinTabButtons 
		{
			set
			{
				if (value == null) return;
				// Index 0 is the selected-tab image and index 1 the unselected one. Arrays shorter
				// than two leave the current look unchanged, and once images are set, image
				// drawing stays on.
				if (value.Length < 2) return;

				activeTabImage = value[0];
				inactiveTabImage = value[1];
				haveTabImages = true;
			}
		}

		/*
		 * Private functions
		 */
		private void DrawTabImage(Graphics gfx, Rectangle r, bool active)
		{
			if (!haveTabImages) return;

			Image img;
			if (active) 
				img = activeTabImage;
			else		
				img = inactiveTabImage;

			gfx.DrawImage(img, r);
		}

		private void DrawTabBorder(Graphics gfx, Rectangle r, bool active)
		{
			Point tl = new Point(r.Left, r.Top);
			Point ts = tl; ts.Offset(1,1);

			Point bl = new Point(r.Left, r.Bottom);
			Point bs = new Point(r.Right, r.Bottom);
			Point bre = bs; bre.Offset(-1,-1);

			Point re = new Point(r.Right, r.Top);
			Point rs = re; rs.Offset(-1,1);
		
			gfx.DrawLine(SystemPens.ControlLightLight, bl, tl);
			gfx.DrawLine(SystemPens.ControlLightLight, tl, re);

			gfx.DrawLine(SystemPens.ControlDarkDark, bs, re);
			gfx.DrawLine(SystemPens.ControlDark, bre, rs);

			// Unselected tabs also get a bottom line, so only the selected tab opens into the page
			// below.
			if (!active)
				gfx.DrawLine(SystemPens.ControlLightLight, bl, bs);
		}

		private void DrawTabText(DrawItemEventArgs e)
		{
			// Calculate the positon for the centered text.

			Rectangle r = e.Bounds;
			Font font = this.Font;
			if (e.State == DrawItemState.Selected)
			{
				font = boldedFont;
			}

			SizeF size = e.Graphics.MeasureString(this.TabPages[e.Index].Text, font, r.Size);

			// Calculate the new x and y to center it
			r.Offset((int)((r.Width - size.Width) / 2), (int)((r.Height - size.Height) / 2));

			// The rectangle keeps its size after the offset, so the text starts at the centred
			// point: a 100-wide tab with 40-wide text moves 30 pixels right.
			e.Graphics.DrawString(this.TabPages[e.Index].Text, font, foreBrush, r, StringFormat.GenericDefault);		
		}

		private Font getBoldedFont()
		{
			return new Font(Font, FontStyle.Bold);
		}

		private void updateDefaultTabBackgroundImage()
		{
			// Skipped when there are no tabs, no background image or an empty page area, leaving
			// any earlier bitmap in place.
			if (TabCount == 0 || BackgroundImage == null || DisplayRectangle.Width*DisplayRectangle.Height <= 0) return;
			
			if (tabpageImage != null)
			{
				tabpageImage.Dispose();
			}

			// The previous bitmap is disposed first, so only one page-area bitmap is held at a
			// time.
			tabpageImage = new Bitmap(this.DisplayRectangle.Width, this.DisplayRectangle.Height);

			// Moved to the origin so the target covers the whole bitmap, while the source still
			// uses the page area's position on the control.
			Rectangle dr = DisplayRectangle; dr.Offset(-dr.X, -dr.Y);

			Graphics gfx = Graphics.FromImage(tabpageImage);
			gfx.DrawImage(BackgroundImage, dr, Helper.SourceSubRect(BackgroundImage.Size, ClientSize, DisplayRectangle), GraphicsUnit.Pixel);
			gfx.Dispose();
			// Passing true also repaints the child pages, which read this bitmap through their
			// BackgroundImage getter.
			Invalidate(true);
		}
	}

}
