/*
 * Registers the Capture settings page with its CapturePanel and, on Apply, pushes the stored
 * settings out through Global.SM.SetPMCSettings.
 */
using System.Windows.Forms;

namespace BraviVia.PMC.Settings
{
	/// <summary>
	/// Summary description for CaptureSetupImpl.
	/// </summary>
	public class CaptureSetupImpl : SettingsImpl
	{
		public CaptureSetupImpl() : base( "Capture", typeof( CapturePanel ) )
		{
		}

		public override void Apply()
		{
			Global.SM.SetPMCSettings();
		}
	}
}
