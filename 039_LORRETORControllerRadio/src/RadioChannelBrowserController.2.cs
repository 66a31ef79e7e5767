/*
 * Keeps the browser's selected item in a plain field with no extra handling, and reads the active
 * radio channel list from the settings manager.
 */
using LORRETOR.Controller.Browser;


namespace LORRETOR.Controller.Radio
{
  public class RadioChannelBrowserController : BrowserController
  {
    #region Properties

    public override IItem SelectedItem
    {
      get
      {
        return selectedItem;
      }
      set
      {
        selectedItem = value;
      }
    }

    public string ActiveRadioChannelList
    {
      get
      {
        // Fetched from settings on every access; nothing is cached here.
        return BraviVia.LORRETOR.LORRETORSettingsManager.LorretorSettingsManager.GetInstance().GetProperty("RadioChannel.ChannelList");
      }
    }
    #endregion
  }
}
