/*
 * Extends the media player palette controller with movie and DVD behaviour. It turns remote keys,
 * palette buttons and context menu items into seeks, playlist steps, chapter jumps and DVD menu
 * navigation on a MoviePlayerController. It also opens floating dialogs for DVD languages, audio
 * modes, angles and bookmarks. Each Initialize override, and its player controller, palette and
 * context menu counterparts, subscribes handlers after the base sets up, and each Uninitialize
 * unsubscribes before the base tears down. The OnController overrides enable buttons to match
 * playback state, and a NumericInput turns typed digits into a chapter number.
 */
using System;
using System.Windows.Forms;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Movie;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.UI.FX;
using LORRETOR.UI.Palettes;
using Elreno.Spezi.Controls;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.UI.Forms;

namespace LORRETOR.UI.Forms
{
    public class MoviePlayerPaletteController : MediaPlayerPaletteController
    {
        //// fields ////
        private NumericInput numericInput;
        /// <summary>
        /// Set only from outside through IsPlayerInOverlayMode; the arrow and select keys drive DVD
        /// menu navigation only while it is true and a DVD menu is active.
        /// </summary>
        private bool isPlayerInOverlayMode;
        /// <summary>
        /// Starts true; JumpBackward clears it, and otherwise it changes only through the
        /// AllowSwitchingToPreviewMode setter.
        /// </summary>
        private bool allowSwitchingToPreviewMode = true;

        //// constructor ////
        public MoviePlayerPaletteController(MediaPlayerController aPlayerController, MediaSettingsController aSettingsController)
            : base(aPlayerController, aSettingsController)
        {
        }

        //// properties ////
        public bool IsPlayerInOverlayMode { set { this.isPlayerInOverlayMode = value; } }
        public bool AllowSwitchingToPreviewMode { get { return this.allowSwitchingToPreviewMode; } set { this.allowSwitchingToPreviewMode = value; } }

        //// methods ////
        public override void HandleKeyDown(KeyEventArgs e)
        {
            // The numeric input sees every key first, before the base class and the mappings below
            // get a chance.
            if (this.numericInput != null)
            {
                this.numericInput.HandleKeys(e);
            }

            base.HandleKeyDown(e);

            // Keys already handled by the base class skip the movie-specific mappings, so the base
            // wins for any key both of them map.
            if (e.Handled)
            {
                return;
            }

            bool handled = true;
            // Only the three jump keys reactivate the main form afterwards; the palette buttons
            // that trigger the same jumps do not.
            if (MappedKey.END.IsEqual(e))
            {
                this.JumpEnd();
                PmcForm.MainForm.SetActivated();
            }
            else if (MappedKey.JUMP_FORWARD.IsEqual(e))
            {
                this.JumpForward();
                PmcForm.MainForm.SetActivated();
            }
            else if (MappedKey.JUMP_BACKWARD.IsEqual(e))
            {
                this.JumpBackward();
                PmcForm.MainForm.SetActivated();
            }
            else if (MappedKey.MENU.IsEqual(e))
            {
                // The MENU key opens the title menu through ShowDvdMenu(false), the same as the
                // palette's title menu button.
                this.OnPaletteTitleMenu(null, EventArgs.Empty);
            }
            else if (MappedKey.ASPECT_RATIO.IsEqual(e))
            {
                this.PlayerController.SwitchAspectRatio();
            }
            else if (MappedKey.MOVE_UP.IsEqual(e) && this.PlayerController.IsDvdMenuActive() && isPlayerInOverlayMode)
            {
                this.PlayerController.NavigateDvdUp();
            }
            else if (MappedKey.MOVE_DOWN.IsEqual(e) && this.PlayerController.IsDvdMenuActive() && isPlayerInOverlayMode)
            {
                this.PlayerController.NavigateDvdDown();
            }
            else if (MappedKey.MOVE_LEFT.IsEqual(e) && this.PlayerController.IsDvdMenuActive() && isPlayerInOverlayMode)
            {
                this.PlayerController.NavigateDvdLeft();
            }
            else if (MappedKey.MOVE_RIGHT.IsEqual(e) && this.PlayerController.IsDvdMenuActive() && isPlayerInOverlayMode)
            {
                this.PlayerController.NavigateDvdRight();
            }
            else if (MappedKey.SELECT.IsEqual(e) && this.PlayerController.IsDvdMenuActive() && isPlayerInOverlayMode)
            {
                this.PlayerController.NavigateDvdEnter();
            }
            else
            {
                // Also reached for a navigation key when no DVD menu is active or the player is
                // not in overlay mode, which leaves that key unhandled.
                handled = false;
            }
            e.Handled = handled;
        }

        protected override string FailedToPlayItemString
        {
            get { return "ERR_FAILED_TO_PLAY_MOVIE"; }
        }

        //// methods
        protected override void Initialize()
        {
            base.Initialize();

            // The numeric input starts only after base initialization; Uninitialize stops it
            // before the base tears down, in the reverse order.
            this.InitializeNumericInput();
        }

        protected override void Uninitialize()
        {
            this.UninitializeNumericInput();

            base.Uninitialize();
        }

        protected override MediaOsdContainer CreateOsdContainer()
        {
            return new MovieOsdContainer();
        }

        private int Displacement(string anOffsetType)
        {
            // Reads the named offset setting as an integer, giving 30 as the second argument;
            // callers treat the result as seconds, because Position is set from TotalSeconds
            // elsewhere in this class.
            return PmcSettingsManager.GetInstance().GetPropertyAsInt(anOffsetType, 30);
        }

        private bool IsValidPlaylist()
        {
            // A playlist counts only with two or more items; null, empty and single-item playlists
            // all return false.
            if (this.PlayerController.Playlist == null)
            {
                return false;
            }

            if (this.PlayerController.Playlist.Count <= 1)
            {
                return false;
            }

            return true;
        }
        private void JumpForward()
        {
            // DVDs and real playlists step to the next item; anything else seeks forward by the
            // configured offset, so a single file at 100 s with offset 30 moves to 130 s.
            if (IsValidPlaylist() || IsDVD())
            {
                this.NextItem();
            }
            else
            {
                this.PlayerController.Position += this.Displacement("Timeshift.SeekOffsetForward");
            }
        }

        protected override void JumpBackward()
        {
            // Cleared before any branch, so it happens for DVDs, seeks and playlist steps alike.
            this.allowSwitchingToPreviewMode = false;
            if (IsDVD())
            {
                this.PreviousItem();
            }
            else
            {
                // With no playlist or a single item, a non-DVD backward jump seeks within the
                // movie.
                if (this.PlayerController.Playlist == null || this.PlayerController.Playlist.Count == 1)
                {
                    this.PlayerController.Position -= this.Displacement("Timeshift.SeekOffsetBack");
                }
                else
                {
                    // Reached for playlists with zero items or with at least two.
                    base.JumpBackward();
                }
            }
        }

        //player controller
        protected override void InitializePlayerController()
        {
            base.InitializePlayerController();

            // Subscribed after the base sets up the controller and removed before the base tears
            // it down; removing with a new delegate works because delegates compare by target and
            // method.
            this.PlayerController.WrongDvdRegionCode += new WrongDvdRegionCodeEventHandler(this.OnControllerWrongDvdRegionCode);
            this.PlayerController.BookmarkFound += new BookmarkFoundHandler(OnControllerBookmarkFound);
        }

        protected override void UninitializePlayerController()
        {
            // Returns early when the cast property yields null, which also happens if the base
            // controller is not a MoviePlayerController.
            if (this.PlayerController == null)
            {
                return;
            }

            this.PlayerController.WrongDvdRegionCode -= new WrongDvdRegionCodeEventHandler(this.OnControllerWrongDvdRegionCode);
            this.PlayerController.BookmarkFound -= new BookmarkFoundHandler(OnControllerBookmarkFound);

            base.UninitializePlayerController();
		}

        //player palette
        protected override void InitializePlayerPalette()
        {
            base.InitializePlayerPalette();

            // The jump buttons go through the same methods as the keys, so the playlist, DVD and
            // seek rules match; only the End button sets Position directly.
            this.PlayerPalette.End += new EventHandler(this.OnPaletteJumpEnd);
            this.PlayerPalette.JumpForward += new EventHandler(this.OnPaletteJumpForward);
            this.PlayerPalette.JumpBack += new EventHandler(this.OnPaletteJumpBackward);
            this.PlayerPalette.TimeshiftPositionChanged += OnPaletteTimeshiftPositionChanged;

            this.PlayerPalette.AudioMode += new EventHandler(this.OnPaletteAudioMode);
            // LanguageMode opens the audio-language dialog, while Language opens the combined
            // audio, subtitle and menu dialog.
            this.PlayerPalette.LanguageMode += new EventHandler(this.OnPaletteAudioLanguage);
            this.PlayerPalette.TitleMenu += new EventHandler(this.OnPaletteTitleMenu);
            this.PlayerPalette.MainMenu += new EventHandler(this.OnPaletteMainMenu);
            this.PlayerPalette.Language += new EventHandler(this.OnPaletteLanguages);
            this.PlayerPalette.Angle += new EventHandler(this.OnPaletteAngle);
            // FastReverse shares OnPaletteFastBackward with the context menu's FastBackward item.
            this.PlayerPalette.FastReverse += new EventHandler(this.OnPaletteFastBackward);
        }

        protected override void UninitializePlayerPalette()
        {
            // Nothing to detach when no palette exists; otherwise every handler added in
            // InitializePlayerPalette is removed here.
            if (this.PlayerPalette == null)
            {
                return;
            }

            this.PlayerPalette.End -= new EventHandler(this.OnPaletteJumpEnd);
            this.PlayerPalette.JumpForward -= new EventHandler(this.OnPaletteJumpForward);
            this.PlayerPalette.JumpBack -= new EventHandler(this.OnPaletteJumpBackward);
            this.PlayerPalette.TimeshiftPositionChanged -= this.OnPaletteTimeshiftPositionChanged;

            this.PlayerPalette.AudioMode -= new EventHandler(this.OnPaletteAudioMode);
            this.PlayerPalette.LanguageMode -= new EventHandler(this.OnPaletteAudioLanguage);
            this.PlayerPalette.TitleMenu -= new EventHandler(this.OnPaletteTitleMenu);
            this.PlayerPalette.MainMenu -= new EventHandler(this.OnPaletteMainMenu);
            this.PlayerPalette.Language -= new EventHandler(this.OnPaletteLanguages);
            this.PlayerPalette.Angle -= new EventHandler(this.OnPaletteAngle);
            this.PlayerPalette.FastReverse -= new EventHandler(this.OnPaletteFastBackward);

            base.UninitializePlayerPalette();
        }

        //context menu
        protected override void InitializeContextMenu()
        {
            base.InitializeContextMenu();

            // events
            this.ContextMenu.FastBackward += new EventHandler(this.OnPaletteFastBackward);
            // Bookmark and language items exist only on a ContextMenu2ft; other menu types get
            // just the fast-backward hookup.
            ContextMenu2ft menu = this.ContextMenu as ContextMenu2ft;
            if (menu != null)
            {
                menu.ShowBookmarks = true;
                menu.Bookmarks += new EventHandler(this.OnShowBookmarks);
                menu.Language += new EventHandler(this.OnPaletteLanguages);
            }
        }

        protected override void UninitializeContextMenu()
        {
            // events
            this.ContextMenu.FastBackward -= new EventHandler(this.OnPaletteFastBackward);
            ContextMenu2ft menu = this.ContextMenu as ContextMenu2ft;
            if (menu != null)
            {
                menu.Bookmarks -= new EventHandler(this.OnShowBookmarks);
                menu.Language -= new EventHandler(this.OnPaletteLanguages);
            }

            base.UninitializeContextMenu();
        }

        //player events handling
        protected override void OnControllerPlaying()
        {
            // Runs after the base handler, so these assignments override anything the base set for
            // the same buttons.
            base.OnControllerPlaying();

            this.PlayerPalette.EnabledFastReverseButton = true;
            this.PlayerPalette.EnabledEndButton = true;

            this.PlayerPalette.EnabledJumpBackButton = true;
            if (this.IsValidPlaylist())
            {
                this.PlayerPalette.EnabledJumpForwardButton = !this.PlayerController.Playlist.IsLastItemPlaying;
            }
            else
            {
                this.PlayerPalette.EnabledJumpForwardButton = true;
            }

            this.PlayerPalette.EnabledJumpForwardButton = true;

            // Every DVD-only button, and the bookmarks menu item, follows IsDvd; non-DVD media get
            // them disabled.
            bool enable = this.PlayerController.IsDvd;
            this.PlayerPalette.EnabledAudioModeButton = enable;
            this.PlayerPalette.EnabledLanguageButton = enable;
            this.PlayerPalette.EnabledTitleMenuButton = enable;
            this.PlayerPalette.EnabledMainMenuButton = enable;
            this.PlayerPalette.EnabledAngleButton = enable;

            this.PlayerPalette.EnabledTimeshiftModeControl = true;

            this.ContextMenu.EnableFastBackward = true;
            ContextMenu2ft menu = this.ContextMenu as ContextMenu2ft;
            if (menu != null)
            {
                menu.EnableBookmarks = enable;
            }
        }

        protected override void OnControllerPaused()
        {
            base.OnControllerPaused();

            // Pausing disables only reverse and end; the other buttons keep the state the playing
            // handler gave them.
            this.PlayerPalette.EnabledFastReverseButton = false;
            this.PlayerPalette.EnabledEndButton = false;

            this.ContextMenu.EnableFastBackward = false;
        }

        protected override void OnControllerStopped()
        {
            base.OnControllerStopped();

            this.PlayerPalette.EnabledFastReverseButton = false;
            this.PlayerPalette.EnabledEndButton = false;

            // Stopping disables the DVD-only buttons whatever the media; OnControllerPlaying
            // enables them again for DVDs.
            this.PlayerPalette.EnabledAudioModeButton = false;
            this.PlayerPalette.EnabledLanguageButton = false;
            this.PlayerPalette.EnabledTitleMenuButton = false;
            this.PlayerPalette.EnabledMainMenuButton = false;
            this.PlayerPalette.EnabledAngleButton = false;

            // A zero duration plus a disabled control leaves the timeshift bar empty until
            // playback starts again.
            this.PlayerPalette.TimeshiftCurrentDuration = TimeSpan.FromSeconds(0);
            this.PlayerPalette.EnabledTimeshiftModeControl = false;

            this.ContextMenu.EnableFastBackward = false;
        }

        protected override void OnControllerFastForwarding()
        {
            base.OnControllerFastForwarding();

            // While fast forwarding, fast reverse is disabled but both jump buttons stay usable.
            this.PlayerPalette.EnabledFastReverseButton = false;
            this.PlayerPalette.EnabledJumpForwardButton = true;
            this.PlayerPalette.EnabledJumpBackButton = true;

            this.ContextMenu.EnableFastBackward = false;
        }

        protected override void OnControllerFastBackward()
        {
            base.OnControllerFastBackward();

            // Unchecks the play button, then flips the fast controls: forward off, reverse on, in
            // both the palette and the context menu.
            this.CheckPlayButton(false);

            this.PlayerPalette.EnabledFastForwardButton = false;
            this.PlayerPalette.EnabledFastReverseButton = true;
            this.PlayerPalette.EnabledBeginButton = true;
            this.PlayerPalette.EnabledEndButton = true;
            this.PlayerPalette.EnabledJumpForwardButton = true;
            this.PlayerPalette.EnabledJumpBackButton = true;

            this.ContextMenu.EnableFastForward = false;
            this.ContextMenu.EnableFastBackward = true;
        }

        //help methods
        private MoviePlayerController PlayerController
        {
            get
            {
                // Hides the base property with a cast; the result is null when the base controller
                // is some other type, which IsDVD and the uninitialize methods check.
                return base.PlayerController as MoviePlayerController;
            }
        }

        private void InitializeNumericInput()
        {
            this.numericInput = new NumericInput();
            this.numericInput.NumberChanged += new EventHandler(this.OnNumericInputChanged);
            // Start is called again after each completed number in OnNumericInputChanged.
            this.numericInput.Start();
        }
        
        private void UninitializeNumericInput()
        {
            if (this.numericInput == null)
            {
                return;
            }
            this.numericInput.Stop();
            this.numericInput.NumberChanged -= new EventHandler(this.OnNumericInputChanged);
            // Cleared so HandleKeyDown stops forwarding keys and a second call returns early.
            this.numericInput = null;
        }

        //events handling
        private void OnNumericInputChanged(object sender, EventArgs e)
        {
            // Intermediate numbers still being typed are ignored; only a final number triggers a
            // chapter jump.
            if (this.numericInput.IsTempNumber)
            {
                return;
            }

            this.PlayerController.PlayChapter(this.numericInput.Number);

            // Restarting readies the input for the next number after the chapter jump.
            this.numericInput.Start();
        }

        private void OnPaletteTimeshiftPositionChanged(DateTime startPosition, TimeSpan maxDuration, TimeSpan currentDuration)
        {
            // Only the current duration is used, as an absolute position in seconds; the start
            // time and maximum duration are ignored, so a bar value of 1:30 sets Position to 90.
            this.PlayerController.Position = currentDuration.TotalSeconds;
        }

        private void OnPaletteJumpEnd(object sender, EventArgs e)
        {
            // Seeks straight to Duration, whatever the playlist or DVD state, unlike the forward
            // jump.
            this.PlayerController.Position = this.PlayerController.Duration;
        }

        private void OnPaletteJumpForward(object sender, EventArgs e)
        {
            this.JumpForward();
        }

        private void OnPaletteJumpBackward(object sender, EventArgs e)
        {
            this.JumpBackward();
        }

        private void OnShowBookmarks(object sender, EventArgs e)
        {
            if (!this.IsDVD())
            {
                return;
            }

            // The browser is shown via ShowModelessContainer, which returns at once; its
            // container disposes it, and its handlers with it, when it closes.
            BookmarkBrowser2ftUI ui = new BookmarkBrowser2ftUI(this.PlayerController.GetBookmarkFilter());
            // Saving takes no bookmark data from the browser, since the controller's SaveBookmark
            // decides what to store; selecting passes the chosen bookmark string to LoadBookmark.
            ui.SaveBookmark += OnAddBookmark;
            ui.SelectBookmark += OnSelectBookmark;
            PmcForm.MainForm.FloatingContainerManager.ShowModelessContainer(ui, true, null);
        }
      
        private void OnAddBookmark()
        {
            SaveBookmark();
        }

        private void OnSelectBookmark(string aBookmark)
        {
            this.PlayerController.LoadBookmark(aBookmark);
        }

        private void SaveBookmark()
        {
            this.PlayerController.SaveBookmark();
        }

        private void OnPaletteAudioMode(object sender, EventArgs e)
        {
            // The audio mode, language and angle dialogs all open only for DVDs, each as a
            // modeless floating container that returns at once.
            if (!this.IsDVD())
            {
                return;
            }

            MovieDvdAudioModes2ftUI ui = new MovieDvdAudioModes2ftUI(this.PlayerController);
            PmcForm.MainForm.FloatingContainerManager.ShowModelessContainer(ui, true, null);
        }

        private void OnPaletteAudioLanguage(object sender, EventArgs e)
        {
            if (!this.IsDVD())
            {
                return;
            }

            MovieDvdAudioLanguages2ftUI ui = new MovieDvdAudioLanguages2ftUI(this.PlayerController);
            PmcForm.MainForm.FloatingContainerManager.ShowModelessContainer(ui, true, null);
        }

        private void OnPaletteMainMenu(object sender, EventArgs e)
        {
            // true selects the main menu and false the title menu, matching OnPaletteTitleMenu.
            this.PlayerController.ShowDvdMenu(true);
        }
        
        private void OnPaletteTitleMenu(object sender, EventArgs e)
        {
            this.PlayerController.ShowDvdMenu(false);
        }

        private void OnPaletteLanguages(object sender, EventArgs e)
        {
            if (!this.IsDVD())
            {
                return;
            }

            MovieDvdLanguages2ftUI ui = new MovieDvdLanguages2ftUI(this.PlayerController);
            PmcForm.MainForm.FloatingContainerManager.ShowModelessContainer(ui, true, null);
        }

        private void OnPaletteAngle(object sender, EventArgs e)
        {
            if (!this.IsDVD())
            {
                return;
            }

            MovieDvdAngles2ftUI ui = new MovieDvdAngles2ftUI(this.PlayerController);
            PmcForm.MainForm.FloatingContainerManager.ShowModelessContainer(ui, true, null);
        }

        private void OnPaletteFastBackward(object sender, EventArgs e)
        {
            this.FastBackward();
        }

        private bool IsDVD()
        {
            // Treats a missing or non-movie controller as not a DVD, so the dialog handlers then
            // do nothing.
            if (this.PlayerController == null)
            {
                return false;
            }

            return this.PlayerController.IsDvd;
        }

        private void OnControllerWrongDvdRegionCode(int aDiscRegion, int aSystemRegion, int aMode)
        {
            // Skips the warning while any skinned message box is already open, so repeated region
            // events do not stack dialogs; the region numbers are not shown.
            if (SkinedMessageBox.IsShown)
            {
                return;
            }

            SkinedMessageBox.ShowOkDialog(PmcForm.MainForm.GetContainer(), BraviVia.Translation.LanguageManager.GetInstance().GetString("ERR_WRONG_DVD_REGION_CODE"), MessageBoxIconType.Exclamation);
        }

        private bool OnControllerBookmarkFound()
        {
            // Waits for the user's answer and returns true only for the first button; the result
            // goes back to whoever raised BookmarkFound.
            MessageBoxResult result = SkinedMessageBox.ShowYesNoDialog(PmcForm.MainForm.GetContainer(), BraviVia.Translation.LanguageManager.GetInstance().GetString("DVD_HAS_BOOKMARK"), MessageBoxIconType.Warning);
            if (result != MessageBoxResult.FirstButton)
            {
                return false;
            }

            return true;
        }
    }
}
