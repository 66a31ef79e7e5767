/*
 * Static string helpers for the color converters: splitting on single spaces, and turning a '#'
 * hex string or a space-separated decimal list into an int array.
 */
using System;

namespace BraviVia.BaseControls.Themes.TypeConverters
{
	public class Misc
	{
        // Split
		private static char[] m_delim = new char[]{' '};

		// helper methods
		public static string[] Split(string s)
		{
			// Each single space separates pieces, so two spaces in a row yield an empty piece.
			return s.Split(m_delim);
		}

		public static int[] GetHtmlHexByteArray(string s)
        {
            // length must be odd
            if (((s.Length & 1) == 0) || s[0] != '#') return null;

            int length = s.Length;
            // Each pair of hex digits after '#' is one value: "#1A2B3C" has length 7, so nInts is
            // 3 and the result is 26, 43, 60. Any character that is not a hex digit makes the
            // whole result null.
            int nInts = (length - 1) >> 1;
            int[] ints = new int[nInts];
            for (int i = 0; i < nInts; i++) 
            {
				// 0, 2, 4 ...
                int index = 1 + 2 * i;
                char highNibble = s[index];
                char lowNibble = s[index + 1];
                try 
                {
                    ints[i] = (16 * GetHexNibble(highNibble) + GetHexNibble(lowNibble));
                }
                catch (System.Exception) 
                {
                    return null;
                }
            }
            return ints;
        }

		public static int[] GetIntArray(string s)
		{
			// An empty or non-numeric piece makes Convert.ToInt32 throw, and the exception reaches
			// the caller, which ColorConverter catches.
			string[] ss = s.Split(m_delim);
			int count = ss.Length;
			int[] res = new int[count];

			for(int i = 0; i < count; i++)
				res[i] = System.Convert.ToInt32(ss[i]);

			return res;
		}

		// 0-9, A-F only
 		private static int GetHexNibble(char c) 
        {
            // Example: 'B' is lowered to 'b' and gives 'b' + 10 - 'a' = 11; other characters
            // throw, and GetHtmlHexByteArray turns that into null.
            if (Char.IsDigit(c))
                return c - '0';

            c = Char.ToLower(c);
            if ((c >= 'a') && (c <= 'f'))
                return c + 10 - 'a';

            throw new System.Exception();
        }
	}
}
