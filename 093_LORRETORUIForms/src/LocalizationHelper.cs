/*
 * Sets the current thread's UI culture from the "General.Language" setting, points LanguageManager
 * at "General.LanguagePath", loads the "StringTable" resource for that culture and registers a
 * tooltip processor. Each failure shows a fatal error and returns false, so true means every step
 * succeeded.
 */
using System;
using System.Globalization;
using System.Threading;

using BraviVia.PMC;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.Translation;

namespace LORRETOR.UI.Forms
{
  public class LocalizationHelper
  {
    public static readonly string STRING_TABLE = "StringTable";

    /// <summary>
    /// This method load the current language
    /// </summary>
    public static bool LoadCurrentLanguage()
    {
      PmcSettingsManager ps = PmcSettingsManager.GetInstance();

      CultureInfo cultureInfo = null;
      String pmcLanguageValue = null;
      try
      {
        // Get PMC language value
        pmcLanguageValue = ps.GetProperty("General.Language");

        // Load
        cultureInfo = new CultureInfo(pmcLanguageValue);
        // Only the calling thread's UI culture changes.
        Thread.CurrentThread.CurrentUICulture = cultureInfo;
      }
      catch (Exception)
      {
        String msg = "The language code is invalid!";
        String details = String.Format("{0} : {1}={2}", msg, "General.Language", pmcLanguageValue);

        // Then exits
        FatalError.Display(msg, details);
        return false;
      }

      LanguageManager.GetInstance().ForceEmptyString = true;
      LanguageManager.GetInstance().BasePath = ps.GetProperty("General.LanguagePath");

      if (!LanguageManager.GetInstance().LoadResource(STRING_TABLE, cultureInfo))
      {
        FatalError.Display("Cannot load string resources!", LanguageManager.GetInstance().GetLastError().Message);
        return false;
      }

            LanguageManager.GetInstance().Register( new LORRETOR.UI.Forms.I18n.ToolTipProcessor() );

      return true;
    }
  }
}
