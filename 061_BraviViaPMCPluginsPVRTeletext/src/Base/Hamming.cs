namespace BraviVia.PMC.Base.Teletext
{
	/// <summary>
	/// Decodes Hamming 8/4 coded teletext bytes (data bits 1, 3, 5 and 7): a single bit error is
	/// corrected, more give -1.
	/// </summary>
	public class Hamming
	{
		// The coded byte of each nibble 0 to 15.
		private static readonly byte[] s_Codes = {
			0x15, 0x02, 0x49, 0x5E, 0x64, 0x73, 0x38, 0x2F, 0xD0, 0xC7, 0x8C, 0x9B, 0xA1, 0xB6, 0xFD, 0xEA };

		/// <summary>
		/// The nibble of data[index], or -1.
		/// </summary>
		public int Hamming4Bit(byte[] data, int index)
		{
			for (int i = 0; i < 16; i++)
			{
				int diff = s_Codes[i] ^ data[index];
				// Every two codes differ in four bits or more, so at most one lies a bit away.
				if ((diff & (diff - 1)) == 0)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Two coded bytes, the low nibble first (e.g. page units, then tens).
		/// </summary>
		public int Hamming8Bit(byte[] data, int index)
		{
			return Nibbles(data, index, 2, false);
		}

		/// <summary>
		/// Four coded bytes, the low nibble first.
		/// </summary>
		public int Hamming16Bit(byte[] data, int index)
		{
			return Nibbles(data, index, 4, false);
		}

		/// <summary>
		/// Three coded bytes, the high nibble first, as TOP tables give a page: magazine, tens,
		/// units (e.g. 1, 2, 3 give 0x123).
		/// </summary>
		public int Hamming12Rev(byte[] data, int index)
		{
			return Nibbles(data, index, 3, true);
		}

		private int Nibbles(byte[] data, int index, int count, bool highFirst)
		{
			int result = 0;
			for (int i = 0; i < count; i++)
			{
				int nibble = Hamming4Bit(data, index + i);
				if (nibble == -1)
				{
					return -1;
				}
				result = highFirst ? (result << 4) | nibble : result | (nibble << (4 * i));
			}
			return result;
		}
	}
}
