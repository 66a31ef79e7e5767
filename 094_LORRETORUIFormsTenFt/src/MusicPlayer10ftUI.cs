/*
 * Music variant of the 10-foot media player screen. It gives the base class the music skin, picon
 * type, file filter and music controllers, and adds audio CD handling plus three metadata labels.
 * Selecting a removable audio CD turns it into an AudioCDRootFolder whose tracks are then played.
 * Leaving that folder through the parent link stops playback, and Stop moves up out of it before
 * the base stop runs. Each selection change refreshes album, artist and info text from the
 * database item, the disc or the file's tags. Disc info is read at most once per folder change,
 * gated by the mustReadCDInfo flag.
 */
using System;
using System.Drawing;
using System.IO;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Browser.MediaInfo.MediaTagInfo;
using LORRETOR.Controller;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Media;
using Elreno.Spezi.Controls;
using LORRETOR.Typedefs;
using BraviVia.Translation;
using LORRETOR.Logging;
using LORRETOR.AudioCD.CBE;

namespace LORRETOR.UI.Forms.TenFt
{
    /// <summary>
    /// MusicPlayer10ftUI
    ///
    /// </summary>
    //-----------------------------------------------------------------
	public class MusicPlayer10ftUI : MediaPlayer10ftUI
	{
        /// <summary>
        /// Album, artist and info labels, created in InitializeComponent with ControlIDs 40, 41 and
        /// 42 and added to the form's panel; infoLabel starts hidden, and
        /// FillSelectedItemInformation rewrites all three on each selection change.
        /// </summary>
        private GalrozaTextControl albumLabel;
        private GalrozaTextControl artistLabel;
        private GalrozaTextControl infoLabel;

        /// <summary>
        /// Album and artist read from the disc by UpdateAudioCDInfo, reused for every track until
        /// mustReadCDInfo is set again.
        /// </summary>
        private string audioCDAlbumName;
        private string audioCDArtistName;
        /// <summary>
        /// Set by CurrentFolderChanged and cleared only after a disc read that does not throw, so
        /// the disc is queried once per folder change; after an exception the next track selection
        /// tries again.
        /// </summary>
        private bool mustReadCDInfo = false;

        public MusicPlayer10ftUI()
		{
			InitializeComponent();
		}

        private readonly string SKIN_NAME = "MusicBrowser10ftUI";
        protected override string GetSkinName()
        {
            return SKIN_NAME;
        }

        protected override MediaPlayerPaletteController CreateMediaPlayerPaletteController(MediaPlayerController aMediaPlayerController, MediaSettingsController aMediaSettingsController)
        {
            return new MusicPlayerPaletteController(aMediaPlayerController, aMediaSettingsController);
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
            // Choosing the parent link while inside an audio CD folder stops playback before the
            // base class handles Enter, so the disc does not keep playing after leaving it.
            bool isAudioCDFolder = BrowserController.CurrentFolder  is AudioCDRootFolder;

            if (BrowserController.SelectedItem is LinkToParentFolder)
            {
                if (isAudioCDFolder)
                {
                    PlayerController.Playback.StopPlaying();
                }
            }

            base.EnterPressed();
        }


        protected override bool IsItemSelectable
        {
            get { return true; }
        }

        protected override bool PlayMedia(bool playActionChoosed)
        {
            // The base call runs first and its result is ignored; this method reports success
            // through its own return value.
            base.PlayMedia(playActionChoosed);
            // An EmptyPlaylistException raised in this block shows an error dialog, any other
            // exception is only logged, and both paths return false.
            try
            {
                Topology.ReadFullscreenState();
                IAudioTrackItem trackItem = BrowserController.SelectedItem as IAudioTrackItem;
                if (trackItem != null)
                {
                    // The -1 skips the parent link at browser index 0, the same layout the audio
                    // CD branch below relies on; e.g. browser index 3 becomes playlist index 2.
                    PlayerController.Playlist.CurrentIndex = BrowserController.SelectedIndex - 1;
                }
                else
                {
                    BrowserController.FillPlaylist(PlayerController.Playlist);

                    IRemovableItem removableItem = BrowserController.SelectedItem as IRemovableItem;
                    // A removable item of type audio CD is opened as an AudioCDRootFolder built
                    // from its name, path and the audio CD extension filter, replacing the current
                    // folder.
                    bool isAudioCdFolder = (removableItem != null && removableItem.ItemType == RemovableItemType.itAudioCD);
                    if (isAudioCdFolder)
                    {
                        BrowserController.CurrentFolder = new AudioCDRootFolder(BrowserController.CurrentFolder
                            , BrowserController.SelectedItem.DisplayName
                            , BrowserController.SelectedItem.FullPath
                            , FileExtensionFilter.GetAudioCdExtensions());
                        BrowserController.SelectedIndex = 1; // The first item will be a linkuptoparent -> Skip to the first track
                    }
                    else if (BrowserController.SelectedItem.IsPlayable || BrowserController.SelectedItem is LinkToParentFolder)
                    {
                        // Brings the browser selection in line with the item the playlist made
                        // current, assigning only when the two differ.
                        if (!BrowserController.SelectedItem.Equals(PlayerController.Playlist.CurrentItem))
                        {
                            BrowserController.SelectedItem = PlayerController.Playlist.CurrentItem;
                        }
                    }
                }
                return true;
            }
            catch (EmptyPlaylistException)
            {
                SkinedMessageBox.ShowOkDialog(GetPanel(), LanguageManager.GetInstance().GetString("MSG_NO_MUSIC_TO_BE_PLAYED_FOUND"), MessageBoxIconType.Error);
            }
            catch (Exception e)
            {
                Logger.GetLogger().Error("Error while starting music playing", e);
            }
            return false;
        }

        protected override IFilterItem GetFilterType()
        {
            return FileExtensionFilter.GetMusicFilter();
        }

        protected override void CurrentItemChanged()
        {
            base.CurrentItemChanged();
            FillSelectedItemInformation();
        }

        protected override void CurrentFolderChanged()
        {
            base.CurrentFolderChanged();
            mustReadCDInfo = true;
        }

        protected override void StopPressed()
        {
            // Stopping inside an audio CD folder first leaves that folder, then runs the base stop
            // logic.
            bool isAudioCDFolder = (BrowserController.CurrentFolder is AudioCDRootFolder);
            if (isAudioCDFolder)
                BrowserController.MoveUpLevel();
            base.StopPressed();
        }

        private void FillSelectedItemInformation()
        {
            // Labels are cleared first so a type with no metadata, or a failed tag read, shows
            // blanks instead of the previous item's values; the type checks run in order and the
            // first match wins.
            SetInfoLabels("", "", "");
            if (BrowserController.SelectedItem is DbItem)
            {
                DbItem selectedMediaItem = (DbItem)BrowserController.SelectedItem;
                SetInfoLabels(selectedMediaItem.Album, selectedMediaItem.Artist, selectedMediaItem.Information);
            }
            else if (BrowserController.SelectedItem is IAudioTrackItem)
            {
                // Disc info is cached per folder, so moving between tracks reuses the same album
                // and artist; the info label stays empty for CD tracks.
                UpdateAudioCDInfo();
                SetInfoLabels(audioCDAlbumName, audioCDArtistName,"");
            }
            else if( BrowserController.SelectedItem is FileItem)
            {
                try
                {
                    AudioTagParser parser = new AudioTagParser();
                    // Tags are parsed from the file on every selection change with nothing cached;
                    // a parse error is logged and the labels stay blank.
                    AudioTag info = parser.ParseFile(BrowserController.SelectedItem.FullPath);
                    SetInfoLabels(info.album, info.artist, info.information);
                }
                catch (Exception e)
                {
                    Logger.GetLogger().Error("Error reading ID3 tag: ", e.Message);
                }
            }
        }

        private void SetInfoLabels(string album, string artist, string information)
        {
            albumLabel.Text = album;
            artistLabel.Text = artist;
            infoLabel.Text = information;
        }

        private void UpdateAudioCDInfo()
        {
            if (!mustReadCDInfo)
                return;
            // Reset before the read so a disc with no track info, or a failed read, leaves album
            // and artist empty.
            audioCDAlbumName = "";
            audioCDArtistName = "";
            try
            {
                AudioCd cd = new AudioCd();
                // The disc is addressed by the root of the selected track's path, e.g. a track
                // under D:\ gives D:\; album and artist come from the first track only.
                AudioTrackInfo[] tracks = cd.GetInfo(Directory.GetDirectoryRoot(BrowserController.SelectedItem.FullPath));
                if (tracks != null && tracks.Length > 0)
                {
                    audioCDAlbumName = tracks[0].Album;
                    audioCDArtistName = tracks[0].Artist;
                }
                mustReadCDInfo = false;
            }
            catch (Exception e)
            {
                Logger.GetLogger().Error("Error reading ID3 tag", e.Message);
            }
        }

		#region Windows Form Designer generated code
        /// <summary>
        /// Initialize controls
        /// </summary>
        /// <returns>void</returns>
        //-----------------------------------------------------------------
		private void InitializeComponent()
		{
			this.albumLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.albumLabel.ControlID = "40";
			this.albumLabel.AntiAlias = GalrozaTextAntiAlias.Video;
			this.albumLabel.BackColor = System.Drawing.Color.Transparent;
			this.albumLabel.DoubleBuffer = true;
			this.albumLabel.Font = new System.Drawing.Font("Arial", 9.75F
                , System.Drawing.FontStyle.Bold
                , System.Drawing.GraphicsUnit.Point
                , ((System.Byte)(0)));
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

            this.artistLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.artistLabel.ControlID = "41";
			this.artistLabel.AntiAlias = GalrozaTextAntiAlias.Video;
			this.artistLabel.BackColor = System.Drawing.Color.Transparent;
			this.artistLabel.DoubleBuffer = true;
			this.artistLabel.Font = new System.Drawing.Font("Arial", 9.75F
                , System.Drawing.FontStyle.Bold
                , System.Drawing.GraphicsUnit.Point
                , ((System.Byte)(0)));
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

            this.infoLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.infoLabel.ControlID = "42";
			this.infoLabel.AntiAlias = GalrozaTextAntiAlias.Video;
			this.infoLabel.BackColor = System.Drawing.Color.Transparent;
			this.infoLabel.DoubleBuffer = true;
			this.infoLabel.Font = new System.Drawing.Font("Arial", 9.75F
                , System.Drawing.FontStyle.Bold
                , System.Drawing.GraphicsUnit.Point
                , ((System.Byte)(0)));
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

            //
			// The panel holding all skin components
			//
			this.GetPanel().SuspendLayout();

            this.GetPanel().Controls.Add(this.albumLabel);
         	this.GetPanel().Controls.Add(this.artistLabel);
         	this.GetPanel().Controls.Add(this.infoLabel);
			this.GetPanel().ResumeLayout();
        }
		#endregion

	}
}
