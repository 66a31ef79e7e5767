/*
 * Radio player form for the 10-foot view that registers three mapped actions. Each action's
 * handler passes its own action constant to the transition helper's OnSwitchToRadio, which
 * switches to the matching radio screen: channel list, record, or recorded shows.
 */
using System.ComponentModel;
using LORRETOR.Typedefs;

namespace LORRETOR.UI.Forms.TenFt
{
    public class RadioPlayer10ftUI : RadioPlayerUI
    {
        private Container components = null;

        public RadioPlayer10ftUI()
        {
            InitializeComponent();
            // Each AddAction call pairs a mapped action with its name, a "1"/"2"/"3" string and
            // the handler that runs when that action fires.
            AddAction(MappedAction.ACTION_CHANNEL_LIST_RADIO, "CHANNEL_LIST_RADIO", "1", this.OnChannelList);
            AddAction(MappedAction.ACTION_RECORD_RADIO, "RECORD_RADIO", "2", this.OnRecordRadio);
            AddAction(MappedAction.ACTION_RECORDED_SHOWS_RADIO, "RECORDED_SHOWS_RADIO", "3", this.OnRecordedShows);
        }

        protected RadioPlayerFormTopology Topology
        {
            // The `as` cast returns null instead of throwing when the base topology is not a
            // RadioPlayerFormTopology.
            get { return base.Topology as RadioPlayerFormTopology; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ( components != null )
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.Name = "panel";
			// 
			// RadioPlayer10ftUI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(560, 373);
			this.Name = "RadioPlayer10ftUI";
			this.Text = "RadioPlayer10ftUI";
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        private void OnChannelList(object sender, System.EventArgs e)
        {
			// These handlers do not pick a screen themselves; the action constant they pass
			// decides the target.
			base.TransitionHelper.OnSwitchToRadio( MappedAction.ACTION_CHANNEL_LIST_RADIO );
        }

        private void OnRecordRadio(object sender, System.EventArgs e)
        {
			base.TransitionHelper.OnSwitchToRadio( MappedAction.ACTION_RECORD_RADIO );
        }
        private void OnRecordedShows(object sender, System.EventArgs e)
        {
			base.TransitionHelper.OnSwitchToRadio( MappedAction.ACTION_RECORDED_SHOWS_RADIO );
        }
		#endregion

    }
}
