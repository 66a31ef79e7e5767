/*
 * Extends a base user32 wrapper with window-style and system-command constants, the font and
 * non-client metrics layouts, and the P/Invoke entries these controls use for system menus, popup
 * menus, layered-window alpha, redraws and caret timing. NONCLIENTMETRICS is filled by
 * SystemParametersInfo with SPI_GETNONCLIENTMETRICS. The menu calls work together: GetSystemMenu
 * gives the handle that EnableMenuItem and TrackPopupMenu take.
 */
using System;
using System.Runtime.InteropServices;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// The User32 wrapper of LORRETOR.UI.FX, with the further user32 calls these controls make.
	/// </summary>
	public class User32 : LORRETOR.UI.FX.User32
	{
		public const uint WS_SYSMENU = 0x00080000;
		public const uint WS_MINIMIZEBOX = 0x00020000;
		public const uint WS_MAXIMIZEBOX = 0x00010000;

		/// <summary>
		/// System-menu command identifiers, passed to EnableMenuItem with the MF flags below or
		/// returned by TrackPopupMenu.
		/// </summary>
		public const uint SC_SIZE = 0xF000;
		public const uint SC_MOVE = 0xF010;
		public const uint SC_MINIMIZE = 0xF020;
		public const uint SC_MAXIMIZE = 0xF030;
		public const uint SC_CLOSE = 0xF060;
		public const uint SC_RESTORE = 0xF120;

		public const uint MF_ENABLED = 0x0000;
		public const uint MF_GRAYED = 0x0001;
		public const uint TPM_LEFTALIGN = 0x0000;
		/// <summary>
		/// With TPM_RETURNCMD, TrackPopupMenu returns the chosen command identifier instead of
		/// posting it, or 0 when the menu is dismissed without a choice.
		/// </summary>
		public const uint TPM_RETURNCMD = 0x0100;

		public const uint LWA_ALPHA = 0x2;
		public const uint SPI_GETNONCLIENTMETRICS = 0x0029;

		/// <summary>
		/// A class, embedded inline in NONCLIENTMETRICS through its MarshalAs Struct fields; the
		/// face name is a fixed buffer of 32 characters, narrow or wide as CharSet Auto decides.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public class LOGFONT
		{
			public int lfHeight, lfWidth, lfEscapement, lfOrientation, lfWeight;
			public byte lfItalic, lfUnderline, lfStrikeOut, lfCharSet, lfOutPrecision, lfClipPrecision, lfQuality, lfPitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string lfFaceName;
		}

		/// <summary>
		/// cbSize has to hold the marshalled size of this structure before the call, or
		/// SystemParametersInfo fails.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct NONCLIENTMETRICS
		{
			public int cbSize, iBorderWidth, iScrollWidth, iScrollHeight, iCaptionWidth, iCaptionHeight;
			[MarshalAs(UnmanagedType.Struct)]
			public LOGFONT lfCaptionFont;
			public int iSmCaptionWidth, iSmCaptionHeight;
			[MarshalAs(UnmanagedType.Struct)]
			public LOGFONT lfSmCaptionFont;
			public int iMenuWidth, iMenuHeight;
			[MarshalAs(UnmanagedType.Struct)]
			public LOGFONT lfMenuFont, lfStatusFont, lfMessageFont;
		}

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool SystemParametersInfo(uint uiAction, int uiParam, ref NONCLIENTMETRICS pvParam, int fWinIni);

		[DllImport("user32.dll")]
		public static extern IntPtr GetSystemMenu(IntPtr hWnd, int bRevert);

		[DllImport("user32.dll")]
		public static extern int EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

		[DllImport("user32.dll")]
		public static extern int TrackPopupMenu(IntPtr hMenu, uint uFlags, int x, int y, int nReserved, IntPtr hWnd, IntPtr prcRect);

		[DllImport("user32.dll")]
		public static extern IntPtr WindowFromDC(IntPtr hDC);

		[DllImport("user32.dll")]
		public static extern int IsWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern bool SetLayeredWindowAttributes(IntPtr hWnd, uint crKey, byte bAlpha, uint dwFlags);

		[DllImport("user32.dll")]
		public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll")]
		public static extern bool RedrawWindow(IntPtr hWnd, IntPtr lprcUpdate, IntPtr hrgnUpdate, uint flags);

		[DllImport("user32.dll")]
		public static extern uint GetCaretBlinkTime();
	}
}
