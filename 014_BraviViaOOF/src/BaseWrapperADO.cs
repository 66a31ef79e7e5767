/*
 * Maps one persistent object type onto one database table by building SQL text and running it
 * through a DbConnection, with array-valued attributes stored one row per element in side tables.
 * The storage overrides (select, create, update, delete) assemble a statement from the cached
 * attribute list, hand it to Execute, ExecuteSelect or ExecuteValueSelect, and then write or load
 * the array side tables for each object. Query objects become a WHERE clause through a recursive
 * walk over And, Or and comparison expressions. The attribute arrays, the column list and the last
 * integer object ID are cached in instance fields after first use, so later changes to the
 * attribute set are not picked up by this wrapper.
 */
using System;
using BraviVia.QUASL;
using System.Reflection;
using System.Data;
using Failure = BraviVia.QUASL.PFailure;
using System.Collections;

namespace BraviVia.OOF
{
	public class BaseWrapperADO : BaseWrapper
	{
		/// <summary>
		/// Shared by every wrapper; the Connection property falls back to it whenever no
		/// per-instance connection has been assigned.
		/// </summary>
		static DbConnection _defaultConnection=null;
		public static DbConnection DefaultConnection
		{
			get { return _defaultConnection; }
			set { _defaultConnection = value; }
		}

#region Definition

		private DbConnection _connection = null;
		private string _tableName = null;

		private BaseWrapperADOFlags _flags = BaseWrapperADOFlags.Default;
		
		/// <summary>
		/// Filled on first call to GetAttributes and reused afterwards; _arrayattributes holds only
		/// the Array-typed subset and stays null when there are none.
		/// </summary>
		private IPersistentAttribute[] _attributes = null;
		private IPersistentAttribute[] _arrayattributes = null;

		/// <summary>
		/// Cached comma-separated column list of the non-array attributes in attribute order;
		/// CreateObjectFromResult and GetAttributeValuesStatement rely on exactly this order.
		/// </summary>
		private string _attributeListStatement = null;
		

		public BaseWrapperADO( Type classType ) : base( classType ) 
		{
			// The table name defaults to the class's simple name, so a type named Customer maps to
			// table Customer.
			TableName = classType.Name;
		}

		/// <summary>
		/// Chains to the single-argument constructor so TableName is set before the flags are
		/// stored.
		/// </summary>
		public BaseWrapperADO( Type classType, BaseWrapperADOFlags flags ) : this( classType ) 
		{ 
			_flags = flags;
		}

		public BaseWrapperADO( Type classType, Type oidType ) : base( classType, oidType ) 
		{ 
			TableName = classType.Name;
		}
		
		public BaseWrapperADO( Type classType, Type oidType, BaseWrapperADOFlags flags ) : this( classType, oidType ) 
		{ 
			_flags = flags;
		}
		
		public BaseWrapperADO( Type classType, string tableName ) : base( classType ) 
		{ 
			TableName = tableName;
		}

		public BaseWrapperADO( Type classType, Type oidType, string tableName ) : base( classType, oidType ) 
		{ 
			TableName = tableName;
		}

		public DbConnection Connection
		{
			get 
			{
				// The fallback is read on every access, so changing DefaultConnection later also
				// affects wrappers that never got their own connection.
				return (_connection == null) ? DefaultConnection : _connection;
			}
			set 
			{
				_connection = value; 
			}
		}

		public string TableName
		{
			get { return _tableName; }
			set { _tableName = value; }
		}

#endregion

#region debug

		private void Log( string msg )
		{
		}

#endregion

#region IObjectStorage
		
		public override void PrepareStorage()
		{
			// Both the wrapper connection and its inner Connection must be non-null; otherwise the
			// method returns without touching the table.
			if ( (Connection == null) ||
				 (Connection.Connection == null))
			{
				Log( ObjectType.Name + ": No connection ("+(Connection!=null)+")" );
				return;
			}

            // Any failure from table validation is traced and swallowed, so PrepareStorage does
            // not throw for it.
            try
            {
                CreateTable(TableName);
            }
            catch (Exception exc)
            {
				PTrace.DERR(PTraceConfig.DefaultTraceModule, exc);
            }
		}

		private void CreateTable( string name )
		{
			// Passes the full attribute list, array attributes included, together with
			// ObjectIDType so the helper can check the table layout.
			DbConnectionHelper.ValidateTable(Connection, this.GetAttributes(), name, ObjectIDType );
		}

		public override IPersistentObject SelectWithObjectID(IObjectID id)
		{
			if ( id == null )
				return null;

			string objectid;
			// DefaultObjectID values are embedded as bare numbers; other ID types are quoted with
			// single quotes doubled, so ab'c becomes 'ab''c'.
			if ( id is DefaultObjectID )
				objectid = id.IDToString();
			else
				objectid = QuoteObjectID(id.IDToString());


			string statement = "SELECT "+GetAttributeListStatement()+" FROM "+TableName+" WHERE ObjectID="+objectid;

			ArrayList list = ExecuteSelect(statement);

			// No row gives null; more than one row is treated as an error because ObjectID is
			// expected to be unique.
			if ( list.Count == 0 )
				return null;

			if ( list.Count == 1 )
				return list[0] as IPersistentObject;

			else 
				throw new Exception( "duplication object id's in database" );
				
		}

		public override ArrayList SelectAll()
		{
			string statement = "SELECT "+GetAttributeListStatement()+" FROM "+TableName;
			return ExecuteSelect(statement);
		}

		public override ArrayList SelectWithQuery(IQuery query)
		{
			// PropertyQuery is tested first because it is also a Query (ProcessPropertyQuery
			// passes it to ParseQuery), so reversing the checks would send it down the object
			// path.
			if (query is PropertyQuery)
			{
				return ProcessPropertyQuery( query as PropertyQuery );
			}
			else if (query is BraviVia.OOF.Query)
			{
				return ProcessQuery( query as BraviVia.OOF.Query );
			}
			throw new Exception( "query not supported" );
		}
        
		private ArrayList ProcessQuery( BraviVia.OOF.Query query )
		{
			string statement = "SELECT "+GetAttributeListStatement()+" FROM "+TableName;
			// An empty string means the query has no expression, so no WHERE is added and every
			// row is returned.
			string st = ParseQuery( query );
			if ( st != "" )
				statement+=" WHERE "+st;
			
			return ExecuteSelect(statement);
		}

		private ArrayList ProcessPropertyQuery( PropertyQuery query )
		{
			// Builds a single-column or aggregate SELECT; for example, Range on a property whose
			// column is age yields "SELECT MIN(age), MAX(age) FROM T".
			string statement = "SELECT ";

			switch ( query.Modifier )
			{
				case PropertyQueryModifier.All:
					statement+="ALL "+GetCompareField(query.PropertyName);
					break;
				case PropertyQueryModifier.Unique:
					statement+="DISTINCT "+GetCompareField(query.PropertyName);
					break;
				case PropertyQueryModifier.Max:
					statement+="MAX("+GetCompareField(query.PropertyName)+")";
					break;
				case PropertyQueryModifier.Min:
					statement+="MIN("+GetCompareField(query.PropertyName)+")";
					break;
				case PropertyQueryModifier.Range:
					string field = GetCompareField(query.PropertyName);
					statement+="MIN("+field+"), MAX("+field+")";
					break;
				case PropertyQueryModifier.Count:
					statement+="COUNT("+GetCompareField(query.PropertyName)+")";
					break;
				default:
					throw new Exception( "query modifier '"+query.Modifier+"'not supported" );
			} 

			statement+=" FROM "+TableName;
			string st = ParseQuery( query );
			if ( st != "" )
				statement+=" WHERE "+st;
			
			// Returns raw column values rather than objects; a Range query yields a flat two-entry
			// list, the minimum followed by the maximum.
			return ExecuteValueSelect(statement);
		}

		/// <summary>
		/// create an object from record
		/// </summary>
		/// <returns>persistent object</returns>
		public virtual IPersistentObject CreateObjectFromResult( System.Data.IDataReader reader )
		{
			// ObjectType needs a parameterless constructor for Activator.CreateInstance to build
			// the instance.
			IPersistentObject retval = Activator.CreateInstance(ObjectType) as IPersistentObject;
			
			// Change verification is switched off while fields are filled from the reader and
			// switched back on before returning.
			if ( retval is AbstractPersistentObject )
			{
				(retval as AbstractPersistentObject).EnablePropertyChangeVerification = false;
			}

			// Attributes
			IPersistentAttribute[] attributes = GetAttributes();
			if ( attributes != null )
			{
				// i is the reader column index and advances only for non-array attributes,
				// matching GetAttributeListStatement; with attributes ObjectID, Name, Tags (array)
				// and Age, Age is read from column 2.
				int i=0;
				for ( int j=0; j<attributes.Length; j++ )
				{
					if ( attributes[j].Type == PersistentAttributeType.ObjectID )
					{
						IObjectID id = Activator.CreateInstance(ObjectIDType) as IObjectID;
						// Integer IDs are read with GetInt32 and converted to text; any other ID
						// type is read directly as a string.
						if ( id is DefaultObjectID )
							id.IDFromString( reader.GetInt32( i++ ).ToString() );
						else
							id.IDFromString( reader.GetString( i++ ) );
						retval.ObjectID = id;
					}
					else if ( attributes[j].Type != PersistentAttributeType.Array )
					{
						(attributes[j] as PersistentAttributeADO).SetValue( retval, reader, i++ );
					}
				}
			}

			if ( retval is AbstractPersistentObject )
			{
				(retval as AbstractPersistentObject).EnablePropertyChangeVerification = true;
			}

			return retval;
		}

		private string ParseQuery( Query query )
		{
			// A null query also arrives here when Delete passes a non-Query object through the as
			// cast, so that case throws too.
			if ( query == null )
				throw new Exception( "Unknown query type");


			if ( query.Expression == null )
				return "";
			else
				return ParseExpression( query.Expression );
		}

		/// <summary>
		/// Recursive entry point: And and Or nodes call back into this method for both children,
		/// and comparisons end the recursion.
		/// </summary>
		private string ParseExpression( IQueryExpression expression )
		{
			if ( expression == null )
				throw new Exception( "error in query expression" );
			
			if ( expression is QueryExpressionAnd )
			{
				return ParseExpressionAnd( expression as QueryExpressionAnd );
			}
			else if ( expression is QueryExpressionOr )
			{
				return ParseExpressionOr( expression as QueryExpressionOr );
			}
			else if ( expression is AbstractQueryExpressionCompare )
			{
				return ParseExpressionCompare( expression as AbstractQueryExpressionCompare );
			}
			
			throw new Exception( "unknown query expression" );
		}

		private string ParseExpressionAnd( QueryExpressionAnd expAnd )
		{
			if ( expAnd == null )
				return null;

			IQueryExpression subCall1 = expAnd.Expression1;
			IQueryExpression subCall2 = expAnd.Expression2;

			string e1 = ParseExpression( subCall1 );
			string e2 = ParseExpression( subCall2 );

			// A null side is dropped so the other side stands alone instead of producing a
			// dangling AND.
			if ( e1 == null )
				return e2;

			if ( e2 == null )
				return e1;

			// Every level is parenthesised so nesting keeps its meaning; And(Or(a=1,b=2),c=3)
			// becomes "(((a=1) OR (b=2)) AND (c=3))".
			return "(" + e1 + " AND " + e2 + ")";
		}

		private string ParseExpressionOr( QueryExpressionOr expOr )
		{
			if ( expOr == null )
				return null;

			IQueryExpression subCall1 = expOr.Expression1;
			IQueryExpression subCall2 = expOr.Expression2;

			string e1 = ParseExpression( subCall1 );
			string e2 = ParseExpression( subCall2 );

			if ( e1 == null )
				return e2;

			if ( e2 == null )
				return e1;

			return "(" + e1 + " OR " + e2 + ")";
		}

		private string ParseExpressionCompare( AbstractQueryExpressionCompare e )
		{
			if ( e == null )
				return null;

			// The property name is translated to its column name through the ADO attribute list.
			string field = GetCompareField(e.Property);
			string sign = GetCompareSign(e);
			string value = GetCompareValue(e);

			return "(" + field + sign + value + ")";
		}

		private string GetCompareSign( AbstractQueryExpressionCompare e )
		{
			// Equality on string and object ID properties is emitted as LIKE, so wildcard
			// characters in the compare value act as patterns; other types use =.
			if ( e is QueryExpressionEqual )
			{
				Type type = GetCompareType(e);
				if ((type==typeof(string))||
					(type==typeof(IObjectID))||
					type.IsSubclassOf(typeof(IObjectID)))
				{
					return " LIKE ";
				}
				return "=";
			}

			if ( e is QueryExpressionGreater )
				return ">";

			if ( e is QueryExpressionGreaterEqual )
				return ">=";
			
			if ( e is QueryExpressionLesser )
				return "<";
			
			if ( e is QueryExpressionLesserEqual )
				return "<=";
			
			throw new Exception( "unsupported compare expression" );
		}

		private string GetCompareValue( AbstractQueryExpressionCompare e )
		{
			// The property's reflected type decides which Compare field of the expression is read
			// and how it is formatted as SQL.
			Type type = GetCompareType(e);

			if ( type == typeof(string) )
				return PersistentAttributeADO.GetSQLValue( PersistentAttributeType.String, e.CompareString );

			if ( type == typeof(int) )
				return e.CompareInt.ToString();

			if ( type == typeof(long) )
				return e.CompareLong.ToString();

			// Invariant culture keeps the decimal separator a dot whatever the machine's locale,
			// so 1.5 is written as 1.5.
			if ( type == typeof(float) )
				return e.CompareFloat.ToString(System.Globalization.CultureInfo.InvariantCulture);

			if ( type == typeof(double) )
				return e.CompareDouble.ToString(System.Globalization.CultureInfo.InvariantCulture);

			if ( type == typeof(bool) )
				return PersistentAttributeADO.GetSQLValue( PersistentAttributeType.Boolean, e.CompareBool );

			// Only a property declared exactly as IObjectID matches this branch.
			if ( type == typeof(IObjectID) )
				return PersistentAttributeADO.GetSQLValue( PersistentAttributeType.ObjectReference, e.CompareOID );

			if ( type == typeof(DateTime) )
				return PersistentAttributeADO.GetSQLValue( PersistentAttributeType.DateTime, e.CompareDate );

			if ( type == typeof(TimeSpan) )
				return PersistentAttributeADO.GetSQLValue( PersistentAttributeType.TimeSpan, e.CompareTimeSpan );

			throw new Exception( "unsupported property type" );
		}

		private Type GetCompareType( AbstractQueryExpressionCompare e )
		{
			// Gives null when ObjectType has no public property of that name.
			PropertyInfo p = ObjectType.GetProperty(e.Property);
			if ( p == null )
				return null;
			
			return p.PropertyType;
		}

		/// <summary>
		/// Linear search by attribute Name; returns null when no ADO attribute matches, and that
		/// null is then concatenated into the SQL text.
		/// </summary>
		private string GetCompareField( string propertyName )
		{
			IPersistentAttribute[] attr = GetAttributes();
			foreach ( IPersistentAttribute a in attr )
			{
				PersistentAttributeADO ado = a as PersistentAttributeADO;
				if ( ado == null )
					continue;

				if ( ado.Name == propertyName )
					return ado.NameInDatabase;
			}

			return null;
		}

		/// <summary>
		/// Integer IDs read MAX(ObjectID) once, cache it in _lastObjectID and afterwards increment
		/// in memory only: a maximum of 41 yields 42 and then 43 with no further reads.
		/// </summary>
		public override IObjectID GetNewObjectID()
		{
			if ( ObjectIDType == typeof(DefaultObjectID) ||
				 ObjectIDType.IsSubclassOf(typeof(DefaultObjectID)))
			{
				if ( _lastObjectID == null )
				{
					string statement = "SELECT MAX(ObjectID) FROM "+ TableName;
					IDataReader reader = Connection.ExecuteQuery( statement );
					if ( reader != null )
					{
						try
						{
							if (reader.Read())
							{
								_lastObjectID = CreateObjectID();
								_lastObjectID.IDFromString(reader.GetInt32(0).ToString());
							}

						}
						catch (Exception exc)
						{
							PTrace.DERR(PTraceConfig.DefaultTraceModule, exc);
						}
						reader.Dispose();
					}

					// When the table is empty, MAX returns no usable integer, the GetInt32 failure
					// is traced, and the seed -1 makes the first issued ID 0.
					if ( _lastObjectID == null )
					{
						_lastObjectID = CreateObjectID();
						_lastObjectID.IDFromString("-1");
					}
				}

				int i=int.Parse(_lastObjectID.IDToString());
				i++;
				// A fresh ID object is created on each call, so IDs already handed out are not
				// altered by the next increment.
				_lastObjectID = CreateObjectID();
				_lastObjectID.IDFromString(i.ToString());
				return _lastObjectID;
			}

			// Guid-based IDs need no table lookup; each call produces a new random value.
			if ( ObjectIDType == typeof(GuidObjectID) ||
				 ObjectIDType.IsSubclassOf(typeof(GuidObjectID)))
			{
				IObjectID id = CreateObjectID();
				id.IDFromString(System.Guid.NewGuid().ToString());
				return id;
			}

			// Any other ID type gets no generated ID.
			return null;
		}

		public override void Update(IPersistentObject obj) 
		{ 
			if ( obj == null )
				return;
			
			// Runs before the statement text is built, so whatever it changes on obj is included
			// in the SET values.
			AdjustUpdateTime( obj );

			string objectid;
			if ( obj.ObjectID is DefaultObjectID )
				objectid = obj.ObjectID.IDToString();
			else
				objectid = QuoteObjectID(obj.ObjectID.IDToString());

			// The SET list leaves out the ObjectID and array attributes; the row is found by its
			// ID instead.
			string statement = "UPDATE " +TableName+ " SET " + GetAttributeUpdateStatement(obj) + " WHERE ObjectID=" + objectid;

			Execute( statement );

			// Array side tables are rewritten only after the main row has been updated.
			UpdateArrays(obj);
		}

		public override void Create(IPersistentObject obj ) 
		{ 
			if ( obj == null )
				return;

			// The ID is assigned before the INSERT because the ObjectID column is part of the
			// column list.
			if ( obj.ObjectID == null )
				obj.ObjectID = GetNewObjectID();

			AdjustUpdateTime( obj );
			// The column list and the value list both skip array attributes in the same order, so
			// each value lands in its matching column.
			string statement = "INSERT INTO " +TableName+ " (" + GetAttributeListStatement() + ") VALUES (" + GetAttributeValuesStatement(obj) + ")";
			
			Execute( statement );
			
			UpdateArrays(obj);
		}

		public override void Delete(IPersistentObject obj)
		{
			if ( obj == null )
				return;

			if ( obj.ObjectID == null )
				return;

			string objectid;
			if ( obj.ObjectID is DefaultObjectID )
				objectid = obj.ObjectID.IDToString();
			else
				objectid = QuoteObjectID(obj.ObjectID.IDToString());

			string statement = "DELETE FROM " + TableName + " WHERE ObjectID=" + objectid;

			Execute( statement );

			// After the main row is removed, each array attribute's side-table rows for this
			// object are deleted too.
			DeleteArrays(obj);
		}

		/// <summary>
		/// Deletes every matching row in one statement; unlike Delete(obj), array side tables are
		/// left untouched.
		/// </summary>
		public override void Delete(IQuery query)
		{
			if ( query == null )
				return;

			string statement = "DELETE FROM " + TableName;

			string query_text = ParseQuery( query as Query );

			if ( query_text != "" )
			{
				statement += " WHERE " + query_text ;
			}

			Execute( statement );
		}

		public override IPersistentAttribute[] GetAttributes()
		{
			if ( _attributes == null )
			{
				// Asks the base class for the attributes of type PersistentAttributeADO and caches
				// the result for every later call.
				_attributes = GetAttributes(typeof(PersistentAttributeADO));
			}

			return _attributes;
		}

		private IPersistentAttribute[] GetArrayAttributes()
		{
			if ( _arrayattributes == null )
			{
				IPersistentAttribute[] attr = GetAttributes();

				if ( attr == null )
					return null;

				// Two passes: the first counts the Array attributes so the second can fill an
				// array of exactly that size.
				int cnt=0;
				foreach ( IPersistentAttribute a in attr )
				{
					if ( a.Type == PersistentAttributeType.Array )
					{
						cnt++;
					}
				}

				if ( cnt > 0 )
				{
					_arrayattributes = new IPersistentAttribute[cnt];
					cnt=0;
					foreach ( IPersistentAttribute a in attr )
					{
						if ( a.Type == PersistentAttributeType.Array )
						{
							_arrayattributes[cnt++] = a;
						}
					}
				}
			}

			return _arrayattributes;
		}

		public override IObjectPersistencyWatcher GetWatcher()
		{
			if ( _watcher == null )
			{
				_watcher = new BaseObjectPersistencyWatcherADO( this );
			}
			return _watcher;
		}

		/// <summary>
		/// For attributes with database names id, name, tags (array) and age, the cached result is
		/// "id,name,age".
		/// </summary>
		protected string GetAttributeListStatement()
		{
			if ( _attributeListStatement == null )
			{
				_attributeListStatement="";
				IPersistentAttribute[] atlist = GetAttributes();
				if ( atlist != null )
				{
					String ct="";
					for ( int i=0; i<atlist.Length; i ++ )
					{
						if ( atlist[i].Type == PersistentAttributeType.Array )
							continue;
						
						_attributeListStatement+= ct+(atlist[i] as PersistentAttributeADO).NameInDatabase;
						ct=",";
					}
				}
			}
			return _attributeListStatement;
		}

		/// <summary>
		/// Produces comma-joined column=value pairs, skipping any attribute for which
		/// SingleAttributUpdateStatement returns null.
		/// </summary>
		protected string GetAttributeUpdateStatement( IPersistentObject obj )
		{
			IPersistentAttribute[] atlist = GetAttributes();
			if ( atlist == null )
				return "";

			string retval="";
			for ( int i=0; i<atlist.Length; i ++ )
			{
				string stat = SingleAttributUpdateStatement( obj, atlist[i] as PersistentAttributeADO );
				if ( stat != null )
				{
					if ( retval.Length > 0 )
						retval+=",";
					retval+=stat;
				}
			}

			return retval;
		}

		private string SingleAttributUpdateStatement( IPersistentObject obj, PersistentAttributeADO attribute )
		{
			if ( attribute == null )
				return null;

			if ( (attribute.Type == PersistentAttributeType.ObjectID ) ||
				 (attribute.Type == PersistentAttributeType.Array ) )
				return null;

			// GetValue supplies the literal SQL text for the column's value on obj.
			return attribute.NameInDatabase + "=" + attribute.GetValue(obj);
		}

		protected string GetAttributeValuesStatement( IPersistentObject obj )
		{
			IPersistentAttribute[] atlist = GetAttributes();
			if ( atlist == null )
				return "";

			string sp="";
			string retval="";
			for ( int i=0; i<atlist.Length; i ++ )
			{
				if ( atlist[i].Type == PersistentAttributeType.Array )
					continue;

				retval+=sp+(atlist[i] as PersistentAttributeADO).GetValue(obj);
				sp=",";
			}

			return retval;
		}

		protected void Execute( string statement )
		{
			Connection.ExecuteCommand(statement,true);

		}
		
		/// <summary>
		/// Materialises one object per row and marks each as persistent; a row that fails to build
		/// is traced and skipped while the remaining rows are still read.
		/// </summary>
		protected ArrayList ExecuteSelect(string statement)
		{

			System.Data.IDataReader reader = Connection.ExecuteQuery(statement);

			if ( reader != null )
			{
				ArrayList retval = new ArrayList();
				while( reader.Read() )
				{
					try
					{
						IPersistentObject o = CreateObjectFromResult(reader);
						if ( o != null )
						{
							retval.Add(o);
							o.State = ObjectState.StatePersistent;
						}
					}
					catch (Exception exc)
					{
						PTrace.DERR(PTraceConfig.DefaultTraceModule, exc);
					}
				}
				reader.Dispose();

				// Array attributes are loaded after the reader is closed, costing one extra query
				// per object per array attribute.
				ReadArray( retval );
				return retval;
			}

			return null;
		}
		
		/// <summary>
		/// Copies every field of every row into one flat list; two rows of one column give two
		/// entries.
		/// </summary>
		protected ArrayList ExecuteValueSelect(string statement)
		{
			System.Data.IDataReader reader = Connection.ExecuteQuery(statement);

			if ( reader != null )
			{
				ArrayList retval = new ArrayList();
				try
				{
					while( reader.Read() )
					{
						for ( int i=0;i<reader.FieldCount;i++ )
							retval.Add(reader.GetValue(i));
					}
				}
				catch (Exception exc)
				{
					// An error stops reading, but the values collected so far are still returned.
					PTrace.DERR(PTraceConfig.DefaultTraceModule, exc);
				}

				reader.Dispose();
				
				return retval;
			}

			return null;
		}


		private void DeleteArrays( IPersistentObject obj )
		{
			IPersistentAttribute[] atlist = GetAttributes();

			foreach ( PersistentAttributeADO a in atlist )
			{
				if ( a.Type == PersistentAttributeType.Array )
				{
					DeleteArray( obj, a );
				}
			}
		}
		private static string QuoteObjectID( string id )
		{
			// A null ID is treated as empty and becomes a pair of empty quotes.
			return "'" + (id ?? "").Replace( "'", "''" ) + "'";
		}

		private void DeleteArray( IPersistentObject obj, PersistentAttributeADO attribute )
		{
			// The side table is named TableName_NameInDatabase and its owner column TableNameID;
			// table Order with array items uses Order_items with column OrderID.
			string arraytablename = this.TableName+"_"+attribute.NameInDatabase;
			string objectIDName = this.TableName+"ID";
			string objectID;
			if ( ObjectIDType.IsSubclassOf(typeof(DefaultObjectID)) )
				objectID = obj.ObjectID.IDToString();
			else
				objectID = QuoteObjectID(obj.ObjectID.IDToString());
			
			string cmd = "DELETE FROM "+ arraytablename +" WHERE ("+objectIDName+" = "+objectID+");";
			Execute( cmd );
		}


		private void UpdateArrays( IPersistentObject obj )
		{
			IPersistentAttribute[] atlist = GetAttributes();
		
			foreach ( PersistentAttributeADO a in atlist )
			{
				if ( a.Type == PersistentAttributeType.Array )
				{
					UpdateArray( obj, a );
				}
			}
		}
		
		/// <summary>
		/// Replaces the whole side-table content for obj: all existing rows are deleted first, then
		/// one row is inserted per element, so a null list leaves the side table empty.
		/// </summary>
		private void UpdateArray( IPersistentObject obj, PersistentAttributeADO attribute )
		{
			string arraytablename = this.TableName+"_"+attribute.NameInDatabase;
			string objectIDName = this.TableName+"ID";
			string objectID;
			if ( ObjectIDType.IsSubclassOf(typeof(DefaultObjectID)) )
				objectID = obj.ObjectID.IDToString();
			else
				objectID = QuoteObjectID(obj.ObjectID.IDToString());
			
			string cmd = "DELETE FROM "+ arraytablename +" WHERE ("+objectIDName+" = "+objectID+");";
			Execute( cmd );

			string insertcmd = "INSERT INTO "+ arraytablename +" ("+objectIDName+",ItemID) VALUES ("+objectID+",";

			// The property must hold an ArrayList; any other value becomes null through the as
			// cast and nothing is inserted.
			ArrayList value = attribute.GetProperty(obj).GetValue( obj, null ) as ArrayList;

			if ( value == null )
			{
				return;
			}

			SmartArrayList smartList = value as SmartArrayList;
			string itemidstring;
			// SmartArrayList elements are read through GetObject, while a plain ArrayList is
			// enumerated directly; in both branches the same rules apply to each element.
			if ( smartList != null )
			{
				for ( int i=0; i<smartList.Count; i++ )
				{
					object o=smartList.GetObject(i);
					
					itemidstring=null;
					// Complex attributes contribute their ChildObjectID and persistent objects
					// their own ObjectID; other elements, or empty ID strings, are skipped.
					if ( o is BaseComplexAttribute )
					{
						itemidstring = PersistentAttributeADO.ObjectIDToString((o as BaseComplexAttribute).ChildObjectID);
					}
					else if ( o is IPersistentObject ) 
					{
						itemidstring = PersistentAttributeADO.ObjectIDToString((o as IPersistentObject).ObjectID);
					}
					
					if ( (itemidstring!=null) && ( itemidstring.Length>0) )
					{
						cmd = insertcmd+QuoteObjectID(itemidstring)+")";
						Execute( cmd );
					}
				}
			}
			else 
			{
				foreach ( object o in value )
				{
					itemidstring=null;
					if ( o is BaseComplexAttribute )
					{
						itemidstring = PersistentAttributeADO.ObjectIDToString((o as BaseComplexAttribute).ChildObjectID);
					}
					else if ( o is IPersistentObject ) 
					{
						itemidstring = PersistentAttributeADO.ObjectIDToString((o as IPersistentObject).ObjectID);
					}
				
					if ( (itemidstring!=null) && ( itemidstring.Length>0) )
					{
						cmd = insertcmd+QuoteObjectID(itemidstring)+");";
						Execute( cmd );
					}
				}
			}


		}

		/// <summary>
		/// Does nothing for a null or empty result list or when the type has no array attributes.
		/// </summary>
		private void ReadArray( ArrayList list )
		{
			if ( (list == null) || (list.Count==0))
				return;

			IPersistentAttribute[] atlist = GetArrayAttributes();
			if ( atlist == null )
				return;

			foreach ( PersistentAttributeADO a in atlist )
			{
				ReadArray( list, a );
			}
		}

		private void ReadArray( ArrayList list, PersistentAttributeADO attribute )
		{
			foreach ( IPersistentObject o in list )
			{
				ReadArray( o, attribute );
			}
		}

		/// <summary>
		/// Reads the ItemID strings for obj, converts each through the attribute, drops null
		/// results, and assigns a new SmartArrayList to the property, replacing its previous value.
		/// </summary>
		private void ReadArray( IPersistentObject obj, PersistentAttributeADO attribute )
		{
			string arraytablename = this.TableName+"_"+attribute.NameInDatabase;
			string objectIDName = this.TableName+"ID";
			string objectID;
			if ( ObjectIDType.IsSubclassOf(typeof(DefaultObjectID)) )
				objectID = obj.ObjectID.IDToString();
			else
				objectID = QuoteObjectID(obj.ObjectID.IDToString());
			
			string cmd = "SELECT ItemID FROM  "+ arraytablename +" WHERE ("+objectIDName+" = "+objectID+");";
			System.Data.IDataReader reader = Connection.ExecuteQuery( cmd );
			if ( reader != null )
			{
				SmartArrayList smartList= new SmartArrayList();
				try
				{
					while( reader.Read() )
					{
						IObjectID itemID = attribute.CreateObjectIDFromString(reader.GetString(0) );
						if ( itemID != null )
							smartList.Add(itemID);
					}
				}
				catch (Exception exc)
				{
					PTrace.DERR(PTraceConfig.DefaultTraceModule, exc);
					reader.Dispose();
					// The exception is rethrown after the reader is closed, so the property is
					// left unchanged and the error reaches the caller of ExecuteSelect, which does
					// not catch around ReadArray.
					throw;
				}

				reader.Dispose();
				attribute.GetProperty(obj).SetValue(obj, smartList, null);
			}

		}

#endregion
		
	}
}
