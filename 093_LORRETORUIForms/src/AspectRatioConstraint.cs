using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Constrains a form to a specific aspect ratio.
	/// </summary>
	public class AspectRatioConstraint
	{
		[StructLayout(LayoutKind.Sequential)]
			private struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		/// <summary>
		/// Edge codes sent in wParam of WM_SIZING; corners and other values take the default
		/// branch.
		/// </summary>
		private const int WMSZ_LEFT        = 1;
		private const int WMSZ_RIGHT       = 2;
		private const int WMSZ_TOP         = 3;
		private const int WMSZ_BOTTOM      = 6;

		private float ratio = 0;

		private int WM_SIZING = 0x0214;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="aRatio">Aspect ratio (x:y).</param>
		public AspectRatioConstraint(float aRatio)
		{
			Ratio = aRatio;
		}

		/// <summary>
		/// Aspect ratio.
		/// </summary>
		public float Ratio
		{
			get
			{
				return ratio;
			}
			set
			{
				ratio = value;
			}
		}
		
		/// <summary>
		/// Forces specified form to aspect ratio.
		/// </summary>
		/// <param name="aControl">Control to update.</param>
		public void Update(Control aControl)
		{
			if (aControl == null)
			{
				return;
			}
			// A ratio at or below float.Epsilon means unset, which also avoids dividing by zero.
			if (ratio <= float.Epsilon)
			{
				// Ratio has not been set yet.
				return;
			}

			// The longer side is shrunk to match; e.g. 800x400 at 1.5 becomes 600x400.
			if (aControl.Width > aControl.Height)
			{
				aControl.Width = (int)Math.Ceiling(aControl.Height * ratio);
			}
			else
			{
				aControl.Height = (int)Math.Ceiling(aControl.Width / ratio);
			}
		}

		/// <summary>
		/// Processes a windows message.
		/// </summary>
		/// <param name="m">Windows message.</param>
		public void ProcessMessage(ref Message m)
		{
			if (ratio <= float.Epsilon)
			{
				// Ratio has not been set yet.
				return;
			}

			// Must be called from the window procedure so the edited rectangle is used before
			// Windows applies it.
			if (m.Msg == WM_SIZING)
			{
				bool isHorz = false;
				bool isVert = false;
				bool isBoth = false;

				switch (m.WParam.ToInt32())
				{
					case WMSZ_LEFT:
					case WMSZ_RIGHT:
						isHorz = true;
						break;

					case WMSZ_TOP:
					case WMSZ_BOTTOM:
						isVert = true;
						break;

					default:
						isBoth = true;
						break;
				}

				// The dragged rectangle is edited in place; width drives height for side and
				// corner drags, e.g. width 640 at 1.6 gives height 400.
				RECT rc = (RECT)Marshal.PtrToStructure(m.LParam, typeof(RECT));
				if (isHorz || isBoth)
				{
					// Horizontal adjustment.
					rc.bottom = rc.top + (int)Math.Ceiling((rc.right - rc.left) / ratio);
				}
				else if (isVert)
				{
					// Vertical adjustment.
					rc.right = rc.left + (int)Math.Ceiling((rc.bottom - rc.top) * ratio);
				}
				// fDeleteOld is true; RECT holds only ints, so there is nothing to free.
				Marshal.StructureToPtr(rc, m.LParam, true);
			}
		}
	}
}
