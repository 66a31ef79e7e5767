/*
 * Controls movie playback for files and DVDs on top of the shared media player controller. It
 * creates the movie player through the factory, applies an aspect ratio, and sets default menu,
 * audio and subtitle languages from settings when the player starts. DVD features are exposed to
 * the UI as string arrays plus index properties: audio streams, audio formats, subtitles, angles,
 * menu languages, menu navigation and bookmarks. Playback goes through a playlist adapter chosen
 * from the current playlist item, which is rebuilt on every playlist refresh. Adapter errors are
 * turned into events.
 */
using System;
using System.Collections;
using System.Globalization;

using BraviVia.PMC.PMCSettingsManager;

using LORRETOR.Logging;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Media;
using LORRETOR.DSPC.Facade;

namespace LORRETOR.Controller.Movie
{
    // delegate declarations
    public delegate void WrongDvdRegionCodeEventHandler(int aDiscRegion, int aSystemRegion, int aMode);
    public delegate bool BookmarkFoundHandler();

	/// <summary>
	/// Summary description for MoviePlayerController.
	/// </summary>
	public class MoviePlayerController : MediaPlayerController
    {
        #region Constants

        /// <summary>
        /// Returned by the index getters when nothing matches. The audio and subtitle setters also
        /// accept it to clear the current stream.
        /// </summary>
        public static Int32 INVALID_INDEX = -1;

        #endregion

        #region Types

        /// <summary>
        /// Represents one audio format of the current language. Name is the stream's format text.
        /// </summary>
        private class DvdAudioMode
        {
            private DvdAudioStream audioStream;

            public DvdAudioMode(DvdAudioStream anAudioStream)
            {
                audioStream = anAudioStream;
            }

            public string Name { get{ return audioStream.format;} }
            public DvdAudioStream AudioStream { get{ return audioStream;} }
        }

        #endregion

        #region Delegates

        public event WrongDvdRegionCodeEventHandler WrongDvdRegionCode;
        public event BookmarkFoundHandler BookmarkFound;

        #endregion

        #region Data members

        private AspectRatioCollection aspectRatioCollection = null;
        private IPlaylistAdapter playlistAdapter = null;
        /// <summary>
        /// Holds the current language's audio streams, one per format, ordered by lowercase format.
        /// It stays valid while cashedLanguageCode equals the language code of the current audio
        /// stream.
        /// </summary>
        private DvdAudioMode[] cashedAudioModes = null;
        private int cashedLanguageCode = -1;

        private static ILogger logger = Logger.GetLogger(typeof(MoviePlayerController));

        #endregion

        #region Constructor

        /// <summary>
        /// Applies the collection's current aspect ratio at once; SwitchAspectRatio then steps
        /// through the ratios.
        /// </summary>
        public MoviePlayerController() : base("Movie.StartFullSize")
        {
            aspectRatioCollection = new AspectRatioCollection();
            // set aspect ratio
            SetAspectRatio(aspectRatioCollection.GetCurrentAspectRatio());
        }

        #endregion

        #region Destructor

        // dispose of all my resources
        bool disposed = false;
        /// <summary>
        /// The flag guards only this class's resources, while base.Dispose runs on every call.
        /// </summary>
        public override void Dispose()
        {
            if (disposed == false)
            {
                logger.Debug("MoviePlayerController disposing...");

                if(aspectRatioCollection != null)
                {
                    aspectRatioCollection.Dispose();
                    aspectRatioCollection = null;
                }

                disposed = true;
                logger.Debug("New MoviePlayer has been disposed.");
            }

            base.Dispose ();
        }

        #endregion


        #region Properties

        internal IMoviePlayer Player { get { return (IMoviePlayer)base.Player; } }
        
        public bool IsDvd { get { return Player.IsDvd; } }

        /// <summary>
        /// Refreshes the cache first, so the names always follow the current audio language. The
        /// result is empty if the cache was never built.
        /// </summary>
        public string[] AudioLanguageModes
        {
            get 
            {
                ArrayList modeList = new ArrayList();
                RefreshAudioModes();
                if(cashedAudioModes != null)
                {
                    foreach(DvdAudioMode mode in cashedAudioModes)
                    {
                        modeList.Add(mode.Name);
                    }
                }
                return (string[])modeList.ToArray(typeof(string));
            }
        }

        /// <summary>
        /// The getter finds the current stream in the cache by comparing with ==, and returns
        /// INVALID_INDEX when the current format is not cached. The setter silently ignores indexes
        /// outside the cached range.
        /// </summary>
        public int CurrentAudioLanguageMode
        {
            get 
            {
                RefreshAudioModes();
                if(cashedAudioModes != null)
                {
                    for(int i=0; i<cashedAudioModes.Length; i++)
                    {
                        if(Player.CurrentAudioStream == cashedAudioModes[i].AudioStream)
                        {
                            return i;
                        }
                    }
                }

                return INVALID_INDEX;
            }
            set 
            {
                RefreshAudioModes();
                if(cashedAudioModes != null && 0 <= value && value < cashedAudioModes.Length)
                {
                    Player.CurrentAudioStream = cashedAudioModes[value].AudioStream;
                }
            }
        }

        /// <summary>
        /// Entries follow the order of Player.AudioStreams, which is the index order
        /// CurrentAudioLanguage uses.
        /// </summary>
        public string[] AudioLanguages
        {
            get 
            {
                ArrayList modeList = new ArrayList();
                foreach(DvdAudioStream stream in Player.AudioStreams)
                {
                    modeList.Add(stream.languageName + " - " + stream.format);
                }
                return (string[])modeList.ToArray(typeof(string));
            }
        }

        /// <summary>
        /// Array.IndexOf also gives -1 when the current stream is not in the list, matching
        /// INVALID_INDEX. The setter indexes the stream array directly, so any other value outside
        /// its range throws.
        /// </summary>
        public int CurrentAudioLanguage
        {
            get
            {
                if(Player.CurrentAudioStream != null)
                {
                    return Array.IndexOf(Player.AudioStreams, Player.CurrentAudioStream);
                }
                else
                {
                    return INVALID_INDEX;
                }
            }
            set
            {
                if(value != INVALID_INDEX)
                {
                    Player.CurrentAudioStream = Player.AudioStreams[value];
                }
                else
                {
                    Player.CurrentAudioStream = null;
                }
            }
        }

        public string[] SubtitlesLanguages
        {
            get 
            {
                ArrayList modeList = new ArrayList();
                foreach(DvdSubpictureStream stream in Player.SubtitlesStream)
                {
                    modeList.Add(stream.languageName);
                }
                return (string[])modeList.ToArray(typeof(string));
            }
        }

        /// <summary>
        /// The getter tests the stream list, not the current stream. With no subtitle selected,
        /// IndexOf usually yields -1.
        /// </summary>
        public int CurrentSubtitleLanguage
        {
            get
            {
                if(Player.SubtitlesStream != null)
                {
                    return Array.IndexOf(Player.SubtitlesStream, Player.CurrentSubtitleStream);
                }
                else
                {
                    return INVALID_INDEX;
                }
            }
            set
            {
                if(value != INVALID_INDEX)
                {
                    Player.CurrentSubtitleStream = Player.SubtitlesStream[value];
                }
                else
                {
                    Player.CurrentSubtitleStream = null;
                }
            }
        }

        public int AnglesCount { get {return Player.AnglesCount;} }
        public int CurrentAngle
        {
            get {return Player.CurrentAngle;}
            set {Player.CurrentAngle = value;}
        }

        /// <summary>
        /// Matches the default menu language code against the disc's menu languages. The setter
        /// takes any index without a range check.
        /// </summary>
        public int CurrentMenuLanguage 
        {
            get 
            {
                for(int i=0; i<Player.MenuLanguages.Length; i++)
                {
                    if(Player.DefaultMenuLanguage == Player.MenuLanguages[i].languageCode)
                    {
                        return i;
                    }
                }
                return INVALID_INDEX; 
            }
            set 
            {
                Player.DefaultMenuLanguage = Player.MenuLanguages[value].languageCode;
            }
        }

        public string[] MenuLanguages 
        { 
            get 
            { 
                ArrayList modeList = new ArrayList();
                foreach(DvdMenuLanguage language in Player.MenuLanguages)
                {
                    modeList.Add(language.languageName);
                }
                return (string[])modeList.ToArray(typeof(string));
            } 
        }

        #endregion

        #region Methods

        public void SwitchAspectRatio()
        {
            SetAspectRatio(aspectRatioCollection.GetNextAspectRatio());
        }

        public void SetAudioMovieMute()
        {
            Player.Mute = true;
        }

        public void ShowDvdMenu(bool rootMenu)
        {
            Player.ShowMenu(DvdMenus.Main);
        }

        public bool IsDvdMenuActive()
        {
            return Player.IsMenuActive();
        }


        public void NavigateDvdUp()
        {
            Player.SelectRelativeButton(DvdNavigation.Up);
        }
        public void NavigateDvdDown()
        {
            Player.SelectRelativeButton(DvdNavigation.Down);
        }
        public void NavigateDvdLeft()
        {
            Player.SelectRelativeButton(DvdNavigation.Left);
        }

        public void NavigateDvdRight()
        {
            Player.SelectRelativeButton(DvdNavigation.Right);
        }

        public void NavigateDvdEnter()
        {
            Player.SelectRelativeButton(DvdNavigation.Activate);
        }

        /// <summary>
        /// Converts a 1-based chapter number to the player's 0-based index: chapter 3 becomes 2.
        /// </summary>
        public void PlayChapter(int aChapterNumber)
        {
            Player.CurrentChapter = aChapterNumber-1;
        }

        // Bookmark Impl.
        public void SaveBookmark()
        {
            if(IsDvd == false)
                return;

            // The string the player returns for the bookmark becomes the base name of a snapshot
            // image, for example a returned string followed by ".jpg".
            string filterString = Player.SaveBookmark();
            SnapshotToFile(filterString+".jpg");
        }

        public string GetBookmarkFilter()
        {
            return Player.GetDiscToken();
        }

        public void LoadBookmark(string id)
        {
            if(IsDvd == false)
                return;

            Player.LoadBookmark(id);
        }

       
        #endregion

        #region Overrides
        
        /// <summary>
        /// Returns false when no adapter exists, which happens when the playlist had no current
        /// item at the last refresh. A wrong region code raises its event only if someone
        /// subscribed, with no fallback event. The specific catches come before the general one, so
        /// only other exceptions count as unknown errors. Every failure path returns false.
        /// </summary>
        protected override bool StartPlayingImpl()
        {
            if (playlistAdapter == null)
            {
                logger.Error("Cannot playback a empty playlist of movies!");
                return false;
            }

            try
            {
                playlistAdapter.StartPlaying();

                return true;
            }
            catch(WrongDvdRegionCodeDspcExcpetion e)
            {
                if(WrongDvdRegionCode != null)
                {
                    WrongDvdRegionCode(e.DiscRegion, e.SystemRegion, e.Mode);
                }
            }
            catch(UnsupportedFileDspcException)
            {
                InvokeUnsupportedFileEvent();
            }
            catch(Exception)
            {
                InvokeUnknownErrorEvent();
            }

            return false;
        }

        protected override IPlayer CreatePlayer()
        {
            return PlayerFactory.Instance.CreateMoviePlayer();
        }

        protected override PlaybackController CreatePlaybackController()
        {
            return new MoviePlaybackController(this);
        }

        /// <summary>
        /// The order matters. The old adapter must stop and unsubscribe before a new one is built
        /// for the current item, or both would react to playlist and player events.
        /// </summary>
        protected override void OnPlaylistRefreshed()
        {
            // stop and start the playback
            // this will update the displaying of the current playlist item
            Playback.StopPlaying();
            DestroyPlaylistAdapter();
            CreatePlaylistAdapter();
            Playback.StartPlaying();
        }

        #endregion

        #region Events handling

        /// <summary>
        /// A null ratio leaves the player's aspect ratio unchanged.
        /// </summary>
        private void SetAspectRatio(AspectRatio a)
        {
            if(a == null)
                return;

            Player.AspectRatio = a.Value;
        }

        /// <summary>
        /// Runs base initialisation before subscribing, so the player the base prepares can take
        /// the handler.
        /// </summary>
        protected override void InitializePlayer()
        {
            base.InitializePlayer ();

            Player.BookmarkFound += new LORRETOR.DSPC.Facade.BookmarkFoundHandler(OnBookmarkFound);

            // display subtitle is NOT related to any language. It can be used to determine,
            // if the subtitle languages will be displayed, or not. Unfortunatelly, this value is not setted
            // in the Settings Manager at all. The old player has just forget to save this parameter.
            bool showSubtitles = PmcSettingsManager.GetInstance().GetPropertyAsBool("Movie.DisplaySubtitles", false);

            // Each language code falls back to -1 when its setting is missing or not a valid
            // culture name.
            int menuLangaugeCode = GetLanguage("Movie.MenuLanguage", -1);
            int audioLanguageCode = GetLanguage("Movie.AudioLanguage", -1);
            int subtitleLanguageCode = GetLanguage("Movie.SubtitleLanguage", -1);

            Player.ChangeDefaultLanguages(menuLangaugeCode, audioLanguageCode, subtitleLanguageCode, showSubtitles);
        }

        /// <summary>
        /// With no player there is nothing to unsubscribe, so base uninitialisation is skipped too.
        /// </summary>
        protected override void UninitializePlayer()
        {
            if(Player == null)
            {
                return;
            }
            Player.BookmarkFound -= new LORRETOR.DSPC.Facade.BookmarkFoundHandler(OnBookmarkFound);

            base.UninitializePlayer();
        }

        #endregion

        #region PlaylistAdapter

        /// <summary>
        /// The adapter type depends only on the current item: a removable disc item gets the DVD
        /// adapter, anything else the file adapter. With no current item, the field stays null.
        /// </summary>
        private void CreatePlaylistAdapter()
        {
            if (!Playlist.ExistsCurrentItem)
                return;

            if (Playlist.CurrentItem is IRemovableItem)
                playlistAdapter = new MovieDVDPlaylistAdapter((IRemovableItem)Playlist.CurrentItem, this);
            else
                playlistAdapter = new MovieFilePlaylistAdapter(this);
        }

        private void DestroyPlaylistAdapter()
        {
            if (playlistAdapter != null)
            {
                playlistAdapter.Dispose();
                playlistAdapter = null;
            }
        }

        #endregion

        #region Misc

        /// <summary>
        /// Any failure, such as a missing setting or an unknown culture name, is logged and gives
        /// defaultValue. For example, "en_US" becomes "en-US" and yields LCID 1033.
        /// </summary>
        private int GetLanguage(string languageSettingKey, int defaultValue)
        {
            try
            {
                string userLanguageString = PmcSettingsManager.GetInstance().GetProperty(languageSettingKey);        
                string fullLanguageString = ResourceManager.GetFullCultureString(userLanguageString);    // transforms "en_US" to "en-US"
                CultureInfo info = new CultureInfo(fullLanguageString, false);
                return info.LCID;
            }
            catch(Exception e)
            {
                logger.Error("Invalid language string! Exception=" + e.ToString());
                return defaultValue;
            }
        }

        #endregion

        #region Audio

        /// <summary>
        /// Uses the cache when the language is unchanged and the cache is non-empty; an empty cache
        /// is rebuilt on every call. If reading the current stream throws, for example because no
        /// stream is selected, the error is logged and the cache keeps its previous contents.
        /// </summary>
        private void RefreshAudioModes()
        {
            try
            {
                int currentLanguageCode = Player.CurrentAudioStream.languageCode;

                if(currentLanguageCode == cashedLanguageCode && cashedAudioModes != null && cashedAudioModes.Length > 0)
                {
                    return;
                }

                cashedAudioModes = new DvdAudioMode[0];
                cashedLanguageCode = -1;

                SortedList modesSortedList = new SortedList();

                // fill the sorted list of modes for the requested language
                foreach(DvdAudioStream stream in Player.AudioStreams)
                {
                    if(currentLanguageCode == stream.languageCode)
                    {
                        // Formats are compared in lowercase, so for English streams AC3, DTS and
                        // ac3, only the first AC3 and the DTS stream are kept, ordered "ac3" then
                        // "dts".
                        string key = stream.format.ToLower();
                        if(modesSortedList.Contains(key) == false)
                        {
                            modesSortedList.Add(key, new DvdAudioMode(stream));
                        }
                    }
                }
                cashedAudioModes = (DvdAudioMode[])new ArrayList(modesSortedList.Values).ToArray(typeof(DvdAudioMode));
                cashedLanguageCode = currentLanguageCode;
            }
            catch(Exception e)
            {
                logger.Error("Cannot get audio modes for the current audio langauge! Exception=" + e);
            }
        }

        #endregion

        #region Events raising

        /// <summary>
        /// Reports true when no one subscribed. With several subscribers, the last handler's return
        /// value is the result.
        /// </summary>
        bool OnBookmarkFound()
        {
            bool result = true;
            if(BookmarkFound != null)
            {
                result = BookmarkFound();
            }
            return result;
        }

        #endregion
        
    }
}
