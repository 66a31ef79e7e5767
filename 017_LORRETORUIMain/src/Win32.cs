using System;
using System.Runtime.InteropServices;

namespace BraviVia.Misc.Windows
{
	/// <summary>
	/// The window messages, show commands and virtual keys MouseMessageFilter compares with.
	/// </summary>
	internal class Win32
	{
		public const int WM_MOUSEFIRST = 0x0200;
		public const int WM_MOUSEMOVE = 0x0200;
		public const int WM_RBUTTONUP = 0x0205;
		public const int WM_KEYDOWN = 0x0100;
		public const int SW_HIDE = 0;

		public enum VirtualKeys
		{
			VK_LEFT = 0x25,
			VK_UP = 0x26,
			VK_RIGHT = 0x27,
			VK_DOWN = 0x28
		}
	}

	/// <summary>
	/// The user32 calls MouseMessageFilter makes on the video renderer window.
	/// </summary>
	internal class User32
	{
		[DllImport("user32.dll")]
		public static extern IntPtr FindWindow(string className, string windowName);

		[DllImport("user32.dll")]
		public static extern IntPtr GetParent(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern IntPtr IsWindowVisible(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
	}
}
