/*
 * A WinForms panel paints its own background, an optional group-box caption and rounded outline,
 * and can render itself and its children into any Graphics. Both OnPaint and DrawPanel start in
 * DrawPanelBg, which chooses the parent's background, a solid colour or the background image, then
 * adds DrawGroupBox. DrawPanel walks the child controls, translating and clipping to each one, and
 * recurses into nested panels. GetBackgroundImage keeps a panel-sized copy of the background image
 * with transparency applied, plus crops of it; ClearCache frees them when transparency changes,
 * the panel hides or is disposed. ChildPrePaint and ChildPostPaint are hooks for derived panels.
 */
#region Using directives
using Elreno.Spezi.Controls.Forms;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
#endregion

namespace Elreno.Spezi.Controls
{
	public class GalrozaPanel : Panel, IOfflineDrawControl
	{
		/// <summary>
		/// Handles resizing in OnResize and receives the rectangle of a SelectableTvFrame child to
		/// exclude.
		/// </summary>
		private Rescaler rescaler;
		private Rectangle tv_clip_rect;
		#region Members

		private CursorLoader loader;
		private string control_id;
		private float outlineWidth = 0;
		private bool hasOutline = false;
		private double text_transparency = 1, outline_transparency = 1;
		private int outline_corner_size = 4;
		private Color outline_color = Color.White;
		private bool caption_antialias = false;
		private bool draw_parent_background = true;
		private bool hotkey_underline = true;
		private double transparency = 1D;
		private string cursorFile = null;
		private Image lastKnownBackgroundImage = null;
		/// <summary>
		/// cachedBkImage is BackgroundImage stretched to cachedSize with transparency applied.
		/// lastKnownBackgroundImage and cachedSize show GetBackgroundImage when that copy is stale.
		/// </summary>
		private Bitmap cachedBkImage = null;
		private Size cachedSize = Size.Empty;
		/// <summary>
		/// Maps a Rectangle to a cropped piece of cachedBkImage.
		/// </summary>
		private Hashtable cache;
		#endregion

		public GalrozaPanel()
		{
			rescaler = new Rescaler(this);
			loader = new CursorLoader();
			cache = new Hashtable();
			// Hiding the panel frees the cached images; Dispose unsubscribes this handler.
			VisibleChanged += OnVisibleChanged;
		}

		#region Public methods
		public void Draw(Graphics destination)
		{
			DrawPanel(destination);
		}
		#endregion

		#region Dispose
		protected override void Dispose( bool userDisposing )
		{
			if( userDisposing )
			{
				if(loader != null)
				{
					loader.Dispose();
					loader = null;
				}
				if(rescaler != null)
				{
					rescaler.Dispose();
					rescaler = null;
				}

				VisibleChanged -= OnVisibleChanged;
				// ClearCache runs before cache is nulled, because it skips the crops once the
				// table is null.
				ClearCache();
				cache = null;
			}
			base.Dispose( userDisposing );
		}
		#endregion

		#region Properties
		[Browsable(false), DefaultValue(null)]
		public string CursorFile
		{
			get { return cursorFile; }
			set
			{
				// The cursor is loaded from the file at once and applied to the panel.
				cursorFile = value;
				loader.Load( cursorFile );
				Cursor = loader.Cursor;
			}
		}
		[Category("Elreno")]
		public bool RescaleMode
		{
			get { return rescaler.RescaleMode; }
			set { rescaler.RescaleMode = value; }
		}
		[Category("Elreno")]
		public string ControlID
		{
			get { return control_id; }
			set { control_id = value; }
		}
		[Category("Elreno")]
		public string GroupBoxCaption
		{
			get { return Text; }
			set
			{
				Text = value;
				Invalidate();
			}
		}
		[Category("Elreno"), DefaultValue(0)]
		public float OutlineWidth
		{
			get { return outlineWidth; }
			set
			{
				outlineWidth = value;
				Invalidate();
			}
		}

		[Category("Elreno"), DefaultValue(false)]
		public bool HasOutline
		{
			get { return hasOutline; }
			set
			{
				hasOutline = value;
				Invalidate();
			}
		}

		[Category("Elreno"), DefaultValue(1D)]
		public double TextTransparency
		{
			get { return text_transparency; }
			set
			{
				text_transparency = value;
				Invalidate();
			}
		}
		[Category("Elreno"), DefaultValue(1D)]
		public double OutlineTransparency
		{
			get { return outline_transparency; }
			set
			{
				outline_transparency = value;
				Invalidate();
			}
		}
		[Category("Elreno"), DefaultValue(4)]
		public int OutlineRoundedCornerSize
		{
			get { return outline_corner_size; }
			set
			{
				outline_corner_size = value;
				Invalidate();
			}
		}
		[Category("Elreno")]
		public Color OutlineColor
		{
			get { return outline_color; }
			set
			{
				outline_color = value;
				Invalidate();
			}
		}
		[Category("Elreno"), DefaultValue(false)]
		public bool CaptionAntiAlias
		{
			get { return caption_antialias; }
			set
			{
				caption_antialias = value;
				Invalidate();
			}
		}
		[Category("Elreno"), DefaultValue(true)]
		public bool DrawParentBackground
		{
			get { return draw_parent_background; }
			set
			{
				draw_parent_background = value;
				Invalidate();
			}
		}
		[Category("Elreno"), DefaultValue(true)]
		public bool HotkeyUnderline
		{
			get { return hotkey_underline; }
			set
			{
				hotkey_underline = value;
				Invalidate();
			}
		}

		[Category("Elreno")]
		public virtual double Transparency
		{
			get { return transparency; }
			set
			{
				transparency = value;
				// Clearing the cache makes GetBackgroundImage redraw the copy with the new alpha.
				ClearCache();
				Invalidate();
			}
		}
        [Category("Elreno"),DefaultValue(false)]
        public bool SmoothResize
        {
            get { return rescaler.SmoothResize; }
            set { rescaler.SmoothResize = value; }
        }
		#endregion

		#region Overwritten protected methods
		protected override void OnResize(EventArgs e)
		{
			// When the rescaler handles the resize, base OnResize and its Resize event are
			// skipped; the panel repaints either way.
			if(!rescaler.Rescale())
			{
				base.OnResize(e);
			}
			Invalidate();
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			// The background is painted here because OnPaintBackground is left empty.
			DrawPanelBg(e.Graphics, e.ClipRectangle);
		}
		#endregion

		#region Private methods
		private void DrawPanelBg(Graphics gfx, Rectangle clip_rect)
		{
			if(BackgroundImage == null)
			{
				if(BackColor == Color.Transparent)
				{
					if( DrawParentBackground )
					{
						// The parent counts as see-through when it has no image and a transparent
						// colour, or its Transparency is not 1. In that case standard WinForms
						// background painting runs; otherwise ControlsHelper copies the parent's
						// background into this area.
						bool target_should_draw = (Parent != null && (Parent.BackgroundImage == null && Parent.BackColor == Color.Transparent));
						if (Parent is GalrozaPanel)
							target_should_draw |= ((GalrozaPanel)Parent).Transparency != 1D;
						else if (Parent is IGalrozaControl)
							target_should_draw |= ((IGalrozaControl)Parent).Transparency != 1D;

						if (target_should_draw)
						{
							PaintEventArgs pea = new PaintEventArgs(gfx, clip_rect);
							base.OnPaintBackground(pea);
						}
						else
						{
							ControlsHelper.DrawParentBackground ( this, clip_rect, gfx );
						}
					}
				}
				else
				{
					SolidBrush sb = new SolidBrush( BackColor );
					gfx.FillRectangle( sb, clip_rect );
					sb.Dispose();
				}
			}
			else
			{
				ControlsHelper.DrawBackgroundImage( this, clip_rect, gfx, Transparency ,draw_parent_background );
			}

			// A caption or outline draws a group box over the background.
			if(Text != "" || HasOutline)
			{
				DrawGroupBox(gfx);
			}
		}
		private void DrawGroupBox(Graphics gfx)
		{
			// With the default corner size 4 and a caption, the label starts at 4+2+8 = 14. It may
			// be as wide as the client width minus 24, for example 176 on a 200-pixel panel. It is
			// drawn one pixel further right and 4 pixels wider than measured.
			float labelHeight = 2;
			SizeF labelSize = SizeF.Empty;
			float cornerSize = OutlineRoundedCornerSize;
			float labelStart = cornerSize + 2;
			float labelSpacer = 8;
			float extraDrawWidth = 0f;

			// Text
			if(Text != "")
			{
				extraDrawWidth = 4;

				labelStart += labelSpacer;
				labelHeight = Font.Height;
				// Transparency maps to alpha as value*255, so 0.5 gives 127; values outside 0..1
				// make Color.FromArgb throw.
				Color defTextColor = Color.FromArgb( (int)(TextTransparency * 255), ForeColor );
				StringFormat strFormat = StringFormat.GenericTypographic;
				strFormat.Alignment |= StringAlignment.Center;

				if( HotkeyUnderline )
				{
					strFormat.HotkeyPrefix = HotkeyPrefix.Show;
				}

				int maxLabelWidth = (int)(ClientRectangle.Width - labelStart - cornerSize
					- 2 - extraDrawWidth);
				labelSize = gfx.MeasureString( Text, Font, maxLabelWidth, strFormat );
				if( CaptionAntiAlias )
				{
					gfx.TextRenderingHint = TextRenderingHint.AntiAlias;
				}

				RectangleF workingRect = new RectangleF( new PointF(labelStart, 0), labelSize );
				workingRect.Offset( 1, 0 );
				workingRect.Width += extraDrawWidth;

				SolidBrush brush = new SolidBrush( defTextColor );
				gfx.DrawString( Text, Font, brush, workingRect, strFormat );
				brush.Dispose();
			}

			// Outline
			if(HasOutline)
			{
				// The top edge runs at half the caption height, through the text. It leaves a gap
				// from labelStart to labelEnd; a 50-pixel label with the defaults leaves 14 to 68
				// open. Without a caption, highMargin is 1.
				float labelEnd = labelSize.Width + labelStart + extraDrawWidth;
				float rightMargin = ClientRectangle.Right - 2;
				float highMargin = labelHeight / 2;
				float lowMargin = ClientRectangle.Bottom - 2;
				Color defOutlineColor = Color.FromArgb( (int)(OutlineTransparency * 255), OutlineColor );

				Pen outLinePen = new Pen( defOutlineColor, OutlineWidth );
				{
					// The edges go clockwise from the top right, each followed by its corner arc.
					// Only the arcs are antialiased, and smoothing is reset after each one.
					gfx.DrawLine( outLinePen, labelEnd, highMargin,
						rightMargin - cornerSize, highMargin );
					float cornerDiameter = cornerSize * 2;
					if (cornerSize > 0)
					{
						gfx.SmoothingMode = SmoothingMode.AntiAlias;
						gfx.DrawArc( outLinePen, rightMargin - cornerDiameter,
						highMargin, cornerDiameter, cornerDiameter, 270, 90 );
						gfx.SmoothingMode = SmoothingMode.Default;
					}

					gfx.DrawLine( outLinePen, rightMargin, highMargin + cornerSize,
						rightMargin, lowMargin - cornerSize );
					if (cornerSize > 0)
					{
						gfx.SmoothingMode = SmoothingMode.AntiAlias;
						gfx.DrawArc( outLinePen, rightMargin - cornerDiameter,
						lowMargin - cornerDiameter, cornerDiameter, cornerDiameter, 0, 90 );
						gfx.SmoothingMode = SmoothingMode.Default;
					}

					gfx.DrawLine( outLinePen, rightMargin - cornerSize, lowMargin,
						cornerSize + 2, lowMargin );
					if (cornerSize > 0)
					{
						gfx.SmoothingMode = SmoothingMode.AntiAlias;
						gfx.DrawArc( outLinePen, 2, lowMargin - cornerDiameter,
						cornerDiameter, cornerDiameter, 90, 90 );
						gfx.SmoothingMode = SmoothingMode.Default;
					}

					gfx.DrawLine( outLinePen, 2, lowMargin - cornerSize,
						2, highMargin + cornerSize );
					if (cornerSize > 0)
					{
						gfx.SmoothingMode = SmoothingMode.AntiAlias;
						gfx.DrawArc( outLinePen, 2, highMargin,
						cornerDiameter, cornerDiameter, 180, 90 );
						gfx.SmoothingMode = SmoothingMode.Default;
					}

					// Closes the top edge between the top-left corner and the caption.
					if(Text != "" && labelSpacer > 0)
					{
						gfx.DrawLine( outLinePen, cornerSize + 2, highMargin,
							labelStart, highMargin );
					}
				}
				outLinePen.Dispose();
			}
		}
		#endregion

		#region Overrided protected methods
		/// <summary>
		/// Left empty so the default erase does not run.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}
		#endregion

		#region Internal methods
		/// <summary>
		/// Focus entering the panel moves to the first checked GalrozaCheckable child, or else to
		/// the first child.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			bool foundCheckedButton = false;
			int count = Controls.Count;
			if (count == 0)
				return;
			foreach (Control c in Controls)
			{
				GalrozaCheckable cb = c as GalrozaCheckable;
				if (cb != null && cb.Checked) 
				{
					cb.Focus();
					foundCheckedButton = true;
					break;
				}
			}
			if(Controls.Count > 0 && !foundCheckedButton)
			{
				Controls[0].Focus();
			}
		}
		#endregion

		#region Public Methods
        
		public void DrawPanel(Graphics gfx)
		{
			DrawPanel(gfx, this);
		}
		/// <summary>
		/// parent is the panel DrawPanel was first called on, passed unchanged through nested
		/// panels.
		/// </summary>
		private void DrawPanel(Graphics gfx, GalrozaPanel parent)
		{
			Rectangle r = new Rectangle(Point.Empty, Size);
			DrawPanelBg(gfx, r);

			// The copy returned by Clip restores the caller's clip after the children have
			// replaced it.
			Region saveRegion = gfx.Clip;

			foreach(Control childControl in Controls)
			{
				// Control.Visible is false for every child of a hidden panel. So a hidden panel
				// draws all its children, while a shown one draws only the visible ones.
				if (!Visible || childControl.Visible)
				{
					Matrix saveTransform = gfx.Transform;

					// Each child draws at its own origin, clipped to its size. The transform is
					// restored after each child and the clip after the loop.
					gfx.TranslateTransform(childControl.Left, childControl.Top);
					gfx.SetClip(new Rectangle(Point.Empty, childControl.Size), CombineMode.Replace);

					if (childControl is GalrozaControlBase)
					{
						GalrozaControlBase c = childControl as GalrozaControlBase;
						c.DrawControl(gfx);
					}
					else if (childControl is GalrozaPanel)
					{
						GalrozaPanel c = (GalrozaPanel)childControl;
						c.DrawPanel(gfx, parent);
					}
					else if(childControl.Text == "SelectableTvFrame")
					{
						// A control with this text is not drawn. Its rectangle, mapped through
						// screen coordinates into the root panel when nested, is given to the
						// rescaler to exclude.
						Control c = childControl;
						Rectangle rect = new Rectangle(c.Location, c.Size);
						if(c.Parent != parent)
						{
							Point p = c.Parent.PointToScreen(rect.Location);
							rect.Location = parent.PointToClient(p);
						}
						tv_clip_rect = rect;
						rescaler.ExcludeRectangle = rect;
					}

					gfx.Transform = saveTransform;
				}
			}

			gfx.Clip = saveRegion;
		}
		/// <summary>
		/// By default the child paints on the caller's Graphics; overrides may return other args
		/// and finish the work in ChildPostPaint.
		/// </summary>
		public virtual PaintEventArgs ChildPrePaint(GalrozaControlBase child, PaintEventArgs pea)
		{
			return pea;
		}
		public virtual void ChildPostPaint(GalrozaControlBase child, PaintEventArgs pea)
		{
		}

		/// <summary>
		/// 現在の背景の画像を取得する
		/// </summary>
		/// <param name="dstRect">クリッピングした領域</param>
		public Image GetBackgroundImage(Rectangle dstRect)
		{
			// An empty rectangle returns the cached copy if there is one, else the raw
			// BackgroundImage.
			if (dstRect.Width == 0 || dstRect.Height == 0)
			{
				if (cachedBkImage != null)
					return cachedBkImage;
				return BackgroundImage;
			}
			// The copy is rebuilt when missing, when the size changed or when BackgroundImage was
			// replaced, and old crops are disposed first. With no image or zero area it returns
			// null and stays uncached, so the next call retries.
			if (cachedBkImage == null || cachedSize != Size || lastKnownBackgroundImage != BackgroundImage)
			{
				ClearCache();
				cachedSize = Size;
				lastKnownBackgroundImage = BackgroundImage;
				if (lastKnownBackgroundImage == null || (lastKnownBackgroundImage.Width *
					lastKnownBackgroundImage.Height) == 0 || (cachedSize.Width * cachedSize.Height == 0))
					return null;
				Rectangle dstSize = new Rectangle( Point.Empty, cachedSize );
				Rectangle srcRect = new Rectangle(Point.Empty, lastKnownBackgroundImage.Size);
				cachedBkImage =	new Bitmap(cachedSize.Width, cachedSize.Height );
				Graphics gfx = Graphics.FromImage(cachedBkImage);
				// Any transparency other than 1 is drawn through an alpha ImageAttributes.
				if (transparency != 1)
				{
					ImageAttributes attr = ControlsHelper.GetAttrForAlpha((float)transparency);
					gfx.DrawImage(lastKnownBackgroundImage, dstSize,
						srcRect.Left, srcRect.Top, srcRect.Width, srcRect.Height,
						GraphicsUnit.Pixel, attr);
					attr.Dispose();
				}

				else
				{
					gfx.DrawImage(lastKnownBackgroundImage, dstSize, srcRect,
						GraphicsUnit.Pixel);
				}
				gfx.Dispose();
			}
			// Other sizes get a crop cached per Rectangle value. On a 200x100 panel, (10,20,50,30)
			// yields a 50x30 bitmap showing (10,20) to (60,50). A panel-sized rectangle returns
			// the whole copy regardless of location. All returned images are disposed by
			// ClearCache, so callers must not dispose or keep them.
			if (dstRect.Size != cachedSize)
			{
				Image cached = (Image)cache[dstRect];
				if (cached != null)
					return cached;
				Bitmap res = new Bitmap(dstRect.Width, dstRect.Height);
				Graphics gfx = Graphics.FromImage(res);
				gfx.DrawImageUnscaled(cachedBkImage, -dstRect.Left, -dstRect.Top);
				gfx.Dispose();
				cache.Add(dstRect, res);

				return res;
			}
			return cachedBkImage;
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// Frees the panel-sized copy and every crop; GetBackgroundImage rebuilds them on demand.
		/// </summary>
		private void ClearCache()
		{
			if(cachedBkImage != null)
			{
				cachedBkImage.Dispose();
				cachedBkImage = null;
			}
			if (cache == null)
				return;
			foreach (Bitmap bmp in cache.Values)
			{
				bmp.Dispose();
            }
            
			cache.Clear();
		}

		private void OnVisibleChanged(object sender, EventArgs e)
		{
			if (!Visible)
                ClearCache();

		}
		#endregion
	}

}
