/*
 * Wraps one aspect ratio, parsed from a decimal string, and maps it back to a display label from
 * the settings manager's list of aspect ratios.
 */
using System;
using System.Collections;
using System.Globalization;
using BraviVia.PMC;
using PMCSettingsManager = BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Logging;

namespace LORRETOR.Controller.Base
{
	public class AspectRatio
	{
		public AspectRatio(string aValue)
		{
			// Invariant culture makes "1.333" parse the same under any system locale; a badly
			// formed string throws here.
			this.value = Convert.ToDouble(aValue, NumberFormatInfo.InvariantInfo);
		}

		public double Value
		{
			get
			{
				return this.value;
			}
		}

		public string AsString
		{
			get
			{
				// Zero means automatic and is never looked up in the list.
				if (this.value == 0)
				{
					return " Auto ";
				}
				ArrayList resultList = PMCSettingsManager.ResourceManager.EnumerateAspectRatios();
				string result = string.Empty;
				foreach (PMCSettingsManager.LabeledListItem item in resultList)
				{
					try
					{
						double aspectRatio = Convert.ToDouble(item.ID, NumberFormatInfo.InvariantInfo);
						// Matches within 0.001, so a listed ID of "1.7778" labels a value of
						// 1.777.
						if (Math.Abs(aspectRatio - this.Value) < 0.001)
						{
							result = item.Label;
							break;
						}
					}
					catch (Exception ex)
					{
					    Logger.GetLogger().Error("Could not convert aspect ratio do double.", ex);
					}
				}
				// Empty when no listed ID matches; unparsable IDs are logged and skipped.
				return result;
			}
		}

		private double value = 0;
	}
}
