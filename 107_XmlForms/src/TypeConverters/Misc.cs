/*
 * Helpers that parse colour-style strings into integer arrays, either as hex pairs after '#' or as
 * space-separated integers.
 */
using System;

namespace XmlForms.TypeConverters
{
	public class Misc
	{
		static char[] m_delim = new char[] { ' ' };

		public static int[] GetHtmlHexByteArray( string s )
		{
			// must have even number of chars
			if ( (s.Length & 1) == 0 )
				return null;

			if ( s[0] != '#' )
				return null;

			int len = s.Length;
			// The length check above admits only odd lengths, so "#FF8000" (7 chars) gives
			// (7-1)>>1 = 3 bytes: 255, 128, 0.
			int nBytes = (len - 1) >> 1;
			int[] anArray = new int[nBytes];

			int i;
			char c1, c0;

			for ( i = 0 ; i < nBytes ; i ++ )
			{
				int k = 1 + (i*2);

				c1 = s[k];
				c0 = s[k+1];

				try
				{
					anArray[i] = 16*GetHexNibble(c1) + GetHexNibble(c0);
				}
				catch ( Exception )
				{
					// A non-hex digit makes GetHexNibble throw, so the whole string is rejected.
					return null;
				}
			}

			return anArray;
		}

		public static int GetHexNibble( char c )
		{
			if ( char.IsDigit(c) )
				return (int)c - (int)'0';

			c = char.ToLower(c);

			if ( c >= 'a' && c <= 'f' )
				return (int)c + 10 - (int)'a';

			throw new Exception();
		}

		public static int[] GetIntArray( string s )
		{
			// Splits on single spaces only; "1  2" yields an empty part, which makes
			// Convert.ToInt32 throw.
			string[] parts = s.Split( m_delim );

			int nParts = parts.Length;
			int[] anArray = new int[nParts];

			int i;

			for ( i = 0 ; i < nParts ; i ++ )
				anArray[i] = Convert.ToInt32( parts[i] );

			return anArray;
		}
	}
}
