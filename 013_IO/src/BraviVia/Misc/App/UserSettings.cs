using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BraviVia.Misc.App
{
    /// <summary>
    /// Values the program keeps for its user between runs, by section and name, in the user's
    /// registry under Software\company\product\Settings.
    /// </summary>
    public class UserSettings
    {
        private static UserSettings s_Global = new UserSettings();

        /// <summary>
        /// The settings of the running program.
        /// </summary>
        public static UserSettings Global
        {
            get { return s_Global; }
        }

        private string KeyName(string section)
        {
            return "Software\\" + Application.CompanyName + "\\" + Application.ProductName + "\\Settings\\" + section;
        }

        /// <summary>
        /// The stored value, or defaultValue when there is none.
        /// </summary>
        public string GetValue(string section, string name, string defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName(section)))
            {
                object value = (key != null) ? key.GetValue(name) : null;
                return (value != null) ? value.ToString() : defaultValue;
            }
        }

        /// <summary>
        /// Stores the value; null removes it.
        /// </summary>
        public void SetValue(string section, string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyName(section)))
            {
                if (value != null)
                    key.SetValue(name, value);
                else
                    key.DeleteValue(name, false);
            }
        }
    }
}
