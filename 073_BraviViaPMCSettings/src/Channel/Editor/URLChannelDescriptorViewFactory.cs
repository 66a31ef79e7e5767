/*
 * Builds a view control for URL channel descriptors, passing the descriptor to the view as an
 * IChannelDescriptor.
 */
using System.ComponentModel;
using System.Windows.Forms;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.UI;

namespace BraviVia.PMC.Settings.Channel.Editor
{
    public class URLChannelDescriptorViewFactory : System.ComponentModel.Component, IUIComponentFactory
    {
        public Control CreateControl(object channelDescriptor)
        {
            if (channelDescriptor is URLChannelDescriptor)
                return new URLChannelDescriptorView(channelDescriptor as IChannelDescriptor);
            // A null argument or any object that is not a URLChannelDescriptor gets null instead
            // of a control.
            return null;
        }
    }
}
