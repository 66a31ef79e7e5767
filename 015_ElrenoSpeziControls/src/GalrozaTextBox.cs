/*
 * Makes a text box look see-through by letting the native control paint, capturing that painting
 * as a bitmap, turning its background-colored pixels transparent, scaling the remaining pixels by
 * ForegroundTransparency and drawing a caret by hand. The finished image is shown in a child
 * picture box docked over the text. Each WM_PAINT that WndProc receives triggers a capture in
 * DoPaint. A blink timer, arrow-key state, scrolling and mouse input all invalidate the box so
 * that the capture is refreshed. Style changes that repaint natively are wrapped in paired
 * ToggleUserPaintAfterMessage calls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using Elreno.Spezi.Controls.WinAPI;


namespace Elreno.Spezi.Controls
{
	public class GalrozaTextBox: TextBox, IGalrozaControl
	{

		#region members

		/// <summary>
		/// Child that displays the composed bitmap. It is docked to fill the box, so it covers the
		/// native text drawing.
		/// </summary>
		private RedirectingPicture myPictureBox = null;
		/// <summary>
		/// Set by DoPaint right after it hands a new image to the picture box, and cleared by the
		/// next WM_PAINT.
		/// </summary>
		private bool imageSet;
		private Timer caretTimer = null;
		private bool caretState = true;
		private string controlID;
		private bool isPaintedOnce = false;
		private double transparency = 1;
		private float foregroundTransparency = 1;
		/// <summary>
		/// True while an arrow key is held. It keeps the drawn caret visible during the blink.
		/// </summary>
		private bool keyDown = false;
		private Container components = null;

		#endregion

		#region ctor

		public GalrozaTextBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Starts with native painting so that the control can draw its own text, which DoPaint
			// later captures.
			SetStyle(ControlStyles.UserPaint, false);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);


			myPictureBox = new RedirectingPicture();
			Controls.Add(myPictureBox);
			myPictureBox.Dock = DockStyle.Fill; //here it will not matter what is set if Borderstyle=None
		}

		#endregion

		#region properties

		public string ControlID
		{
			get { return controlID; }
			set { controlID = value; }
		}


		new public BorderStyle BorderStyle
		{
			get { return base.BorderStyle; }
			set
			{
				// The paired calls flip UserPaint around the base setter and then flip it back, so
				// the style ends where it started. Before the first WM_PAINT they do nothing.
				ToggleUserPaintAfterMessage();
				base.BorderStyle = value;
				ToggleUserPaintAfterMessage();
				Invalidate();
			}
		}



		[Browsable(false)]
		new public Color BackColor
		{
			get
			{
				// Drops the alpha channel, because DoPaint stores a zero-alpha back color in the
				// base property and then rebuilds its opaque form through this getter.
				return Color.FromArgb(base.BackColor.R, base.BackColor.G, base.BackColor.B);
			}
			set
			{
				base.BackColor = value;
			}
		}


		public override bool Multiline
		{
			set
			{
				ToggleUserPaintAfterMessage();
				base.Multiline = value;
				ToggleUserPaintAfterMessage();
				Invalidate();
			}
			get
			{
				return base.Multiline;
			}
		}


		[Browsable(true)]
		[DefaultValue(null), Category("Elreno")]
		public override Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
				this.Invalidate();
			}
		}


		#region Transparency
		/// <summary>
		/// The alpha value used to blend the control's background.Valid values are 0 through 1. 0 means transparent, 1 means opaque.
		/// How to disable Transparency:
		/// Set the control's Transparency to 1
		/// </summary>
		[DefaultValue(1), Category("Elreno"), Description("The alpha value used to blend the control's background.Valid values are 0 through 1. 0 means transparent, 1 means opaque.")]
		public double Transparency
		{
			get
			{
				return transparency;
			}
			set
			{
				transparency = value;
				Invalidate();
			}
		}



		[Description("The alpha value used to blend the control's text.Valid values are 0 through 1. 0 means transparent, 1 means opaque."),
		Category("Elreno"), DefaultValue(1)]
		public float ForegroundTransparency
		{
			get
			{
				return foregroundTransparency;
			}
			set
			{
				foregroundTransparency = value;
				Invalidate();
			}
		}



		#endregion

		#endregion



		#region overrides


		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Invalidate();
			// A new timer is made on every focus gain and disposed on focus loss. Its interval
			// follows the system caret blink rate.
			caretTimer = new Timer(components);
			caretTimer.Interval = (int)User32.GetCaretBlinkTime();
			caretTimer.Tick += new EventHandler(OnCaretTimerTick);
			caretTimer.Enabled = true;
		}



		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			Invalidate();
			if (caretTimer != null)
			{
				caretTimer.Enabled = false;
				caretTimer.Tick -= new EventHandler(OnCaretTimerTick);
				caretTimer.Dispose();
				caretTimer = null;
			}
		}


		protected override void OnFontChanged(EventArgs e)
		{
			ToggleUserPaintAfterMessage();
			base.OnFontChanged(e);
			ToggleUserPaintAfterMessage();

			Invalidate();
		}



		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}


		/// <summary>
		/// paint the parent background directly, as the textfield usually occurs within a combobox
		/// which is painted on the background changed notification
		/// </summary>
		/// <param name="pevent"></param>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			//make an exception for comboboxes:
			if (Parent is GalrozaComboBox)
			{
				// The combo box's background is drawn into a bitmap the size of the parent. The
				// part under this box, taken from its Location, is then copied into the client
				// area.
				Image parentBmp = new Bitmap(Parent.Width, Parent.Height);

				using (Graphics parentGfx = Graphics.FromImage(parentBmp))
				{
					PaintEventArgs pe = new PaintEventArgs(parentGfx, Parent.ClientRectangle);
					InvokePaintBackground(Parent, pe);
				}
				pevent.Graphics.DrawImage(parentBmp, ClientRectangle, new Rectangle(this.Location, Size), GraphicsUnit.Pixel);
				parentBmp.Dispose();
			}
			else
				//draw the image to the background
				ControlsHelper.DrawBackgroundImage(this, pevent.ClipRectangle, pevent.Graphics, Transparency, true);
		}



		protected override void WndProc(ref Message m)
		{
			// The base call runs first, so the native text is already painted when DoPaint
			// captures it.
			base.WndProc(ref m);

			switch (m.Msg)
			{
				case (int)WinMessages.WM_PAINT:
					isPaintedOnce = true;
					// The picture box invalidates this box on each of its paints: the paint its new image
					// causes captures nothing new, and capturing again would repaint the two without end.
					if (imageSet)
						imageSet = false;
					else
						DoPaint();
					break;

				case 0x100:			//WM_KEYDOWN
					switch (m.WParam.ToInt32())
					{
						case 0x25:			//VK_LEFT
						case 0x26:			//VK_UP
						case 0x27:			//VK_right
						case 0x28:			//VK_DOWN
							// Arrow keys move the caret, so the caret is held visible and redrawn
							// at its new place.
							keyDown = true;
							Invalidate();
							break;
					}
					break;

				case 0x101:			//WM_KEYUP
					switch (m.WParam.ToInt32())
					{
						case 0x25:			//VK_LEFT
						case 0x26:			//VK_UP
						case 0x27:			//VK_right
						case 0x28:			//VK_DOWN
							keyDown = false;
							Invalidate();
							break;
					}
					break;

				case 0x114:			//WM_HSCROLL
				case 0x115:			//WM_VSCROLL
				case (int)WinMessages.WM_LBUTTONDOWN:
				case (int)WinMessages.WM_LBUTTONDBLCLK:
				case (int)WinMessages.WM_RBUTTONDOWN:
					Invalidate();
					break;

				case (int)WinMessages.WM_MOUSEMOVE:
					// A nonzero WParam means a mouse button or modifier is held, as during drag
					// selection. Plain hovering causes no repaint.
					if (m.WParam.ToInt32() != 0)
					{
						Invalidate();
					}
					break;
			}
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				if (caretTimer != null)
				{
					caretTimer.Enabled = false;
					caretTimer.Tick -= new EventHandler(OnCaretTimerTick);
					caretTimer.Dispose();
					caretTimer = null;
				}

				if (myPictureBox != null)
				{
					Controls.Remove(myPictureBox);
					myPictureBox.Dispose();
					myPictureBox = null;
				}
			}
			base.Dispose(disposing);
		}

		#endregion



		#region private routines


		private void DoPaint()
		{
			Bitmap image = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
			// UserPaint is turned off for the capture so that the native control paints the
			// bitmap. It is left on afterwards.
			ToggleUserPaint(false);
			User32.CaptureWindow(this, ref image);
			ToggleUserPaint(true);

			Rectangle rect = new Rectangle(0, 0, ClientRectangle.Width, ClientRectangle.Height);
			// Stores the back color with zero alpha, which the SupportsTransparentBackColor style
			// permits.
			BackColor = Color.FromArgb(0, BackColor);

			//supply green screening attributes
			ImageAttributes greenScreenAtts = new ImageAttributes();
			ColorMap[] map = new ColorMap[1];
			map[0] = new ColorMap();
			// The remap turns pixels that exactly match the opaque back color fully transparent.
			// Anti-aliased edge pixels blended with that color do not match and stay visible.
			map[0].OldColor = Color.FromArgb(255, BackColor);
			map[0].NewColor = Color.FromArgb(0, BackColor);
			greenScreenAtts.SetRemapTable(map);

			ColorMatrix colorMatrix = new ColorMatrix();
			// Scales the alpha of every pixel. For example, a ForegroundTransparency of 0.5 draws
			// the text at half opacity.
			colorMatrix.Matrix33 = foregroundTransparency;
			greenScreenAtts.SetColorMatrix(colorMatrix);

			// transparent pic mit Hintergrund
			Bitmap tmpBmpWithBg = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
			Graphics tmpGfxWithBg = Graphics.FromImage(tmpBmpWithBg);

			try
			{
				tmpGfxWithBg.DrawImage(image, rect, 0, 0, ClientRectangle.Width, ClientRectangle.Height, GraphicsUnit.Pixel, greenScreenAtts);
			}
			finally
			{
				if (tmpGfxWithBg != null)
				{
					tmpGfxWithBg.Dispose();
				}
			}

			image.Dispose();
			greenScreenAtts.Dispose();


			// The hand-drawn caret appears only while the box has focus, no text is selected and
			// the blink is in its on phase.
			if ((this.Focused) && (this.SelectionLength == 0) && (caretState))
			{

				// Caret
				Graphics tmpGfxCaret = Graphics.FromImage(tmpBmpWithBg);
				try
				{
					// caret
					Point caret = FindCaret();
					Pen caretPen = new Pen(this.ForeColor, 2);
					// The caret is a 2-pixel line one font height tall.
					tmpGfxCaret.DrawLine(caretPen, caret.X, caret.Y, caret.X, caret.Y + Font.Height);
					caretPen.Dispose();
				}
				finally
				{
					if (tmpGfxCaret != null)
					{
						tmpGfxCaret.Dispose();
					}
				}
			}

			// The picture box gets a clone, so the working bitmap can be disposed on the next
			// lines.
			myPictureBox.Image = (Image)tmpBmpWithBg.Clone();
			imageSet = true;
			tmpBmpWithBg.Dispose();
		}




		private Point FindCaret()
		{
			Point pos = new Point();
			int charLoc = this.SelectionStart;

			IntPtr charLocWP = new IntPtr(charLoc);
			// EM_POSFROMCHAR packs the coordinates into one integer. Point(int) reads x from the
			// low word and y from the high word.
			Int32 coords = User32.SendMessage(this.Handle, (int)WM.EM_POSFROMCHAR, charLocWP, IntPtr.Zero);
			pos = new Point(coords);

			// This is checked first, so empty text always lands here and the Substring below never
			// runs on an empty string.
			if (charLoc == 0)
			{
				//definitions needed to avoid the situation where we are at the 0 char location and 
				//the antialisaing characters show because of the greenscreening
				pos = new Point(0);
			}
			else if (charLoc >= Text.Length)
			{
				// Past the last character there is no position to query, so the last character's
				// position plus its advance width is used instead.
				charLocWP = new IntPtr(charLoc - 1);
				Int32 lastCharCoords = User32.SendMessage(this.Handle, (int)WM.EM_POSFROMCHAR, charLocWP, IntPtr.Zero);
				pos = new Point(lastCharCoords);

				using (Graphics gfx = CreateGraphics())
				{

					// width of char including whitespace
					string lastPlusDummychar = Text.Substring(Text.Length - 1, 1) + "X";
					SizeF lastPlusDummycharSpacewidth = gfx.MeasureString(lastPlusDummychar, Font);
					//Width of spacer simulated by adding an X
					SizeF spacer = gfx.MeasureString("X", Font);
					//width of char and the white space between the chars
					int charAndWhitespaceWidth = (int)(lastPlusDummycharSpacewidth.Width - spacer.Width);
					pos.X = pos.X + charAndWhitespaceWidth;
				}

				if (charLoc == Text.Length)
				{
					char lastChar = Text[Text.Length - 1];
					// After a trailing newline the caret belongs at the start of the next line.
					if (lastChar == '\n')
					{
						//new line
						pos.X = 1;
						pos.Y = pos.Y + Font.Height;
					}
				}
			}
			return pos;
		}




		private void OnCaretTimerTick(object sender, EventArgs e)
		{
			// Each tick flips the caret's visibility.
			caretState = !caretState;
			if (keyDown)
			{
				//caret when key down
				caretState = true;
			}
			Invalidate();
		}



		private int MaxVisibleLines
		{
			get
			{
				// Integer division truncates partial lines. For example, a Height of 50 with a
				// Font.Height of 16 gives 3.
				return Height / Font.Height;
			}
		}


		private void ToggleUserPaint(bool on)
		{
			SetStyle(ControlStyles.UserPaint, on);
		}



		private void ToggleUserPaintAfterMessage()
		{
			if (isPaintedOnce)
			{
				SetStyle(ControlStyles.UserPaint, !GetStyle(ControlStyles.UserPaint));
			}
		}


		private void InitializeComponent()
		{
			components = new Container();
		}

		#endregion
	}
}
