/*
 * A context menu that is always owner-drawn and whose items are rebuilt from the data view each
 * time it opens.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Summary description for DataViewContextMenu.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class DataViewContextMenu : GalrozaContextMenu
	{
		IDataView m_DataView;

		
		public DataViewContextMenu(IDataView DataView)
		{
			m_DataView = DataView;
			OwnerDraw = true;
		}
		public IDataView DataView { get => m_DataView;}


		/// <summary>
		/// Items are cleared and refilled before base.OnPopup, so Popup handlers and the owner-draw
		/// pass see the new items.
		/// </summary>
		protected override void OnPopup( EventArgs e)
		{
			MenuItems.Clear();
			GalrozaMenuItemList addMenus = DataView.GetDataViewContextMenus();
			for (int nCounter = 0; nCounter < addMenus.Count; nCounter++)
			{
				MenuItems.Add(addMenus[nCounter]);
			}
			base.OnPopup(e);
		}
	}
}
