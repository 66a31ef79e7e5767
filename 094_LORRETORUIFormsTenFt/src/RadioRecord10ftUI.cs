/*
 * Radio version of the record form. It supplies the radio player controller, the audio media type
 * and a radio topology, and enables the start-recording button only while the current channel can
 * be recorded. Initialize subscribes to ChannelSwitched after the base has created the player
 * controller. Uninitialize unsubscribes before the base clears that controller, so the handler
 * does not outlive it. Localize reapplies the start button's caption after the base localizes the
 * form.
 */
using System.ComponentModel;
using LORRETOR.Controller;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Radio;
using Elreno.Spezi.Controls;
using LORRETOR.UI.Palettes;
using LORRETOR.Typedefs;
using BraviVia.Translation;

namespace LORRETOR.UI.Forms.TenFt
{
    /// <summary>
    /// Summary description for RadioRecord10ftUI.
    /// </summary>
    public class RadioRecord10ftUI : Record10ftUI
    {
        private System.ComponentModel.IContainer components = null;

        public RadioRecord10ftUI()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            base.Initialize();
            // Button state is first set from the channel that is current at load time; later
            // changes arrive through OnChannelSwitched.
            SetInstantRecordingButtonAvailability();
            // This must follow base.Initialize, because that is where CreatePlayerController fills
            // PlayerController; before that the property is null.
            PlayerController.ChannelSwitched += new ChannelChangedHandler(OnChannelSwitched);
        }

        public override void Uninitialize()
        {
            // This must come before base.Uninitialize, which sets the controller to null. A new
            // delegate instance still removes the subscription, because delegates compare by
            // target and method.
            PlayerController.ChannelSwitched -= new ChannelChangedHandler(OnChannelSwitched);
            base.Uninitialize();
        }

        /// <summary>
        /// Create topology for play form
        /// </summary>
        /// <returns>The topology for play form</returns>
        protected override BaseFormTopology CreateTopology()
        {
            return new RadioPlayerFormTopology(this, typeof(ChannelPlayerPalette));
        }

        protected override ChannelPlayerController CreatePlayerController()
        {
            return ControllerManager.GetInstance().CreateRadioController();
        }

        protected override ChannelMediaType GetChannelMediaType()
        {
            return ChannelMediaType.audioChannel;
        }

        protected override void Localize()
        {
            base.Localize();
            SetInstantRecordingCaption();
        }


        protected override void UpdateRecordingState()
        {
            // The variable is true when the radio controller reports no recording in progress. The
            // start button is then enabled and focused only while idle; during a recording it is
            // disabled.
            bool recording = !RadioController.IsRecording(true);
            EnableStartRecordingButton = recording;
            if (recording)
                Navigator.SelectControl(startRecordingButton);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        
        /// <summary>
        /// Handle when user selects a new channel
        /// </summary>
        private void OnChannelSwitched(string aNewChannelName, bool realSwitch)
        {
            // Both arguments are ignored; availability is recomputed from the controller's current
            // channel.
            SetInstantRecordingButtonAvailability();
        }

        private void SetInstantRecordingCaption()
        {
            startRecordingButton.Text = LanguageManager.GetInstance().GetString("startRecordingButton.Text");
            // Refresh repaints immediately, so the new caption appears without waiting for the
            // next paint.
            startRecordingButton.Refresh();
        }

        
        #region Visual Studio generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion


        private void SetInstantRecordingButtonAvailability()
        {
            EnableStartRecordingButton = PlayerController.CanRecordCurrentChannel();
        }
    }
}
