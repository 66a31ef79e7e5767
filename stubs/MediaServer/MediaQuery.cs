// Stands in for the media server's queries: IPMediaQuery (the items of one type that meet a
// condition) and IPMediaPropertyQuery (the distinct values of one property of those items), run on
// the records of the media database. The condition is the piece of SQL the clients write:
// comparisons (=, <>, <, <=, >, >=, LIKE with % _ [...]) of properties ("$IPPropertiesTags.Album",
// "PropertiesBase.StoragePath", "ID": the part after the last dot names it), of Day(), Month() and
// Year() of a date, of numbers and of 'text' ('' for a quote), joined by AND, OR and parentheses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace BraviVia.MediaServer
{
	public enum DefinedQueryCondition
	{
		ExcludeTrashed,
		LastImported,
		Favourites,
		LastUsed,
		MediaItem_ValidOnly,
		MediaItem_LastImported,
		MediaItem_Favourite,
		MediaItem_NewlyAdded
	}

	public class MediaDbAdapter
	{
		/// <summary>
		/// Doubles quotes and brackets LIKE's wildcards %, _ and [, so the text matches only itself.
		/// </summary>
		public static string EscapeQueryStringForLike(string value)
		{
			return value.Replace("[", "[[]").Replace("%", "[%]").Replace("_", "[_]").Replace("'", "''");
		}
	}

	public interface IPMediaQuery
	{
		ItemTypes QueryItemType { get; set; }
		string ExtendedCondition { get; set; }
		string Sorting { get; set; }
		int Limit { get; set; }
		int Count { get; }
		object this[int index] { get; }
		void SetDefinedCondition(DefinedQueryCondition condition, object parameter);
		void Execute();
	}

	public interface IPMediaPropertyQuery
	{
		ItemTypes QueryItemType { get; set; }
		string PropertyName { get; set; }
		string ExtendedCondition { get; set; }
		bool SortAscending { get; set; }
		int Limit { get; set; }
		int Count { get; }
		object this[int index] { get; }
		void Execute();
	}

	public abstract class MediaQueryBase
	{
		protected MediaDatabase _database;
		protected ArrayList _results = new ArrayList();
		protected List<DefinedQueryCondition> _defined = new List<DefinedQueryCondition>();
		private ItemTypes _type = ItemTypes.Unknown;
		private string _condition = null;
		private int _limit = 0;

		protected MediaQueryBase(MediaDatabase database)
		{
			_database = database;
		}

		public ItemTypes QueryItemType { get { return _type; } set { _type = value; } }
		public string ExtendedCondition { get { return _condition; } set { _condition = value; } }
		public int Limit { get { return _limit; } set { _limit = value; } }
		public int Count { get { return _results.Count; } }
		public object this[int index] { get { return _results[index]; } }

		/// <summary>
		/// The records of the query's type that meet the condition and the defined conditions:
		/// ExcludeTrashed and ValidOnly leave out missing files, LastImported keeps the last import,
		/// Favourites the items played, LastUsed the items with a play date.
		/// </summary>
		protected List<MediaItem> Select()
		{
			Func<MediaItem, object> condition = (_condition == null || _condition.Trim() == "") ? null : new Condition(_condition).Parse();
			List<MediaItem> found = new List<MediaItem>();
			foreach (MediaItem m in _database.Items)
			{
				if (m.ItemType != _type || (condition != null && !(bool)condition(m)))
					continue;
				bool keep = true;
				foreach (DefinedQueryCondition defined in _defined)
				{
					switch (defined)
					{
						case DefinedQueryCondition.ExcludeTrashed:
						case DefinedQueryCondition.MediaItem_ValidOnly:
							keep &= (m.Info & InfoFlags.Missing) == 0;
							break;
						case DefinedQueryCondition.LastImported:
						case DefinedQueryCondition.MediaItem_LastImported:
							keep &= Equals(m["AddTransactionID"], _database.LastImport);
							break;
						case DefinedQueryCondition.Favourites:
						case DefinedQueryCondition.MediaItem_Favourite:
							keep &= m.PlayCount > 0;
							break;
						case DefinedQueryCondition.LastUsed:
							keep &= m.PlayDate > DateConstants.UnknownDate;
							break;
					}
				}
				if (keep)
					found.Add(m);
			}
			return found;
		}

		protected void Keep(IList found)
		{
			_results = new ArrayList();
			foreach (object o in found)
			{
				if (_limit > 0 && _results.Count == _limit)
					break;
				_results.Add(o is MediaItem ? ((MediaItem)o).Clone() : o);
			}
		}
	}

	public class MediaQuery : MediaQueryBase, IPMediaQuery
	{
		private string _sorting = null;

		internal MediaQuery(MediaDatabase database) : base(database)
		{
		}

		/// <summary>
		/// "Property ASC" or "Property DESC".
		/// </summary>
		public string Sorting { get { return _sorting; } set { _sorting = value; } }

		public void SetDefinedCondition(DefinedQueryCondition condition, object parameter)
		{
			_defined.Add(condition);
		}

		/// <summary>
		/// Without Sorting, favourites come most played first, the last used and newly added ones
		/// newest first.
		/// </summary>
		public void Execute()
		{
			List<MediaItem> found = Select();
			string[] sort = (_sorting != null) ? _sorting.Split(' ') : null;
			if (sort == null && (_defined.Contains(DefinedQueryCondition.Favourites) || _defined.Contains(DefinedQueryCondition.MediaItem_Favourite)))
				sort = new string[] { "PlayCount", "DESC" };
			else if (sort == null && _defined.Contains(DefinedQueryCondition.LastUsed))
				sort = new string[] { "PlayDate", "DESC" };
			else if (sort == null && _defined.Contains(DefinedQueryCondition.MediaItem_NewlyAdded))
				sort = new string[] { "DBCreationDate", "DESC" };
			if (sort != null)
			{
				int order = (sort.Length > 1 && sort[1].ToUpper() == "DESC") ? -1 : 1;
				found.Sort(delegate(MediaItem x, MediaItem y) { return order * Comparer.Default.Compare(x[sort[0]], y[sort[0]]); });
			}
			Keep(found);
		}
	}

	public class MediaPropertyQuery : MediaQueryBase, IPMediaPropertyQuery
	{
		private string _property = null;
		private bool _ascending = false;

		internal MediaPropertyQuery(MediaDatabase database) : base(database)
		{
		}

		/// <summary>
		/// A property ("$IPPropertiesTags.Genre") or a part of a date ("Year($IPPropertiesTags.CreationDate)").
		/// </summary>
		public string PropertyName { get { return _property; } set { _property = value; } }
		public bool SortAscending { get { return _ascending; } set { _ascending = value; } }

		/// <summary>
		/// Each value once, in the order met unless sorted; empty values are left out.
		/// </summary>
		public void Execute()
		{
			Func<MediaItem, object> value = new Condition(_property).Parse();
			ArrayList values = new ArrayList();
			foreach (MediaItem m in Select())
			{
				object v = value(m);
				if (v != null && v.ToString() != "" && !values.Contains(v))
					values.Add(v);
			}
			if (_ascending)
				values.Sort();
			Keep(values);
		}
	}

	/// <summary>
	/// Turns a condition (or a single value) into a function of a record.
	/// </summary>
	internal class Condition
	{
		private static Regex _tokens = new Regex(@"\s*('(?:[^']|'')*'|<>|<=|>=|[()=<>]|[^\s()=<>']+)");
		private List<string> _list = new List<string>();
		private int _pos = 0;

		internal Condition(string text)
		{
			foreach (Match m in _tokens.Matches(text))
				_list.Add(m.Groups[1].Value);
		}

		internal Func<MediaItem, object> Parse()
		{
			Func<MediaItem, object> f = Or();
			if (_pos < _list.Count)
				throw new MediaServerException("unexpected '" + _list[_pos] + "' in query condition");
			return f;
		}

		private string Peek()
		{
			return _pos < _list.Count ? _list[_pos] : "";
		}

		private bool Accept(string token)
		{
			if (string.Compare(Peek(), token, true) != 0)
				return false;
			_pos++;
			return true;
		}

		private void Expect(string token)
		{
			if (!Accept(token))
				throw new MediaServerException("'" + token + "' expected in query condition");
		}

		private Func<MediaItem, object> Or()
		{
			Func<MediaItem, object> left = And();
			while (Accept("OR"))
			{
				Func<MediaItem, object> a = left, b = And();
				left = m => (bool)a(m) || (bool)b(m);
			}
			return left;
		}

		private Func<MediaItem, object> And()
		{
			Func<MediaItem, object> left = Comparison();
			while (Accept("AND"))
			{
				Func<MediaItem, object> a = left, b = Comparison();
				left = m => (bool)a(m) && (bool)b(m);
			}
			return left;
		}

		/// <summary>
		/// A comparison, a condition in parentheses, or, where no operator follows, a single value.
		/// </summary>
		private Func<MediaItem, object> Comparison()
		{
			if (Accept("("))
			{
				Func<MediaItem, object> inner = Or();
				Expect(")");
				return inner;
			}
			Func<MediaItem, object> left = Value();
			string op = Peek().ToUpper();
			if (op != "=" && op != "<>" && op != "<" && op != "<=" && op != ">" && op != ">=" && op != "LIKE")
				return left;
			_pos++;
			Func<MediaItem, object> right = Value();
			return m => Compare(op, left(m), right(m));
		}

		private Func<MediaItem, object> Value()
		{
			string token = Peek();
			_pos++;
			double number;
			if (token.StartsWith("'"))
			{
				string text = token.Substring(1, token.Length - 2).Replace("''", "'");
				return m => text;
			}
			if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				return m => number;
			if (Accept("("))
			{
				Func<MediaItem, object> date = Value();
				Expect(")");
				string part = token.ToUpper();
				return m => part == "DAY" ? ((DateTime)date(m)).Day : part == "MONTH" ? ((DateTime)date(m)).Month : (object)((DateTime)date(m)).Year;
			}
			if (token == "" || token == ")")
				throw new MediaServerException("value expected in query condition");
			string name = token.Substring(token.LastIndexOf('.') + 1);
			return m => m[name];
		}

		private static bool Compare(string op, object a, object b)
		{
			if (a == null || b == null)
				return false;
			if (op == "LIKE")
				return Like(a.ToString(), b.ToString());
			int c;
			if (a is DateTime || b is DateTime)
				c = ToDate(a).CompareTo(ToDate(b));
			else if (a is string || b is string)
				c = string.Compare(a.ToString(), b.ToString(), true);
			else
				c = Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
			switch (op)
			{
				case "=": return c == 0;
				case "<>": return c != 0;
				case "<": return c < 0;
				case "<=": return c <= 0;
				case ">": return c > 0;
				default: return c >= 0;
			}
		}

		private static DateTime ToDate(object o)
		{
			return (o is DateTime) ? (DateTime)o : DateTime.Parse(o.ToString(), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// LIKE as SQL Server has it, without regard to case: % any text, _ one character, [...] one
		/// of the characters (or [^...] none of them).
		/// </summary>
		private static bool Like(string text, string pattern)
		{
			string regex = "";
			for (int i = 0; i < pattern.Length; i++)
			{
				int end = pattern.IndexOf(']', i + 1);
				if (pattern[i] == '%')
					regex += ".*";
				else if (pattern[i] == '_')
					regex += ".";
				else if (pattern[i] == '[' && end > i + 1)
				{
					regex += "[" + pattern.Substring(i + 1, end - i - 1).Replace("\\", "\\\\").Replace("[", "\\[") + "]";
					i = end;
				}
				else
					regex += Regex.Escape(pattern[i].ToString());
			}
			return Regex.IsMatch(text, "^" + regex + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		}
	}
}
