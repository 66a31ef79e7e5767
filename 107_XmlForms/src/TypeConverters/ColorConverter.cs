using System;
using System.Drawing;

using XmlForms.Collections;
using Color = System.Drawing.Color;

namespace XmlForms.TypeConverters
{
	/// <summary>
	/// Lookup order is the named colour dictionary, then a KnownColor name ignoring case, then "#"
	/// hex or space-separated integers. Anything unmatched gives Color.Empty.
	/// </summary>
	public class ColorConverter : ICustomConverter
	{
		/// <summary>
		/// ICustomConverter.FromString
		/// </summary>
		/// <param name="s">The string to convert to a Color object</param>
		/// <returns>The converted Color object if successful, otherwise Color.Empty</returns>
		object ICustomConverter.FromString( string s )
		{
			object o;

			// look up in dictionary
			if ( Colors.g_colors != null )
			{
				o = Colors.g_colors[s];

				if ( o != null )
					return o;
			}

			// look up in known colors
			try
			{
				o = Enum.Parse( typeof(KnownColor), s, true ); // ignore case

				if ( o != null )
					return Color.FromKnownColor((KnownColor)o);
			}
			catch
			{
				// ignore
			}

			// ok, check other color formats
			try
			{
				int[] anArray;

				// for use in CSS
				anArray = Misc.GetHtmlHexByteArray(s);

				if ( anArray == null )
					anArray = Misc.GetIntArray(s); // see if 3 or 4 ints

				if ( anArray == null )
					return Color.Empty;

				// Three values are R G B. With four or more, the fourth is alpha and any extra
				// values are ignored, so "255 0 0 128" gives half-opaque red. Fewer than three
				// values throw and end as Color.Empty.
				if ( anArray.Length < 4 )
					return Color.FromArgb(anArray[0],anArray[1],anArray[2]);
				else
					return Color.FromArgb(anArray[3],anArray[0],anArray[1],anArray[2]);
			}
			catch
			{
				// ignore
			}

			// gotta return something...
			return Color.Empty;
		}
	}
}
