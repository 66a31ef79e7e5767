/*
 * Media variant of the taskbar palette: it builds a player palette whose mode follows the current
 * taskbar orientation, and a MediaTaskbarController whose messages drive that palette. Enable
 * messages for the jump buttons switch the player palette's buttons on or off. Subscribe messages
 * attach or detach handlers on the player palette's jump events, which in turn call JumpForward or
 * JumpBack on the controller. Every incoming message goes to the base class first, so these
 * overrides only add the jump-button handling.
 */
namespace LORRETOR.Taskbar.Palette {
  using System;
  using LORRETOR.UI.Palettes;

  public class MediaTaskbarPalette: TaskbarPalette {
    public MediaTaskbarPalette() {
      Log.Write(instanceCount, "MediaTaskbarPalette: create");
      playerPalette = new MediaPlayerPaletteWithoutBridge();

      Log.Write(instanceCount, "MediaTaskbarPalette: initialize mode");
      // Horizontal maps to TaskbarHorizontal; any other reported position, Vertical included, maps
      // to TaskbarVertical.
      playerPalette.SetCurrentMode(monitorTaskbar.Position == TaskbarPositionEnum.Horizontal ?
                                   PlayerPaletteMode.TaskbarHorizontal :
                                   PlayerPaletteMode.TaskbarVertical,
                                   doNotChangeMonitoring: true);

      Log.Write(instanceCount, "MediaTaskbarPalette: subscribe taskbar mode");
      playerPalette.TaskbarMode += new CheckedChangedHandler(OnTaskbarMode);

      // The controller is created after the player palette, so the handlers wired below can reach
      // playerPalette as soon as a message arrives; OnJumpForward and OnJumpBack depend on this
      // field holding a MediaTaskbarController.
      taskbarController = new MediaTaskbarController();

      // attach event handlers to TaskbarController
      //
      taskbarController.Show += new VisibleChangedHandler(OnTaskbarShow);
      taskbarController.Hide += new VisibleChangedHandler(OnTaskbarHide);
      taskbarController.EnableButton += new ControlEnabledChangedHandler(OnTaskbarButtonEnabled);
      taskbarController.SubscribeButton += new ControlEnabledChangedHandler(OnTaskbarButtonSubscribe);
      taskbarController.ControlPropertyChanged += new ControlPropertyChangedHandler(OnControlPropertyChanged);
    }


    public override void Initialize() {
      Log.Write(instanceCount, "MediaTaskbarPalette: initialize");
      base.Initialize();
    }


    public override void Uninitialize(bool parentDisposing) {
      Log.Write(instanceCount, "MediaTaskbarPalette: uninitialize, parentDisposing = " + parentDisposing);
      base.Uninitialize(parentDisposing);

      // Detaching with fresh delegates works because C# delegate equality compares target and
      // method; this removes jump handlers that a subscribe message may have left attached.
      playerPalette.JumpForward -= new EventHandler(OnJumpForward);
      playerPalette.JumpBack -= new EventHandler(OnJumpBack);
    }


    /// <summary>
    /// Handler for enable / disable control (incoming message from Client).
    ///
    /// </summary>
    /// <param name="buttonId">Control ID.</param>
    /// <param name="isEnabled">Enable / disable.</param>
    protected override void OnTaskbarButtonEnabled(int buttonId, bool isEnabled) {
      Log.Write(instanceCount, "MediaTaskbarPalette: WM_ENABLE_BUTTON received buttonId = " + buttonId + " isEnabled = " + isEnabled);
      base.OnTaskbarButtonEnabled(buttonId, isEnabled);

      // Only the two jump ids are mapped onto the player palette; every other id is left to the
      // base handler called above.
      if (buttonId == (int)ControlIdsEnum.JUMP_FORWARD) {
        Log.Write(instanceCount, "MediaTaskbarPalette: Enable JUMP_FORWARD button");
        playerPalette.EnabledJumpForwardButton = isEnabled;
      }

      if (buttonId == (int)ControlIdsEnum.JUMP_BACK) {
        Log.Write(instanceCount, "MediaTaskbarPalette: Enable JUMP_BACK button");
        playerPalette.EnabledJumpBackButton = isEnabled;
      }
    }


    /// <summary>
    /// Handler for subscribe / unsubscribe control action.
    ///
    /// </summary>
    /// <param name="buttonId">Control ID.</param>
    /// <param name="isEnabled">Subscribe / unsubscribe.</param>
    protected override void OnTaskbarButtonSubscribe(int buttonId, bool isEnabled) {
      Log.Write(instanceCount, "MediaTaskbarPalette: WM_BUTTON_SUBSCRIBE received buttonId = " + buttonId + " isEnabled = " + isEnabled);
      base.OnTaskbarButtonSubscribe(buttonId, isEnabled);

      // A subscribe attaches the handler (the palette keeps one for a repeated subscribe) and an
      // unsubscribe (isEnabled false) detaches it.
      if (buttonId == (int)ControlIdsEnum.JUMP_FORWARD) {
        Log.Write(instanceCount, "MediaTaskbarPalette: Subscribe JUMP_FORWARD button");
        if (isEnabled)
          playerPalette.JumpForward += new EventHandler(OnJumpForward);
        else
          playerPalette.JumpForward -= new EventHandler(OnJumpForward);
      }

      if (buttonId == (int)ControlIdsEnum.JUMP_BACK) {
        Log.Write(instanceCount, "MediaTaskbarPalette: Subscribe JUMP_BACK button");
        if (isEnabled)
          playerPalette.JumpBack += new EventHandler(OnJumpBack);
        else
          playerPalette.JumpBack -= new EventHandler(OnJumpBack);
      }
    }


    /// <summary>
    /// Runs when the player palette raises JumpForward after a subscribe for JUMP_FORWARD, and
    /// forwards the action to the controller; the cast holds because the constructor stores a
    /// MediaTaskbarController in this field.
    /// </summary>
    void OnJumpForward(object sender, EventArgs e) {
      Log.Write(instanceCount, "MediaTaskbarPalette: action JUMP FORWARD");
      ((MediaTaskbarController) taskbarController).JumpForward();
    }


    void OnJumpBack(object sender, EventArgs e) {
      Log.Write(instanceCount, "MediaTaskbarPalette: action JUMP BACK");
      ((MediaTaskbarController) taskbarController).JumpBack();
    }
  }
}
