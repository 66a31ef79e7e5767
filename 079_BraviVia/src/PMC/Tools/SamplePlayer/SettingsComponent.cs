/*
 * Wraps the shared Settings instance in a Component with a fixed name, so component-based tooling
 * can reach it.
 */
using System.ComponentModel;

namespace BraviVia.PMC.Tools.SamplePlayer
{
	/// <summary>
	/// Summary description for SettingsComponent.
	/// </summary>
	public class SettingsComponent : System.ComponentModel.Component
    {
        [Browsable(true)]
        public string Name 
        {
            get { return "Application"; }
        }

        public object Settings
        {
            // This is the same shared instance, so changes made through it write straight to the
            // registry.
            get { return SamplePlayer.Settings.Instance; }
        }
	}
}
