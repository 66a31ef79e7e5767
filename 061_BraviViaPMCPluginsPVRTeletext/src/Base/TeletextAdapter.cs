namespace BraviVia.PMC.Base.Teletext
{
	/// <summary>
	/// The teletext pages a receiver has collected for one channel. Pages are numbered as sent
	/// (magazine * 0x100 + page, e.g. 0x100, 0x1F0), sub-pages from 1; a page's rows are 40 bytes
	/// each, row 0 (the header, from its 8 address bytes on) first, with parity and Hamming coding
	/// as sent.
	/// </summary>
	public abstract class TeletextAdapter
	{
		/// <summary>
		/// 0 when the page was not received.
		/// </summary>
		public abstract int GetSubPageCount(int nPage);

		public abstract int GetLastReceivedSubPage(int nPage);

		public abstract bool GetPage(int nPage, int nSubPage, ref byte[] rows, ref byte[] controlBits,
			ref byte[] language, ref byte[] reserved1, ref byte[] reserved2);

		/// <summary>
		/// The country and network identification the channel sends.
		/// </summary>
		public abstract int GetCNI();
	}
}
