/*
 * Builds a list of aspect ratios from the settings manager's enumeration, selects the entry
 * matching the stored current value, and cycles through the entries in list order. Selecting an
 * entry, whether in the constructor or on each GetNextAspectRatio call, also writes its value to
 * the "Video.Display.AspectRatio" setting. The list must be loaded before the stored value is
 * matched, so the constructor keeps this order.
 */
using System;
using System.Collections;

using BraviVia.PMC;
using PMCSettingsManager = BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.Controller.Base
{
	public class AspectRatioCollection
	{
		public AspectRatioCollection()
		{
			this.aspectRatioCollection = new ArrayList();
            LoadAspectRatioValuesFromRegistry();

            AspectRatio lastUsed = GetLastUsedAspectRatioFromRegistry();
            // If no listed value is within 0.001 of the stored one, the current ratio stays null.
            SetCurrentAspectRatio(lastUsed);
        }

		public AspectRatio GetCurrentAspectRatio()
		{
			return this.currentAspectRatio;
		}

		public AspectRatio GetNextAspectRatio()
		{
			// Stays 0 when the current ratio is null or not found, so cycling starts at the first
			// entry; with three entries, a current ratio at index 2 wraps to index 0.
			int index = 0;
			for (int i = 0; i < this.aspectRatioCollection.Count; i++)
			{
				// Exact comparison here, while SetCurrentAspectRatio uses a 0.001 tolerance;
				// current, once set, always refers to a list entry, so the same value matches.
				if (this.currentAspectRatio != null && (this.aspectRatioCollection[i] as AspectRatio).Value == this.currentAspectRatio.Value)
				{
					if (i == this.aspectRatioCollection.Count - 1)
					{
						index = 0;
						break;
					}

					index = i + 1;
					break;
				}
			}

			AspectRatio result = this.aspectRatioCollection[index] as AspectRatio;
			// Re-matches by value, which stores the list entry itself as current and writes the
			// setting.
			SetCurrentAspectRatio(result);
			return result;
		}

        private void LoadAspectRatioValuesFromRegistry()
        {
            ArrayList resultList = PMCSettingsManager.ResourceManager.EnumerateAspectRatios();

            foreach (PMCSettingsManager.LabeledListItem item in resultList)
            {
                var aspectRatio = new AspectRatio(item.ID);
                this.aspectRatioCollection.Add(aspectRatio);
            }
        }

        private AspectRatio GetLastUsedAspectRatioFromRegistry()
        {
            string actualAspect = PMCSettingsManager.ResourceManager.GetActualAspectRatioAsStringDecimal();
            return new AspectRatio(actualAspect);
        }

        private void SetCurrentAspectRatio(AspectRatio aspectRatio)
		{
			foreach (AspectRatio aspect in this.aspectRatioCollection)
			{
				// The tolerance lets a stored value such as 1.7777 select a listed 1.7778; with no
				// match, nothing is changed or written.
				if (Math.Abs(aspect.Value - aspectRatio.Value) < 0.001)
				{
					this.currentAspectRatio = aspect;
					PMCSettingsManager.PmcSettingsManager.GetInstance().SetPropertyAsDouble("Video.Display.AspectRatio", this.currentAspectRatio.Value);
					break;
				}
			}
		}

		/// <summary>
		/// Drops every entry and the list itself, so later calls on this instance fail.
		/// </summary>
		public void Dispose()
		{
			for (int i = 0; i < this.aspectRatioCollection.Count; i++)
			{
				this.aspectRatioCollection[i] = null;
			}
			this.aspectRatioCollection.Clear();
			this.aspectRatioCollection = null;
		}

		private ArrayList aspectRatioCollection = null;
		private AspectRatio currentAspectRatio = null;
	}
}
