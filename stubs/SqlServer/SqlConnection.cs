// Stands in for SQL Server and its ADO.NET connection class System.Data.SqlClient.SqlConnection,
// the class that OOF's DbConnection loads by name (settings ConnectionClassAssembly "SqlServer",
// ConnectionClass "SqlServer.SqlConnection"). Each database of an instance is a SQLite file, and
// the statements are handed on to SQLite through Mono.Data.Sqlite, changed only where the dialect
// needs it.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServer
{
	/// <summary>
	/// "server=host\instance;database=name;..." opens the file
	/// ~/.local/share/SqlServer/instance/name.db (created if missing); host, credentials and the
	/// other options have no meaning here.
	/// </summary>
	public class SqlConnection : IDbConnection
	{
		internal SqliteConnection _connection = new SqliteConnection();
		private string _connectionString = "";

		public string ConnectionString
		{
			get { return _connectionString; }
			set { _connectionString = value; }
		}

		private string Setting(string name, string missing)
		{
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder.ConnectionString = _connectionString;
			return builder.ContainsKey(name) ? builder[name].ToString() : missing;
		}

		public string Database
		{
			get { return Setting("database", "master"); }
		}

		public void Open()
		{
			string server = Setting("server", "");
			int slash = server.IndexOf('\\');
			string folder = Path.Combine(Path.Combine(Environment.GetFolderPath(
				Environment.SpecialFolder.LocalApplicationData), "SqlServer"),
				slash < 0 ? "MSSQLSERVER" : server.Substring(slash + 1));
			Directory.CreateDirectory(folder);
			_connection.ConnectionString = "Data Source=" + Path.Combine(folder, Database + ".db");
			_connection.Open();
		}

		public int ConnectionTimeout { get { return _connection.ConnectionTimeout; } }
		public ConnectionState State { get { return _connection.State; } }
		public IDbTransaction BeginTransaction() { return _connection.BeginTransaction(); }
		public IDbTransaction BeginTransaction(IsolationLevel il) { return _connection.BeginTransaction(il); }
		public void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
		public void Close() { _connection.Close(); }
		public IDbCommand CreateCommand() { return new SqlCommand(this); }
		public void Dispose() { _connection.Dispose(); }
	}

	/// <summary>
	/// A command whose text is turned into SQLite's dialect: "SELECT TOP n ..." becomes
	/// "SELECT ... LIMIT n", and datetime literals 'MM/dd/yyyy HH:mm', which SQL Server converts
	/// itself, are written 'yyyy-MM-dd HH:mm', the form SQLite reads as a date and orders rightly.
	/// </summary>
	public class SqlCommand : IDbCommand
	{
		private static Regex _top = new Regex(@"^\s*SELECT\s+TOP\s+(\d+)\s+(.*?)\s*;?\s*$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static Regex _date = new Regex(@"'(\d\d)/(\d\d)/(\d{4}) (\d\d:\d\d)'");
		private SqlConnection _owner;
		private SqliteCommand _command;
		private string _commandText;

		public SqlCommand(SqlConnection connection)
		{
			_owner = connection;
			_command = connection._connection.CreateCommand();
		}

		public string CommandText
		{
			get { return _commandText; }
			set
			{
				_commandText = value;
				string sql = _date.Replace(value ?? "", "'$3-$1-$2 $4'");
				_command.CommandText = _top.Replace(sql, "SELECT $2 LIMIT $1");
			}
		}

		public IDbConnection Connection
		{
			get { return _owner; }
			set { _owner = (SqlConnection)value; _command.Connection = _owner._connection; }
		}

		public IDbTransaction Transaction
		{
			get { return _command.Transaction; }
			set { _command.Transaction = (SqliteTransaction)value; }
		}

		public int CommandTimeout { get { return _command.CommandTimeout; } set { _command.CommandTimeout = value; } }
		public CommandType CommandType { get { return _command.CommandType; } set { _command.CommandType = value; } }
		public UpdateRowSource UpdatedRowSource { get { return _command.UpdatedRowSource; } set { _command.UpdatedRowSource = value; } }
		public IDataParameterCollection Parameters { get { return _command.Parameters; } }
		public IDbDataParameter CreateParameter() { return _command.CreateParameter(); }
		public void Prepare() { _command.Prepare(); }
		public void Cancel() { _command.Cancel(); }
		public int ExecuteNonQuery() { return _command.ExecuteNonQuery(); }
		public IDataReader ExecuteReader() { return _command.ExecuteReader(); }
		public IDataReader ExecuteReader(CommandBehavior behavior) { return _command.ExecuteReader(behavior); }
		public object ExecuteScalar() { return _command.ExecuteScalar(); }
		public void Dispose() { _command.Dispose(); }
	}
}
