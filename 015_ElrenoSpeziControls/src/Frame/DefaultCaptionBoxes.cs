using System;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls.WinAPI;
using Elreno.Spezi.Controls.WinAPI;

namespace Elreno.Spezi.Controls.Frame
{
	/// <summary>
	/// Default implementation of ICaptionBoxes interface.
	/// </summary>
	internal class DefaultCaptionBoxes : ICaptionBoxes
	{
		// the minimize box
		private BoxImages	min;
		// the close box
		private BoxImages	close;
		// the maximize box
		private BoxImages	max;
		// the restore box
		private BoxImages	restore;

		// minimize box rectangle
		private Rectangle		minimizeRect = new Rectangle();
		// maximize box rectangle
		private Rectangle		maximizeRect = new Rectangle();
		// close box rectangle
		private Rectangle		closeRect = new Rectangle();

		// true if the minimize box is pressed
		private bool			minimizeDown = false;
		// true if the maximize box is pressed
		private bool			maximizeDown = false;
		// true if the close box is pressed
		private bool			closeDown = false;

		// true if the minimize box has the mouse over their
		private bool			minimizeOver = false;
		// true if the maximize box has the mouse over their
		private bool			maximizeOver = false;
		// true if the close box has the mouse over their
		private bool			closeOver = false;

		public DefaultCaptionBoxes(BoxImages min, BoxImages max, BoxImages restore, BoxImages close)
		{
			this.min = min;
			this.max = max;
			this.restore = restore;
			this.close = close;
		}
		#region ICaptionBoxes Members
		#region Events
		/// <summary>
		/// Adjust the caption buttons rectangles according the new form width.
		/// </summary>
		/// <param name="w">The new width</param>
		public void AdjustRectangles(int w)
		{
			// Buttons are laid out right to left from the frame border, one caption-button width
			// each. Example: width 800, border 4, button 30 gives minimize at 706, maximize at
			// 736, close at 766.
			minimizeRect.X = w 
				- SystemInformation.FrameBorderSize.Width 
				- 3 * SystemInformation.CaptionButtonSize.Width;

			maximizeRect.X = w 
				- SystemInformation.FrameBorderSize.Width 
				- 2 * SystemInformation.CaptionButtonSize.Width;

			closeRect.X = w 
				- SystemInformation.FrameBorderSize.Width 
				- 1 * SystemInformation.CaptionButtonSize.Width;

			minimizeRect.Size = SystemInformation.CaptionButtonSize;
			maximizeRect.Size = SystemInformation.CaptionButtonSize;
			closeRect.Size = SystemInformation.CaptionButtonSize;
		}

		/// <summary>
		/// Start the open/close process if the mouse is over the open or close button.
		/// </summary>
		/// <param name="clientPoint">The mouse position</param>
		/// <returns>True if the mouse is over the caption buttons</returns>
		public bool MouseDown(Point clientPoint)
		{
			// Only one box can be marked pressed per click; a press outside all three still
			// returns true if an earlier press was never released.
			if(minimizeRect.Contains(clientPoint))
			{
				minimizeDown = true;			
			}
			else if(maximizeRect.Contains(clientPoint))
			{
				maximizeDown = true;
			}
			else if(closeRect.Contains(clientPoint))
			{
				closeDown = true;
			}

			return minimizeDown || maximizeDown || closeDown;
		}

		/// <summary>
		/// Finish the open/close process if the mouse is over the open or close button.
		/// </summary>
		/// <param name="clientPoint">The mouse position</param>
		/// <param name="windowState">The window state if the window will open/close</param>
		/// <param name="closeMe">True if the window will be closed on the end of mouse up</param>
		/// <returns>True if the mouse is over the caption buttons</returns>
		public bool MouseUp(Point clientPoint, ref FormWindowState windowState,
			ref bool closeMe)
		{
			// The action fires only when the release lands on the same box that was pressed; a
			// release elsewhere clears the pressed flag and still reports the event as handled.
			if(minimizeDown || maximizeDown || closeDown)
			{
				if(minimizeDown && minimizeRect.Contains(clientPoint))
				{
					ResetBoxState();
					windowState = FormWindowState.Minimized;
				}
				if(maximizeDown && maximizeRect.Contains(clientPoint))
				{
					ResetBoxState();
					// Maximize toggles, so the caller must pass the current window state in by
					// ref.
					windowState = 
						windowState == FormWindowState.Maximized
						? FormWindowState.Normal
						: FormWindowState.Maximized
						;
				}
				if(closeDown && closeRect.Contains(clientPoint))
				{
					ResetBoxState();
					closeMe = true;
				}

				minimizeDown = false;
				maximizeDown = false;
				closeDown = false;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Change the image of opend/close button according mouse position
		/// </summary>
		/// <param name="clientPoint">The mouse position</param>
		/// <returns>True if the mouse over state of a button changed</returns>
		public bool MouseMove(Point clientPoint)
		{
			// XOR is true only when the hit test disagrees with the stored hover flag, so a redraw
			// is requested only on a change; just the first changed box is updated per move.
			if(minimizeRect.Contains(clientPoint) ^ minimizeOver) 
			{
				minimizeOver = !minimizeOver;
				return true;
			}
			else if(maximizeRect.Contains(clientPoint) ^ maximizeOver) 
			{
				maximizeOver = !maximizeOver;
				return true;
			}
			else if(closeRect.Contains(clientPoint) ^ closeOver) 
			{
				closeOver = !closeOver;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Paint the caption buttons on the window
		/// </summary>
		/// <param name="gfx">The Graphics used to paint</param>
		/// <param name="windowState">The window state</param>
		public void Paint(Graphics gfx, FormWindowState windowState)
		{

			// All four images are fetched up front, from the boxes given to the constructor.
			Image minImage		= min.GetImageToDraw(minimizeOver, minimizeDown);
			Image restoreImage = restore.GetImageToDraw(maximizeOver, maximizeDown);
			Image closeImage	= close.GetImageToDraw(closeOver, closeDown);
			Image maxImage		= max.GetImageToDraw(maximizeOver, maximizeDown);


			gfx.DrawImage(
				minImage,
				minimizeRect,
				new Rectangle(new Point(0), minImage.Size),
				GraphicsUnit.Pixel
				);

			// The maximize slot shows the restore image while maximized.
			if(windowState == FormWindowState.Maximized)
			{
				gfx.DrawImage(
					restoreImage,
					maximizeRect,
					new Rectangle(new Point(0), restoreImage.Size),
					GraphicsUnit.Pixel
					);
			}
			else
			{
				gfx.DrawImage(
					maxImage,
					maximizeRect,
					new Rectangle(new Point(0), maxImage.Size),
					GraphicsUnit.Pixel
					);
			}

			gfx.DrawImage(
				closeImage,
				closeRect,
				new Rectangle(new Point(0), closeImage.Size),
				GraphicsUnit.Pixel
				);
		}
		#endregion
		#endregion

		/// <summary>
		/// Set all buttons to normal
		/// </summary>
		private void ResetBoxState()
		{
			minimizeOver = false;
			maximizeOver = false;
			closeOver = false;

			minimizeDown = false;
			maximizeDown = false;
			closeDown = false;
		}
	}
}
