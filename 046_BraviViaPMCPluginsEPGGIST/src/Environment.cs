/*
 * Reads and writes the GIST key, locale and content-override flag as values under one subkey of
 * HKEY_LOCAL_MACHINE. Every accessor opens the subkey, reads or writes, and closes it again, so
 * nothing is cached and later registry changes show up on the next read. A missing subkey or value
 * yields null for Key, false for OverrideContent and a derived default for Locale. Setters create
 * the subkey when it does not exist.
 */
using System;
using Microsoft.Win32;
using System.Globalization;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Plugins.EPG.GIST
{
	/// <summary>
	/// Stores the GIST settings in the registry.
	/// </summary>
	public class Environment
	{
		private const string RegistryPath = "Software\\Elreno Systems\\MediaCenter";
		private const string KeyRegStr = "EPG.GIST.Key";
		private const string LocaleRegStr = "EPG.GIST.Locale";
		private const string OverrideContentRegStr = "EPG.GIST.OverrideContent";

		public static string Key
		{
			get
			{
				string key = null;
				RegistryKey rKey = Registry.LocalMachine.OpenSubKey(RegistryPath);
				if (rKey != null)
				{
					object val = rKey.GetValue(KeyRegStr);
					if (val != null)
						key = val.ToString();
					rKey.Close();
				}
				return key;
			}
			set
			{
				// Null is ignored, so this setter cannot remove a stored key.
				if (value != null)
				{
					RegistryKey rKey = Registry.LocalMachine.CreateSubKey(RegistryPath);
					if (rKey != null)
					{
						rKey.SetValue(KeyRegStr, value);
						rKey.Close();
					}
				}
			}
		}

		public static string Locale
		{
			get
			{
				string locale = null;
				RegistryKey rKey = Registry.LocalMachine.OpenSubKey(RegistryPath);
				if (rKey != null)
				{
					object val = rKey.GetValue(LocaleRegStr);
					if (val != null)
						locale = val.ToString();
					rKey.Close();
				}
				// The supported locale codes are compared case-insensitively with the culture's
				// two-letter language code, e.g. a culture with language fr gives fr. The last
				// match wins, and any exception leaves locale unset.
				if (locale == null || locale ==  string.Empty)
				{
					// Use the system language if it is one of the supported locales.
					try
					{
						string systemLocale = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower();
						if (systemLocale != null)
						{
							foreach (string supportedLocale in Gist.SupportedLocales)
							{
								if (supportedLocale.ToLower() == systemLocale)
									locale = supportedLocale;
							}
						}
					}
					catch(Exception ){}
				}

				if (locale == null || locale == string.Empty)
					locale = "de"; // default to germany
				return locale;
			}
			set
			{
				if (value != null)
				{
					RegistryKey rKey = Registry.LocalMachine.CreateSubKey(RegistryPath);
					if (rKey != null)
					{
						rKey.SetValue(LocaleRegStr,value);
						rKey.Close();
					}
				}
			}
		}

		public static bool OverrideContent
		{
			get
			{
				bool value = false;
				RegistryKey rKey = Registry.LocalMachine.OpenSubKey(RegistryPath);
				if (rKey != null)
				{
					object val = rKey.GetValue(OverrideContentRegStr);
					if (val != null)
						try
						{
							// Values are written with bool.ToString, so True or False parse back;
							// any other text leaves the result false.
							value = bool.Parse(val.ToString());
						}
						catch(Exception ){}
					rKey.Close();
				}
				return value;
			}
			set
			{
				RegistryKey rKey = Registry.LocalMachine.CreateSubKey(RegistryPath);
				if (rKey != null)
				{
					rKey.SetValue(OverrideContentRegStr, value.ToString());
					rKey.Close();
				}
			}
		}
	}
}
