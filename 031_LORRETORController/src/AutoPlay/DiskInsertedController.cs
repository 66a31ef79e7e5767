/*
 * Watches a disc drive through MonitorCDDisc and turns insert and eject notifications into delayed
 * DiskInserted and DiskEjected events. Each state change restarts a Windows Forms timer, so a
 * burst of changes yields one event, for the last of them, raised on the timer's tick. On
 * insertion the tick first classifies the disc, either by its drive-reported type or by
 * recursively scanning its folders for movie, music and photo extensions, and keeps the drive
 * letter, label, serial number, type and content flags in fields. LoadPlaylist reads those fields
 * afterwards to fill a player's playlist, and ReleaseSubControllers hands the borrowed controllers
 * back to ControllerManager.
 */
using System;
using System.IO;
using System.Windows.Forms;

using LORRETOR.Logging;
using LORRETOR.Typedefs;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Music;
using LORRETOR.Controller.Movie;
using LORRETOR.Controller.Photo;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Settings;

using LORRETOR.DSPC.Facade;

namespace LORRETOR.Controller.AutoPlay
{
    /// <summary>
    /// Monitora a inserção e a retirada de CDs e DVDs
    /// </summary>
    public class DiskInsertedController : BaseController
    {
        #region Variaveis Locais
        /// <summary>
        /// Backing delegates for the two events; the custom accessors lock on this while combining
        /// them, and OnDiscStateChanged checks them for null to decide whether a timer is started
        /// at all.
        /// </summary>
        private DiskInsertedEventHandler _diskInserted;
        private EventHandler _diskEjected;
        private MonitorCDDisc monitor;
        /// <summary>
        /// Controllers obtained from ControllerManager in LoadPlaylist; they stay held until
        /// ReleaseSubControllers returns them.
        /// </summary>
        private MediaPlayerController mediaPlayerController;

        private MediaSettingsController mediaSettingsController;
        private MediaBrowserController mediaBrowserController;

        bool disposed = false;
        /// <summary>
        /// Disc state written by OnDiscStateChanged and QueryDisk and read later by LoadPlaylist,
        /// which therefore describes whichever disc was queried last.
        /// </summary>
        string theDriveLetter;
        private RemovableItemType theDiscType = RemovableItemType.itNone;
        private string theLabel;
        /// <summary>
        /// Stays -1 until WaitForDiskInfo fills it.
        /// </summary>
        private int theSerialNumber = -1;
        /// <summary>
        /// Delays event delivery after a disc change; a Forms timer raises Tick on the thread
        /// running the message loop.
        /// </summary>
        private System.Windows.Forms.Timer delayEventTimer;
        /// <summary>
        /// Direction of the most recent change; the tick reads it to choose which event to raise.
        /// </summary>
        private bool discInserted;
        /// <summary>
        /// Content flags accumulated by AnalyzeInfo during a scan and handed to DiskInserted
        /// subscribers.
        /// </summary>
        DiskContents actualContent = DiskContents.Unknown;

        #endregion

        #region c-tor

        /// <summary>
        /// Construtor
        /// </summary>
        public DiskInsertedController() : base()
        {
            // Created idle; the interval is chosen per change in OnDiscStateChanged.
            delayEventTimer = new System.Windows.Forms.Timer();
            delayEventTimer.Tick += new EventHandler(OnDelayEventTimerTick);
            
            monitor = new MonitorCDDisc();
            // Notifications can arrive as soon as the controller exists; Dispose removes this
            // handler again.
            monitor.DiscStateChanged += new EventHandlerDiscStateChanged(OnDiscStateChanged);
        }
        #endregion
        /// <summary>
        /// Evento disparado quando foi detectado que há um CD ou DVD inserido. 
        /// </summary>
        public event DiskInsertedEventHandler DiskInserted
        {
            add
            {
                lock (this)
                {
                    _diskInserted += value;
                }
            }
            remove
            {
                lock (this)
                {
                    _diskInserted -= value;
                }
            }
        }
        
        /// <summary>
        /// Evento disparado quando foi detectado que um CD ou DVD foi retirado. 
        /// </summary>
        public event EventHandler DiskEjected
        {
            add
            {
                lock (this)
                {
                    _diskEjected += value;
                }
            }
            remove
            {
                lock (this)
                {
                    _diskEjected -= value;
                }
            }
        }
        public override void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Essa função é a responsável por realmente dar o Dispose.
        /// </summary>
        /// <param name="userDisposing">True: Um dispose gerado pelo usuário. False: Um dispose disparado pelo finalizer</param>
        public void Dispose(bool userDisposing)
        {
            // Verifica se o objeto já foi disposed
            if (!this.disposed)
            {
                // Unsubscribes before disposing the monitor so no further changes reach this
                // object; the disposed flag turns later calls into no-ops.
                monitor.DiscStateChanged -= new LORRETOR.DSPC.Facade.EventHandlerDiscStateChanged(OnDiscStateChanged);
                monitor.Dispose(userDisposing);
                monitor = null;
                disposed = true;
            }
        }
        /// <summary>
        /// Monta a playlist do disco inserido conforme o tipo de conteúdo.
        /// </summary>
        public bool LoadPlaylist(DiskContents aContentType)
        {
            // Created once and kept across calls until ReleaseSubControllers clears it.
            if (mediaBrowserController == null)
            {
                mediaBrowserController = ControllerManager.GetInstance().CreateMediaBrowserController();
            }
            IFilterItem myFilter = null;
            // Only the single flags match a case; Unknown or a combined value such as Movie |
            // Music reaches default and returns false before any player or settings controller is
            // fetched.
            switch (aContentType)
            {
                case DiskContents.Audio:
                case DiskContents.Music:
                    // Each Create call adds one reference in ControllerManager, which shares one
                    // instance per type.
                    mediaPlayerController = ControllerManager.GetInstance().CreateMusicMovieController();
                    mediaSettingsController = ControllerManager.GetInstance().CreateMusicSettingsController();
                    mediaBrowserController.CurrentFolder = MusicController.GetSnapshotOfOnlyRemovableItems();
                    myFilter = FileExtensionFilter.GetMusicFilter();
                    break;
                case DiskContents.Video:
                case DiskContents.Movie:
                    mediaPlayerController = ControllerManager.GetInstance().CreateMoviePlayerController();
                    mediaSettingsController = ControllerManager.GetInstance().CreateMovieSettingsController();
                    mediaBrowserController.CurrentFolder = MovieController.GetSnapshotOfRemovableItems();
                    myFilter = FileExtensionFilter.GetMovieFilter();
                    break;
                case DiskContents.Photo:
                    mediaPlayerController = ControllerManager.GetInstance().CreatePhotoMusicController();
                    mediaSettingsController = ControllerManager.GetInstance().CreatePhotoSettingsController();
                    mediaBrowserController.CurrentFolder = PhotoController.GetSnapshotOfRemovableItems();
                    myFilter = FileExtensionFilter.GetPhotoFilter();
                    break;
                default:
                    return false;
            }
            // Shuffle is forced off only for Video; Movie, Audio, Music and Photo follow the
            // stored Shuffle setting.
            mediaPlayerController.Playlist.Shuffle = DiskContents.Video == aContentType ? false : mediaSettingsController.Shuffle;
            mediaPlayerController.Playlist.Repeat = mediaSettingsController.Repeat;

            // delete the current playlist
            try
            {
                mediaPlayerController.Playlist.Clear();
                // itFiles is only set by a content scan in QueryDisk, so such a disc is added as a
                // folder tree rooted at the drive letter and filtered to the chosen extensions;
                // any other type is added as one removable item built from the stored label and
                // serial number.
                if (RemovableItemType.itFiles == theDiscType)
                {
                    IFolder folder = new FileFolder(null, theDriveLetter, theDriveLetter, myFilter);

                    // The last argument is false only when the player is a
                    // PhotoMusicPlayerController.
                    mediaPlayerController.Playlist.Add(folder, PlayMode.PlayAllDeep, !(mediaPlayerController is PhotoMusicPlayerController));
                }
                else
                {
                    mediaPlayerController.Playlist.Add(new RemovableItem(null, theLabel, theDriveLetter, theDiscType, theSerialNumber));
                }
            }
            catch
            {
                // Errors are logged and swallowed; an empty result is caught by the count check
                // below.
                Logger.GetLogger().Error("Error when building the playlist.");
            }

            if (mediaPlayerController.Playlist.Count == 0)
            {
                return false;
            }
            // The player is left deactivated, its list refreshed from index 0 and flagged to start
            // by itself; true tells the caller a playlist was built.
            mediaPlayerController.Activated = false;
            mediaPlayerController.Playlist.RefreshList(0);
            mediaPlayerController.AutomaticallyStartPlaying = true;
            return true;
        }
        /// <summary>
        /// Releases by runtime type, which matches the key ControllerManager stored at creation;
        /// when a type's count reaches zero the manager drops and disposes the instance. Nulling
        /// each field keeps a second call from releasing again.
        /// </summary>
        public void ReleaseSubControllers()
        {
            // limpar os objetos para forçar release de arquivos e recursos alocados
            if (mediaPlayerController != null)
            {
                ControllerManager.GetInstance().ReleaseController(mediaPlayerController.GetType());
                mediaPlayerController = null;
            }
            if (mediaSettingsController != null)
            {
                ControllerManager.GetInstance().ReleaseController(mediaSettingsController.GetType());
                mediaSettingsController = null;
            }
            if (mediaBrowserController != null)
            {
                ControllerManager.GetInstance().ReleaseController(mediaBrowserController.GetType());
                mediaBrowserController = null;
            }
        }
        /// <summary>
        /// Verifica o disco inserido e determina o tipo de mídia que ele contém.
        /// </summary>
        private RemovableItemType QueryDisk()
        {
            // Reset first so the early return reports itNone.
            theDiscType = RemovableItemType.itNone;

            // When disc info cannot be obtained the method stops here, without scanning.
            if (!LORRETOR.Controller.Browser.LogicalDrive.WaitForDiskInfo(theDriveLetter, 5, out theSerialNumber, out theLabel))
            {
                return theDiscType;
            }
            theDiscType = MMediaItems.GetItemType(theDriveLetter);
            // Disc formats recognized by the drive query are returned without a folder scan.
            switch (theDiscType)
            {
                case RemovableItemType.itDVD:
                case RemovableItemType.itVCD:
                case RemovableItemType.itSVCD:
                case RemovableItemType.itAudioCD:
                    return theDiscType;
                default:
                    // Flags are cleared so the scan starts from nothing.
                    actualContent = DiskContents.Unknown;
                    try
                    {
                        AnalyzeInfo(new DirectoryInfo(theDriveLetter));
                    }
                    catch (Exception ex)
                    {
                        // A failure part way through keeps the flags found before it, so a partly
                        // readable disc can still count as itFiles.
                        Logger.GetLogger().Error("Error searching for media.", ex);
                    }
                    // Example: a scan that sets only Photo leaves actualContent at 16, non-zero,
                    // giving itFiles; a scan finding nothing leaves 0 and gives itNone.
                    theDiscType = actualContent == 0 ? RemovableItemType.itNone : RemovableItemType.itFiles;
                    return theDiscType;
            }
        }

        /// <summary>
        /// Depth-first scan that ORs flags into the shared actualContent field, so a kind found in
        /// one folder is not searched for again in later ones. Subfolders are listed only while
        /// movie, music or photo is still missing; once all three are found, each further call
        /// returns without listing subfolders.
        /// </summary>
        private void AnalyzeInfo(DirectoryInfo info)
        {
            bool hasMovie = (actualContent & DiskContents.Movie) == DiskContents.Movie;
            // search for movies
            if (!hasMovie)
            {
                hasMovie = SearchMedia(info, FileExtensionFilter.MovieExtensions);
                if (hasMovie)
                {
                    actualContent |= DiskContents.Movie;
                }
            }
            bool hasMusic = (actualContent & DiskContents.Music) == DiskContents.Music;
            // search for music
            if (!hasMusic)
            {
                hasMusic = SearchMedia(info, FileExtensionFilter.MusicExtensions);
                if (hasMusic)
                {
                    actualContent |= DiskContents.Music;
                }
            }
            bool hasPhoto = (actualContent & DiskContents.Photo) == DiskContents.Photo;
            //search for photos
            if (!hasPhoto)
            {
                hasPhoto = SearchMedia(info, FileExtensionFilter.PhotoExtensions);
                if (hasPhoto)
                {
                    actualContent |= DiskContents.Photo;
                }
            }
            if (!hasMovie || !hasMusic || !hasPhoto)
            {
                // search inside folders
                DirectoryInfo[] subfolders = info.GetDirectories();
                foreach (DirectoryInfo subInfo in subfolders)
                {
                    AnalyzeInfo(subInfo);
                }
            }
        }

        /// <summary>
        /// Looks only at files directly in this folder, one "*" + extension pattern at a time,
        /// stopping at the first extension that matches; an empty extension list yields false.
        /// </summary>
        private bool SearchMedia(DirectoryInfo info, string[] extensions)
        {
            bool result = false;
            foreach (string image in extensions)
            {
                FileInfo[] files = info.GetFiles("*" + image);
                result = files.Length > 0;
                if (result)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Evento que informa se um disco foi inserido, removido
        /// </summary>
        private void OnDiscStateChanged(object source, string aDrive, bool inserted)
        {
            // Stopping a pending timer drops the event for the previous change; e.g. an eject
            // followed within 100 ms by an insert yields only DiskInserted.
            if (delayEventTimer.Enabled)
            {
                delayEventTimer.Stop();
            }
            // Overwritten on every change, so a pending query uses the latest drive.
            theDriveLetter = aDrive;
            Logger.GetLogger().Info(String.Format("Disk {0} were {1}", 
                theDriveLetter, inserted ? "inserted" : "ejected"));

            discInserted = inserted;
            // With no subscribers the change is only logged and no timer runs.
            if (_diskInserted != null || _diskEjected != null)
            {
                // An insertion waits 5000 ms before the disc is queried; an ejection is reported
                // after 100 ms.
                delayEventTimer.Interval = inserted ? 5000 : 100;
                delayEventTimer.Start();
            }
        }
        /// <summary>
        /// Stops the timer so each change yields one tick. The insertion path queries the disc
        /// here, on the tick, before raising the event; subscribers are read at tick time, so if
        /// none remain for the recorded direction nothing is raised.
        /// </summary>
        private void OnDelayEventTimerTick(object sender, EventArgs e)
        {
            if (delayEventTimer.Enabled)
            {
                delayEventTimer.Stop();
            }
            if (discInserted && _diskInserted != null)
            {
                RemovableItemType diskItemType = QueryDisk();
                _diskInserted(this, new DiskInsertedEventArgs(diskItemType, actualContent));
            }
            else if (!discInserted && _diskEjected != null)
            {
                _diskEjected(this, EventArgs.Empty);
            }
        }
    }
}
