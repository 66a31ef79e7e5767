/*
 * Base for query conditions on one named property of a persistent object. Each constructor records
 * the property name and at most one comparison value, and the other value fields keep their
 * defaults. Subclasses set _method to test an object and _sourceCode to its text form. Execute
 * runs that delegate, and property values are read by reflection, with every lookup or getter
 * failure mapped to null.
 */
using System;
using System.Reflection;


namespace BraviVia.OOF
{
	public abstract class AbstractQueryExpressionCompare : ICompilableQueryExpression
	{
		protected delegate bool CompareMethod(IPersistentObject obj);

		/// <summary>
		/// Stays null unless a subclass constructor assigns it, in which case Execute returns false
		/// for every object.
		/// </summary>
		protected CompareMethod _method = null;
		
		protected string _sourceCode = null;

		string _property = null;
		string _compareString = null;
		int _compareInt = 0;
		long _compareLong = 0;
		float _compareFloat = 0;
		double _compareDouble = 0;
		bool _compareBool = false;
		DateTime _compareDate;
		TimeSpan _compareTimeSpan;
		IObjectID _compareOID = null;

		protected AbstractQueryExpressionCompare(string property)
		{
			_property = property;
		}

		protected AbstractQueryExpressionCompare(string property, IObjectID compareTo) : this(property)
		{
			_compareOID = compareTo;
		}
		
		protected AbstractQueryExpressionCompare(string property, string compareTo) : this(property)
		{
			_compareString = compareTo;
		}
		
		protected AbstractQueryExpressionCompare(string property, int compareTo) : this(property)
		{
			_compareInt = compareTo;
		}

		protected AbstractQueryExpressionCompare(string property, long compareTo) : this(property)
		{
			_compareLong = compareTo;
		}

		protected AbstractQueryExpressionCompare(string property, float compareTo) : this(property)
		{
			_compareFloat = compareTo;
		}

		protected AbstractQueryExpressionCompare(string property, double compareTo) : this(property)
		{
			_compareDouble = compareTo;
		}

		protected AbstractQueryExpressionCompare(string property, bool compareTo) : this(property)
		{
			_compareBool = compareTo;
		}
		
		protected AbstractQueryExpressionCompare(string property, DateTime compareTo) : this(property)
		{
			_compareDate = compareTo;
		}

		protected AbstractQueryExpressionCompare(string property, TimeSpan compareTo) : this(property)
		{
			_compareTimeSpan = compareTo;
		}

		protected object GetPropertyValue(IPersistentObject obj)
		{
			
			try
			{
				// A missing or ambiguous property makes GetPropertyInfo return null, and a
				// property without a public getter gives a null MethodInfo; the resulting
				// exception lands in the catch. Example: QueryExpressionIsNull("Name") on an
				// object with no Name property gets null here and so matches.
				MethodInfo info = GetPropertyInfo(obj).GetGetMethod(false);
				Object value = info.Invoke(obj, null);
				if (value == null)
				{
					return null;
				}
				return value;
			}
			catch(Exception)
			{
				return null;
			}
			
		}

		protected PropertyInfo GetPropertyInfo(IPersistentObject obj)
		{
			try
			{
				// Looks up a public property by case-sensitive name on the runtime type, giving
				// null when none exists.
				return obj.GetType().GetProperty(_property);
			}
			catch(Exception)
			{
				return null;
			}
		}

		public string Property
		{
			get
			{
				return _property;
			}
		}
		
		public string CompareString
		{
			get
			{
				return _compareString;
			}
		}

		public int CompareInt
		{
			get
			{
				return _compareInt;
			}
		}

		public long CompareLong
		{
			get
			{
				return _compareLong;
			}
		}

		public float CompareFloat
		{
			get
			{
				return _compareFloat;
			}
		}

		public double CompareDouble
		{
			get
			{
				return _compareDouble;
			}
		}

		public bool CompareBool
		{
			get
			{
				return _compareBool;
			}
		}
		
		public DateTime CompareDate
		{
			get
			{
				return _compareDate;
			}
		}


		public TimeSpan CompareTimeSpan
		{
			get
			{
				return _compareTimeSpan;
			}
		}
		
		public IObjectID CompareOID
		{
			get
			{
				return _compareOID;
			}
		}


		#region IQueryExpression Members

		public void BeginExecute()
		{
		}

		public void EndExecute()
		{
		}

		public bool Execute(IPersistentObject obj)
		{
			if (_method != null)
			{
				try
				{
					// A delegate that throws counts as a non-match and the exception does not
					// propagate.
					return _method(obj);
				}
				catch
				{
				}
			}
			return false;
		}

		#endregion

		#region ICompilableQueryExpression Members

		public string SourceCode
		{
			get
			{
				return _sourceCode;
			}
		}

		#endregion
	}
}
