/*
 * Wraps the framework FontConverter with invariant-culture strings such as "Arial, 10pt". A string
 * it cannot parse yields null instead of an exception.
 */
using System.Drawing;

namespace BraviVia.Spezi.Themes.TypeConverters
{
    public class FontConverter: ICustomConverter
	{
		public object FromString(string s) 
		{
			try 
			{
                System.Drawing.FontConverter c = new System.Drawing.FontConverter();
                return c.ConvertFromInvariantString(s) as Font;
			} 
			catch 
			{
			}
			return null;
		}
		
		public string ToString(object obj) 
		{
            System.Drawing.FontConverter c = new System.Drawing.FontConverter();
            return c.ConvertToInvariantString(obj);
		}
	}
}
