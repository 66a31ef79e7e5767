// Stands in for Jet OLE DB (System.Data.OleDb's OleDbConnection with the provider
// Microsoft.Jet.OLEDB.4.0), through which 051's EPGDecoder reads the guide decoder's database:
// Mono's System.Data.OleDb is not implemented. Compiled into 051's project, whose own type wins
// over System.Data's. The database is the SQLite file the decoder stand-in (stubs/TaldeVel,
// EpgDecoder.cs) writes, and the given SQL is handed on to it through Mono.Data.Sqlite as it is.
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	/// <summary>
	/// Opens the file the connection string's "Data Source" names, which must exist (as Jet's
	/// does); the provider's other options have no meaning here.
	/// </summary>
	internal class OleDbConnection : IDbConnection
	{
		private SqliteConnection _connection = new SqliteConnection();
		private string _connectionString;

		public OleDbConnection(string connectionString)
		{
			_connectionString = connectionString;
		}

		public string ConnectionString
		{
			get { return _connectionString; }
			set { _connectionString = value; }
		}

		public void Open()
		{
			DbConnectionStringBuilder given = new DbConnectionStringBuilder();
			given.ConnectionString = _connectionString;
			SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
			sqlite.DataSource = (string)given["Data Source"];
			sqlite.FailIfMissing = true;
			_connection.ConnectionString = sqlite.ConnectionString;
			_connection.Open();
		}

		public int ConnectionTimeout { get { return _connection.ConnectionTimeout; } }
		public string Database { get { return _connection.Database; } }
		public ConnectionState State { get { return _connection.State; } }
		public IDbTransaction BeginTransaction() { return _connection.BeginTransaction(); }
		public IDbTransaction BeginTransaction(IsolationLevel il) { return _connection.BeginTransaction(il); }
		public void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
		public void Close() { _connection.Close(); }
		public IDbCommand CreateCommand() { return _connection.CreateCommand(); }
		public void Dispose() { _connection.Dispose(); }
	}
}
