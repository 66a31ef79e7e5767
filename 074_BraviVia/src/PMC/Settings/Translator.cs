/*
 * Static translation helper. The language manager is built lazily from the settings properties
 * General.Language and General.LanguagePath. Translated looks a key up in the manager, falls back
 * to parsing device names, and otherwise returns the key unchanged. When TranslationEnable is set,
 * looked-up keys and their results are collected so DumpTranslation can write them out as an XML
 * string table.
 */
using System;
using BraviVia.Translation;
using BraviVia.PMC.PMCSettingsManager;
using System.Collections;

namespace BraviVia.PMC.Settings
{
	public class Translator
	{
		private const string StringTableName = "SettingsStringTable";
		private const string PsstStringTableName = "PMCConfig";
		private static LanguageManager m_LanguageManager = null;

		static private Hashtable _translationStringTable = null;

		/// <summary>
		/// Collecting is off until a caller sets TranslationEnable.
		/// </summary>
		static private bool _translationEnable = false;

		public static LanguageManager LM 
		{
			get 
			{
				// Lazy initialization
				if(m_LanguageManager == null)
				{
					// When initialization fails the manager is still created, without string
					// resources.
					InitializeLanguageManager();
				}
				return m_LanguageManager; 
			}
			set 
			{ 
				// The previous manager is cleared before it is replaced.
				if(m_LanguageManager != null)
				{
					m_LanguageManager.Clear();
				}
				m_LanguageManager = value; 
			}
		}

		/// <summary>
		/// A missing or invalid language code shows a message and leaves a manager with no
		/// resources. The return value is not used by LM.
		/// </summary>
		private static bool InitializeLanguageManager()
		{
			System.Globalization.CultureInfo ci=null;
			string languageCode = null;

			try
			{
				languageCode = PmcSettingsManager.GetInstance().GetProperty("General.Language");
				ci = new System.Globalization.CultureInfo(languageCode);
				// Changes the UI culture of the calling thread only.
				System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
			}
			catch(Exception)
			{
				string s = "The language code is invalid!";
				System.Windows.Forms.MessageBox.Show(s);
				m_LanguageManager = LanguageManager.GetInstance();
				m_LanguageManager.ForceEmptyString = true;
				return false;
			}

			m_LanguageManager = LanguageManager.GetInstance();
			m_LanguageManager.ForceEmptyString = true;

			m_LanguageManager.BasePath = PmcSettingsManager.GetInstance().GetProperty("General.LanguagePath");

			// Only a failure to load SettingsStringTable is reported; the result for PMCConfig is
			// ignored.
			m_LanguageManager.AddResource(null, PsstStringTableName, ci);
			if(!m_LanguageManager.AddResource(null, StringTableName, ci))
			{
				string s = "Cannot load string resources!";
				System.Windows.Forms.MessageBox.Show(s + "\n" + m_LanguageManager.GetLastError().Message);
				return false;
			}

			return true;
		}

		public static string Translated(string s) 
		{
			string ret = LM.GetString(s);
			// A null or empty result counts as "not translated". Escaped "\r\n" sequences in the
			// resource text become real line breaks, but the recorded value keeps the escaped
			// form.
			if(ret != null && ret != string.Empty)
			{
				AddTranslation(s, ret);
				return ret.Replace("\\r\\n","\r\n");
			}

			// Results from device-name parsing are not recorded.
			ret = TranslateDeviceName(s);
			if(ret != null && ret != string.Empty)
			{
                return ret;
            }
			// Untranslated keys are recorded as mapping to themselves.
			AddTranslation(s, s);
			return s;
		}

		public static string TranslateFull2Small(string name)
		{
			string inst = LM.GetString(name);
			if(inst.Equals(""))
			{
				try
				{
					// Takes 12 characters starting at "PCTV" and cuts at the second space. For
					// example, "PCTV 830e Stick" gives "PCTV 830e St", then "PCTV 830e".
					int sIdx = name.IndexOf("PCTV");
					inst = name.Substring(sIdx, 12);
					sIdx = inst.IndexOf(" ");
					int length = inst.IndexOf(" ", (sIdx+1));
					inst = inst.Substring(0, length);
					return inst;
				}
				catch(Exception e)
				{
					QUASL.PTrace.DERR(BraviVia.PMC.Settings.Base.PTraceConfig.DefaultTraceModule,
						"TranslateFull2Small failed with " + e.Message + ". name was " + name);
				}
				// Reached when "PCTV" is missing, fewer than 12 characters follow it, or there is
				// no second space.
				return "unknown device";
			}
			else
			{
				return inst;
			}
		}

		public static string TranslateDeviceName(string s)
        {
            // Only names with these prefixes are parsed; for any other name the caller falls back
            // to the key itself.
            if (!s.StartsWith("Elreno") && !s.StartsWith("PCTV") && !s.StartsWith("Dazzle"))
            {
                return null;
            }

            string antenna = "";
            int antennaPos = s.IndexOf("_Antenna");
            // A suffix after "_Antenna" is removed here and translated later as "Device.Antenna."
            // plus that suffix.
            if (antennaPos > 0)
            {
                antenna = s.Substring(antennaPos + "_Antenna".Length);
                s = s.Substring(0, antennaPos);
            }

            int dot = s.IndexOf(".");
            if (dot < 0)
            {
                // "_" is used as the separator only when the name has no dot.
                dot = s.IndexOf("_");
                if (dot < 0)
                {
                    return null;
                }
            }

            string instrument = s.Substring(0, dot);
            instrument = TranslateFull2Small(instrument);

            string card = "";
            string beginname = "";

            //"PCTV 830e.ach1:OnAir Creator v5"
            int colon = s.IndexOf(":", dot);
            // The colon is searched for from the separator onward. The text between them is the
            // card number, and the text after the colon is looked up as-is.
            if (colon > 0)
            {
                string sCard = s.Substring(dot + 1, colon - dot - 1);
                int nCard = 0;
                try
                {
                    nCard = Convert.ToInt32(sCard);
                }
                catch
                { }

                // A card number that is not numeric, or is zero, adds no card text.
                if (nCard > 0)
                {
                    // The "card" translation is used as a format pattern that receives the number
                    // as {0}.
                    card = string.Format(Translated("card"), nCard);
                }
                else
                {
                    card = "";
                }

                beginname = LM.GetString(s.Substring(colon + 1));
            }
            else
            {
                // Without a colon, only the one character after the separator is read. For
                // example, "PCTV 830e_2" gives card 2.
                string sCard = s.Substring(dot + 1, 1);
                int nCard = 0;
                try
                {
                    nCard = Convert.ToInt32(sCard);
                }
                catch
                { }

                if (nCard > 0)
                {
                    card = string.Format(Translated("card"), nCard);
                }
                else
                {
                    card = "";
                }
            }

            if (antenna != string.Empty)
            {
                antenna = string.Format(Translated("Device.Antenna.Format"), Translated("Device.Antenna." + antenna ));
            }

            // The parts are joined as they are, with no separators added.
            return instrument + beginname + card + antenna;
		} // End of TranslateDeviceName


		#region Translation String Table Methods
		public static bool TranslationEnable
		{
			get
			{
				return _translationEnable;
			}
			set
			{
				_translationEnable = value;
			}
		}

		private static void AddTranslation(string key, string value)
		{
			if(!TranslationEnable)
			{
				return;
			}

			if(_translationStringTable == null)
			{
				_translationStringTable = new Hashtable();
			}
			
			// The first value recorded for a key is kept.
			if(!_translationStringTable.ContainsKey(key))
			{
				_translationStringTable.Add(key, value);
			}
		}

		public static void DumpTranslation(string path)
		{
			if(_translationStringTable == null)
			{
				return;
			}

			ArrayList keyArray = new ArrayList(_translationStringTable.Keys);
			// Keys are sorted so the dump is in a stable order.
			keyArray.Sort();

			// An existing file at the path is overwritten.
			System.IO.StreamWriter sw = new System.IO.StreamWriter(path, false);
			if(sw != null)
			{
				sw.WriteLine(@"<?xml version=""1.0"" encoding=""utf-8""?>");
				sw.WriteLine();
				sw.WriteLine(@"<stringtable language=""en"" languageName=""English"" version=""1.0"">");
				foreach(string key in keyArray)
				{					
					string value = _translationStringTable[key].ToString();
					sw.WriteLine(@"  <string id=""" + key + @""">" + value + @"</string>"); 
				}
				sw.WriteLine(@"</stringtable>");
				sw.Close();
			}
		}
		#endregion
	}
}
