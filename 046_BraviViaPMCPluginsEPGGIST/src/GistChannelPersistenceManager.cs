using System;
using BraviVia.QUASL;
using BraviVia.OOF;

namespace BraviVia.PMC.Plugins.EPG.GIST
{
    /// <summary>
    /// GistChannelPersistenceManager is responsible for persisting
    /// GistChannel objects in files. Files used for storage are determined
    /// by the FileWrapper. 
    /// </summary>
    public class GistChannelPersistenceManager : BasePersistenceManager
    {
        #region private members
        private DbConnection _connection;
        #endregion
        #region public

        /// <summary>
        /// Initializes a new instance of the GistChannelPersistenceManager
        /// class.
        /// </summary>
        public GistChannelPersistenceManager() : base(typeof(GistChannel)) 
        {
            // GistChannel objects are stored as files under the data path, keyed by
            // GistChannelObjectID.
            AddWrapper(new BaseWrapperFileWithCaching( typeof( GistChannel ), typeof( GistChannelObjectID ), Base.Environment.DataPath ));
        }

        /// <summary>
        /// Prepare the different storages for query.
        /// </summary>
        public override void PrepareStorage()
        {
            // When no connection is found, the wrappers are left as they are and base preparation
            // still runs.
            if( Connection != null)
            {
                // add this connection to any wrapper that needs a DbConnection
                foreach( IWrapper wrapper in Wrappers )
                {
                    BaseWrapperADO adoWrapper = wrapper as BaseWrapperADO;
                
                    if( adoWrapper != null )
                    {
                        adoWrapper.Connection = Connection;
                    }
                }
            }
            base.PrepareStorage();
        }
        #endregion
        #region protected

        /// <summary>
        /// Reference to the current Database connection.
        /// </summary>
        protected DbConnection Connection
        {
            get
            {
                if(_connection == null)
                {
                    try
                    {
                        // Looking up the manager makes sure one exists for DbConnection, so the
                        // query below can run; the variable is not used afterwards.
                        IPersistenceManager pm = BraviVia.OOF.BasePersistenceManager.GetPersistenceManagerForObject( typeof( DbConnection ) );
                        if ( pm == null )
                        {
                            pm = new BraviVia.OOF.DbConnectionPersistenceManager();
                        }
                        IQuery query = new Query( typeof( DbConnection ) );
                        // The connection is picked by the fixed name "PMC"; the first match is
                        // used.
                        query.And( new QueryExpressionEqual( "Name", "PMC" ) );
                        IQueryResult result = query.Execute();
                        if( result != null && result.Count > 0 )
                        {
                            _connection = result.Items[0] as DbConnection;
                        }
                    }
                    catch {}
                    // While no connection is found, every access repeats the lookup and logs the
                    // error again.
                    if( _connection == null )
                    {
                        PTrace.DERR( PTraceConfig.DefaultTraceModule, "PvrChannelDescriptor: No database connection" );
                    }
                }
                return _connection;
            }
        }
        #endregion
    }
}
