/*
 * Plays media files and DVD discs by driving one MovieDspcObject, whose DirectShow controls and
 * render window do the actual work. Play and PlayDvd both call Stop first, then open the source
 * and start it, and mark the player as Playing only after every step has succeeded. While a disc
 * plays, navigator events for domain, title and chapter changes refresh the cached audio and
 * subtitle stream lists and the 0-based title and chapter numbers, and are then raised again to
 * subscribers. Stop writes an automatic bookmark for the current disc, and the next PlayDvd of a
 * disc offers to resume from it. Default menu, audio and subtitle languages are held in fields,
 * pushed to the navigator before a disc starts, and read back once it is playing.
 */
using System;
using LORRETOR.Logging;
using PCLEDSPC;
using LORRETOR.DSPC.Facade.Adapter;
using BraviVia.PMC.PMCSettingsManager;
using System.IO;
using System.Globalization;
using BraviVia.PMC.Licensing;

namespace LORRETOR.DSPC.Facade.Players
{
    /// <summary>
    /// Most members first read the movieDspcObject field through the private MovieDspc property,
    /// which calls CreateDspc before handing the object back. Stop and Dispose read the field
    /// directly instead.
    /// </summary>
    class MoviePlayer : IMoviePlayer
    {
        // ------------------------------------------------------------------------------------
        // Constants
        // -----------------------------------------------------------------------------------
        private const string       AUTO                     = "AUTO";             // used by the SaveBookmark - auto save bookmarks

        // ------------------------------------------------------------------------------------
        // Fields
        // -----------------------------------------------------------------------------------
        private MovieDspcObject       movieDspcObject;
        /// <summary>
        /// Volume label and serial number of the disc being played, set by PlayDvd after its own
        /// Stop. GetDiscToken joins them into the prefix of bookmark file names.
        /// </summary>
        private string                volumeLabel;
        private int                   serialNo;
        /// <summary>
        /// Becomes Playing only at the very end of Play or PlayDvd, and Stopped in Stop. IsPlaying,
        /// Paused and SaveBookmark all key off this value rather than off the underlying object.
        /// </summary>
        private PlaybackState2        playbackState               = PlaybackState2.Stopped;
        /// <summary>
        /// Title and chapter are kept 0-based. The navigator events report them 1-based and are
        /// shifted down by one, and GetProgressToken shifts them back up.
        /// </summary>
        private int                   currentTitle                = 0;
        private int                   currentChapter              = 0;
        /// <summary>
        /// The stream and menu-language caches start as empty arrays rather than null. FillAudio,
        /// FillSubpictures and FillLanguageMenu replace them with new arrays.
        /// </summary>
        private DvdAudioStream[]      audioStreams                = new DvdAudioStream[0];
        private DvdSubpictureStream[] subpictureStreams           = new DvdSubpictureStream[0];
        private DvdMenuLanguage[]     menuLanguages               = new DvdMenuLanguage[0];
        private bool                  defaultSubtitlesEnabled     = false;
        /// <summary>
        /// For the three language fields, -1 means "no preference", and SetDefaultLanguages skips
        /// any language still at -1.
        /// </summary>
        private int                   defaultMenuLCID             = -1;
        private int                   defaultAudioLCID            = -1;
        private int                   defaultSubtitleLCID         = -1;
        /// <summary>
        /// Stream numbers the user picked through the CurrentAudioStream and CurrentSubtitleStream
        /// setters. The Fill methods select them again after each refresh, and -1 means there is
        /// nothing to restore.
        /// </summary>
        private int                   currentAudioStreamNumber    = -1;
        private int                   currentSubtitleStreamNumber = -1;

        // ------------------------------------------------------------------------------------
        // Events
        // -----------------------------------------------------------------------------------
        public event EventHandler PositionChanged
        {
            // Subscribing goes through the MovieDspc property, so the handler lands on the
            // underlying object and is raised by it directly.
            add
            {
                MovieDspc.PositionChanged += value;
            }
            remove
            {
                MovieDspc.PositionChanged -= value;
            }
        }
        public event EventHandler DiskEjected
        {
            add    {     }
            remove {     }
        }
        /// <summary>
        /// Forwarded in the same way as PositionChanged, so completion is signalled by the
        /// underlying object itself.
        /// </summary>
        public event EventHandler FileCompleted
        {
            add
            {
                MovieDspc.FileCompleted += value;
            }
            remove
            {
                MovieDspc.FileCompleted -= value;
            }
        }

        /// <summary>
        /// DSPC Wrapper
        /// </summary>
        public MoviePlayer()
        {
            // The navigator events are hooked once here for the whole life of the player. Each
            // handler checks for itself whether the current media is a DVD.
            movieDspcObject = new MovieDspcObject();
            movieDspcObject.CurrentDomainChanged += new DvdDomainChangedEventHandler(OnCurrentDomainChanged);
            movieDspcObject.CurrentTitleChanged += new IntValueChangedEventHandler(OnCurrentTitleChanged);
            movieDspcObject.CurrentChapterChanged += new IntValueChangedEventHandler(OnCurrentChapterChanged);
            movieDspcObject.DiscEjected += new VoidEventHandler(OnDiscEjected);
            movieDspcObject.AspectRatioChanged += new AspectRatioChangedHandler(OnAspectRatioChanged);

            // The render object supplies the video window (the Control property) and the OSD
            // manager. Its mouse events drive highlighting and clicking of buttons in DVD menus.
            movieDspcObject.GraphRender = new VmrManagerRender(movieDspcObject);
            movieDspcObject.GraphRender.Window.MouseMove += new System.Windows.Forms.MouseEventHandler(OnRenderControlMouseOverAction);
            movieDspcObject.GraphRender.Window.MouseDown += new System.Windows.Forms.MouseEventHandler(OnRenderControlMouseDownAction);
        }

        #region IDisposable Members

        /// <summary>
        /// Free resources.
        /// </summary>
        public void Dispose()
        {
            // The null check lets Dispose be called more than once. After the first call the field
            // is null, so nothing further is released.
            if( null != movieDspcObject )
            {
                // Removing a newly created delegate works because C# delegate equality compares
                // target and method. Each handler added in the constructor is therefore detached
                // here.
                movieDspcObject.CurrentDomainChanged -= new DvdDomainChangedEventHandler(OnCurrentDomainChanged);
                movieDspcObject.CurrentTitleChanged -= new IntValueChangedEventHandler(OnCurrentTitleChanged);
                movieDspcObject.CurrentChapterChanged -= new IntValueChangedEventHandler(OnCurrentChapterChanged);
                movieDspcObject.DiscEjected -= new VoidEventHandler(OnDiscEjected);
                movieDspcObject.AspectRatioChanged -= new AspectRatioChangedHandler(OnAspectRatioChanged);

                movieDspcObject.GraphRender.Window.MouseMove -= new System.Windows.Forms.MouseEventHandler(OnRenderControlMouseOverAction);
                movieDspcObject.GraphRender.Window.MouseDown -= new System.Windows.Forms.MouseEventHandler(OnRenderControlMouseDownAction);

                movieDspcObject.Dispose();
                movieDspcObject = null;
            }
        }

        #endregion

        #region IPlayer Members
        /// <summary>
        /// Property: PlaybackState
        /// </summary>
        public PlaybackState2 PlaybackState
        {
            get
            {
                return playbackState;
            }
        }

        /// <summary>
        /// Property: Position - the current position in seconds in the media stream
        /// </summary>
        public double Position
        {
            get
            {
                // Position, Duration, Mute and Volume pass straight through to the underlying
                // object and keep no local copy.
                return MovieDspc.Position;
            }
            set
            {
                MovieDspc.Position = value;
            }
        }

        /// <summary>
        /// Property: Duration - the duration of the media
        /// </summary>
        public double Duration
        {
            get
            {
                return MovieDspc.Duration;
            }
        }

        /// <summary>
        /// Property: Mute - controls if the audio is mute or not
        /// </summary>
        public bool Mute
        {
            get
            {
                return MovieDspc.Mute;
            }
            set
            {
                MovieDspc.Mute = value;
            }
        }

        /// <summary>
        /// Property: Volume - control the volume of the audio output
        /// </summary>
        public int Volume
        {
            get
            {
                return MovieDspc.Volume;
            }
            set
            {
                MovieDspc.Volume = value;
            }
        }

        /// <summary>
        /// Property: Paused - indicates if the PLAYBACK was paused or not
        /// </summary>
        public bool Paused
        {
            get
            {
                return MovieDspc.Paused;
            }
            set
            {
                // Requests made while the player is Stopped are ignored without any error. Code
                // that must pause before playbackState is set, such as ResumeBookmark, uses
                // Controls.Pause directly instead.
                if( IsPlaying ) MovieDspc.Paused = value;
            }
        }

        /// <summary>
        /// Method: IsPlaying
        /// </summary>
        /// <returns>Returns true, if the current player is playing a file</returns>
        public bool IsPlaying
        {
            get
            {
                // True in any state other than Stopped, not only while Playing.
                return PlaybackState2.Stopped != PlaybackState;
            }
        }

        /// <summary>
        /// Method: FastSpeed - gets and sets the fast-forward speed
        /// </summary>
        public double FastSpeed
        {
            get
            {
                return MovieDspc.FastSpeed;
            }
            set
            {
                MovieDspc.FastSpeed = value;
            }
        }
        /// <summary>
        /// Property: the player's render control
        /// </summary>
        public System.Windows.Forms.Control Control
        {
            get { return MovieDspc.GraphRender.Window; }
        }

        /// <summary>
        /// Property: Set the rendering aspect ratio
        /// </summary>
        public double AspectRatio
        {
            set { MovieDspc.GraphRender.AspectRatio = value; }
        }

        /// <summary>
        /// Returns the OSD control
        /// </summary>
        public IOsdManager OsdManager
        {
            // The render object serves as both the video control and the OSD manager.
            get { return MovieDspc.GraphRender; }
        }

        /// <summary>
        /// Method: Stop the playback
        /// </summary>
        public void Stop()
        {
            // The bookmark is written before the graph is destroyed and while playbackState still
            // holds the old value. SaveBookmark only writes when that value is Playing, so a
            // second Stop writes nothing.
            SaveBookmark(AUTO);

            // Clean current stream
            if( movieDspcObject.DspcCreated )
            {
                movieDspcObject.DestroyDspc();
                // Pumps pending events after the graph is torn down and before the state is set to
                // Stopped.
                DspcObject.DoEvents();
            }
            playbackState = PlaybackState2.Stopped;
        }

        #endregion

        /// <summary>
        /// Event: CurrentDvdDomainChanged
        /// </summary>
        public event System.EventHandler CurrentDvdDomainChanged;

        /// <summary>
        /// Event: CurrentDvdTitleChanged
        /// </summary>
        public event System.EventHandler CurrentDvdTitleChanged;

        /// <summary>
        /// Event: CurrentDvdChapterChanged
        /// </summary>
        public event System.EventHandler CurrentDvdChapterChanged;

        /// <summary>
        /// Event: AspectRatioChanged
        /// </summary>
        public event DoubleHandler AspectRatioChanged;

        /// <summary>
        /// Event: Bookmark file found handler
        /// </summary>
        public event BookmarkFoundHandler BookmarkFound;

        /// <summary>
        /// Property: IsDvd
        /// </summary>
        public bool IsDvd
        {
            get
            {
                // Every DVD-only path in this class (navigation, bookmarks, language handling and
                // the navigator event handlers) starts from this check.
                return MMediaItemType.DVD == MovieDspc.MediaType;
            }
        }

        /// <summary>
        /// Property: CurrentTitle
        /// </summary>
        public int CurrentTitle
        {
            get
            {
                return currentTitle;
            }
            set
            {
                // Setting a title always jumps to its first chapter, chapter 0.
                NavigateTo(value, 0);
            }
        }
        /// <summary>
        /// Property: CurrentChapter
        /// </summary>
        public int CurrentChapter
        {
            get
            {
                return currentChapter;
            }
            set
            {
                // Keeps the current title and changes only the chapter. An out-of-range chapter is
                // dropped quietly by NavigateTo.
                NavigateTo(CurrentTitle, value);
            }
        }

        /// <summary>
        /// Property: AudioStreams
        /// </summary>
        public DvdAudioStream[] AudioStreams
        {
            get
            {
                return audioStreams;
            }
        }
        /// <summary>
        /// Property: CurrentAudioStream
        /// </summary>
        public DvdAudioStream CurrentAudioStream
        {
            get
            {
                uint totalNumStreams = 0;
                uint playingStream = 0;

                try
                {
                    // Asks the navigator which stream is playing and uses that number as an index
                    // into the cached list. If the cache is stale or the call fails, the exception
                    // is logged and null is returned.
                    MovieDspc.DirectShow.AudioInfo.GetCurrentAudio(ref totalNumStreams, ref playingStream);
                    return audioStreams[(int)playingStream];
                }
                catch (Exception ex)
                {
                    logger.Error("Exception thrown in CurrentAudioStream_get", ex);
                }

                return null;
            }
            set
            {
                try
                {
                    // Besides switching the stream, this records its language as the default and
                    // its number for FillAudio to select again after the next domain or title
                    // change.
                    MovieDspc.DirectShow.Controls.SelectAudio((uint)value.streamNumber);
                    defaultAudioLCID = value.languageCode;
                    currentAudioStreamNumber = value.streamNumber;
                }
                catch (Exception ex)
                {
                    logger.Error("Exception thrown in CurrentAudioStream_set", ex);
                }
            }
        }

        /// <summary>
        /// Property: SubtitlesStreams
        /// </summary>
        public DvdSubpictureStream[] SubtitlesStream
        {
            get
            {
                return subpictureStreams;
            }
        }
        /// <summary>
        /// Property: CurrentSubtitlesStream
        /// </summary>
        public DvdSubpictureStream CurrentSubtitleStream
        {
            get
            {
                try
                {
                    uint totalNumStreams = 0;
                    uint playingStream = 0;
                    bool isDisabled = true;

                    MovieDspc.DirectShow.SubPictureInfo.GetCurrentSubpicture(ref totalNumStreams, ref playingStream, ref isDisabled);
                    // When the navigator reports subpictures as disabled, the result is null even
                    // though a stream number is still set.
                    return isDisabled ? null : subpictureStreams[(int)playingStream];
                }
                catch (Exception ex)
                {
                    logger.Error("Exception thrown in CurrentSubtitleStream_get", ex);
                    return null;
                }
            }
            set
            {
                try
                {
                    if (null != value)
                    {
                        MovieDspc.DirectShow.Controls.EnableSubpicture(true);
                        MovieDspc.DirectShow.Controls.SelectSubpicture((uint)value.streamNumber);
                        // Choosing a subtitle stream turns default subtitles on for later domain
                        // changes. Choosing null turns them off.
                        defaultSubtitlesEnabled = true;
                        defaultSubtitleLCID = value.languageCode;
                        currentSubtitleStreamNumber = value.streamNumber;
                    }
                    else
                    {
                        MovieDspc.DirectShow.Controls.EnableSubpicture(false);
                        MovieDspc.DirectShow.Controls.SelectSubpicture(63 /*NO SUBPICTURE*/);
                        defaultSubtitlesEnabled = false;
                        // Clearing the stored number stops FillSubpictures from turning a stream
                        // back on after the next refresh.
                        currentSubtitleStreamNumber = -1;
                    }
                }
                catch (Exception ex)
                {
                    logger.Error("Exception thrown in CurrentSubtitleStream_set", ex);
                }
            }
        }

        /// <summary>
        /// Property: CurrentAngle
        /// </summary>
        public int CurrentAngle
        {
            get
            {
                uint totalNumAngles = 0;
                uint playingAngle   = 0;

                try
                {
                    MovieDspc.DirectShow.VideoInfo.GetCurrentAngle(ref totalNumAngles, ref playingAngle);
                }
                catch (Exception ex)
                {
                    logger.Error("Exception thrown in CurrentAngle_get", ex);
                }
                // When the query fails, playingAngle is still 0, so this returns -1. A normal
                // report of angle 2 out of 3 returns 1.
                return (int)playingAngle - 1; // minus one is needed because DSPC return a range between 1..n insteed of 0..(n-1)
            }
            set
            {
                try
                {
                    MovieDspc.DirectShow.Controls.SelectAngle((uint)(value + 1)); // plus one fix offset (PMC=0..(n-1), DSPC=1..n )
                }
                catch (Exception ex)
                {
                    logger.Error("Exception thrown in CurrentAngle_set", ex);
                }
            }
        }

        /// <summary>
        /// Property: AnglesCount
        /// </summary>
        public int AnglesCount
        {
            get
            {
                uint totalNumAngles = 0;
                uint playingAngle   = 0;

                try
                {
                    MovieDspc.DirectShow.VideoInfo.GetCurrentAngle(ref totalNumAngles, ref playingAngle);
                }
                catch (Exception ex)
                {
                    logger.Error("Exception thrown in AnglesCount_get", ex);
                }

                // Uses the same query as CurrentAngle but returns the total. A failed call gives
                // 0.
                return (int)totalNumAngles;
            }
        }

        /// <summary>
        /// Property: DefaultMenuLanguage
        /// </summary>
        public int DefaultMenuLanguage
        {
            get
            {
                return defaultMenuLCID;
            }
            set
            {
                // Only stores the value. It reaches the navigator at the next PlayDvd, through
                // SetDefaultLanguages.
                defaultMenuLCID = value;
            }
        }
        /// <summary>
        /// Property: Preffered Menu
        /// </summary>
        public DvdMenuLanguage[] MenuLanguages
        {
            get
            {
                return menuLanguages;
            }
        }

        public int GetTitlesCount()
        {
            return MovieDspc.GetTitlesCount();
        }
        public int GetChaptersCount(int formTitle)
        {
            return MovieDspc.GetChaptersCount(formTitle);
        }

        /// <summary>
        /// Method: IsMenuActive
        /// </summary>
        /// <returns>Returns true if the DVD navigator is in DVD Menu mode.</returns>
        public bool IsMenuActive()
        {
            return MovieDspc.IsMenuActive();
        }
        /// <summary>
        /// Method: ShowMenu
        /// </summary>
        /// <param name="dvdMenu">The DVD Menu.</param>
        public void ShowMenu(DvdMenus dvdMenu)
        {
            // Menu requests made while stopped are ignored.
            if( ! IsPlaying ) return;

            MovieDspc.ShowMenu(dvdMenu);
        }
        /// <summary>
        /// Method: SelectRelativeButton
        /// </summary>
        /// <param name="navigation">The navigation.</param>
        public void SelectRelativeButton(DvdNavigation navigation)
        {
            MovieDspc.SelectRelativeButton(navigation);
        }

        /// <summary>
        /// Method: ChangeDefaultLanguages
        /// </summary>
        /// <param name="aMenuLCID">Specifies
        /// representation of the default menu language.</param>
        /// <param name="anAudioLCID">Specifies
        /// representation of the default audio language.</param>
        /// <param name="aSubtitleLCID">Specifies
        /// representation of the default subtitle language.</param>
        /// <param name="enableSubtitles">Specifies if
        /// subtitles will be displayed by default.</param>
        public void ChangeDefaultLanguages(int aMenuLCID, int anAudioLCID, int aSubtitleLCID, bool enableSubtitles)
        {
            // These values are not applied at once. The next PlayDvd passes them to the navigator,
            // and GetDefaultLanguages then overwrites them with whatever the navigator reports.
            DefaultMenuLanguage = aMenuLCID;
            defaultAudioLCID = anAudioLCID;
            defaultSubtitleLCID = aSubtitleLCID;
            defaultSubtitlesEnabled = enableSubtitles;
        }

        /// <summary>
        /// Method: Play
        /// </summary>
        /// <param name="fullPath">The fully qualified
        /// path of file to play.</param>
        public void Play(string fullPath)
        {
            // The check runs before Stop, so a missing file raises FileNotFoundException and the
            // current playback keeps going.
            if( false == System.IO.File.Exists(fullPath) )
                throw new FileNotFoundException("MoviePlayer::Play", fullPath);

            Stop();
            try
            {
                // The file is queued on the playlist, and OpenSource below then receives an empty
                // path.
                MovieDspc.DirectShow.Playlist.Clear();
                MovieDspc.DirectShow.Playlist.AddFile(fullPath);

                double         aspectR;
                MMediaItemType mType;
                PmcSettingsManager sett = PmcSettingsManager.GetInstance();
                // Deinterlacing is on only when the setting equals the string "2". Any other value
                // turns it off.
                MovieDspc.GraphRender.Deinterlacing = ( sett.GetProperty("Video.Display.Deinterlace").Equals("2") ) ? true : false;
                MovieDspc.OpenSource(string.Empty, true, true);
                aspectR = MovieDspc.GraphRender.AspectRatio;
                mType = MovieDspc.MediaType;

                logger.Debug(string.Format("Play: {0} Deinterlacing {1} Aspect: {2}", mType.ToString(), (MovieDspc.GraphRender.Deinterlacing ? "ON" : "OFF"), aspectR));
                // Subscribers are told the initial aspect ratio only when it is non-zero. A value
                // of 0.0 is treated as unknown.
                if (null != AspectRatioChanged && 0.0 != aspectR)
                    AspectRatioChanged(aspectR);

                MovieDspc.Play();
                // Set only after Play succeeds. If anything above throws, the catch stops the
                // player and rethrows the original exception with `throw;`.
                playbackState = PlaybackState2.Playing;
            }
            catch 
            {
                Stop();
                throw;
            }
        }

        /// <summary>
        /// Snapshots the current video frame to the specified file.
        /// </summary>
        /// <param name="filename">The full path/name of the target file.</param>
        /// <returns>true if the snapshot was successful. False if an error occurred
        /// or if the file type is not supported.</returns>
        public bool Snapshot(string filename)
        {
            return MovieDspc.Snapshot(filename);
        }

        /// <summary>
        /// Go to the title - chapter position on the dvd disc
        /// </summary>
        /// <param name="aTitle">Title</param>
        /// <param name="aChapter">Chapter</param>
        public void NavigateTo(int aTitle, int aChapter)
        {
            try
            {
                if( ! IsDvd ) return;
                // The chapter count is checked, but the title is not. With 12 chapters, aChapter
                // 11 is accepted and 12 returns without doing anything.
                if (aChapter > GetChaptersCount(aTitle) - 1) return;

                // The fields are updated before the jump. If PlayDvdTitleChapter throws, the
                // fields keep the new values and the error is only logged.
                currentTitle = aTitle;
                currentChapter = aChapter;
                MovieDspc.PlayDvdTitleChapter(currentTitle, currentChapter);
            }
            catch (Exception ex)
            {
                logger.Error("Failed to change the current dvd title", ex);
            }
        }

        /// <summary>
        /// Play a DVD disk
        /// </summary>
        /// <param name="drivePath">The complete drive path</param>
        /// <param name="aSerialNo">The disc unique serial number</param>
        /// <param name="aVolumeLabel">Volumen label</param>
        /// <param name="startTitle">The first title to be played</param>
        public void PlayDvd(string drivePath, int startTitle, int aSerialNo, string aVolumeLabel)
        {
            // Without disc-playback licensing, the method returns without stopping current
            // playback or raising an error.
            if (License.GetLicense().IsDiskPlaybackAvailable() == false)
                return;

            // Stop runs before serialNo and volumeLabel are replaced, so the automatic bookmark is
            // saved under the previous disc's token.
            Stop();
            try
            {
                this.serialNo = aSerialNo;
                this.volumeLabel = aVolumeLabel;

                // Deinterlacing is always off for discs, whatever the video setting says.
                MovieDspc.GraphRender.Deinterlacing = false;
                MovieDspc.OpenSource(drivePath, true, true);
                logger.Debug(string.Format("PlayDisk: {0} Deinterlacing {1}.", MovieDspc.MediaType.ToString(), (MovieDspc.GraphRender.Deinterlacing ? "ON" : "OFF")));

                // Sources with no video are rejected here. The catch below stops the player, logs
                // and rethrows.
                if (false == MovieDspc.IsVideoAvailable)
                {
                    throw new Exception("Invalid audio item!");
                }

                // Menu languages and the stored defaults are set up before Play, so the navigator
                // can apply the defaults from the start.
                FillLanguageMenu();
                SetDefaultLanguages();

                // A start title other than the first is navigated to once playback has begun; the
                // field is later overwritten by OnCurrentTitleChanged.
                currentTitle = startTitle;
                MovieDspc.Play();
                // Title 0 needs no jump, because playback already starts there.
                if (startTitle != 0) NavigateTo(startTitle, 0);

                try
                {
                    // A failed resume is logged but does not stop the disc from playing.
                    ResumeBookmark();
                }
                catch( Exception ex )
                {
                    logger.Error("ResumeBookmark ", ex.Message);
                }

                MovieDspc.HandleDspcEvents();

                // Reads the navigator's actual defaults back into the fields, replacing what
                // SetDefaultLanguages sent before playback started.
                GetDefaultLanguages();
                // Until this line, playbackState still holds the Stopped value set by Stop, so
                // IsPlaying and the Paused setter treat the player as stopped during the steps
                // above.
                playbackState = PlaybackState2.Playing;
            }
            catch (Exception ex)
            {
                Stop();
                logger.Error("Failed to play cd/dvd movie ! DrivePath=" + drivePath, ex);
                throw ex; // re-throw exception to upper layer
            }
        }

        /// <summary>
        /// Loads the captured bookmark file
        /// </summary>
        public void ResumeBookmark()
        {
            if( ! IsDvd ) return;
            // Waits one second after playback starts before the bookmark is looked up and loaded.
            System.Threading.Thread.Sleep(1000);
            // Looks for the automatic bookmark that Stop saved for this disc token, named
            // "{token}_AUTO.bmk".
            string id = GetBookmarkFileName(AUTO);
            if( ! File.Exists(id) ) return;

            // Pauses through the controls directly, because the Paused property would ignore the
            // request while playbackState is still Stopped.
            MovieDspc.DirectShow.Controls.Pause = true;
            // Take bookmark decission here.
            if (DiskFX.GetInstance().IsTheSameDisk(GetDiscToken()) || (null != BookmarkFound && BookmarkFound()))
            {
                try
                {
                    // The bookmark loads without a prompt when DiskFX says this is the same disc.
                    // Otherwise the BookmarkFound subscriber decides, and with no subscriber
                    // nothing is loaded.
                    MovieDspc.DirectShow.Controls.LoadDVDBookmark(id);
                }
                catch (Exception ex)
                {
                    logger.Error("Error when loading dvd bookmark", ex);
                }
            }

            MovieDspc.DirectShow.Controls.Pause = false;

            if( File.Exists(id) )
            {
                // The file is deleted whether it was loaded or declined, so each automatic
                // bookmark is offered at most once.
                File.Delete(id);
            }
        }

        /// <summary>
        /// Loads a dvd bookmark from a file
        /// </summary>
        /// <param name="aBookmarkFileName">The absolute path to the file</param>
        public void LoadBookmark(string aBookmarkFileName)
        {
            // Loads a bookmark file given by the caller. Non-DVD media and missing files return
            // quietly, and load errors are only logged.
            if( ! IsDvd ) return;
            if( false == File.Exists(aBookmarkFileName) ) return;

            try
            {
                MovieDspc.DirectShow.Controls.LoadDVDBookmark(aBookmarkFileName);
            }
            catch (Exception ex)
            {
                logger.Error("Error when loading dvd bookmark", ex);
            }
        }
        /// <summary>
        ///  Saves the dvd bookmark to a file
        /// </summary>
        /// <returns>True if the bookmark was successfully saved to the file</returns>
        private bool SaveBookmark(string id)
        {
            // Writes only while a DVD is in the Playing state. Failures are logged and reported as
            // false, never thrown.
            if( ! IsDvd                              ) return false;
            if( PlaybackState2.Playing != playbackState ) return false;

            string fileName = GetBookmarkFileName(id);

            try
            {
                MovieDspc.DirectShow.Controls.SaveDVDBookmark(fileName);
            }
            catch(Exception ex )
            {
                logger.Error("Error when saving dvd bookmark", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Saves the bookmark, whenever is signaled by the user (a bookmark icon will be visible in the watermark)
        /// </summary>
        /// <returns>The full path/name of the file where is saved or string.empty in case of error</returns>
        public string SaveBookmark()
        {
            // The progress token serves as the file id, so bookmarks saved at different positions
            // go to different files. The AUTO bookmark that Stop writes has one fixed name per
            // disc.
            string id = GetProgressToken();
            return SaveBookmark(id) ? GetBookmarkFileName(id) : string.Empty;
        }

        /// <summary>
        /// Returns the bookmark file name that corresponds to the specified user
        /// </summary>
        /// <param name="id">The user identification</param>
        /// <returns>the full path/file name of the bookmark file</returns>
        private string GetBookmarkFileName(string id)
        {
            // Files go under the Capture.Path setting as
            // "{capture}\Bookmark\{discToken}_{id}.bmk". The Bookmark folder is ensured on every
            // call.
            string capturePath = PmcSettingsManager.GetInstance().GetProperty("Capture.Path");
            // Its Bookmark folder is made here, as the capture folders are where their file names are joined.
            PmcSettingsManager.GetInstance().EnsureFilePath(capturePath + @"\Bookmark");
            return string.Format(@"{0}\Bookmark\{1}_{2}.bmk", capturePath, GetDiscToken(), id);
        }

        public string GetDiscToken()
        {
            // For example, volume label "MOVIE" and serial 12345 give "MOVIE12345". Before any
            // PlayDvd, the null label formats as empty, leaving just "0".
            return string.Format("{0}{1}", volumeLabel, serialNo);
        }

        /// <summary>
        /// Returns the token that defines the current progress reached on the current disc playback
        /// </summary>
        /// <returns>The referred token</returns>
        public string GetProgressToken()
        {
            // the hash will contain the reports of the current position (time based)
            int h = (int)Math.Floor(Position / 3600);
            // Splits Position into hours, minutes and seconds, dropping fractions. For example,
            // 3725.4 s gives h=1, m=2, s=5.
            int m = (int)Math.Floor((Position - (h * 3600)) / 60);
            int s = (int)Math.Floor(Position - (h * 3600) - (m * 60));
            // Title and chapter go back to 1-based form, each with two digits. Title 2 and chapter
            // 0 at 3725.4 s give "0301_010205".
            return string.Format( "{0:00}{1:00}_{2:00}{3:00}{4:00}", (currentTitle + 1), (currentChapter + 1), h, m, s);
        }

        /// <summary>
        /// Property: MovieDspc
        /// </summary>
        private MovieDspcObject MovieDspc
        {
            get
            {
                // CreateDspc runs before every return of the object, which is why Stop and Dispose
                // read the field directly instead.
                movieDspcObject.CreateDspc();

                return movieDspcObject;
            }
        }

        private void OnCurrentDomainChanged(DvdDomains newDomain)
        {
            // Any domain change on a DVD rebuilds both stream lists and then applies the saved
            // subtitle on/off preference again.
            if (!IsDvd ) return;
            FillAudio();
            FillSubpictures();

            try
            {
                MovieDspc.DirectShow.Controls.EnableSubpicture(defaultSubtitlesEnabled);
            }
            catch (Exception ex)
            {
                logger.Error("Exception thrown in SetDefaultLanguages(1)", ex);
            }

            if (null != CurrentDvdDomainChanged)
            {
                CurrentDvdDomainChanged(this, EventArgs.Empty);
            }
        }

        private void OnCurrentTitleChanged(int newTitle)
        {
            if (!IsDvd ) return;
            FillAudio();
            FillSubpictures();

            // The navigator reports titles 1-based, so title 3 is stored as 2. The streams are
            // refreshed first, since each title can carry different streams.
            currentTitle = newTitle - 1;
            if (null != CurrentDvdTitleChanged)
            {
                CurrentDvdTitleChanged(this, EventArgs.Empty);
            }
        }

        private void OnCurrentChapterChanged(int newChapter)
        {
            if (!IsDvd ) return;
            // Only the 1-based to 0-based shift happens here. Chapter changes do not refresh the
            // stream lists.
            currentChapter = newChapter - 1;
            if (null != CurrentDvdChapterChanged)
            {
                CurrentDvdChapterChanged(this, EventArgs.Empty);
            }
        }

        private void OnAspectRatioChanged(uint X, uint Y)
        {
            // Zero components are ignored so that no division by zero occurs. A report of 16 by 9
            // sets the renderer to 1.777… and passes the same value to subscribers.
            if (X == 0 || Y == 0) return;
            double v = (double)X / (double)Y;
            AspectRatio = v;
            if (null != AspectRatioChanged)
                AspectRatioChanged(v);
        }

        private void FillAudio()
        {
            // The cache is emptied before the query. If the count query fails, totalNumStreams
            // stays 0 and the list ends up empty.
            audioStreams = new DvdAudioStream[0];
            uint totalNumStreams = 0;
            uint playingStream = 0;
            try
            {
                MovieDspc.DirectShow.AudioInfo.GetCurrentAudio(ref totalNumStreams, ref playingStream);
            }
            catch (Exception ex)
            {
                logger.Error("Exception thrown in FillAudio(1)", ex);
            }
            DvdAudioStream[] tmpStreams = new DvdAudioStream[(int)totalNumStreams];
            for (int i = 0; i < (int)totalNumStreams; i++)
            {
                tagDVD_AudioAttributes attr = new tagDVD_AudioAttributes();
                MovieDspc.DirectShow.AudioInfo.GetAudioAttributes((uint)i, ref attr);
                bool isEnabled = false;
                MovieDspc.DirectShow.AudioInfo.IsAudioStreamEnabled((uint)i, ref isEnabled);

                tmpStreams[i] = CreateAudioStream(i, attr, isEnabled);
            }

            audioStreams = tmpStreams;

            try
            {
                if (currentAudioStreamNumber != -1)
                {
                    // Selects the user's earlier stream again through the setter, which also
                    // re-sends SelectAudio. If the new title has fewer streams, the index error is
                    // caught and logged here.
                    CurrentAudioStream = AudioStreams[currentAudioStreamNumber];
                }
            }
            catch (Exception ex)
            {
                logger.Error("Exception thrown in FillAudio(2)", ex);
            }
        }

        private DvdAudioStream CreateAudioStream(int streamNumber, tagDVD_AudioAttributes audioAttr, bool isEnabled)
        {
            DvdAudioStream v = new DvdAudioStream();
            v.streamNumber = streamNumber;
            v.channelsNumber = audioAttr.bNumberOfChannels;
            // The LCID from the audio attributes is used both as languageCode and to look up a
            // CultureInfo for the display name.
            v.frequency = (int)audioAttr.dwFrequency;
            v.format = audioAttr.AudioFormat.ToString();
            v.languageCode = (int)audioAttr.Language;
            v.languageName = (new CultureInfo((int)audioAttr.Language)).DisplayName;
            v.isEnabledInCurrentTitle = isEnabled;
            return v;
        }

        private void FillSubpictures()
        {
            // Follows the same refresh pattern as FillAudio. The cache is emptied, rebuilt from
            // the navigator's count, and the user's stream is selected again.
            subpictureStreams = new DvdSubpictureStream[0];
            uint totalNumStreams = 0;
            uint playingStream = 0;
            bool isDisabled = true;
            try
            {
                MovieDspc.DirectShow.SubPictureInfo.GetCurrentSubpicture(ref totalNumStreams, ref playingStream, ref isDisabled);
            }
            catch (Exception ex)
            {
                logger.Error("Exception thrown in FillSubpictures(1)", ex);
            }
            // A failed query leaves the count at 0.
            DvdSubpictureStream[] tmpStreams = new DvdSubpictureStream[(int)totalNumStreams];
            for (int i = 0; i < (int)totalNumStreams; i++)
            {
                tagDVD_SubpictureAttributes attr = new tagDVD_SubpictureAttributes();
                MovieDspc.DirectShow.SubPictureInfo.GetSubpictureAttributes((uint)i, ref attr);
                int enabled = 0;
                MovieDspc.DirectShow.SubPictureInfo.IsSubpictureStreamEnabled((uint)i, ref enabled);

                // The navigator reports enabled state as an int, and any non-zero value counts as
                // enabled.
                tmpStreams[i] = CreateSubpictureStream(i, attr, enabled == 0 ? false : true);
            }
            subpictureStreams = tmpStreams;

            try
            {
                if (currentSubtitleStreamNumber != -1)
                {
                    // Going through the setter also re-enables subpictures and sets
                    // defaultSubtitlesEnabled back to true.
                    CurrentSubtitleStream = SubtitlesStream[currentSubtitleStreamNumber];
                }
            }
            catch (Exception ex)
            {
                logger.Error("Exception thrown in FillSubpictures(2)", ex);
            }
        }

        private DvdSubpictureStream CreateSubpictureStream(int streamNumber, tagDVD_SubpictureAttributes subpictureAttr, bool isEnabled)
        {
            DvdSubpictureStream result = new DvdSubpictureStream();
            result.streamNumber = streamNumber;
            result.languageCode = (int)subpictureAttr.Language;
            result.languageExtension = (int)subpictureAttr.LanguageExtension;
            result.codingMode = (int)subpictureAttr.CodingMode;
            // Only streams typed as language subtitles get a display name. The rest keep an empty
            // languageName.
            result.isLanguage = (tagDVD_SUBPICTURE_TYPE.DVD_SPType_Language == subpictureAttr.Type);
            result.languageName = string.Empty;
            try
            {
                if (result.isLanguage)
                {
                    result.languageName = (new CultureInfo((int)subpictureAttr.Language)).DisplayName;
                }
            }
            catch (Exception ex)
            {
                logger.Error("DspcDvdAdapter::CreateSubpictureStream - error:", ex);
                // An LCID with no matching culture leaves the name empty and marks the stream as
                // not a language.
                result.isLanguage = false;
            }
            result.isEnabledInCurrentTitle = isEnabled;
            return result;
        }

        private void FillLanguageMenu()
        {
            if( ! IsDvd ) return;

            try
            {
                menuLanguages = new DvdMenuLanguage[0];
                uint[] lcids = new uint[100]; 
                uint count = 0;
                // Passing the first element by reference gives the navigator the start of a
                // 100-entry buffer. It writes up to that many LCIDs and the real count; a count of
                // 3 yields three entries.
                MovieDspc.DirectShow.MenuInfo.GetMenuLanguages(ref lcids[0], 100, ref count);
                DvdMenuLanguage[] langs = new DvdMenuLanguage[count];
                for(uint i = 0; i < count; i++)
                {
                    langs[i] = CreateDvdLanguage((int)lcids[i]);
                }
                // If anything above throws, menuLanguages remains the empty array assigned at the
                // start of the try block.
                menuLanguages = langs;
            }
            catch( Exception ex )
            {
                logger.Error("Exception thrown in FillLanguageMenu", ex);
            }
        }

        private DvdMenuLanguage CreateDvdLanguage(int LCID)
        {
            DvdMenuLanguage v = new DvdMenuLanguage();
            v.languageCode = LCID;
            v.languageName = (new CultureInfo(LCID)).DisplayName;
            return v;
        }

        private void SetDefaultLanguages()
        {
            if( ! IsDvd ) return;

            // Each default is sent in its own try block, so a failure in one still lets the others
            // be applied.
            try
            {
                if (defaultMenuLCID != -1)
                {
                    MovieDspc.DirectShow.MenuControl.SelectDefaultMenuLanguage((uint)defaultMenuLCID);
                }
            }
            catch (Exception ex)
            {
                logger.Error("Exception thrown in SetDefaultLanguages(2)", ex);
            }

            try
            {
                if (defaultAudioLCID != -1)
                {
                    MovieDspc.DirectShow.MenuControl.SelectDefaultAudioLanguage((uint)defaultAudioLCID);
                }
            }
            catch (Exception ex)
            {
                logger.Error("Exception thrown in SetDefaultLanguages(3)", ex);
            }

            try
            {
                // The subtitle language is sent only while default subtitles are enabled.
                // Otherwise the navigator's own default stays in place.
                if (defaultSubtitlesEnabled && defaultSubtitleLCID != -1)
                {
                    MovieDspc.DirectShow.MenuControl.SelectDefaultSubpictureLanguage((uint)defaultSubtitleLCID);
                }
            }
            catch (Exception ex)
            {
                logger.Error("Exception thrown in SetDefaultLanguages(4)", ex);
            }
        }

        private void GetDefaultLanguages()
        {
            if ( ! IsDvd ) return;

            // Reads back the navigator's current defaults. The language-extension out values are
            // fetched but thrown away.
            try
            {
                uint lcid = 0;
                MovieDspc.DirectShow.MenuInfo.GetDefaultMenuLanguage(ref lcid);
                defaultMenuLCID = (int)lcid;
            }
            catch (Exception ex)
            {
                logger.Error("Exception thrown in GetDefaultLanguages(1)", ex);
            }

            try
            {
                uint lcid = 0;
                tagDVD_AUDIO_LANG_EXT dummy2 = (tagDVD_AUDIO_LANG_EXT) 0;
                MovieDspc.DirectShow.AudioInfo.GetDefaultAudioLanguage(ref lcid, ref dummy2);
                defaultAudioLCID = (int)lcid;
            }
            catch (Exception ex)
            {
                logger.Error("Exception thrown in GetDefaultLanguages(2)", ex);
            }

            try
            {
                uint lcid = 0;
                tagDVD_SUBPICTURE_LANG_EXT dummy2 = (tagDVD_SUBPICTURE_LANG_EXT)0;
                MovieDspc.DirectShow.SubPictureInfo.GetDefaultSubpictureLanguage(ref lcid, ref dummy2);
                defaultSubtitleLCID = (int)lcid;
            }
            catch (Exception ex)
            {
                logger.Error("Exception thrown in GetDefaultLanguages(3)", ex);
            }

        }

        private void OnDiscEjected()
        {
            logger.Debug("A disk was ejected.");
            // Ejection stops playback only while the current media is a DVD, which also saves the
            // automatic bookmark.
            if (IsDvd) Stop();
        }

        //HILIGHTING DVD MENU ITEMS

        private void OnRenderControlMouseOverAction(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Mouse movement over the video highlights the menu button under the pointer, but only
            // while a DVD menu is showing. Navigator errors are swallowed.
            if (!IsMenuActive()) return;

            tagPOINT point;
            point.x = e.X;
            point.y = e.Y;
            try
            {
                // The point is in the render window's client coordinates, as passed in the mouse
                // event arguments.
                MovieDspc.DirectShow.MenuControl.SelectAtPosition(point);
            }
            catch (Exception) { }
        }

        private void OnRenderControlMouseDownAction(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A click activates the menu button under the pointer, again only while a menu is
            // active. Errors are ignored.
            if (!IsMenuActive()) return;

            tagPOINT point;
            point.x = e.X;
            point.y = e.Y;
            try
            {
                MovieDspc.DirectShow.MenuControl.ActivateAtPosition(point);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// MoviePlayer logger
        /// </summary>
        private static LORRETOR.Logging.ILogger logger = LORRETOR.Logging.Logger.GetLogger(typeof(MoviePlayer));
    }
}
