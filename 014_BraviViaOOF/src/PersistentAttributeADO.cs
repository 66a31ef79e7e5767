using System;
using System.Reflection;
using System.Data;
using BraviVia.QUASL;

namespace BraviVia.OOF
{
	/// <summary>
	/// An attribute of a persistent object that stores data about the mapping between the object's data members and ADO data fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple=false, Inherited=true)]
	public class PersistentAttributeADO : PersistentAttribute
	{// BEGIN 

        /// <summary>
        /// Covert ObjectID into string for storage.
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public static string ObjectIDToString(IObjectID oid)
        {
            // A null reference is stored as an empty string, so the ObjectReference column holds
            // '' rather than SQL NULL for a missing reference.
            if (oid == null)
            {
                return "";
            }
            else
            {
                return ObjectIDManager.Instance.OIDToString(oid);
            }
        }

        /// <summary>
        /// Create a new ObjectID instance from a string.
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static IObjectID ObjectIDFromString(string val)
        {
            return ObjectIDManager.Instance.OIDFromString(val);
        }

		/// <summary>
		/// Returns the SQL field type for a given persistent attribute type.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static string GetFieldType(PersistentAttributeType type)
		{
			// Unknown and any type not listed here map to text. LongInteger maps to int, so a
			// 64-bit value outside the 32-bit range does not fit the column.
			switch(type)
			{
				case(PersistentAttributeType.Boolean): return "bit";
				case(PersistentAttributeType.DateTime): return "datetime";
				case(PersistentAttributeType.Double): return "float";
				case(PersistentAttributeType.Enum): return "int";
				case(PersistentAttributeType.Float): return "float";
				case(PersistentAttributeType.Integer): return "int";
				case(PersistentAttributeType.LongInteger): return "int";
				// Only the ObjectID column is declared NOT NULL. Every row must carry an
				// identifier.
				case(PersistentAttributeType.ObjectID): return "varchar(100) NOT NULL";
                case(PersistentAttributeType.ObjectReference): return "text";
				case(PersistentAttributeType.String): return "text";
				// A TimeSpan is stored in a datetime column. Only its time of day survives the
				// round trip (see TimeSpanFromSQL).
				case(PersistentAttributeType.TimeSpan): return "datetime";
				default: return "text";
			}
		}

        public IObjectID CreateObjectIDFromString(string val)
        {
            return PersistentAttributeADO.ObjectIDFromString(val);
        }

        /// <summary>
		/// Initializes new instance of PersistentAttributeADO with the NameInDatabase and the PersistentAttributeType.
		/// </summary>
        public PersistentAttributeADO(string nameInDataObject, PersistentAttributeType type)
            : base(nameInDataObject, type)
        {
            // The one-element buffer is reused by every SetValue call on this instance. Concurrent
            // calls on the same attribute would overwrite each other's argument.
            _paramArray = new object[1];
        }
        private object[] _paramArray;
		
		/// <summary>
		/// Initializes new instance of PersistentAttributeADO with null NameInDatabase and the PersistenAttributeType.Unknown.
		/// </summary>
		public PersistentAttributeADO() : this(null, PersistentAttributeType.Unknown)
		{
			
		}

        /// <summary>
        /// Returns the field name in database.
        /// </summary>
        public string NameInDatabase
        {
            get { return Name; }
        }

        /// <summary>
        /// Gets the value of the attribute for the given object and returns it in string format.
        /// </summary>
        /// <param name="obj"></param>
        public string GetValue(IPersistentObject obj)
        {
            // A null property value becomes the bare SQL keyword NULL, not a quoted string.
            object val = GetGetter(obj).Invoke(obj, null);
            if (val == null)
            {
                return "NULL";
            }
            else
            {
                return GetSQLValue(Type, val);
            }
        }

        /// <summary>
        /// Gets the value in a SQL-expression format.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        public static string GetSQLValue(PersistentAttributeType type, object val)
        {
            switch(type)
			{
				case PersistentAttributeType.Boolean:
                    if (((bool)val) == false)
                        return "0";
                    return "1";
				case PersistentAttributeType.DateTime:
                    return DateTimeToSQL((DateTime)val);
				case PersistentAttributeType.Double:
                    return Convert.ToString(val, System.Globalization.CultureInfo.InvariantCulture);
				case PersistentAttributeType.Enum:
                    return ((int)val).ToString();
				case PersistentAttributeType.Float:
                    return Convert.ToString(val, System.Globalization.CultureInfo.InvariantCulture);
				case PersistentAttributeType.Integer:
                    return val.ToString();
				case PersistentAttributeType.LongInteger:
                    return val.ToString();
				case PersistentAttributeType.ObjectID:
                    // A DefaultObjectID is written unquoted and so is assumed to be numeric. Every
                    // other ObjectID type is quoted, with embedded single quotes doubled.
                    if (val is DefaultObjectID)
                    {
                        return ((IObjectID)val).IDToString();
                    }
                    else
                    {
                        // Quotes are required for UUID type ObjectID.
                        return "'" + ((IObjectID)val).IDToString().Replace("'", "''") + "'";
                    }
				case PersistentAttributeType.ObjectReference:
                    // A null reference gives '' through ObjectIDToString, not NULL.
                    return "'" + PersistentAttributeADO.ObjectIDToString(val as IObjectID).Replace("'", "''") + "'";
				case PersistentAttributeType.String:
                    // Strings use the custom escaping in StringToSQL instead of doubled quotes.
                    // StringFromSQL must reverse it when the value is read back.
                    return StringToSQL(val.ToString());
				case PersistentAttributeType.TimeSpan:
                    return TimeSpanToSQL((TimeSpan) val);
                case PersistentAttributeType.Unknown:
                    return "'" + val.ToString().Replace("'", "''") + "'";
				default:
                    // Types with no SQL form here, such as the array types, are written as an
                    // empty string literal.
                    return "''";
			}
        }

        /// <summary>
        /// Sets the value of the attribute for the given object from a string.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="val"></param>
        public void SetValue(IPersistentObject obj, string val)
        {
            // Numeric, Boolean, DateTime, TimeSpan and Enum values leave the property unchanged
            // when the input is null or empty. ObjectReference is set to null instead, and String
            // passes the value through as is.
            switch (Type)
			{
				case PersistentAttributeType.Integer:
                    if(val == null || val.Length == 0)
                        return;
                    // Parse uses the current culture, so text written under a different culture's
                    // number format may fail to parse.
                    _paramArray[0] = Int32.Parse(val);
					break;
				case PersistentAttributeType.LongInteger:
                    if(val == null || val.Length == 0)
                        return;
                    _paramArray[0] = Int64.Parse(val);
					break;
				case PersistentAttributeType.Float:
                    if(val == null || val.Length == 0)
                        return;
                    _paramArray[0] = Single.Parse(val);
					break;
				case PersistentAttributeType.Double:
                    if(val == null || val.Length == 0)
                        return;
					_paramArray[0] = Double.Parse(val);
					break;
				case PersistentAttributeType.ObjectReference:
                    if (val == null || val.Length == 0)
                        _paramArray[0] = null;
                    else
                    {
                        _paramArray[0] = ObjectIDFromString(val);
                    }
					break;
				case PersistentAttributeType.Boolean:
                    if (val == null || val.Length == 0)
                        return;
                    _paramArray[0] = Boolean.Parse(val);
					break;
				case PersistentAttributeType.DateTime:
                    if(val == null || val.Length == 0)
                        return;
                    _paramArray[0] = DateTime.Parse(val);
					break;
				case PersistentAttributeType.TimeSpan:
                    if (val == null || val.Length == 0)
                        return;
					_paramArray[0] = TimeSpan.Parse(val);
					break;
				case PersistentAttributeType.String:
					_paramArray[0] = val;
					break;
				case PersistentAttributeType.Enum:
                    if(val == null || val.Length == 0)
                        return;
					PropertyInfo pInfo = GetProperty(obj);
					try
					{
						_paramArray[0] = Enum.Parse(pInfo.PropertyType, val);
					}
					catch(Exception ex)
					{
						// An unrecognised enum name is logged and the property is left unchanged
						// instead of throwing.
						PTrace.DERR(PTraceConfig.DefaultTraceModule, "Cannot create Enum type." + ex.Message + "  Stack: " + ex.StackTrace);
						return;
					}
					break;
                
			}
            GetSetter(obj).Invoke(obj, _paramArray);
        }

        /// <summary>
        /// Sets the value of the attribute for the given object from a DataReader at a given index.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="reader"></param>
        /// <param name="index"></param>
        public void SetValue(IPersistentObject obj, IDataReader reader, int index)
        {
            object val = null;
            try
            {
                // Any error while reading the column is swallowed and treated like DBNull, which
                // leaves most properties unchanged.
                val = reader.GetValue(index);
                if (val is System.DBNull)
                    val = null;
            }
            catch
            {
            }

			switch(Type)
			{
				case PersistentAttributeType.Integer:
					if(val == null)
						return;
					_paramArray[0] = (int) val;
					break;
				case PersistentAttributeType.LongInteger:
					if(val == null)
						return;
					// The column is read as a 32-bit int and then widened, matching the int column
					// type from GetFieldType. A provider returning a long here would fail this
					// cast.
					_paramArray[0] = (long) (int) val;
					break;
				case PersistentAttributeType.Float:
					if(val == null)
						return;
					_paramArray[0] = Convert.ToSingle(val);
					break;
				case PersistentAttributeType.Double:
					if(val == null)
						return;
					_paramArray[0] = (double) val;
					break;
                case PersistentAttributeType.ObjectReference:
					if (val == null)
						_paramArray[0] = null;
					else
					{
                        _paramArray[0] = ObjectIDFromString(val.ToString());
					}
					break;
				case PersistentAttributeType.Boolean:
					if(val == null)
						return;
					_paramArray[0] = (bool) val;
					break;
				case PersistentAttributeType.DateTime:
					if(val == null)
						return;
                    _paramArray[0] = DateTimeFromSQL((DateTime)val);
					break;
				case PersistentAttributeType.TimeSpan:
					if(val == null)
						return;
                    // The stored datetime carries the time of day. Its date part is discarded.
                    _paramArray[0] = TimeSpanFromSQL((DateTime)val);
					break;
                case PersistentAttributeType.String:
					if(val == null)
						return;
                    _paramArray[0] = StringFromSQL(val.ToString());
					break;
				case PersistentAttributeType.Enum:
					if(val == null)
						return;
					PropertyInfo pInfo = GetProperty(obj);
					try
					{
						_paramArray[0] = Enum.Parse(pInfo.PropertyType, val.ToString());
					}
					catch(Exception ex)
					{
						PTrace.DERR(PTraceConfig.DefaultTraceModule, "Cannot create Enum type." + ex.Message + "  Stack: " + ex.StackTrace);
						return;
					}
					break;
			}
            GetSetter(obj).Invoke(obj, _paramArray);
        }

        private static string StringToSQL(string str)
        {
            // Backslashes are escaped first so that the sequences added below cannot be confused
            // with original text. For example, a\n (backslash, n) becomes a\@\n and does not read
            // back as a newline.
            str = str.Replace("\\", "\\@\\");
            str = str.Replace("\n", "\\n");
            str = str.Replace("\r", "\\r");
            str = str.Replace("\t", "\\t");
            // A single quote becomes \@" so the literal never contains a raw quote that would end
            // the SQL string.
            str = str.Replace("'", "\\@\"");
            return "'" + str + "'";
        }

        private static string StringFromSQL(string str)
        {
            // These replacements reverse StringToSQL. The text is first cut at each escaped
            // backslash, so an escaped backslash followed by n reads back as a backslash and n, not
            // as a newline.
            string[] parts = str.Split(new string[] { "\\@\\" }, StringSplitOptions.None);
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = parts[i].Replace("\\n", "\n");
                parts[i] = parts[i].Replace("\\r", "\r");
                parts[i] = parts[i].Replace("\\t", "\t");
                parts[i] = parts[i].Replace("\\@\"", "'");
            }
            return string.Join("\\", parts);
        }

        /// <summary>
        /// DateTime can only store minimum value of 1/1/1753 while .Net allows down to 1/1/1. So a special 
        /// arrangement is required to store smallest DateTime value. MinDateTime = 1/1/2222. I am sure 
        /// the customer does not use date time too much greater than 1/1/2222.
        /// </summary>
        static DateTime _minDate = new DateTime(2222, 1, 1);
        /// <summary>
        /// The sentinel date maps back to DateTime.MinValue. A real stored value of exactly
        /// 2222-01-01 00:00 also reads back as MinValue.
        /// </summary>
        private static DateTime DateTimeFromSQL(DateTime d)
        {
            // See if it's our special value
            if (d == _minDate)
            {
                return DateTime.MinValue;
            }
            return d;
        }

        /// <summary>
        /// Ensure date time uses the special value when dealing the min value.
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private static string DateTimeToSQL(DateTime t)
        {
            // Dates before 1/1/1753, which a SQL datetime cannot hold, are replaced by the
            // sentinel. Only the hours and minutes are kept from the original.
            if (t < new DateTime(1753, 1, 1))
            {
                // Assign to min date. This is the only case we do not care about the time
                return "'" + _minDate.Month.ToString("00") + "/" + _minDate.Day.ToString("00") + "/" + _minDate.Year.ToString("0000") + " " +
                    t.Hour.ToString("00") + ":" + t.Minute.ToString("00") + "'";
            }
            else
            {
                // The format is MM/dd/yyyy HH:mm, so seconds are dropped. The server must read the
                // month first.
                return "'" + t.Month.ToString("00") + "/" + t.Day.ToString("00") + "/" + t.Year.ToString("0000") + " " +
                   t.Hour.ToString("00") + ":" + t.Minute.ToString("00") + "'";
            }
        }

        private static TimeSpan TimeSpanFromSQL(DateTime d)
        {
            return d.TimeOfDay;
        }

        private static string TimeSpanToSQL(TimeSpan t)
        {
            // Only hours and minutes are written. Days and seconds are lost; for example,
            // 1.02:30:45 is stored as '02:30'.
            return "'" + t.Hours.ToString("00") + ":" + t.Minutes.ToString("00") + "'";
        }
	}// END 
}
