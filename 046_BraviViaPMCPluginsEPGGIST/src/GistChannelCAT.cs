/*
 * Complex attribute whose child object is read back as a GistChannel. The GistChannel persistence
 * manager is fetched once into a static field and assigned to every instance.
 */
using BraviVia.OOF;

namespace BraviVia.PMC.Plugins.EPG.GIST
{
	public class GistChannelCAT : BaseComplexAttribute
	{
		private static IPersistenceManager _pm = null;

		public GistChannelCAT()
		{
			if (_pm == null)
				_pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(GistChannel));
			this.PersistenceManager = _pm;
		}

		public GistChannel GetGistChannel()
		{
			return ChildObject as GistChannel;
		}
	}
}
