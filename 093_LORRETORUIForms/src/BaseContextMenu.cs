/*
 * Builds a right-click menu for a video player window and turns menu clicks into typed events for
 * the owning form. The constructor builds a separate "open" menu and then calls the abstract
 * AssembleContextMenu. The derived class composes the main menu from the protected Assemble*
 * helpers, each of which creates its items and stores them in fields. Every public event is
 * registered in one lazily created EventHandlerTable under a static key object, and each private
 * click handler raises its event through EventsTable.Invoke. Some handlers first build richer
 * arguments such as a size, an aspect ratio, a palette state or a disk path. The owner switches
 * items on through the Enable* setters, because CreateMenuItem creates every clickable item
 * disabled.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BraviVia.Translation;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Licensing;

using LORRETOR.Logging;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Browser;
using LORRETOR.UI.Palettes;
using BraviVia.PMC.UI.Forms;
using LORRETOR.Typedefs;

namespace LORRETOR.UI.Forms
{
/// <summary>
/// Context Menu Base Class.
/// </summary>
public abstract class BaseContextMenu : WinContextMenu
{
    /// <summary>
    /// Callbacks that UpdatePipMenu uses to list the player windows; the per-player entries appear
    /// only when both are set and GetChildPlayers returns at least one control.
    /// </summary>
    public GetChildPlayersDelegate GetChildPlayers;
    public GetMainPlayerDelegate GetMainPlayer;

    /// <summary>
    /// Each object below is a unique identity key for one event in EventsTable. The object carries
    /// no data, only reference identity, and the keys are shared by every instance of the menu.
    /// </summary>
    private static readonly object CreatePipEvent = new object();
    private static readonly object CloseActivePipEvent = new object();
    private static readonly object CloseAllPipsEvent = new object();
    private static readonly object PipSelectorEvent = new object();
    private static readonly object SetSameSizeEvent = new object();
    private static readonly object TogglePlayEvent = new object();
    private static readonly object ToggleMuteEvent = new object();
    private static readonly object PreviousEvent = new object();
    private static readonly object StopEvent = new object();
    private static readonly object NextEvent = new object();
    private static readonly object FastBackwardEvent = new object();
    private static readonly object FastForwardEvent = new object();
    private static readonly object SnapshotEvent = new object();
    private static readonly object RecordEvent = new object();
    private static readonly object ActiveRecordingsEvent = new object();
    private static readonly object AlwaysOnTopEvent = new object();
    private static readonly object FramelessEvent = new object();
    private static readonly object PaletteDisplayTypeEvent = new object();
    private static readonly object PaletteSizeEvent = new object();
    private static readonly object SendToTaskbarEvent = new object();
    private static readonly object AspectRatioEvent = new object();
    private static readonly object SizeEvent = new object();
    private static readonly object RepeatEvent = new object();
    private static readonly object ShuffleEvent = new object();
    private static readonly object ThumbnailsEvent = new object();
    private static readonly object PlayFileEvent = new object();
    private static readonly object PlayFolderEvent = new object();
    private static readonly object PlayCdDvdEvent = new object();
    private static readonly object PlayRecordedShowsEvent = new object();
    private static readonly object PipWindowActivateEvent = new object();
    private static readonly object ExitEvent = new object();

    private MenuItem createPipMenuItem;
    private MenuItem closeActivePipMenuItem;
    private MenuItem closeAllPipsMenuItem;
    private MenuItem pipSelectorMenuItem;
    private MenuItem windowSameSizeMenuItem;
    /// <summary>
    /// Parent of the picture-in-picture submenu; UpdatePipMenu replaces it and the items under it
    /// with new instances on every call.
    /// </summary>
    private MenuItem pipMenuItem;
    private MenuItem togglePlayMenuItem;
    private MenuItem toggleMuteMenuItem;
    private MenuItem moreActionsMenuItem;
    private MenuItem moreActionsPreviousMenuItem;
    private MenuItem moreActionsStopMenuItem;
    private MenuItem moreActionsNextMenuItem;
    private MenuItem moreActionsFastBackwardMenuItem;
    private MenuItem moreActionsFastForwardMenuItem;
    private MenuItem moreActionsSnapshotMenuItem;
    private MenuItem moreActionsRecordMenuItem;
    private MenuItem moreActionsActiveRecordingsMenuItem;
    private MenuItem optionsAlwaysOnTopMenuItem;
    private MenuItem optionsFramelessMenuItem;
    private MenuItem optionsPaletteMenuItem;
    private MenuItem windowAspectRatioMenuItem;
    private MenuItem windowSizeMenuItem;
    private MenuItem optionsRepeatMenuItem;
    private MenuItem optionsShuffleMenuItem;
    private MenuItem optionsThumbnailsMenuItem;
    private MenuItem exitMenuItem;
    /// <summary>
    /// Separate menu that holds only the "open" submenu built by AssemblePlayMenu; callers reach it
    /// through GetPlayContextMenu.
    /// </summary>
    private WinContextMenu playContextMenu;
    private MenuItem playMenuItem;
    private MenuItem playFileMenuItem;
    private MenuItem playFolderMenuItem;
    private MenuItem playCdDvdMenuItem;
    private MenuItem playRecordedShowsMenuItem;
    private MenuItem optionsPaletteAutoHideMenuItem;
    private MenuItem optionsPaletteAlwaysOnMenuItem;
    private MenuItem optionsPaletteAlwaysOffMenuItem;
    private MenuItem optionsSendToTaskbarMenuItem;
    private MenuItem optionsPaletteNormalMenuItem;
    private MenuItem optionsPaletteSmallMenuItem;
    private MenuItem optionsPaletteLargeMenuItem;

    /// <summary>
    /// Parsed ratio for each entry of the aspect-ratio submenu, in the same order, so MenuItems[i]
    /// and aspectRatioList[i] describe the same choice.
    /// </summary>
    private double[] aspectRatioList;
    /// <summary>
    /// Position of the "Auto" entry in the aspect-ratio submenu, or -1 when the configured list has
    /// none; OnSizeMenuItemClick uses it to reset the ratio.
    /// </summary>
    private int aspectRatioAutoIndex;
    /// <summary>
    /// Parsed width and height of each size entry, index-aligned with windowSizeMenuItem.MenuItems.
    /// </summary>
    private Size[] sizeList;

    /// <summary>
    /// Backing field for EventsTable; create it only through that property.
    /// </summary>
    private EventHandlerTable eventsTable;

    /// <summary>
    /// The play menu is assembled before AssembleContextMenu. The abstract call runs before any
    /// derived constructor body, so an override can rely only on derived field initializers, not on
    /// state set in the derived constructor.
    /// </summary>
    public BaseContextMenu()
    {
      playContextMenu = new WinContextMenu();
      playContextMenu.MenuItems.Add(AssemblePlayMenu());
      AssembleContextMenu();
    }

    /// <summary>
    /// Every event registers with EventsTable under its static key and passes along the menu item
    /// it belongs to. The item fields are set during assembly, so subscribing before the matching
    /// Assemble* call (or UpdatePipMenu for the PiP items) passes null for the item.
    /// </summary>
    public event EventHandler CreatePip
    {
      add
      {
        EventsTable.AddEventHandler(CreatePipEvent, createPipMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(CreatePipEvent, createPipMenuItem, value);
      }
    }

    public event EventHandler CloseActivePip
    {
      add
      {
        EventsTable.AddEventHandler(CloseActivePipEvent, closeActivePipMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(CloseActivePipEvent, closeActivePipMenuItem, value);
      }
    }

    public event EventHandler CloseAllPips
    {
      add
      {
        EventsTable.AddEventHandler(CloseAllPipsEvent, closeAllPipsMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(CloseAllPipsEvent, closeAllPipsMenuItem, value);
      }
    }

    public event EventHandler PipSelector
    {
      add
      {
        EventsTable.AddEventHandler(PipSelectorEvent, pipSelectorMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(PipSelectorEvent, pipSelectorMenuItem, value);
      }
    }

    public event EventHandler SetSameSize
    {
      add
      {
        EventsTable.AddEventHandler(SetSameSizeEvent, windowSameSizeMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(SetSameSizeEvent, windowSameSizeMenuItem, value);
      }
    }

    public event EventHandler TogglePlay
    {
      add
      {
        EventsTable.AddEventHandler(TogglePlayEvent, togglePlayMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(TogglePlayEvent, togglePlayMenuItem, value);
      }
    }

    public event EventHandler ToggleMute
    {
      add
      {
        EventsTable.AddEventHandler(ToggleMuteEvent, toggleMuteMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(ToggleMuteEvent, toggleMuteMenuItem, value);
      }
    }

    public event EventHandler Previous
    {
      add
      {
        EventsTable.AddEventHandler(PreviousEvent, moreActionsPreviousMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(PreviousEvent, moreActionsPreviousMenuItem, value);
      }
    }

    public event EventHandler Stop
    {
      add
      {
        EventsTable.AddEventHandler(StopEvent, moreActionsStopMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(StopEvent, moreActionsStopMenuItem, value);
      }
    }

    public event EventHandler Next
    {
      add
      {
        EventsTable.AddEventHandler(NextEvent, moreActionsNextMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(NextEvent, moreActionsNextMenuItem, value);
      }
    }

    public event EventHandler FastBackward
    {
      add
      {
        EventsTable.AddEventHandler(FastBackwardEvent, moreActionsFastBackwardMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(FastBackwardEvent, moreActionsFastBackwardMenuItem, value);
      }
    }

    public event EventHandler FastForward
    {
      add
      {
        EventsTable.AddEventHandler(FastForwardEvent, moreActionsFastForwardMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(FastForwardEvent, moreActionsFastForwardMenuItem, value);
      }
    }

    public event EventHandler Snapshot
    {
      add
      {
        EventsTable.AddEventHandler(SnapshotEvent, moreActionsSnapshotMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(SnapshotEvent, moreActionsSnapshotMenuItem, value);
      }
    }

    public event EventHandler Record
    {
      add
      {
        EventsTable.AddEventHandler(RecordEvent, moreActionsRecordMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(RecordEvent, moreActionsRecordMenuItem, value);
      }
    }

    public event EventHandler ActiveRecordings
    {
      add
      {
        EventsTable.AddEventHandler(ActiveRecordingsEvent, moreActionsActiveRecordingsMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(ActiveRecordingsEvent, moreActionsActiveRecordingsMenuItem, value);
      }
    }

    public event EventHandler AlwaysOnTop
    {
      add
      {
        EventsTable.AddEventHandler(AlwaysOnTopEvent, optionsAlwaysOnTopMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(AlwaysOnTopEvent, optionsAlwaysOnTopMenuItem, value);
      }
    }

    /// <summary>
    /// Subscribers receive FramelessEventArgs carrying the requested new frameless state, computed
    /// in OnFramelessMenuItemClick.
    /// </summary>
    public event FramelessEventHandler Frameless
    {
      add
      {
        EventsTable.AddEventHandler(FramelessEvent, optionsFramelessMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(FramelessEvent, optionsFramelessMenuItem, value);
      }
    }

    /// <summary>
    /// Shares optionsPaletteMenuItem with PaletteSizeChanged; the two are told apart only by their
    /// event keys.
    /// </summary>
    public event PaletteDisplayTypeEventHandler PaletteDisplayTypeChanged
    {
      add
      {
        EventsTable.AddEventHandler(PaletteDisplayTypeEvent, optionsPaletteMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(PaletteDisplayTypeEvent, optionsPaletteMenuItem, value);
      }
    }

    public event AspectRatioEventHandler AspectRatio
    {
      add
      {
        EventsTable.AddEventHandler(AspectRatioEvent, windowAspectRatioMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(AspectRatioEvent, windowAspectRatioMenuItem, value);
      }
    }

    public event SizeEventHandler SizeChanged
    {
      add
      {
        EventsTable.AddEventHandler(SizeEvent, windowSizeMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(SizeEvent, windowSizeMenuItem, value);
      }
    }

    public event EventHandler ToggleRepeat
    {
      add
      {
        EventsTable.AddEventHandler(RepeatEvent, optionsRepeatMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(RepeatEvent, optionsRepeatMenuItem, value);
      }
    }

    public event EventHandler ToggleShuffle
    {
      add
      {
        EventsTable.AddEventHandler(ShuffleEvent, optionsShuffleMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(ShuffleEvent, optionsShuffleMenuItem, value);
      }
    }

    public event EventHandler ToggleThumbnails
    {
      add
      {
        EventsTable.AddEventHandler(ThumbnailsEvent, optionsThumbnailsMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(ThumbnailsEvent, optionsThumbnailsMenuItem, value);
      }
    }

    public event EventHandler Exit
    {
      add
      {
        EventsTable.AddEventHandler(ExitEvent, exitMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(ExitEvent, exitMenuItem, value);
      }
    }

    public event EventHandler PlayFile
    {
      add
      {
        EventsTable.AddEventHandler(PlayFileEvent, playFileMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(PlayFileEvent, playFileMenuItem, value);
      }
    }

    public event EventHandler PlayFolder
    {
      add
      {
        EventsTable.AddEventHandler(PlayFolderEvent, playFolderMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(PlayFolderEvent, playFolderMenuItem, value);
      }
    }

    public event EventHandler PlayRecordedShows
    {
      add
      {
        EventsTable.AddEventHandler(PlayRecordedShowsEvent, playRecordedShowsMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(PlayRecordedShowsEvent, playRecordedShowsMenuItem, value);
      }
    }

    /// <summary>
    /// playCdDvdMenuItem stays null unless the ten-foot license is present and at least one CD-ROM
    /// drive was found when the menu was built.
    /// </summary>
    public event DiskEventHandler PlayCdDvd
    {
      add
      {
        EventsTable.AddEventHandler(PlayCdDvdEvent, playCdDvdMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(PlayCdDvdEvent, playCdDvdMenuItem, value);
      }
    }

    /// <summary>
    /// Registered against the current pipMenuItem; UpdatePipMenu later replaces that field with a
    /// new instance.
    /// </summary>
    public event PipWindowHandler PipWindowActivate
    {
      add
      {
        EventsTable.AddEventHandler(PipWindowActivateEvent, pipMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(PipWindowActivateEvent, pipMenuItem, value);
      }
    }

    public event EventHandler PaletteSendToTaskbar
    {
      add
      {
        EventsTable.AddEventHandler(SendToTaskbarEvent, optionsSendToTaskbarMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(SendToTaskbarEvent, optionsSendToTaskbarMenuItem, value);
      }
    }

    /// <summary>
    /// Raised with the size chosen in OnPaletteSizeMenuItemClick, on the same palette item used by
    /// PaletteDisplayTypeChanged.
    /// </summary>
    public event PaletteSizeEventHandler PaletteSizeChanged
    {
      add
      {
        EventsTable.AddEventHandler(PaletteSizeEvent, optionsPaletteMenuItem, value);
      }
      remove
      {
        EventsTable.RemoveEventHandler(PaletteSizeEvent, optionsPaletteMenuItem, value);
      }
    }

    /// <summary>
    /// The PiP items exist only after UpdatePipMenu has run, so the setter ignores writes before
    /// that and the getter then reports false.
    /// </summary>
    public bool EnableCreatePip
    {
      set
      {
        if (createPipMenuItem != null)
        {
          createPipMenuItem.Enabled = value;
        }
      }
      get { return (createPipMenuItem != null) && createPipMenuItem.Enabled; }
    }

    public bool EnableCloseActivePip
    {
      set
      {
        if (closeActivePipMenuItem != null)
        {
          closeActivePipMenuItem.Enabled = value;
        }
      }
      get { return (closeActivePipMenuItem != null) && closeActivePipMenuItem.Enabled; }
    }

    public bool EnableCloseAllPips
    {
      set
      {
        if (closeAllPipsMenuItem != null)
        {
          closeAllPipsMenuItem.Enabled = value;
        }
      }
      get { return (closeAllPipsMenuItem != null) && closeAllPipsMenuItem.Enabled; }
    }

    /// <summary>
    /// Unlike the PiP setters, this and the following setters have no null check. The matching
    /// Assemble* helper must already have run, or the write throws NullReferenceException.
    /// </summary>
    public bool EnablePlayPause
    {
      set { togglePlayMenuItem.Enabled = value; }
    }

    public bool EnablePip
    {
      set
      {
        if (pipMenuItem != null)
        {
          pipMenuItem.Enabled = value;
        }
      }
    }

    public bool EnablePipSelector
    {
      set
      {
        if (pipSelectorMenuItem != null)
        {
          pipSelectorMenuItem.Enabled = value;
        }
      }
    }

    public abstract bool ShowTeletext
    {
      set;
    }

    public bool EnableMute
    {
      set { toggleMuteMenuItem.Enabled = value; }
    }

    public bool EnablePrevious
    {
      set { moreActionsPreviousMenuItem.Enabled = value; }
    }

    public bool EnableStop
    {
      set { moreActionsStopMenuItem.Enabled = value; }
    }

    public bool EnableNext
    {
      set { moreActionsNextMenuItem.Enabled = value; }
    }

    public bool EnableFastBackward
    {
      set { moreActionsFastBackwardMenuItem.Enabled = value; }
    }

    public bool EnableFastForward
    {
      set { moreActionsFastForwardMenuItem.Enabled = value; }
    }

    public bool EnableSnapshot
    {
      set { moreActionsSnapshotMenuItem.Enabled = value; }
    }

    public bool EnableRecord
    {
      set { moreActionsRecordMenuItem.Enabled = value; }
    }

    public bool EnableActiveRecordings
    {
      set { moreActionsActiveRecordingsMenuItem.Enabled = value; }
    }

    public bool EnableAlwaysOnTop
    {
      set { optionsAlwaysOnTopMenuItem.Enabled = value; }
    }

    public bool EnableFrameless
    {
      set { optionsFramelessMenuItem.Enabled = value; }
    }

    public bool EnableAspectRatio
    {
      set { windowAspectRatioMenuItem.Enabled = value; }
    }

    public bool EnableSetSameSize
    {
      set { windowSameSizeMenuItem.Enabled = value; }
    }

    public bool EnableSize
    {
      set { windowSizeMenuItem.Enabled = value; }
    }

    public bool EnableRepeat
    {
      set { optionsRepeatMenuItem.Enabled = value; }
    }

    public bool EnableShuffle
    {
      set { optionsShuffleMenuItem.Enabled = value; }
    }

    public bool EnableThumbnails
    {
      set { optionsThumbnailsMenuItem.Enabled = value; }
    }

    public bool EnablePlayFile
    {
      set { playFileMenuItem.Enabled = value; }
    }

    public bool EnablePlayFolder
    {
      set { playFolderMenuItem.Enabled = value; }
    }

    /// <summary>
    /// Null-checked because the CD/DVD entry is only created when licensed CD-ROM drives exist.
    /// </summary>
    public bool EnablePlayCdDvd
    {
      set
      {
        if (playCdDvdMenuItem != null)
        {
          playCdDvdMenuItem.Enabled = value;
        }
      }
    }

    public bool EnablePaletteSendToTaskbar
    {
      set { optionsSendToTaskbarMenuItem.Enabled = value; }
    }

    public bool EnablePaletteNormal
    {
      set { optionsPaletteNormalMenuItem.Enabled = value; }
    }

    public bool EnablePaletteMedium
    {
      set { optionsPaletteSmallMenuItem.Enabled = value; }
    }

    public bool EnablePaletteLarge
    {
      set { optionsPaletteLargeMenuItem.Enabled = value; }
    }

    /// <summary>
    /// Returns the menu built in the constructor, holding the single "open" submenu.
    /// </summary>
    public WinContextMenu GetPlayContextMenu()
    {
      return playContextMenu;
    }

    /// <summary>
    /// These setters change only the check mark. Setting Checked raises no Click, so no event is
    /// fired.
    /// </summary>
    public void SetThumbnailsState(bool isChecked)
    {
      optionsThumbnailsMenuItem.Checked = isChecked;
    }

    public void SetRepeatState(bool isChecked)
    {
      optionsRepeatMenuItem.Checked = isChecked;
    }

    public void SetShuffleState(bool isChecked)
    {
      optionsShuffleMenuItem.Checked = isChecked;
    }

    public void SetMuteState(bool isChecked)
    {
      toggleMuteMenuItem.Checked = isChecked;
    }

    public void SetAlwaysOnTopState(bool isChecked)
    {
      optionsAlwaysOnTopMenuItem.Checked = isChecked;
    }

    /// <summary>
    /// Checks every size entry whose width and height are each within 3 pixels of the given size
    /// and unchecks the rest. For example, 322x290 checks "325x288 (PAL)" because the differences
    /// are 3 and 2, while 640x470 checks nothing.
    /// </summary>
    public void SelectActiveSize(Size anActiveSize)
    {
      Size size;
      for (int i = 0; i < sizeList.Length; i++)
      {
        size = sizeList[i];
        windowSizeMenuItem.MenuItems[i].Checked = (Math.Abs(size.Width - anActiveSize.Width) <= 3 &&
                                                   Math.Abs(size.Height - anActiveSize.Height) <= 3);
      }
    }

    /// <summary>
    /// Checks each ratio entry within 0.001 of the given ratio and clears the others. For example,
    /// 1.7778 checks "16:9" (about 1.77778), and 0 checks "Auto", whose text parses to 0, as does
    /// any entry that failed to parse.
    /// </summary>
    public void SelectActiveAspectRatio(double aDefaultAspectRatio)
    {
      double ratio;
      for (int i = 0; i < aspectRatioList.Length; i++)
      {
        ratio = aspectRatioList[i];
        windowAspectRatioMenuItem.MenuItems[i].Checked = (Math.Abs(ratio - aDefaultAspectRatio) < 0.001);
      }
    }

    /// <summary>
    /// Clears all three size marks and then checks the matching one, so a value outside the three
    /// cases leaves none checked.
    /// </summary>
    public void SelectPlayerPaletteSize(PaletteSize aSize)
    {
      optionsPaletteNormalMenuItem.Checked = false;
      optionsPaletteSmallMenuItem.Checked = false;
      optionsPaletteLargeMenuItem.Checked = false;
      switch (aSize)
      {
        case PaletteSize.Normal:
          optionsPaletteNormalMenuItem.Checked = true;
          break;
        case PaletteSize.Small:
          optionsPaletteSmallMenuItem.Checked = true;
          break;
        case PaletteSize.Large:
          optionsPaletteLargeMenuItem.Checked = true;
          break;
      }
    }

    /// <summary>
    /// Created on first use, so the event accessors and the click handlers share the same table
    /// whichever runs first.
    /// </summary>
    protected EventHandlerTable EventsTable
    {
      get
      {
        if (eventsTable == null)
        {
          eventsTable = new EventHandlerTable();
        }
        return eventsTable;
      }
    }

    /// <summary>
    /// Submenu order is previous/stop/next, a separator, rewind/fast-forward, a separator, then
    /// snapshot/record/active recordings. Every action item starts disabled until its Enable*
    /// setter is called.
    /// </summary>
    protected MenuItem AssembleMoreActionsMenu()
    {
      moreActionsMenuItem = CreateMenuItem("CONTEXT_MENU_MORE");
      moreActionsPreviousMenuItem = CreateMenuItem("CONTEXT_MENU_PREVIOUS", new System.EventHandler(this.OnPreviousMenuItemClick));
      moreActionsStopMenuItem = CreateMenuItem("CONTEXT_MENU_STOP", new System.EventHandler(this.OnStopMenuItemClick));
      moreActionsNextMenuItem = CreateMenuItem("CONTEXT_MENU_NEXT", new System.EventHandler(this.OnNextMenuItemClick));
      moreActionsFastBackwardMenuItem = CreateMenuItem("CONTEXT_MENU_REWIND", new System.EventHandler(this.OnFastBackwardMenuItemClick));
      moreActionsFastForwardMenuItem = CreateMenuItem("CONTEXT_MENU_FASTFORWARD", new System.EventHandler(this.OnFastForwardMenuItemClick));
      moreActionsSnapshotMenuItem = CreateMenuItem("CONTEXT_MENU_SNAPSHOT", new System.EventHandler(this.OnSnapshotMenuItemClick));
      moreActionsRecordMenuItem = CreateMenuItem("CONTEXT_MENU_RECORD", new System.EventHandler(this.OnRecordMenuItemClick));
      moreActionsActiveRecordingsMenuItem = CreateMenuItem("CONTEXT_MENU_ACTIVE_RECORDINGS", new System.EventHandler(this.OnActiveRecordingsMenuItemClick));
      moreActionsMenuItem.MenuItems.Add(moreActionsPreviousMenuItem);
      moreActionsMenuItem.MenuItems.Add(moreActionsStopMenuItem);
      moreActionsMenuItem.MenuItems.Add(moreActionsNextMenuItem);
      moreActionsMenuItem.MenuItems.Add(AssembleSeparatorMenu());
      moreActionsMenuItem.MenuItems.Add(moreActionsFastBackwardMenuItem);
      moreActionsMenuItem.MenuItems.Add(moreActionsFastForwardMenuItem);
      moreActionsMenuItem.MenuItems.Add(AssembleSeparatorMenu());
      moreActionsMenuItem.MenuItems.Add(moreActionsSnapshotMenuItem);
      moreActionsMenuItem.MenuItems.Add(moreActionsRecordMenuItem);
      moreActionsMenuItem.MenuItems.Add(moreActionsActiveRecordingsMenuItem);
      return moreActionsMenuItem;
    }

    /// <summary>
    /// Initial check marks come from the main form at build time; later changes are mirrored by the
    /// click handlers and SetAlwaysOnTopState.
    /// </summary>
    protected MenuItem AssembleOptionsMenu()
    {
      MenuItem optionsMenu = CreateMenuItem("CONTEXT_MENU_OPTIONS");
      optionsAlwaysOnTopMenuItem = CreateMenuItem("CONTEXT_MENU_ALLWAYS_ON_TOP", new System.EventHandler(this.OnAlwaysOnTopMenuItemClick));
      if (PmcForm.MainForm != null)
      {
        optionsAlwaysOnTopMenuItem.Checked = PmcForm.MainForm.TopMost;
      }
      optionsFramelessMenuItem = CreateMenuItem("CONTEXT_MENU_VIEW_MODE_FRAMELESS", new System.EventHandler(this.OnFramelessMenuItemClick));
      if (PmcForm.MainForm != null)
      {
        optionsFramelessMenuItem.Checked = PmcForm.MainForm.IsFrameless();
      }
      optionsRepeatMenuItem = CreateMenuItem("CONTEXT_MENU_REPEAT", new System.EventHandler(this.OnRepeatMenuItemClick));
      optionsShuffleMenuItem = CreateMenuItem("CONTEXT_MENU_SHUFFLE", new System.EventHandler(this.OnShuffleMenuItemClick));
      optionsThumbnailsMenuItem = CreateMenuItem("CONTEXT_MENU_THUMBNAILS", new System.EventHandler(this.OnThumbnailsMenuItemClick));
      // The thumbnails option is shown only when the main form runs in TenFt mode; in other modes
      // it stays hidden, whatever EnableThumbnails is set to.
      optionsThumbnailsMenuItem.Visible = (PmcForm.MainForm.Mode == FormMode.TenFt);
      optionsMenu.MenuItems.Add(optionsAlwaysOnTopMenuItem);
      optionsMenu.MenuItems.Add(optionsFramelessMenuItem);
      optionsMenu.MenuItems.Add(AssemblePaletteMenu());
      optionsMenu.MenuItems.Add(AssembleSeparatorMenu());
      optionsMenu.MenuItems.Add(optionsShuffleMenuItem);
      optionsMenu.MenuItems.Add(optionsRepeatMenuItem);
      optionsMenu.MenuItems.Add(optionsThumbnailsMenuItem);
      return optionsMenu;
    }
    
    /// <summary>
    /// Window submenu: aspect ratios, fixed sizes and the same-size command, in that order.
    /// </summary>
    protected MenuItem AssembleWindowMenu()
    {
      MenuItem windowMenu = CreateMenuItem("CONTEXT_MENU_WINDOW");
      windowSameSizeMenuItem = CreateMenuItem("CONTEXT_MENU_SAMESIZE", new System.EventHandler(this.OnAssureSameSizeMenuItemClick));
      windowMenu.MenuItems.Add(AssembleAspectRatioMenu());
      windowMenu.MenuItems.Add(AssembleSizeMenu());
      windowMenu.MenuItems.Add(windowSameSizeMenuItem);
      return windowMenu;
    }

    /// <summary>
    /// Implemented by derived classes to fill this menu's items from the Assemble* helpers; called
    /// once from the base constructor.
    /// </summary>
    protected abstract void AssembleContextMenu();

    /// <summary>
    /// A MenuItem whose text is "-" is drawn by Windows Forms as a separator line. A new instance
    /// is returned each time because one item can sit at only one position in one menu.
    /// </summary>
    protected MenuItem AssembleSeparatorMenu()
    {
      MenuItem separatorMenu = new MenuItem();
      separatorMenu.Text = "-";
      return separatorMenu;
    }

    /// <summary>
    /// Rebuilds the PiP submenu from the current player list. The new items come from
    /// CreateMenuItem and start disabled, so callers must reapply the EnablePip* setters after each
    /// call.
    /// </summary>
    public MenuItem UpdatePipMenu()
    {
      int updateIndex = -1;
      bool reInsert = false;
      // When the submenu already exists, its top-level position is remembered and it is removed,
      // so the rebuilt submenu can go back into the same slot. On the first call the caller adds
      // the returned item itself.
      if (pipMenuItem != null)
      {
        updateIndex = MenuItems.IndexOf(pipMenuItem);
        pipMenuItem.MenuItems.Clear();
        MenuItems.Remove(pipMenuItem);
        reInsert = true;
      }

      // Layout: create, close active, a separator, then an optional block of player entries with
      // its own trailing separator, then close all, a separator and the selector.
      pipMenuItem = CreateMenuItem("CONTEXT_MENU_PIP");

      pipSelectorMenuItem = CreateMenuItem("CONTEXT_MENU_PIP_SELECTOR", new System.EventHandler(this.OnPipSelectorMenuItemClick));
      createPipMenuItem = CreateMenuItem("CONTEXT_MENU_PIP_CREATE", new System.EventHandler(this.OnCreatePipMenuItemClick));
      closeActivePipMenuItem = CreateMenuItem("CONTEXT_MENU_PIP_ACTIVE_CLOSE", new System.EventHandler(this.OnCloseActivePipMenuItemClick));
      closeAllPipsMenuItem = CreateMenuItem("CONTEXT_MENU_PIP_CLOSE_ALL", new System.EventHandler(this.OnCloseAllPipsMenuItemClick));
      pipMenuItem.MenuItems.Add(createPipMenuItem);
      pipMenuItem.MenuItems.Add(closeActivePipMenuItem);
      pipMenuItem.MenuItems.Add(AssembleSeparatorMenu());

      Control[] childPlayers;
      // The main player is listed first and the child players follow in the order the delegate
      // returns them. Each PipWindowMenuItem carries its control so activation can report which
      // window was picked.
      if ((GetChildPlayers != null) && (GetMainPlayer != null))
      {
        childPlayers = GetChildPlayers();
        if ((childPlayers != null) && (childPlayers.Length > 0))
        {
          // Labels are the playing channel's display name. The fallbacks "Main player" and
          // "unknown" are fixed English text and are not looked up through the language manager.
          PipWindowMenuItem pipMenuItem_tmp = new PipWindowMenuItem(GetMainPlayer(), new PipWindowHandler(this.OnPipWindowActivate));
          IChannelItem playingChannel = ChannelPlayerController.GetChannelFromPlayer(GetMainPlayer());
          if (playingChannel != null)
          {
            pipMenuItem_tmp.Text = playingChannel.DisplayName;
          }
          else
          {
            pipMenuItem_tmp.Text = "Main player";
          }
          pipMenuItem.MenuItems.Add(pipMenuItem_tmp);
          
          foreach (Control childPlayer in childPlayers)
          {
            pipMenuItem_tmp = new PipWindowMenuItem(childPlayer, new PipWindowHandler(this.OnPipWindowActivate));
            playingChannel = ChannelPlayerController.GetChannelFromPlayer(childPlayer);
            if (playingChannel != null)
            {
              pipMenuItem_tmp.Text = playingChannel.DisplayName;
            }
            else
            {
              pipMenuItem_tmp.Text = "unknown";
            }
            pipMenuItem.MenuItems.Add(pipMenuItem_tmp);
          }
          // Separates the player list from "close all"; it is only added when the player block was
          // added.
          pipMenuItem.MenuItems.Add(AssembleSeparatorMenu());
        }
      }

      pipMenuItem.MenuItems.Add(closeAllPipsMenuItem);
      pipMenuItem.MenuItems.Add(AssembleSeparatorMenu());
      pipMenuItem.MenuItems.Add(pipSelectorMenuItem);

      // Only a rebuild inserts here, at the index recorded before removal.
      if (reInsert)
      {
        MenuItems.Add(updateIndex, pipMenuItem);
      }

      return pipMenuItem;
    }

    /// <summary>
    /// These helpers store the created item in its field, which the Enable*, Set*State and event
    /// members depend on, and return it for the derived class to place.
    /// </summary>
    protected MenuItem AssembleTogglePlayMenu()
    {
      togglePlayMenuItem = CreateMenuItem("CONTEXT_MENU_PLAY_PAUSE", new System.EventHandler(this.OnTogglePlayMenuItemClick));
      return togglePlayMenuItem;
    }
    
    protected MenuItem AssembleToggleMuteMenu()
    {
      toggleMuteMenuItem = CreateMenuItem("CONTEXT_MENU_MUTE", new System.EventHandler(this.OnToggleMuteMenuItemClick));
      return toggleMuteMenuItem;
    }

    protected MenuItem AssembleExitMenu()
    {
      exitMenuItem = CreateMenuItem("CONTEXT_MENU_EXIT", new System.EventHandler(this.OnExitMenuItemClick));
      return exitMenuItem;
    }

    /// <summary>
    /// Used for submenu headers: with no handler the item keeps its default enabled state.
    /// </summary>
    protected MenuItem CreateMenuItem(string aText)
    {
      return CreateMenuItem(aText, null);
    }

    /// <summary>
    /// The text argument is a language key resolved through LanguageManager, not the visible label.
    /// An item given a click handler starts disabled, so every actionable entry stays greyed out
    /// until its Enable* setter turns it on.
    /// </summary>
    protected MenuItem CreateMenuItem(string aText, EventHandler anEventHandler)
    {
      LanguageManager langManager = LanguageManager.GetInstance();
      MenuItem menuItem = new MenuItem();
      menuItem.Text = langManager.GetString(aText);
      if (anEventHandler != null)
      {
        menuItem.Click += anEventHandler;
        menuItem.Enabled = false;
      }
      return menuItem;
    }

    /// <summary>
    /// The three display-type items must stay at indices 0, 1 and 2. Their index is cast to and
    /// from PaletteDisplayTypeEnum both here and in OnPaletteDisplayTypeMenuItemClick, so their
    /// order has to follow the enum's numeric values.
    /// </summary>
    private MenuItem AssemblePaletteMenu()
    {
      optionsPaletteMenuItem = CreateMenuItem("CONTEXT_MENU_PALETTE");
      optionsPaletteAutoHideMenuItem = CreateMenuItem("CONTEXT_MENU_PALETTE_HIDE", new System.EventHandler(this.OnPaletteDisplayTypeMenuItemClick));
      optionsPaletteAutoHideMenuItem.RadioCheck = true;
      optionsPaletteMenuItem.MenuItems.Add(optionsPaletteAutoHideMenuItem);
      optionsPaletteAlwaysOnMenuItem = CreateMenuItem("CONTEXT_MENU_PALETTE_ON", new System.EventHandler(this.OnPaletteDisplayTypeMenuItemClick));
      optionsPaletteAlwaysOnMenuItem.RadioCheck = true;
      optionsPaletteMenuItem.MenuItems.Add(optionsPaletteAlwaysOnMenuItem);
      optionsPaletteAlwaysOffMenuItem = CreateMenuItem("CONTEXT_MENU_PALETTE_OFF", new System.EventHandler(this.OnPaletteDisplayTypeMenuItemClick));
      optionsPaletteAlwaysOffMenuItem.RadioCheck = true;
      optionsPaletteMenuItem.MenuItems.Add(optionsPaletteAlwaysOffMenuItem);
      // Marks the display type currently held by PaletteManager. This runs after the three items
      // exist and before anything else is added.
      optionsPaletteMenuItem.MenuItems[(int)PaletteManager.GetInstance().GetDisplayType().CurrentDisplayType].Checked = true;

      // The items that follow take indices 3 (separator), 4 (send to taskbar), 5 (separator), then
      // 6, 7 and 8 for small, normal and large.
      optionsPaletteMenuItem.MenuItems.Add(AssembleSeparatorMenu());
      optionsSendToTaskbarMenuItem = CreateMenuItem("CONTEXT_MENU_PALETTE_SEND_TO_TASKBAR", new System.EventHandler(this.OnPaletteSendToTaskbarMenuItemClick));
      optionsPaletteMenuItem.MenuItems.Add(optionsSendToTaskbarMenuItem);

      optionsPaletteMenuItem.MenuItems.Add(AssembleSeparatorMenu());
      optionsPaletteSmallMenuItem = CreateMenuItem("CONTEXT_MENU_PALETTE_SMALL", new System.EventHandler(this.OnPaletteSizeMenuItemClick));
      optionsPaletteSmallMenuItem.RadioCheck = true;
      optionsPaletteMenuItem.MenuItems.Add(optionsPaletteSmallMenuItem);
      optionsPaletteNormalMenuItem = CreateMenuItem("CONTEXT_MENU_PALETTE_NORMAL", new System.EventHandler(this.OnPaletteSizeMenuItemClick));
      optionsPaletteNormalMenuItem.RadioCheck = true;
      optionsPaletteMenuItem.MenuItems.Add(optionsPaletteNormalMenuItem);
      optionsPaletteLargeMenuItem = CreateMenuItem("CONTEXT_MENU_PALETTE_LARGE", new System.EventHandler(this.OnPaletteSizeMenuItemClick));
      optionsPaletteLargeMenuItem.RadioCheck = true;
      optionsPaletteMenuItem.MenuItems.Add(optionsPaletteLargeMenuItem);

      return optionsPaletteMenuItem;
    }

    /// <summary>
    /// Language keys for the open entries are enum member names. For example, Enum.GetName of
    /// BrowseTypes.BROWSE_FOR_FILES gives "BROWSE_FOR_FILES", which is then translated.
    /// </summary>
    private MenuItem AssemblePlayMenu()
    {
      playMenuItem = CreateMenuItem("CONTEXT_MENU_MODE_SWITCH_OPEN");
      playFileMenuItem = CreateMenuItem(Enum.GetName(typeof(BrowseTypes), BrowseTypes.BROWSE_FOR_FILES), new System.EventHandler(this.OnPlayFileMenuItemClick));
      playFolderMenuItem = CreateMenuItem(Enum.GetName(typeof(BrowseTypes), BrowseTypes.BROWSE_FOR_FOLDER), new System.EventHandler(this.OnPlayFolderMenuItemClick));
      // CD/DVD entries are built only when the license allows ten-foot mode; otherwise
      // playCdDvdMenuItem stays null.
      bool tenFt = License.GetLicense().IsTenFtAvailable();
      // 10FT-only mode
      if (tenFt)
      {
        playCdDvdMenuItem = null;
        LogicalDrive[] drives = LogicalDrive.GetAllLogicalDrives();
        // Drives are scanned once, at build time; drives that appear later are not added until a
        // new menu is built.
        for (int i = 0; i < drives.GetLength(0); i++)
        {
          if (drives[i].IsCdrom)
          {
            // The submenu header is created on the first CD-ROM drive found and reused for the
            // rest, so with no CD-ROM drives it remains null.
            if (playCdDvdMenuItem == null)
            {
              playCdDvdMenuItem = CreateMenuItem(Enum.GetName(typeof(BrowseTypes), BrowseTypes.BROWSE_FOR_DISK));
            }

            // Each drive entry is labelled with its root path, which OnPlayCdDvdMenuItemClick uses
            // to find the drive again. These children are added directly, so they start enabled.
            playCdDvdMenuItem.MenuItems.Add(drives[i].RootPath, new System.EventHandler(this.OnPlayCdDvdMenuItemClick));
          }
        }
      }
      playRecordedShowsMenuItem = 
        CreateMenuItem(Enum.GetName(typeof(BrowseTypes), BrowseTypes.BROWSE_FOR_RECORDED_SHOWS), 
                       new System.EventHandler(this.OnPlayRecordedShowsMenuItemClick));
      playMenuItem.MenuItems.Add(playFileMenuItem);
      playMenuItem.MenuItems.Add(playFolderMenuItem);
      playMenuItem.MenuItems.Add(AssembleSeparatorMenu());
      // The CD/DVD block and its separator appear only when at least one CD-ROM drive was found.
      if (playCdDvdMenuItem != null)
      {
        playMenuItem.MenuItems.Add(playCdDvdMenuItem);
        playMenuItem.MenuItems.Add(AssembleSeparatorMenu());
      }
      playMenuItem.MenuItems.Add(playRecordedShowsMenuItem);
      return playMenuItem;
    }

    /// <summary>
    /// Builds one radio entry per comma-separated value of the "Video.Display.SupportedRatios"
    /// setting. For example, "4:3,16:9,Auto" gives three entries with aspectRatioList {1.333...,
    /// 1.777..., 0} and aspectRatioAutoIndex 2.
    /// </summary>
    private MenuItem AssembleAspectRatioMenu()
    {
      MenuItem aspectRatioItem;
      
      windowAspectRatioMenuItem = CreateMenuItem("CONTEXT_MENU_VIEW_MODE_ASPECT_RATIO");
      aspectRatioList = new double[] { };
      // An empty setting leaves the submenu and aspectRatioList empty and skips the reset of
      // aspectRatioAutoIndex; with no entries, the range check in OnSizeMenuItemClick never
      // passes.
      string aspectRatioListText = PmcSettingsManager.GetInstance().GetProperty("Video.Display.SupportedRatios");
      if (aspectRatioListText != string.Empty)
      {
        string aspectRatioAuto = "Auto";
        string[] ratios = aspectRatioListText.Split(new char[] { ',' });
        aspectRatioList = new double[ratios.Length];
        int i = 0;
        aspectRatioAutoIndex = -1;
        
        foreach (string ratio in ratios)
        {
            // Entry text is the raw setting value, not translated, and the entry is created
            // directly, so it starts enabled.
            aspectRatioItem = new MenuItem(ratio, new System.EventHandler(this.OnAspectRatioMenuItemClick));
            aspectRatioItem.RadioCheck = true;
            windowAspectRatioMenuItem.MenuItems.Add(aspectRatioItem);
            // Matched exactly and case-sensitively, so only an entry written as "Auto" with no
            // spaces sets the index.
            if (ratio.Equals(aspectRatioAuto))
            {
              aspectRatioAutoIndex = i;
            }
            aspectRatioList[i++] = RatioTextAsDouble(ratio);
        }
      }

      return windowAspectRatioMenuItem;
    }

    /// <summary>
    /// The five fixed sizes are parsed back from their own labels below, so each label must begin
    /// with "WIDTHxHEIGHT" followed by a space.
    /// </summary>
    private MenuItem AssembleSizeMenu()
    {
      MenuItem item;
      
      windowSizeMenuItem = CreateMenuItem("CONTEXT_MENU_VIEW_MODE_SIZE");
      item = new MenuItem("325x288 (PAL)", new System.EventHandler(this.OnSizeMenuItemClick));
      item.RadioCheck = true;
      windowSizeMenuItem.MenuItems.Add(item);
      item = new MenuItem("704x576 (PAL)", new System.EventHandler(this.OnSizeMenuItemClick));
      item.RadioCheck = true;
      windowSizeMenuItem.MenuItems.Add(item);
      item = new MenuItem("768x576 (PAL)", new System.EventHandler(this.OnSizeMenuItemClick));
      item.RadioCheck = true;
      windowSizeMenuItem.MenuItems.Add(item);
      item = new MenuItem("320x240 (NTSC)", new System.EventHandler(this.OnSizeMenuItemClick));
      item.RadioCheck = true;
      windowSizeMenuItem.MenuItems.Add(item);
      item = new MenuItem("640x480 (NTSC)", new System.EventHandler(this.OnSizeMenuItemClick));
      item.RadioCheck = true;
      windowSizeMenuItem.MenuItems.Add(item);

      // Filled in menu order, so sizeList[i] matches MenuItems[i] as OnSizeMenuItemClick and
      // SelectActiveSize expect.
      sizeList = new Size[windowSizeMenuItem.MenuItems.Count];
      int i = 0;
      foreach (MenuItem menuItem in windowSizeMenuItem.MenuItems)
      {
        sizeList[i++] = StringAsSize(menuItem.Text);
      }

      return windowSizeMenuItem;
    }

    /// <summary>
    /// Parses "W:H" with invariant culture and divides; for example "16:9" gives 16 / 9 = 1.7778
    /// and "2.35:1" gives 2.35. Text without exactly one colon, such as "Auto", returns 0.
    /// </summary>
    private double RatioTextAsDouble(string aRatioText)
    {
      string[] ratio = aRatioText.Split(new char[] { ':' });
      double ratioDouble = 0;
      if (ratio.Length == 2)
      {
        try
        {
          ratioDouble = Convert.ToDouble(ratio[0], System.Globalization.NumberFormatInfo.InvariantInfo) / Convert.ToDouble(ratio[1], System.Globalization.NumberFormatInfo.InvariantInfo);
        }
        catch (Exception exception)
        {
          // A parse failure is logged and 0 is returned, the same value as "Auto".
          Logger.GetLogger().Error("Invalid ratio report was selected", exception);
        }
      }
      return ratioDouble;
    }

    /// <summary>
    /// Takes the text before the first space and splits it on 'x'; for example "704x576 (PAL)"
    /// gives 704 by 576.
    /// </summary>
    private Size StringAsSize(string sizeString)
    {
      Size size = Size.Empty;
      try
      {
        // Text without a space makes IndexOf return -1 and Substring throw. That failure, like a
        // non-numeric part, falls through to the catch.
        string[] sizes = sizeString.Substring(0, sizeString.IndexOf(" ")).Split(new char[] { 'x' });
        size.Width = Convert.ToInt32(sizes[0]);
        size.Height = Convert.ToInt32(sizes[1]);
      }
      catch (Exception exception)
      {
        // Size.Empty marks an unusable entry; OnSizeMenuItemClick raises no event for it.
        Logger.GetLogger().Error("Invalid size was selected", exception);
        size = Size.Empty;
      }
      return size;
    }

    /// <summary>
    /// Plain relays like this one pass the clicked menu item and the original arguments straight to
    /// the subscribers stored under the key.
    /// </summary>
    private void OnPaletteSendToTaskbarMenuItemClick(object sender, EventArgs e)
    {
      EventsTable.Invoke(SendToTaskbarEvent, sender, e);
    }

    private void OnCreatePipMenuItemClick(object sender, EventArgs e)
    {
      EventsTable.Invoke(CreatePipEvent, sender, e);
    }

    private void OnCloseActivePipMenuItemClick(object sender, System.EventArgs e)
    {
      EventsTable.Invoke(CloseActivePipEvent, sender, e);
    }

    private void OnCloseAllPipsMenuItemClick(object sender, System.EventArgs e)
    {
      EventsTable.Invoke(CloseAllPipsEvent, sender, e);
    }

    private void OnPipSelectorMenuItemClick(object sender, System.EventArgs e)
    {
      EventsTable.Invoke(PipSelectorEvent, sender, e);
    }

    private void OnTogglePlayMenuItemClick(object sender, System.EventArgs e)
    {
      EventsTable.Invoke(TogglePlayEvent, sender, e);
    }

    private void OnToggleMuteMenuItemClick(object sender, EventArgs e)
    {
      EventsTable.Invoke(ToggleMuteEvent, sender, e);
    }

    private void OnPreviousMenuItemClick(object sender, System.EventArgs e)
    {
      EventsTable.Invoke(PreviousEvent, sender, e);
    }

    private void OnStopMenuItemClick(object sender, System.EventArgs e)
    {
      EventsTable.Invoke(StopEvent, sender, e);
    }

    private void OnNextMenuItemClick(object sender, System.EventArgs e)
    {
      EventsTable.Invoke(NextEvent, sender, e);
    }

    private void OnFastBackwardMenuItemClick(object sender, System.EventArgs e)
    {
      EventsTable.Invoke(FastBackwardEvent, sender, e);
    }

    private void OnFastForwardMenuItemClick(object sender, System.EventArgs e)
    {
      EventsTable.Invoke(FastForwardEvent, sender, e);
    }

    private void OnSnapshotMenuItemClick(object sender, System.EventArgs e)
    {
      EventsTable.Invoke(SnapshotEvent, sender, e);
    }

    private void OnRecordMenuItemClick(object sender, System.EventArgs e)
    {
      EventsTable.Invoke(RecordEvent, sender, e);
    }

    private void OnActiveRecordingsMenuItemClick(object sender, EventArgs e)
    {
      EventsTable.Invoke(ActiveRecordingsEvent, sender, e);
    }

    /// <summary>
    /// Subscribers run first and the check mark is then read back from the main form, so it shows
    /// the TopMost state after they acted.
    /// </summary>
    private void OnAlwaysOnTopMenuItemClick(object sender, EventArgs e)
    {
      EventsTable.Invoke(AlwaysOnTopEvent, sender, e);
      ((MenuItem)sender).Checked = PmcForm.MainForm.TopMost;
    }

    private void OnFramelessMenuItemClick(object sender, EventArgs e)
    {
      // The requested state is the inverse of the form's current frame state, read before
      // subscribers run. The check mark and the event arguments both carry it.
      bool isChecked = !PmcForm.MainForm.IsFrameless();
      MenuItem menuItem = sender as MenuItem;
      menuItem.Checked = isChecked;
      FramelessEventArgs framelessEventArgs = new FramelessEventArgs(isChecked);
      EventsTable.Invoke(FramelessEvent, sender, framelessEventArgs);
    }

    /// <summary>
    /// The clicked item's index, 0 to 2, is cast to PaletteDisplayTypeEnum. After subscribers run,
    /// the three display items are cleared and only the clicked one is checked.
    /// </summary>
    private void OnPaletteDisplayTypeMenuItemClick(object sender, EventArgs e)
    {
      MenuItem menuItem = sender as MenuItem;
      PaletteDisplayTypeEventArgs paletteDisplayTypeEventArgs = new PaletteDisplayTypeEventArgs((PaletteDisplayTypeEnum)menuItem.Index);
      EventsTable.Invoke(PaletteDisplayTypeEvent, sender, paletteDisplayTypeEventArgs);
      optionsPaletteAutoHideMenuItem.Checked = false;
      optionsPaletteAlwaysOnMenuItem.Checked = false;
      optionsPaletteAlwaysOffMenuItem.Checked = false;
      menuItem.Checked = true;
    }

    /// <summary>
    /// The chosen size is found by comparing the clicked item's index with the three size items; a
    /// match on none keeps the Normal default. SelectPlayerPaletteSize then updates the check marks
    /// after the event.
    /// </summary>
    private void OnPaletteSizeMenuItemClick(object sender, EventArgs e)
    {
      MenuItem menuItem = sender as MenuItem;
      PaletteSize state = PaletteSize.Normal;
      if (menuItem.Index == optionsPaletteNormalMenuItem.Index)
      {
        state = PaletteSize.Normal;
      }
      else if (menuItem.Index == optionsPaletteSmallMenuItem.Index)
      {
        state = PaletteSize.Small;
      }
      else if (menuItem.Index == optionsPaletteLargeMenuItem.Index)
      {
        state = PaletteSize.Large;
      }
      PaletteSizeEventArgs paletteSizeEventArgs = new PaletteSizeEventArgs(state);
      EventsTable.Invoke(PaletteSizeEvent, sender, paletteSizeEventArgs);
      SelectPlayerPaletteSize(state);
    }

    /// <summary>
    /// Clears every ratio check mark, looks up the ratio by the clicked item's index, stores it in
    /// the settings and raises AspectRatio. Choosing "Auto" stores and reports 0. Any exception,
    /// including an index beyond aspectRatioList, is logged and not rethrown.
    /// </summary>
    private void OnAspectRatioMenuItemClick(object sender, EventArgs e)
    {
      try
      {
        foreach (MenuItem item in windowAspectRatioMenuItem.MenuItems)
        {
          item.Checked = false;
        }
        MenuItem menuItem = (MenuItem)sender;
        menuItem.RadioCheck = true;
        double ratio = aspectRatioList[menuItem.Index];
        // The ratio is written both as a property and as a key under the same name before
        // subscribers are told.
        PmcSettingsManager.GetInstance().SetPropertyAsDouble("Video.Display.AspectRatio", ratio);
        PmcSettingsManager.GetInstance().SetKeyAsDouble("Video.Display.AspectRatio", ratio);
        EventsTable.Invoke(AspectRatioEvent, sender, new AspectRatioEventArgs(ratio));
      }
      catch (Exception exception)
      {
        Logger.GetLogger().Error("Failed to set aspect ratio", exception);
      }
    }

    /// <summary>
    /// Picking a fixed size first selects "Auto" through the aspect-ratio handler, so AspectRatio
    /// fires with 0 and is stored before SizeChanged fires.
    /// </summary>
    private void OnSizeMenuItemClick(object sender, EventArgs e)
    {
      if (aspectRatioAutoIndex >= 0 && aspectRatioAutoIndex < windowAspectRatioMenuItem.MenuItems.Count)
      {
        OnAspectRatioMenuItemClick(windowAspectRatioMenuItem.MenuItems[aspectRatioAutoIndex], EventArgs.Empty);
      }
      foreach (MenuItem item in windowSizeMenuItem.MenuItems)
      {
        item.Checked = false;
      }
      MenuItem menuItem = (MenuItem)sender;
      menuItem.RadioCheck = true;
      // sizeList is index-aligned with the size entries, so the clicked item's Index selects its
      // parsed size.
      Size size = sizeList[menuItem.Index];
      // Entries that failed to parse hold Size.Empty and raise no event; the others raise
      // SizeChanged with a new Size of the same dimensions.
      if (size != Size.Empty)
      {
        SizeEventArgs args = new SizeEventArgs(new Size(size.Width, size.Height));
        EventsTable.Invoke(SizeEvent, sender, args);
      }
    }

    private void OnRepeatMenuItemClick(object sender, EventArgs e)
    {
      EventsTable.Invoke(RepeatEvent, sender, e);
    }

    private void OnShuffleMenuItemClick(object sender, EventArgs e)
    {
      EventsTable.Invoke(ShuffleEvent, sender, e);
    }

    private void OnThumbnailsMenuItemClick(object sender, EventArgs e)
    {
      EventsTable.Invoke(ThumbnailsEvent, sender, e);
    }

    private void OnAssureSameSizeMenuItemClick(object sender, EventArgs e)
    {
      EventsTable.Invoke(SetSameSizeEvent, sender, e);
    }

    private void OnExitMenuItemClick(object sender, System.EventArgs e)
    {
      EventsTable.Invoke(ExitEvent, sender, e);
    }

    private void OnPlayFolderMenuItemClick(object sender, System.EventArgs e)
    {
      EventsTable.Invoke(PlayFolderEvent, sender, e);
    }

    /// <summary>
    /// The entry's text is a drive root path. Drives are enumerated again at click time, and the
    /// event fires only if the drive still matches, is a CD-ROM and its root directory exists.
    /// </summary>
    private void OnPlayCdDvdMenuItemClick(object sender, System.EventArgs e)
    {
      MenuItem curMenuItem = (MenuItem)sender;
      string cdRootPath = curMenuItem.Text;
      LogicalDrive[] drives = LogicalDrive.GetAllLogicalDrives();
      for (int i = 0; i < drives.GetLength(0); i++)
      {
        if (drives[i].RootPath.Equals(cdRootPath))
        {
          if (drives[i].IsCdrom && Directory.Exists(cdRootPath))
          {
            // Subscribers receive the root path together with the drive's serial number.
            DiskEventArgs diskEventArgs = new DiskEventArgs(cdRootPath, drives[i].SerialNumber);
            EventsTable.Invoke(PlayCdDvdEvent, sender, diskEventArgs);
          }
          // Stops at the first drive with a matching root path, whether or not it raised the
          // event.
          break;
        }
      }
    }

    private void OnPlayRecordedShowsMenuItemClick(object sender, System.EventArgs e)
    {
      EventsTable.Invoke(PlayRecordedShowsEvent, sender, e);
    }

    private void OnPlayFileMenuItemClick(object sender, System.EventArgs e)
    {
      EventsTable.Invoke(PlayFileEvent, sender, e);
    }

    /// <summary>
    /// Relays the activation from a PipWindowMenuItem, passing the selected player control where
    /// the other handlers pass event arguments.
    /// </summary>
    private void OnPipWindowActivate(Object aSender, Control aControl)
    {
      EventsTable.Invoke(PipWindowActivateEvent, aSender, aControl);
    }
}
}
