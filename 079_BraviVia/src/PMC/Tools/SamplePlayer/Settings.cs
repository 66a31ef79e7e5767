/*
 * Keeps the sample player's on/off preferences per user in the registry under a fixed
 * HKEY_CURRENT_USER subkey, through one lazily created shared instance. Nothing is cached. Every
 * getter opens the key and parses the stored string, and every setter creates the key if needed
 * and writes "True" or "False". A missing key, a missing value or unparsable text yields the
 * default that the property passes.
 */
using Microsoft.Win32;
using System.ComponentModel;

namespace BraviVia.PMC.Tools.SamplePlayer
    {
    /// <summary>
    /// Summary description for Settings.
    /// </summary>
    public class Settings
    {
        private const string _rootkeyname = @"Software\Elreno Systems\PMC3";
        private static Settings _instance;

        public static Settings Instance
        {
            get
            {
                // Created on first access; later calls return the same object.
                if (_instance == null)
                    _instance = new Settings();
                return _instance;
            }
        }

        [Category("Application")]
        [Browsable(true)]
        public bool PlayerTopMost
        {
            get { return GetBoolValue("Sample.Player.TopMost", true); }
            set { SetBoolValue("Sample.Player.TopMost", value); }
        }

        [Category("Startup")]
        [Browsable(true)]
        public bool ShowPlayerControlsOnStartup
        {
            get { return GetBoolValue("Sample.PlayerControls.ShowOnStartup", false); }
            set { SetBoolValue("Sample.PlayerControls.ShowOnStartup", value); }
        }

        [Category("Startup")]
        public bool ShowBrowserOnStartup
        {
            get { return GetBoolValue("Sample.Browser.ShowOnStartup", true); }
            set { SetBoolValue("Sample.Browser.ShowOnStartup", value); }
        }

        [Category("Startup")]
        [Browsable(true)]
        public bool ShowEPGBrowserOnStartup
        {
            get { return GetBoolValue("Sample.EPGBrowser.ShowOnStartup", false); }
            set { SetBoolValue("Sample.EPGBrowser.ShowOnStartup", value); }
        }

        [Category("Startup")]
        [Browsable(true)]
        public bool ShowScheduledRecordingsOnStartup
        {
            get { return GetBoolValue("Sample.ScheduledRecordings.ShowOnStartup", false); }
            set { SetBoolValue("Sample.ScheduledRecordings.ShowOnStartup", value); }
        }

        [Category("Layout")]
        [Browsable(true)]
        public bool AlignMainMenuToTopOfScreen
        {
            get { return GetBoolValue("Sample.AlignMainMenuToTopOfScreen", false); }
            set { SetBoolValue("Sample.AlignMainMenuToTopOfScreen", value); }
        }

        [Category("Layout")]
        [Browsable(true)]
        public bool CompactLayout
        {
            get { return GetBoolValue("Sample.CompactLayout", false); }
            set { SetBoolValue("Sample.CompactLayout", value); }
        }

        public void Reset() 
        {
            // Writes the top-most flag and three of the startup flags back to the defaults their
            // getters use.
            PlayerTopMost = true;
            ShowBrowserOnStartup = true;
            ShowEPGBrowserOnStartup = false;
            ShowScheduledRecordingsOnStartup = false;
        }
		
        private string GetValue(string name)
        {
            // Opens the key read-only; a missing key gives null, and the method then returns null.
            RegistryKey k = Registry.CurrentUser.OpenSubKey(_rootkeyname);
            if (null != k)
            {
                object o = k.GetValue(name);
                k.Close();
                // ToString turns a non-string value, such as a DWORD 1, into text like "1", which
                // bool.Parse later rejects.
                if (null != o)
                    return o.ToString();
            }
            return null;
        }

        private void SetValue(string name, string val)
        {
            // Opens the key for writing and creates the whole path the first time a setting is
            // saved.
            RegistryKey k = Registry.CurrentUser.CreateSubKey(_rootkeyname);
            if (null != k)
            {
                k.SetValue(name, val);
                k.Close();
            }
        }

        private bool GetBoolValue(string name, bool def)
        {
            try {
                // Example: a stored "true" or "True" parses to true. "yes" throws FormatException,
                // and a missing value passes null, which also throws, so both fall back to def.
                return bool.Parse(GetValue(name));
            }
            catch
            {
                return def;
            }
        }

        private void SetBoolValue(string name, bool val)
        {
            // bool.ToString gives "True" or "False", which GetBoolValue parses back.
            SetValue(name, val.ToString());
        }

    }
}
