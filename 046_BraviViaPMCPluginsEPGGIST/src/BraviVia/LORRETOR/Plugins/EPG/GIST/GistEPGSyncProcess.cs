/*
 * Sets up an EPG sync run in normal mode, decoding with the first EPGDecoder component the plugin
 * manager finds, or a new EPGDecoder when none is registered.
 */
using System.Collections;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Plugins.EPG.GIST;

namespace BraviVia.LORRETOR.Plugins.EPG.GIST
{
    public class GistEPGSyncProcess : EPGSyncProcess
    {
        public GistEPGSyncProcess()
        {
            Mode = EPGDecoderMode.Normal;
            DecoderToUse = GistEPGDecoder;
        }

        public IEPGDecoder GistEPGDecoder
        {
            get
            {
                ArrayList decoders = PluginManager.Instance.FindComponents(typeof (EPGDecoder));
                if (decoders != null && decoders.Count > 0) return decoders[0] as IEPGDecoder;
                return new EPGDecoder();
            }
        }
    }
}
