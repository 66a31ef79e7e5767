/*
 * Builds the child entries of the "Audio" settings node, one per hardware component that exposes
 * usable audio settings. The constructor builds the list once and subscribes to hardware
 * configuration changes, which rebuild it from scratch. Each component is asked whether user
 * configuration is allowed, and its "Device.Audio." property subset becomes a child entry only if
 * it holds at least one usable property. AdditionalItems returns whichever list was built last.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Resources;
using BraviVia.PMC.Base;
using BraviVia.PMC.Settings.Base;
using PTraceConfig = BraviVia.PMC.Settings.Base.PTraceConfig;
using BraviVia.QUASL;

namespace BraviVia.PMC.Settings.Audio
{
    public class AudioSettingsImpl : SettingsImpl
    {
        #region Private member attributes

        private ArrayList _children;
        #endregion

        #region Public methods
        public AudioSettingsImpl() : base("Audio", typeof(AudioIntroPanel))
        {
            Global.Initialize();
            // Builds the children right away, so AdditionalItems returns a list rather than null
            // as soon as construction finishes.
            InitializeChildren(null, null);
            HardwareVerification.ConfigurationChanged += new EventHandler(this.InitializeChildren);
        }
        #endregion

        #region Private methods

        private void InitializeChildren(object sender, EventArgs e)
        {
            // Each rebuild replaces the list instead of clearing it, so devices that have gone
            // drop out, while a caller holding the old list keeps the old entries.
            _children = new ArrayList();
            AddAudioConfigurations();
        }
        private void AddAudioConfigurations()
        {
            // Add children based on hardware
            ArrayList deviceList = PluginManager.Instance.FindComponents(typeof(IComponent));
            foreach (IComponent device in deviceList)
            {
                // Defaults to true, so a component whose AllowUserConfiguration cannot be read or
                // cast is still offered, because the empty catch swallows that failure.
                bool allowUserConfiguration = true;
                try
                {
                    allowUserConfiguration = (bool) PropertyHelper.GetValue(device, "AllowUserConfiguration");
                }
                catch { }
                ResourceManager resources = new ResourceManager(typeof(AudioIntroPanel));
                System.Drawing.Image backgroundImage = (System.Drawing.Image)resources.GetObject("Audio.BackgroundImage");
                if (allowUserConfiguration)
                {
                    // Any exception while reading Settings or Name skips only this component, and
                    // the loop moves on to the next one.
                    try
                    {
                        object settings = PropertyHelper.GetValue(device, "Settings");
                        if (settings is PropertyList)
                        {
                            PropertyList audioSettings = (settings as PropertyList).CreateList("Device.Audio.");
                            int propertyCount = GetUsablePropertyCount(audioSettings);
                            if (propertyCount > 0)
                            {
                                string name = PropertyHelper.GetValue(device, "Name").ToString();
                                PTrace.D2(PTraceConfig.DefaultTraceModule,
                                          "Add audio settings for " + name + " with count " + propertyCount);
                                _children.Add(new BraviVia.PMC.Settings.Channel.Scan.Configuration.ConfigurationSettingsImpl(
                                              name, audioSettings, "Audio.", false, backgroundImage));
                            }
                        }
                    }
                    catch { }
                }
            }
        }
        private int GetUsablePropertyCount(PropertyList list)
        {
            int count = 0;
            // For example, three properties with one unavailable and one a component proxy give a
            // count of 1, which is enough for an entry; a count of 0 skips the component.
            foreach (IProperty property in list)
            {
                if (property.Available && !(property is IComponentProxy))
                {
                    PTrace.D2(PTraceConfig.DefaultTraceModule, "Use property " + property.Name + "(" + property.GetType().FullName + ")");
                    count++;
                }
            }
            return count;
        }
        #endregion
        public override IList AdditionalItems
        {
            get
            {
                return _children;
            }
        }
    }
}
