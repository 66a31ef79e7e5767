/*
 * Parses a colour from a known-colour name, "#RRGGBB" hex with an optional alpha pair, or
 * space-separated decimal components. Returns Color.Empty when none of these forms fits.
 */
using System;
using System.Drawing;

namespace BraviVia.Spezi.Themes.TypeConverters
{
    public class ColorConverter: ICustomConverter
	{
		public object FromString(string s) 
		{
			// try known color extended
			try 
			{
				object color = Enum.Parse(typeof(KnownColor), s, true);
				if(color!=null) return Color.FromKnownColor((KnownColor)color);
			}
			catch
			{
			}

			try
            {
                // try html format
                int[] clrComponents = Misc.GetHtmlHexByteArray(s);

				// try numeric values
				if(clrComponents==null) clrComponents = Misc.GetIntArray(s);
				
				// Alpha comes last in both numeric forms: "#FF800080" gives alpha 128 with red
				// 255, green 128 and blue 0. Fewer than three parts, or a value above 255, throws
				// and ends in Color.Empty.
				if(clrComponents==null) return Color.Empty;
				else 
				{
					if(clrComponents.Length<4) return Color.FromArgb(clrComponents[0], clrComponents[1], clrComponents[2]);
					else                       return Color.FromArgb(clrComponents[3], clrComponents[0], clrComponents[1], clrComponents[2]);
				}
			}
			catch 
			{
			}

			return Color.Empty;
		}
		
		public string ToString(object obj) 
		{
            System.Drawing.ColorConverter c = new System.Drawing.ColorConverter();
            return c.ConvertToInvariantString(obj);
		}
    }
}
