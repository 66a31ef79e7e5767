using System;
using System.Drawing;

using Elreno.Spezi.Controls;
using Elreno.Spezi.Controls.ListBox;
using Elreno.Spezi.Controls.ListBox.TextImage;

using LORRETOR.Typedefs;
using LORRETOR.Logging;
using LORRETOR.UI.Palettes;

using LORRETOR.Controller.Media;
using LORRETOR.Controller.Settings;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;

using LORRETOR.UI.Forms;
using LORRETOR.UI.FX;

namespace LORRETOR.UI.Forms.TenFt
{
	/// <summary>
	/// This renderer is used to render the channel list. This is a special renderer since the browser's controller goes
	/// through a different channel list then is presented to the user. By overriding the color render method this code
	/// can test the channel from the browser on if they are active. Please note that the logic to know if a channel is active
	/// or not is done by the channel player's controller and not by us.
	/// </summary>
	class ChannelListRenderer : ItemRenderer
	{
        private BrowserController browserController;
        private ChannelPlayerController channelPlayerController;

		/// <summary>
		/// Either controller may be null; a null browser controller leaves items in their default
		/// colour.
		/// </summary>
		public ChannelListRenderer (GalrozaListBox aListBox, BrowserController aBrowserController, ChannelPlayerController aPlayerController)
        : base (aListBox)
		{
            this.browserController = aBrowserController;
            this.channelPlayerController = aPlayerController;
		}

        public override void RenderItem(object sender, RenderItemArgs args)
		{
            // Index into the controller's folder, not the list shown; non-channel items keep their
            // default colour.
            if (this.browserController != null && this.channelPlayerController != null && this.browserController.CurrentFolder.Subitems[args.Index] is IChannelItem)
            {
                bool isChannelActive = this.channelPlayerController.IsChannelActive (this.browserController.CurrentFolder.Subitems[args.Index] as IChannelItem);
                // Inactive channels are drawn grey and active ones white, before the base renders
                // the item.
                args.StateContext.TextColor = isChannelActive ? Color.White : Color.Gray;
            }
            base.RenderItem(sender, args);
		}
	}
}
