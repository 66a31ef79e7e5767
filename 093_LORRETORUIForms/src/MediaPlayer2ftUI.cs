using LORRETOR.Controller;
using LORRETOR.Controller.Media;
using LORRETOR.UI.Palettes;
using System;
using System.Windows.Forms;
using LORRETOR.Controller.Settings;


namespace LORRETOR.UI.Forms {

    /// <summary>
    /// Base class of 2ft media player forms (Video, Music and Radio).
    /// </summary>
    public class MediaPlayer2ftUI : BaseForm {
        #region member vars
        /// <summary>
        /// Media player controller.
        /// </summary> 
        private MediaPlayerController mediaPlayerController;

        /// <summary>
        /// Media player palette controller.
        /// </summary>
        private MediaPlayerPaletteController mediaPaletteController;

        /// <summary>
        /// Media settings controller.
        /// </summary>
        private MediaSettingsController mediaSettingsController;
        #endregion

        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="MediaPlayer2ftUI"/> class.
        /// </summary>
        public MediaPlayer2ftUI() {
            InitializeComponent();
        }
        #endregion

        #region overridden methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize() {
            // Base initialization runs first, because the Topology used below is created there.
            base.Initialize();

            // creations of controllers and event handling links should be
            // located between Initialize() and InitPlayback()
            InitializeMediaPlayerController();
            // The settings controller is made before the palette controller, because the palette
            // controller takes it as an argument.
            mediaSettingsController = CreateMediaSettingsController();
            this.mediaPaletteController = CreateMediaPlayerPaletteController(PlayerController, mediaSettingsController);
            mediaPaletteController.Play += this.OnPlayRequested;
            // Video output can only go to the palette's OSD container after the palette controller
            // exists.
            Topology.SetVideoOutput(PlayerController, mediaPaletteController.OsdContainer);
        }

        /// <summary>
        /// Initialzes the playback.
        /// </summary>
        public override void InitPlayback() {
            // With no playback object, nothing is started.
            if (PlayerController.Playback == null) {
                return;
            }
            
            PlayerController.Playback.StartPlaying();
        }

        /// <summary>
        /// Uninitializes this instance.
        /// </summary>
        public override void Uninitialize() {
            // The Play handler is detached before Dispose, so a disposed palette can't trigger
            // playback.
            if (mediaPaletteController != null) {
                mediaPaletteController.Play -= this.OnPlayRequested;
                mediaPaletteController.Dispose();
                mediaPaletteController = null;
            }
            Topology.ResetVideoOutput();
            if (mediaSettingsController != null) {
                // Controllers are released by their type through ControllerManager, not disposed
                // here.
                ControllerManager.GetInstance().ReleaseController(mediaSettingsController.GetType());
                mediaSettingsController = null;
            }
            // uninitializing of player controller should be done in the las step
            // when all form UI-components and controllers are removed/released
            UninitializeMediaPlayerController();

            base.Uninitialize();
        }

        /// <summary>
        /// Releases the unmanaged resources used by this instance and optionally disposes.
        /// </summary>
        /// <param name="disposing"><c>true</c> if method is called via Dispose() call, <c>false</c> if via finalizer call.</param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region protected virtual methods

        /// <summary>
        /// Gets the media player controller that should be used by this instance.
        /// </summary>
        protected MediaPlayerController PlayerController {
            get {
                return mediaPlayerController;
            }
        }

        /// <summary>
        /// Media player form's topology.
        /// </summary>
        protected MediaPlayerFormTopology Topology {
            get {
                // Returns null if the base topology is not a MediaPlayerFormTopology.
                // CreateTopology below always builds one.
                return base.Topology as MediaPlayerFormTopology;
            }
        }

        #endregion

        /// <summary>
        /// Gets the mode of this form.
        /// </summary>
        protected override FormMode GetMode() {
            return FormMode.TwoFt;
        }

        /// <summary>
        /// Creates the form's topology.
        /// </summary>
        protected override BaseFormTopology CreateTopology() {
            return new MediaPlayerFormTopology(this, typeof(MediaPlayerPalette));
        }

        /// <summary>
        /// Handles form's key down event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The instance containing the event data.</param>
        protected override void HandleKeyDown(object sender, KeyEventArgs e) {
            // The palette controller handles keys first and the base form only gets keys left
            // unhandled. An event already handled goes nowhere.
            if (e.Handled) {
                return;
            }

            this.mediaPaletteController.HandleKeyDown(e);
            if (e.Handled) {
                return;
            }

            base.HandleKeyDown(sender, e);
        }

        /// <summary>
        /// Creates the media settings controller.
        /// Should be overridden in derived classes and return proper media settings
        /// contoller instance (music/video/radio).
        /// </summary>
        protected virtual MediaSettingsController CreateMediaSettingsController() {
            // The base returns null. Derived forms must override the palette and player factories,
            // because Initialize and HandleKeyDown use their results without null checks.
            return null;
        }

        /// <summary>
        /// Creates the media player controller that should be used by this instance.
        /// </summary>
        protected virtual MediaPlayerController CreateMediaPlayerController() {
            return null;
        }

        /// <summary>
        /// Creates the media player palette controller.
        /// </summary>
        /// <param name="aMediaPlayerController">a media player controller.</param>
        /// <param name="aMediaSettingsController">a media settings controller.</param>
        protected virtual MediaPlayerPaletteController CreateMediaPlayerPaletteController(
                    MediaPlayerController aMediaPlayerController, MediaSettingsController aMediaSettingsController) {
            return null;
        }
        #region private methods
        ///<summary> Instanciates media player controller and initializes it.
        ///</summary>
        private void InitializeMediaPlayerController() {
            mediaPlayerController = CreateMediaPlayerController();
            // Keys pressed while the player control has focus still reach the form's key handling.
            PlayerController.Control.KeyDown += HandleKeyDown;
            PlayerController.Activated = true;
        }

        ///<summary> Releases and deinitializes media player controller.
        ///</summary>
        private void UninitializeMediaPlayerController() {
            // The null check makes a second Uninitialize call do nothing.
            if (PlayerController != null ) {
                PlayerController.Control.KeyDown -= HandleKeyDown;
                ControllerManager.GetInstance().ReleaseController(PlayerController.GetType());
                mediaPlayerController = null;
            }
        }

        /// <summary>
        /// Called when play is requested.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Empty parameter.</param>
        private void OnPlayRequested(object sender, EventArgs e) {
            // Playback is started only when the palette still reports a player controller.
            if (!this.mediaPaletteController.IsPlayerControllerNotNull()) {
                return;
            }
            PlayerController.Playback.StartPlaying();
        }
        #endregion

        #region Designer generated code
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
