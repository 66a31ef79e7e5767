/*
 * Defines the "General" settings page over GeneralPanel; Apply calls Global.SM.SetPMCSettings, and
 * the minimum size stays 800 by 600 whatever is assigned.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.PMC.Settings
{
	public class GeneralSetupImpl : SettingsImpl
	{
		public GeneralSetupImpl() : base( "General", typeof( GeneralPanel ) )
		{
		}

		// Apply
		public override void Apply()
		{
			Global.SM.SetPMCSettings();
		}

		public override Size MinSize
		{
			get
			{
				if ( Global.IsWizardMode() )
					return new Size( 800, 600 );
				return new Size(800,600);
			}
			set
			{
			
			}

		}
	
	
	}
}
