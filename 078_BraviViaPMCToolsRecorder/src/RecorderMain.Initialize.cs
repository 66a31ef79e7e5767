using System.Collections;
using BraviVia.OOF;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Tools.Recorder
{
	public partial class RecorderMain
	{
		/// <summary>
		/// Makes the components of the plug-ins located (persistence managers, recorders, the
		/// startup process) and hands their object ID types and wrappers to the persistence layer
		/// that keeps the media items: channels, tasks and recordings.
		/// </summary>
		protected void InitializeMediaItems()
		{
			_pluginmanager.InitializeComponents();
			foreach (IObjectID id in _pluginmanager.FindComponents(typeof(IObjectID)))
			{
				ObjectIDManager.Instance.AddType(id.GetType());
			}
			ArrayList wrappers = _pluginmanager.FindComponents(typeof(IWrapper));
			if (wrappers.Count > 0)
			{
				BasePersistenceManager.AddWrappers(wrappers);
			}
		}

		/// <summary>
		/// Connects the persistence managers to the database of the DbConnection settings named
		/// "PMC" (none: each manager keeps its own storage) and prepares their storage.
		/// </summary>
		protected void InitializeDBConnection()
		{
			if (BasePersistenceManager.GetPersistenceManagerForObject(typeof(DbConnection)) == null)
			{
				new DbConnectionPersistenceManager();
			}
			DbConnection connection = DbConnection.CreateConnection("PMC");
			if (connection != null)
			{
				ConnectAll(connection);
			}
			BasePersistenceManager.InitializeAll();
		}
	}
}
