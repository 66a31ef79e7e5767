using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Tab control that paints its own tabs, either as skin images or drawn borders, and builds a
	/// default background for its pages from its BackgroundImage.
	/// </summary>
	public class WinTabControl : TabControl
	{
		#region Private members

		string controlID = null;
		Color foreColor = SystemColors.ControlText;
		Color backColor = SystemColors.Control;

		Font boldedFont;
		/// <summary>
		/// The brushes mirror the colour fields and are replaced whenever those colours change.
		/// </summary>
		Brush foreBrush = new SolidBrush(SystemColors.ControlText);
		Brush backBrush = new SolidBrush(SystemColors.Control);

		Image tabpageImage = null;

		Image inactiveTabImage;
		Image activeTabImage;
		bool haveTabImages = false;
		#endregion Private members

		#region Constructors
		public WinTabControl()
		{
			// This turns double buffering on - stops things going mad. Doesn't stop the flashing!
			SetStyle(ControlStyles.DoubleBuffer, true);
			// Seems to need these lines to get the ClientRectangle to be correctly drawn
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// UserPaint makes OnPaint and OnPaintBackground do all the drawing.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			boldedFont = getBoldedFont();
			// Fixed tab sizes keep every tab rectangle the same size for the skin images.
			SizeMode = TabSizeMode.Fixed;
			
			haveTabImages = false;

			tabpageImage = null;
		}
		#endregion Constructors

		#region Destructor

		/// <summary>
		/// Dispose of all fonts, brushs, pens, images
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (boldedFont != null) {
					boldedFont.Dispose();
					boldedFont = null;
				}
				if (backBrush != null) {
					backBrush.Dispose();
					backBrush = null;
				}
				if (foreBrush != null) {
					foreBrush.Dispose();
					foreBrush = null;
				}
				// The generated page background is owned here; the skin tab images are not
				// disposed.
				if (tabpageImage != null) {
					tabpageImage.Dispose();
					tabpageImage = null;
				}
			}				
			base.Dispose (disposing);
		}


		#endregion Destructor

		#region Private methods

		#region Overrides
		protected override void OnSizeChanged(EventArgs e)
		{
			// The page background depends on DisplayRectangle, so it is rebuilt before the base
			// raises the event.
			updateDefaultTabBackgroundImage();
			base.OnSizeChanged (e);
		}

		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			updateDefaultTabBackgroundImage();
			base.OnBackgroundImageChanged (e);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			// The bold font is derived from Font, so it is replaced whenever Font changes.
			if (boldedFont != null) {
				boldedFont.Dispose();
				boldedFont = null;
			}
			boldedFont = getBoldedFont();
			base.OnFontChanged (e);
		}

		protected override void OnPaintBackground (PaintEventArgs pevent)
		{
			pevent.Graphics.Clip.Exclude(new Region(DisplayRectangle));
			// Without a background image the area is filled with the back colour; otherwise the
			// image is stretched over the whole client area.
			if (BackgroundImage == null)
				pevent.Graphics.FillRectangle(backBrush, pevent.ClipRectangle);
			// This presupposes that the default tabpage background is:
			// the whole backgroundImage all to fit into the ClipRectangle
			// This may not be the case. Although it is for now.
			// I have specified the defaultBackground for the TabPages themselves
			// (See updateDefaultTabBackground).
			else
				pevent.Graphics.DrawImage(BackgroundImage, pevent.ClipRectangle,
					Helper.SourceSubRect(this.BackgroundImage.Size, 
					ClientSize, pevent.ClipRectangle),
					GraphicsUnit.Pixel);
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			int yTop = 0, xLeftTab = 0, xRightTab = 0;

			// With no selected tab the separator line is drawn along the top edge.
			if (SelectedIndex != -1)
			{
				Rectangle activeTab = GetTabRect(SelectedIndex);
				yTop = activeTab.Bottom;
				xLeftTab = activeTab.Left;
				xRightTab = activeTab.Right;
			}

			// draw lines to make it look connected to current tab page
			e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, yTop, xLeftTab, yTop);
			e.Graphics.DrawLine(SystemPens.ControlLightLight, xRightTab, yTop, Width, yTop);
			e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, yTop, 0, Bottom);

			// Tabs are drawn here by hand, because with UserPaint the base does not raise
			// DrawItem.
			for (int i = 0; i < TabCount; i++)
				OnDrawItem(new DrawItemEventArgs(e.Graphics, Font, 
					GetTabRect(i), i, ((i == SelectedIndex) ? DrawItemState.Selected : DrawItemState.None),
					ForeColor, BackColor));
		}
        protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// Skin images take over from drawn borders once SkinTabButtons has supplied them.
			if (haveTabImages)
				DrawTabImage(e.Graphics, e.Bounds, SelectedIndex == e.Index);
			else
				DrawTabBorder(e.Graphics, e.Bounds, SelectedIndex == e.Index);	
			DrawTabText(e);
			
			base.OnDrawItem (e);        
		}
		#endregion OnEvents
		#endregion Private methods

		#region Properties overrides
		/// <summary>
		/// Provide definition for a backColor property.
		/// </summary>
		public override Color BackColor
		{
			get{ return backColor; }
			set
			{
				// The old brush is disposed before it is replaced; the same is done for ForeColor.
				backBrush.Dispose();
				backBrush = new SolidBrush(value);
				backColor = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Provide definition for foreColor property.
		/// </summary>
		public override Color ForeColor
		{
			get{ return foreColor; }
			set
			{
				foreBrush.Dispose();
				foreBrush = new SolidBrush(value);
				foreColor = value;
				Invalidate();
			}
		}
	
		public override Rectangle DisplayRectangle
		{
			get
			{
				// The +4 seems to hide a single pixel panel border as well as
				// a bottom border which would be otherwise visible, different).
				return new Rectangle(0, ItemSize.Height + 4, Width, Height - ItemSize.Height - 4);
			}        
		}

		/// <summary>
		/// Read by WinTabPage as the fallback background for pages without their own.
		/// </summary>
		[BrowsableAttribute(false),EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public Image DefaultTabBackgroundImage{ get { return tabpageImage; } }

		#endregion Properties overrides
		#region Defintion of properties

		public string ControlID
		{
			get{ return controlID; }
			set{ controlID = value; }
		}

		/// <summary>
		/// Define an accessor to set the background images
		/// for all the tabpages.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never),BrowsableAttribute(false)]
		public Image[] SkinBackgrounds
		{
			set
			{
				if (value == null)
					return;

				if (value.Length == 0)
					return;

				// Extra images beyond TabCount are ignored, and extra pages keep their
				// backgrounds.
				int max = Math.Min(value.Length, TabCount);
				
				for (int i = 0; i < max; i++)
					this.TabPages[i].BackgroundImage = value[i];
			}
		}
	
		/// <summary>
		/// Define an accessor to set the background images for the tabs.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never),BrowsableAttribute(false)]
		public Image[] SkinTabButtons
		{
			set
			{
				if (value == null)
					return;
				// Fewer than two images are ignored, since both the active and the inactive image
				// are needed.
				if (value.Length < 2)
					return;
				// The active image comes first, followed by the inactive image.
				activeTabImage = value[0];
				inactiveTabImage = value[1];
				haveTabImages = true;
			}
		}
		#endregion Definition of properties	

		#region EventHandlers
		private void DrawTabImage(Graphics gfx, Rectangle r, bool active)
		{
			if (!haveTabImages)
				return;

			Image img;
			if (active)
				img = activeTabImage;
			else
				img = inactiveTabImage;

			// The image is stretched to fill the tab bounds.
			gfx.DrawImage(img, r);
		}

		/// <summary>
		/// Provide custom drawing of tab boarders.
		/// </summary>
		/// <param name="gfx"></param>
		/// <param name="r"></param>
		/// <param name="active"></param>
		private void DrawTabBorder(Graphics gfx, Rectangle r, bool active)
		{
			// prepare points of rectangle
			Point topLeftPoint = new Point(r.Left, r.Top);
			// The Smaller points are inset by one pixel to draw the inner shadow line.
			Point topLeftPointSmaller = topLeftPoint;
			topLeftPointSmaller.Offset(1, 1);
			Point lowerLeftCorner = new Point(r.Left, r.Bottom);
			Point bottomRightPoint = new Point(r.Right, r.Bottom);
			Point bottomRightPointSmaller = bottomRightPoint;
			bottomRightPointSmaller.Offset(-1, -1);
			Point upperRightCorner = new Point(r.Right, r.Top);
			Point upperRightCornerSmaller = upperRightCorner;
			upperRightCornerSmaller.Offset(-1, 1);

			// paint borders
			// draw lines from inside first
			// left
			gfx.DrawLine(SystemPens.ControlLightLight, lowerLeftCorner, topLeftPoint);
			// top
			gfx.DrawLine(SystemPens.ControlLightLight, topLeftPoint, upperRightCorner);
			// bottom right
			gfx.DrawLine(SystemPens.ControlDarkDark, bottomRightPoint, upperRightCorner);
			gfx.DrawLine(SystemPens.ControlDark, bottomRightPointSmaller, upperRightCornerSmaller);
			// Only inactive tabs get a bottom line, so the selected tab stays open toward its
			// page.
			if (!active)
				gfx.DrawLine(SystemPens.ControlLightLight, lowerLeftCorner, bottomRightPoint);
		}

		/// <summary>
		/// Draw text of the tab.
		/// </summary>
		/// <param name="e"></param>
		private void DrawTabText(DrawItemEventArgs e)
		{
			// centering text
			Rectangle textBounds = e.Bounds;
			Font currentFont = this.Font;
			
			if (e.State == DrawItemState.Selected)
				currentFont = boldedFont;
			SizeF textBoundSize = e.Graphics.MeasureString(TabPages[e.Index].Text, 
				currentFont, textBounds.Size);
			// Centres the measured text inside the tab bounds.
			textBounds.Offset((int)((textBounds.Width - textBoundSize.Width) / 2),
				(int)((textBounds.Height - textBoundSize.Height) / 2));
			// paint the text
			e.Graphics.DrawString(TabPages[e.Index].Text, currentFont, 
				foreBrush, textBounds, StringFormat.GenericDefault);
		}

		private Font getBoldedFont()
		{
			return new Font(this.Font, FontStyle.Bold);
		}

		private void updateDefaultTabBackgroundImage()
		{
			if (TabCount == 0)
				return;

			if (BackgroundImage == null)
				return;

			// A zero or negative page area cannot make a bitmap, so the previous image is kept.
			if (DisplayRectangle.Width * DisplayRectangle.Height <= 0)
				return;

			// The previous image is disposed before a new one is built.
			if (tabpageImage != null)
			{
				tabpageImage.Dispose();
				tabpageImage = null;
			}
	
			// If the client rectangle is smaller than the image,
			// being used for background then cut out a section from the middle
			// of the image for the background of the tabpage.

			// All aboiut creating the default image for the tabpage
			tabpageImage = new Bitmap(DisplayRectangle.Width,
				DisplayRectangle.Height);
				
			Rectangle destRect = DisplayRectangle;
			// The bitmap starts at 0,0, so the page rectangle is moved to the origin.
			destRect.Offset(-destRect.X, -destRect.Y);
			// Picks the part of the background lying behind the page area, scaled by the image to
			// client ratio.
			RectangleF sourceRect = Helper.SourceSubRect(BackgroundImage.Size, ClientSize, DisplayRectangle);
			
			Graphics gfx = Graphics.FromImage(tabpageImage);
			gfx.DrawImage(BackgroundImage, destRect, sourceRect, GraphicsUnit.Pixel);
			gfx.Dispose();

			// Force invalidation of child controls - tabpages will automatically drag
			// the image out from the tabcontrol - see WinTabPage
			Invalidate(true);
		}
		#endregion EventHandlers
	}
}
