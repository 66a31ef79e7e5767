/*
 * Base for the EPG sync and cleanup plugins, whose Start methods delete their scheduled task when
 * HasEPGDecoders is false.
 */
using System.Collections;
using System.ComponentModel;

using BraviVia.PMC.Service.Base;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.EPG;
using BraviVia.OOF;
using BraviVia.PMC;
using Microsoft.Win32;

namespace BraviVia.PMC.Service.Plugin.EPG.Sync
{
    /// <summary>
    /// Base EPG plugin containing a members for all EPG plugins
    /// </summary>
    public abstract class EPGPlugin : Component
    {
        protected bool HasEPGDecoders
        {
            get
            {
                ArrayList pluginList = PluginManager.Instance.FindComponents(typeof(IEPGDecoder));

                // A null result from FindComponents counts the same as an empty list, meaning no
                // decoders, so this returns false.
                return (pluginList != null && pluginList.Count > 0);
            }
        }
    }
}
