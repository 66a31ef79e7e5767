using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Base.Teletext
{
	/// <summary>
	/// A plug-in component that decodes the teletext of a channel. Pages are BCD numbers (0x100
	/// for page 100); the objects returned are the decoder's page, header and menu (TOP) types.
	/// </summary>
	public interface ITeletextDecoder
	{
		/// <summary>
		/// null while the page was not received.
		/// </summary>
		object GetPage(Channel channel, int pageNumber, int subpageNumber);
		object GetHeader(Channel channel);
		/// <summary>
		/// null while the channel sends no table of contents.
		/// </summary>
		object GetTableOfContent(Channel channel);
		int GetSubPageCount(Channel channel, int pageNumber);
		int GetLastReceivedSubPage(Channel channel, int pageNumber);
		/// <summary>
		/// 0 follows the character set the pages send; else a default G0 set and national option
		/// designation plus 1.
		/// </summary>
		void SetPreferredCodePage(int aLanguageCode);
	}
}
