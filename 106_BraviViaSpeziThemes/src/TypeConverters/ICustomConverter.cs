using System;

namespace BraviVia.Spezi.Themes.TypeConverters
{
	/// <summary>
	/// Summary description for ICustomConverter.
	/// </summary>
	public interface ICustomConverter
	{
		/// <summary>
		/// Converts between theme text entries and real values for one type.
		/// </summary>
		Object FromString(string s);
		string ToString(Object obj);
	}
}
