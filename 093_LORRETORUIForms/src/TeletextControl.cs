/*
 * Control that draws a teletext page bitmap scaled into a square area whose side is the smaller
 * client dimension. The area is centred horizontally when the control is wider than tall, and
 * placed at the top-left otherwise. DisplayPage stores the bitmap and repaints at once. In debug
 * mode a 40 by 26 character grid is drawn over the page. The mouse handlers pass the square area
 * to the text-mouse subscribers, and a move subscriber's result picks the cursor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Summary description for TeletextControl.
	/// </summary>
	public sealed class TeletextControl : GalrozaControlBase
	{
		private MouseMoveOnTextHandler mouseMoveOnText;
		private MouseDownOnTextHandler mouseDownOnText;

		/// <summary>
		/// Recomputed on every size change, and read by painting, the mouse handlers and the
		/// container's character metrics.
		/// </summary>
		private Rectangle ctrlBounds = new Rectangle();
		private Bitmap pageBitmap = null;
		private bool debugOn = false;

		public event MouseMoveOnTextHandler MouseMoveOnText
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add	{ this.mouseMoveOnText += value; }
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove { this.mouseMoveOnText -= value; }
		}

		public event MouseDownOnTextHandler MouseDownOnText
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add	{ this.mouseDownOnText += value; }
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove { this.mouseDownOnText -= value; }
		}

		public void DisplayPage(Bitmap aBitmap)
		{
			// Keeps the reference rather than a copy, so the caller's bitmap must stay valid while
			// displayed. Invalidate followed by Update paints synchronously.
			this.pageBitmap = aBitmap;
			Invalidate();
			Update();
		}

		public Rectangle ControlBounds
		{
			get { return this.ctrlBounds; }
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				MouseMove -= new MouseEventHandler(OnMouseMove);
				MouseDown -= new MouseEventHandler(OnMouseDown);
			}
			base.Dispose (disposing);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			this.ctrlBounds.X = 0;
			this.ctrlBounds.Y = 0;
			this.ctrlBounds.Width = ClientSize.Width;
			this.ctrlBounds.Height = ClientSize.Height;

			if (this.ctrlBounds.Width > this.ctrlBounds.Height)
			{
				// For an 800 by 600 client, X = 100 and the area is 600 by 600. For 400 by 600,
				// the area is 400 by 400 at 0,0.
				this.ctrlBounds.X = (this.ctrlBounds.Width - this.ctrlBounds.Height) / 2;
				this.ctrlBounds.Width  = this.ctrlBounds.Height;
			}
			else 
			{
				this.ctrlBounds.Height = this.ctrlBounds.Width;
			}

			base.OnSizeChanged(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			// A null or empty bitmap leaves only the base painting.
			if (this.pageBitmap == null || this.pageBitmap.Width == 0 || this.pageBitmap.Height == 0)
			{
				return;
			}

			Graphics gr = e.Graphics;
			Rectangle rectBmp = new Rectangle(0, 0, this.pageBitmap.Width, this.pageBitmap.Height);

			// The whole bitmap is scaled into the square area, whatever its own aspect ratio.
			gr.DrawImage(this.pageBitmap, this.ctrlBounds, rectBmp, GraphicsUnit.Pixel);

			if (this.debugOn)
			{
				Pen pen = new Pen(Color.Red);

				// draw border
				gr.DrawRectangle(pen, this.ctrlBounds);

				// Each line's position comes from i times the width, so integer rounding does not
				// add up across columns.
				for (int i = 1; i < 40; i++)
				{
					// draw vertical lines of char bounds
					int x = this.ctrlBounds.Left + i * this.ctrlBounds.Width / 40;
					gr.DrawLine(pen, x, this.ctrlBounds.Top, x, this.ctrlBounds.Top + this.ctrlBounds.Height);
				}
		
				for (int i = 1; i < 26; i++)
				{
					// draw horizontal lines of char bounds
					int y = this.ctrlBounds.Top + i * this.ctrlBounds.Height / 26;
					gr.DrawLine(pen, this.ctrlBounds.Left, y, this.ctrlBounds.Left + this.ctrlBounds.Width, y);
				}
			}
		}

		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			// Only the left button reaches subscribers.
			if (e.Button != MouseButtons.Left)
			{
				return;
			}

			if (this.mouseDownOnText == null)
			{
				return;
			}

			this.mouseDownOnText(e, this.ctrlBounds);
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (this.mouseMoveOnText == null)
			{
				return;
			}

			// The hand cursor shows when the subscriber returns true for the point.
			Cursor = this.mouseMoveOnText(e, this.ctrlBounds) == true ? Cursors.Hand : Cursors.Default;
		}
	}
}
