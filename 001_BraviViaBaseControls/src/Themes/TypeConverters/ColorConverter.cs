/*
 * Parses a color from a '#' hex string, space-separated decimal components or a case-insensitive
 * KnownColor name, and prints colors in a form it can read back. Parse failures are swallowed, and
 * input that matches no form gives Color.Empty.
 */
using System;
using System.Drawing;

namespace BraviVia.BaseControls.Themes.TypeConverters
{
	public class ColorConverter : ICustomConverter
	{
		#region ICustomConverter Members

		public object FromString(string s)
		{
            try
            {
                // Numeric
                if (s[0] == '#' || Char.IsDigit(s[0]))
                {
					int[] bytes = Misc.GetHtmlHexByteArray(s);
					if (bytes == null) bytes = Misc.GetIntArray(s);
					if (bytes == null) return Color.Empty;
                    // Alpha
					if (bytes.Length < 4) return Color.FromArgb(bytes[0], bytes[1], bytes[2]);
					return Color.FromArgb(bytes[0], bytes[1], bytes[2], bytes[3]);
                }
            }
            catch { }

            try
            {
                // Parse KnownColor
                object enumValue = Enum.Parse(typeof(KnownColor), s, true);
                if (enumValue != null) return Color.FromKnownColor((KnownColor)enumValue);
            }
            catch { }

			return Color.Empty;
		}

		public string ToString(object obj)
		{
			System.Drawing.ColorConverter conv = new System.Drawing.ColorConverter();
			// The invariant System.Drawing form is a name for named colors and otherwise
			// comma-separated components; "128, 255, 0, 0" loses its commas and becomes "128 255 0
			// 0", which FromString parses back.
			return conv.ConvertToInvariantString(obj).Replace(",", "");
		}

        #endregion
    }
}
