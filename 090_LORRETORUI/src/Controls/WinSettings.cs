using System;
using System.Collections;

namespace LORRETOR.UI.Controls
{
	/// <summary>
	/// Hidden control holding name=value settings parsed from the Values string.
	/// </summary>
	public class WinSettings: System.Windows.Forms.Control
	{
		string controlID = null;
		Hashtable settingsTable;
	
		public WinSettings()
		{
			Visible = false;
			settingsTable = new Hashtable();
		}

		public string ControlID
		{
			get{ return controlID; }
			set{ controlID = value; }
		}

		/// <summary> Accessor for describing the string representation
		/// of the setting's values.
		/// </summary>
		public string Values
		{
			set
			{
				// Null is ignored and keeps the previous settings.
				if (value == null)
					return;
				SetSettingsTable(value);
			}
		}

		#region Public Accessor methods

		/// <summary>
		/// Return the string value coresponding to the given key.
		/// If the key is not present then return the given default
		/// value.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		public string GetValue(string key, string defaultValue)
		{
			// A missing key gives null from the Hashtable, so the default is returned.
			string result = (string) settingsTable[key];
			if (result != null)
				return result;
			return defaultValue;
		}
		#endregion

		#region Private Settings method

		/// <summary>
		/// Set the values of the hash table (name value pairs).
		/// strings is the MIME encoded string of:
		///  name=value,name=value ...
		/// </summary>
		/// <param name="aValues"></param>
		private void SetSettingsTable(string aValues)
		{
			// An empty string keeps the previous settings, since the table is not cleared.
			if (aValues == "")
				return;
			settingsTable.Clear();
			string[] names = aValues.Split(',');
			foreach (string str in names)
			{
				// Every entry must contain '='; without one IndexOf gives -1 and Substring throws.
				int i = str.IndexOf('=');
				// Add throws on a duplicate name, so each name must appear only once. Example:
				// "a=1,b=x=y" gives a to 1 and b to x=y, splitting at the first '='.
				settingsTable.Add(str.Substring(0, i), 
					str.Substring(i+1 ));
			}
		}
		#endregion
	}
}
