using System;
using System.Text;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Browser;
using LORRETOR.Typedefs;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.Translation;


namespace LORRETOR.Controller.Tv
{
  /// <summary>
  /// This is the tv channels browser controller.
  /// </summary>
  public class TvChannelBrowserController : BaseController
  {
    #region event declaration
    public event EventHandler TVChannelsFolderChanged
    {
      // Handlers are stored on the browser itself, so they fire whenever its CurrentFolder
      // changes, including assignments through TVChannelsFolder.
      add { tvChannelsBrowser.CurrentFolderChanged += value; }
      remove { tvChannelsBrowser.CurrentFolderChanged -= value; }
    }

    public event EventHandler SpecialChannlesFolderChanged
    {
      add { specialChannelsBrowser.CurrentFolderChanged += value; }
      remove { specialChannelsBrowser.CurrentFolderChanged -= value; }
    }
    /// <summary>
    /// Fired when the item selection changes
    /// </summary>
    public event EventHandler SelectionChanged;
    #endregion

    #region ctor, dtor
    public TvChannelBrowserController()
    {
      // Both browsers must exist before the Initialize calls, which assign their CurrentFolder.
      tvChannelsBrowser = new BrowserController();
      specialChannelsBrowser = new BrowserController();

      InitializeTVChannelsBrowser();
      InitializeSpecialChannelsBrowser();
    }
    #endregion

    #region properties
    public IFolder TVChannelsFolder
    {
      get { return tvChannelsBrowser.CurrentFolder; }
      set { tvChannelsBrowser.CurrentFolder = value; }
    }

    public IFolder SpecialChannelsFolder
    {
      get { return specialChannelsBrowser.CurrentFolder; }
    }

    public IItem SelectedItem
    {
      get { return selectedItem; }
      // Setting this raises no event; call FireSelectionChanged afterwards to notify listeners.
      set { selectedItem = value; }
    }

    public bool IsFlat
    {
      get { return isFlat; }
    }

    /// <summary>
    /// the currently activated tv channel list
    /// </summary>
    public string ActiveTvChannelList
    {
      // Read from the settings on every access, so a changed setting shows up without recreating
      // the controller.
      get { return PmcSettingsManager.GetInstance().GetProperty("TVChannel.ChannelList"); }
    }
    #endregion

    #region public methods
    /// <summary>
    /// Fire a selection changed event to notify listeners for changes
    /// </summary>
    public void FireSelectionChanged()
    {
      if (SelectionChanged != null)
        SelectionChanged(this, EventArgs.Empty);
    }

    #endregion
    #region private methods

    void InitializeTVChannelsBrowser()
    {
      string init_tv = LanguageManager.GetInstance().GetString("TV_CHANNELS");

      TvChannelFolder initial_folder = new TvChannelFolder(init_tv);
      initial_folder.Filter = new TVChannelsFilter();

      //initial tv channels browser folder
      tvChannelsBrowser.CurrentFolder = initial_folder;

      // Read only once, here; assigning TVChannelsFolder later does not update IsFlat.
      isFlat = initial_folder.IsFlat;
    }

    void InitializeSpecialChannelsBrowser()
    {
      // Both lists use the same translated "TV_CHANNELS" title.
      string fav_init = LanguageManager.GetInstance().GetString("TV_CHANNELS");

      TvChannelFolder initial_folder = new TvChannelFolder(fav_init);
      // The special channel list is always shown flat, whatever the folder would otherwise report.
      initial_folder.ForceFlat = true;
      initial_folder.Filter = new SpecialChannelsFilter();

      //initial special channels browser folder
      specialChannelsBrowser.CurrentFolder = initial_folder;
    }
    #endregion

    #region private data
    BrowserController tvChannelsBrowser;
    BrowserController specialChannelsBrowser;

    /// <summary>
    /// Flag taken from the initial tv channels folder: whether its content is shown flat
    /// </summary>
    bool isFlat;

    IItem selectedItem;
    #endregion
  }
}
