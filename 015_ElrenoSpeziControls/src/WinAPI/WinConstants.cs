/*
 * Numeric window message, list view style and custom-draw values, grouped in nested enums so
 * control code can cast them to the int or uint a message call takes.
 */
namespace Elreno.Spezi.Controls.WinAPI
{
	/// <summary>
	/// Messages, styles and flags of the common list view control.
	/// </summary>
	public class WinConstants
	{
		public enum WindowMessages
		{
			WM_DESTROY = 0x0002,
			WM_NOTIFY = 0x004E,
			WM_REFLECT = 0x2000
		}

		public enum ListViewMessages
		{
			LVM_SETEXTENDEDLISTVIEWSTYLE = 0x1036,
			LVM_GETEXTENDEDLISTVIEWSTYLE = 0x1037,
			LVM_SETVIEW = 0x108E,
			LVM_SETTILEVIEWINFO = 0x10A2
		}

		public enum ListViewControlMessages
		{
			LV_VIEW_ICON = 0x0000,
			LV_VIEW_TILE = 0x0004
		}

		public enum ListViewStyles
		{
			LVS_EX_DOUBLEBUFFER = 0x00010000
		}

		public enum ListViewMaskTileView
		{
			LVTVIM_TILESIZE = 0x0001
		}

		public enum ListViewTileViewFlags
		{
			LVTVIF_FIXEDSIZE = 0x0003
		}

		public enum NTMFMessages
		{
			/// <summary>
			/// Notification codes are negative, so this is compared against the int NMHDR.code.
			/// </summary>
			NM_CUSTOMDRAW = -12
		}

		public enum CustomDrawItem
		{
			CDDS_PREPAINT = 0x00000001,
			CDDS_ITEMPREPAINT = 0x00010001
		}

		public enum CustomDrawItemState
		{
			CDIS_SELECTED = 0x0001
		}
	}

	public class Win32Enumerations
	{
		/// <summary>
		/// Values a custom-draw notification handler returns to the list view.
		/// </summary>
		public enum CustomDrawReturnFlags
		{
			CDRF_SKIPDEFAULT = 0x0004,
			CDRF_NOTIFYITEMDRAW = 0x0020
		}
	}
}
