using BraviVia.PMC.Plugins.PVR.Configuration;
//using BraviVia.PMC.Plugins.PVR.LoggerPvr; // declared nowhere, and nothing in this file uses it

namespace BraviVia.PMC.Plugins.PVR
{
    /// <summary>
    /// State for previewing a channel
    /// </summary>
    public class PvrStatePreview : PvrState
    {
        /// <summary>
        /// Held until InternalSet runs.
        /// </summary>
        IPvrChannelDescriptor _channelDescriptor;

        /// <summary>
        /// ctor without renderer scan
        /// </summary>
        public PvrStatePreview(IPvrChannelDescriptor channelDescriptor) :
                                this(channelDescriptor, false)
        {
        }

        /// <summary>
        /// Stays false when the single-argument constructor is used.
        /// </summary>
        bool _scanRenderer = false;

        /// <summary>
        /// ctor with optional renderer scan
        /// </summary>
        public PvrStatePreview(IPvrChannelDescriptor channelDescriptor,
                                            bool scanRenderer)
        {
            _scanRenderer = scanRenderer;
            _channelDescriptor = channelDescriptor;

        }// PvrStatePreview





        /// <summary>
        /// Configure for Preview
        /// </summary>
        protected override void InternalSet()
        {
            // Preview is configured before audio. The channel and scan flag given at construction
            // are passed through unchanged, with no null check here.
            this.PvrHook.Configuration.ConfigurePreview(this.PvrHook, _channelDescriptor, _scanRenderer);
            this.PvrHook.Configuration.ConfigureAudio(this.PvrHook);
        }//InternalSet()




    }//PvrStatePreview


}
