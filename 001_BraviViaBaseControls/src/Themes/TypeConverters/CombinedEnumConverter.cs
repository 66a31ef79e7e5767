/*
 * Parses enum names, including combinations such as "Left, Top" or "Left|Top", into the enum type
 * given at construction, and prints them with Enum.Format.
 */
using System;
using System.Reflection;

namespace BraviVia.BaseControls.Themes.TypeConverters
{
	public class CombinedEnumConverter : ICustomConverter
	{
		public CombinedEnumConverter(Type type)
		{
			m_type = type;
		}

		public object FromString(string s)
		{
			string[] ss = s.Split(",;| ".ToCharArray());
			// Pieces are counted before empty ones are skipped, so even "Left," is rejected for an
			// enum without [Flags].
			if (ss.GetLength(0) > 1 && !m_type.IsDefined(typeof(FlagsAttribute), true))
				throw new Exception(string.Format("\nThe Type '{1}' doesn't support bitwise combination.\nArgument: '{0}'", s, m_type));

			int value = 0;

			foreach(string x in ss)
			{
				if (x == string.Empty) continue;
				// Names match case-insensitively and are ORed together; the unboxing cast requires
				// an enum whose underlying type is int.
				value |= (int)Enum.Parse(m_type, x, true);
			}

			return Enum.ToObject(m_type, value);
		}

		#region ICustomConverter Members

		string ICustomConverter.ToString(object obj)
		{
			return Enum.Format(obj.GetType(), obj, "G");
		}

		#endregion

		Type m_type;
	}
}
