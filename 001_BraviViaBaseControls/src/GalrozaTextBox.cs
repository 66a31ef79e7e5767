using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

using BraviVia.Misc.Windows;

namespace BraviVia.BaseControls
{
	#region Galroza Text Box

	#region Class Documentation
	/// <summary>
	/// Galroza Textbox is a standard textbox with these enhancements
	/// 1. Supports a transparent background; the text is rendered onto an overlay picture
	/// 2. Supports separate opacity for the background and the text
	/// 3. Draws its own caret, with a configurable width
	/// 4. Can align the text vertically (top, center or bottom) via LineAlignment
	/// </summary>
	#endregion Class Documentation
	public class GalrozaTextBox: TextBox, IPcleControl
	{
		#region RedirectingPicture sub-class
		/// <summary>
		/// Child picture that covers the whole text box and shows the recoloured rendering. Clicks
		/// and the wheel are reposted to the text box so editing still works through the overlay.
		/// </summary>
		private class RedirectingPicture: PictureBox
		{
			private GalrozaTextBox m_TextBox;

			public RedirectingPicture( GalrozaTextBox tb )
			{
				m_TextBox = tb;
				this.SetStyle( ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.Selectable | ControlStyles.UserPaint, true );
				this.Cursor = null;
			}

			protected override void WndProc( ref Message m )
			{
				int nMsg = m.Msg;
				// The flag is saved and restored rather than cleared, so nested message handling
				// keeps the outer state.
				bool bInWndProc = m_TextBox.m_bInWndProc;

				m_TextBox.m_bInWndProc = true;
				switch (nMsg)
				{
					case (int)WM.LBUTTONDOWN:
					case (int)WM.LBUTTONDBLCLK:
					case (int)WM.RBUTTONDOWN:
					case (int)WM.MBUTTONDOWN:
					case (int)WM.MOUSEWHEEL:
						// Posted, not sent, so the text box handles the click after this message
						// has finished.
						Misc.Windows.Messages.PostMessage( this.Parent.Handle, (uint)m.Msg, m.WParam, m.LParam);
						break;
					case (int)WM.PAINT:
						// Painting the overlay makes the text box repaint, and that repaint builds
						// the overlay image again, unless this paint shows a newly built image.
						if (m_TextBox.m_bOverlayImageSet)
							m_TextBox.m_bOverlayImageSet = false;
						else
							this.Parent.Invalidate();
						break;
				}
				base.WndProc (ref m);
				m_TextBox.m_bInWndProc = bInWndProc;
			}
		}
		#endregion RedirectingPicture subclass

		#region Private Variables

		private ControlsHelper m_helper;
		private RedirectingPicture myPictureBox;
		private System.Windows.Forms.Timer caretTimer;
		private bool m_bInWndProc = false;
		private bool m_bOverlayImageSet = false;
		private bool caretState  = true;
		private bool isPaintedOnce = false;
		private bool keyDown  = false;
		private int  m_nLastUnselectedPos;
		private int m_nCaretWidth = 1;
		private StringAlignment m_LineAlignment = StringAlignment.Near;
		private System.ComponentModel.Container components = null;
		#endregion Private Variables

		
		#region Constructor, dispose and initializer

		public GalrozaTextBox() :base()
		{
			m_helper = new ControlsHelper(this);
			InitializeComponent();

			this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | 
				ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);

			this.SetStyle(ControlStyles.Opaque, false);

			base.BackColor = Color.Transparent;

			// The overlay is added after the styles are set and fills the client area, so the
			// native drawing is never seen directly.
			myPictureBox = new RedirectingPicture(this);
			this.Controls.Add(myPictureBox);
			myPictureBox.Dock = DockStyle.Fill;
		}

		#endregion Constructor

		#region ControlID

		public string ControlID
		{
			get	{ return (m_helper.ControlID);	}
			set	{ m_helper.ControlID = value;			}
		}

		#endregion ControlID

		#region Operating variables

		[DefaultValue(1), 
			Category("Contoso"),
			Description("The alpha value used to blend the control's background." +
			"Valid values are 0 through 1. 0 means transparent, 1 means opaque.")]
		public double Opacity
		{
			get {return m_helper.Opacity;}
			set
			{
				m_helper.Opacity = value;
				Invalidate();
			}
		}

		[DefaultValue(1), Category("Contoso"),
		TypeConverter(typeof(OpacityConverter)),
		Description("The alpha value used to blend the control's text." +
			"Valid values are 0 through 1. 0 means transparent, 1 means opaque.")]
		public double OpacityForeground
		{
			get {return m_helper.OpacityForeground;}
			set
			{
				m_helper.OpacityForeground = value;
				Invalidate();
			}
		}

		public override Color BackColor
		{
			// If we are winding through WndProc, return transparent if textbox has no backcolor
			get
			{
				// While a message is being handled, the back colour reports zero alpha so the
				// native control paints see-through; outside that, the real colour is returned.
				if (m_bInWndProc)
					return Color.FromArgb(0, base.BackColor);
				else
					return base.BackColor;
			}
			set
			{	
				base.BackColor = value;
				Invalidate();
			}
		}

		[DefaultValue(StringAlignment.Near)]
		public StringAlignment LineAlignment
		{
			get { return m_LineAlignment; }
			set
			{
				m_LineAlignment = value;
				Invalidate();
			}
		}

		public new BorderStyle BorderStyle
		{
			get { return base.BorderStyle; }
			set 
			{ 
				// UserPaint is flipped before and after the base change so the native control does
				// its own layout with the style as it was before. The flip does nothing until the
				// first paint.
				ToggleUserPaintAfterMessage();
				base.BorderStyle = value;
				ToggleUserPaintAfterMessage();
				Invalidate();
			}
		}

		[DefaultValue(1)]
		public int CaretWidth
		{
			get { return m_nCaretWidth; }
			set
			{
				m_nCaretWidth = value;
				Invalidate();
			}
		}

		public override bool Multiline
		{
			get { return base.Multiline; }
			set
			{
				ToggleUserPaintAfterMessage();
				base.Multiline = value;
				ToggleUserPaintAfterMessage();
				Invalidate();
			}
		}

		[DefaultValue(null), Browsable(true), Category("Contoso")]
		public override Image BackgroundImage 
		{ 
			get { return base.BackgroundImage; } 
			set
			{ 
				base.BackgroundImage = value; 
				Invalidate(); 
			} 
		}

		#endregion Operating variables

		#region Event Handlers

		protected override void OnGotFocus ( EventArgs e )
		{
			base.OnGotFocus (e);
			Invalidate();
			// A new blink timer is made on each focus and disposed on focus loss. Its interval
			// follows the system caret blink time.
			caretTimer   = new System.Windows.Forms.Timer(this.components);
			caretTimer.Interval = (int)User32.GetCaretBlinkTime();
			caretTimer.Tick += new EventHandler( OnCaretTimerTick );
			caretTimer.Enabled = true;
		}

		protected override void OnLostFocus    ( EventArgs e )
		{
			base.OnLostFocus (e);
			Invalidate();
			if (caretTimer!= null)
				caretTimer.Dispose();
		}

		protected override void OnFontChanged( EventArgs e )
		{
			ToggleUserPaintAfterMessage();
			base.OnFontChanged (e);
			ToggleUserPaintAfterMessage();
			Invalidate();
		}

		protected override void OnTextChanged( EventArgs e )
		{
			base.OnTextChanged( e );
			Invalidate();
		}

		#endregion Event Handlers

		#region WndProc
		protected override void WndProc( ref Message m )
		{
			// Wind through WndProc
			bool bInWndProc = m_bInWndProc;
			m_bInWndProc = true;

			// The base runs first, so the native state (selection, scroll) is current when the
			// overlay is redrawn.
			base.WndProc (ref m);

			switch(m.Msg)
			{
				case (int)WM.PAINT:
					// Render the text onto the overlay picture
					isPaintedOnce = true;
					DoPaint();
					break;
				case (int)WM.KEYDOWN:
				{
					switch (m.WParam.ToInt32())
					{
						case (int)VK.END:
						case (int)VK.HOME:
						case (int)VK.LEFT:
						case (int)VK.UP:
						case (int)VK.RIGHT:
						case (int)VK.DOWN:
							// While an arrow, Home or End key is held, the caret stays solid
							// instead of blinking.
							keyDown = true;
						break;
					}
					caretState = true;
					Invalidate();
					break;
				}
				case (int)WM.KEYUP:
				{
					switch (m.WParam.ToInt32())
					{
						case (int)VK.END:
						case (int)VK.HOME:
						case (int)VK.LEFT:
						case (int)VK.UP:
						case (int)VK.RIGHT:
						case (int)VK.DOWN:
							keyDown  = false;
							Invalidate();
						break;
					}
					break;
				}
				case (int)WM.HSCROLL:
				case (int)WM.VSCROLL:
				case (int)WM.LBUTTONDOWN:
				case (int)WM.LBUTTONDBLCLK:
				case (int)WM.RBUTTONDOWN:
				{
					caretState = true;
					Invalidate();
					break;
				}
				case (int)WM.MOUSEMOVE:
				{
					// A non-zero wParam means a button is held during the move, so a drag
					// selection gets repainted.
					if (m.WParam.ToInt32() != 0)
						Invalidate();
				}
				break;
			}
			m_bInWndProc = bInWndProc;
		}
		#endregion Overrides of user win events

		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );
			if (e.Button != MouseButtons.None)
				Refresh();
		}

		#region Diposose
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion Diposose

		#region Helper Methods

		/// <summary>
		/// Shifts the image down by y pixels, wrapping the bottom y rows to the top. With a height
		/// of 30 and y = 10, source rows 0–19 land at 10–29 and rows 20–29 land at 0–9.
		/// </summary>
		static private void DrawYRotatedImage( Graphics gr, Image img, Rectangle rc, ImageAttributes attr, int y )
		{
			/// Take the image, copy its bottom portion and put it on the top of the original,
			/// then copy the original's top to up to "y" pixels down into the original bottom
			gr.DrawImage(img,
				new Rectangle(rc.Left, rc.Top + y, rc.Width, rc.Height - y),  // destination rectangle 
				0, 0, rc.Width, rc.Height - y,					  // upper-left part of source image
				GraphicsUnit.Pixel, attr);
			gr.DrawImage(img,
				new Rectangle(rc.Left, rc.Top, rc.Width, y),                  // destination rectangle 
				0, rc.Height - y, rc.Width, y,        // lower part of source image
				GraphicsUnit.Pixel, attr);
		}

		static private ColorMap CreateColorMap(Color color, double opacity)
		{
			ColorMap map = new ColorMap();

			map.OldColor = Color.FromArgb(255, color);
			// Only fully opaque pixels of this colour are remapped. For example, an opacity of 0.5
			// gives alpha 127.
			map.NewColor = Color.FromArgb((int)(opacity * 255), color);

			return (map);
		}

		System.Drawing.Point FindCaret()
		{
			//get the position in text of the caret
			int nStart = SelectionStart;

			// m_nLastUnselectedPos holds the caret position
			// at the moment we started selecting. The caret is
			// either at the end or at the beginning of the selection
			int nLength = SelectionLength;
			// With no selection, this position is remembered as the anchor. Later, when the anchor
			// is at or before the start, the caret is taken to be at the end of the selection.
			if (nLength == 0)
				m_nLastUnselectedPos = nStart;
			else if (m_nLastUnselectedPos <= nStart)
				nStart += nLength;
   
			string strText = Text;
			int nTextLen   = strText.Length;
   
   
			//must make sure that the caret position is a valid position
			//otherwise the EM_POSFROMCHAR message will return -1,-1
			//There are two cases; when the caret is at the very end
			//and when it's not yet at the end
			if (nStart < nTextLen)
			{
				//caret not at end yet, so
				//ask EM_POSFROMCHAR for the position
				//it's relative to the control
				//and we don't need to adjust anything.
				return new Point(Misc.Windows.Messages.SendMessage(Handle, 
					(int)EM.POSFROMCHAR,
					(IntPtr)nStart,
					IntPtr.Zero) );
			}
         
			//here for position at end
			if (nStart == 0)
			{
				//caret at start, position is up on top
				return new Point(1,0);
			}

			//so also caret is not at start,
			//so ask EM_POSFROMCHAR for the position of the last
			//character, then determine the width of that last character
			//and adjust the caret position with that x-offset

			Point pt = new Point(Misc.Windows.Messages.SendMessage(Handle, 
				(int)EM.POSFROMCHAR, (IntPtr)(nStart-1), IntPtr.Zero));

			//calculate the width of the last character
			//measure text with an X appended
			//measure again just with one X
			//and take the difference
			using (Graphics g = CreateGraphics())
			{
				//measure the last char with an X appended
				string str = Text.Substring(nTextLen-1,1)+"X";
				// Measuring the character with an X and then the X alone cancels the padding GDI+
				// adds to every measurement, leaving the character's advance width.
				SizeF sizeF1 = g.MeasureString(str, Font);

				//measure the X alone
				SizeF sizeF2 = g.MeasureString("X", Font);

				pt.X += (int)(sizeF1.Width - sizeF2.Width);
			}

			// A trailing newline puts the caret at the start of the next line, one font height
			// down.
			if (Text[Text.Length-1] == '\n')
			{
				pt.X = 1;
				pt.Y = pt.Y + Font.Height;
			}

			return pt;
   
		}

		private void OnCaretTimerTick( object sender, EventArgs e)
		{
			caretState = !caretState;
			if (keyDown)
				caretState = true;

			Invalidate();
		}

		private int MaxVisibleLines
		{
			// Whole lines that fit. For example, a height of 40 with a font height of 13 gives 3.
			get { return (Height / Font.Height); }
		}

		private void ToggleUserPaintAfterMessage()
		{
			if (isPaintedOnce)
				SetStyle(ControlStyles.UserPaint, !GetStyle(ControlStyles.UserPaint));
		}
		#endregion Helper Methods

		#region Paint

		private void DoPaint()
		{
			System.Drawing.Rectangle rc = DisplayRectangle;
			// A bitmap cannot have a zero or negative size, so the paint is skipped when the
			// control is collapsed.
			if (rc.Width <= 0 || rc.Height <= 0)
				return;
			Bitmap bmpNewRegularBmp = new Bitmap(rc.Width, rc.Height);

			// Have the native control draw itself on our image.
			SetStyle( ControlStyles.UserPaint, false );
			using (Graphics graphics = Graphics.FromImage(bmpNewRegularBmp))
			{
				IntPtr hdc = graphics.GetHdc();

				// Let the native control render its client area and background into our bitmap
				Misc.Windows.Messages.SendMessage(Handle, (int)WM.PRINTCLIENT, hdc, 
					(IntPtr)(int)(PRF.CLIENT | PRF.ERASEBKGND));
				graphics.ReleaseHdc(hdc);

				// The caret is not part of the printed client area; draw our own
				if (Focused && caretState)
				{
					Point pt   = FindCaret();
					using (Pen struPen = new Pen( ForeColor, CaretWidth ))
						graphics.DrawLine(struPen, pt.X, pt.Y + 1, pt.X, pt.Y + Font.Height);
				}
			}

			// Back to user painting
			SetStyle( ControlStyles.UserPaint, true );

			// Next, redraw the image with the colors which we want onto another bitmap.
			// To do this, create a color attribute which recolors the colors we know we can recognize
			// (the control's backcolor, forecolor and highlight) with our alpha values

			ImageAttributes imgAttr = new ImageAttributes();
			ColorMap[] maps = new ColorMap[3];	// background, text and highlight
			// The remap uses the real back colour, not the getter. Inside WndProc the getter
			// returns zero alpha, which would match no pixel.
			maps[0] = CreateColorMap(base.BackColor, Opacity);
			maps[1] = CreateColorMap(ForeColor, OpacityForeground);
			// Selected text is drawn in the highlight colour, so it gets the text opacity too.
			maps[2] = CreateColorMap(Color.FromKnownColor(KnownColor.Highlight), OpacityForeground);
			imgAttr.SetRemapTable(maps);

			Bitmap bmp = new Bitmap(rc.Width, rc.Height);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				if (m_LineAlignment == StringAlignment.Near)
				{
					g.DrawImage(bmpNewRegularBmp, rc, 0, 0, rc.Width, rc.Height, GraphicsUnit.Pixel, imgAttr);
				}
				else
				{
					// Shift the image down so that the text is aligned vertically
					string strText = this.Text;
					// An empty text, or a trailing empty line, would measure short, so a
					// placeholder character stands in for a line's height.
					if (strText == null || strText == string.Empty)
						strText = "X";				// Nothing is empty in GDI+; X (one line) at least
					else if (strText.EndsWith("\n"))
						strText += 'Y';				// No empty lines at end of text in GDI+

					SizeF sz;
					using (StringFormat fmt = new StringFormat(Multiline ? 0 : StringFormatFlags.NoWrap))
						sz = g.MeasureString(strText, Font, rc.Size, fmt);
					Size TextSize = Size.Ceiling(sz);
					int yDiff = rc.Height - TextSize.Height;
					// Centre rounds the shift up by half. For example, a spare height of 7 gives a
					// shift of 4; bottom alignment shifts by the whole spare height.
					int yTranslation = m_LineAlignment == StringAlignment.Center? (yDiff + 1) / 2: yDiff;
					DrawYRotatedImage(g, bmpNewRegularBmp, rc, imgAttr, yTranslation);
				}
			}

			bmpNewRegularBmp.Dispose();
			imgAttr.Dispose();

			// Show the result in the overlay picture
			Image oldImage = myPictureBox.Image;
			m_bOverlayImageSet = true;
			myPictureBox.Image = bmp;
			if (oldImage != null)
				oldImage.Dispose();
		}

		#endregion Paint

		#region Designer-generated

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		#endregion Designer-generated
	}
	#endregion Galroza Text Box
}
