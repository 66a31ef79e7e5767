/*
 * Splits colour strings into integer components for ColorConverter, either from "#" followed by
 * hex pairs or from space-separated decimals.
 */
using System;

namespace BraviVia.Spezi.Themes.TypeConverters
{
	/// <summary>
	/// Summary description for Misc.
	/// </summary>
	public class Misc
	{
		public static int[] GetHtmlHexByteArray(string s)
		{
			int strlen = s.Length;
			// An odd length is required ('#' plus whole pairs), which also guards the s[0] read on
			// an empty string. For example, "#FF8000" gives three pairs: 255, 128 and 0.
			if((strlen&1)==0) return null;
			if(s[0]!='#')     return null;

			int clrlen = ((strlen-1)>>1);
			int[] clr = new int[clrlen];
			for(int i=0; i<clrlen; ++i) 
			{
				int is2 = 1+(i<<1);
				char hi = s[is2+0];
				char lo = s[is2+1];
				try 
				{
					clr[i] = 16*GetHexNibble(hi) + GetHexNibble(lo);;
				}
				catch(Exception)
				{
					return null;
				}
			}
			return clr;
		}

		private static char[] m_delim = new char[]{' '};

		public static int[] GetIntArray(string s)
		{
			string[] strRGBplusA = s.Split(m_delim);
			int clrlen = strRGBplusA.Length;
			int[] clr = new int[clrlen];
			for(int i=0; i<clrlen; ++i) 
			{
				// Convert.ToInt32 throws on any non-numeric part, including the empty parts that
				// repeated spaces produce.
				clr[i] = Convert.ToInt32(strRGBplusA[i]);
			}
			return clr;
		}

		private static int GetHexNibble(char c)
		{
			if (Char.IsDigit(c))  return c-48;
			else 
			{
				c = Char.ToLower(c);
				if(c>='a' && c<='f') return c+10-97;
				else throw new Exception();
			}
		}
	}
}
