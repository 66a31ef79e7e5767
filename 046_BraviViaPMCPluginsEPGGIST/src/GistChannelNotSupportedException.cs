using System;

namespace BraviVia.PMC.Plugins.EPG.GIST
{
    /// <summary>
    /// Exception that signals that a received channel is not supported by 
    /// the media center.
    /// </summary>
    public class GistChannelNotSupportedException : Exception
    {   
        /// <summary>
        /// Initializes a new Instance of the GistChannelNotSupportedException class.
        /// </summary>
        public GistChannelNotSupportedException()
            : base( "channel not supported" )
        {
        }
    }
}
