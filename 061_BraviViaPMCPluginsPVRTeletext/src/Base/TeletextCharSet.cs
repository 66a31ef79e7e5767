namespace BraviVia.PMC.Base.Teletext
{
	/// <summary>
	/// The G0 Latin character set of a page with its national option subset. Character codes:
	/// 0x00 to 0x5F are the bytes 0x20 to 0x7F of the basic set (0x10 to 0x19 the digits), 0x400 +
	/// subset * 16 + position the 13 characters a national subset places differently.
	/// </summary>
	public class TeletextCharSet
	{
		public const int NationalBase = 0x400;

		// The bytes a national subset places differently.
		private const string s_Positions = "\x23\x24\x40\x5B\x5C\x5D\x5E\x5F\x60\x7B\x7C\x7D\x7E";

		private static readonly string[] s_Subsets = {
			"£$@←½→↑#―¼‖¾÷",	// 0 English
			"#$§ÄÖÜ^_°äöüß",	// 1 German
			"#¤ÉÄÖÅÜ_éäöåü",	// 2 Swedish, Finnish, Hungarian
			"£$é°ç→↑#ùàòèì",	// 3 Italian
			"éïàëêùî#èâôûç",	// 4 French
			"ç$¡áéíóú¿üñèà",	// 5 Portuguese, Spanish
			"#ůčťžýířéáěúš",	// 6 Czech, Slovak
			"#ńąƵŚŁćóężśłź",	// 7 Polish
			"₺ğİŞÖÇÜĞışöçü",	// 8 Turkish
			"#ËČĆŽĐŠëčćžđš",	// 9 Serbian, Croatian, Slovenian
			"#¤ŢÂŞĂÎıţâşăî",	// a Romanian
			"#õŠÄÖŽÜÕšäöžü",	// b Estonian
			"#$ŠėęŽčūšąųžį" };	// c Lettish, Lithuanian

		// The subset of each default G0 set and national option designation (0x00 to 0x47, ETS 300
		// 706 table 32); '-' where the set is not Latin or the value unused: the basic set then.
		private const string s_Designations =
			"0123456-" + "71234-6-" + "0123458-" + "-----9-a" + "-1bc--6-" + "--------" + "------8-" + "--------" + "0---4---";

		private int m_nSubset = 0;
		private int m_nPreferredCodePage = 0;

		/// <summary>
		/// 0 (auto) takes the national option the page sends; else the designation (table 32)
		/// plus 1, e.g. 2 for German, which holds whatever the page sends.
		/// </summary>
		public int PreferredCodePage
		{
			get { return m_nPreferredCodePage; }
			set { m_nPreferredCodePage = value; }
		}

		/// <summary>
		/// Chooses the subset from a page's control bits C7 to C14 (C12 to C14, the national
		/// option, in bits 5 to 7). The group of options is not derived from the network id
		/// (nCNI): the options of the first group apply.
		/// </summary>
		public void DecodeLanguage(int nLanguage, int nCNI)
		{
			int designation = m_nPreferredCodePage > 0 ? m_nPreferredCodePage - 1 : (nLanguage >> 5) & 7;
			m_nSubset = designation < s_Designations.Length ? "0123456789abc".IndexOf(s_Designations[designation]) : -1;
		}

		/// <summary>
		/// The code of a character byte (parity removed); control bytes give a space.
		/// </summary>
		public int LocalizeChar(int nByte)
		{
			if (nByte < 0x20)
			{
				return 0;
			}
			int position = s_Positions.IndexOf((char)nByte);
			if (m_nSubset >= 0 && position >= 0)
			{
				return NationalBase + m_nSubset * 16 + position;
			}
			return nByte - 0x20;
		}

		public char ConvertCode2Unicode(int nCode)
		{
			if (nCode >= NationalBase && nCode < NationalBase + s_Subsets.Length * 16 && (nCode & 15) < 13)
			{
				return s_Subsets[(nCode - NationalBase) / 16][nCode & 15];
			}
			if (nCode == 0x5F)
			{
				return '■';
			}
			return nCode >= 0 && nCode < 0x5F ? (char)(nCode + 0x20) : ' ';
		}
	}
}
