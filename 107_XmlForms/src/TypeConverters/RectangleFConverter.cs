/*
 * Parses "x;y;w;h" with en-US number formatting, so "1.5;2;10;20" gives a RectangleF at (1.5,2)
 * sized 10 by 20. Any other part count, a parse failure or empty input gives RectangleF.Empty.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace XmlForms.TypeConverters
{
	public class RectangleFConverter : ICustomConverter
	{
		object ICustomConverter.FromString( string s )
		{
			if ( s == null || s == string.Empty )
				return RectangleF.Empty;

			string[] parts = s.Split( ";".ToCharArray() );

			if ( parts.Length == 4 )
			{
				NumberFormatInfo nfi = new CultureInfo("en-US",false).NumberFormat;
				try
				{
					float x = Convert.ToSingle(parts[0], nfi);
					float y = Convert.ToSingle(parts[1], nfi);
					float w = Convert.ToSingle(parts[2], nfi);
					float h = Convert.ToSingle(parts[3], nfi);

					return new RectangleF( x, y, w, h );
				}
				catch
				{
					// fall through...
				}
			}

			return RectangleF.Empty;
		}

	}
}
