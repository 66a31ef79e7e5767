/*
 * Declares the user32.dll calls and native structures the controls use for messages, images,
 * cursors and list view custom drawing. CaptureWindow is the one managed helper: it borrows a
 * device context from a bitmap's Graphics and asks a window to paint itself into it through
 * WM_PRINT, with the PRF flags below choosing what is drawn.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Elreno.Spezi.Controls.WinAPI
{
	/// <summary>
	/// user32.dll entry points and structures the controls call.
	/// </summary>
	public class User32
	{
		/// <summary>
		/// The two SendMessage overloads differ only in whether the message number is int or uint,
		/// so callers can pass either kind of enum value.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern uint GetCaretBlinkTime();

		[DllImport("user32.dll")]
		public static extern IntPtr LoadImage(IntPtr hInstance, string name, uint type, int cxDesired, int cyDesired, uint fuLoad);

		[DllImport("user32.dll")]
		public static extern IntPtr CopyImage(IntPtr hImage, uint type, int cxDesired, int cyDesired, uint fuFlags);

		[DllImport("user32.dll")]
		public static extern bool DestroyCursor(IntPtr hCursor);

		/// <summary>
		/// Lets the window paint its client area and children into the image (WM_PRINT).
		/// </summary>
		public static void CaptureWindow(Control control, ref Bitmap image)
		{
			using (Graphics gfx = Graphics.FromImage(image))
			{
				// The HDC must be released before the Graphics is disposed, and the Graphics
				// cannot draw while it is held; the window paints straight into the bitmap through
				// it.
				IntPtr hdc = gfx.GetHdc();
				SendMessage(control.Handle, (int)WinMessages.WM_PRINT, hdc, (IntPtr)(PRF_CLIENT | PRF_ERASEBKGND | PRF_CHILDREN));
				gfx.ReleaseHdc(hdc);
			}
		}

		private const int PRF_CLIENT = 0x04;
		private const int PRF_ERASEBKGND = 0x08;
		private const int PRF_CHILDREN = 0x10;

		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct LVTILEVIEWINFO
		{
			public uint cbSize;
			public uint dwMask;
			public uint dwFlags;
			public Size sizeTile;
			public int cLines;
			public RECT rcLabelMargin;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct NMHDR
		{
			public IntPtr hwndFrom;
			public IntPtr idFrom;
			public int code;
		}

		/// <summary>
		/// Sequential layout keeps native field order; NMLVCUSTOMDRAW begins with NMCUSTOMDRAW,
		/// which begins with NMHDR, so one notification pointer can be read as each of them.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct NMCUSTOMDRAW
		{
			public NMHDR hdr;
			public int dwDrawStage;
			public IntPtr hdc;
			public RECT rc;
			public int dwItemSpec;
			public int uItemState;
			public int lItemlParam;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct NMLVCUSTOMDRAW
		{
			public NMCUSTOMDRAW nmcd;
			public int clrText;
			public int clrTextBk;
			public int iSubItem;
		}
	}
}
