/*
 * Decides whether the application may continue by looking for a channel-finder component whose
 * name contains a given text. While none is found, it shows a reused dialog listing failed
 * component tests; Abort stops, Ignore continues, and any other answer reinitializes the
 * components and tests them again.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;


using BraviVia.PMC.Service.Base;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Settings;

namespace BraviVia.PMC.Tools.PMCSIcon
{
	public class HardwareVerification
	{
		public static bool ContinueApplication()
		{
			if (PmcSettingsManager.GetInstance().GetPropertyAsBool("PMCS.DisableHardwareVerification", true))
				return true;
			HardwareVerificationDialog	dlg = null;
			IComponentTestResultCollection testResults = PluginManager.Instance.TestComponents();

			while (!HasPCTVHardware())
			{
				if (dlg == null) 
					dlg = new HardwareVerificationDialog();
                
				//	Fill in the latest results
				dlg.Clear();
                
				foreach (ComponentTestResult testResult in testResults)
				{
					if (testResult.Type != ComponentTestResultType.ok)
					{
						string	tempString = StringTranslator.GetText(testResult.Message);
						if (tempString != null  &&  tempString != string.Empty)
						{
							// An unchanged translation means none exists, so the raw result type,
							// component class and message are shown; otherwise the translated text
							// is used with literal "\n" turned into line breaks.
							if (tempString == testResult.Message)
								dlg.Append("(" + testResult.Type.ToString() + ") " + testResult.Component.GetType().Name + ": " + testResult.Message + "\r\n");
							else
								dlg.Append(tempString.Replace("\\n", "\r\n") + "\r\n");
						}
					}
				}
				DialogResult	result = dlg.ShowDialog();

				if (result == DialogResult.Abort)
					return false;
				if (result == DialogResult.Ignore)
					return true;

				// Reinitializing before retesting lets the next loop check and dialog see fresh
				// results.
				ApplicationHelper.Initialize();
				PluginManager.Instance.InitializeComponents();
				testResults = PluginManager.Instance.TestComponents();
			}
			return true;
		}

		private static bool HasPCTVHardware()
		{
			ArrayList	frontEnds = PluginManager.Instance.FindComponents(typeof(IChannelFinder));
			if (frontEnds != null  &&  frontEnds.Count > 0)
			{
				//  look for PCTV device
				foreach (IChannelFinder device in frontEnds)
				{
					// Lowercasing makes the substring match case-insensitive.
					if (device.Name.ToLower().IndexOf("pctv") >= 0)
						return true;
				}
			}
			return false;
		}
	}
}
