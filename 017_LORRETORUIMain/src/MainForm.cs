using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using BraviVia.Translation;
using BraviVia.PMC.PMCSettingsManager;
using Elreno.Spezi.Controls.Forms;

namespace LORRETOR.UI.Main {
	/// <summary>
	/// Main window. It owns the palette and floating managers, the frame drawer, mouse idle
	/// filtering and the remote icon.
	/// </summary>
	public class MainForm : FormWithoutTitle, LORRETOR.UI.Forms.IMainForm {
		LORRETOR.Typedefs.MouseActivityHandler mouseActivityHandler;
		LORRETOR.Typedefs.MouseActivityHandler mouseIdleHandler;

		Size minSizeWithPalettes;
		bool overlayFillsTheWindow = false;

		MouseMessageFilter mouseMessageFilter;
		LORRETOR.UI.Forms.PaletteContainerManager paletteContainerManager;
		LORRETOR.UI.Forms.FloatingContainerManager floatingContainerManager;

		LORRETOR.UI.Forms.PlayerFrameDrawer playerFrameDrawer;

		LORRETOR.UI.Forms.FormMode formMode;

		static LORRETOR.UI.Forms.DefaultCursorVisibilitySemaphor cursorVisibilitySemaphor = new LORRETOR.UI.Forms.DefaultCursorVisibilitySemaphor();

		bool closing = false;

		LORRETOR.UI.Forms.RemoteIcon remoteIcon;

		System.Windows.Forms.IMessageFilter wndProcHook = new LORRETOR.UI.Forms.CancelAutoPlay();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MainForm() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The form registers itself as the global main form before the docking and
			// form-switching singletons are bound to it.
			LORRETOR.UI.Forms.PmcForm.MainForm = this;

			// Save initial size as minimal size if palettes are visible:
			MinSizeWithPalettes = new System.Drawing.Size(400, 300);

			// Initialize docking framework:
			LORRETOR.UI.Forms.PmcDockingManager manager = new LORRETOR.UI.Forms.PmcDockingManager();

			manager.Initialize(this);
			LORRETOR.UI.Docking.DockingManager.SetInstance(manager);

			paletteContainerManager = new LORRETOR.UI.Forms.PaletteContainerManager(this);
			floatingContainerManager = new LORRETOR.UI.Forms.FloatingContainerManager();

			LORRETOR.UI.FormSwitching.FormSwitchingController.GetInstance().SetMainForm(this);

			// Create & initialize frame drawer:
			playerFrameDrawer = new LORRETOR.UI.Forms.PlayerFrameDrawer(this);
			// The frame drawer starts off and is switched on later through EnableFrameDrawer.
			playerFrameDrawer.Enabled = false;
		}
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(600, 450);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(400, 300);
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Elreno Media Center";

			this.LocationChanged += new System.EventHandler(this.OnBoundsChanged);
			this.SizeChanged += new System.EventHandler(this.OnBoundsChanged);
		}
		/// <summary>
		/// Called once after channels are ready. Start10ft decides whether the home form or a
		/// 2-foot TV or home form is shown first.
		/// </summary>
		public void Initialize() {
			LORRETOR.UI.FormSwitching.FormSwitchingController fsc = LORRETOR.UI.FormSwitching.FormSwitchingController.GetInstance();

			if( MainApplication.Start10ft ) {
				fsc.SwitchToForm(LORRETOR.UI.Forms.MappedAction.ACTION_HOME);
			}

			if( MainApplication.StartFullscreen ) {
				this.ApplicationWindowState = FormWindowState.Maximized;
			} else {
				this.ApplicationWindowState = FormWindowState.Normal;
			}

			// Guarantees WM_PAINT, meaning that the window will not
			// be just white when displaying other forms:
			Show();
			// Show followed by Update forces an immediate paint, so the window is not blank while
			// other forms appear.
			Update();

			paletteContainerManager.ShowPalettes();

			// prevent UI flashing when switching between the two modes
			Activate();

			if( !MainApplication.Start10ft ) {
				if( LORRETOR.UI.Forms.TvPlayerUI.HaveChannels() ) {
					fsc.SwitchToForm(LORRETOR.UI.Forms.MappedAction.ACTION_TV_2FT);
				} else {
					fsc.SwitchToForm(LORRETOR.UI.Forms.MappedAction.ACTION_HOME_2FT);
				}
			}

			InitializeSpecificRemoteComponents();

			// Now activate message filters and auto-hide behavior:
			mouseMessageFilter = new MouseMessageFilter(false);
			mouseMessageFilter.MouseActivity += OnMouseActivity;
			mouseMessageFilter.MouseIdle += OnMouseIdle;
			mouseMessageFilter.DisplayContextMenu += new DisplayContextMenuHandler(this.OnDisplayContextMenu);

			System.Windows.Forms.Application.AddMessageFilter(mouseMessageFilter);

			mouseMessageFilter.AddPaletteVisibilitySemaphor(LORRETOR.UI.FormSwitching.FormSwitchingController.GetInstance());
			mouseMessageFilter.AddPaletteVisibilitySemaphor(floatingContainerManager);
			if( !IsMaximized() ) {
				mouseMessageFilter.AddCursorVisibilitySemaphor(cursorVisibilitySemaphor);
			}
			mouseMessageFilter.Start();
		}
		protected override void WndProc(ref System.Windows.Forms.Message m) {
			// CancelAutoPlay sees every message first and can swallow it before default
			// processing.
			if (wndProcHook.PreFilterMessage(ref m)) {
				return;
			}

			base.WndProc (ref m);
			
			if( playerFrameDrawer != null ) {
				// The frame drawer handles the message after the default handling has run.
				playerFrameDrawer.ProcessMessage(ref m);
			}
		}
		public event LORRETOR.Typedefs.MouseActivityHandler MouseActivity {
			add {
				// Subscriptions lock on the form instance. The raise methods below read the
				// delegate without this lock.
				lock( this ) {
					mouseActivityHandler += value;
				}
			}
			remove {
				lock( this ) {
					mouseActivityHandler -= value;
				}
			}
		}
		public event LORRETOR.Typedefs.MouseActivityHandler MouseIdle {
			add {
				lock( this ) {
					mouseIdleHandler += value;
				}
			}
			remove {
				lock( this ) {
					mouseIdleHandler -= value;
				}
			}
		}
		protected override void Dispose(bool disposing) {
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
					components = null;
				}
				
				if( paletteContainerManager != null ) {
					paletteContainerManager.Dispose();
					paletteContainerManager = null;
				}

				if( floatingContainerManager != null ) {
					floatingContainerManager.Dispose();
					floatingContainerManager = null;
				}

				UninitializeSpecificRemoteComponents();

				LORRETOR.UI.FormSwitching.FormSwitchingController fsc = LORRETOR.UI.FormSwitching.FormSwitchingController.GetInstance();
				// FormSwitchingController is a singleton, so disposing the main form also disposes
				// it.
				fsc.Dispose();
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// Pointless function, which does nothing but ensuring backward compatibility
		/// with the OOF control. This function exist, because plugins and other third
		/// party code might access the mainform through the OOF plugin, so we have to
		/// provide it here.
		/// </summary>
		/// <returns></returns>
		public Control GetContainer() {
			return this;
		}

		/// <summary>
		/// Minizes the window.
		/// </summary>
		public void Minimize() {
			this.ApplicationWindowState = FormWindowState.Minimized;
		}

		/// <summary>
		/// Maximizes the window, unless it is already maximized. If the window is not
		/// wider than the minimal window width needed for palettes, the window will be
		/// resized accordingly.
		/// </summary>
		/// <param name="force">if true, always switch to fullscreen.</param>
		public void Maximize(bool force) {
			// Only a window that is not maximized goes through the fit check below.
			if (IsMaximized()) {
				return;
			}

			this.SuspendLayout();
			
			if (force || PalettesFitTheWindowWidth()) {
				this.ApplicationWindowState = FormWindowState.Maximized;
			} else {
				// If the window is narrower than the palettes need, it only grows to the palette
				// minimum size and is not maximized.
				Size = MinSizeWithPalettes;
			}
			
			this.ResumeLayout();
		}

		/// <summary>
		/// Determines whether or not the current window width (not necessarily
		/// fullscreen) is wide enough to show palettes.
		/// </summary>
		/// <returns>true, if palettes would fit, false otherwise.</returns>
		public bool PalettesFitTheWindowWidth() {
			return Size.Width >= MinSizeWithPalettes.Width;
		}

		/// <summary>
		/// Restores the window, unless it is not maximized.
		/// </summary>
		public void Restore() {
			if ( !IsMaximized() ) {
				return;
			}
	
			this.SuspendLayout();
			this.ApplicationWindowState = FormWindowState.Normal;
			this.ResumeLayout();
		}

		/// <summary>
		/// Lets the window be moved around by dragging the mouse.
		/// </summary>
		public void SelectCaption() {
			// The mouse capture is released, and a fake caption click starts a native window drag.
			// A maximized window is not moved.
			LORRETOR.UI.FX.User32.ReleaseCapture();

			if( !IsMaximized() ) {
				LORRETOR.UI.FX.User32.SendMessage(this.Handle, LORRETOR.UI.FX.User32.WM_NCLBUTTONDOWN, (IntPtr)LORRETOR.UI.FX.User32.HTCAPTION, (IntPtr)0);
			}
		}

		/// <summary>
		/// Determines whether or not the window is currently maximized,
		/// as opposed to being in fullscreen mode.
		/// </summary>
		/// <returns>True, if in fullscreen mode, false otherwise.</returns>
		public bool IsMaximized() {
			return ApplicationWindowState == FormWindowState.Maximized;
		}

		/// <summary>
		/// Determines whether or not the window is currently minimized.
		/// </summary>
		/// <returns>True, if minimized, false otherwise.</returns>
		public bool IsMinimized() {
			return ApplicationWindowState == FormWindowState.Minimized;
		}

		/// <summary>
		/// Determines whether or not the overlay is laid over the
		/// palettes or over the whole window including the left-most
		/// palette(s).
		/// </summary>
		public bool OverlayFillsTheWindow {
			get {
				return overlayFillsTheWindow;
			}
			set {
				// An unchanged value returns early, so the minimum size is not recomputed.
				if (overlayFillsTheWindow == value)
					return;

				overlayFillsTheWindow = value;
				SetMinimumSize();
			}
		}

		/// <summary>
		/// Gets the minimal window size when some palettes are visible.
		/// </summary>
		Size MinSizeWithPalettes {
			get {
				return minSizeWithPalettes;
			}
			set {
				minSizeWithPalettes = value;
				SetMinimumSize();
			}
		}

		public SizeF ScaleFactor {
			get {
				Size ds = new Size(1024, 768);
				// Scaling is relative to 1024x768. For example, a 1280x960 window gives 1.25 by
				// 1.25.
				float sx = (float) base.Size.Width / (float) ds.Width;
				float sy = (float) base.Size.Height / (float) ds.Height;

				return new SizeF(sx, sy);
			}
		}

		FormWindowState ApplicationWindowState {
			get {
				return WindowState;
			}
			set {
				WindowState = value;

				// The cursor semaphor is attached only when the window is not maximized.
				// Maximizing detaches it.
				if( WindowState == FormWindowState.Maximized ) {
					RemoveCursorVisibilitySemaphor(cursorVisibilitySemaphor);
				} else {
					AddCursorVisibilitySemaphor(cursorVisibilitySemaphor); 
				}
			}
		}

		/// <summary>
		/// Gets or sets the form mode.
		/// </summary>
		public LORRETOR.UI.Forms.FormMode Mode {
			get {
				return formMode;
			}
			set {
				formMode = value;
			}
		}

		public bool IsClosing {
			get {
				return closing;
			}
		}

		public void AddCursorVisibilitySemaphor(LORRETOR.UI.Forms.ICursorVisibilitySemaphor cursorVisibilitySemaphor) {
			if (mouseMessageFilter == null) {
				return;
			}

			mouseMessageFilter.AddCursorVisibilitySemaphor(cursorVisibilitySemaphor);
		}

		public void RemoveCursorVisibilitySemaphor(LORRETOR.UI.Forms.ICursorVisibilitySemaphor cursorVisibilitySemaphor) {
			if (mouseMessageFilter == null) {
				return;
			}

			mouseMessageFilter.RemoveCursorVisibilitySemaphor(cursorVisibilitySemaphor);
		}

		public void AddPaletteVisibilitySemaphor(LORRETOR.UI.Forms.IPaletteVisibilitySemaphor paletteVisibilitySemaphor) {
			if (mouseMessageFilter == null) {
				return;
			}

			mouseMessageFilter.AddPaletteVisibilitySemaphor(paletteVisibilitySemaphor);
		}
		
		public void RemovePaletteVisibilitySemaphor(LORRETOR.UI.Forms.IPaletteVisibilitySemaphor paletteVisibilitySemaphor) {
			if (mouseMessageFilter == null) {
				return;
			}

			mouseMessageFilter.RemovePaletteVisibilitySemaphor(paletteVisibilitySemaphor);
		}

		public bool IsCursorVisible() {
			// With no filter installed yet, the cursor counts as visible.
			return (mouseMessageFilter == null) || mouseMessageFilter.CursorVisible;
		}

		public LORRETOR.UI.Forms.PaletteContainerManager PaletteContainerManager {
			get {
				return paletteContainerManager;
			}
		}

		public LORRETOR.UI.Forms.FloatingContainerManager FloatingContainerManager {
			get {
				return floatingContainerManager;
			}
		}

		public bool IsFrameless() {
			return FormBorderStyle == FormBorderStyle.None;
		}
		public void SetBorder(bool frameless) {
			FormBorderStyle = frameless? FormBorderStyle.None : FormBorderStyle.Sizable;
		}

		/// <summary>
		/// Change the minimal width of the main window, used when
		/// palettes are visible. This is required when a modal box
		/// has a larger than normal width, to ensure that the face
		/// of the dialog box is not hidden behind non-resizable
		/// stuff, such as the palette containers.
		/// </summary>
		/// <param name="width">The new minimal width.</param>
		public void SetMinWidthWithPaletts(int width) {
			MinSizeWithPalettes = new System.Drawing.Size(width, MinSizeWithPalettes.Height);
		}

		/// <summary>
		/// Sets the currently active player state. See the
		/// PlayerStates enumeration for a list of available states.
		/// </summary>
		/// <param name="aPlayerState">The player state</param>
		public void SetPlayerState(int aPlayerState) {
			playerFrameDrawer.SetPlayerState(aPlayerState);
		}

		/// <summary>
		/// Enable the frame drawer. This is required during intro
		/// video playback, in which case we want the intro video to
		/// occupy the complete window.
		/// </summary>
		public void EnableFrameDrawer(bool aValue) {
			playerFrameDrawer.Enabled = aValue;

			// Disabling triggers a repaint so that the old frame is cleared.
			if( !aValue ) {
				this.Refresh();
			}
		}

		/// <summary>
		/// Dispatches a key down event to the current form. The key of the event 
		/// is already mapped with the resources in the registry. The following
		/// code can access the original key value and the mapped key value using
		/// 	e.OriginalKeyData().
		/// 	e.MappedKeyData().
		/// </summary>
		public void DispatchKeyDown(KeyEventArgs e) {
			LORRETOR.UI.Forms.BaseForm form = LORRETOR.UI.FormSwitching.FormSwitchingController.GetInstance().CurrentForm;

			if (form != null) {
				form.HandleExternalKeyDown(e);
			}
		}

		/// <summary>
		/// See IMainForm.Activate().
		/// Called by media center plugin when carousel transition is done.
		/// </summary>
		public void SetActivated() {
			if (MainForm.ActiveForm != this) {
				this.Activate();
			}
		}

		bool LORRETOR.UI.Forms.IMainForm.TopMost {
			get { return base.TopMost; }
			set { base.TopMost = value; }
		}

		void LORRETOR.UI.Forms.IMainForm.Close() {
			base.Close();
		}

		void LORRETOR.UI.Forms.IMainForm.Activate() {
			base.Activate();
		}

		System.Drawing.Size LORRETOR.UI.Forms.IMainForm.Size {
			get {
				return base.Size;
			}
		}

		System.Drawing.Point LORRETOR.UI.Forms.IMainForm.Location {
			get {
				return base.Location;
			}
		}

		event System.EventHandler LORRETOR.UI.Forms.IMainForm.Resize {
			add { base.Resize += value; }
			remove { base.Resize -= value; }
		}

		event System.EventHandler LORRETOR.UI.Forms.IMainForm.LocationChanged {
			add { base.LocationChanged += value; }
			remove { base.LocationChanged -= value; }
		}

		event System.EventHandler LORRETOR.UI.Forms.IMainForm.Activated {
			add { base.Activated += value; }
			remove { base.Activated -= value; }
		}

		event System.EventHandler LORRETOR.UI.Forms.IMainForm.Deactivate {
			add { base.Deactivate += value; }
			remove { base.Deactivate -= value; }
		}

		void OnMouseActivity() {
			if (mouseActivityHandler != null) {
				mouseActivityHandler();
			}
		}

		void OnMouseIdle() {
			if (mouseIdleHandler != null) {
				mouseIdleHandler();
			}
		}

		void OnDisplayContextMenu() {
			// The menu is shown only when the main form, a picture-in-picture window or a palette
			// container has focus.
			if (ActiveForm != this && ! (ActiveForm is LORRETOR.UI.Forms.PipContainerWindow) && ! paletteContainerManager.HasPaletteContainerFocus)
				return;

			BraviVia.PMC.UI.Forms.ContextMenuManager.GetInstance().GetContextMenu().Show(this, PointToClient(Cursor.Position));
		}

		
		protected override void OnClosing(CancelEventArgs e) {
			LORRETOR.UI.Forms.BaseForm currentForm = LORRETOR.UI.FormSwitching.FormSwitchingController.GetInstance().CurrentForm;
			// IsClosing is true while the current form and the user are asked, and stays true only
			// if the close is not cancelled.
			closing = true;

			if (currentForm != null) {
				e.Cancel = !currentForm.CanClose();
			}

			if (!e.Cancel) {
				// check to determine if we are doing an instant recording
				// ask user if they want to continue
				if( LORRETOR.UI.Forms.ChannelPlayerUI.IsTvInstantRecording() || LORRETOR.UI.Forms.ChannelPlayerUI.IsRadioInstantRecording() ) {
					// Answering Yes stops every instant recording before closing. Answering No
					// cancels the close.
					if ((Forms.MessageBoxResult.FirstButton == Forms.SkinedMessageBox.ShowYesNoDialog(null, LanguageManager.GetInstance().GetString("MSG_STOP_RECORD_ON_EXIT"), Forms.MessageBoxIconType.Warning)) ) {
					LORRETOR.UI.Forms.ChannelPlayerUI.StopAllInstantRecordings();
					} else {
						e.Cancel = true;
					}
				}
			}

			closing = !e.Cancel;

			base.OnClosing(e);
		}
		private void OnBoundsChanged(object sender, System.EventArgs e) {
			if (mouseMessageFilter != null) {
				mouseMessageFilter.ResetInactivityTimer();
			}

			if (paletteContainerManager != null) {
				paletteContainerManager.UpdatesPalettes();
			}
		}
		private void SetMinimumSize() {
			System.Drawing.Size minImageSize = new System.Drawing.Size(100, 75);
			// With the overlay filling the window, the limit drops to 100x75. Otherwise the
			// palette minimum applies.
			MinimumSize = (overlayFillsTheWindow) ? minImageSize : minSizeWithPalettes;
		}

		void InitializeSpecificRemoteComponents() {
			// The remote icon is created only when the General.RemoteVersion setting equals 2. The
			// default is 0.
			bool isNewRemote = (PmcSettingsManager.GetInstance().GetPropertyAsInt("General.RemoteVersion", 0) == 2);

			if (!isNewRemote) return;

			remoteIcon = new LORRETOR.UI.Forms.RemoteIcon(this);
		}

		void UninitializeSpecificRemoteComponents() {
			if (remoteIcon != null) {
				remoteIcon.Dispose();
			}
		}
	}
}
