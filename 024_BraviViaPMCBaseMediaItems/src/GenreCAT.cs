/*
 * Complex attribute linking to a Genre. Instances share one statically cached Genre persistence
 * manager, which is looked up again while none is found.
 */
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class GenreCAT : BaseComplexAttribute
	{
		private static IPersistenceManager _pm    = null;

		#region constructors
		public GenreCAT() : base()
		{
			if( _pm == null )
			{
				_pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(Genre));
			}
			PersistenceManager = _pm;
		}
		#endregion

		public Genre GetGenre()
		{
			return ChildObject as Genre;
		}
	}
}
