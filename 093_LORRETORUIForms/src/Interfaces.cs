using System;
using System.Drawing;
using System.Windows.Forms;
using LORRETOR.Controller;
using LORRETOR.Controller.Browser;
using LORRETOR.Typedefs;
using LORRETOR.UI.Main;
using LORRETOR.UI.Palettes;
using BraviVia.Misc.Windows;
using BraviVia.Translation;
using BraviVia.PMC.UI.Forms;


namespace LORRETOR.UI.Forms
{
	#region IMainForm
    /// <summary>
    /// Contract for the main window that other parts use; GetContainer is the parent passed to
    /// message dialogs.
    /// </summary>
    public interface IMainForm
	{
		#region Properties
		System.Windows.Forms.Control GetContainer();
		bool TopMost { get; set; }
		bool OverlayFillsTheWindow { get; set; }
		Size Size { get; }
		Point Location { get; }
        IntPtr Handle { get; }
		SizeF ScaleFactor { get; }
		/// <summary>
		/// Switching between the ten-foot and two-foot layouts.
		/// </summary>
		FormMode Mode { get; set; }
		bool IsClosing { get;}
		/// <summary>
		/// Gets palette container.
		/// </summary>
		PaletteContainerManager PaletteContainerManager { get; }

		/// <summary>
		/// Gets floating container.
		/// </summary>
		FloatingContainerManager FloatingContainerManager { get; }
		#endregion
		
		#region Events
		event System.EventHandler Resize;
		event System.EventHandler LocationChanged;
		event System.EventHandler Activated;
		event System.EventHandler Deactivate;
		/// <summary>
		/// MouseActivity and MouseIdle drive cursor and palette auto-hide together with the
		/// semaphor lists.
		/// </summary>
		event MouseActivityHandler MouseActivity;
		event MouseActivityHandler MouseIdle;
		#endregion

		#region Methods
		void Close();
		void Minimize();
		/// <summary>
		/// The force flag is passed to the implementation; its effect is defined there.
		/// </summary>
		void Maximize(bool force);
		void Restore();
		void Activate();
		void SelectCaption();
		bool IsMaximized();
		bool IsMinimized();
		/// <summary>
		/// Determines whether palettes fit the window width.
		/// </summary>
		bool PalettesFitTheWindowWidth();

		/// <summary>
		/// Sets the min width of the main form.
		/// </summary>
		/// <param name="width">The width.</param>
		void SetMinWidthWithPaletts(int width);

		/// <summary>
		/// Adds cursor visibility semaphor.
		/// </summary>
		void AddCursorVisibilitySemaphor(ICursorVisibilitySemaphor cursorVisibilitySemaphor);

		/// <summary>
		/// Removes cursor visibility semaphor.
		/// </summary>
		void RemoveCursorVisibilitySemaphor(ICursorVisibilitySemaphor cursorVisibilitySemaphor);

		/// <summary>
		/// Adds palette visibility semaphor.
		/// </summary>
		void AddPaletteVisibilitySemaphor(IPaletteVisibilitySemaphor paletteVisibilitySemaphor);

		/// <summary>
		/// Removes palette visibility semaphor.
		/// </summary>
		void RemovePaletteVisibilitySemaphor(IPaletteVisibilitySemaphor paletteVisibilitySemaphor);

		/// <summary>
		/// Determines whether the mouse cursor currently is visible or not.
		/// </summary>
		/// <returns>True when the mouse cursor is visible, false otherwise.</returns>
		bool IsCursorVisible();

		/// <summary>
		/// Sets the border line of the form.
		/// </summary>
		/// <param name="frameless">Set true to have a borderless form, false otherwise.</param>
		void SetBorder(bool frameless);

		/// <summary>
		/// Determines whether the form is frameless or not.
		/// </summary>
		/// <returns>True when the form is frameless, false otherwise.</returns>
		bool IsFrameless();

		/// <summary>
		/// Dispatches the specified key.
		/// </summary>
		/// <param name="e">The key.</param>
		void DispatchKeyDown(KeyEventArgs e);

		/// <summary>
		/// Sets the applications state to activated.
		/// </summary>
		void SetActivated();

		/// <summary>
		/// Sets the current player state.
		/// </summary>
		void SetPlayerState(Int32 aPlayerState);

		/// <summary>
		/// Enable the FrameDrawer function by the setting.
		/// </summary>
		void EnableFrameDrawer(bool aValue);

        #endregion
	}
	#endregion

	#region Enums
	/// <summary>
	/// Media source type enums
	/// </summary>
	public enum MediaSourceType
	{
		/// <summary>
		/// File open source type.
		/// </summary>
		FileOpen=0,

		/// <summary>
		/// AutoPlay source type.
		/// </summary>
        AutoPlay,
	}

    /// <summary>
    /// Player state
    /// </summary>
    public enum PlayerState
    {
        /// <summary>
        /// The player is in normal state
        /// </summary>
        Active = 1,
        /// <summary>
        /// The player is recording
        /// </summary>
        Recording = 2,
        /// <summary>
        /// The player is in TimeshiftingPause
        /// </summary>
        TimeshiftingPause = 4,
        /// <summary>
        /// The player is in TimeshiftingPlay
        /// </summary>
        TimeshiftingPlay = 8,
        /// <summary>
        /// The player is in CreateNew
        /// </summary>
        CreateNew = 16,
        /// <summary>
        /// The states the player frame is coloured by (PlayerFrameDrawer): no state; the normal state; recording while
        /// timeshifting; paused; suspended
        /// </summary>
        Ready = 0,
        Playing = Active,
        TimeshiftingRecord = Recording | TimeshiftingPlay,
        Paused = 32,
        Suspended = 64,
    }
	#endregion
}

namespace LORRETOR.UI.Forms
{
	#region Delegates
	/// <summary>
	/// Player delegates take the player control so one handler can serve the main player and the
	/// child players.
	/// </summary>
	public delegate bool IsPlayerDoingItDelegate(Control aPlayer);
	public delegate IChannelInfo GetChannelInfoDelegate(Control aPlayer);
	public delegate Control GetMainPlayerDelegate();
	public delegate Control[] GetChildPlayersDelegate();
	public delegate void EditScheduleHandler(IPMCRecordingTaskItem task);
	public delegate void NewScheduleHandler();
	#endregion
}

namespace LORRETOR.UI.Forms
{
    public delegate void OverlayFillModeChangedEventHandler(bool overlayFillsWindow);
	public delegate void WindowMaximizedStateChangedEventHandler(bool isMaximized);
    /// <summary>
    /// Disc event delegates follow the standard sender/args pattern.
    /// </summary>
    public delegate void DiskEventHandler(object sender, DiskEventArgs e);
	public delegate void AspectRatioEventHandler(object sender, AspectRatioEventArgs e);
	public delegate void FramelessEventHandler(object sender, FramelessEventArgs e);
	public delegate void MappedActionEventHandler(object sender, MappedActionEventArgs e);
    /// <summary>
    /// Receives the player's new parent control.
    /// </summary>
    public delegate void ControlParentChangedEventHandler(Control aPlayerParent);
    public delegate void MouseDownOnTextHandler(MouseEventArgs e, Rectangle ctrlBounds);
    /// <summary>
    /// Returning true reports that the move over the text was handled.
    /// </summary>
    public delegate bool MouseMoveOnTextHandler(MouseEventArgs e, Rectangle ctrlBounds);
}

namespace LORRETOR.UI.Forms
{
    /// <summary>
    /// Supplies the picture-in-picture control together with the sender.
    /// </summary>
    public delegate void PipWindowHandler(object sender, Control pipControl);

    /// <summary>
    /// Small indicator icons; the Pip entries mirror the PlayerState values for the
    /// picture-in-picture window.
    /// </summary>
    public enum PiconType
    {
        Movie,
        Music,
        Photo,
        Channel,
        FavoritesList,
        ActiveRecording,
        PipPreview,
        PipRecording,
        PipTimeshiftPlay,
        PipTimeshiftPause,
        PipCreate,
        RemoteArrowsMode,
        RemoteDigitsMode,
        // no type icon of its own (094's MoviePlayer10ftUI)
        NONE,
    }

    public enum RemoteMode
    {
        ArrowMode,
        DigitMode
    }

    /// <summary>
    /// Start and Stop change state, while PreserveState keeps the current state.
    /// </summary>
    public enum TakeAction
    {
        Start,
        PreserveState,
        Stop
    }

    public enum BrowseTypes
    {
        BROWSE_FOR_FILES,
        BROWSE_FOR_FOLDER,
        BROWSE_FOR_DISK,
        BROWSE_FOR_RECORDED_SHOWS
    }

    /// <summary>
    /// Explicit values start at 1, so zero is not a valid member.
    /// </summary>
    public enum SupportedMediaForBrowse
    {
        MOVIES = 1,
        MUSIC = 2,
        PHOTOS = 3,
        ALL = 4,
        RECORDED = 5
    }
}


namespace LORRETOR.UI.Forms
{
	#region Delegates
    /// <summary>
    /// Returns the item chosen by the user, starting from defaultSelectedItem.
    /// </summary>
    public delegate IItem BrowseHandler(IItem defaultSelectedItem);
    public delegate void GetBrowseResultHandler(IItem anItem);
    /// <summary>
    /// Asynchronous variant: the result arrives through onBrowseFinishedHandler instead of a return
    /// value.
    /// </summary>
    public delegate void BrowseForChannelEventHandler(IItem defaultSelectedItem, GetBrowseResultHandler onBrowseFinishedHandler);
	public delegate void BrowseForDateEventHandler(EventHandler onBrowseFinished);
	public delegate void SizeEventHandler(object sender, SizeEventArgs e);
	public delegate void OsdCommitEventHandler(Bitmap aBitmap);
    public delegate void PaletteSizeEventHandler(object sender, PaletteSizeEventArgs e);
	public delegate void NavigatorEventHandler(Control aControl);
	public delegate void PaletteDisplayTypeEventHandler(object sender, PaletteDisplayTypeEventArgs e);
    /// <summary>
    /// Generic predicate used where a condition has to be evaluated later.
    /// </summary>
    public delegate bool IsItTrueDelegate();
    #endregion
}
