/*
 * Two music screens are defined here. Music10ftUI registers menu actions, and each action passes a
 * music folder from MusicController to the inherited BrowseFolder. MusicPlayer10ftUI supplies the
 * music skin name, controllers, picon type and filter, and adds album, artist and info labels to
 * the panel. Every selection change clears the labels and refills them from a DbItem, from cached
 * CD track info, or from the tags parsed out of a file. A folder change sets a flag so that the CD
 * album and artist are read again on the next CD track selection; entering the parent link or
 * pressing stop inside an AudioCDRootFolder leaves the CD first.
 */
namespace LORRETOR.UI.Forms
{
	using System;
	using System.Drawing;
	using Elreno.Spezi.Controls;
	using Elreno.Spezi.Controls.Text;
	using Elreno.Spezi.Controls.ListBox;
	using LORRETOR.Controller.Browser.MediaInfo.MediaTagInfo;
	using LORRETOR.Controller.Media;
	using LORRETOR.Controller.Browser;
	using LORRETOR.Typedefs;
	using LORRETOR.Controller.Music;
	using LORRETOR.Controller.Settings;
	using LORRETOR.Controller;
	using BraviVia.QUASL;
	using LORRETOR.AudioCD.CBE;
	using LORRETOR.Controller.Base;
	using System.IO;
	using BraviVia.Translation;

	#region PmcMusicList
	public class Music10ftUI : Media10ftUI
	{
		public Music10ftUI()
		{
			InitializeComponent();
			// Actions are registered with numeric strings "1" to "8". Every handler below except
			// the CD one only forwards the sender and one MusicController folder to BrowseFolder.
			AddAction(MappedAction.ACTION_NEW_MUSIC, "NEW_MUSIC", "1", 
				new EventHandler(OnClickNewMusic));
			AddAction(MappedAction.ACTION_GENRE, "GENRE", "2", 
				new EventHandler(OnClickGenre));
			AddAction(MappedAction.ACTION_ARTIST, "ARTIST", "3", 
				new EventHandler(OnClickArtist));
			AddAction(MappedAction.ACTION_ALBUM, "ALBUM", "4", 
				new EventHandler(OnClickAlbum));
			AddAction(MappedAction.ACTION_SONG, "SONG", "5", 
				new EventHandler(OnClickSong));			
			AddAction(MappedAction.ACTION_PLAYLIST, "PLAYLISTS", "6", 
				new EventHandler(OnClickPlaylists));			
			
			// Standard Browse action (needed to pass on Settings button in remote control)
			AddAction(MappedAction.ACTION_BROWSE, "BROWSE", "7", 
				new EventHandler(OnClickBrowse));
			AddAction(MappedAction.ACTION_CDDVD, "CD_DVD", "8", 
				new EventHandler(OnClickCdDvd));
		}

		private void OnClickBrowse(object sender, System.EventArgs e)
		{
			BrowseFolder(sender, MusicController.GetMyMusic());
		}
		private void OnClickNewMusic(object sender, System.EventArgs e)
		{
			BrowseFolder(sender, MusicController.GetNewSongs());
		}
		private void OnClickPlaylists(object sender, System.EventArgs e)
		{
			BrowseFolder(sender, MusicController.GetAllMusicPlaylists());
		}
		private void OnClickGenre(object sender, System.EventArgs e)
		{
			BrowseFolder(sender, MusicController.GetAllMusicGenres());
		}
		private void OnClickArtist(object sender, System.EventArgs e)
		{
			BrowseFolder(sender, MusicController.GetAllMusicArtists());
		}
		private void OnClickAlbum(object sender, System.EventArgs e)
		{
			BrowseFolder(sender, MusicController.GetAllMusicAlbums());
		}
		private void OnClickSong(object sender, System.EventArgs e)
		{
			BrowseFolder(sender, MusicController.GetAllSongs());
		}
		private void OnClickCdDvd(object sender, System.EventArgs e)
		{
			// The disc check runs before any removable snapshot is taken; without a disc a
			// localized warning is shown and nothing is browsed.
			if (!LogicalDrive.IsCdInserted())
			{
				SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("WARN_CD_NOT_AVAILABLE"), MessageBoxIconType.Warning);
				return;
			}
			BrowseFolder(sender, MusicController.GetSnapshotOfOnlyRemovableItems());
		}

		#region Designer generated code
		private void InitializeComponent()
		{
		}
		#endregion
	}
	#endregion PmcMusicList

	#region MusicPlayer10ftForm

	public class MusicPlayer10ftUI : MediaPlayer10ftUI
	{
		/// <summary>
		/// Returned by GetSkinName to pick the skin for this player.
		/// </summary>
		private readonly string SKIN_NAME = "MusicBrowser10ftUI";
        
		GalrozaTextControl albumLabel;
		GalrozaTextControl artistLabel;
		GalrozaTextControl infoLabel;


		/// <summary>
		/// Set by CurrentFolderChanged and cleared only after a CD read that does not throw; while
		/// it is false, UpdateAudioCDInfo reuses the cached album and artist names below.
		/// </summary>
		bool mustReadCDInfo = false;
		string audioCDAlbumName;
		string audioCDArtistName;


		#region MusicPlayer10ftForm
		public MusicPlayer10ftUI() : base()
		{
			// The base constructor has already run here, so the panel returned by GetPanel must
			// exist before the labels are added to it.
			InitializeComponent();
		}
		#endregion MusicPlayer10ftForm

		protected override string GetSkinName()
		{
			return SKIN_NAME;
		}
		protected override MediaPlayerPaletteController CreateMediaPlayerPaletteController(MediaPlayerController aMediaPlayerController)
		{
			return new MusicPlayerPaletteController(aMediaPlayerController);
		}
		protected override MediaSettingsController CreateMediaSettingsController()
		{
			return ControllerManager.GetInstance().CreateMusicSettingsController();
		}
		protected override MediaPlayerController CreateMediaPlayerController()
		{
			return ControllerManager.GetInstance().CreateMusicMovieController();
		}
		protected override PiconType GetPiconType()
		{
			return PiconType.Music;
		}

		protected override void EnterPressed()
		{
			// Computed before base.EnterPressed runs, so it reflects the folder the user is
			// leaving; choosing the parent link inside a CD folder stops playback before the base
			// navigates.
			bool cdIsPlaying = browserController.CurrentFolder is AudioCDRootFolder;

			if (browserController.SelectedItem is LinkToParentFolder)
			{
				// stop playback if CD is being played back
				if (cdIsPlaying)
				{
					TheMediaPlayerController.Playback.StopPlaying();
				}
			}
			base.EnterPressed ();
		}

		protected override bool PlayMedia(bool playActionChoosed)
		{
			// The base result is ignored; this method returns true whenever none of the steps
			// below throws.
			base.PlayMedia (playActionChoosed);
			try
			{
				// For a CD track the playlist index is the browser index minus one, e.g. selected
				// index 3 plays playlist item 2; the SelectedIndex = 1 set when a CD root is
				// entered below maps to playlist item 0.
				if (browserController.SelectedItem is IAudioTrackItem)
				{
					// when audio Cd is being played on high priority
					TheMediaPlayerController.Playlist.CurrentIndex = browserController.SelectedIndex - 1;
				}
				else
				{
					// When video dvd is being played with highest priority we
					// don't want to do this stuff
					TheMediaBrowserController.FillPlaylist (TheMediaPlayerController.Playlist);
					IRemovableItem removableItem = browserController.SelectedItem as IRemovableItem;
					// Only a removable item of type AudioCDRoot opens a new AudioCDRootFolder,
					// built from the item's display name and path with the audio CD extension
					// filter.
					bool isRemovable = removableItem != null && removableItem.ItemType == RemovableItemType.AudioCDRoot;
					if (isRemovable)
					{
						browserController.CurrentFolder = new AudioCDRootFolder(
							browserController.CurrentFolder,
							browserController.SelectedItem.DisplayName,
							browserController.SelectedItem.FullPath,  
							FileExtensionFilter.GetAudioCdExtensions());

						// this select operation has effect only for audio CD. 
						// for music DVD of MyMusicLibs whose root folder
						// cannot contain playable items, it will have no
						// effect; currItemPos will remain 0.
						TheMediaBrowserController.SelectedIndex = 1;
					}
					else if (TheMediaBrowserController.SelectedItem.IsPlayable ||
						TheMediaBrowserController.SelectedItem is LinkToParentFolder )
					{
						// For a playable item or the parent link, the browser selection is moved
						// onto the playlist's current item when they differ, so the highlight
						// follows what is actually playing.
						if (!TheMediaBrowserController.SelectedItem.Equals(TheMediaPlayerController.Playlist.CurrentItem))
						{
							TheMediaBrowserController.SelectedItem = TheMediaPlayerController.Playlist.CurrentItem;
						}
					}
				}
				return true;
			}
			catch (EmptyPlaylistException)
			{
				// An empty playlist shows a localized message, while any other exception is only
				// logged; both paths return false.
				SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("MSG_NO_MUSIC_TO_BE_PLAYED_FOUND"), MessageBoxIconType.Exclamation);
			}
			catch (Exception ex)
			{
				PTrace.DERR("Error while starting music playing. Exception=" + ex);
			}
			return false;
		}

		protected override IFilterItem GetFilterType ()
		{
			return FileExtensionFilter.GetMusicFilter();
		}

		protected override void CurrentItemChanged ()
		{
			base.CurrentItemChanged ();
			FillSelectedItemInformation();
		}

		protected override void CurrentFolderChanged ()
		{
			base.CurrentFolderChanged ();
			// Any folder change invalidates the cached CD album and artist.
			mustReadCDInfo = true;
		}

		protected override string FailedToPlayItemString { get { return "ERR_FAILED_TO_PLAY_MUSIC"; } }
		
		protected override bool IsItemSelectable { get { return true; } }

		protected override void StopPressed()
		{
			// Stop inside a CD folder first moves the browser up one level, then runs the base
			// stop handling.
			bool cdIsPlaying = browserController.CurrentFolder is AudioCDRootFolder;
			if (cdIsPlaying)
			{
				browserController.MoveUpLevel();
			}
			base.StopPressed ();
		}

		void FillSelectedItemInformation()
		{
			// Labels are cleared first, so an item of no known type or a failed tag read leaves
			// them empty rather than stale. The checks run in order DbItem, audio track, file, and
			// the first match wins.
			SetInfoLabels("", "", "");
			if(browserController.SelectedItem is DbItem)
			{
				DbItem dbItem = (DbItem)browserController.SelectedItem;
				SetInfoLabels(dbItem.Album, dbItem.Artist, dbItem.Information);
				return;
			}

			// if CD
			if(browserController.SelectedItem is IAudioTrackItem)
			{
				// A CD track shows the cached album and artist names with empty info.
				UpdateAudioCDInfo();
				SetInfoLabels(audioCDAlbumName, audioCDArtistName, "");
				return;
			}

			// if music file
			if (browserController.SelectedItem is FileItem)
			{
				try
				{
					// Tags are parsed from the file on every selection change; a parse error is
					// logged and the labels stay blank.
					AudioTagParser parser = new AudioTagParser();
					AudioTag tag = parser.ParseFile(browserController.SelectedItem.FullPath);
					SetInfoLabels(tag.album, tag.artist, tag.information);
				}
				catch (Exception ex)
				{
					PTrace.DERR("Error reading ID3 tag: " + ex.Message);
				}
			}
		}

		void SetInfoLabels(string album, string artist, string information)
		{
			albumLabel.Text = album;
			artistLabel.Text = artist;
			infoLabel.Text = information;			
		}

		void UpdateAudioCDInfo() // several files on audio Cd
		{
			if (!mustReadCDInfo)
			{
				return;			// CD info is still correct
			}
			audioCDAlbumName = "";
			audioCDArtistName = "";
			try
			{
				AudioCd audioCd = new AudioCd();
				// Track info is read for the drive root of the selected track's path, e.g.
				// "D:\Track01.cda" gives "D:\", and only the first track's album and artist are
				// used.
				AudioTrackInfo[] infos = audioCd.GetInfo(Directory.GetDirectoryRoot(browserController.SelectedItem.FullPath));
				if (infos != null && infos.Length > 0) // check for access denied
				{
					audioCDAlbumName = infos[0].Album;
					audioCDArtistName = infos[0].Artist;
				}
				// Reached even when no info came back, so an empty result is not retried until the
				// next folder change; an exception skips this line and keeps the flag set, so the
				// next CD selection tries again.
				mustReadCDInfo = false;
			}
			catch (Exception ex)
			{
				PTrace.DERR("Error reading ID3 tag: " + ex.Message);
			}
		}

		#region Designer generated code
		/// <summary>
		/// Creates the three labels and adds them to the panel from GetPanel between SuspendLayout
		/// and ResumeLayout; infoLabel starts hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.albumLabel = new GalrozaTextControl();
			this.albumLabel.ControlID = "40";
			this.albumLabel.AntiAlias = GalrozaTextAntiAlias.Video;
			this.albumLabel.BackColor = System.Drawing.Color.Transparent;
			this.albumLabel.DoubleBuffer = true;
			this.albumLabel.Font = new 
				System.Drawing.Font("Arial", 9.75F, 
				System.Drawing.FontStyle.Bold, 
				System.Drawing.GraphicsUnit.Point, 
				((System.Byte)(0)));
			this.albumLabel.ForeColor = System.Drawing.Color.White;
			this.albumLabel.HorizontalAlign = StringAlignment.Near;
			this.albumLabel.Location = new System.Drawing.Point(24, 32);
			this.albumLabel.MinWidthShrink = 0.7;
			this.albumLabel.Name = "albumLabel";
			this.albumLabel.Size = new System.Drawing.Size(472, 40);
			this.albumLabel.StretchMode = GalrozaTextStretchModes.ShrinkToFit;
			this.albumLabel.TabIndex = 30;
			this.albumLabel.Text = "<album>";
			this.albumLabel.TextTransparency = 0.3;
			this.albumLabel.Trimming = StringTrimming.EllipsisPath;
			this.albumLabel.VerticalAlign = StringAlignment.Center;
			this.artistLabel = new GalrozaTextControl();
			this.artistLabel.ControlID = "41";
			this.artistLabel.AntiAlias = GalrozaTextAntiAlias.Video;
			this.artistLabel.BackColor = System.Drawing.Color.Transparent;
			this.artistLabel.DoubleBuffer = true;
			this.artistLabel.Font = new 
				System.Drawing.Font("Arial", 9.75F, 
				System.Drawing.FontStyle.Bold, 
				System.Drawing.GraphicsUnit.Point, 
				((System.Byte)(0)));
			this.artistLabel.ForeColor = System.Drawing.Color.White;
			this.artistLabel.HorizontalAlign = StringAlignment.Near;
			this.artistLabel.Location = new System.Drawing.Point(24, 32);
			this.artistLabel.MinWidthShrink = 0.7;
			this.artistLabel.Name = "artistLabel";
			this.artistLabel.Size = new System.Drawing.Size(472, 40);
			this.artistLabel.StretchMode = GalrozaTextStretchModes.ShrinkToFit;
			this.artistLabel.TabIndex = 31;
			this.artistLabel.Text = "<artist>";
			this.artistLabel.TextTransparency = 0.3;
			this.artistLabel.Trimming = StringTrimming.EllipsisPath;
			this.artistLabel.VerticalAlign = StringAlignment.Center;
			this.infoLabel = new GalrozaTextControl();
			this.infoLabel.ControlID = "42";
			this.infoLabel.AntiAlias = GalrozaTextAntiAlias.Video;
			this.infoLabel.BackColor = System.Drawing.Color.Transparent;
			this.infoLabel.DoubleBuffer = true;
			this.infoLabel.Font = new 
				System.Drawing.Font("Arial", 9.75F, 
				System.Drawing.FontStyle.Bold, 
				System.Drawing.GraphicsUnit.Point, 
				((System.Byte)(0)));
			this.infoLabel.ForeColor = System.Drawing.Color.White;
			this.infoLabel.HorizontalAlign = StringAlignment.Center;
			this.infoLabel.Location = new System.Drawing.Point(24, 32);
			this.infoLabel.MinWidthShrink = 0.7;
			this.infoLabel.Name = "infoLabel";
			this.infoLabel.Size = new System.Drawing.Size(472, 40);
			this.infoLabel.StretchMode = GalrozaTextStretchModes.ShrinkToFit;
			this.infoLabel.TabIndex = 32;
			this.infoLabel.Text = "<info>";
			this.infoLabel.TextTransparency = 0.3;
			this.infoLabel.Trimming = StringTrimming.EllipsisPath;
			this.infoLabel.VerticalAlign = StringAlignment.Center;
			this.infoLabel.Visible = false;

			this.GetPanel().SuspendLayout();

			this.GetPanel().Controls.Add(this.albumLabel);
			this.GetPanel().Controls.Add(this.artistLabel);
			this.GetPanel().Controls.Add(this.infoLabel);

			this.GetPanel().ResumeLayout();
		}
		#endregion

	}
	#endregion
}
