/*
 * Converts a GDI+ ColorBlend to and from a space-separated list of color and position pairs.
 * Colors are parsed, and named colors printed, with this namespace's ColorConverter.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BraviVia.BaseControls.Themes.TypeConverters
{
	public class ColorBlendConverter : ICustomConverter
	{
		#region ICustomConverter Members

		public object FromString(string s)
		{
            string[] ss = Misc.Split(s);
			ColorConverter conv = new ColorConverter();

			// Tokens are read in pairs, and an odd trailing token is ignored; "Red 0 Blue 1" gives
			// colors Red and Blue at positions 0 and 1. Because splitting is on spaces, each color
			// must be a single token.
			int count = ss.Length / 2;
			Color[] colors = new Color[count];
			float[] positions = new float[count];
			for(int i = 0; i < count; i++)
			{
				colors[i] = (Color)conv.FromString(ss[i * 2]);
				positions[i] = System.Convert.ToSingle(ss[i * 2 + 1]);
			}

			ColorBlend cb = new ColorBlend();
			cb.Colors = colors;
			cb.Positions = positions;

			return cb;
		}

		public string ToString(object obj)
		{
			ColorBlend cb = (ColorBlend)obj;
			ColorConverter conv = new ColorConverter();
			string s = string.Empty;
			for(int i = 0, count = cb.Colors.Length; i < count; i++)
			{
				if (i > 0) s += " ";
				Color c = cb.Colors[i];
				// Unnamed colors are written as #AARRGGBB, which ColorConverter reads back as four
				// hex bytes with alpha first; opaque blue becomes #FF0000FF.
				s += (c.IsNamedColor ? conv.ToString(c) : "#" + c.ToArgb().ToString("X8")) + " " + cb.Positions[i].ToString();
			}
			return s;
		}
		#endregion
	}
}
