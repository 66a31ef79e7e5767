/*
 * Holds only a page id string, which is null until set.
 */
namespace BraviVia.RALRONOR
{
	public class Page
	{
		private	string	m_Id;

		public Page()
		{
		}

		public string Id
		{
			set		{ m_Id = value; }
			get		{ return m_Id; }
		}
	}
}
