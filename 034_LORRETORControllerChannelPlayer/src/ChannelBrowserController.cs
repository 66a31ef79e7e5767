/*
 * Browser controller for channel lists that can preselect a channel. PreSelectItem climbs from the
 * current folder to the root, moves into the first top-level subfolder whose display name matches
 * the requested list, and selects the first channel item equal to the given one. A flag records
 * whether the browser only picks a channel.
 */
using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;
using LORRETOR.Controller.Browser;

namespace LORRETOR.Controller.ChannelPlayer
{
  public class ChannelBrowserController : BrowserController
  {
    private bool	isChannelPickerOnly;

    //--------------------------------------------------------------------------
    public ChannelBrowserController ()
    {
      isChannelPickerOnly	= false;
    }

    //--------------------------------------------------------------------------
    public void PreSelectItem ( IChannelItem anItem, string aListName )
    {
      if ( CurrentFolder == null )
        return;

      while ( CurrentFolder.Parent != null )
        CurrentFolder = CurrentFolder.Parent;

      foreach ( IItem item in CurrentFolder.Subitems )
      {
        if ( item is IFolder && item.DisplayName == aListName )
        {
          CurrentFolder = item as IFolder;
          break;
        }
      }

      // If no subfolder matched the list name, this search runs over the root folder's own
      // subitems.
      foreach ( IItem item in CurrentFolder.Subitems )
      {
        if ( ( item is ChannelItem ) && ( item as ChannelItem ).IsEqual ( anItem ) )
        {
          SelectedItem	= item;
          break;
        }
      }
    }

    //--------------------------------------------------------------------------
    public bool IsChannelPickerOnly
		{
			get { return isChannelPickerOnly; }
			set { isChannelPickerOnly = value; }
		}
  }
}
