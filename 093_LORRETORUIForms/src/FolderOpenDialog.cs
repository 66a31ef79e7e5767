using System;
using System.Windows.Forms;

using BraviVia.Translation;
using LORRETOR.Typedefs;
using LORRETOR.Controller.Browser;
using LORRETOR.Logging;

namespace LORRETOR.UI.Forms
{
  public class FolderOpenDialog : ItemOpenDialogBase
  {
    private static readonly string TITLE = "SELECT_MEDIA_FOLDER";
    private static readonly string RECURSIVE = "RECURSIVE";
    private static readonly string BROWSE = "BROWSE";

    private FolderSelect openFolderDlg;

    #region Init Method

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="defaultMediaToBrowse">Default media to browse.</param>
    public FolderOpenDialog(SupportedMediaForBrowse defaultMediaToBrowse)
      : base(true /* supportAllTypes */)
    {
      openFolderDlg = new FolderSelect();
      openFolderDlg.FilterIndexChanged += new EventHandler(FilterChanged);
      openFolderDlg.Title = LanguageManager.GetInstance().GetString(TITLE);
      openFolderDlg.RecursiveCaption = LanguageManager.GetInstance().GetString(RECURSIVE);
      openFolderDlg.BrowseCaption = LanguageManager.GetInstance().GetString(BROWSE);
      // Always offers every media filter, and since SupportAllMediaFilter is false no ALL entry is
      // present.
      openFolderDlg.Filter = GetFilterByMedia(SupportedMediaForBrowse.ALL);
      openFolderDlg.FilterIndex = GetFilterIndex(defaultMediaToBrowse);
      
      // Sets the last folder for an specific media.
      openFolderDlg.SelectedPath = MRUFolder;
    }
    #endregion Init Method

    #region Overriders

    /// <value>
    /// Gets the recursive selection.
    /// </value>
    public bool RecursiveSelection
    {
      get { return openFolderDlg.RecursiveSelection; }
    }

    /// <value>
    /// Gets the specific (folder) dialog to be shown.
    /// </value>
    protected override DialogResult ShowSpecificDialog(Form ownerForm)
    {
      return (openFolderDlg.ShowDialog(ownerForm));
    }
    
    // Gets the selected folder/file path.
    protected override string SelectedItem
    {
      get { return openFolderDlg.SelectedPath; }
    }

    protected override bool SupportAllMediaFilter
    {
      // False keeps the ALL entry out of filterList, so every filter maps to one media type with
      // its own MRU folder.
      get { return false; }
    }

    // Gets the file filter.
    protected override string Filter
    {
      get { return openFolderDlg.Filter; }
    }

    // Gets the current filter index.
    protected override int FilterIndex
    {
      get { return openFolderDlg.FilterIndex; }
    }
    #endregion Overriders

    /// <summary>
    /// Event handler (for filter changed event from the client).
    /// </summary>
    private void FilterChanged(object sender, EventArgs e)
    {
      // Switching media type jumps to that type's last used folder.
      openFolderDlg.SelectedPath = MRUFolder;
    }
  }
}
