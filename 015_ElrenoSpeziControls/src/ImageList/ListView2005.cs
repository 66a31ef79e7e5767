/*
 * Extends the WinForms ListView with native tile view, native double buffering and owner drawing
 * through custom-draw notifications. Property setters store their values in fields and send
 * list-view messages to the handle, and OnHandleCreated sends them again for a new handle.
 * Reflected WM_NOTIFY messages reach OnNotify; with OwnerDraw on, custom draw asks for per-item
 * notices, wraps each item's device context in a Graphics, raises DrawItem through OnDrawItem and
 * tells the control to skip its own item drawing. A tile size change is followed by a one-pixel
 * resize and back while OnPaint is held off.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Elreno.Spezi.Controls.WinAPI;
using System.Runtime.InteropServices;
using Elreno.Spezi.Controls.WinAPI;

namespace Elreno.Spezi.Controls.ImageList
{
	/// <summary>
	/// List view with tile view, double buffering and owner drawn items.
	/// </summary>
	public class ListView2005 : System.Windows.Forms.ListView
	{
		public delegate void DrawItemEventHandler(object sender, DrawListViewItemEventArgs e);
		/// <summary>
		/// Key for the DrawItem handlers in the component's Events list.
		/// </summary>
		private static readonly object DrawItemEvent = new object();

		public event DrawItemEventHandler DrawItem
		{
			add	{ Events.AddHandler(DrawItemEvent, value); }
			remove	{ Events.RemoveHandler(DrawItemEvent, value); }
		}

		private System.ComponentModel.Container components = null;

		private bool		m_bDoubleBuffered	= false;
		private bool		m_bOwnerDraw		= false;
		private bool		m_bTileView			= false;
		private Size		m_tileSize			= new Size(80 , 80);

		/// <summary>
		/// Last extended style value read and written by SetExStyles.
		/// </summary>
		private int			styles;

		/// <summary>
		/// True only inside UpdateData, while the temporary resizes run.
		/// </summary>
		private bool updatingData;

		[CategoryAttribute( "Behavior" )]
		[DefaultValue( false )]
		[System.ComponentModel.BrowsableAttribute(true)]
		public bool DoubleBuffered
		{
			get { return m_bDoubleBuffered; }
			set 
			{ 
				// Unchanged values send nothing to the native control.
				if(value == m_bDoubleBuffered) 
					return;
				m_bDoubleBuffered = value; 
				SetDoubleBuffered(m_bDoubleBuffered);
			}
		}

		[CategoryAttribute( "Behavior" )]
		[DefaultValue( false )]
		[System.ComponentModel.BrowsableAttribute(true)]
		public bool OwnerDraw
		{
			get { return m_bOwnerDraw; }
			// Only stored; OnNotify reads it to decide whether custom draw runs.
			set { m_bOwnerDraw = value; }
		}

		[CategoryAttribute( "Appearance" )]
		[DefaultValue( false )]
		[System.ComponentModel.BrowsableAttribute(true)]
		public bool TileView
		{
			get	{ return m_bTileView; }
			set
			{
				if(value == m_bTileView) 
					return;
				m_bTileView = value;
				SetTileView(m_bTileView);
			}
		}

		[CategoryAttribute( "Appearance" )]
		[DefaultValue( typeof(Size), "80,80" )]
		[System.ComponentModel.BrowsableAttribute(true)]
		public Size TileSize
		{
			get	{ return m_tileSize; }
			set
			{
				if(value == m_tileSize) 
					return;
				m_tileSize = value;
				SetTileSize(m_tileSize);
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			// A newly created or recreated native list starts without these settings, so they are
			// sent again once the base has set up the handle. Tile view is sent only when it is
			// on; tile size is always sent.
			base.OnHandleCreated (e);
			SetDoubleBuffered(m_bDoubleBuffered);
			if(m_bTileView) SetTileView(m_bTileView);
			SetTileSize(m_tileSize);
		}

		protected override void WndProc(ref Message m)
		{
			switch(m.Msg)
			{
				case (int)WinConstants.WindowMessages.WM_DESTROY:
					{
						base.WndProc(ref m);
						return;
					}
				// The parent reflects WM_NOTIFY back to the control; custom draw is handled here and not
				// passed to the base, so its result is not overwritten. Other notifications go to the base.
				case (int)WinConstants.WindowMessages.WM_REFLECT+(int)WinConstants.WindowMessages.WM_NOTIFY:
					{
						OnNotify(ref m);
						return;
					}
			}
			base.WndProc(ref m);
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		protected override void OnPaint(PaintEventArgs pe)
		{
			// Skips painting while UpdateData changes the size, so the intermediate
			// one-pixel-taller state is not drawn.
			if (!updatingData)
				base.OnPaint (pe);
		}
		public void SetExStyles(int exStyle, bool val)
		{
			// Reads the current extended styles first so only the given bits change: true ORs the
			// bits in, false masks them out, and all other bits stay as they were.
			styles = User32.SendMessage(
				Handle,
				(uint)WinConstants.ListViewMessages.LVM_GETEXTENDEDLISTVIEWSTYLE,
				IntPtr.Zero,
				IntPtr.Zero
				);

			if(val) styles |= exStyle;
			else    styles &= ~exStyle;

			User32.SendMessage(
				Handle,
				(uint)WinConstants.ListViewMessages.LVM_SETEXTENDEDLISTVIEWSTYLE,
				IntPtr.Zero,
				(IntPtr)styles
				);
		}
		protected virtual void OnDrawItem(DrawListViewItemEventArgs e)
		{
			// Calls handlers added through DrawItem; with none attached nothing is drawn for the
			// item, because custom draw has already skipped the default item drawing.
			DrawItemEventHandler handler = (DrawItemEventHandler)Events[DrawItemEvent];
			if (handler!=null)handler(this,e);
		}
		private void UpdateData()
		{
			// The height grows by one pixel and shrinks back, so the control goes through two
			// resizes after a tile change; the flag holds off OnPaint meanwhile.
			updatingData = true;
			Size sz = Size;
			sz.Height+=1;
			Size = sz;
			sz.Height-=1;
			Size = sz;
			updatingData = false;
		}
		private void SetDoubleBuffered(bool enable)
		{
			SetExStyles((int)WinConstants.ListViewStyles.LVS_EX_DOUBLEBUFFER, enable);
		}
		private bool SetTileView(bool enable)
		{
			int ret;
			if(enable)
				ret = User32.SendMessage(Handle, (uint)WinConstants.ListViewMessages.LVM_SETVIEW, (IntPtr)WinConstants.ListViewControlMessages.LV_VIEW_TILE, IntPtr.Zero);
			else
				ret = User32.SendMessage(Handle, (uint)WinConstants.ListViewMessages.LVM_SETVIEW, (IntPtr)WinConstants.ListViewControlMessages.LV_VIEW_ICON, IntPtr.Zero);
			// A message result of 1 is reported as success.
			return (ret == 1);
		}
		private bool SetTileSize(Size size)
		{
			int ret = 0;
			User32.LVTILEVIEWINFO lvTileViewInfo = new User32.LVTILEVIEWINFO();
			// cbSize must hold the marshaled size of the struct; dwMask marks that only the tile
			// size is set, and the fixed-size flag keeps tiles at exactly sizeTile.
			lvTileViewInfo.cbSize = (uint)Marshal.SizeOf(lvTileViewInfo);
			lvTileViewInfo.dwMask = (uint)WinConstants.ListViewMaskTileView.LVTVIM_TILESIZE;
			lvTileViewInfo.dwFlags = (uint)WinConstants.ListViewTileViewFlags.LVTVIF_FIXEDSIZE;

			lvTileViewInfo.sizeTile = size;
		
			// The struct is copied into unmanaged memory for the message and freed right after
			// SendMessage returns, since the message is handled before it returns.
			IntPtr pointer = Marshal.AllocHGlobal((int)lvTileViewInfo.cbSize);
			Marshal.StructureToPtr(lvTileViewInfo, pointer, false);

			ret = User32.SendMessage(
				Handle, 
				(uint)WinConstants.ListViewMessages.LVM_SETTILEVIEWINFO,
				IntPtr.Zero,
				pointer
				);
			Marshal.FreeHGlobal(pointer);
			UpdateData();
			return (ret == 1);
		}

		private void OnNotify(ref Message m)
		{
			// The header at LParam gives the notification code; only NM_CUSTOMDRAW is handled
			// here, and every other code goes to the base.
			User32.NMHDR nmhdr = (User32.NMHDR)Marshal.PtrToStructure(m.LParam, typeof(User32.NMHDR));
			int code = nmhdr.code;
			switch(code)
			{
				case (int)WinConstants.NTMFMessages.NM_CUSTOMDRAW:
				{
					if(m_bOwnerDraw) OnCustomDraw(ref m);
					return;
				}
			}
			base.WndProc(ref m);
		}

		private void OnCustomDraw(ref Message m)
		{
			User32.NMLVCUSTOMDRAW nmcustomdraw = (User32.NMLVCUSTOMDRAW)Marshal.PtrToStructure(m.LParam, typeof(User32.NMLVCUSTOMDRAW));
			switch(nmcustomdraw.nmcd.dwDrawStage)
			{
				case (int)WinConstants.CustomDrawItem.CDDS_PREPAINT:
				{
					// Asking for item notifications makes the control send a CDDS_ITEMPREPAINT
					// stage for each item.
					m.Result = (IntPtr)Win32Enumerations.CustomDrawReturnFlags.CDRF_NOTIFYITEMDRAW;
					return;
				}
				case (int)WinConstants.CustomDrawItem.CDDS_ITEMPREPAINT:
				{
					Graphics gx = Graphics.FromHdc(nmcustomdraw.nmcd.hdc);
					DrawItemState state = DrawItemState.Default;
					// Only the selected bit is mapped; any other item state draws as Default.
					if((nmcustomdraw.nmcd.uItemState & (int)WinConstants.CustomDrawItemState.CDIS_SELECTED) > 0) 
						state = DrawItemState.Selected;
					int idx = nmcustomdraw.nmcd.dwItemSpec;
					// dwItemSpec is the item index; indexes at or past the Items count draw
					// nothing.
					if(idx < Items.Count)
					{ 
						ListViewItem item = Items[idx];
						DrawListViewItemEventArgs e = new DrawListViewItemEventArgs(gx, item, item.Bounds, nmcustomdraw.nmcd.lItemlParam, state);
						OnDrawItem(e);
						gx.Dispose();
					}
					// Skipping the default drawing leaves each item exactly as OnDrawItem painted
					// it.
					m.Result = (IntPtr)Win32Enumerations.CustomDrawReturnFlags.CDRF_SKIPDEFAULT;
					return;
				}
				default:
				{
					// Other draw stages answer zero, the result that asks for default processing.
					m.Result = IntPtr.Zero;
					break;
				}
			}
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
