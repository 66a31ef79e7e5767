/*
 * Persistence manager for PvrChannelDescriptor objects that sends each of four descriptor subtypes
 * to its own caching file wrapper. Before storage is prepared, each wrapper that is a
 * BaseWrapperADO is handed the database connection. That connection is looked up lazily as the
 * DbConnection object named PMC.
 */
using BraviVia.OOF;
using BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.PVR
{
  /// <summary>
  /// Queries for persitent PvrChannelDescriptor objects.
  /// </summary>
  public class PvrChannelDescriptorPersistenceManager : BasePersistenceManager
  {
    private DbConnection _connection;

    /// <summary>Initializes a new instance of the PvrChannelDescriptorPersistenceManager class.</summary>
    public PvrChannelDescriptorPersistenceManager() : base(typeof(PvrChannelDescriptor))
    {
      ObjectStore.Enable = false;
                     
      // Each wrapper pairs a descriptor type with the id type used to store it, for example
      // DVBTPvrChannelDescriptor with DVBTPvrChannelDescriptorObjectID.
      AddWrapper(new PvrChannelDescriptorWrapper(typeof(AnalogTVPvrChannelDescriptor), typeof(AnalogTVPvrChannelDescriptorObjectID)));
      AddWrapper(new PvrChannelDescriptorWrapper(typeof(DVBTPvrChannelDescriptor), typeof(DVBTPvrChannelDescriptorObjectID)));
      AddWrapper(new PvrChannelDescriptorWrapper(typeof(DVBSPvrChannelDescriptor), typeof(DVBSPvrChannelDescriptorObjectID)));
      AddWrapper(new PvrChannelDescriptorWrapper(typeof(FMRadioPvrChannelDescriptor), typeof(FMRadioPvrChannelDescriptorObjectID)));

      // The ID types are registered with the ID manager at construction, so the stored ids can be
      // read back before any id of a type was made in this process.
      ObjectIDManager.Instance.AddType(typeof(AnalogTVPvrChannelDescriptorObjectID));
      ObjectIDManager.Instance.AddType(typeof(DVBTPvrChannelDescriptorObjectID));
      ObjectIDManager.Instance.AddType(typeof(DVBSPvrChannelDescriptorObjectID));
      ObjectIDManager.Instance.AddType(typeof(FMRadioPvrChannelDescriptorObjectID));
    }

    public override void PrepareStorage()
    {
      // Reading Connection here may run the lookup. When the lookup finds nothing, no wrapper is
      // assigned a connection.
      if (Connection != null)
      {
        foreach (IWrapper itt in Wrappers)
        {
          BaseWrapperADO tt = itt as BaseWrapperADO;
          if (tt != null)
          {
            tt.Connection = Connection;
          }
        }
      }

      // The base preparation runs last, after any connection has been handed out.
      base.PrepareStorage();
    }

    protected DbConnection Connection
    {
      get
      {
        // The lookup is retried on every read while no connection has been found; once found, the
        // connection is cached in this manager.
        if (_connection == null)
        {
          try
          {
            IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(DbConnection));
            if (pm == null)
            {
              // When no manager for DbConnection is found, one is constructed before the query
              // runs.
              pm = new DbConnectionPersistenceManager();
            }

            IQuery q = new Query(typeof(DbConnection));
            q.And(new QueryExpressionEqual("Name", "PMC"));
            IQueryResult result = q.Execute();
            if (result != null && result.Count > 0)
            {
              // Only the first match is used when several connections share the name.
              _connection = result.Items[0] as DbConnection;
            }
          }
          catch
	          {}

          // Exceptions from the lookup are swallowed, so a failure shows only as this trace
          // message and a null result.
          if (_connection == null)
          {
            PTrace.DERR(PTraceConfig.DefaultTraceModule,
              "PvrChannelDescriptor: No database connection");
          }
        }
        return _connection;
      }
    }
  }
}
