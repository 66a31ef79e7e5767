/*
 * Builds the child pages of the scan wizard: one configuration page for each channel finder that
 * allows user configuration and exposes settings, followed by the scan page. The list is built in
 * the constructor and rebuilt whenever HardwareVerification reports a configuration change, and
 * AdditionalItems hands out the current list.
 */
using System;
using System.Collections;

using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Settings.Channel.Scan.AntennaCalibration;

namespace BraviVia.PMC.Settings.Channel.Scan
{
	/// <summary>
	/// The settings container for the scan wizard, holding the channel finder
	/// configuration pages and the scan page.
	/// </summary>
	public class ScanWizardImpl : SettingsImpl
    {
        /// <summary>
        /// Replaced rather than cleared on each rebuild, so a list taken earlier from
        /// AdditionalItems keeps the old pages.
        /// </summary>
        private ArrayList _children;

        public ScanWizardImpl()
            : base("Scan", typeof(ScanWizard))
        {
            Global.Initialize();

            this.InitializeChildren(null, null);

            // Subscribing after the first build means each later hardware change rebuilds the
            // pages, with InitializeChildren serving directly as the handler.
            HardwareVerification.ConfigurationChanged += new EventHandler(InitializeChildren);
        }

        private void InitializeChildren(object sender, EventArgs e)
        {

            _children = new ArrayList();

            // Add also the Channel Finders to configure
            AddChannelFinderConfigurations();

            // Added last, so the scan page follows all configuration pages.
            _children.Add(new ScanPageImpl());
        }

        #region Add child pages
        private void AddScanPage()
        {
        }
        // Find all installed channel finders			
        private void AddChannelFinderConfigurations()
        {
            ArrayList finders = PluginManager.Instance.FindComponents(typeof(IChannelFinder));

            bool userConfig;
            object settings;
            string name;
            foreach(IChannelFinder finder in finders)
            {
                // Skip the URL channel finder
                if (finder.Name.Equals("URLChannelFinderHost"))
                    continue;

                // A finder whose AllowUserConfiguration property cannot be read counts as
                // configurable; the URL finder host is skipped by exact name.
                userConfig = true;
                try
                {
                    userConfig = (bool) PropertyHelper.GetValue(finder, "AllowUserConfiguration");
                }
                catch {}

                if (userConfig)
                {
                    // A finder whose Settings is null, or whose Settings or Name cannot be read,
                    // gets no page.
                    try
                    {
                        settings = PropertyHelper.GetValue(finder, "Settings");
                        if (settings != null)
                        {
                            name = PropertyHelper.GetValue(finder, "Name").ToString();
                            
                            // Names containing "dvbstuner" in any case get an LNB configuration
                            // page, all others the generic one; both pages receive the "Scan."
                            // prefix.
                            if( name.ToLower().IndexOf("dvbstuner") >= 0)
                            {
                                _children.Add(new BraviVia.PMC.Settings.Channel.Scan.Configuration.LNBConfigurationSettingsImpl(name,settings,"Scan."));
                            }
                            else
                            {
                                _children.Add(new BraviVia.PMC.Settings.Channel.Scan.Configuration.ConfigurationSettingsImpl(name,settings,"Scan."));
                            }				   
                        }
                    }
                    catch {}
                }
            }
            
        }

        /// <summary>
        /// Adds one wizard calibration page per calibration component, named by its Name property;
        /// components whose Name cannot be read are skipped.
        /// </summary>
        private void AddChannelFinderCalibration()
        {
            bool hasEntries = false;
            ArrayList finders = PluginManager.Instance.FindComponents(typeof(IChannelFinderCalibration));

            string name;
            foreach (IChannelFinderCalibration finder in finders)
            {
                try
                {
                    name = PropertyHelper.GetValue(finder, "Name").ToString();
                    _children.Add(new WizardAntennaCalibrationSettingsImpl(name, finder));
                }
                catch {}
            }

            if (hasEntries)
            {
                _children.Add(new WizardAntennaCalibrationIntroSettingsImpl());
            }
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
