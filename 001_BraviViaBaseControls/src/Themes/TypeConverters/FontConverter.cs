/*
 * Reads and writes fonts in the invariant System.Drawing font string form, such as "Arial, 9pt",
 * so the output parses back; input that cannot be parsed yields null instead of throwing.
 */
using System.Drawing;

namespace BraviVia.BaseControls.Themes.TypeConverters
{
	public class FontConverter : ICustomConverter
	{
		#region ICustomConverter Members

		public object FromString(string s)
		{
			try
			{
				System.Drawing.FontConverter conv = new System.Drawing.FontConverter();
				return conv.ConvertFromInvariantString(s) as Font;
			}
			catch {}
			return null;
		}

		public string ToString(object obj)
		{
			System.Drawing.FontConverter conv = new System.Drawing.FontConverter();
			return conv.ConvertToInvariantString(obj);
        }

        #endregion
    }
}
