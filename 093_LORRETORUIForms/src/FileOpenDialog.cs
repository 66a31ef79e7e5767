using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using BraviVia.Translation;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Controller.Browser;
using LORRETOR.Typedefs;
using LORRETOR.Logging;

namespace LORRETOR.UI.Forms
{
  /// <summary>
  /// Implementation of a file open dialog.
  /// </summary>
  public class FileOpenDialog : ItemOpenDialogBase
  {
    private static readonly string TITLE = "SELECT_MEDIA_ITEMS";

    private OpenFileDialog openFileDlg;

    #region Init Method

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="mediaToBrowse">Media items to browse.</param>
    /// <param name="defaultMediaToBrowse">Default media to browse.</param>
    public FileOpenDialog(SupportedMediaForBrowse mediaToBrowse, SupportedMediaForBrowse defaultMediaToBrowse)
      :base(SupportedMediaForBrowse.ALL == mediaToBrowse)
    {
      openFileDlg = new OpenFileDialog();
      openFileDlg.Title = LanguageManager.GetInstance().GetString(TITLE);
      openFileDlg.RestoreDirectory = true;
      openFileDlg.FileOk += new CancelEventHandler(OnOkOpenFile);

      // Built before FilterIndex is set because GetFilterIndex relies on the table produced by
      // this call.
      openFileDlg.Filter = GetFilterByMedia(mediaToBrowse);
      openFileDlg.FilterIndex = GetFilterIndex(defaultMediaToBrowse);

      openFileDlg.Multiselect = true;

      // Sets the last folder for an specific media.
      openFileDlg.InitialDirectory = (SupportedMediaForBrowse.RECORDED != mediaToBrowse) ? MRUFolder : PmcSettingsManager.GetInstance().GetProperty("Capture.Path") + "\\Video";
    }
    #endregion Init Method

    #region Overriders

    /// <value>
    /// Gets the specific (file) dialog to be shown.
    /// </value>
    protected override DialogResult ShowSpecificDialog(Form ownerForm)
    {
      return (openFileDlg.ShowDialog(ownerForm));
    }

    /// <value>
    /// Returns the current folder selection.
    /// </value>
    protected override IFolder CurrentFolder
    {
      get { return GetSelectedItems(); }
    }

    // Gets the selected folder/file path.
    protected override string SelectedItem
    {
      get { return openFileDlg.FileName; }
    }

    protected override bool CanSaveLastUsedFolder
    {
      get
      {
        // Recordings never overwrite the movie MRU folder, because both media share the movie
        // settings controller.
        return base.CanSaveLastUsedFolder && (SelectedMedia != SupportedMediaForBrowse.RECORDED);
      }
    }

    protected override bool SupportAllMediaFilter
    {
      get { return true; }
    }

    // Gets the file filter.
    protected override string Filter
    {
      get { return openFileDlg.Filter; }
    }

    // Gets the current filter index.
    protected override int FilterIndex
    {
      get { return openFileDlg.FilterIndex; }
    }
    #endregion Overriders

    #region Private methods

    // OnOKOpenFile event.
    private void OnOkOpenFile(Object sender, CancelEventArgs e)
    {
      Logger.GetLogger().Debug("OnOKOpenFile");

      // Cancelling keeps the dialog open when the first selected file's extension is not in the
      // chosen filter; other files in a multiselection are not checked.
      e.Cancel = !IsExtensionInSelectedFilter(Path.GetExtension(openFileDlg.FileName));
    }

    // Returns a folder list based on file selection.
    private IFolder GetSelectedItems()
    {
      ConcreteFolderList folderList = new ConcreteFolderList(null, string.Empty);
      foreach (string file in openFileDlg.FileNames)
      {
        // Each file path is added directly, so the list may mix files from the dialog's single
        // directory only.
        folderList.Add(new FileItem(null, Path.GetFileName(file), file));
      }
      
      return folderList;
    }
    #endregion Private methods
  }
}
