using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using BraviVia.Translation;
using LORRETOR.Controller;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Media;
using LORRETOR.Typedefs;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Singleton behind the "open" entries (files, folder, disc, recorded shows): the user picks the
	/// media, it is put in the playlist of the matching player and SwitchTo is raised with the
	/// mapped action of that player's page.
	/// </summary>
	public class BrowseMediaHandler
	{
		private MappedActionEventHandler switchToHandlers;

		public event MappedActionEventHandler SwitchTo
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				switchToHandlers += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				switchToHandlers -= value;
			}
		}

		public static BrowseMediaHandler GetInstance()
		{
			if (theInstance == null)
			{
				theInstance = new BrowseMediaHandler();
			}
			return theInstance;
		}

		public void BrowseForFiles()
		{
			Browse(new FileOpenDialog(SupportedMediaForBrowse.ALL, SupportedMediaForBrowse.ALL));
		}

		public void BrowseForFolder()
		{
			Browse(new FolderOpenDialog(SupportedMediaForBrowse.ALL));
		}

		public void BrowseForRecordedShows()
		{
			Browse(new FileOpenDialog(SupportedMediaForBrowse.RECORDED, SupportedMediaForBrowse.RECORDED));
		}

		/// <summary>
		/// The disc in the drive is played as one item: an audio CD by the music player, any other
		/// disc by the movie player.
		/// </summary>
		public void BrowseForDisk(string aDriveLetter, int aSerialNumber)
		{
			RemovableItemType type = MMediaItems.GetItemType(aDriveLetter);
			SupportedMediaForBrowse media = (type == RemovableItemType.itAudioCD) ? SupportedMediaForBrowse.MUSIC : SupportedMediaForBrowse.MOVIES;
			Play(new RemovableItem(null, aDriveLetter, aDriveLetter, type, aSerialNumber), media);
		}

		/// <summary>
		/// The open entries, to be merged into a context menu; the disc entry lists the CD/DVD drives.
		/// </summary>
		public ContextMenu GetMenu()
		{
			if (menu.MenuItems.Count == 0)
			{
				PopulateMenu();
			}
			return menu;
		}

		/// <summary>
		/// On popup, a drive entry is enabled only while a medium is mounted in it.
		/// </summary>
		public void ParsePopup(Menu.MenuItemCollection someItems)
		{
			string diskText = LanguageManager.GetInstance().GetString(BrowseTypes.BROWSE_FOR_DISK.ToString());
			foreach (MenuItem item in someItems)
			{
				if (item.Text == diskText)
				{
					foreach (MenuItem driveItem in item.MenuItems)
					{
						driveItem.Enabled = Directory.Exists(driveItem.Text);
					}
				}
			}
		}

		/// <summary>
		/// Builds the entries again (language or drives changed).
		/// </summary>
		public void RePopulateContextMenu()
		{
			menu.MenuItems.Clear();
			PopulateMenu();
		}

		private BrowseMediaHandler()
		{
		}

		private void PopulateMenu()
		{
			LanguageManager l = LanguageManager.GetInstance();
			menu.MenuItems.Add(l.GetString(BrowseTypes.BROWSE_FOR_FILES.ToString()), new EventHandler(OnFiles));
			menu.MenuItems.Add(l.GetString(BrowseTypes.BROWSE_FOR_FOLDER.ToString()), new EventHandler(OnFolder));
			MenuItem diskItem = null;
			foreach (LogicalDrive drive in LogicalDrive.GetAllLogicalDrives())
			{
				if (drive.IsCdrom)
				{
					if (diskItem == null)
					{
						diskItem = menu.MenuItems.Add(l.GetString(BrowseTypes.BROWSE_FOR_DISK.ToString()));
					}
					diskItem.MenuItems.Add(drive.RootPath, new EventHandler(OnDisk));
				}
			}
			menu.MenuItems.Add(l.GetString(BrowseTypes.BROWSE_FOR_RECORDED_SHOWS.ToString()), new EventHandler(OnRecordedShows));
		}

		private void OnFiles(object sender, EventArgs e)
		{
			BrowseForFiles();
		}

		private void OnFolder(object sender, EventArgs e)
		{
			BrowseForFolder();
		}

		private void OnRecordedShows(object sender, EventArgs e)
		{
			BrowseForRecordedShows();
		}

		private void OnDisk(object sender, EventArgs e)
		{
			string rootPath = ((MenuItem)sender).Text;
			foreach (LogicalDrive drive in LogicalDrive.GetAllLogicalDrives())
			{
				if (drive.RootPath.Equals(rootPath) && Directory.Exists(rootPath))
				{
					BrowseForDisk(rootPath, drive.SerialNumber);
					break;
				}
			}
		}

		private void Browse(ItemOpenDialogBase aDialog)
		{
			if (aDialog.ShowDialog(PmcForm.MainForm.GetContainer().FindForm()) != DialogResult.OK)
			{
				return;
			}
			IFolder folder = aDialog.SelectedFolder;
			SupportedMediaForBrowse media = aDialog.SelectedMedia;
			if (media == SupportedMediaForBrowse.ALL)
			{
				media = ItemOpenDialogBase.FindSupportedMedia(folder);
			}
			Play(folder, media);
		}

		/// <summary>
		/// The item goes into a fresh playlist of the player of its media kind, then the page of
		/// that player is asked for (the autoplay page in 10ft mode, as AutoPlayHandler does).
		/// </summary>
		private void Play(IItem anItem, SupportedMediaForBrowse aMedia)
		{
			MediaPlayerController player;
			bool tenFt = (PmcForm.MainForm.Mode == FormMode.TenFt);
			string action;
			switch (aMedia)
			{
				case SupportedMediaForBrowse.MUSIC:
					player = ControllerManager.GetInstance().CreateMusicMovieController();
					action = tenFt ? MappedAction.ACTION_AUTOPLAY_MUSIC_10FT : MappedAction.ACTION_MUSIC_2FT;
					break;
				case SupportedMediaForBrowse.PHOTOS:
					player = ControllerManager.GetInstance().CreatePhotoMusicController();
					action = tenFt ? MappedAction.ACTION_AUTOPLAY_PHOTO_10FT : MappedAction.ACTION_PHOTO_2FT;
					break;
				case SupportedMediaForBrowse.MOVIES:
				case SupportedMediaForBrowse.RECORDED:
					player = ControllerManager.GetInstance().CreateMoviePlayerController();
					action = tenFt ? MappedAction.ACTION_AUTOPLAY_MOVIE_10FT : MappedAction.ACTION_MOVIE_2FT;
					break;
				default:
					return;
			}
			player.Playlist.Clear();
			if (anItem is IFolder)
			{
				player.Playlist.Add((IFolder)anItem, PlayMode.PlayAllDeep, true);
			}
			else
			{
				player.Playlist.Add(anItem);
			}
			player.Playlist.RefreshList(0); // from the first item, as the disc controller starts a disc

			if (switchToHandlers != null)
			{
				switchToHandlers.Invoke(this, new MappedActionEventArgs(action));
			}
		}

		private ContextMenu menu = new ContextMenu();
		private static BrowseMediaHandler theInstance = null;
	}
}
