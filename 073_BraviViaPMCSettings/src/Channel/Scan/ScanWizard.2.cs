/*
 * Builds the scan wizard's child settings list once, in the constructor. Global.Initialize runs
 * first, then one configuration entry is added per configurable channel-finder plugin, then the
 * scan page last. AdditionalItems hands out that same list. ScanPageImpl, the final entry, is
 * titled with the translation of "Scan".
 */
using System;

using System.Collections;

using BraviVia.PMC.Base;
using BraviVia.PMC.Settings.Channel.Scan.Configuration;
using BraviVia.PMC.Settings.Channel.Scan.Scan;

namespace BraviVia.PMC.Settings.Channel.Scan
{
	/// <summary>
	/// Summary description for ScanWizard.
	/// </summary>
	public class ScanWizardImpl : SettingsImpl
	{
		private ArrayList _children;

		public ScanWizardImpl(): base("Scan",typeof(ScanWizard))
		{
			Global.Initialize();
			_children= new ArrayList();
			AddChannelFinderConfigurations();
			_children.Add(new ScanPageImpl());
		}

		private void AddScanPage()
		{
		}

		private void AddChannelFinderConfigurations()
		{
			ArrayList channelFinders = PluginManager.Instance.FindComponents(typeof(BraviVia.PMC.Base.MediaItems.IChannelFinder));
			foreach (BraviVia.PMC.Base.MediaItems.IChannelFinder cf in channelFinders)
			{
				// Defaults to allowing configuration, so a finder whose property can't be read or
				// cast to bool is still listed.
				bool allowUserConfiguration = true;
				try
				{

					allowUserConfiguration = (bool)PropertyHelper.GetValue(cf, "AllowUserConfiguration");
				}
				catch
				{
				}

				if (allowUserConfiguration)
				{
					try
					{
						object settings = PropertyHelper.GetValue(cf, "Settings");

						// Finders without settings get no entry; an exception while reading
						// Settings or Name skips only that finder.
						if (settings != null)
						{
							string name = PropertyHelper.GetValue(cf, "Name").ToString();
							// A name containing "dvbstuner" in any case gets the LNB configuration
							// entry and every other name gets the generic one, both under the
							// "Scan." prefix.
							if (name.ToLower().IndexOf("dvbstuner") >= 0)
							{
								_children.Add(new LNBConfigurationSettingsImpl(name, settings, "Scan."));
							}
							else 
							{
								_children.Add(new BraviVia.PMC.Settings.Channel.Scan.Configuration.ConfigurationSettingsImpl(name, settings, "Scan."));
							}
						}
					}
					catch
					{
					}
				}
			}
		}


		/// <summary>
		/// Adds one wizard calibration entry per calibration component, skipping any whose Name
		/// can't be read.
		/// </summary>
		private void AddChannelFinderCalibration()
		{
			bool addIntro = false;
			ArrayList channelFinderCalibrations = PluginManager.Instance.FindComponents(typeof(BraviVia.PMC.Base.MediaItems.IChannelFinderCalibration));

			foreach (BraviVia.PMC.Base.MediaItems.IChannelFinderCalibration cfc in channelFinderCalibrations)
			{
				try
				{

					string name = PropertyHelper.GetValue(cfc, "Name").ToString();
					_children.Add(new BraviVia.PMC.Settings.Channel.Scan.AntennaCalibration.WizardAntennaCalibrationSettingsImpl(name, cfc));
				}
				catch
				{}
			}

			if (addIntro)
				_children.Add(new BraviVia.PMC.Settings.Channel.Scan.AntennaCalibration.WizardAntennaCalibrationIntroSettingsImpl());
		}

		public override System.Collections.IList AdditionalItems
		{
			get
			{
				return _children;
			}
		}
	}

	public class ScanPageImpl: SettingsImpl
	{
		public ScanPageImpl(): base("Scan.", typeof(ScanPanel)){}
		public override string Text
		{
			get{ return Global.Translated("Scan"); }
			set{}
		}
	}
}
