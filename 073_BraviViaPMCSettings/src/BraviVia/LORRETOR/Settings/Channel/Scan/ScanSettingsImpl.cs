/*
 * Builds the child entries of the "Channels.Scan" settings page from plugin components. The
 * constructor fills the list once and rebuilds it whenever HardwareVerification raises
 * ConfigurationChanged. Channel-finder configuration entries come first, then calibration entries.
 */
using System;
using System.Resources;
using BraviVia.LORRETOR.Base.MediaItems;

namespace BraviVia.LORRETOR.Settings.Channel.Scan {
	public class ScanSettingsImpl:SettingsImpl {
		public ScanSettingsImpl():base("Channels.Scan", typeof(ScanPanel)) {
			Global.Initialize();
			InitializeChildren(null,null);
			HardwareVerification.ConfigurationChanged+=new EventHandler(InitializeChildren);
			}
		private System.Collections.ArrayList _children;
		private void InitializeChildren(object sender, EventArgs e) {
			// Each rebuild assigns a new list, so a list returned earlier by AdditionalItems keeps
			// the old entries.
			_children=new System.Collections.ArrayList();
			AddChannelFinderConfigurations();
			AddChannelFinderCalibration();
		}

		private void AddChannelFinderConfigurations() {
			System.Collections.ArrayList channelFinders=LORRETOR.Base.PluginManager.Instance.FindComponents(typeof(IChannelFinder));
			foreach(IChannelFinder channelFinder in channelFinders) {
				// This defaults to true, so a finder whose property read throws is still offered
				// for configuration.
				bool allowUserConfiguration=true;
				try {
					allowUserConfiguration = (bool)LORRETOR.Base.PropertyHelper.GetValue(channelFinder,"AllowUserConfiguration");
				}
				catch {}
				if(allowUserConfiguration) {
					// An exception while reading Settings or Name skips only that finder.
					try {
						object settings=LORRETOR.Base.PropertyHelper.GetValue(channelFinder,"Settings");
						if(settings!=null) {
							string name=LORRETOR.Base.PropertyHelper.GetValue(channelFinder,"Name").ToString();
							// This is a case-insensitive substring test, so a name containing
							// "DVBSTuner" gets the LNB variant.
							if(name.ToLower().IndexOf("dvbstuner")>=0) {
								_children.Add(new Configuration.LNBConfigurationSettingsImpl(name,settings, "Channels.Scan."));
							}
							else {
								_children.Add(new Configuration.ConfigurationSettingsImpl(name,settings, "Channels.Scan."));
							}
						}
					}
					catch {
					}
				}
			}
		}

		private void AddChannelFinderCalibration() {
			bool weHaveCalibration=false;
			System.Collections.ArrayList channelFinderCalibrations=LORRETOR.Base.PluginManager.Instance.FindComponents(typeof(IChannelFinderCalibration));
			foreach(IChannelFinderCalibration calibration in channelFinderCalibrations) {
				try {
					string name=LORRETOR.Base.PropertyHelper.GetValue(calibration,"Name").ToString();
					_children.Add(new AntennaCalibration.AntennaCalibrationSettingsImpl(name,calibration));
					weHaveCalibration=true;
				}
				catch {
				}
			}
			// The intro entry is appended after all calibration entries, only if at least one was
			// added.
			if(weHaveCalibration) {
				_children.Add(new AntennaCalibration.AntennaCalibrationIntroSettingsImpl());
			}
		}

		public override System.Collections.IList AdditionalItems {
			get {
				return _children;
			}
		}
	}
}
