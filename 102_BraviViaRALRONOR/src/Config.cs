/*
 * Holds a configuration's name, empty by default, and a plugin list that starts empty; both are
 * plain settable properties.
 */
using System.Collections;

namespace BraviVia.RALRONOR
{
	public class Config
	{
		#region members
		private ArrayList	m_Plugins	= new ArrayList();
		private string		m_Name		= string.Empty;
		#endregion

		#region properties
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public ArrayList Plugins
		{
			get { return m_Plugins; }
			set { m_Plugins = value; }
		}
		#endregion
	}
}
