using BraviVia.PMC.UI.Forms;
using System;
using System.Windows.Forms;
using System.Drawing;
// using PMC.Images; (no such namespace)
using LORRETOR.Typedefs;
using LORRETOR.Controller;
using LORRETOR.Controller.Media;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.Radio;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Music;
using LORRETOR.Controller.Photo;
using LORRETOR.Controller.Movie;
using LORRETOR.Logging;
using BraviVia.PMC.Licensing;
using LORRETOR.UI.Palettes;
using LORRETOR.UI.Controls;
using LORRETOR.UI.Docking;
// using LORRETOR.UI.Forms.CommonObjects; (no such namespace)
// using LORRETOR.UI.Forms.Tv; (no such namespace)
// using LORRETOR.UI.Forms.Tv.Teletext; (no such namespace)
// using LORRETOR.UI.Forms.Tv.Epg; (no such namespace)
// using LORRETOR.UI.Forms.Radio; (no such namespace)
using LORRETOR.UI.FX;
// using LORRETOR.UI.Popup; (no such namespace)
using LanguageManager = BraviVia.Translation.LanguageManager;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// A class that is used for common form handling.
	/// </summary>
	public class CommonFormTopology : BaseFormTopology
	{
		/// <summary>
		/// Initializes a new instance of the <b>CommonFormTopology</b> class.
		/// </summary>
		/// <param name="aBaseForm">The base form for which this class will hold it's common attributes for.</param>
		/// <param name="aPlayerPaletteType">The type of the player palette.</param>
		public CommonFormTopology(BaseForm aBaseForm, System.Type aPlayerPaletteType)
			: base(aBaseForm)
		{
            // The player palette type may be null through the one-argument constructor. The
            // palette may then be null, and the code checks playerPalette before using it.
            this.upperPalette = PaletteManager.GetInstance().GetUpperPalette();
            this.playerPalette = PaletteManager.GetInstance().GetPlayerPalette(aPlayerPaletteType);
		}

		/// <summary>
		/// Initializes a new instance of the <b>CommonFormTopology</b> class.
		/// </summary>
		/// <param name="aBaseForm">The base form for which this class will hold it's common attributes for.</param>
		public CommonFormTopology(BaseForm aBaseForm) : this(aBaseForm, null)
		{
		}

		/// <summary>
		/// Optional method. Most forms will implement this method themselves to set up their own common behaviour.
		/// </summary>
		public override void SetUp()
		{
            // Rescale and smooth resize are enabled on the form panel before the palettes are
            // placed into their containers.
            Elreno.Spezi.Controls.GalrozaPanel panel = this.BaseForm.GetPanel();
            panel.RescaleMode = true;
            panel.SmoothResize = true;
			
            SetUpPalettes();
		}

		/// <summary>
		/// Used to initialize the common behaviour of the DOM. All the controls and event handlers
		/// have to be initialized in this method.
		/// </summary>
		public override void Initialize()
		{
            // Common controls are created only in 10ft mode and stay null otherwise.
            // InitializeCommonControls and UninitializeCommonControls both allow for null.
            if (IsTenFtFormMode())
            {
                commonControls = new Common10ftControls(this.BaseForm);
				fullScreenHandler = new FullScreen10ftHandler();
            }
			else
			{
				fullScreenHandler = new FullScreen2ftHandler();
			}

            AutoPlayHandler.GetInstance().SwitchTo += new MappedActionEventHandler(OnTransitionRequested);
            BrowseMediaHandler.GetInstance().SwitchTo += new MappedActionEventHandler(OnTransitionRequested);

			// The palettes and context menu are wired before the full-screen handler gets its
			// panel and events.
			InitializeUpperPalette();
            InitializePlayerPalette();
            InitializeContextMenu();
            InitializeCommonControls();
            InitializeFullScreenHandler();
		}

		/// <summary>
		/// Used to uninitialize the common behaviour of the DOM. All the controls and event handlers have to be
		/// uninitialized in this method.
		/// </summary>
		public override void Uninitialize()
		{
            // A new delegate built from the same target and method compares equal, so this removes
            // the handler added in Initialize.
            AutoPlayHandler.GetInstance().SwitchTo -= new MappedActionEventHandler(OnTransitionRequested);
            BrowseMediaHandler.GetInstance().SwitchTo -= new MappedActionEventHandler(OnTransitionRequested);
			
			UninitializeUpperPalette();
            UninitializePlayerPalette();
            UninitializeContextMenu();
			UninitializeCommonControls();
			UninitializeFullScreenHandler();

            // The related floating dialogs are closed so that none stay open after this form is
            // torn down. If no manager exists, this step is skipped.
            FloatingContainerManager fcMan = PmcForm.MainForm.FloatingContainerManager;

            if (fcMan != null)
            {
                // teletext
                fcMan.CloseDialog(typeof(TeletextPlayer2ftUI));
                fcMan.CloseDialog(typeof(TeletextNavigator2ftUI));
                fcMan.CloseDialog(typeof(EpgMain2ftUI));

                // channel info popups
                fcMan.CloseDialog(typeof(RadioFmChannelInfo2ftUI));
                fcMan.CloseDialog(typeof(TvAnalogChannelInfo2ftUI));
                fcMan.CloseDialog(typeof(TvDvbtChannelInfo2ftUI));
                fcMan.CloseDialog(typeof(TvDvbsChannelInfo2ftUI));
            }
		}

		/// <summary>
		/// Used to determine if the palettes of the current form can be hidden.
		/// </summary>
		/// <returns><b>True</b> if the palettes can be hidden, <b>false</b> otherwise.</returns>
		public override bool CanHidePalettes()
		{
            if (IsMouseOverPalette(this.upperPalette))
			{
				return false;
			}

            if (IsMouseOverPalette(this.playerPalette))
            {
                return false;
            }
            
			return true;
		}
		
		/// <summary>
		/// Method that manages the pressed key.
		/// </summary>
		/// <param name="e">The KeyEventArgs which contains information about the pressed key.</param>
		public override void HandleKeyDown(KeyEventArgs e)
		{
            // The full-screen handler sees every key before the media keys below are handled. It
            // is null after UninitializeFullScreenHandler.
            if (fullScreenHandler != null)
            {
                fullScreenHandler.HandleKeyDown(e);
            }

            // Here the choice rests on the 10ft licence alone, unlike HandleTeletextKey, which
            // also requires the form to be in 10ft mode.
            bool isTenFt = License.GetLicense().IsTenFtAvailable();
            
            if (MappedKey.HOME.IsEqual(e))
            {
                // OnMainMenuUpperPalette() function uses null parameters
                OnMainMenuUpperPalette(null, null);
            }
            else if (MappedKey.TV.IsEqual(e))
            {
                // Pressing the TV key while TV is already playing does nothing. The base class
                // always reports false.
                if (IsTvPlaying)
                {
                    return;
                }
                
                if (isTenFt)
                {
                    this.BaseForm.TransitionHelper.OnSwitchTo(MappedAction.ACTION_KEY_TV, false);
                }
                else
                {
                    TvUpperPaletteButtonClicked(true);
                }
            }
            else if (MappedKey.TELETEXT.IsEqual(e) && TeletextController.HasTeletext())
            {
                HandleTeletextKey();
            }
            else if (MappedKey.EPG.IsEqual(e) && EpgController.HasEpg())
            {
                if (isTenFt)
                {
                    this.BaseForm.TransitionHelper.OnSwitchTo(MappedAction.ACTION_KEY_EPG, false);
                }
                else
                {
                    EpgUpperPaletteButtonClicked();
                }
            }
            else if (MappedKey.RADIO.IsEqual(e))
            {
                if (isTenFt)
                {
                    this.BaseForm.TransitionHelper.OnSwitchTo(MappedAction.ACTION_KEY_RADIO, false);
                }
                else
                {
                    RadioUpperPaletteButtonClicked();
                }
            }
		}

        /// <summary>
        /// Gets a flag that specifies if tv is playing.
        /// </summary>
        protected virtual bool IsTvPlaying
        {
            get
            {
                // default
                return false;
            }
        }

        protected PlayerPalette PlayerPalette
		{
			get
			{
                return this.playerPalette;
			}
		}

        /// <summary>
        /// Gets the common controls.
        /// </summary>
        protected CommonControls CommonControls
        {
            get
            {
                return this.commonControls;
            }
        }

        /// <summary>
        /// Gets the common FullScreenHandler object.
        /// </summary>
        protected FullScreenHandler FullScreenHandler
        {
            get
            {
                return this.fullScreenHandler;
            }
        }

        /// <summary>
        /// Gets the common context menu.
        /// </summary>
        protected BaseContextMenu ContextMenu
        {
            get
            {
                // The menu is fetched from ContextMenuManager on first use and cached for the rest
                // of this instance's life.
                if (this.contextMenu == null)
                {
                    this.contextMenu = ContextMenuManager.GetInstance().GetContextMenu();
                }

                return this.contextMenu;
            }
        }

		/// <summary>
		/// Called when in 2ft full-screen mode the overlay is enabled/disabled by the user.
		/// </summary>
		protected virtual void OnOverlayFillModeChanged(bool overlayFillsWindow)
		{
			// The palettes are hidden only when the switch was made by keyboard and the form is
			// maximized.
			HidePalettesIfNecessary();
		}

        /// <summary>
        /// Called when the radio button is clicked.
        /// </summary>
        protected virtual void RadioUpperPaletteButtonClicked()
        {
            this.BaseForm.TransitionHelper.OnSwitchTo(MappedAction.ACTION_RADIO_2FT, false);
        }
		
		/// <summary>
		/// Called when the tv button is clicked.
		/// </summary>
        protected virtual void TvUpperPaletteButtonClicked(bool onlyTv)
		{
			this.BaseForm.TransitionHelper.OnSwitchTo(MappedAction.ACTION_TV_2FT, false);
		}
		
		/// <summary>
		/// Called when the epg button is clicked.
		/// </summary>
		protected virtual void EpgUpperPaletteButtonClicked()
		{
		    ShowTv2ftAndWindow(new EpgMain2ftUI(ChannelMediaType.videoChannel));
		}

		/// <summary>
		/// Called when the teletext button is clicked.
		/// </summary>
        protected virtual void TeletextUpperPaletteButtonClicked()
        {
			TvController tvController = ControllerManager.GetInstance().CreateTvController();
			// AutoOpen is set only around the switch to TV, so the teletext window opens only for
			// this transition. Resetting it afterwards keeps later TV switches from opening
			// teletext as well.
			tvController.Teletext.AutoOpen = true;
	        
			TvUpperPaletteButtonClicked(false);
	        
			tvController.Teletext.AutoOpen = false;
	        // A TV controller is created here, so the same controller type is released once the
	        // switch has run.
	        ControllerManager.GetInstance().ReleaseController(tvController.GetType());
        }

		#region context menus init/uninit

		/// <summary>
		/// Initializes the context menu.
		/// </summary>
		protected virtual void InitializeContextMenu()
		{
            ContextMenu.Popup += new EventHandler(OnContextMenuPopup);
            ContextMenu.AlwaysOnTop += new EventHandler(OnAlwaysOnTopSelected);
            ContextMenu.Frameless += new FramelessEventHandler(OnFramelessChanged);
            ContextMenu.AspectRatio += new AspectRatioEventHandler(OnAspectRatioChanged);
            ContextMenu.Exit += new EventHandler(OnExitSelected);
            ContextMenu.SizeChanged += new SizeEventHandler(OnSizeChanged);
            ContextMenu.PaletteDisplayTypeChanged += new PaletteDisplayTypeEventHandler(OnPaletteDisplayTypeChanged);
            ContextMenu.PlayCdDvd += new DiskEventHandler(OnPlayCdDvd);
            ContextMenu.PlayFile += new EventHandler(OnPlayFile);
            ContextMenu.PlayFolder += new EventHandler(OnPlayFolder);
            ContextMenu.PlayRecordedShows += new EventHandler(OnPlayReccordedShows);
            ContextMenu.PaletteSendToTaskbar += new EventHandler(OnPaletteSendToTaskbar);
            ContextMenu.PaletteSizeChanged += new PaletteSizeEventHandler(OnPaletteSizeChanged);

            bool hasTeletext = TeletextController.HasTeletext();
            bool isTenFt = this.IsTenFtFormMode();
            bool haveTvChannels = TvController.HaveChannels();
            bool haveRadioChannels = RadioController.HaveChannels();

            if (isTenFt)
            {
                // This assumes that in 10ft mode the shared menu is a ContextMenu10ft; a different
                // type would make menu null here.
                ContextMenu10ft menu = ContextMenu as ContextMenu10ft;
                menu.SwitchToTv += new MappedActionEventHandler(OnTvTransitionRequested);
                menu.SwitchToRadio += new MappedActionEventHandler(OnRadioTransitionRequested);
                menu.SwitchToMusic += new MappedActionEventHandler(OnMusicTransitionRequested);
                menu.SwitchToMovie += new MappedActionEventHandler(OnMovieTransitionRequested);
                menu.SwitchToPhoto += new MappedActionEventHandler(OnPhotoTransitionRequested);
                menu.SwitchToSettings += new MappedActionEventHandler(OnTransitionRequested);
                // The TV and radio entries are enabled only when channels of that kind exist.
                menu.EnableTvMenu = haveTvChannels;
                menu.EnableRadioMenu = haveRadioChannels;
            }
            else
            {
                ContextMenu2ft menu = ContextMenu as ContextMenu2ft;
                menu.SwitchTo10ftMain += new MappedActionEventHandler(OnTransitionRequested);
                menu.SwitchToTv += new MappedActionEventHandler(OnTransitionRequested);
                menu.SwitchToRadio += new MappedActionEventHandler(OnTransitionRequested);
                menu.SwitchToGuide += new EventHandler(OnEPGUpperPalette);

                // The menu teletext entry is wired only when teletext exists.
                // UninitializeContextMenu detaches it under the same check.
                if (hasTeletext)
                {
                    menu.SwitchToTeletext += new EventHandler(OnTeletextUpperPalette);
                }

                menu.EnableRadioRelated = haveRadioChannels;
                menu.EnableTvRelated = haveTvChannels;
            }

			ContextMenu.ShowTeletext = hasTeletext;

			UpdateFramelessOptionState();
            UpdatePaletteTaskbarModeState();
			UpdatePaletteSizeState();
		}

		/// <summary>
		/// Uninitializes the context menu.
		/// </summary>
		protected virtual void UninitializeContextMenu()
		{
            ContextMenu.Popup -= new EventHandler(OnContextMenuPopup);
            ContextMenu.AlwaysOnTop -= new EventHandler(OnAlwaysOnTopSelected);
            ContextMenu.Frameless -= new FramelessEventHandler(OnFramelessChanged);
            ContextMenu.AspectRatio -= new AspectRatioEventHandler(OnAspectRatioChanged);
            ContextMenu.Exit -= new EventHandler(OnExitSelected);
            ContextMenu.SizeChanged -= new SizeEventHandler(OnSizeChanged);
            ContextMenu.PaletteDisplayTypeChanged -= new PaletteDisplayTypeEventHandler(OnPaletteDisplayTypeChanged);
            ContextMenu.PlayCdDvd -= new DiskEventHandler(OnPlayCdDvd);
            ContextMenu.PlayFile -= new EventHandler(OnPlayFile);
            ContextMenu.PlayFolder -= new EventHandler(OnPlayFolder);
            ContextMenu.PlayRecordedShows -= new EventHandler(OnPlayReccordedShows);
            ContextMenu.PaletteSendToTaskbar -= new EventHandler(OnPaletteSendToTaskbar);
            ContextMenu.PaletteSizeChanged -= new PaletteSizeEventHandler(OnPaletteSizeChanged);

            if (IsTenFtFormMode())
            {
                ContextMenu10ft menu = ContextMenu as ContextMenu10ft;

                if (menu == null)
                {
                    return;
                }

                menu.SwitchToTv -= new MappedActionEventHandler(OnTvTransitionRequested);
                menu.SwitchToRadio -= new MappedActionEventHandler(OnRadioTransitionRequested);
                menu.SwitchToMusic -= new MappedActionEventHandler(OnMusicTransitionRequested);
                menu.SwitchToMovie -= new MappedActionEventHandler(OnMovieTransitionRequested);
                menu.SwitchToPhoto -= new MappedActionEventHandler(OnPhotoTransitionRequested);
                menu.SwitchToSettings -= new MappedActionEventHandler(OnTransitionRequested);
            }
            else
            {
                ContextMenu2ft menu = ContextMenu as ContextMenu2ft;
                
                if (menu == null)
                {
                    return;
                }

                menu.SwitchTo10ftMain -= new MappedActionEventHandler(OnTransitionRequested);
                menu.SwitchToTv -= new MappedActionEventHandler(OnTransitionRequested);
                menu.SwitchToRadio -= new MappedActionEventHandler(OnTransitionRequested);
                menu.SwitchToGuide -= new EventHandler(OnEPGUpperPalette);

                if (TeletextController.HasTeletext())
                {
                    menu.SwitchToTeletext -= new EventHandler(OnTeletextUpperPalette);
                }
            }
		}

        #endregion

        /// <summary>
        /// Applies the given aspect ratio to the main form.
        /// </summary>
        /// <param name="aRatio">The new aspect ratio.</param>
        protected virtual void ApplyAspectRatio(double aRatio)
        {
            DockingManager.GetInstance().SetAspectRatio(PmcForm.MainForm.Handle, aRatio);
        }

        /// <summary>
        /// Applies the given size to the main form.
        /// </summary>
        /// <param name="aSize">The new size.</param>
        protected virtual void ApplySize(Size aSize)
        {
            PmcForm.MainForm.GetContainer().Size = aSize;
        }

        /// <summary>
        /// Gets the aspect ratio of the main form.
        /// </summary>
        protected virtual double GetActiveAspectRatio()
        {
            return DockingManager.GetInstance().GetAspectRatio(PmcForm.MainForm.Handle);
        }

        /// <summary>
        /// Gets the size of the main form.
        /// </summary>
        protected virtual Size GetActiveSize()
        {
            return PmcForm.MainForm.Size;
        }

        /// <summary>
        /// Gets the current palette size.
        /// </summary>
        protected virtual PaletteSize GetPaletteSize()
        {
            return BasePalette.GlobalState.CurrentSize;
        }

        /// <summary>
        /// Called when the teletext key is pressed.
        /// </summary>
        protected virtual void HandleTeletextKey()
        {
            bool isTenFt = License.GetLicense().IsTenFtAvailable();

            // The 10ft transition needs both the 10ft licence and a form currently in 10ft mode.
            // Otherwise the 2ft teletext path is used.
            if (isTenFt && this.BaseForm.FormMode == FormMode.TenFt)
            {
                this.BaseForm.TransitionHelper.OnSwitchTo(MappedAction.ACTION_KEY_TELETEXT, false);
                return;
            }

            TeletextUpperPaletteButtonClicked();
        }

        /// <summary>
        /// Selects the caption of the main form when the left mouse button is pressed.
        /// </summary>
        /// <param name="e">The mouse event arguments.</param>
        protected void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                PmcForm.MainForm.SelectCaption();
            }
        }

        /// <summary>
        /// Gets a flag that specifies if the main form is in 10ft mode.
        /// </summary>
        protected bool IsTenFtFormMode()
        {
            return PmcForm.MainForm.Mode == FormMode.TenFt;
        }

        #region Event Handlers

        private void OnAspectRatioChanged(object sender, AspectRatioEventArgs e)
        {
            ApplyAspectRatio(e.AspectRatio);
        }

        private void OnPaletteDisplayTypeChanged(object sender, PaletteDisplayTypeEventArgs e)
		{
			// The new display type is stored globally before the palettes are shown or hidden.
			PaletteManager.GetInstance().GetDisplayType().CurrentDisplayType = e.DisplayType;
			// if hide palettes display type is selected, hide palettes. 
			// whether the global palette mode is taskbar or not doesn't matter
			PmcForm.MainForm.PaletteContainerManager.ShowPalettes(e.DisplayType != PaletteDisplayTypeEnum.AlwaysOFF);
            // Hiding the palettes also disables "send to taskbar", so the menu state is refreshed.
            UpdatePaletteTaskbarModeState();
		}

        private void OnPaletteSizeChanged(object sender, PaletteSizeEventArgs e)
        {
            UpdatePaletteSize(e.PaletteSize);
        }

		private void OnPaletteSendToTaskbar(Object sender, System.EventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;
			
			if (menuItem == null)
			{
				// will never happen;
				return;
			}
            
            // The menu item's Enabled flag is passed on as the new taskbar mode value.
            PlayerPalette.FireTaskbarModeChanged(menuItem.Enabled);
		}

        private void OnPlayCdDvd(object sender, DiskEventArgs e)
        {
            BrowseMediaHandler.GetInstance().BrowseForDisk(e.DriveLetter, e.SerialNumber);
        }

        private void OnPlayFile(Object sender, System.EventArgs e)
        {
            BrowseMediaHandler.GetInstance().BrowseForFiles();
        }

        private void OnPlayFolder(Object sender, System.EventArgs e)
        {
            BrowseMediaHandler.GetInstance().BrowseForFolder();
        }

        private void OnPlayReccordedShows(Object sender, System.EventArgs e)
        {
            BrowseMediaHandler.GetInstance().BrowseForRecordedShows();
        }
        
		private void OnMouseDownPanelUpperPalette(Object sender, MouseEventArgs e)
		{
			this.OnMouseDown(e);
		}
        
		private void OnMouseDownPanelPlayerPalette(Object sender, MouseEventArgs e)
		{
            // ReleaseCapture ends the panel's mouse capture, so the WM_NCLBUTTONDOWN sent next
            // lets Windows treat the press as a grab on the container's caption and start a normal
            // window drag of the player palette container.
            User32.ReleaseCapture();

            // A maximized main form docks the palettes, so the drag is only started while the form
            // is not maximized.
            if (!PmcForm.MainForm.IsMaximized())
            {
                IPaletteContainer container = PmcForm.MainForm.PaletteContainerManager.PlayerPaletteContainer;
                // do not change the order of the two parameters
                User32.SendMessage(container.GetContainer().Handle, User32.WM_NCLBUTTONDOWN, (IntPtr)User32.HTCAPTION, (IntPtr)0);
            }
		}

        private void OnSizeChanged(object sender, SizeEventArgs e)
        {
            ApplySize(e.ChangedSize);
        }

		private void OnMainMenuUpperPalette(object sender, System.EventArgs e)
		{
            // When the stored action is 2ft TV, the main menu leads back to TV instead of home.
            if (this.BaseForm.TransitionHelper.StoredAction == MappedAction.ACTION_TV_2FT)
            {
                this.BaseForm.TransitionHelper.OnSwitchTo(MappedAction.ACTION_TV, false);
            }
            else
            {
                this.BaseForm.TransitionHelper.OnSwitchTo(MappedAction.ACTION_HOME, false);
            }
		}

		private void OnBackUpperPalette(Object sender, System.EventArgs e)
		{
			this.BaseForm.TransitionHelper.Back();
		}

		private void OnAlwaysOnTopUpperPalette(bool newValue)
		{
            ToggleTopMost();
            // The menu check mark is synced from the actual TopMost value after the toggle, not
            // from newValue.
            ContextMenu.SetAlwaysOnTopState(PmcForm.MainForm.TopMost);
		}

		private void OnMinimizeUpperPalette(Object sender, System.EventArgs e)
		{
			PmcForm.MainForm.Minimize();
		}

		private void OnMaximizeUpperPalette(bool newValue)
		{
			if (fullScreenHandler != null)
			{
                // The frameless option depends on the maximized state, so it is refreshed after
                // each mode switch.
                fullScreenHandler.SwitchModeByUpperPalette();
				UpdateFramelessOptionState();
			}
		}

		private void OnCloseMainFormUpperPalette(Object sender, System.EventArgs e)
		{
			PmcForm.MainForm.Close();
		}

		private void OnTvUpperPalette(Object sender, System.EventArgs e)
		{
			TvUpperPaletteButtonClicked(true);
		}

        private void OnRadioUpperPalette(Object sender, System.EventArgs e)
        {
            RadioUpperPaletteButtonClicked();
        }

		private void OnTeletextUpperPalette(Object sender, System.EventArgs e)
		{
			try
			{
			    TeletextUpperPaletteButtonClicked();
			}
            catch (Exception ex)
			{
				// Any exception while opening teletext is shown to the user as missing hardware
				// support instead of being passed on.
				FatalError.Display("Your hardware does not support the teletext function.", ex.Message);
			}
		}

		private void OnEPGUpperPalette(Object sender, System.EventArgs e)
		{
		    EpgUpperPaletteButtonClicked();
		}

		private void OnMediaUpperPalette(Object sender, System.EventArgs e)
		{
			WinContextMenu contextMenu = ContextMenu.GetPlayContextMenu();

			if (contextMenu == null)
			{
				return;
			}

			// prevent the palette hiding
			DefaultPaletteVisibilitySemaphor semaphor = new DefaultPaletteVisibilitySemaphor();
			PmcForm.MainForm.AddPaletteVisibilitySemaphor(semaphor);

			Control control = (Control)sender;

			// The menu is opened at the centre of the clicked control. The cast means sender must
			// be a Control.
			contextMenu.Show(control, new Point(control.Width / 2, control.Height / 2));

			// allow the palette to be hidden
			PmcForm.MainForm.RemovePaletteVisibilitySemaphor(semaphor);
		}

		private void OnClosedModePlayerPalette(bool close)
		{
			// prevent the palette hiding
			DefaultPaletteVisibilitySemaphor semaphor = new DefaultPaletteVisibilitySemaphor();
			PmcForm.MainForm.AddPaletteVisibilitySemaphor(semaphor);

			IPaletteContainer container = PmcForm.MainForm.PaletteContainerManager.PlayerPaletteContainer;

			PlayerPaletteAnimator animator = new PlayerPaletteAnimator(playerPalette, container);

			// The height is captured before the animation changes it, so the difference can be
			// passed to TranslatePlayerPaletteVerticaly afterwards.
			int oldContainerHeight = container.GetContainer().ClientSize.Height;

			// The docked state is read before the animation and passed as forceTranslate.
			bool isDocked = DockingManager.GetInstance().IsDocked(container.Handle);

			animator.AnimateMode(close);
			// The animator is disposed straight after AnimateMode returns, before the palette
			// height is measured.
			animator.Dispose();

			// call TranslatePlayerPaletteVerticaly after the animation because the playerpalette height has changed
			TranslatePlayerPaletteVerticaly(container, oldContainerHeight - (playerPalette).GetPanel().ClientSize.Height, isDocked);

			// allow the palette to be hidden
			PmcForm.MainForm.RemovePaletteVisibilitySemaphor(semaphor);
		}

		private void OnTaskbarModePlayerPalette(bool newValue)
		{
			// Taskbar mode needs the taskbar palette. Without it the button is unchecked and the
			// user is told how to enable it.
			if (!playerPalette.InstantiatedTaskbar)
			{
				// this situation will never happen
				Logger.GetLogger().Warn("The minimize to taskbar operation was choosed although the PMC Taskbar palette is not checked.");

                if (playerPalette.TaskbarModeButtonChecked)
                {
                    playerPalette.TaskbarModeButtonChecked = false;
                }

				// The "\n" fills the first placeholder in the translated message.
				string msg = string.Format(LanguageManager.GetInstance().GetString("ENABLE_TASKBAR_MESSAGE"), "\n");
				SkinedMessageBox.ShowOkDialog(PmcForm.MainForm.GetContainer(), msg, MessageBoxIconType.Exclamation);
				return;
			}

			if (newValue)
			{
                // Entering taskbar mode again is skipped, so the container is not hidden twice.
                if (playerPalette.GetCurrentMode() != PlayerPaletteMode.TaskbarHorizontal)
                {
                    // The container is hidden and the panel detached before the global mode
                    // changes to taskbar.
                    HidePlayerPaletteContainer();
                    playerPalette.SetGlobalMode(PlayerPaletteMode.TaskbarHorizontal);
                }
			}
			else
			{
                if (playerPalette.GetCurrentMode() != PlayerPalette.GlobalPlayerState.RestoredMode)
                {
                    // The current global size is reapplied first, then the mode is restored.
                    playerPalette.SetGlobalSize(PlayerPalette.GlobalState.CurrentSize, false);
                    // first is restored
                    playerPalette.SetGlobalMode(PlayerPalette.GlobalPlayerState.RestoredMode);
                    
                    // the player palette container height has to be restored so that the palette can be shown
                    Application.DoEvents();
                    IPaletteContainer container = PmcForm.MainForm.PaletteContainerManager.PlayerPaletteContainer;
                    Control playerPaletteControl = container.GetContainer();
                    // Only the height is taken from the palette panel; the container keeps its
                    // current width.
                    playerPaletteControl.ClientSize = new Size(playerPaletteControl.ClientSize.Width, playerPalette.GetPanel().Height);

                    // then the player palette is shown
                    ShowPlayerPalleteContainer();
                }
			}

            // Taskbar mode changes whether "send to taskbar" is allowed, so the menu state is
            // refreshed.
            UpdatePaletteTaskbarModeState();
		}

        private void OnTransitionRequested(object sender, MappedActionEventArgs e)
        {
            this.BaseForm.TransitionHelper.OnSwitchTo(e.MappedAction, false);
        }

        private void OnRadioTransitionRequested(object sender, MappedActionEventArgs e)
        {
            this.BaseForm.TransitionHelper.OnSwitchToRadio(e.MappedAction);
        }

        private void OnTvTransitionRequested(object sender, MappedActionEventArgs e)
        {
            this.BaseForm.TransitionHelper.OnSwitchToTv(e.MappedAction);
        }

        private void OnMusicTransitionRequested(object sender, MappedActionEventArgs e)
        {
            this.BaseForm.TransitionHelper.OnSwitchToMusic(e.MappedAction);
        }

        private void OnMovieTransitionRequested(object sender, MappedActionEventArgs e)
        {
            this.BaseForm.TransitionHelper.OnSwitchToMovie(e.MappedAction);
        }

        private void OnPhotoTransitionRequested(object sender, MappedActionEventArgs e)
        {
            this.BaseForm.TransitionHelper.OnSwitchToPhoto(e.MappedAction);
        }

        #endregion

		private void HidePlayerPaletteContainer()
		{
            IPaletteContainer playerPaletteContainer = PmcForm.MainForm.PaletteContainerManager.PlayerPaletteContainer;
            playerPaletteContainer.IsVisible = false;

            Control playerPaletteControl = playerPalette.GetPanel();
            // The panel is undocked and unparented so it no longer sits in the hidden container.
            playerPaletteControl.Dock = DockStyle.None;
            playerPaletteControl.Parent = null;
		}
        
		private void ShowPlayerPalleteContainer()
		{
            if (playerPalette == null)
			{
				return;
			}

			PaletteContainerManager paletteContainerManager = PmcForm.MainForm.PaletteContainerManager;

            IPaletteContainer container = paletteContainerManager.PlayerPaletteContainer;
			// The palette is put back into its container before ShowPalettes makes the containers
			// visible.
			SetUpPalette(container, playerPalette);

			// important: ShowPalettes() has to be called before calling playerPalette.RefreshBridgePlayerPalette
			paletteContainerManager.ShowPalettes();
		}

		/// <summary>
		/// Fired when the context link is clicked. Some items in the ContextMenu will
		/// be marked as selected, depending on the current state.
		/// </summary>
		private void OnContextMenuPopup(object sender, System.EventArgs e)
		{
			ContextMenu.SelectActiveAspectRatio(GetActiveAspectRatio());
			ContextMenu.SelectActiveSize(GetActiveSize());
			ContextMenu.SelectPlayerPaletteSize(GetPaletteSize());
		}
        
		private void OnAlwaysOnTopSelected(Object sender, System.EventArgs e)
		{
            ToggleTopMost();
            upperPalette.CheckedAlwaysOnTop = PmcForm.MainForm.TopMost;
		}

		private void OnFramelessChanged(object sender, FramelessEventArgs e)
		{
			PmcForm.MainForm.SetBorder(e.Frameless);
		}

		private void OnExitSelected(Object sender, System.EventArgs e)
		{
            OnCloseMainFormUpperPalette(null, null);
		}
        
		private void OnWindowMaximizedStateChanged(bool isMaximized)
		{
			HidePalettesIfNecessary();
		}

		#region upper/player palette init/uninit
        
		private void InitializePlayerPalette()
		{
			if (playerPalette == null)
			{
				return;
			}

			// attach event handlers
			playerPalette.ClosedMode += new CheckedChangedHandler(OnClosedModePlayerPalette);
			playerPalette.TaskbarMode += new CheckedChangedHandler(OnTaskbarModePlayerPalette);
            playerPalette.MouseDownPanel += new MouseEventHandler(OnMouseDownPanelPlayerPalette);

			this.playerPalette.Initialize();
		}

        private void InitializeUpperPalette()
		{
            // set the state BEFORE attaching the event handlers
			upperPalette.CheckedMaximizeButton = PmcForm.MainForm.IsMaximized();
            upperPalette.CheckedAlwaysOnTop = PmcForm.MainForm.TopMost;

			// attach event handlers
					
			upperPalette.MouseDownPanel += new MouseEventHandler(OnMouseDownPanelUpperPalette);
			
			upperPalette.MainMenu += new EventHandler(OnMainMenuUpperPalette);
			
			// The Back button handler is attached only in 10ft mode.
			if (IsTenFtFormMode())
			{
				upperPalette.Back += new EventHandler(OnBackUpperPalette);
			}

			upperPalette.AlwaysOnTop += new CheckedChangedHandler(OnAlwaysOnTopUpperPalette);

			upperPalette.Minimize += new EventHandler(OnMinimizeUpperPalette);
			upperPalette.Maximize += new CheckedChangedHandler(OnMaximizeUpperPalette);

			upperPalette.CloseMainForm += new EventHandler(OnCloseMainFormUpperPalette);

			upperPalette.Tv += new EventHandler(OnTvUpperPalette);
            upperPalette.Radio += new EventHandler(OnRadioUpperPalette);
			upperPalette.Media += new EventHandler(OnMediaUpperPalette);
			upperPalette.Epg += new EventHandler(OnEPGUpperPalette);

			bool hasTeletext = TeletextController.HasTeletext();

			// The teletext handler is attached only when teletext hardware is reported, matching
			// the button visibility set below.
			if (hasTeletext)
			{
				upperPalette.Teletext += new EventHandler(OnTeletextUpperPalette);
			}
			
			upperPalette.ShowTeletextButton = hasTeletext;
			
			// check if there any analog, digital tv channels and radio channels
			bool haveTvChannels = TvController.HaveChannels();
			upperPalette.EnabledTvButton = haveTvChannels;
            upperPalette.EnabledEpgButton = haveTvChannels;
			// don't take only digital channels
			// if there are no Dvbt channels then the ATVGrabber should be disabled
			upperPalette.EnabledTeletextButton = haveTvChannels;
			
			// check if there any radio fm or dab channels
			upperPalette.EnabledRadioButton = RadioController.HaveChannels();
		}
        
		#endregion

		#region upper/player palette uninit/init
		
		private void UninitializePlayerPalette()
		{
			if (playerPalette == null)
			{
				return;
			}

			// detach event handlers
			playerPalette.ClosedMode -= new CheckedChangedHandler(OnClosedModePlayerPalette);
			playerPalette.TaskbarMode -= new CheckedChangedHandler(OnTaskbarModePlayerPalette);
            playerPalette.MouseDownPanel -= new MouseEventHandler(OnMouseDownPanelPlayerPalette);

			playerPalette.Uninitialize();
		}

		private void UninitializeUpperPalette()
		{
			upperPalette.MouseDownPanel -= new MouseEventHandler(OnMouseDownPanelUpperPalette);
			upperPalette.MainMenu -= new EventHandler(OnMainMenuUpperPalette);
			upperPalette.Back -= new EventHandler(OnBackUpperPalette);
			upperPalette.AlwaysOnTop -= new CheckedChangedHandler(OnAlwaysOnTopUpperPalette);
			upperPalette.Minimize -= new EventHandler(OnMinimizeUpperPalette);
			upperPalette.Maximize -= new CheckedChangedHandler(OnMaximizeUpperPalette);
			upperPalette.CloseMainForm -= new EventHandler(OnCloseMainFormUpperPalette);
			upperPalette.Tv -= new EventHandler(OnTvUpperPalette);
            upperPalette.Radio -= new EventHandler(OnRadioUpperPalette);
            upperPalette.Media -= new EventHandler(OnMediaUpperPalette);
			upperPalette.Epg -= new EventHandler(OnEPGUpperPalette);

			if (TeletextController.HasTeletext())
			{
				upperPalette.Teletext -= new EventHandler(OnTeletextUpperPalette);
			}
		}

		#endregion

		#region fullscreenhandler init/uninit
        
		private void InitializeFullScreenHandler()
		{
			if (fullScreenHandler == null)
			{
				return;
			}

			// The handler needs the form panel before its events can be used.
			fullScreenHandler.FullscreenPanel = this.BaseForm.GetPanel();
			fullScreenHandler.OverlayFillModeChanged += new OverlayFillModeChangedEventHandler(OnOverlayFillModeChanged);
			fullScreenHandler.WindowMaximizedStateChanged += new WindowMaximizedStateChangedEventHandler(OnWindowMaximizedStateChanged);
		}
        
		private void UninitializeFullScreenHandler()
		{
			if (fullScreenHandler == null)
			{
				return;
			}

			fullScreenHandler.OverlayFillModeChanged -= new OverlayFillModeChangedEventHandler(OnOverlayFillModeChanged);
			fullScreenHandler.WindowMaximizedStateChanged -= new WindowMaximizedStateChangedEventHandler(OnWindowMaximizedStateChanged);
			// Clearing the field makes HandleKeyDown and OnMaximizeUpperPalette skip the handler
			// after teardown.
			fullScreenHandler = null;
		}

		#endregion

		#region common controls

		/// <summary>
		/// Initializes the common controls.
		/// </summary>
		private void InitializeCommonControls()
		{
			if (commonControls == null)
			{
				return;
			}
			
			commonControls.Initialize();
		}

		/// <summary>
		/// Uninitializes the common controls.
		/// </summary>
		private void UninitializeCommonControls()
		{
			if (commonControls == null)
			{
				return;
			}
			
			commonControls.Uninitialize();
			// Clearing the field means a second uninitialize does nothing.
			commonControls = null;
		}

		#endregion

		/// <summary>
		/// Updates the state of the frameless option. 
		/// Normally this function is called when the form is made maximized or restored.
		/// </summary>
		private void UpdateFramelessOptionState()
		{
			// don't show the frameless option if the form is maximized
			ContextMenu.EnableFrameless = !PmcForm.MainForm.IsMaximized();
		}

		/// <summary>
		/// Switches to 2ft tv and shows the given window.
		/// </summary>
        protected void ShowTv2ftAndWindow(BaseForm aForm)
        {
            // prevent the palette hiding
            DefaultPaletteVisibilitySemaphor semaphor = new DefaultPaletteVisibilitySemaphor();
            PmcForm.MainForm.AddPaletteVisibilitySemaphor(semaphor);

            TvUpperPaletteButtonClicked(false);
            PmcForm.MainForm.FloatingContainerManager.ShowModelessContainer(aForm, false, null);

            // allow the palette to be hidden
            PmcForm.MainForm.RemovePaletteVisibilitySemaphor(semaphor);
        }

        /// <summary>
        /// Shows the given window.
        /// </summary>
        protected void Show2ftWindow(BaseForm aForm)
        {
            // prevent the palette hiding
            DefaultPaletteVisibilitySemaphor semaphor = new DefaultPaletteVisibilitySemaphor();
            PmcForm.MainForm.AddPaletteVisibilitySemaphor(semaphor);

            PmcForm.MainForm.FloatingContainerManager.ShowModelessContainer(aForm, false, null);

            // allow the palette to be hidden
            PmcForm.MainForm.RemovePaletteVisibilitySemaphor(semaphor);
        }

		/// <summary>
		/// Adjusts the required palettes so that the palettes will be arranged correctly.
		/// </summary>
		private void SetUpPalettes()
		{
			PaletteContainerManager paletteContainerManager = PmcForm.MainForm.PaletteContainerManager;

            SetUpPalette(paletteContainerManager.UpperPaletteContainer, upperPalette);
			
            if (playerPalette != null)
			{
                // The global size is applied before the global mode, the same order used when
                // leaving taskbar mode.
                playerPalette.SetGlobalSize(PlayerPalette.GlobalState.CurrentSize, false);
                playerPalette.SetGlobalMode(PlayerPalette.GlobalPlayerState.CurrentMode);
			}
            
            // In taskbar mode the player palette is not hosted in the container, so the container
            // is left alone. With no player palette, SetUpPalette below receives null and empties
            // the container.
            if (playerPalette == null || (playerPalette != null && !PlayerPalette.IsTaskbarMode))
            {
                Control playerPaletteControl = paletteContainerManager.PlayerPaletteContainer.GetContainer();

                int oldContainerHeight = playerPaletteControl.ClientSize.Height;
                
                if (playerPalette != null)
                {
                    // The offset is the old container height minus the new panel height. For
                    // example, a 60 pixel container and a 40 pixel panel give +20.
                    // TranslatePlayerPaletteVerticaly only moves anything while the main form is
                    // maximized.
                    TranslatePlayerPaletteVerticaly(paletteContainerManager.PlayerPaletteContainer, oldContainerHeight - playerPalette.GetPanel().ClientSize.Height, false);
                }
                
                SetUpPalette(paletteContainerManager.PlayerPaletteContainer, playerPalette);
            }

            // A missing palette gives its container a minimum width of 0.
            paletteContainerManager.UpperPaletteContainer.MinWidth = (upperPalette != null ? upperPalette.MinWidth : 0);
            paletteContainerManager.PlayerPaletteContainer.MinWidth = (playerPalette != null ? playerPalette.MinWidth : 0);
		}

		/// <summary>
		/// Initializes the given paletteContainer with the given palette if the given palette is not null (the panel of
		/// the palette held before, the previous form's, leaves it first), otherwise, removes all the palettes from the
		/// given paletteContainer.
		/// </summary>
		private void SetUpPalette(IPaletteContainer aPaletteContainer, BasePalette aPalette)
		{
			if (aPalette != null)
			{
                Control paletteControl = aPalette.GetPanel();
                Control paletteContainerControl = aPaletteContainer.GetContainer();
                if (paletteControl.Parent != paletteContainerControl)
                {
                    aPaletteContainer.RemovePalette();
                }
                // The container is sized to the palette height before the palette is docked with
                // Fill, so docking does not shrink the palette.
                paletteContainerControl.ClientSize = new Size(paletteContainerControl.ClientSize.Width, aPalette.GetPanel().Height);
                paletteControl.Parent = paletteContainerControl;
                paletteControl.Dock = DockStyle.Fill;
                paletteControl.Refresh();
			}
			else
			{
				// A null palette empties the container.
				aPaletteContainer.RemovePalette();
			}
		}

		private bool IsMouseOverPalette(BasePalette aPalette)
		{
			if (aPalette == null)
			{
				return false;
			}
			
			return aPalette.IsMouseOver();
		}

		/// <summary>
		/// Toggles the "top-most" option of the current form.
		/// </summary>
		private void ToggleTopMost()
		{
			PmcForm.MainForm.TopMost = !PmcForm.MainForm.TopMost;
		}

		private void HidePalettesIfNecessary()
		{
			// FullScreenHandler is dereferenced without a null check, so this relies on the
			// handler still being set when the events fire.
			bool hide = FullScreenHandler.IsSwitchingByKeyboard && PmcForm.MainForm.IsMaximized();

			if (hide)
			{
				PmcForm.MainForm.PaletteContainerManager.ShowPalettes(false);
			}
		}

		/// <summary>
		/// Updtes the aviability of the palette send to taskbar option.
		/// </summary>
		private void UpdatePaletteTaskbarModeState()
		{
			PaletteDisplayTypeEnum displayType = PaletteManager.GetInstance().GetDisplayType().CurrentDisplayType;
            // "Send to taskbar" is offered only when a player palette exists, is not already in
            // taskbar mode and the palettes are not hidden.
            ContextMenu.EnablePaletteSendToTaskbar = (PlayerPalette == null || PlayerPalette.IsTaskbarMode || displayType == PaletteDisplayTypeEnum.AlwaysOFF) ? false : true;
		}

		/// <summary>
		/// Updates the state of the palette size when the popup is opened.
		/// It updates the aviability of the sizes.
		/// </summary>
		private void UpdatePaletteSizeState()
		{
			// All three size options follow the presence of the upper palette.
			ContextMenu.EnablePaletteNormal = ContextMenu.EnablePaletteMedium = ContextMenu.EnablePaletteLarge = (upperPalette != null);
		}
		
        /// <summary>
        /// Updates the size of the palettes.
        /// </summary>
        /// <param name="aSize">The new palette size.</param>
		private void UpdatePaletteSize(PaletteSize aSize)
		{
            if (upperPalette != null)
			{
                // calculate the offsets of movement
                IPaletteContainer upperPaletteContainer = PmcForm.MainForm.PaletteContainerManager.UpperPaletteContainer;
                // The container height is captured before the resize so the difference can be
                // applied afterwards. For example, 30 before and 40 after give an offset of -10.
                int offsetUpperY = upperPaletteContainer.GetContainer().Height;

                UpdateUpperPaletteSize(aSize);

                // The upper palette is translated only when the form is not maximized, which is
                // the opposite condition to the player palette translation.
                TranslateUpperPaletteVerticaly(upperPaletteContainer, offsetUpperY - upperPaletteContainer.GetContainer().Height);
			}

            if (playerPalette != null)
            {
                UpdatePlayerPaletteSize(aSize);
			}
		}

        /// <summary>
        /// Updates the size of the upper palette.
        /// </summary>
        /// <param name="aSize">The new palette size.</param>
        private void UpdateUpperPaletteSize(PaletteSize aSize)
        {
            IPaletteContainer upperPaletteContainer = PmcForm.MainForm.PaletteContainerManager.UpperPaletteContainer;

            // The palette is detached from its container before it is resized and reinitialized,
            // then attached again at its new height.
            SetUpPalette(upperPaletteContainer, null);
            upperPalette.SetGlobalSize(aSize, true);
            PaletteManager.GetInstance().ReinitializeUpperPalette();
            
            upperPaletteContainer.GetContainer().Height = upperPalette.GetPanel().Height;

            SetUpPalette(upperPaletteContainer, upperPalette);
        }

        /// <summary>
        /// Updates the size of the player palette.
        /// </summary>
        /// <param name="aSize">The new palette size.</param>
        private void UpdatePlayerPaletteSize(PaletteSize aSize)
        {
            // In taskbar mode the palette has no container to resize or move, so only its size is
            // changed and the bridge palette is refreshed.
            if (PlayerPalette.IsTaskbarMode)
            {
                playerPalette.SetGlobalSize(aSize, true);
                PaletteManager.GetInstance().ReinitializePlayerPalette(playerPalette.GetType());
                playerPalette.RefreshBridgePlayerPalette();
                return;
            }

            IPaletteContainer playerPaletteContainer = PmcForm.MainForm.PaletteContainerManager.PlayerPaletteContainer;
            // The old height must be read before SetUpPalette(null) and the resize change it.
            // Otherwise the translation offset would be zero.
            int oldPlayerContainerHeight = playerPaletteContainer.GetContainer().ClientSize.Height;

            SetUpPalette(playerPaletteContainer, null);
            playerPalette.SetGlobalSize(aSize, true);
            PaletteManager.GetInstance().ReinitializePlayerPalette(playerPalette.GetType());

            // The container is moved by the height difference before the container is resized to
            // the new panel height.
            TranslatePlayerPaletteVerticaly(playerPaletteContainer, oldPlayerContainerHeight - playerPalette.GetPanel().ClientSize.Height, false);

            Control playerPaletteControl = playerPaletteContainer.GetContainer();
            playerPaletteControl.ClientSize = new Size(playerPaletteControl.ClientSize.Width, playerPalette.GetPanel().Height);

            SetUpPalette(playerPaletteContainer, playerPalette);
        }

        private void TranslatePlayerPaletteVerticaly(IPaletteContainer aPaletteContainer, int offsetY, bool forceTranslate)
		{
            if (PmcForm.MainForm.IsMaximized())
            {
                DockingManager.GetInstance().TranslateVertically(aPaletteContainer.Handle, offsetY, forceTranslate);
            }
        }

        /// <summary>
        /// Makes the necessary translation, when the upper palette is changed.
        /// </summary>
        /// <param name="aPaletteContainer">The container</param>
        /// <param name="offsetY">The offset which will be translated.</param>
        private void TranslateUpperPaletteVerticaly(IPaletteContainer aPaletteContainer, int offsetY)
        {
            if (!PmcForm.MainForm.IsMaximized())
            {
                DockingManager.GetInstance().TranslateVertically(aPaletteContainer.Handle, offsetY, false);
            }
        }

		private CommonControls commonControls;
		private FullScreenHandler fullScreenHandler;
		private BaseContextMenu contextMenu;
		private UpperPalette upperPalette;
        private PlayerPalette playerPalette;
	}
}
