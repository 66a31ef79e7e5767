/*
 * Defines the "Welcome" settings page over HtmlBrowserPanel, with a minimum size fixed at 800 by
 * 600 and a title translated from a product-dependent token.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.PMC.Settings
{
	public class HtmlBrowserSetupImpl : SettingsImpl
	{
		public HtmlBrowserSetupImpl() : base( "Welcome", typeof( HtmlBrowserPanel ) )
		{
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

		public override string Text
		{
			get
			{
				// TVC4 uses the WelcomeTV token; every other product uses Welcome.
				String text_token = Global.GetProductName().Equals(Global.TVC4) ?  "WelcomeTV" : "Welcome";
				return Global.Translated(text_token);
			}
		}
	
	}
}
