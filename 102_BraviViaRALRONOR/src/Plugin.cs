/*
 * Describes a plugin by its file name, a pages list that starts empty, and a Mode that is
 * NegativeList unless set otherwise.
 */
using System.Collections;

namespace BraviVia.RALRONOR
{
	public class Plugin
	{
		public enum ModeType { PositiveList, NegativeList };
		
		private string		m_FileName;
		private ModeType	m_Mode = ModeType.NegativeList;
		private ArrayList	m_Pages = new ArrayList();

		public Plugin()
		{
		}

		public string File
		{
			get { return m_FileName; }
			set { m_FileName = value; }
		}

		public ModeType Mode
		{
			get { return m_Mode; }
			set { m_Mode = value; }
		}

		public ArrayList Pages
		{
			get { return m_Pages; }
			set { m_Pages = value; }
		}
	}
}
