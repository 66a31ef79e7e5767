/*
 * Looks up localized text for the tray menu. On first use it loads a string table from the folder
 * holding the service executable. The language comes from a per-user registry value, or else the
 * thread's UI culture. Any missing or failing lookup falls back to the key itself.
 */
using System;
using System.Globalization;
using Microsoft.Win32;

namespace BraviVia.PMC.Tools.PMCSIcon
{
	public class StringTranslator
	{
		static BraviVia.Translation.LanguageManager languageManager;

		public static BraviVia.Translation.LanguageManager LanguageManager
		{
			get
			{
				if (languageManager == null)
				{
					string s = Environment.CommandLine.ToLower();

					// Command line may start with a quotation mark
					if (s.StartsWith("\""))
						s = s.Substring(1);
					// Cuts the lowercased command line just before the executable name, leaving
					// its folder: for example, c:\app\pmc.service.main.exe gives index 7 and keeps
					// the first 6 characters, c:\app.
					s = s.Substring(0, s.IndexOf("pmc.service.main.exe")-1);

					languageManager = BraviVia.Translation.LanguageManager.GetInstance();
					languageManager.BasePath = s;

					CultureInfo ci = GetCultureInfo();

					if (languageManager.AddResource(s, "StringTablePMCS", ci) == false)
					{
						// Resetting the field on a failed load makes the next access try loading
						// again.
						languageManager = null;
						return null;
					}
				}
				return languageManager;
			}

			set
			{
				languageManager = value;
			}
		}


		public static string GetText(string text)
		{
			try
			{
				if (LanguageManager != null)
				{
					// Keys are lowercased and prefixed, so GetText("RunNever") asks for
					// "Text.runnever"; an empty result or an exception returns the original text.
					string result = LanguageManager.GetString("Text." + text.ToLower());
					if ((result != null) && (result.Length>0))
						return result;
				}
			}
			catch
			{
			}
			return text;
		}

		private static CultureInfo GetCultureInfo()
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Elreno Systems\MediaCenter");
			if (key != null)
			{
				object value = key.GetValue("General.Language");
				key.Close();
				if (value != null)
				{
					CultureInfo rValue = new CultureInfo(value.ToString());
					if (rValue != null)
						return rValue;
				}
			}
			return System.Threading.Thread.CurrentThread.CurrentUICulture;
		}
	}
}
