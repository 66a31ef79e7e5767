/*
 * Resolves a font string, first as a key in the Fonts.g_fonts table, then through
 * System.Drawing.FontConverter with invariant formatting, such as "Arial, 10pt"; any failure
 * yields null.
 */
using System.Drawing;

using XmlForms.Collections;
using Font = System.Drawing.Font;

namespace XmlForms.TypeConverters
{
	public class FontConverter : ICustomConverter
	{
		object ICustomConverter.FromString( string s )
		{
			object o;

			if ( Fonts.g_fonts != null )
			{
				o = Fonts.g_fonts[s];

				if ( o != null )
					return o;
			}

			try
			{
				System.Drawing.FontConverter fc = new System.Drawing.FontConverter();
				return fc.ConvertFromInvariantString(s) as Font;
			}
			catch
			{
				// ignore
			}

			return null;
		}

	}
}
