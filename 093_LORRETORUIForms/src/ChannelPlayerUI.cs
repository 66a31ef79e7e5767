/*
 * Base for channel player forms: Initialize obtains a player controller from the subclass factory,
 * and Uninitialize gives that controller back to the controller manager by type before base
 * teardown. Static helpers report TV and radio instant-recording state and stop all instant
 * recordings through the controllers. CanEnter is answered by the topology, which the Topology
 * property views as a ChannelPlayerFormTopology.
 */
using System.Windows.Forms;

using LORRETOR.UI.Controls;
using LORRETOR.UI.Palettes;

using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.Radio;

namespace LORRETOR.UI.Forms
{
    /// <summary>
    /// This abstract base-class forms the basis for all channel player UIs.
    /// </summary>
    public abstract class ChannelPlayerUI : BaseForm
    {
        /// <summary>
        /// Null until Initialize assigns it; Uninitialize reads its type, so it expects Initialize
        /// to have run.
        /// </summary>
        protected ChannelPlayerController channelPlayerController;

        protected abstract ChannelPlayerController CreatePlayerController();        

        /// <summary>
        /// Disposed in Dispose when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ChannelPlayerUI()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Checks if the Tv-Player is currently doing an instant-recording.
        /// </summary>
        public static bool IsTvInstantRecording()
        {
            return TvController.IsRecording(true);
        }

        /// <summary>
        /// Checks if the Radio-Player is currently doing an instant-recording.
        /// </summary>
        public static bool IsRadioInstantRecording()
        {
            return RadioController.IsRecording(true);
        }

        /// <summary>
        /// Stops all instant-recordings that are currently ongoing.
        /// </summary>
        public static void StopAllInstantRecordings()
        {
            ChannelPlayerController.StopAllInstantRecordings();
        }

        #region BaseForm overrides

        public override void Initialize()
        {
            base.Initialize();
            
            // Created after base.Initialize, so the subclass factory runs once the base setup has
            // finished.
            channelPlayerController = CreatePlayerController();
        }

        public override void Uninitialize()
        {
            Controller.ControllerManager.GetInstance().ReleaseController(channelPlayerController.GetType());

            base.Uninitialize();
        }

        public override bool CanEnter()
        {
            // The as-cast in Topology yields null unless the subclass's CreateTopology returns a
            // ChannelPlayerFormTopology.
            return Topology.CanEnter();
        }

        #endregion

        /// <summary>
        /// Hides the base property with a typed view of the same topology object.
        /// </summary>
        protected ChannelPlayerFormTopology Topology
        {
            get
            {
                return base.Topology as ChannelPlayerFormTopology;
            }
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

        private void InitializeComponent()
        {
            this.panel.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Name = "panel";
            // 
            // ChannelPlayerUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "ChannelPlayerUI";
            this.panel.ResumeLayout(false);
        }
    }
}
