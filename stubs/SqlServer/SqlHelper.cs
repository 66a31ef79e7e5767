// Stands in for Microsoft.ApplicationBlocks.Data's SqlHelper, which no package registry here serves:
// the members that the code calls, on this assembly's SQLite stand-in for SQL Server. SQLite has no
// stored procedures, so they are kept as SQL Server keeps them, in the database: the text
// "CREATE PROCEDURE name [@parameters...] AS body" stores the body in the table sys_procedures, and
// a call with CommandType.StoredProcedure runs the stored body with the given parameters. SQLite
// cannot assign to a parameter, so an output parameter gets the value of the column of its name
// (without "@") in the first row that the body selects.
using System;
using System.Data;
using System.Text.RegularExpressions;
using SqlParameter = System.Data.SqlClient.SqlParameter;

namespace Microsoft.ApplicationBlocks.Data
{
	public sealed class SqlHelper
	{
		private static Regex _create = new Regex(@"^\s*CREATE\s+PROC(?:EDURE)?\s+\[?(\w+)\]?.*?\sAS\s+(.*)$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);

		private SqlHelper()
		{
		}

		public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			using (IDbConnection connection = Open(connectionString))
			using (IDataReader reader = Prepare(connection, commandType, commandText, commandParameters).ExecuteReader())
			{
				if (reader.FieldCount > 0 && reader.Read())
				{
					foreach (SqlParameter parameter in commandParameters)
					{
						for (int i = 0; i < reader.FieldCount && parameter.Direction != ParameterDirection.Input; i++)
						{
							if (string.Compare(reader.GetName(i), parameter.ParameterName.TrimStart('@'), true) == 0)
							{
								parameter.Value = reader.GetValue(i);
							}
						}
					}
				}
				while (reader.NextResult())
				{
				}
				return reader.RecordsAffected;
			}
		}

		/// <summary>
		/// One table per result set, in order.
		/// </summary>
		public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			DataSet dataSet = new DataSet();
			using (IDbConnection connection = Open(connectionString))
			using (IDataReader reader = Prepare(connection, commandType, commandText, commandParameters).ExecuteReader())
			{
				while (!reader.IsClosed && reader.FieldCount > 0)
				{
					DataTable table = new DataTable();
					table.Load(reader);
					dataSet.Tables.Add(table);
				}
			}
			return dataSet;
		}

		private static IDbConnection Open(string connectionString)
		{
			global::SqlServer.SqlConnection connection = new global::SqlServer.SqlConnection();
			connection.ConnectionString = connectionString;
			connection.Open();
			return connection;
		}

		private static IDbCommand Prepare(IDbConnection connection, CommandType commandType, string commandText, SqlParameter[] commandParameters)
		{
			IDbCommand command = connection.CreateCommand();
			Match create = _create.Match(commandText);
			if (commandType == CommandType.StoredProcedure)
			{
				command.CommandText = "SELECT definition FROM sys_procedures WHERE name = @name";
				AddParameter(command, "@name", commandText);
				object body = command.ExecuteScalar();
				if (body == null)
				{
					throw new DataException("Could not find stored procedure '" + commandText + "'.");
				}
				command = connection.CreateCommand();
				command.CommandText = (string)body;
			}
			else if (create.Success)
			{
				command.CommandText = "CREATE TABLE IF NOT EXISTS sys_procedures (name TEXT PRIMARY KEY, definition TEXT); "
					+ "INSERT INTO sys_procedures (name, definition) VALUES (@name, @definition)";
				AddParameter(command, "@name", create.Groups[1].Value);
				AddParameter(command, "@definition", create.Groups[2].Value);
				return command;
			}
			else
			{
				command.CommandText = commandText;
			}
			foreach (SqlParameter parameter in commandParameters)
			{
				AddParameter(command, parameter.ParameterName, parameter.Value);
			}
			return command;
		}

		private static void AddParameter(IDbCommand command, string name, object value)
		{
			IDbDataParameter parameter = command.CreateParameter();
			parameter.ParameterName = name;
			parameter.Value = value == null ? DBNull.Value : value;
			command.Parameters.Add(parameter);
		}
	}
}
