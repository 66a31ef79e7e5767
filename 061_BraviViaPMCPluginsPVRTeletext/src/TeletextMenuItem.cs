/*
 * A menu entry holding a level, a page number and a display name that are fixed at construction.
 * Because it derives from TeletextMenu, an entry can hold child entries of its own.
 * TeletextTOP.Update uses level 0 for block entries and level 1 for their child pages.
 */
namespace BraviVia.PMC.Plugins.PVR.Teletext
{
	public class TeletextMenuItem :  
		TeletextMenu
	{
		public TeletextMenuItem( int nLevel, int nPage, string strName )
		{
			m_nLevel = nLevel;
			m_nPage = nPage;
			m_strName = strName;
		}


		#region implement ToString (op=)
		public override string ToString()
		{
			return m_strName;
		}
		#endregion


		#region property Name (op=)
		public string Name
		{
			get
			{
				return m_strName;
			}
		}
		#endregion


		#region property Page (op=)
		public int Page
		{
			get
			{
				return m_nPage;
			}
		}
		#endregion


		#region property Level (op=)
		public int Level
		{
			get
			{
				return m_nLevel;
			}
		}
		#endregion


		#region Member Variables
		private int m_nLevel;
		private int m_nPage;
		private string m_strName;
		#endregion
	}
}
