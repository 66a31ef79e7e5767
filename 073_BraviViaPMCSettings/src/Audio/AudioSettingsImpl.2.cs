/*
 * Builds the "Audio" settings node. Its intro page is AudioIntroPanel, and its children are
 * configuration pages made from plugin components. The constructor finds every IComponent through
 * the plugin manager. It keeps those that allow user configuration and have a PropertyList with
 * available "Device.Audio." entries. It adds one ConfigurationSettingsImpl per component, and any
 * failure while reading a component skips that component.
 */
using BraviVia.PMC.Settings.Channel.Scan.Configuration;
using BraviVia.PMC.Base;
using System.Collections;
using System.Resources;
using System.Drawing;

namespace BraviVia.PMC.Settings.Audio
{
    /// <summary>
    /// Provides global audio settings
    /// </summary>
    public class AudioSettingsImpl : SettingsImpl
    {
        private ArrayList _children;

        /// <summary>
        /// Creates a new AudioSettingsImpl
        /// </summary>
        public AudioSettingsImpl()
            : base("Audio", typeof(AudioIntroPanel))
        {
            Global.Initialize();
            _children = new ArrayList();
            AddAudioConfigurations();
        }

        private void AddAudioConfigurations()
        {
            ArrayList comps = PluginManager.Instance.FindComponents(typeof(System.ComponentModel.IComponent));
            foreach (System.ComponentModel.IComponent comp in comps)
            {
                // A component counts as configurable unless it has an AllowUserConfiguration value
                // of false; if reading it throws, the default true stays.
                bool add = true;
                try
                {
                    add = (bool)PropertyHelper.GetValue(comp, "AllowUserConfiguration");
                }
                catch { }

                // The same header background image is loaded for each component and handed to its
                // child page.
                ResourceManager resources = new ResourceManager(typeof(AudioIntroPanel));
                Image back = (Image)resources.GetObject("Audio.BackgroundImage");
                
                if (add)
                {
                    try
                    {
                        object o = PropertyHelper.GetValue(comp, "Settings");
                        if (o is PropertyList)
                        {
                            PropertyList props = (o as PropertyList).CreateList("Device.Audio.");
                            // A component with no available audio entries gets no child page.
                            if (props.AvailableCount > 0)
                            {
                                string name = PropertyHelper.GetValue(comp, "Name").ToString();
                                // The child is titled with the component's Name and uses the
                                // "Audio." prefix.
                                _children.Add(new ConfigurationSettingsImpl(name, props, "Audio.", false, back));
                            }
                        }
                    }
                    catch { }
                }
            }
        }

        public override System.Collections.IList AdditionalItems
        {
            // The list is filled once in the constructor and not refreshed.
            get { return _children; }
        }
    }
}
