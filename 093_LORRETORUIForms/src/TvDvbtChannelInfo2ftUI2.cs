/*
 * Extends the DVB channel info form with a country name readout. The base form is built first,
 * then the designer adds the country controls, and ShowChannelInfo fills the base fields before
 * writing the country name.
 */
using LORRETOR.Typedefs;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller;

namespace LORRETOR.UI.Forms
{
	public partial class TvDvbtChannelInfo2ftUI : TvDvbChannelInfo2ftUI
	{
        public TvDvbtChannelInfo2ftUI(IChannelInfo aChannelInfo) : base(aChannelInfo)
		{
			//
			// Required designer support.
			//
			InitializeComponent();
		}

        protected override void ShowChannelInfo(IChannelInfo channelInfo)
        {
            base.ShowChannelInfo(channelInfo);
            tvDvbtCountryNameTextControl.Text = channelInfo.CountryName;
        }
        protected override ChannelPlayerController CreateChannelPlayerController()
        {
            return ControllerManager.GetInstance().CreateTvController();
        }
    }
}
