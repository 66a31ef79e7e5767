using Interop.TaldeVel;
using BraviVia.PMC.Base.Teletext;

namespace BraviVia.PMC.Plugins.PVR.Teletext
{
	/// <summary>
	/// The teletext of a tuner's channel: pages, header and TOP menu decoded from the pages the
	/// channel object holds (its teletext cache, IGetSetParamDisp propChannelTeletextCache).
	/// Pages are BCD numbers (0x100 for page 100), sub-pages as the cache numbers them.
	/// </summary>
	public class Teletext
	{
		private class CacheAdapter : TeletextAdapter
		{
			private ITeletextCache m_Cache;

			public CacheAdapter(ITeletextCache cache)
			{
				m_Cache = cache;
			}

			public override int GetSubPageCount(int nPage)
			{
				return m_Cache.GetSubPageCount(nPage);
			}

			public override int GetLastReceivedSubPage(int nPage)
			{
				return m_Cache.GetLastReceivedSubPage(nPage);
			}

			public override bool GetPage(int nPage, int nSubPage, ref byte[] rows, ref byte[] controlBits,
				ref byte[] language, ref byte[] reserved1, ref byte[] reserved2)
			{
				return m_Cache.GetPage(nPage, nSubPage, ref rows, ref controlBits, ref language, ref reserved1, ref reserved2);
			}

			public override int GetCNI()
			{
				return m_Cache.GetCNI();
			}
		}

		private IPvr m_Pvr;
		private object m_Channel;
		// Kept as set: the cache gives the rows of a page only (Level 1), no enhancement packets.
		private TeletextParser.Level m_Level = TeletextParser.Level.Level25;
		private TeletextCharSet m_CharSet = new TeletextCharSet();
		// The page whose header GetHeader shows: the one last got.
		private int m_nLastPage = -1;

		public Teletext(IPvr pvr)
		{
			m_Pvr = pvr;
		}

		public IPvr Pvr
		{
			get { return m_Pvr; }
			set { m_Pvr = value; }
		}

		/// <summary>
		/// The tuner's channel object (an IGetSetParamDisp).
		/// </summary>
		public object Channel
		{
			get { return m_Channel; }
			set { m_Channel = value; }
		}

		public TeletextParser.Level Level
		{
			get { return m_Level; }
			set { m_Level = value; }
		}

		private TeletextAdapter Adapter
		{
			get
			{
				IGetSetParamDisp param = m_Channel as IGetSetParamDisp;
				if (param == null)
				{
					return null;
				}
				object cache = null;
				param.GetObjectParam((int)_ChannelProperty.propChannelTeletextCache, ref cache);
				return cache is ITeletextCache ? new CacheAdapter((ITeletextCache)cache) : null;
			}
		}

		private bool Decode(TeletextAdapter adapter, int nPage, int nSubPage, TeletextContent content)
		{
			byte[] rows = null, controlBits = null, language = null, reserved1 = null, reserved2 = null;
			if (!adapter.GetPage(nPage, nSubPage, ref rows, ref controlBits, ref language, ref reserved1, ref reserved2))
			{
				return false;
			}
			new TeletextParser(m_CharSet).Decode(rows, adapter.GetCNI(), content);
			return true;
		}

		/// <summary>
		/// The page, with the TOP line (row 25) and links when the channel sends TOP; null while
		/// the page was not received.
		/// </summary>
		public object GetPage(int nPage, int nSubPage)
		{
			TeletextAdapter adapter = Adapter;
			TeletextPage page = new TeletextPage(nPage, nSubPage);
			if (adapter == null || !Decode(adapter, nPage, nSubPage, page))
			{
				return null;
			}
			m_nLastPage = nPage;
			TeletextTOP top = new TeletextTOP(adapter);
			TeletextMenu menu = null;
			if (top.Update(ref menu))
			{
				top.PaintPageLine24(nPage, ref page);
			}
			return page;
		}

		public object GetHeader()
		{
			TeletextAdapter adapter = Adapter;
			TeletextHeader header = new TeletextHeader();
			if (adapter == null || m_nLastPage == -1 ||
				!Decode(adapter, m_nLastPage, adapter.GetLastReceivedSubPage(m_nLastPage), header))
			{
				return null;
			}
			return header;
		}

		/// <summary>
		/// The TOP menu (a TeletextMenu of block TeletextMenuItems holding their pages), or null.
		/// </summary>
		public object GetTableOfContent()
		{
			TeletextAdapter adapter = Adapter;
			TeletextMenu menu = null;
			if (adapter == null || !new TeletextTOP(adapter).Update(ref menu))
			{
				return null;
			}
			return menu;
		}

		public int GetSubPageCount(int nPage)
		{
			TeletextAdapter adapter = Adapter;
			return adapter == null ? 0 : adapter.GetSubPageCount(nPage);
		}

		public int GetLastReceivedSubPage(int nPage)
		{
			TeletextAdapter adapter = Adapter;
			return adapter == null ? 0 : adapter.GetLastReceivedSubPage(nPage);
		}

		public void SetPreferredCodePage(int aLanguageCode)
		{
			m_CharSet.PreferredCodePage = aLanguageCode;
		}
	}
}
