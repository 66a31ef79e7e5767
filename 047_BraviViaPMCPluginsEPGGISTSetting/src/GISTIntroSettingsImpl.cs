using System.Windows.Forms;
using System.Resources;

using BraviVia.PMC;
using BraviVia.PMC.Settings;
using BraviVia.PMC.Settings.Base.Controls;


namespace BraviVia.PMC.Plugins.EPG.GIST.Settings
{
	/// <summary>
	/// Settings entry for the GIST introduction page.
	/// </summary>
	public class GISTIntroSettingsImpl : SettingsImpl
	{
        /// <summary>
        /// Registers the introduction page under the key "GIST" with its panel type.
        /// </summary>
        public GISTIntroSettingsImpl() : base("GIST", typeof(GISTIntroSettingsPanel))
		{
			// The GIST pages' texts are in the GIST string table, which the settings window loads
			// with its pages, once, as the GIST wizard's window does.
			Translator.LM.AddResource(BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.GetInstance().GetProperty("General.LanguagePath"),
				"GistStringTable", new System.Globalization.CultureInfo(BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.GetInstance().GetProperty("General.Language")));
		}
    }
}
