/*
 * Stores the settings of a named database connection as a persistent object and turns them into an
 * open ADO.NET connection on demand. CreateConnection loads a stored connection by name through
 * the persistence manager registered for this type. The string properties with the registry
 * persistence attribute hold the provider class, its assembly, host, server instance, database and
 * extra options, and each raises a property change through the base class when its value really
 * changes. The Connection property finds the provider type by reflection, creates an instance,
 * builds the connection string, opens it and caches it, and creates the database through master
 * when the first open fails. ExecuteQuery and ExecuteCommand run statements on that cached
 * connection and can first wait for the previously returned reader to close.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.ComponentModel;
using BraviVia.QUASL;

#region BraviVia.OOF
namespace BraviVia.OOF
{
    #region DbConnection
    /// <summary>
    /// Represents a connection to a relational database.
    /// </summary>
    public class DbConnection : AbstractPersistentObject
    {
        /// <summary>
        /// Creates a new database connection and initializes it from
        /// the registry.
        /// </summary>
        /// <param name="name">
        /// The name of the connection to create.
        /// </param>
        /// <returns>
        /// The created DbConnection or null if creation failed.
        /// </returns>
        public static DbConnection CreateConnection(string name)
        {
            PTrace.D2(PTraceConfig.DefaultTraceModule, "Create Connection"+name);
            // The manager is looked up by type rather than by instance, so this works before any
            // DbConnection exists; when no manager is registered for the type the method returns
            // null.
            IPersistenceManager manager = BasePersistenceManager.
                GetPersistenceManagerForObject(
                typeof(DbConnection));
            if (manager == null) return(null);
            // create connection with name
            DbConnectionObjectID id = new DbConnectionObjectID();
            // The connection name becomes the string id, and SelectWithObjectID loads the stored
            // connection with that id; the as cast yields null when the result is missing or is
            // not a DbConnection.
            id.IDFromString(name);
            // get dynamic connection from persistence manager
            return(manager.SelectWithObjectID(id) as DbConnection);
        }
        /// <summary>
        /// These defaults are the local machine name as host, a named server instance and the
        /// SqlClient provider from System.Data; values loaded from the store replace them through
        /// the property setters.
        /// </summary>
        public DbConnection()
        {
            _hostName = System.Environment.MachineName;
            _serverName = "BRAVIVIA";
            _connectionClassAssemblyName = "System.Data";
            _connectionClassName = "System.Data.SqlClient.SqlConnection";
            _connectOptions = "Integrated Security=SSPI;password=<password>";
        }

        #region
        [Browsable(false)]
        #endregion
        public string Name
        {
            set 
            {
                // The name is the object id, so it can be set only once: while ObjectID is null a
                // new DbConnectionObjectID is built from the value, and every later assignment is
                // ignored without an error.
                if(ObjectID == null)
                {
                    ObjectID = new DbConnectionObjectID();
                    ((DbConnectionObjectID)ObjectID).IDFromString(value);
                    FirePropertyChange(
                        "Name",
                        null,
                        value);
                }
            }
            get 
            { 
                // Returns null until a name or an id has been assigned.
                if(ObjectID != null) return( ObjectID.IDToString() ); 
                return(null);
            }
        }

        #region
        [PersistentAttributeWinReg]
        #endregion
        public string ConnectionClass
        {
            set 
            { 
                // String != compares contents, so assigning an equal string raises no event and
                // leaves the object state alone; a real change goes through FirePropertyChange,
                // which also moves the state via State.Change.
                if (value != _connectionClassName)
                {
                    string oldValue = _connectionClassName;
                    _connectionClassName = value; 
                    FirePropertyChange(
                        "ConnectionClass",
                        oldValue,
                        value);
                }
            }
            get 
            { 
                return(_connectionClassName); 
            }
        }

        #region
        [PersistentAttributeWinReg]
        #endregion
        public string ConnectionClassAssembly
        {
            set 
            { 
                if (value != _connectionClassAssemblyName)
                {
                    string oldValue = _connectionClassAssemblyName;
                    _connectionClassAssemblyName = value; 
                    FirePropertyChange(
                        "ConnectionClassAssembly",
                        oldValue,
                        value);
                }
            }
            get 
            { 
                return(_connectionClassAssemblyName); 
            }
        }

        #region
        [PersistentAttributeWinReg]
        #endregion
        public string Database
        {
            set 
            { 
                if (value != _databaseName)
                {
                    string oldValue = _databaseName;
                    _databaseName = value; 
                    FirePropertyChange(
                        "Database",
                        oldValue,
                        value);
                }
            }
            get 
            { 
                return(_databaseName); 
            }
        }

        #region
        [PersistentAttributeWinReg]
        #endregion
        public string Server
        {
            set 
            { 
                if (value != _serverName)
                {
                    string oldValue = _serverName;
                    _serverName = value; 
                    FirePropertyChange(
                        "Server",
                        oldValue,
                        value);
                }
            }
            get 
            { 
                return(_serverName); 
            }
        }

        #region
        [PersistentAttributeWinReg]
        #endregion
        public string Hostname
        {
            set 
            { 
                if (value != _hostName)
                {
                    string oldValue = _hostName;
                    _hostName = value; 
                    FirePropertyChange(
                        "Hostname",
                        oldValue,
                        value);
                }
            }
            get 
            { 
                return(_hostName); 
            }
        }

        #region
        [PersistentAttributeWinReg]
        #endregion
        public string ConnectOptions
        {
            set 
            { 
                // The connection string is built only when the cached connection is created, so
                // changing this or any other setting does not affect a connection that is already
                // cached.
                if (value != _connectOptions)
                {
                    string oldValue = _connectOptions;
                    _connectOptions= value; 
                    FirePropertyChange(
                        "ConnectOptions",
                        oldValue,
                        value);
                }
            }
            get 
            { 
                return(_connectOptions); 
            }
        }

        /// <summary>
        /// Resolves the provider type by searching, in order, the assembly named in
        /// ConnectionClassAssembly, the entry assembly, and then each assembly the entry assembly
        /// references; the first match wins and null means no assembly had the type.
        /// </summary>
        private Type ConnectionClassType
        {
            get
            {
                Type connectionType = null;
                if (ConnectionClassAssembly != null)
                {
                    // try specific assembly
                    try
                    {
                        // LoadWithPartialName resolves the assembly by its simple name; GetType
                        // with throwOnError and ignoreCase both false returns null for a missing
                        // or differently cased name, and any load failure is swallowed so the
                        // search moves on.
                        Assembly assembly = Assembly.LoadWithPartialName(ConnectionClassAssembly);
                        connectionType = assembly.GetType(ConnectionClass, false, false);
                        if (connectionType != null) return(connectionType);
                    }
                    catch
                    {
                    }
                }

                // try entry assembly
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                connectionType = entryAssembly.GetType(ConnectionClass, false, false);
                if (connectionType != null) return(connectionType);

                // do referenced assemblies
                AssemblyName[] assemblyNames = entryAssembly.GetReferencedAssemblies();
                // Each referenced assembly is tried in turn and a failure to load one only skips
                // it.
                foreach(AssemblyName an in assemblyNames)
                {
                    try
                    {
                        Assembly assembly = Assembly.LoadWithPartialName(an.Name);
                        connectionType = assembly.GetType(ConnectionClass, false, false);
                        if (connectionType != null) return(connectionType);
                    }
                    catch
                    {
                    }
                }
                return(null);
            }
        }
        /// <summary>
        /// Gets an opened database connection.
        /// </summary>
        public IDbConnection Connection
        {
            get
            {
                // The first access, or the first after the cache was cleared, creates and opens a
                // new connection.
                if (_connection == null)
                {
                    // create database connection from connection class
                    PTrace.D2(PTraceConfig.DefaultTraceModule , "Open Connection " +Name + " (" +Database + ")");
                    try
                    {
                        // Any exception while creating the provider instance is swallowed; a null
                        // result is traced and returned as null.
                        _connection = CreateDatabaseConnection();
                    }
                    catch
                    {
                    }
                    if (_connection == null)
                    {
                        // could not load
                        PTrace.DERR(
                            PTraceConfig.DefaultTraceModule ,
                            "no connection class " + ConnectionClassType);
                        return(null);
                    }

                    // build connection string
                    _connection.ConnectionString = "server=" + Hostname + "\\" +
                        Server + ";database=" + Database + ";" +
                        ConnectOptions;
					
                    // The connection string is "server=Hostname\Server;database=Database;"
                    // followed by ConnectOptions, e.g. "server=HOST1\BRAVIVIA;database=Media;"
                    // plus the options. The trace leaves out ConnectOptions.
                    PTrace.D2(PTraceConfig.DefaultTraceModule , "server=" + Hostname + "\\" +
                        Server + ";database=" + Database);
                    // repeat until connection is created
                    int maxTries = 1;
                    // Worked case: the first Open fails, CreateDatabase succeeds and maxTries
                    // rises to 10, so with one second sleeps up to nine more opens follow, about
                    // ten seconds in all, before the loop ends; when database creation fails the
                    // getter returns null right after the first try.
                    int tries = 0;
                    do
                    {
                        tries++;
                        try
                        {
                            PTrace.D2(PTraceConfig.DefaultTraceModule,"Try to connect");
                            _connection.Open();

                            // Returning here leaves the opened connection cached for every later
                            // access.
                            return(_connection);
                        }
                        catch(Exception ex)
                        {
                            PTrace.DERR(PTraceConfig.DefaultTraceModule , ex);

                            // check if this is the first try
                            if (tries == 1)
                            {
                                // try creating database
                                PTrace.D2(PTraceConfig.DefaultTraceModule,"Create database");
                                if(!CreateDatabase())
                                    return(null);

                                // do more tries if creation of database was successfull
                                maxTries = 10;
                            }
                            // The pause gives a newly created database time to become available
                            // before the next open.
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                    while(tries < maxTries);
                    // After the last failed try the provider object is disposed and the cache
                    // cleared, so the getter returns null and the next access starts again from
                    // creation.
                    _connection.Dispose();
                    _connection = null;
                }
                else
                {
                    // check status of connection
                    try
                    {
                        // Only Closed and Broken are repaired; a connection in any other state,
                        // such as Open or Executing, is returned unchanged.
                        switch(_connection.State)
                        {
                            case ConnectionState.Closed:

                                PTrace.DERR( 
                                    PTraceConfig.DefaultTraceModule , 
                                    "Connection is closed. Trying to reopen");
                                _connection.Open();

                                break;

                            case ConnectionState.Broken:

                                PTrace.DERR( 
                                    PTraceConfig.DefaultTraceModule , 
                                    "Connection is broken. Trying to close and reopen");
                                _connection.Close();
                                // A broken connection is closed first so that Open can be called
                                // on it again.
                                _connection.Open();
                                break;
                        }
                    }
                    catch(Exception ex)
                    {
                        PTrace.DERR(PTraceConfig.DefaultTraceModule , ex);
                        // Clearing the cache makes the next access rebuild the connection from
                        // scratch, while this access returns null.
                        _connection = null;
                    }
                }

                return(_connection);
            }
        }
        private bool CreateDatabase()
        {
            // A separate provider instance is used, so the connection string of the cached
            // connection is not touched.
            IDbConnection con = CreateDatabaseConnection();
            if (con == null)
            {
                PTrace.DERR(PTraceConfig.DefaultTraceModule , "cannot create database connection");
                return false;
            }

            // build connection string for master
            con.ConnectionString = "server=" + Hostname + "\\" +
                Server + ";database=master;" +
                ConnectOptions;
            // create a database
            try
            {
                // The connection goes to the master database with the same host, server and
                // options, since the target database may not exist yet.
                con.Open();

                IDbCommand command = con.CreateCommand();
                // Closing brackets in the name are doubled so it stays one bracketed identifier;
                // for example a database named a]b gives CREATE DATABASE [a]]b];.
                command.CommandText = "CREATE DATABASE [" + Database.Replace("]", "]]") + "];";
				command.ExecuteNonQuery();

                con.Dispose();
                con = null;

                return true;
            }
            catch(Exception ex)
            {
                // Every failure, including a database that already exists, is traced and reported
                // as false, which makes the Connection getter give up and return null.
                PTrace.DERR(PTraceConfig.DefaultTraceModule , "create failed: " + ex);
                return false;
            }
        }

        private IDbConnection CreateDatabaseConnection()
        {
            try
            {
                // The reflection search in ConnectionClassType runs again on every call; its
                // result is not cached.
                Type connectionType = ConnectionClassType;
                if (connectionType == null) return(null);

                // Activator.CreateInstance needs a public parameterless constructor, and the as
                // cast yields null for a type that does not implement IDbConnection; exceptions
                // are swallowed so failure always shows as null.
                return(Activator.CreateInstance(connectionType) as IDbConnection);
            }
            catch
            {
            }
            return(null);
        }
        #region
        /// <summary>
        /// Executes a query and returns a DataReader.
        /// </summary>
        /// <param name="statement">
        /// Query to execute.
        /// </param>
        /// <returns>
        /// A DataReader or null if an error occured.
        /// </returns>
        #endregion
        public IDataReader ExecuteQuery(string statement)
        {
            // By default the call waits for the previous reader and swallows errors, returning
            // null on failure.
            return(ExecuteQuery(statement , true , false));
        }
        #region
        /// <summary>
        /// Executes a query and returns a DataReader.
        /// </summary>
        /// <param name="statement">
        /// Query to execute.
        /// </param>
        /// <param name="WaitForClose">
        /// If set to true the method waits till 
        /// the reader of a primaery query is closed.
        /// </param>
        /// <returns>
        /// A DataReader or null if an error occured.
        /// </returns>
        #endregion
        public IDataReader ExecuteQuery(string statement , bool WaitForClose)
        {
            return(ExecuteQuery(statement , WaitForClose , false));
        }
        #region
        /// <summary>
        /// Executes a query and returns a DataReader.
        /// </summary>
        /// <param name="statement">
        /// Query to execute.
        /// </param>
        /// <param name="waitForClose">
        /// If set to true the method waits till 
        /// the reader of a primaery query is closed.
        /// </param>
        /// <returns>
        /// A DataReader or null if an error occured.
        /// </returns>
        #endregion
        public IDataReader ExecuteQuery(
            string statement , 
            bool waitForClose , 
            bool throwException)
        {
            // When asked to wait, the method polls every 10 ms until the reader from the last
            // ExecuteQuery is closed, so a new statement does not run while that reader still uses
            // the cached connection.
            if (waitForClose && _previousReader != null)
            {
                while(!_previousReader.IsClosed)
                {
                    System.Threading.Thread.Sleep(10);
                }
                // The reference is dropped once that reader is closed, so the next call does not
                // check it again.
                _previousReader = null;
            }

            try
            {
                // Connection can return null; the exception that follows lands in the catch below
                // like any other failure.
                IDbCommand command = Connection.
                    CreateCommand();
                command.CommandText = statement;
                // The reader is kept so a later call with waitForClose can wait for it, which
                // means the caller must close it or such a call keeps polling.
                _previousReader = command.ExecuteReader();
                return(_previousReader);
            }
            catch(Exception ex)
            {
                // Exceptions are swallowed and null returned unless throwException is true, in
                // which case they reach the caller.
                if (throwException)
                    throw(ex);
            }
            return(null);
        }

        #region
        /// <summary>
        /// Executes a command.
        /// </summary>
        /// <param name="statement">
        /// Command to execute.
        /// </param>
        #endregion
        public void ExecuteCommand(string statement)
        {
            // Same defaults as ExecuteQuery: wait for the previous reader and swallow errors.
            ExecuteCommand(statement , true , false);
        }
        #region
        /// <summary>
        /// Executes a command.
        /// </summary>
        /// <param name="statement">
        /// Command to execute.
        /// </param>
        /// <param name="waitForClose">
        /// If set to true the method waits till 
        /// the reader of a primaery query is closed.
        /// </param>
        #endregion
        public void ExecuteCommand(string statement , bool waitForClose)
        {
            ExecuteCommand(statement , waitForClose , false);
        }
        #region
        /// <summary>
        /// Executes a command.
        /// </summary>
        /// <param name="statement">
        /// Command to execute.
        /// </param>
        /// <param name="waitForClose">
        /// If set to true the method waits till 
        /// the reader of a primaery query is closed.
        /// </param>
        #endregion
        public void ExecuteCommand(
            string statement , 
            bool waitForClose , 
            bool throwException)
        {
            // The same wait as in ExecuteQuery; a command does not set _previousReader, so it
            // never makes a later call wait.
            if (waitForClose && _previousReader != null)
            {
                while(!_previousReader.IsClosed)
                {
                    System.Threading.Thread.Sleep(10);
                }
                _previousReader = null;
            }

            try
            {
                IDbCommand command = Connection.
                    CreateCommand();
                command.CommandText = statement;
                // The affected row count from ExecuteNonQuery is discarded.
                command.ExecuteNonQuery();
            }
            catch(Exception ex)
            {
                // Errors are swallowed unless throwException is true; DbConnectionHelper passes
                // true for its schema statements so their failures reach its callers.
                if (throwException)
                    throw(ex);
            }
        }

        /// <summary>
        /// Cached connection created by the Connection getter and cleared when opening or repairing
        /// it fails.
        /// </summary>
        private IDbConnection _connection;
        private string                 _connectionClassName;
        private string                 _connectionClassAssemblyName;
        private string                 _databaseName;
        private string                 _serverName;
        private string                 _hostName;
        private string                 _connectOptions;
        /// <summary>
        /// Reader returned by the last ExecuteQuery, which later calls may wait on before running.
        /// </summary>
        private IDataReader            _previousReader;

    }
    #endregion

}
#endregion
