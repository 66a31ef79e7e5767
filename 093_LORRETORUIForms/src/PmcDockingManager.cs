/*
 * Configures the docking manager with fixed bounding and arranging rules for the main form, and
 * first clears saved docking history when the General.ResetState setting asks for it.
 */
using System.Windows.Forms;

using LORRETOR.UI.Docking;
using LORRETOR.Controller;

using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Summary description for PmcDockingManager.
	/// </summary>
	public class PmcDockingManager : DockingManager
	{
		public bool Initialize(Form aMainForm)
		{
			IBoundingRule defaultBoundingRule = new KeepDockedBoundingRule();
			IBoundingRule forcedBoundingRule = new ScaleBoundsBoundingRule();
			IBoundingRule configBoundingRule = new KeepDockedTakingOwnerSizeBoundingRule();	
			IArrangingRule defaultArrangingRule = new GridArrangingRule(2,2,10);
			IArrangingRule configArrangingRule = null;

			if (PmcSettingsManager.Instance.GetPropertyAsBool("General.ResetState", false))
			{
				ClearHistory();
				// The flag is cleared right after use, so history is only wiped on the next start
				// after the setting is turned on.
				PmcSettingsManager.Instance.SetPropertyAsBool("General.ResetState", false);
			}

			// The config arranging rule is passed as null.
			return base.Initialize(aMainForm, defaultBoundingRule, forcedBoundingRule, configBoundingRule, defaultArrangingRule, configArrangingRule);
		}
	}
}
