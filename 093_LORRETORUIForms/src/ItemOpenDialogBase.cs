using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Collections;

using BraviVia.Translation;
using LORRETOR.Typedefs;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Browser;
using LORRETOR.Logging;


namespace LORRETOR.UI.Forms
{
  /// <summary>
  /// Base implementation for open dialogs.
  /// </summary>
  public abstract class ItemOpenDialogBase
  {
    private static readonly string MOVIE_FILES = "MOVIES";
    private static readonly string RECORDED_FILES = "RECORDINGS";
    private static readonly string MUSIC_FILES = "MUSIC";
    private static readonly string PHOTO_FILES = "PHOTOS";
    private static readonly string ALL_MEDIA_FILES = "ALL_MEDIA_FILES";

    private IFolder currentFolder;
    private bool itemChoosed;

    #region Init Methods

    /// <summary>
    /// [Template Method]. Gets the filter.
    /// </summary>
    protected abstract string Filter { get; }

    /// <summary>
    /// [Template Method]. Gets the filter index.
    /// </summary>
    protected abstract int FilterIndex { get; }

    /// <summary>
    /// [Template Method]. Gets the selected item path.
    /// </summary>
    protected abstract string SelectedItem { get; }

    // [Template Method]. Gets a boolean value indicating if all media filter is supported.
    protected abstract bool SupportAllMediaFilter { get; }

    // Savesthe supported filter list based on supported types.
    private SortedList filterList;

    // Returns a specific dialog (folder or file).
    protected abstract DialogResult ShowSpecificDialog(Form ownerForm);

    /// <summary>
    /// Template Method (client initializes flag).
    /// </summary>
    /// <param name="supportAllTypes"> 'True' if dialog should support all media, else 'false'.</param>
    protected ItemOpenDialogBase(bool supportAllTypes)
    {
      // The constructor runs before any derived constructor, so SupportAllMediaFilter is read here
      // from the override's constant getter; an override that depends on derived fields would see
      // them unset.
      InitializeFilterList(supportAllTypes);
    }

    #endregion Init Methods

    #region Public Methods
    /// <summary>
    /// Returns the last selected media (MOVIES, RECORDED, MUSIC, PHOTOS or ALL).
    /// </summary>
    public SupportedMediaForBrowse SelectedMedia
    {
      get
      {
        IDictionaryEnumerator enumerator = filterList.GetEnumerator();
        while (enumerator.MoveNext())
        {
          // Compares the "description|pattern" pair at FilterIndex with each stored entry, so a
          // media type is found only while the dialog's Filter string was built by
          // GetFilterByMedia from this same filterList.
          if (enumerator.Value.ToString() == GetSelectedFilter())
          {
            return (SupportedMediaForBrowse)enumerator.Key;
          }
        }

        // Also returned when no entry matches, which makes GetSettingsController and
        // GetCurrentFilter log an error and return null.
        return SupportedMediaForBrowse.ALL;
      }
    }

    /// <summary>
    /// Returns the selected folder or 'null' if no media selected.
    /// </summary>
    public IFolder SelectedFolder
    {
      get
      {
        if (!itemChoosed)
        {
          return null;
        }

        return CurrentFolder;
      }
    }

    /// <summary>
    /// Shows the specific open dialog (folder or file).
    /// </summary>
    /// <param name="ownerForm">Owner form.</param>
    /// <returns>'DialogResult'.</returns>
    public DialogResult ShowDialog(Form ownerForm)
    {
      DialogResult result = ShowSpecificDialog(ownerForm);
      itemChoosed = (result == DialogResult.OK);
      // Runs even on Cancel, so CurrentFolder reflects whatever path the dialog holds;
      // SelectedFolder hides it by returning null unless OK was pressed.
      currentFolder = GetSelectedFolder(SelectedItem);
      // Must follow the currentFolder assignment, because the saved MRU path is read from
      // currentFolder.
      SetMediaLastFolder();

      return result;
    }

    // Finds the supported media type by looking its extensions on the file/folder selection.
    public static SupportedMediaForBrowse FindSupportedMedia(IFolder selectedItems)
    {
      Hashtable extensions = GetSupportedExtensions();

      // Returns the media of the first subitem with a known extension; later items are not
      // checked, and a folder with none yields ALL.
      foreach (IItem file in selectedItems.Subitems)
      {
        string extension = Path.GetExtension(file.FullPath);
        // The lookup ignores case, so ".JPG" matches ".jpg" in the extension arrays.
        object mediaFound = extensions[extension];
        if (mediaFound != null)
        {
          return (SupportedMediaForBrowse)mediaFound;
        }
      }

      return SupportedMediaForBrowse.ALL;
    }

    #endregion Public Methods

    #region Protected methods
    // Gets or sets the last folder used for an specific media type.
    protected string MRUFolder
    {
      get
      {
        MediaSettingsController mediaSettingsController = GetSettingsController();
        // Null controller means SelectedMedia is ALL or unmatched, and the getter then falls back
        // to an empty string.
        string folder = (mediaSettingsController == null) ? string.Empty : mediaSettingsController.LastDir;
        mediaSettingsController = null;

        // A stored folder that no longer exists is dropped so the dialog does not open on a
        // missing directory.
        return ((folder != null) && (Directory.Exists(folder))) ? folder : string.Empty; // Last used folder for a given media, else string.Empty.
      }
      set
      {
        MediaSettingsController mediaSettingsController = GetSettingsController();
        if (mediaSettingsController == null)
        {
          return;
        }

        mediaSettingsController.LastDir = value;
        mediaSettingsController.SaveSettings();
        mediaSettingsController = null;
      }
    }

    // Returns the current selected folder.
    protected virtual IFolder CurrentFolder
    {
      get { return currentFolder; }
    }

    // Indicates if last used folder can be saved. Virtual method (overridable).
    protected virtual bool CanSaveLastUsedFolder
    {
      get { return itemChoosed; }
    }

    /// <summary>
    /// Use this method to retrieve a filter by a media.
    /// </summary>
    /// <param name="media">Media to retrieve the filter.</param>
    /// <returns>Filter.</returns>
    protected string GetFilterByMedia(SupportedMediaForBrowse media)
    {
      StringBuilder strbFilter = new StringBuilder();
      // Rebuilt on every call; GetFilterIndex only reflects the most recent filter string built
      // here.
      filtersTable = new Hashtable();
      int filterCounter = 0;

      if (media == SupportedMediaForBrowse.ALL)
      {
        IDictionaryEnumerator enumerator = filterList.GetEnumerator();
        while (enumerator.MoveNext())
        {
          if (strbFilter.Length != 0)
          {
            strbFilter.Append('|');
          }

          strbFilter.Append(enumerator.Value);
          // Position in the combined filter is the SortedList order of the enum keys, not
          // insertion order; e.g. with MOVIES, MUSIC, PHOTOS, ALL the PHOTOS index is 2.
          filtersTable.Add((SupportedMediaForBrowse)enumerator.Key, filterCounter);
          filterCounter++;
        }
      }
      else
      {
        // Throws if media was not added to filterList, e.g. RECORDED when the list was built with
        // supportAllTypes true.
        strbFilter.Append(filterList[media].ToString());
        filtersTable.Add(media, 0);
        if (SupportAllMediaFilter)
        {
          strbFilter.Append('|');
          strbFilter.Append(filterList[SupportedMediaForBrowse.ALL].ToString());
          filtersTable.Add(SupportedMediaForBrowse.ALL, 1);
        }
      }

      return strbFilter.ToString();
    }

    /// <summary>
    /// Use this method to retrieve the filter index based on a media.
    /// </summary>
    /// <param name="media">Media type.</param>
    /// <returns>Filter index.</returns>
    protected int GetFilterIndex(SupportedMediaForBrowse media)
    {
      // Dialog filter indexes are 1-based, so the stored 0-based position gets one added; an
      // unknown media falls back to the first filter (1).
      return (filtersTable == null) ? 1 : (filtersTable[media] == null) ? 1 : ((int)filtersTable[media]) + 1;
    }

    // Indicates if the selected file has an extension that belongs to the selected filter.
    protected bool IsExtensionInSelectedFilter(string extension)
    {
      if (extension == string.Empty)
      {
        return false;
      }
  
      string selectedFilter = GetSelectedFilter();
      if ((SupportAllMediaFilter) && (selectedFilter == filterList[SupportedMediaForBrowse.ALL].ToString()))
      {
        return true;
      }

      // Appending ';' to both sides stops a prefix match: ".mp" becomes ".mp;" and is not found
      // inside "*.mp3;".
      string filterExtensions = string.Format("{0};", extension.ToLower());
      return ((selectedFilter + ";").IndexOf(filterExtensions) != -1);
    }

    private Hashtable filtersTable;
    #endregion Protected methods

    #region Private methods

    // Returns an array of Filters and FilterDescriptions.
    private string[] ParseFilter(string aFilter)
    {
      string[] transformString = aFilter.Split('|'); // Retrieves all Filters and FilterDescriptions.
      string[] result = new string[transformString.Length / 2];
      int resultIndex = 0;

      for (int i = 0; i < transformString.Length; i++)
      {
        if ((i % 2) == 0)
        {
          // Pairs each description with its pattern, e.g. "A|*.a|B|*.b" gives ["A|*.a", "B|*.b"];
          // an odd part count would overrun at i + 1.
          result[resultIndex++] = transformString[i] + '|' + transformString[i + 1];
        }
      }
      return result;
    }

    // Gets the current selected filter (ex. '...\*.jpg;*.jpeg;*.bmp;*.png|...').
    private string GetSelectedFilter()
    {
      string[] filterArray = ParseFilter(Filter);
      // FilterIndex is 1-based, hence the minus one.
      return filterArray[FilterIndex - 1];
    }

    // Gets an instance of a selected folder.
    private IFolder GetSelectedFolder(string selectedItem)
    {
      // An empty path stays empty; an existing directory is used as is, otherwise the path is
      // treated as a file and its parent directory is taken.
      string folderPath = selectedItem == string.Empty ? string.Empty : Directory.Exists(selectedItem) ? selectedItem : Path.GetDirectoryName(selectedItem);

      return new FileFolder(null, GetFolderName(folderPath), folderPath, GetCurrentFilter());
    }

    // Saves the last used folder based on media selected on open dialog (client defines if action should be performed).
    private void SetMediaLastFolder()
    {
      if (CanSaveLastUsedFolder)
      {
        MRUFolder = currentFolder.FullPath;
      }
    }

    // Initializes the filterList based on flag.
    private void InitializeFilterList(bool supportAllTypes)
    {
      LanguageManager lManager = LanguageManager.GetInstance();

      string sMovies = lManager.GetString(MOVIE_FILES);
      string sRecordings = lManager.GetString(RECORDED_FILES);
      string sMusic = lManager.GetString(MUSIC_FILES);
      string sPhotos = lManager.GetString(PHOTO_FILES);
      string sAllFiles = lManager.GetString(ALL_MEDIA_FILES);

      filterList = new SortedList();
      filterList.Add(SupportedMediaForBrowse.MOVIES, string.Format("{0} ({1})|{1}", sMovies, GetFilterFromFilterArray(FileExtensionFilter.MovieExtensions)));
      if (!supportAllTypes)
      {
        // RECORDED reuses the movie extensions; it is only offered when the dialog is not browsing
        // all media types.
        filterList.Add(SupportedMediaForBrowse.RECORDED, string.Format("{0} ({1})|{1}", sRecordings, GetFilterFromFilterArray(FileExtensionFilter.MovieExtensions)));
      }
      filterList.Add(SupportedMediaForBrowse.MUSIC, string.Format("{0} ({1})|{1}", sMusic, GetFilterFromFilterArray(FileExtensionFilter.MusicExtensions)));
      filterList.Add(SupportedMediaForBrowse.PHOTOS, string.Format("{0} ({1})|{1}", sPhotos, GetFilterFromFilterArray(FileExtensionFilter.PhotoExtensions)));
      // Read through the abstract property, so a folder dialog never gets an ALL entry while a
      // file dialog always does.
      if (SupportAllMediaFilter)
      {
        filterList.Add(SupportedMediaForBrowse.ALL, string.Format("{0} ({1})|{1}", sAllFiles, GetFilterFromFilterArray(FileExtensionFilter.AllExtensions)));
      }
    }

    // Gets the correct settings controller.
    private MediaSettingsController GetSettingsController()
    {
      MediaSettingsController ret = null;
      switch (SelectedMedia)
      {
        case SupportedMediaForBrowse.MOVIES:
        case SupportedMediaForBrowse.RECORDED:
          ret = new MovieSettingsController();
          break;
        case SupportedMediaForBrowse.MUSIC:
          ret = new MusicSettingsController();
          break;
        case SupportedMediaForBrowse.PHOTOS:
          ret = new PhotoSettingsController();
          break;
        default:
          Logger.GetLogger().Error(string.Format("The media item to browse '{0}' is not supported. The last folder cannot be read/set.", SelectedMedia));
          break;
      }

      return ret;
    }

    // Gets the current filter.
    private IFilterItem GetCurrentFilter()
    {
      switch (SelectedMedia)
      {
        case SupportedMediaForBrowse.MOVIES:
        case SupportedMediaForBrowse.RECORDED:
          return FileExtensionFilter.GetMovieFilter();
        case SupportedMediaForBrowse.MUSIC:
          return FileExtensionFilter.GetMusicFilter();
        case SupportedMediaForBrowse.PHOTOS:
          return FileExtensionFilter.GetPhotoFilter();
        default:
          Logger.GetLogger().Error("Current selected filter cannot be retrieved from the GetCurrentFilter method.");
          break;
      }

      return null;
    }

    // Gets the correct selected folder name based on path.
    private string GetFolderName(string aFolderPath)
    {
      if (aFolderPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
      {
        // Trims one trailing separator so "C:\Music\" yields "Music"; a root such as "C:\" yields
        // "C:" after the trim.
        aFolderPath = aFolderPath.Substring(0, aFolderPath.Length - 1);
      }
      
      int index = aFolderPath.LastIndexOf(Path.DirectorySeparatorChar);
      if (index == -1)
      {
        return string.Empty;
      }

      return aFolderPath.Substring(index + 1);
    }

    // Gets a filter string by a filter array.
    private string GetFilterFromFilterArray(string[] filters)
    {
      // Builds "*.a;*.b" from {".a", ".b"}; entries must already start with a dot.
      return string.Format("*{0}", string.Join(";*", filters));
    }

    // Returns the media supported extensions (using a hashtable that holds the extension and media type).
    private static Hashtable GetSupportedExtensions()
    {
      Hashtable extensions = new Hashtable(StringComparer.OrdinalIgnoreCase);

      foreach (string ext in FileExtensionFilter.MusicExtensions)
      {
        extensions[ext] = SupportedMediaForBrowse.MUSIC;
      }

      // Later loops overwrite earlier ones, so an extension in several arrays maps to the last
      // media added (photos over movies over music).
      foreach (string ext in FileExtensionFilter.MovieExtensions)
      {
        extensions[ext] = SupportedMediaForBrowse.MOVIES;
      }

      foreach (string ext in FileExtensionFilter.PhotoExtensions)
      {
        extensions[ext] = SupportedMediaForBrowse.PHOTOS;
      }

      return extensions;
    }
    #endregion Private methods
  }
}
