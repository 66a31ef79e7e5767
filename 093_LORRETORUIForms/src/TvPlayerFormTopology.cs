/*
 * Adds TV behaviour to the channel player form topology: teletext display modes,
 * picture-in-picture (PIP) players, and live signal readouts on the on-screen display. Initialize
 * wires the teletext controller, OSD overlay, palette, player arranger and PIP selector to
 * handlers in this class, and locks PIP creation until InitPlayback unlocks it. Uninitialize
 * detaches them in roughly reverse order and calls the base last. After each PIP or fill-mode
 * change, UpdateUIState recomputes the shared canCreatePip flag, and the context menu, palette and
 * PIP selector read that flag. Window activation goes through ActivatePlayer, and CreatePipPlayer
 * can force one activation through the forceNextPlayerActivation flag. A one-second timer
 * refreshes signal strength and quality and the channel info dialog.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

using LORRETOR.Controller;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.UI;
using LORRETOR.UI.FX;
using LORRETOR.Logging;
using LORRETOR.Typedefs;
using LORRETOR.UI.Palettes;
using LORRETOR.Controller.Tv;

namespace LORRETOR.UI.Forms
{
  /// <summary>
  /// Implements a form topology for the TV application
  /// </summary>
  public class TvPlayerFormTopology : ChannelPlayerFormTopology
  {
    /// <summary>
    /// Created and started in Initialize with a 1000 ms interval, and each tick runs
    /// OnSignalParamsUpdate. Uninitialize stops and disposes it.
    /// </summary>
    private Timer signalParamsUpdateTimer;
    /// <summary>
    /// Set only between BrowseForChannel and OnBrowserDialogDone. While it is non-null,
    /// BrowseForChannel returns at once, so only one channel browser is open at a time.
    /// </summary>
    private TvChannelBrowserController browserController = null;

    /// <summary>
    /// Cached result of UpdateUIState: true only when the controller reports a free player and the
    /// overlay fills the window. The REPEAT key, the context menu, the palette button and the PIP
    /// selector's CanCreateNewPip delegate all read this copy, so it is stale until UpdateUIState
    /// runs again.
    /// </summary>
    private bool canCreatePip;
   
    public TvPlayerFormTopology(BaseForm aBaseForm, Type aPlayerPaletteType) : base(aBaseForm, aPlayerPaletteType)
    {     
    }

    /// <summary>
    /// Passes a null palette type to the main constructor.
    /// </summary>
    public TvPlayerFormTopology(BaseForm aBaseForm) : this(aBaseForm, null)
    {
    }

    public override void Initialize()
    {
      // The base runs first, so channelPlayerController and the overlay support exist before the
      // TV-specific wiring below.
      base.Initialize();

      InitializeOsdOverlay();

      TvController tvcontroller = channelPlayerController as TvController;
      if (tvcontroller != null)
      {
        tvcontroller.LockPip = true; // prevent Pip creation until teletext pal is initialized

        // The teletext controller pushes rendered pages to OnTeletextPageChanged. The three
        // delegates let it ask the player arranger which player is main or active and which
        // container holds it.
        tvcontroller.Teletext.PageChanged += new TeletextPageChangedEventHandler(OnTeletextPageChanged);
        tvcontroller.Teletext.TeletextDisplayModeChanged += new EventHandler(OnTeletextDisplayModeChanged);
        tvcontroller.Teletext.GetContainerIdForPlayer = new GetContainerIdForPlayerHandler(GetContainerIdForPlayer);
        tvcontroller.Teletext.GetMainPlayerInfo = new GetPlayerInfoHandler(GetMainPlayerInfo);
        tvcontroller.Teletext.GetCurrentPlayerInfo = new GetPlayerInfoHandler(GetCurrentPlayerInfo);

        // Mouse and number input on the teletext overlay are routed only when an overlay was
        // created.
        if (OsdOverlay != null)
        {
          OsdOverlay.MouseMoveOnText += new TeletextOsd.MouseMoveOnTextHandler(OnMouseMoveTeletextOsd);
          OsdOverlay.MouseDownOnText += new TeletextOsd.MouseDownOnTextHandler(OnMouseDownTeletextOsd);
          OsdOverlay.NumberChanged += new TeletextOsd.NumberChangedHandler(OnNumberChangedTeletextOsd);
          OsdOverlay.UpdateNumericInputDisplay += new TeletextOsd.UpdateNumericInputDisplayHandler(OnUpdateNumericInputDisplay);
        }
      }

      // The PIP selector is wired here only if it is already open. OnClickPipSelector wires a
      // selector it creates later.
      InitializePlayerPalette();
      InitializePlayerArranger();
      InitializePipSelectorDialog();

      // update OSD timer
      signalParamsUpdateTimer = new System.Windows.Forms.Timer();
      // 1000 ms gives one refresh per second of the signal values and the channel info dialog.
      signalParamsUpdateTimer.Interval = 1000;
      signalParamsUpdateTimer.Tick += new EventHandler(OnSignalParamsUpdate);
      signalParamsUpdateTimer.Start();
    }

    public override void InitPlayback()
    {
      // Base playback init comes first, so PIP creation is unlocked only once a player is running.
      base.InitPlayback();

      TvController tvcontroller = channelPlayerController as TvController;
      if (tvcontroller != null)
      {
        tvcontroller.LockPip = false; // allow Pip creation

        // open Teletext OSD if needed
        if (tvcontroller.Teletext.AutoOpen)
        {
          // AutoOpen is cleared before opening, so the automatic open happens only once. From mode
          // None, TeletextUpperPaletteButtonClicked restores the last mode and shows the
          // navigator.
          tvcontroller.Teletext.AutoOpen = false;
          TeletextUpperPaletteButtonClicked();
        }
      }

      // canCreatePip and menu states are recomputed before PIP windows are shown or hidden for the
      // current fill mode.
      UpdateUIState();
      UpdatePipVisibleState();
    }

    public override void Uninitialize()
    {      
      // The shared channel picker is closed only when its current tag is this instance.
      // BrowseForChannel passes this instance to PickItem.
      if (TvChannelBrowser2ftUI.CurrentTag == this)
      {
        TvChannelBrowser2ftUI.ClosePicker();
      }

      TvController tvcontroller = channelPlayerController as TvController;
      if (tvcontroller != null)
      {
        // The mode is reset while OnTeletextDisplayModeChanged is still attached, so any change
        // notification it raises can still close the teletext windows.
        tvcontroller.Teletext.TeletextDisplayMode = TeletextDisplayMode.None;
        tvcontroller.Teletext.PageChanged -= new TeletextPageChangedEventHandler(OnTeletextPageChanged);
        tvcontroller.Teletext.TeletextDisplayModeChanged -= new EventHandler(OnTeletextDisplayModeChanged);
        tvcontroller.Teletext.GetContainerIdForPlayer = null;
        tvcontroller.Teletext.GetMainPlayerInfo = null;
        tvcontroller.Teletext.GetCurrentPlayerInfo = null;

        if (OsdOverlay != null)
        {
          OsdOverlay.MouseMoveOnText -= new TeletextOsd.MouseMoveOnTextHandler(OnMouseMoveTeletextOsd);
          OsdOverlay.MouseDownOnText -= new TeletextOsd.MouseDownOnTextHandler(OnMouseDownTeletextOsd);
          OsdOverlay.NumberChanged -= new TeletextOsd.NumberChangedHandler(OnNumberChangedTeletextOsd);
        }
      }

      // The null check covers an Uninitialize call that was never preceded by Initialize.
      if (signalParamsUpdateTimer != null)
      {
        signalParamsUpdateTimer.Stop();
        signalParamsUpdateTimer.Dispose();
      }

      // Teardown runs overlay, palette, arranger and selector first, and the base goes last, the
      // reverse of Initialize where the base went first.
      UninitializeOsdOverlay();
      UninitializePlayerPalette();
      UninitializePlayerArranger();
      UninitializePipSelectorDialog();

      base.Uninitialize();
    }

    public override bool CheckForAvailablePlayers()
    {
      // The base result is returned unchanged. This override only adds a localized warning when no
      // TV player is available.
      bool result = base.CheckForAvailablePlayers();
      if (!result)
      {
        string message = BraviVia.Translation.LanguageManager.GetInstance().GetString("NO_TV_PLAYER_AVAILABLE");
        SkinedMessageBox.ShowOkDialog(PmcForm.MainForm.GetContainer(), message, MessageBoxIconType.Exclamation);        
      }

      return result;
    }

    /// <summary>
    /// Handle the KeyDown event and recognizes the predefined key combinations.
    /// </summary>   
    public override void HandleKeyDown(KeyEventArgs e)
    {
      // stop if the event was already handled by the sub controller
      if (e.Handled)
      {
        return;
      }

      // Key handling: REPEAT creates a PIP when allowed. SHUFFLE closes the active PIP in fill
      // mode. THUMBNAIL moves the active PIP's content into the main player. SELECT cycles
      // activation through the players. SHUFFLE, REPEAT and THUMBNAIL never reach the base handler
      // even when their inner condition fails. SELECT outside fill mode falls through to the base
      // handler instead.
      if (MappedKey.REPEAT.IsEqual(e))
      {
        if (canCreatePip)
        {
          CreatePipPlayer();
          // After a PIP window appears, focus is returned to the main form.
          PmcForm.MainForm.SetActivated();
        }       
      }
      else if (MappedKey.SHUFFLE.IsEqual(e))
      {
        if (this.PlayerArranger.IsActivePipWindow && FullScreenHandler.OverlayFillsWindow)
        {
          CloseActivePipPlayer();
        }
      }
      else if (MappedKey.THUMBNAIL.IsEqual(e))
      {
        if (this.PlayerArranger.IsActivePipWindow)
        {
          ChangeMainPlayerContent(this.PlayerArranger.GetActivePipPlayer());
        }
      }
      else if (MappedKey.SELECT.IsEqual(e) && FullScreenHandler.OverlayFillsWindow)
      {
        if (this.PlayerArranger.HasChildPlayers)
        {
          // GetNextPlayer provides the cycling order, and ActivatePlayer ignores the call if that
          // player is already active.
          ActivatePlayer(this.PlayerArranger.GetNextPlayer());
        }
      }
      else if (MappedKey.TOGGLE_TELETEXT_DEBUG.IsEqual(e))
      {
        TvController.Teletext.ToggleDebugWindow();
      }
      else
      {
        base.HandleKeyDown(e);
      }
    }

    public void CloseAllPips(bool hideIfCannotClose, bool forceClose)
    {
      // close all pip players
      if (!forceClose && !channelPlayerController.CanShutdownPip())
      {
        string message = BraviVia.Translation.LanguageManager.GetInstance().GetString("WARN_STOP_RECORDING_ALL_PIPS");

        // ask the user before closing
        MessageBoxResult res = SkinedMessageBox.ShowYesNoDialog(PmcForm.MainForm.GetContainer(), message, MessageBoxIconType.Warning);
        // Only the first button counts as consent. On any other answer, hideIfCannotClose decides
        // whether the PIPs are hidden instead of closed, or left as they are.
        if (res != MessageBoxResult.FirstButton)
        {
          if (hideIfCannotClose)
          {
            PlayerArranger.UpdatePipVisibleState(false);
          }
          return;
        }
      }

      // The arranger closes the PIP windows before the controller shuts the PIP players down.
      // UpdateUIState then re-enables creation if a player became free.
      this.PlayerArranger.CloseAllPipPlayers();
      channelPlayerController.ShutdownPip();

      UpdateUIState();
    }

    public void ChangeMainPlayerContent(Control player)
    {
      // The content swap comes before activation, so the main player is the one activated
      // afterwards.
      ChangePlayerContent(player);
      ActivatePlayer(this.PlayerArranger.MainPlayer);
      PmcForm.MainForm.SetActivated();
    }

    protected override bool IsTvPlaying
    {
      get
      {
        // This topology always reports TV as playing.
        return true;
      }
    }

    protected override void OnOverlayFillModeChanged(bool overlayFillsWindow)
    {
      base.OnOverlayFillModeChanged(overlayFillsWindow);

      // Both canCreatePip and PIP visibility depend on the fill mode, so both are refreshed
      // whenever it changes.
      UpdateUIState();
      UpdatePipVisibleState();
    }

    protected override void OnNumericInputChanged(object sender, EventArgs e)
    {
      // A temporary number is only echoed on the OSD while digits are still being typed. The
      // switch happens when the number is final.
      if (NumericInput.IsTempNumber)
      {
        if (OsdContainer != null)
        {
          OsdContainer.UpdateNumericInput(NumericInput.Number.ToString());
        }
      }
      else
      {
        // 0 selects the A/V video input rather than a channel. For example, a final 0 shows "A/V"
        // and calls SwitchToVideoInput, while a final 12 shows "12" and switches to channel 12.
        if (NumericInput.Number == 0)
        {
          if (OsdContainer != null)
          {
            OsdContainer.UpdateNumericInput("A/V");
          }

          TvController.SwitchToVideoInput();
        }
        else
        {
          if (OsdContainer != null)
          {
            OsdContainer.UpdateNumericInput(NumericInput.Number.ToString());
          }

          channelPlayerController.SwitchToChannel(NumericInput.Number);
        }

        NumericInput.Start();
      }
    }

    protected override void TvUpperPaletteButtonClicked(bool onlyTv)
    {
      // With onlyTv, teletext is turned off and the EPG dialog closed before anything else.
      if (onlyTv)
      {
        TvController.Teletext.TeletextDisplayMode = TeletextDisplayMode.None;
        PmcForm.MainForm.FloatingContainerManager.CloseDialog(typeof(EpgMain2ftUI));
      }

      // The base palette behaviour runs only in ten-foot form mode.
      if (IsTenFtFormMode())
      {
        base.TvUpperPaletteButtonClicked(onlyTv);
      }
    }

    protected override ChannelPlayerController CreateChannelPlayerController()
    {
      return ControllerManager.GetInstance().CreateTvController();
    }

    protected override ChannelPlayerOsdContainer CreateOsdContainer()
    {
      return new TvOsdContainer();
    }

    protected override void BrowseForChannel(IChannelItem aCurrentChannelItem, GetBrowseResultHandler aHandler)
    {
      // This guard stops a second browser session from replacing the controller and its
      // subscription while one is open.
      if (browserController != null)
      {
        return;
      }

      Cursor.Current = Cursors.WaitCursor;
      // The controller's SelectionChanged events are forwarded live through
      // OnBrowserControllerSelectionChanged. OnBrowserDialogDone releases the controller and
      // clears the field.
      browserController = ControllerManager.GetInstance().CreateTvChannelBrowserController();
      browserController.SelectionChanged += OnBrowserControllerSelectionChanged;

      TvChannelBrowser2ftUI.PickItem(aCurrentChannelItem, aHandler, true, this, false);
    }

    protected override void ChannelSwitched(string aNewChannelName, bool realSwitch)
    {
      // Menu and palette state are refreshed on every switch, whether or not the channel really
      // changed.
      UpdateUIState();
      
      if (realSwitch)
      {
        // Both casts are used without null checks. The code relies on CreateOsdContainer producing
        // a TvOsdContainer and the controller being a TvController.
        TvOsdContainer tvosdcontainer = this.OsdContainer as TvOsdContainer;
        TvController tvcontroller = this.channelPlayerController as TvController;

        // The language text stays empty when the channel has no languages.
        String languageInfo = string.Empty;
        if (tvcontroller.HasLanguages)
        {
          languageInfo = tvcontroller.ActiveLanguage.LanguageAsString;
        }

        tvosdcontainer.UpdateLanguage(languageInfo);

        // Only non-negative readings are shown. The true flag here differs from the false flag the
        // timer passes on each tick.
        if (channelPlayerController.SignalStrength >= 0)
        {
          tvosdcontainer.UpdateSignalStrength(channelPlayerController.SignalStrength, true);
        }
        if (channelPlayerController.SignalQuality >= 0)
        {
          tvosdcontainer.UpdateSignalQuality(channelPlayerController.SignalQuality, true);
        }    
      }

      // The base notification runs after the TV OSD fields are updated.
      base.ChannelSwitched(aNewChannelName, realSwitch);
    }

    protected override void InitializeContextMenu()
    {
      base.InitializeContextMenu();

      // PIP and snapshot menu items are routed to this class. UninitializeContextMenu removes the
      // same handlers.
      ContextMenu.CreatePip += new EventHandler(OnClickCreatePip);
      ContextMenu.CloseActivePip += new EventHandler(OnClickCloseActivePip);
      ContextMenu.CloseAllPips += new EventHandler(OnClickCloseAllPips);
      ContextMenu.Snapshot += new EventHandler(OnClickSnapshot);
      ContextMenu.PipSelector += new EventHandler(OnClickPipSelector);
      ContextMenu.PipWindowActivate += new PipWindowHandler(OnPipWindowActivate);

      // HaveChannels is checked once here, so these four items keep the state they had when the
      // menu was built.
      bool haveChannels = TvController.HaveChannels();
      ContextMenu.EnablePlayPause = haveChannels;
      ContextMenu.EnableMute = haveChannels;
      ContextMenu.EnableNext = haveChannels;
      ContextMenu.EnablePrevious = haveChannels;
    }

    protected override void UninitializeContextMenu()
    {
      ContextMenu.CreatePip -= new EventHandler(OnClickCreatePip);
      ContextMenu.CloseActivePip -= new EventHandler(OnClickCloseActivePip);
      ContextMenu.CloseAllPips -= new EventHandler(OnClickCloseAllPips);
      ContextMenu.Snapshot -= new EventHandler(OnClickSnapshot);
      ContextMenu.PipSelector -= new EventHandler(OnClickPipSelector);
      ContextMenu.PipWindowActivate -= new PipWindowHandler(OnPipWindowActivate);

      base.UninitializeContextMenu();
    }

    protected override void OnActionsChanged(object sender, EventArgs e)
    {
      base.OnActionsChanged(sender, e);

      // Without a palette the method returns early, which also skips the context menu snapshot
      // flag.
      if (PlayerPalette == null)
      {
        return;
      }
      
      // update buttons of player palette      
      if (TvController != null)
      {
        // Snapshots are enabled only while something plays and the controller supports snapshots.
        // The palette button and the menu item share one value.
        bool canTakeSnapshot = TvController.IsPlaying(null) && TvController.HasSnapshot;
        PlayerPalette.EnabledSnapshotButton = canTakeSnapshot;
        ContextMenu.EnableSnapshot = canTakeSnapshot;
      }
    }

    protected override bool IsRecording(bool instant)
    {
      return TvController.IsRecording(instant);
    }

    protected override bool IsRecording(bool instant, Control aPlayer)
    {
      return TvController.IsRecording(instant, aPlayer);
    }

    protected override void OnPlayerInitialized()
    {
      base.OnPlayerInitialized();

      // Teletext is pointed at the controller's active player once the base has finished player
      // initialization.
      TvController.Teletext.SetActivePlayer(channelPlayerController.ActivePlayer);
    }

    /// <summary>
    /// The teletext key cycles Standalone/None -&gt; TransparentOverTv -&gt; OverTv -&gt; None.
    /// </summary>
    protected override void HandleTeletextKey()
    {
      switch (TvController.Teletext.TeletextDisplayMode)
      {
        // Standalone is handled like None, so from Standalone the key moves to TransparentOverTv.
        case TeletextDisplayMode.Standalone:
        case TeletextDisplayMode.None:
          TvController.Teletext.TeletextDisplayMode = TeletextDisplayMode.TransparentOverTv;
          break;

        case TeletextDisplayMode.TransparentOverTv:
          TvController.Teletext.TeletextDisplayMode = TeletextDisplayMode.OverTv;
          break;

        case TeletextDisplayMode.OverTv:
          TvController.Teletext.TeletextDisplayMode = TeletextDisplayMode.None;
          break;
      }
    }

    protected override void TeletextUpperPaletteButtonClicked()
    {
      switch (TvController.Teletext.TeletextDisplayMode)
      {
        // From None, the last used teletext mode is restored and the navigator is shown.
        case TeletextDisplayMode.None:
          TvController.Teletext.RestoreLastTeletextDisplayModeUsed();
          ShowTeletextNavigator();
          break;

        case TeletextDisplayMode.OverTv:
        case TeletextDisplayMode.TransparentOverTv:
          // In the overlay modes the button toggles. If the navigator is already shown, teletext
          // is turned off, which closes the navigator through OnTeletextDisplayModeChanged. If
          // not, only the navigator is opened.
          if (IsTeletextNavigatorOnScreen())
          {
            TvController.Teletext.TeletextDisplayMode = TeletextDisplayMode.None;
          }
          else
          {
            ShowTeletextNavigator();
          }
          break;

        case TeletextDisplayMode.Standalone:
          if (IsTeletextNavigatorOnScreen())
          {
            TvController.Teletext.TeletextDisplayMode = TeletextDisplayMode.None;
          }
          else
          {
            // In Standalone without a navigator, the teletext player window is shown again
            // together with the navigator.
            ShowTv2ftAndWindow(new TeletextPlayer2ftUI());
            ShowTeletextNavigator();
          }

          break;
      }
    }

    protected override PMCRecordingTaskFolder GetRecordingTasksFolder()
    {
      // Recording tasks for this topology are limited to video channels, matching
      // GetChannelMediaType.
      return new PMCRecordingTaskFolder(ChannelMediaType.videoChannel);
    }

    protected override ChannelMediaType GetChannelMediaType()
    {
      return ChannelMediaType.videoChannel;
    }

    /// <summary>
    /// Invoked when the channel or transponder has been changed from the remote control or the front panel.
    /// </summary>
    protected override bool OnChannelChangedExternally(string aNewChannelName)
    {
      // The base result is discarded, and the change is always reported as handled.
      base.OnChannelChangedExternally(aNewChannelName);
      return true;
    }

    protected override void OnBrowserDialogDone(IItem selection)
    {
      base.OnBrowserDialogDone(selection);

      if (browserController != null)
      {
        // The browser controller is released through the manager by its type, then unsubscribed.
        // The field is cleared so the next BrowseForChannel can start.
        ControllerManager.GetInstance().ReleaseController(typeof(TvChannelBrowserController));
        browserController.SelectionChanged -= OnBrowserControllerSelectionChanged;
        browserController = null;
      }      
    }

    private void OnBrowserControllerSelectionChanged(object sender, EventArgs e)
    {
      // Each selection change in the open browser is applied right away through the base
      // OnChannelSelected.
      if (browserController != null)
      {
        base.OnChannelSelected(browserController.SelectedItem);
      }
    }

    private void OnSignalParamsUpdate(object sender, EventArgs e)
    {
      // update channel info dialog
      BaseForm infoDialog = GetActiveChannelInfoDialog();
      if (infoDialog != null)
      {
        RefreshChannelInfoDialog(infoDialog);
      }

      // update OSD
      if (!channelPlayerController.OsdActive)
      {
        return;
      }

      // Errors are logged rather than thrown, so one failed update does not stop later ticks.
      try
      {
        TvOsdContainer tvosdcontainer = this.OsdContainer as TvOsdContainer;
        if (tvosdcontainer == null || channelPlayerController == null)
        {
          return;
        }
        // Negative values are skipped, as in ChannelSwitched. The false flag marks these as
        // periodic updates.
        if (channelPlayerController.SignalStrength >= 0)
        {
          tvosdcontainer.UpdateSignalStrength(channelPlayerController.SignalStrength, false);
        }
        if (channelPlayerController.SignalQuality >= 0)
        {
          tvosdcontainer.UpdateSignalQuality(channelPlayerController.SignalQuality, false);
        }
        // NOTE - this dirty work around is needed to keep the OSD visible
        tvosdcontainer.InvalidateOsdGroup(ChannelPlayerOsdContainer.CHANNEL_INFO_GROUP);
        // The channel info group is invalidated and repainted on every tick while the OSD is
        // active.
        tvosdcontainer.RepaintOsdGroup(ChannelPlayerOsdContainer.CHANNEL_INFO_GROUP);
      }
      catch (Exception ex)
      {
        Logger.GetLogger().Error("Failed to update signal OSD: ", ex);
      }
    }

    private void OnClickCreatePip(object sender, EventArgs e)
    {
      CreatePipPlayer();
    }

    private void OnClickCloseActivePip(object sender, EventArgs e)
    {
      CloseActivePipPlayer();
    }

    private void OnClosePlayer(object sender, EventArgs e)
    {
      // A sender that is not a Control becomes null, and ClosePipPlayer ignores null.
      ClosePipPlayer(sender as Control);
    }

    private void OnClickCloseAllPips(object sender, EventArgs e)
    {
      // Context menu closing is neither forced nor hidden: if the user declines, all PIPs stay.
      CloseAllPips(false, false);
    }

    private void OnClickPipSelector(object sender, EventArgs e)
    {
      if (PmcForm.MainForm.FloatingContainerManager == null)
      {
        return;
      }

      bool isNewContainer = false;

      // An open selector is reused. A new one is created only when the container manager has none.
      PipSelector2ftUI pipSelector = PmcForm.MainForm.FloatingContainerManager.GetForm(typeof(PipSelector2ftUI)) as PipSelector2ftUI;
      if (pipSelector == null)
      {
        pipSelector = new PipSelector2ftUI();
        isNewContainer = true;
      }      
      
      Show2ftWindow(pipSelector);
      
      // InitializePipSelectorDialog finds the selector through the container manager, so wiring a
      // new selector happens after Show2ftWindow.
      if (isNewContainer)
      {
        InitializePipSelectorDialog();
      }
    }

    private void OnClickSnapshot(object sender, EventArgs e)
    {
      TvController tvController = channelPlayerController as TvController;
      if (tvController == null)
      {
        Logger.GetLogger().Error("Null TvController in OnClickSnapshot call.");
        return;
      }
            
      // The result is only logged. The user sees no message either way.
      if (tvController.TakeSnapshot())
      {
        Logger.GetLogger().Info("Snapshot has been taken.");
      }
      else
      {
        Logger.GetLogger().Error("Failed to take snapshot.");
      }         
    }

    private void OnClickPlayer(object sender, MouseEventArgs e)
    {
      ActivatePlayer(sender as Control);
    }

    private void OnPipWindowActivate(object sender, Control player)
    {
      // Outside fill mode the PIPs are hidden, so activating a PIP also moves its content into the
      // main player.
      if (!FullScreenHandler.OverlayFillsWindow)
      {
        ChangePlayerContent(player);
      }

      ActivatePlayer(player);
    }

    private void OnPipSelectorCreatePip(object sender, EventArgs e)
    {
      CreatePipPlayer();
    }

    private void OnPipSelectorClosePip(object sender, Control player)
    {
      ClosePipPlayer(player);
    }

    private void OnDoubleClickPlayer(object sender, EventArgs e)
    {
      ChangePlayerContent(sender as Control);
    }

    private void OnKeyDownPlayer(object sender, KeyEventArgs e)
    {
      // Keys that a player already handled are not processed again.
      if (!e.Handled)
      {
        HandleKeyDown(e);
      }
    }

    private void InitializePlayerPalette()
    {
      if (PlayerPalette == null)
      {
        return;
      }

      // Snapshot works on any palette. The PIP buttons exist only on a ChannelPlayerPalette.
      PlayerPalette.Snapshot += new EventHandler(OnClickSnapshot);

      ChannelPlayerPalette palette = PlayerPalette as ChannelPlayerPalette;
      if (palette != null)
      {
        palette.PipSelector += new EventHandler(OnClickPipSelector);
        palette.CreatePip += new EventHandler(OnClickCreatePip);
      }
    }

    private void UninitializePlayerPalette()
    {
      if (PlayerPalette == null)
      {
        return;
      }

      PlayerPalette.Snapshot -= new EventHandler(OnClickSnapshot);

      ChannelPlayerPalette palette = PlayerPalette as ChannelPlayerPalette;
      if (palette != null)
      {
        palette.PipSelector -= new EventHandler(OnClickPipSelector);
        palette.CreatePip -= new EventHandler(OnClickCreatePip);
      }
    }

    private void InitializePlayerArranger()
    {
      PlayerArranger.ClickPlayer += new MouseEventHandler(OnClickPlayer);
      PlayerArranger.DoubleClickPlayer += new EventHandler(OnDoubleClickPlayer);
      PlayerArranger.KeyDownPlayer += new KeyEventHandler(OnKeyDownPlayer);
      PlayerArranger.ClosePlayer += new EventHandler(OnClosePlayer);
    }

    private void UninitializePlayerArranger()
    {
      PlayerArranger.ClickPlayer -= new MouseEventHandler(OnClickPlayer);
      PlayerArranger.DoubleClickPlayer -= new EventHandler(OnDoubleClickPlayer);
      PlayerArranger.KeyDownPlayer -= new KeyEventHandler(OnKeyDownPlayer);
      PlayerArranger.ClosePlayer -= new EventHandler(OnClosePlayer);
    }

    private void InitializePipSelectorDialog()
    {
      if (PmcForm.MainForm.FloatingContainerManager == null)
      {
        return;
      }

      PipSelector2ftUI pipSelector = PmcForm.MainForm.FloatingContainerManager.GetForm(typeof(PipSelector2ftUI)) as PipSelector2ftUI;
      if (pipSelector != null)
      {
        // The two delegates let the selector ask this topology whether create and close are
        // allowed. DoUpdate then refreshes the selector with the new wiring.
        pipSelector.CanCreateNewPip = new IsItTrueDelegate(CanCreateNewPip);
        pipSelector.CanCloseActivePip = new IsItTrueDelegate(CanCloseActivePip);
        pipSelector.ActivatePip += new PipWindowHandler(OnPipWindowActivate);
        pipSelector.CreatePip += new EventHandler(OnPipSelectorCreatePip);
        pipSelector.ClosePip += new PipWindowHandler(OnPipSelectorClosePip);
        pipSelector.DoUpdate();
      }
    }

    private void UninitializePipSelectorDialog()
    {
      if (PmcForm.MainForm.FloatingContainerManager == null)
      {
        return;
      }

      PipSelector2ftUI pipSelector = PmcForm.MainForm.FloatingContainerManager.GetForm(typeof(PipSelector2ftUI)) as PipSelector2ftUI;
      if (pipSelector != null)
      {
        // Only the three event subscriptions are removed, and DoUpdate refreshes the selector
        // afterwards.
        pipSelector.ActivatePip -= new PipWindowHandler(OnPipWindowActivate);
        pipSelector.CreatePip -= new EventHandler(OnPipSelectorCreatePip);
        pipSelector.ClosePip -= new PipWindowHandler(OnPipSelectorClosePip);
        pipSelector.DoUpdate();
      }
    }

    private void UpdateUIState()
    {
      // canCreatePip is computed first because both updates below read it.
      canCreatePip = channelPlayerController.HaveFreePlayer(true) && FullScreenHandler.OverlayFillsWindow;

      UpdateContextMenuState();
      UpdatePaletteState();
    }

    private void UpdateContextMenuState()
    {
      // The delegates are reassigned on every update so the menu can list the current main and
      // child players.
      ContextMenu.GetChildPlayers = new GetChildPlayersDelegate(GetChildPlayers);
      ContextMenu.GetMainPlayer = new GetMainPlayerDelegate(GetMainPlayer);

      try
      {
        // A failure while rebuilding the PIP submenu is logged, and the enable flags below are
        // still applied.
        ContextMenu.UpdatePipMenu();
      }
      catch (Exception ex)
      {
        Logger.GetLogger().Error("Failed to update the PIP context menu.", ex);
      }

      ContextMenu.EnableCreatePip		   = canCreatePip;
      ContextMenu.EnableCloseActivePip = CanCloseActivePip();
      ContextMenu.EnableCloseAllPips	 = PlayerArranger.HasChildPlayers && FullScreenHandler.OverlayFillsWindow;

      // The PIP submenu is enabled if any of its three actions is. For example, with no free
      // player but one child PIP in fill mode, closing is possible, so the submenu stays enabled.
      bool aEnablePip = ContextMenu.EnableCreatePip || ContextMenu.EnableCloseActivePip || ContextMenu.EnableCloseAllPips;      
      ContextMenu.EnablePip	= aEnablePip;
      ContextMenu.EnableSetSameSize = PlayerArranger.HasChildPlayers;     

      ContextMenu.EnablePipSelector = EnablePipSelector();      
    }

    private void UpdatePaletteState()
    {
      ChannelPlayerPalette palette = PlayerPalette as ChannelPlayerPalette;
      if (palette != null)
      {
        palette.EnableCreatePipButton = canCreatePip;
        palette.EnablePipSelectorButton = EnablePipSelector();
      }
    }

    private bool EnablePipSelector()
    {
      // The selector is offered when a PIP can be created or when PIPs already exist to manage.
      return canCreatePip || PlayerArranger.HasChildPlayers; 
    }

    private bool CanCreateNewPip()
    {
      return canCreatePip;
    }

    private bool CanCloseActivePip()
    {
      // Closing needs a selected PIP window and fill mode, where PIPs are visible.
      return PlayerArranger.IsActivePipWindow && FullScreenHandler.OverlayFillsWindow;
    }

    private Control[] GetChildPlayers()
    {
      return PlayerArranger.GetChildPlayers();
    }

    private Control GetMainPlayer()
    {
      return PlayerArranger.MainPlayer;
    }

    private void CreatePipPlayer()
    {
      // The wait cursor is reset in finally, so it is cleared even if CreateChildPlayer throws.
      // UpdateUIState below runs only when no exception occurred.
      Cursor.Current = Cursors.WaitCursor;

      try
      {
        bool created = channelPlayerController.CreateChildPlayer();
        if (!created)
        {
          // A false result from the controller is reported to the user with a localized error.
          string message = BraviVia.Translation.LanguageManager.GetInstance().GetString("MSG_PIP_FAILED");
          SkinedMessageBox.ShowOkDialog(PmcForm.MainForm.GetContainer(), message, MessageBoxIconType.Error);
        }
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
      
      UpdateUIState();
      // This lets the next ActivatePlayer call go through even for the player that is already
      // active.
      forceNextPlayerActivation = true;
    }

    private void CloseActivePipPlayer()
    {
      // Null is passed, not a specific player, and the user may cancel here when a recording is
      // affected.
      if (!CanShutdownPip(null))
      {
        return;
      }

      // The controller closes the player before the arranger removes its window.
      channelPlayerController.CloseActivePipPlayer();
      PlayerArranger.CloseActivePipPlayer();

      UpdateUIState();
    }

    private void ClosePipPlayer(Control aPlayer)
    {
      // The main player can never be closed as a PIP. Null senders are ignored as well.
      if (aPlayer == null || aPlayer == PlayerArranger.MainPlayer)
      {
        return;
      }

      if (!CanShutdownPip(aPlayer))
      {
        return;
      }

      channelPlayerController.ClosePipPlayer(aPlayer);
      PlayerArranger.ClosePipPlayer(aPlayer);

      UpdateUIState();
    }

    private bool CanShutdownPip(Control aPlayer)
    {
      // Returns true without a prompt when the controller allows shutdown. Otherwise it returns
      // true only if the user picks the first button.
      if (!channelPlayerController.CanShutdownPip(aPlayer))
      {
        string message = BraviVia.Translation.LanguageManager.GetInstance().GetString("WARN_STOP_RECORDING_ACTIVE_PIP");

        // ask the user before closing
        MessageBoxResult res = SkinedMessageBox.ShowYesNoDialog(PmcForm.MainForm.GetContainer(), message, MessageBoxIconType.Warning);
        if (res != MessageBoxResult.FirstButton)
        {
          return false;
        }
      }

      return true;
    }

    private void UpdatePipVisibleState()
    {
      bool isVisible = FullScreenHandler.OverlayFillsWindow;

      // Outside fill mode the main player is activated first, so a hidden PIP does not stay
      // active.
      if (!isVisible)
      {
        ActivatePlayer(PlayerArranger.MainPlayer);
      }

      PlayerArranger.UpdatePipVisibleState(isVisible);
    }

    private void ChangePlayerContent(Control aPlayer)
    {
      if (aPlayer == null)
      {
        return;
      }

      // The arranger's layout, state and title are updated before the controller is told the new
      // main player.
      PlayerArranger.SetMainPlayer(aPlayer);
      PlayerArranger.UpdatePlayersState();
      PlayerArranger.UpdateActivePlayerTitle();

      channelPlayerController.SetMainPlayer(aPlayer);
    }

    /// <summary>
    /// A one-shot override set by CreatePipPlayer and cleared by ActivatePlayer.
    /// </summary>
    private bool forceNextPlayerActivation = false;
    private void ActivatePlayer(Control aPlayer)
    {
      // && binds tighter than ||, so the call is skipped when aPlayer is null, or when aPlayer is
      // already active and no activation is forced. A null aPlayer returns before the reset, so a
      // forced activation stays pending.
      if (aPlayer == null || channelPlayerController.GetActivePlayer() == aPlayer && !forceNextPlayerActivation)
      {
        return;
      }

      // The arranger is updated only if the controller accepted the new active player.
      if (channelPlayerController.SetActivePlayer(aPlayer))
      {
        PlayerArranger.SetActivePlayer(aPlayer);
      }

      // HACK reset for next activation call.
      forceNextPlayerActivation = false;
    }

    private void OnTeletextPageChanged(System.Drawing.Bitmap pageBitamp)
    {
      if (OsdOverlay == null)
      {
        return;
      }

      // Without an overlay, teletext pages are dropped.
      OsdOverlay.DisplayPage(pageBitamp);
    }

    private void OnTeletextDisplayModeChanged(object sender, EventArgs e)
    {
      TvController tvcontroller = channelPlayerController as TvController;
      if (tvcontroller == null)
      {
        return;
      }

      // PreserveState stays true for the whole switch below and is cleared afterwards.
      tvcontroller.Teletext.PreserveState = true;
      switch (tvcontroller.Teletext.TeletextDisplayMode)
      {
        case TeletextDisplayMode.None:
          {
            // None closes every teletext presentation: the overlay, the standalone window and the
            // navigator.
            this.HideTeletextOsd();
            this.CloseTeletextPlayerWindow();
            this.CloseTeletextNavigator();
            break;
          }

        case TeletextDisplayMode.TransparentOverTv:
          {
            this.CloseTeletextPlayerWindow();

            // If the overlay already shows transparent teletext, it returns to its opaque mode.
            // Otherwise the OSD is reset and then cycled into teletext.
            if (OsdOverlay.Mode == OverlayOsdMode.TeletextTransparent)
            {
              OsdOverlay.ReturnToTeletextOpacMode();
            }
            else
            {
              this.HideTeletextOsd();
              this.CycleTeletextOsdVisibilityState();
            }

            break;
          }

        case TeletextDisplayMode.OverTv:
          {
            // OverTv only advances the overlay's teletext cycle.
            this.CycleTeletextOsdVisibilityState(); // OSD mode

            break;
          }

        case TeletextDisplayMode.Standalone:
          {
            // Standalone moves teletext off the overlay into its own player window.
            this.HideTeletextOsd();

            ShowTv2ftAndWindow(new TeletextPlayer2ftUI());

            break;
          }
      }

      tvcontroller.Teletext.PreserveState = false;
    }

    private bool OnMouseMoveTeletextOsd(System.Windows.Forms.MouseEventArgs e, System.Drawing.Rectangle ctrlBounds)
    {
      TvController tvcontroller = channelPlayerController as TvController;
      if (tvcontroller == null)
      {
        return false;
      }

      // The overlay uses this result to tell whether the mouse is over a link. Without a
      // TvController it reports no link.
      return tvcontroller.Teletext.IsLinkUnderCursor(e.X, e.Y, ctrlBounds);
    }

    private void OnMouseDownTeletextOsd(System.Windows.Forms.MouseEventArgs e, System.Drawing.Rectangle ctrlBounds)
    {
      TvController tvcontroller = channelPlayerController as TvController;
      if (tvcontroller == null)
      {
        return;
      }

      tvcontroller.Teletext.OnMouseClick(e.X, e.Y, ctrlBounds);
    }

    private void OnNumberChangedTeletextOsd(int input)
    {
      TvController tvcontroller = channelPlayerController as TvController;
      if (tvcontroller == null)
      {
        return;
      }

      // A number typed on the teletext overlay is treated as a page number.
      tvcontroller.Teletext.GoToPage(input);
    }

    private void OnUpdateNumericInputDisplay(int number)
    {
      TvController tvcontroller = channelPlayerController as TvController;
      if (tvcontroller == null)
      {
        return;
      }

      tvcontroller.Teletext.SetNumericInput(number);
    }

    private void GetMainPlayerInfo(out Control mainPlayer, out int mainPlayerContainerId)
    {
      mainPlayer = PlayerArranger.MainPlayer;
      // Filled for the teletext controller through its GetMainPlayerInfo delegate. The container
      // id comes from the arranger.
      mainPlayerContainerId = PlayerArranger.GetContainerId(mainPlayer);
    }

    private void GetCurrentPlayerInfo(out Control Player, out int playerContainerId)
    {
      // Like GetMainPlayerInfo, but for the arranger's active player.
      Player = PlayerArranger.ActivePlayer;
      playerContainerId = PlayerArranger.GetContainerId(Player);
    }

    private int GetContainerIdForPlayer(Control aPlayer)
    {
      return PlayerArranger.GetContainerId(aPlayer);
    }

    private void CycleTeletextOsdVisibilityState()
    {
      // The overlay decides the next state. Start resumes teletext updates and Stop suspends them.
      // Any other action leaves them unchanged.
      TakeAction action = OsdOverlay.CycleTeletextMode();

      TvController tvcontroller = channelPlayerController as TvController;
      if (tvcontroller != null)
      {
        switch (action)
        {
          case TakeAction.Start:
            tvcontroller.Teletext.ResumeUpdate();
            break;

          case TakeAction.Stop:
            tvcontroller.Teletext.SuspendUpdate();
            break;
        }
      }
    }

    private bool IsTeletextNavigatorOnScreen()
    {
      // The navigator counts as on screen when the container manager holds a navigator form.
      return PmcForm.MainForm.FloatingContainerManager.GetForm(typeof(TeletextNavigator2ftUI)) != null;
    }

    private void ShowTeletextNavigator()
    {
      // Returns if a navigator is already shown, so only one navigator is ever open.
      if (IsTeletextNavigatorOnScreen())
      {
        return;
      }

      // PreserveState is held true only while the navigator container is shown.
      TvController.Teletext.PreserveState = true;
      PmcForm.MainForm.FloatingContainerManager.ShowModelessContainer(new TeletextNavigator2ftUI(), false, null);
      TvController.Teletext.PreserveState = false;
    }

    private void CloseTeletextNavigator()
    {
      // While the main window closes, its floating windows are already gone with their manager.
      if (PmcForm.MainForm.FloatingContainerManager == null)
      {
        return;
      }

      PmcForm.MainForm.FloatingContainerManager.CloseDialog(typeof(TeletextNavigator2ftUI));
    }

    private void CloseTeletextPlayerWindow()
    {
        // The same guard as CloseTeletextNavigator applies while the main window shuts down.
        if (PmcForm.MainForm.FloatingContainerManager == null)
        {
          return;
        }

        PmcForm.MainForm.FloatingContainerManager.CloseDialog(typeof(TeletextPlayer2ftUI));
    }

    private void HideTeletextOsd()
    {
      TakeAction action = OsdOverlay.SwitchToOsdMode();
      // Teletext updates are suspended only when switching the overlay back to OSD mode reports
      // Stop.
      if (TakeAction.Stop != action)
      {
        return;
      }

      TvController tvcontroller = channelPlayerController as TvController;
      if (tvcontroller == null)
      {
        return;
      }

      tvcontroller.Teletext.SuspendUpdate();
    }

    private TvController TvController
    {
      get
      {
        // Returns null when the controller is not a TvController. Callers that use it directly
        // assume it is one.
        return channelPlayerController as TvController;
      }
    }
  }
}
