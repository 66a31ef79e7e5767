using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using BraviVia.QUASL;

namespace BraviVia.OOF
{
    /// <summary>
    /// Provides schema change functionality.
    /// </summary>
    public class DbConnectionHelper
    {
        #region
        /// <summary>
        /// Determines wether a table exists in a datasource.
        /// </summary>
        /// <param name="connection">
        /// Database connection.
        /// </param>
        /// <param name="tableName">
        /// Name of the table to check.
        /// </param>
        /// <returns>
        /// true if table exists.
        /// </returns>
        #endregion
        public static bool HasTable(DbConnection connection , string tableName)
        {
            try
            {
                IDbCommand command = connection.Connection.
                    CreateCommand();
                // A zero-row SELECT is used as a probe: if it runs, the table exists.
                command.CommandText = "SELECT TOP 0 * FROM "+tableName;
                IDataReader reader = command.ExecuteReader();
                if (reader != null)
                    reader.Dispose();
				
                return(true);
            }
            catch(SqlException ex)
            {
                // Returns false only when every reported error is number 208. Any other
                // SqlException, and any other exception, is passed on.
                foreach(SqlError err in ex.Errors)
                {
                    if (err.Number != 208)
                        throw(ex);
					
                }
                return(false);
            }
            catch(Exception ex)
            {
                throw(ex);
            }
        }
        #region
        /// <summary>
        /// Returns null if target table does not exist. Otherwise
        /// return array of table's schema.
        /// </summary>
        /// <param name="connection">
        /// Database connection.
        /// </param>
        /// <param name="tableName">
        /// Name of the table to check.
        /// </param>
        /// <returns>
        /// an array of field list.
        /// </returns>
        #endregion
        public static FieldDescriptor[] GetTableSchema(DbConnection connection , string tableName)
        {
            try
            {
                ArrayList results = new ArrayList();
                IDbCommand command = connection.Connection.CreateCommand();
                // Column names and types come from a zero-row result. Any failure, including a
                // missing table, returns null, which ValidateTable reads as "create the table".
                command.CommandText = "SELECT TOP 0 * FROM "+tableName;
                IDataReader reader = command.ExecuteReader();
                if (reader != null)
                {
                    for (int index = 0;index < reader.FieldCount; index++)
                    {
	                    FieldDescriptor field;
                        field.Name = reader.GetName(index);
                        field.SQLType = reader.GetDataTypeName(index);
                        field.Type = reader.GetFieldType(index); 
                        results.Add(field);
                    }
                    reader.Dispose();
                }
                return (FieldDescriptor[])results.ToArray(typeof(FieldDescriptor));
            }
            catch
            {
                return(null);
            }
        }
        #region
        /// <summary>
        /// Validates a table that the two attributes passed are
        /// persistet in. If the named table does not exist it will
        /// be created by the method. If it exists the table might be
        /// altered to accomodate the atribute list.
        /// <p>This methods uses CreateTable or AlterTable methods
        /// to accomplish its ste.</p>
        /// </summary>
        /// <param name="attributes">
        /// The array of attributes that must be accomodated by the table.
        /// For each field (row) the attributes named "Attibute" and
        /// "SQLType"(data type)</param>
        /// <param name="tableName">
        /// The Name of the table to be validated.
        /// </param>
        /// <param name="objectIDType">
        /// Type of the IObjectID to use.
        /// </param>
        #endregion
        public static void ValidateTable(
            DbConnection connection ,
            IPersistentAttribute[] attributes ,
            string tableName ,
            Type objectIDType)
        {
            FieldDescriptor[] fields = GetTableSchema(connection,tableName);

            //if no info returns, the target table does not exit
            if (fields == null) 
            {
                CreateTable(connection , attributes , tableName , objectIDType);
                return ;
            }

            AlterTable(connection , attributes , tableName , fields , objectIDType);
        }
        #region
        /// <summary>
        /// Creates a table in a datasource.
        /// </summary>
        /// <param name="attributes">
        /// The array of attributes that represent the dbtable fields.
        /// For each field (row) the attributes named "Attibute" and
        /// "SQLType"(data type) of the attributes are used when explicitly
        /// passed else the method will create its own sql type according to
        /// its own field type.
        /// </param>
        /// <param name="tableName">
        /// The Name of the table to be created.
        /// </param>
        /// <param name="objectIDType">
        /// Type of the IObjectID to use.
        /// </param>
        #endregion
        public static void CreateTable(
            DbConnection connection ,
            IPersistentAttribute[] attributes , 
            string tableName,
            Type objectIDType)
        {
            string sqlQuery = "";
            // Object-id columns come first, each marked UNIQUE, then the other scalar columns in
            // attribute order. Array attributes get their own table and no column here.
            sqlQuery = sqlQuery + "CREATE TABLE "+tableName+" (" ;
            bool first = true;
            PersistentAttributeADO attribute;
            foreach (IPersistentAttribute pa in attributes)
            {
                // Every attribute must be a PersistentAttributeADO, otherwise the cast throws
                // InvalidCastException.
                attribute = (PersistentAttributeADO)pa;
                if(attribute.Type == PersistentAttributeType.ObjectID)
                {
                    if (!first) sqlQuery += ",";
                    first = false;
                    sqlQuery = sqlQuery + GetField(tableName , attribute , objectIDType) + 
                        " UNIQUE";
                }
            }
            foreach (IPersistentAttribute pa in attributes)
            {
                attribute = (PersistentAttributeADO)pa;
                if (attribute.Type == PersistentAttributeType.Array)
                {
                    // A failed array table is traced and skipped; the main table is still created.
                    try
                    {
                        CreateArrayTable(connection , tableName , attribute.NameInDatabase ,
                            objectIDType);
                    }
                    catch(Exception ex)
                    {
                        PTrace.DERR(
                            PTraceConfig.DefaultTraceModule,
                            ex);
                    }
                } 
                else if(attribute.Type != PersistentAttributeType.ObjectID)
                {
                    if (!first) sqlQuery += ",";
                    first = false;
                    sqlQuery += GetField(tableName , attribute , objectIDType);
                }		
            }
            sqlQuery += ")";
            // A statement of 2048 characters or more is split: a CREATE TABLE with the first
            // column runs first. AlterTable then gets that column as its field list, so every
            // other column is added with its own ALTER TABLE.
            if (sqlQuery.Length < 2048)
                connection.ExecuteCommand(sqlQuery , true , true);
            else
            {
                // statement is too long. Retry with extracting additional fields with addtional
                // alter table commands
                sqlQuery = "CREATE TABLE "+tableName ;
                FieldDescriptor[] fields = new FieldDescriptor[0];
                foreach (IPersistentAttribute pa in attributes)
                {
                    attribute = (PersistentAttributeADO)pa;
                    if (attribute.Type != PersistentAttributeType.Array)
                    {
                        sqlQuery += " (" + GetField(tableName , attribute , objectIDType) +
                            (attribute.Type == PersistentAttributeType.ObjectID ? " UNIQUE" : "") + ")";
                        fields = new FieldDescriptor[1];
                        fields[0].Name = attribute.NameInDatabase;
                        break;
                    }
                }
                connection.ExecuteCommand(sqlQuery);
                AlterTable(connection , attributes , tableName , fields , objectIDType);
            }
        }
        #region
        /// <summary>
        /// Alters a table in a datasource to accomodate all the attributes 
        /// passed. Fields that are missing are added
        /// </summary>
        /// <param name="attributes">
        /// The array of attributes that represent the dbtable fields.
        /// For each field (row) the attributes named "Attibute" and
        /// "SQLType"(data type) of the attributes are used when explicitly
        /// passed else the method will create its own sql type according to
        /// its own field type.
        /// </param>
        /// <param name="tableName">
        /// The Name of the table to be altered.
        /// </param>
        /// <param name="fields">
        /// The FieldInfo of the existing table used to determine
        /// which columns are missing.
        /// </param>
        /// <param name="objectIDType">
        /// Type of the IObjectID to use.
        /// </param>
        #endregion
        public static void AlterTable(
            DbConnection connection , 
            IPersistentAttribute[] attributes , 
            string tableName , 
            FieldDescriptor[] fields,
            Type objectIDType)
        {
            // Only adds missing columns. Existing columns are never changed or dropped, and a
            // column with a matching name is kept whatever its type.
            PersistentAttributeADO attribute;
            string sql;
            foreach (IPersistentAttribute pa in attributes)
            {
                attribute = (PersistentAttributeADO)pa;
                if (attribute.Type == PersistentAttributeType.Array)
                {
                    try
                    {
                        CreateArrayTable(connection , tableName , attribute.NameInDatabase ,
                            objectIDType);
                    }
                    catch(Exception ex)
                    {
                        PTrace.DERR(
                            PTraceConfig.DefaultTraceModule,
                            ex);
                    }
                } 
                else
                {
                    // check if attribute exist already
                    if (!HasField(fields ,attribute.NameInDatabase))
                    {
                        //append each missing field with "ADD"
                        if (attribute.Type == PersistentAttributeType.ObjectID)
                        {
                            sql = "ALTER TABLE "+tableName+" ADD "+
                                GetField(tableName , attribute , objectIDType) +
                                " UNIQUE";
                            connection.ExecuteCommand(sql , true , true);
                        }
                        else
                        {
                            sql = "ALTER TABLE "+tableName+" ADD "+
                                GetField(tableName , attribute , objectIDType);
                            connection.ExecuteCommand(sql , true , true);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Exact, case-sensitive name match, so a column that differs only in case counts as
        /// missing.
        /// </summary>
        private static bool HasField(FieldDescriptor[] fields ,string fieldname)
        {
            foreach (FieldDescriptor field in fields)
            {
                if (field.Name == fieldname) return(true);
            }
            return(false);
        }
        /// <summary>
        /// Separate table for an array attribute: one row per item, holding an owner-id column and
        /// a non-null ItemID reference. It is created only when HasTable reports it missing.
        /// </summary>
        private static void CreateArrayTable(
            DbConnection connection , 
            string tableName , 
            string attributeName , 
            Type objectIDType)
        {
            string arrayTableName = tableName+"_"+attributeName;
            if (!HasTable(connection, arrayTableName))
            {
                string sqlQuery = "";
                sqlQuery += "CREATE TABLE "+arrayTableName+"("+
                    tableName + "ID "+ GetFieldType( 
                    PersistentAttributeType.ObjectID ,objectIDType) + ", ItemID "+
                    GetFieldType( 
                    PersistentAttributeType.ObjectReference ,objectIDType) + " NOT NULL";
                sqlQuery += ")";
                connection.ExecuteCommand(sqlQuery , true , true);
            }
        }
        private static string GetField(
            string tableName ,
            PersistentAttributeADO attribute,
            Type objectIDType)
        {
            string result = "";
            result += attribute.NameInDatabase+ " ";
            result += GetFieldType(attribute.Type , objectIDType);
            return(result);
        }

        private static string GetFieldType(PersistentAttributeType type , Type objectIDType)
        {
            // Id columns are int for subclasses of DefaultObjectID. Every other id type, including
            // DefaultObjectID itself, gets varchar(100), so string ids over 100 characters do not
            // fit. Other attribute types are mapped by PersistentAttributeADO.
            if (type == PersistentAttributeType.ObjectID)
            {
                // if we are using default object id we use
                // an int column
                if(objectIDType.IsSubclassOf(typeof(DefaultObjectID)))
                {
                    return("int NOT NULL");
                }
                // we assume object is to be string type
                return("varchar(100) NOT NULL");
            }
            return(PersistentAttributeADO.GetFieldType(type));
        }
        /// <summary>
        /// Stores field information.
        /// </summary>
        public struct FieldDescriptor
        {
            /// <summary>
            /// Name of the field.
            /// </summary>
            public string   Name;
            /// <summary>
            /// Type of the field as SQL type.
            /// </summary>
            public string   SQLType;
            /// <summary>
            /// Type of the field as CLR type.
            /// </summary>
            public Type     Type;
        }
    }
}
