/*
 * Turns navigation requests into action strings raised through the DoAction event. OnSwitchToTv
 * and OnSwitchToRadio prepare a channel player and a channel browser controller for channel-list
 * actions, then forward the action. OnSwitchToMusic, OnSwitchToMovie and OnSwitchToPhoto pick a
 * folder from the matching static controller by action name, require a disc or a media server
 * registry entry where needed, and drop empty folders before loading the folder into a media
 * browser controller. Controllers created here are kept in fields until Dispose or a failed browse
 * returns them to ControllerManager.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.Win32;
using BraviVia.Translation;
using LORRETOR.Controller;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Movie;
using LORRETOR.Controller.Music;
using LORRETOR.Controller.Photo;
using LORRETOR.Controller.Radio;
using LORRETOR.Controller.Tv;
using LORRETOR.Logging;
using LORRETOR.Typedefs;
using LORRETOR.UI.Forms;


namespace LORRETOR.UI.Forms
{
	#region Events
	/// <summary>
	/// Receives the final action string built by OnSwitchTo, with the stored action appended when
	/// one applies.
	/// </summary>
	public delegate void ActionEventHandler(string anAction);
	#endregion

	#region Helper class
	public class TransitionHelper : IDisposable
	{
		#region Constants
		/// <summary>
		/// Only the presence of this value under MEDIA_SERVER_KEY is checked; its contents are
		/// never read.
		/// </summary>
		private static readonly string MEDIA_SERVER_INSTALLED_KEY = "UninstallProgram";
		/// <summary>
		/// Subkey path opened under Registry.LocalMachine by GetMediaServerKey.
		/// </summary>
		private static readonly string MEDIA_SERVER_KEY = @"Software\Elreno Systems\MediaServer";
		#endregion

		#region Members
		/// <summary>
		/// Backing delegate for DoAction; it is null while nothing is subscribed, and OnSwitchTo
		/// then raises nothing.
		/// </summary>
		private ActionEventHandler actionHandler = null;
		/// <summary>
		/// Updated on every OnSwitchTo call, even with no subscriber, and always holds the action
		/// without the stored suffix.
		/// </summary>
		private string lastReceivedAction;
		/// <summary>
		/// Optional suffix joined with an underscore: action "A" with stored action "B" is raised
		/// as "A_B". Only the one-argument OnSwitchTo and Back use it.
		/// </summary>
		private string storedAction;
		/// <summary>
		/// These three controllers come from ControllerManager and are kept so ReleaseControllers
		/// can hand them back by type.
		/// </summary>
		private BrowserController browserController;
		private ChannelBrowserController channelBrowserController;
		private ChannelPlayerController channelPlayerController;
		#endregion

		#region Events
		/// <summary>
		/// The accessors are Synchronized, so adding and removing handlers lock on this instance.
		/// </summary>
		public event ActionEventHandler DoAction
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { actionHandler += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { actionHandler -= value; }
		}
		#endregion

		#region Properties
		public string LastReceivedAction
		{
			get { return lastReceivedAction; }
		}

		public string StoredAction
		{
			get { return storedAction; }
			set { storedAction = value; }
		}
		#endregion

		#region Constructors
		public TransitionHelper()
		{
		}
		#endregion

		#region IDisposable
		/// <summary>
		/// Releases any controllers still held; the event subscribers are left in place.
		/// </summary>
		public void Dispose()
		{
			ReleaseControllers();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Goes through the one-argument OnSwitchTo, so a stored action is appended.
		/// </summary>
		public void Back()
		{
			OnSwitchTo(MappedAction.ACTION_BACK);
		}

		/// <summary>
		/// Only the two channel-list actions create controllers; any other action is forwarded
		/// unchanged, without the stored suffix.
		/// </summary>
		public void OnSwitchToTv(string anAction)
		{
			if (anAction == MappedAction.ACTION_GOTO_TVCHANNELS || anAction == MappedAction.ACTION_CHANNEL_LIST_TV)
			{
				// The channel folder is titled with the translated TV_CHANNELS text.
				SetupChannelPlayer(ControllerManager.GetInstance().CreateTvController(), new TvChannelFolder(LanguageManager.GetInstance().GetString("TV_CHANNELS")));
			}

			OnSwitchTo(anAction, false);
		}

		/// <summary>
		/// Same as OnSwitchToTv, but three actions, including ACTION_RECORD_RADIO, set up a radio
		/// controller.
		/// </summary>
		public void OnSwitchToRadio(string anAction)
		{
			if (anAction == MappedAction.ACTION_CHANNEL_LIST_RADIO || anAction == MappedAction.ACTION_GOTO_RADIOCHANNELS
				|| anAction == MappedAction.ACTION_RECORD_RADIO)
			{
				SetupChannelPlayer(ControllerManager.GetInstance().CreateRadioController(), new RadioChannelFolder(LanguageManager.GetInstance().GetString("RADIO_CHANNELS")));
			}

			OnSwitchTo(anAction, false);
		}

		/// <summary>
		/// Each branch accepts a long GOTO action and a short alias. Aliases such as ACTION_GENRE
		/// or ACTION_BROWSE are shared with the movie and photo methods, so the caller's choice of
		/// method decides which media they mean.
		/// </summary>
		public void OnSwitchToMusic(string anAction)
		{
			IFolder aFolder = null;
			if (anAction == MappedAction.ACTION_GOTO_MUSICNEW || anAction == MappedAction.ACTION_NEW_MUSIC)
			{
				aFolder = MusicController.GetNewSongs();
			}
			else if (anAction == MappedAction.ACTION_GOTO_MUSICPLAYLIST || anAction == MappedAction.ACTION_PLAYLIST)
			{
				aFolder = MusicController.GetAllMusicPlaylists();
			}
			else if (anAction == MappedAction.ACTION_GOTO_MUSICARTIST || anAction == MappedAction.ACTION_ARTIST)
			{
				aFolder = MusicController.GetAllMusicArtists();
			}
			else if (anAction == MappedAction.ACTION_GOTO_MUSICALBUM || anAction == MappedAction.ACTION_ALBUM)
			{
				aFolder = MusicController.GetAllMusicAlbums();
			}
			else if (anAction == MappedAction.ACTION_GOTO_MUSICSONG || anAction == MappedAction.ACTION_SONG)
			{
				aFolder = MusicController.GetAllSongs();
			}
			else if (anAction == MappedAction.ACTION_GOTO_MUSICGENRE || anAction == MappedAction.ACTION_GENRE)
			{
				aFolder = MusicController.GetAllMusicGenres();
			}
			else if (anAction == MappedAction.ACTION_GOTO_MUSICBROWSE || anAction == MappedAction.ACTION_BROWSE)
			{
				aFolder = MusicController.GetMyMusic();
			}
			else if (anAction == MappedAction.ACTION_GOTO_MUSICCDDVD || anAction == MappedAction.ACTION_CDDVD)
			{
                // CdDvdInserted has already shown the warning, so this only stops.
                if (!CdDvdInserted())
				{
					return;
				}

                // Music uses GetSnapshotOfOnlyRemovableItems; movies and photos call
                // GetSnapshotOfRemovableItems.
                aFolder = MusicController.GetSnapshotOfOnlyRemovableItems();
			}

			// An action that matches no branch ends here, and no event is raised.
			if (aFolder == null)
			{
				return;
			}

			// Only database-backed folders need the media server; when its registry value is
			// missing, the user sees a message and nothing is raised.
			if (aFolder is DbFolder)
			{
				if (!IsMediaServerInstalled())
				{
					ShowMediaServerNotInstalledMessage();
					return;
				}
			}

			// An empty folder is dropped silently, with no message and no action.
			if (aFolder.Subitems.Count == 0)
			{
				return;
			}

			OnSwitchToMedia(anAction, aFolder);
		}

		/// <summary>
		/// Same flow as OnSwitchToMusic, with folders taken from MovieController.
		/// </summary>
		public void OnSwitchToMovie(string anAction)
		{
			IFolder aFolder = null;
			if (anAction == MappedAction.ACTION_GOTO_MOVIESNEW || anAction == MappedAction.ACTION_NEW_MOVIES)
			{
				aFolder = MovieController.GetNewMovies();
			}
			else if (anAction == MappedAction.ACTION_GOTO_MOVIESGENRE || anAction == MappedAction.ACTION_GENRE)
			{
				aFolder = MovieController.GetAllMovieGenres();
			}
			else if (anAction == MappedAction.ACTION_GOTO_MOVIESPLAYLIST || anAction == MappedAction.ACTION_PLAYLIST)
			{
				aFolder = MovieController.GetAllMoviePlaylists();
			}
			else if (anAction == MappedAction.ACTION_GOTO_MOVIESALL || anAction == MappedAction.ACTION_ALL_MOVIES)
			{
				aFolder = MovieController.GetAllMovies();
			}
			else if (anAction == MappedAction.ACTION_GOTO_MOVIESBROWSE || anAction == MappedAction.ACTION_BROWSE)
			{
				aFolder = MovieController.GetMyMovies();
			}
			else if (anAction == MappedAction.ACTION_GOTO_MOVIESCDDVD || anAction == MappedAction.ACTION_CDDVD)
			{
                if (!CdDvdInserted())
				{
					return;
				}
                aFolder = MovieController.GetSnapshotOfRemovableItems();
			}

			if (aFolder == null)
			{
				return;
			}

			if (aFolder is DbFolder)
			{
				if (!IsMediaServerInstalled())
				{
					ShowMediaServerNotInstalledMessage();
					return;
				}
			}

			if (aFolder.Subitems.Count == 0)
			{
				return;
			}

			OnSwitchToMedia(anAction, aFolder);
		}

		/// <summary>
		/// Same flow as OnSwitchToMusic, with folders taken from PhotoController.
		/// </summary>
		public void OnSwitchToPhoto(string anAction)
		{
			IFolder aFolder = null;
			if (anAction == MappedAction.ACTION_GOTO_PHOTONEW || anAction == MappedAction.ACTION_NEW_PHOTOS)
			{
				aFolder = PhotoController.GetNewPhotos();
			}
			else if (anAction == MappedAction.ACTION_GOTO_PHOTOSLIDES || anAction == MappedAction.ACTION_SLIDESHOWS)
			{
				aFolder = PhotoController.GetAllPhotoPlaylists();
			}
			else if (anAction == MappedAction.ACTION_GOTO_PHOTOALBUM || anAction == MappedAction.ACTION_PHOTO_ALBUMS)
			{
				aFolder = PhotoController.GetAllPhotoAlbums();
			}
			else if (anAction == MappedAction.ACTION_GOTO_PHOTOBYDATE || anAction == MappedAction.ACTION_PHOTO_BY_DATE)
			{
				aFolder = PhotoController.GetPhotosByDate();
			}
			else if (anAction == MappedAction.ACTION_GOTO_PHOTOBYNAME || anAction == MappedAction.ACTION_PHOTO_BY_NAME)
			{
				aFolder = PhotoController.GetAllPhotos();
			}
			else if (anAction == MappedAction.ACTION_GOTO_PHOTOBROWSE || anAction == MappedAction.ACTION_BROWSE)
			{
				aFolder = PhotoController.GetMyPhotos();
			}
			else if (anAction == MappedAction.ACTION_GOTO_PHOTOCDDVD || anAction == MappedAction.ACTION_CDDVD)
			{
                if (!CdDvdInserted())
				{
					return;
				}
                aFolder = PhotoController.GetSnapshotOfRemovableItems();
			}

			if (aFolder == null)
			{
				return;
			}

			if (aFolder is DbFolder)
			{
				if (!IsMediaServerInstalled())
				{
					ShowMediaServerNotInstalledMessage();
					return;
				}
			}

			if (aFolder.Subitems.Count == 0)
			{
				return;
			}

			OnSwitchToMedia(anAction, aFolder);
		}

		/// <summary>
		/// Creates a fresh media browser controller and gives it the folder before the action is
		/// raised. The assignment is bracketed by setting StopCurrentFolderChangedNotification true
		/// and then false. Any exception, including one thrown by a DoAction handler inside
		/// OnSwitchTo, is logged and releases every held controller, channel ones included.
		/// </summary>
		private void OnSwitchToMedia(string anAction, IFolder aFolder)
		{
			try
			{
				browserController = ControllerManager.GetInstance().CreateMediaBrowserController();
				browserController.StopCurrentFolderChangedNotification = true;
				browserController.CurrentFolder = aFolder;
				browserController.StopCurrentFolderChangedNotification = false;
				OnSwitchTo(anAction, false);
			}
			catch (Exception ex)
			{
				Logger.GetLogger().Error("Failed to browse.", ex);
				ReleaseControllers();
			}
		}

		public void OnSwitchTo(string anAction)
		{
			OnSwitchTo(anAction, true);
		}

		/// <summary>
		/// With useStoredAction false, or no stored action, subscribers receive anAction exactly as
		/// passed.
		/// </summary>
		public void OnSwitchTo(string anAction, bool useStoredAction)
		{
			lastReceivedAction = anAction;
			if (actionHandler != null)
			{
				StringBuilder aBuff = new StringBuilder(anAction);
				if (useStoredAction && storedAction != null)
				{
					aBuff.Append('_');
					aBuff.Append(storedAction);
				}

				actionHandler.Invoke(aBuff.ToString());
			}
		}

		/// <summary>
		/// Each non-null controller is released by its runtime type and its field cleared, so a
		/// second call does nothing.
		/// </summary>
		private void ReleaseControllers()
		{
			if (browserController != null)
			{
                ControllerManager.GetInstance().ReleaseController(browserController.GetType());
				browserController = null;
			}

			if (channelPlayerController != null)
			{
                ControllerManager.GetInstance().ReleaseController(channelPlayerController.GetType());
				channelPlayerController = null;
			}

			if (channelBrowserController != null)
			{
                ControllerManager.GetInstance().ReleaseController(channelBrowserController.GetType());
				channelBrowserController = null;
			}
		}

		/// <summary>
		/// The player controller must be stored first, because PreSelectItem reads its
		/// CurrentChannelItem and ActiveChannelList to choose the item to preselect.
		/// </summary>
		private void SetupChannelPlayer(ChannelPlayerController aChannelPlayerController, IFolder aFolder)
		{
			channelPlayerController = aChannelPlayerController;

			channelBrowserController = ControllerManager.GetInstance().CreateChannelBrowserController();
			channelBrowserController.CurrentFolder = aFolder;
			channelBrowserController.PreSelectItem(channelPlayerController.CurrentChannelItem, ChannelPlayerController.TranslateDeviceName(channelPlayerController.ActiveChannelList));
		}
        
        /// <summary>
        /// When no disc is found, shows a warning dialog owned by the main form's container and
        /// returns false.
        /// </summary>
        private bool CdDvdInserted()
        {
            if (!LogicalDrive.IsCdInserted())
            {
                SkinedMessageBox.ShowOkDialog(PmcForm.MainForm.GetContainer(), LanguageManager.GetInstance().GetString("WARN_CD_NOT_AVAILABLE"), MessageBoxIconType.Warning);
                return false;
            }
            return true;
        }

        private void ShowMediaServerNotInstalledMessage()
        {
            String aText = LanguageManager.GetInstance().GetString("MSG_INSTALL_MEDIA_SERVER");
            SkinedMessageBox.ShowOkDialog(PmcForm.MainForm.GetContainer(), aText, MessageBoxIconType.Exclamation);
        }

        /// <summary>
        /// The media server counts as installed when the registry value exists, whatever its
        /// contents.
        /// </summary>
        private bool IsMediaServerInstalled()
        {
			String aUnistallProgram = GetMediaServerKey(MEDIA_SERVER_INSTALLED_KEY);
            return (aUnistallProgram != null);
        }

        private string GetMediaServerKey(string aKeyName)
        {
			return GetValue(Registry.LocalMachine, MEDIA_SERVER_KEY, aKeyName, null);
        }

        /// <summary>
        /// A missing subkey returns defValue, but a missing value inside an existing subkey returns
        /// null regardless of defValue. The key is closed before the value is converted with
        /// ToString.
        /// </summary>
        private string GetValue(RegistryKey rootKey, string keyName, string valueName, string defValue)
        {
            RegistryKey aRegistryKey = rootKey.OpenSubKey(keyName);
            if (aRegistryKey != null)
            {
                object openedValue = aRegistryKey.GetValue(valueName);
                aRegistryKey.Close();
                if (openedValue == null)
                {
                    return null;
                }
                return openedValue.ToString();
            }
            else
            {
                return defValue;
            }
        }
		#endregion
	}
	#endregion
}
