/*
 * Supplies the notification string table: a language manager built lazily from the program's
 * directory and from a culture read from the registry, plus a lookup that falls back to the given
 * text. A failed resource load leaves the cached manager null, so the next access tries again.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using Microsoft.Win32;
using BraviVia.Translation;


namespace BraviVia.PMC.Service.Notification
{
    public class StringTranslator
    {
        private static LanguageManager _languageManager;
        public static LanguageManager LanguageManager
        {
            set{ _languageManager = value; }
            get
            {
                if (_languageManager == null)
                {
                    // The lowercased command line, minus a leading quote, is cut before
                    // pmc.service.main.exe and the separator in front of it, so
                    // "C:\App\PMC.Service.Main.exe" gives c:\app.
                    string fullPath = System.Environment.CommandLine.ToLower();
                    if (fullPath.StartsWith("\"") == true)
                    {
                        fullPath = fullPath.Substring(1);
                    }
                    fullPath = fullPath.Substring(0, fullPath.IndexOf("pmc.service.main.exe")-1);
                    _languageManager = LanguageManager.GetInstance();
                    _languageManager.BasePath = fullPath;

                    CultureInfo cultureInfo = GetCultureInfo();
                    if (!_languageManager.AddResource(fullPath, "StringTablePMCSNotifications", cultureInfo))
                    {
                        _languageManager = null;
                        return null;
                    }
                }
                return _languageManager;
            }
        }

        /// <summary>
        /// Looks up "Text." plus the lowercased input; a missing or empty entry, a null manager or
        /// any exception returns the input unchanged.
        /// </summary>
        public static string GetText(string text)
        {
            try
            {
                if (LanguageManager != null)
                {
                    string resoureString = LanguageManager.GetString("Text." + text.ToLower());
                    if (resoureString != null && resoureString.Length > 0)
                    {
                        return resoureString;
                    }
                }
            }
            catch
            {
            }
            return text;
        }

        private static CultureInfo GetCultureInfo()
        {
            // General.Language is read as a culture name; without that key or value, the current
            // thread's UI culture is used.
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Elreno Systems\\MediaCenter");
            if (key != null)
            {
                object data = key.GetValue("General.Language");
                key.Close();
                if (data != null)
                {
                    CultureInfo cul = new CultureInfo(data.ToString());
                    if (cul != null)
                    {
                        return cul;
                    }
                }
            }
            return Thread.CurrentThread.CurrentUICulture;
        }
    }

}
