/*
 * Main ten-foot menu form that adds seven named action controls and pairs each one with a
 * background image from the current skin's image folder. When a control is selected, a one-shot
 * 200 ms timer is restarted. When it fires, the form panel's background becomes the image stored
 * for the last selected control, so quick moves across the menu change the background only once
 * the selection settles. The TV and radio buttons are enabled only when their controllers report
 * channels, and the TOV control is shown only when the "TOV.Enable" setting parses as true.
 * Uninitialize tears the timer down so the next selection builds a new one.
 */
using System;
using System.Drawing;
using System.Timers;
using LORRETOR.UI.Forms;
using LORRETOR.Logging;
using LORRETOR.Controller.Movie;
using LORRETOR.Controller.Photo;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.Radio;
using Elreno.Spezi.Controls;


using BraviVia.PMC.PMCSettingsManager;
namespace LORRETOR.UI.Forms.TenFt
{
    /// <summary>
    /// This is the main form for the 10 foot ui version of PMC.
    /// </summary>
    public class Main10ftUI : BaseForm
    {
        #region private vars

        private System.Timers.Timer backgroundTimer;
        private string currentControlName = null;
        private BitmapTable buttonTable;
        private System.Windows.Forms.Control tvButton;
        private System.Windows.Forms.Control radioButton;
        private System.ComponentModel.Container components = null;

        #endregion

        #region constructors
        public Main10ftUI()
        {
            InitializeComponent();

            buttonTable = new BitmapTable();
            
            // The skinner resolves this form's skin image directory once, and each button image
            // path below is combined from it.
            string skin = new FormSkinner(this, this.GetSkinName()).FormSkinImageDirPath;
            tvButton = this.AddActionControl(MappedAction.ACTION_TV, "TV", "1", System.IO.Path.Combine (skin, "_bgd TV.png") );
			radioButton = this.AddActionControl(MappedAction.ACTION_RADIO, "RADIO", "2", System.IO.Path.Combine(skin, "_bgd Radio.png") );
            this.AddActionControl(MappedAction.ACTION_MUSIC, "MUSIC", "3", System.IO.Path.Combine (skin, "_bgd Music.png") );
			this.AddActionControl (MappedAction.ACTION_MOVIE, "MOVIES", "4", System.IO.Path.Combine (skin, "_bgd Movies.png"));
			this.AddActionControl(MappedAction.ACTION_PHOTO, "PHOTOS", "5", System.IO.Path.Combine (skin, "_bgd Photos.png"));
			this.AddActionControl(MappedAction.ACTION_TOV, "TOV", "6", System.IO.Path.Combine (skin, "_bgd TOV.png"));
			this.AddActionControl(MappedAction.ACTION_SETTINGS, "SETTINGS", "7", System.IO.Path.Combine (skin, "_bgd Settings.png"));
        }
        #endregion

        #region overrides
        public override void Initialize()
        {
            base.Initialize();

            // Set enable states of menu buttons
            tvButton.Enabled = TvController.HaveChannels();
            radioButton.Enabled = RadioController.HaveChannels();
        }
      
        public override void Uninitialize()
        {
            if (this.backgroundTimer != null)
            {
                backgroundTimer.Stop();
                // Unhooking the handler and nulling the field makes the next HandleSelectedControl
                // create and wire a new timer instead of reusing a stopped one.
                backgroundTimer.Elapsed -= new ElapsedEventHandler(OnTimeElapsed);
                backgroundTimer = null;
            }

            base.Uninitialize();
        }
    
        protected override void HandleSelectedControl(System.Windows.Forms.Control aControl)
        {
            // The timer is created lazily on the first selection. SynchronizingObject routes
            // Elapsed onto the panel's thread, so the handler can touch the panel directly.
            if (this.backgroundTimer == null)
            {
                this.backgroundTimer = new System.Timers.Timer(200);
                backgroundTimer.Elapsed += new ElapsedEventHandler(OnTimeElapsed);
                this.backgroundTimer.SynchronizingObject = this.GetPanel();
                this.backgroundTimer.Enabled = true;
                this.backgroundTimer.AutoReset = false;
            }
            else
            {
                // Stopping and then starting resets the 200 ms countdown. A selection made before
                // the countdown ends replaces the pending one, and only the last selected name is
                // drawn.
                this.backgroundTimer.Stop();
            }

            this.currentControlName = aControl.Name;
            // Start Timer
            this.backgroundTimer.Start();
        }
        protected override void Skin()
        {
          
            base.Skin();
            // "TOV" must match the control name passed in the constructor. This runs after base
            // skinning so the visibility applies to the skinned control.
            base.SetActionControlVisibleProperty("TOV", IsTOVEnabled());
        }
    
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (buttonTable != null)
                {
                    buttonTable.Dispose();
                    // Nulling the table after disposing it makes a repeated Dispose(true) skip it.
                    buttonTable = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region private functions

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Text = "Main10ftUI";
        }

        private bool IsTOVEnabled()
		{
			PmcSettingsManager settings = PmcSettingsManager.GetInstance();
			String requestFlag = settings.GetProperty("TOV.Enable");
			// A missing setting means TOV stays hidden. Boolean.Parse accepts only "true" or
			// "false" text, ignoring case and surrounding whitespace, and throws on anything else.
			if (requestFlag == null)
				return false;
			return Boolean.Parse(requestFlag);
		}

        private System.Windows.Forms.Control AddActionControl(string aName, string aControlName, string aControlID, string aBackgroundImage)
        {
            System.Windows.Forms.Control returnValue = base.AddAction(aName, aControlName, aControlID);
            
            // Images are keyed by the Name that AddAction gave the control. OnTimeElapsed looks
            // them up by the selected control's Name, so both must be the same string.
            buttonTable.AddBitmap(returnValue.Name, aBackgroundImage);
            return returnValue;
        }

        #endregion
        #region event handlers

        /// <summary>
        /// Runs on the UI thread through the timer's SynchronizingObject; any exception is
        /// logged here so it cannot escape the timer callback.
        /// </summary>
        private void OnTimeElapsed(object source, ElapsedEventArgs e)
        {
            try
            {
                if (this.currentControlName == null)
                {
                    return;
                }
                // A control with no stored image leaves the current background unchanged.
                Image imageForBackground = buttonTable.GetBitmap(this.currentControlName);
                if (imageForBackground == null)
                {
                    return;
                }


                // The parent's back color is set to transparent only when the parent is a
                // GalrozaPanel. Any other parent is left as it is.
                GalrozaPanel parentPanel = this.GetPanel().Parent as GalrozaPanel;
                if (parentPanel != null)
                {
                    parentPanel.BackColor = Color.Transparent;
                }

                this.GetPanel().BackgroundImage = imageForBackground;
            }
            catch (Exception ex)
            {
                Logger.GetLogger().Error("Exception " + ex.GetType().ToString() + " in OnTimeElapsed: " + ex.Message + ex.StackTrace);
            }
        }
        #endregion
    }
}
