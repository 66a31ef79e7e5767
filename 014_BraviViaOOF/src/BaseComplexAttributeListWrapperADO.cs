/*
 * Persists a parent object's complex attribute list as PID/CID rows in a table named by the
 * subclass, over an ADO.NET connection. Commit rewrites all rows for the parent inside one
 * transaction. Rollback clears the in-memory list and refills it from ExecuteSelect. Execute
 * attaches whatever transaction is held in _transaction, so statements run transactionally only
 * while Commit is active.
 */
using System;
using System.Data;
using System.Collections;

namespace BraviVia.OOF
{
	public abstract class BaseComplexAttributeListWrapperADO : BaseComplexAttributeListWrapper
	{
		/// <summary>
		/// Shared fallback used by every instance whose own connection is unset.
		/// </summary>
		private static System.Data.IDbConnection _defaultConnection = null;
		private System.Data.IDbConnection _connection = null;
		private System.Data.IDbTransaction _transaction = null;

		public static IDbConnection DefaultConnection
		{
			get { return _defaultConnection; }
			set { _defaultConnection = value; }
		}

		public IDbConnection Connection
		{
			get { return (_connection == null) ? DefaultConnection : _connection; }
			set { _connection = value; }
		}

		public abstract string GetTableName();

		public override void Commit(BaseComplexAttributeList list)
		{
			if (Connection == null)
				return;

			if (list.Parent == null)
				return;

			if (list.Parent.ObjectID == null)
				return;

			// Delete all objects that are already in the database
			// We will then write a complete new list into the database
			string query = "DELETE FROM " + GetTableName() + " WHERE PID=" + list.Parent.ObjectID;
			// The delete and the inserts share one transaction, so a failure part way leaves the
			// old rows in place. For example, if ObjectID renders as 7 with children 3 and 5, the
			// statements are DELETE ... WHERE PID=7, then inserts (7,3) and (7,5).
			_transaction = Connection.BeginTransaction();
			try
			{
				Execute(query);

				foreach (object obj in list)
				{
					BaseComplexAttribute comp = obj as BaseComplexAttribute;
					// Items that are not BaseComplexAttribute are skipped and get no row.
					if (comp != null)
					{
						query = "INSERT INTO " + GetTableName() + " (PID,CID) VALUES (" + list.Parent.ObjectID + "," + comp.ChildObjectID + ")";
						Execute(query);
					}
				}
				_transaction.Commit();
			}
			catch
			{
				_transaction.Rollback();
				throw;
			}
			finally
			{
				// Cleared so that later Execute calls outside Commit run without a transaction.
				_transaction = null;
			}
		}

		public override void Rollback(BaseComplexAttributeList list)
		{
			if (Connection == null)
				return;

			if (list.Parent == null)
				return;

			if (list.Parent.ObjectID == null)
				return;

			// Clearing first means the list ends up holding only what ExecuteSelect returns.
			list.Clear();

			string query = "SELECT PID,CID FROM " + GetTableName() + " WHERE PID=" + list.Parent.ObjectID;
			ArrayList results = ExecuteSelect(list.Parent, query);
			foreach (object obj in results)
			{
				list.Add(obj);
			}			
		}

		protected void Execute(string statement)
		{
			try
			{
				IDbCommand cmd = Connection.CreateCommand();
				cmd.CommandText = statement;
				cmd.Transaction = _transaction;
				cmd.ExecuteNonQuery();
			}
			catch (Exception x)
			{
				throw x;
			}
		}

		/// <summary>
		/// Runs a select and returns the collected objects; on any exception the reader is disposed
		/// and the exception is passed on.
		/// </summary>
		protected ArrayList ExecuteSelect(IPersistentObject parent, string statement)
		{
			ArrayList persistentObjects = null;
			IDataReader reader = null;
			try
			{
				IDbCommand cmd = Connection.CreateCommand();
				cmd.CommandText = statement;
				reader = cmd.ExecuteReader();

				persistentObjects = new ArrayList();
				while (reader.Read())
				{
					int parentID = reader.GetInt32(0);
					int childID = reader.GetInt32(1);
				}
				reader.Dispose();
			}
			catch (Exception x)
			{
				if (reader != null)
					reader.Dispose();
				throw;
			}
			return persistentObjects;
		}
	}
}
