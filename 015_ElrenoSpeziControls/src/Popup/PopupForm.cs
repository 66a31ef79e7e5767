using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elreno.Spezi.Controls.Popup 
{
	/// <summary>
	/// A borderless, top-most form that hosts a popup list box and
	/// mirrors the background of its parent form.
	/// </summary>
	internal class PopupForm : Form
	{
		public PopupForm(GalrozaScrollableListBox listBox, Form parent, Point location)
		{
			// Remember the controls that we will be using.
			this.listBox = listBox;
			this.parent = parent;
			this.location = location;

			// immediately ensure that we match the parent form so that if the user
			// doesn't have a chance to view the popup that he doesn't see the parent
			// shuffle for a moment before returning to normal.
			BackColor = parent.BackColor;
			// Runs before InitializeComponent and before the list box is added. It reads the list
			// box size, so listBox must not be null, and a zero-sized list box leaves no image.
			CopyBackgroundImage();

			// register for parent background change events so that we can keep the
			// title bar color in sync with the parent.
			parent.BackgroundImageChanged += new EventHandler(OnParentBackgroundChanged);
			// The parent holds these handlers and keeps this form reachable until Dispose removes
			// them.
			parent.BackColorChanged += new EventHandler(OnParentBackColorChanged);

			// setup the form to match the formatting of the parent modal form.
			InitializeComponent();

			
			// add the the provided select list to this form.
			Controls.Add(this.listBox);

			// Enter, Space and a click all close the popup.
			this.listBox.KeyDown += new KeyEventHandler(OnKeyDown);
			this.listBox.Click += new EventHandler(OnClick);
		}

		/// <summary>
		/// Although we don't do any processing here, this implementation avoids
		/// the clear and redraw of the form that is caused by the default processing.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
		}

		/// <summary>
		/// Although we don't do any processing here, this implementation avoids
		/// the clear and redraw of the background that is caused by the default
		/// processing.
		/// </summary>
		/// <param name="pevent"></param>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// The list box is detached before closing so that disposing the form does not dispose
			// it. Controls.Clear removes child controls without disposing them.
			RemoveListBox();
			base.OnClosing (e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (parent != null)
				{
					// stop listening for background changes
					parent.BackgroundImageChanged -= new EventHandler(OnParentBackgroundChanged);
					// Removing with a new delegate works because delegates compare equal by target
					// and method.
					parent.BackColorChanged -= new EventHandler(OnParentBackColorChanged);
					parent = null;
				}
				if (listBox != null)
				{
					listBox.KeyDown -= new KeyEventHandler(OnKeyDown);
					listBox.Click -= new EventHandler(OnClick);
					// Usually a no-op, because OnClosing has already cleared the controls.
					this.Controls.Remove(listBox);
					listBox = null;
				}
			}
			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// assume the standard font.
			Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));

			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "PopupForm";
			this.ShowInTaskbar = false;
			this.TopMost = true;
		}
		#endregion

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyData)
			{
				// KeyData includes modifiers, so Shift+Enter or Ctrl+Space do not match here.
				case Keys.Enter :	// explicit return key selection.
				case Keys.Space :	// explicit space key selection.
					Close();
					break;
			}
		}

		private void OnClick(object sender, EventArgs e)
		{
			Close();
		}

		private void RemoveListBox()
		{
			this.Controls.Clear();
		}

		private void OnParentBackgroundChanged(object sender, EventArgs e)
		{
			CopyBackgroundImage();
			Invalidate();
		}

		private void OnParentBackColorChanged(object sender, EventArgs e)
		{
			this.BackColor = parent.BackColor;
			Invalidate();
		}

		private void CopyBackgroundImage()
		{
			// The image is sized to the list box, not to the form.
			Rectangle rect = listBox.ClientRectangle;
			if ((rect.Width == 0) || (rect.Height == 0))
			{
				return;
			}
			this.BackgroundImage = new Bitmap(rect.Width, rect.Height);
			using (Graphics gfx = Graphics.FromImage(BackgroundImage))
			{
				if (parent.BackgroundImage != null)
				{
					int x = location.X;
					int y = location.Y;
					// the image will never be zero because we're limited by
					// the dimensions of the parent form.
					gfx.DrawImage(parent.BackgroundImage, rect, x, y, rect.Width, rect.Height, GraphicsUnit.Pixel);
				}
				else
				{
					// just fill it with the background color
					SolidBrush brush = new SolidBrush(BackColor);
					gfx.FillRectangle(brush, rect);
					brush.Dispose();
				}
			}
		}

		/// <summary>
		/// The listbox to be hosted by this popup form.
		/// </summary>
		private GalrozaScrollableListBox listBox;

		private Form parent;

		private Point location;
	}
}
