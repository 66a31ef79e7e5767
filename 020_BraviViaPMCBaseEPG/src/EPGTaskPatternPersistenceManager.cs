/*
 * Sets up persistence for EPGTaskPattern with a caching file wrapper under the data path. Before
 * storage is prepared, any ADO wrappers get the database connection named PMC, which is looked up
 * through a DbConnection query and cached.
 */
using System;

using BraviVia.OOF;

namespace BraviVia.PMC.Base.EPG
{
  public class EPGTaskPatternPersistenceManager : BasePersistenceManager
  {
    public EPGTaskPatternPersistenceManager() : base( typeof(EPGTaskPattern) )
    {
      ObjectStore.Enable = true;

      BaseWrapperFile wr = new BaseWrapperFileWithCaching( typeof(EPGTaskPattern), typeof(EPGTaskPatternObjectID), Environment.DataPath );
      wr.SkipEmptyTagWritting = true;
      this.AddWrapper( wr );
    }

    // Database Connection
    DbConnection _connection;

    /// <summary>
    /// Without a PMC connection the wrappers are left unchanged, and the base preparation still
    /// runs.
    /// </summary>
    public override void PrepareStorage()
    {
      if( this.Connection != null )
      {
        foreach( IWrapper wr in this.Wrappers )
        {
          BaseWrapperADO adoWriter = wr as BaseWrapperADO;

          if( adoWriter != null )
          {
            adoWriter.Connection = this.Connection;
          }
        }
      }

      base.PrepareStorage();
    }

    protected DbConnection Connection
    {
      get
      {
        if (_connection == null)
        {
          IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject (typeof(DbConnection));
          if (pm == null)
          {
            pm = new DbConnectionPersistenceManager();
          }

          IQuery query = new Query (typeof(DbConnection));
          query.And (new QueryExpressionEqual ("Name", "PMC"));

          IQueryResult queryResult = query.Execute();
          // Only the first match is used; with none, the field stays null and the lookup runs
          // again on the next access.
          if (queryResult != null && queryResult.Count > 0)
          {
            this._connection = queryResult.Items[0] as DbConnection;
          }
        }

        return this._connection;
      }
    }
  }
}
