/*
 * Carries a clicked ListView row and the index of its clicked sub-item to handlers of the matching
 * delegate; the constructor sets both values, and the properties only read them.
 */
using System;
using System.Windows.Forms;

namespace BraviVia.PMC.Plugins.EPG.GIST.Settings {

  public delegate void SubItemClickEventHandler(object sender, SubItemClickEventArgs e);


  public class SubItemClickEventArgs : EventArgs {
    int subItemIndex = -1;
    ListViewItem item = null;

    public SubItemClickEventArgs(ListViewItem aItem, int aSubItem) {
      subItemIndex = aSubItem;
      item = aItem;
    }

    public int SubItem {
      get { return subItemIndex; }
    }
    public ListViewItem Item {
      get { return item; }
    }
  }
}
