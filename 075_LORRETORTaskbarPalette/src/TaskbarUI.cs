/*
 * Proxies between the container and one TaskbarPalette at a time, starting with a
 * MediaTaskbarPalette. When the palette raises Show, the current palette is torn down and replaced
 * by a new one of the requested type, then shown through the container. Hide lowers a count of
 * outstanding shows and hides the container only when that count reaches zero, and Refresh is
 * forwarded as is. SetContainer has to run before any of these events or a disposing Uninitialize,
 * since they all use container.
 */
namespace LORRETOR.Taskbar.Palette {
  using System;
  using System.Windows.Forms;
  using LORRETOR.UI.ImageCaching;

  /// <summary>
  /// Taskbar UI hosting a TaskbarPalette instance. It is the top level class
  /// instantiated by the LORRETOR.UI.Helpers.STAThreadLauncher class and bound to
  /// a TaskbarContainer instance.
  /// 
  /// The TaskbarUI acts as proxy for the underlying TaskbarPalette
  /// both for communication both in and out.
  /// 
  /// </summary>
  public class TaskbarUI: ITaskbarControl {
    #region Public methods / properties

    /// <summary>
    /// Runs once, before the first instance is built, so image caching is configured before any
    /// palette exists.
    /// </summary>
    static TaskbarUI() {
      // configure image caching
      //
      ImageCacheConfigurator.Configure();
    }


    public TaskbarUI() {
      instanceCount++;
      Log.Write(instanceCount, "TaskbarUI: create");
      taskbarPalette = new MediaTaskbarPalette();
      InitializeTaskbarPalette();
    }

    /// <summary>
    /// Main panel control of the palette, requested by the container.
    /// </summary>
    public Control GetControl() {
      Log.Write(instanceCount, "TaskbarUI: main panel control requested by container");
      return taskbarPalette.Panel;
    }


    public void Initialize() {
      Log.Write(instanceCount, "TaskbarUI: initialize");
    }

    /// <summary>
    /// Without a disposing parent only a log line is written and the palette stays attached.
    /// </summary>
    public void Uninitialize(bool parentDisposing) {
      Log.Write(instanceCount, "TaskbarUI: uninitialize, parentDisposing = " + parentDisposing);
      if (parentDisposing) {
        UninitializeTaskbarPalette(parentDisposing);
      }
    }


    public void SetContainer(ITaskbarContainer container) {
      Log.Write(instanceCount, "TaskbarUI: container set for this instance");
      this.container = container;
      taskbarPalette.ClientId = container.Id;
    }


    public void Ping(int clientId) {
      Log.Write(instanceCount, "TaskbarUI: WM_PING received from HWND " + clientId);
      taskbarPalette.Ping(clientId);
    }
    #endregion


    #region Taskbar event handlers

    void OnTaskbarShow(int aPaletteType) {
      Log.Write(instanceCount, "TaskbarUI: Show message received for new palette type = " + aPaletteType);
      // The old palette is detached before replacement so it can no longer call back here; for a
      // type other than Channel or Media no new palette is made, and the same one is initialized
      // again and reattached.
      UninitializeTaskbarPalette(false);

      // commit palette type change

      if (aPaletteType == (int) TaskbarPaletteEnum.Channel) {
        taskbarPalette = new ChannelTaskbarPalette();
      }

      if (aPaletteType == (int) TaskbarPaletteEnum.Media) {
        taskbarPalette = new MediaTaskbarPalette();
      }

      InitializeTaskbarPalette();

      referenceCount++;
      container.ShowContainer();
    }


    void OnTaskbarHide(int aPaletteType) {
      Log.Write(instanceCount, "TaskbarUI: Hide message received for palette type = " + aPaletteType);
      // Example: two Shows raise the count to 2; the first Hide leaves 1 and the container
      // visible, the second reaches 0 and hides it, and a further Hide clamps -1 back to 0 and
      // hides again.
      referenceCount--;
      if (referenceCount <= 0) {
        referenceCount = 0;
        container.HideContainer();
      }
    }


    void OnTaskbarRefresh(object sender, EventArgs e) {
      container.RefreshContainer();
    }
    #endregion


    #region Private area

    private void InitializeTaskbarPalette() {
      Log.Write(instanceCount, "TaskbarUI: Initialize the TaskbarPalette");
      if (taskbarPalette == null) {
        return;
      }

      Log.Write(instanceCount, "TaskbarUI: Attach Show / Hide event handlers to TaskbarPalette");
      taskbarPalette.Initialize();
      taskbarPalette.Show += new VisibleChangedHandler(OnTaskbarShow);
      taskbarPalette.Hide += new VisibleChangedHandler(OnTaskbarHide);
      taskbarPalette.Refresh += new EventHandler(OnTaskbarRefresh);
    }


    void UninitializeTaskbarPalette(bool parentDisposing) {
      Log.Write(instanceCount, "TaskbarUI: UNInitialize the TaskbarPalette");
      if (taskbarPalette == null) {
        return;
      }

      Log.Write(instanceCount, "TaskbarUI: Detach Show / Hide event handlers from TaskbarPalette");
      // The palette only sees a disposing teardown when the container is also visible; calls from
      // OnTaskbarShow always pass false.
      taskbarPalette.Uninitialize(parentDisposing && container.ContainerVisible);
      taskbarPalette.Show -= new VisibleChangedHandler(OnTaskbarShow);
      taskbarPalette.Hide -= new VisibleChangedHandler(OnTaskbarHide);
      taskbarPalette.Refresh -= new EventHandler(OnTaskbarRefresh);
    }

    #endregion


    #region Variables

    private TaskbarPalette taskbarPalette;

    private ITaskbarContainer container;

    private int referenceCount = 0;

    private static int instanceCount = 0;
    #endregion
  }
}
