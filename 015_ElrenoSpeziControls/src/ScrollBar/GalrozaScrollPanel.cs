using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elreno.Spezi.Controls.ScrollBar
{
	/// <summary>
	/// This object is a simple container that holds both a scrollbar control and
	/// another control that wants to have a scrollbar (such as a PictureBox).
	/// 
	/// The scrollbar widget adjusts the child control's size to be smaller and move over
	/// by the width of the scroll bar (giving rise to the need for a panel). Then when
	/// the preview slider scrolls the child control within the panel the green area
	/// does not cover the child widget because this panel is visible behind the image.
	/// </summary>
	public class GalrozaScrollPanel : GalrozaControlBase
	{
		public GalrozaScrollPanel()
		{
			// create the scrollbar and immediately display it.
			vert = new GalrozaScrollBar();
			Controls.Add(vert);
			// Allow virtual transparency.
			BackColor = Color.Transparent;
			// The parent's background image is copied again whenever the panel is re-parented.
			ParentChanged += new EventHandler(OnParentChanged);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ParentChanged -= new EventHandler(OnParentChanged);
				if (vert != null)
				{
					Controls.Remove(vert);
					vert.Dispose();
					vert = null;
				}
				if (control != null)
				{
					control.SynchronizeScroll -= new SynchronizeScrollHandler(OnSynchronizeScroll);
					control = null;
				}
			}
			base.Dispose (disposing);
			if (disposing)
				base.Events.Dispose();
		}

		public int ScrollBarWidth
		{
			get { return scrollBarWidth; }
			set
			{
				// Stored even without a control, and applied at the next visibility adjustment.
				scrollBarWidth = value;
				if (control != null)
				{
					AdjustScrollBarVisibilty(control.GetVisibleFraction() < 1.0f);
				}
			}
		}

		/// <summary>
		/// Sets the scrollable control hosted by this panel. The panel takes over
		/// the control's location and size and folds the scroll bar away when the
		/// whole content is visible.
		/// </summary>
		public IScrollable Control
		{
			set
			{
				if (control != null)
				{
					control.SynchronizeScroll -= new SynchronizeScrollHandler(OnSynchronizeScroll);
					// The released control gets the full panel size back, including the width the
					// scroll bar took.
					control.Size = this.Size;
				}
				control = value;
				if (control == null)
				{
					return;
				}

				// pick the control up, size it, and plug it in to the panel.
				if (! Controls.Contains((System.Windows.Forms.Control) control))
				{
					Controls.Add((System.Windows.Forms.Control) control);
				}
				// The panel takes the control's place. Its Location must be read before the next
				// line resets it to 0,0 inside the panel.
				Location = ((System.Windows.Forms.Control) control).Location;
				((System.Windows.Forms.Control) control).Location = new Point(0);
				Size = control.Size;
				vert.Height = Size.Height;
				control.SynchronizeScroll +=new SynchronizeScrollHandler(OnSynchronizeScroll);
				// A visible fraction below 1 means the content overflows and needs the bar.
				AdjustScrollBarVisibilty(control.GetVisibleFraction() < 1.0f);
				Invalidate();
			}
		}

		public bool ShouldSerializeControl()
		{
			return false;
		}

		public override double Transparency
		{
			get { return vert.Transparency; }
			set
			{
				vert.Transparency = value;
				CopyBackgroundImage();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (BackgroundImage != null)
			{
				// Draws the copied parent strip to imitate transparency. Base painting runs only
				// while a control is hosted.
				e.Graphics.DrawImageUnscaled(BackgroundImage, ClientRectangle);
			}
			if (control != null)
			{
				base.OnPaint(e);
			}
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// overridden to avoid flicker.
			// do NOT remove this method. It avoids the clear
			// and redraw of the background image.
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);

			// Adjust the size of the control.
			// This will inadvertently change the scrollbar visibility.
			if (control != null)
			{
				// Clamped so a panel narrower than the bar does not produce a negative width.
				// Width 10 with a 15-pixel bar gives 0.
				control.Size = new Size(Width - vert.Width > 0 ? Width - vert.Width : 0, Height);
			}
			vert.Height = Height;
		}

		internal void CopyBackgroundImage() 
		{
			// check to see if we are even visible.
			if ((Width == 0) || (Height == 0))
			{
				return;
			}
			if (Parent == null)
			{
				return;
			}

			BackgroundImage = new Bitmap(Width, Height);
			using (Graphics gfx = Graphics.FromImage(BackgroundImage))
			{
				if (Parent.BackgroundImage != null)
				{
					// The source rectangle is the panel's own area within the parent, taken at the
					// panel Location in the parent image's pixel coordinates.
					gfx.DrawImage(Parent.BackgroundImage, ClientRectangle, Location.X, Location.Y, Width, Height, GraphicsUnit.Pixel);
				}
			}
			Invalidate();
		}

		private void OnParentChanged(object sender, EventArgs e)
		{
			CopyBackgroundImage();
		}

		private void AdjustScrollBarVisibilty(bool visible)
		{
			// degrade gracefully.
			if (visible)
			{
				vert.Width = scrollBarWidth;
				vert.Location = new Point(Width - vert.Width, 0);
				control.Size = new Size(Width - vert.Width, control.Size.Height);
				vert.ScrolledControl = control;
			}
			else
			{
				vert.Width = 0;
				// Placed at the bottom-right corner, outside the client area.
				vert.Location = new Point(Size);	// move the scroll bar control offscreen.
				control.Size = new Size(Width, control.Size.Height);	// resize the scrolled control to the panel size.
				// Cut off any communication between the control and the unused scrollbar.
				vert.ScrolledControl = null;
			}
			if (Height != control.Size.Height)
			{
				// Setting Height raises OnResize, which resizes the control again using the
				// current bar width.
				Height = control.Size.Height;
				vert.Height = control.Size.Height;
				Invalidate(true);
			}
		}

		private void OnSynchronizeScroll(object sender, ScrollArgs s)
		{
			// Re-evaluated on every scroll notification, so the bar appears or folds away as the
			// content changes.
			AdjustScrollBarVisibilty(control.GetVisibleFraction() < 1.0f);
		}

		private GalrozaScrollBar vert;

		private IScrollable control;

		/// <summary>
		/// Pixels. The default bar width is 15.
		/// </summary>
		private int scrollBarWidth = 15;
	}
}
