/*
 * Extends the DVB channel info form with satellite name, symbol rate and polarisation readouts.
 * The constructor hands the channel info to the base form and then builds the extra text controls.
 * ShowChannelInfo lets the base fill its own fields first and then writes the three satellite
 * values. The player controller comes from the shared ControllerManager as a TV controller.
 */
using BraviVia.Translation;
using LORRETOR.Typedefs;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller;
using LORRETOR.Controller.Tv;

namespace LORRETOR.UI.Forms
{
    public partial class TvDvbsChannelInfo2ftUI : TvDvbChannelInfo2ftUI
    {
        public TvDvbsChannelInfo2ftUI(IChannelInfo aChannelInfo)
            : base(aChannelInfo)
        {
            InitializeComponent();
        }
        protected override void ShowChannelInfo(IChannelInfo channelInfo)
        {
            base.ShowChannelInfo(channelInfo);

            tvDvbsSatelliteTextControl.Text = channelInfo.SatelliteName;
            // The symbol rate is shown as its plain ToString text, with no unit or formatting
            // added.
            dvbsSymbolRateTextControl.Text = channelInfo.SymbolRate.ToString();
            // Read once so that the availability check and the value come from the same object.
            IChannelInfoValue polarisation = channelInfo.Polarisation;
            // Polarisation value 2 (the descriptor's BDA_POLARISATION_LINEAR_V; 1 is LINEAR_H) shows the
            // vertical string and any other value shows horizontal; an unavailable value is shown
            // through its own ToString.
            if(polarisation.IsAvailable)
            {
                string s = LanguageManager.GetInstance().GetString("Polarisation.Horizontal");
                if (polarisation.Value == 2)
                    s = LanguageManager.GetInstance().GetString("Polarisation.Vertical");
                dvbsPolarisationTextControl.Text = s;
            }
            else
                dvbsPolarisationTextControl.Text = polarisation.ToString();
        }
        protected override ChannelPlayerController CreateChannelPlayerController()
        {
            return ControllerManager.GetInstance().CreateTvController();
        }
    }
}
