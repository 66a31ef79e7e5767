using System;

namespace BraviVia.Spezi.Themes
{
	/// <summary>
	/// Summary description for IThemeReader.
	/// </summary>
	public interface IThemeReader
	{
		/// <summary>
		/// Returns name-to-value pairs for one type, or null when the source has none.
		/// </summary>
		System.Collections.Hashtable Read(Type type);
	}
}
