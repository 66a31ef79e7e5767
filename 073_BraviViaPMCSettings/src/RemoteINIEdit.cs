/*
 * Reads and writes keys in one INI file through the Win32 profile-string functions, passing the
 * path stored at construction to every call.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace BraviVia.PMC.Settings
{
	public class RemoteINIEdit
	{

		[DllImport("kernel32.dll")]
		private static extern int GetPrivateProfileString(
			string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);

		[DllImport("kernel32.dll")]
		private static extern bool WritePrivateProfileString(
			string lpAppName, string lpKeyName,	string lpString, string lpFileName);

		private string filename;
		public string Filename { get { return filename; }}

		public RemoteINIEdit(string filename)
		{
			this.filename = filename;
		}

		public string GetIniValue(string section, string key)
		{
			// Values longer than 1023 characters come back truncated.
			StringBuilder buffer = new StringBuilder(1024);
			string sDefault = "";
			// The return value counts the characters copied, so a missing key and an empty value
			// both give null.
			if(GetPrivateProfileString(section, key, sDefault, buffer, buffer.Capacity, filename) != 0)
				return buffer.ToString();
			return null;
		}

		public bool WriteIniValue(string section, string key, string value)
		{
			// Returns the Win32 success flag; a null value deletes the key.
			return WritePrivateProfileString(section, key, value, filename);
		}
	}
}
