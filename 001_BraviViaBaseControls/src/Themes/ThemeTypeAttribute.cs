/*
 * Class-only attribute that stores one Type, given to its constructor and read back through Type.
 */
using System;

namespace BraviVia.BaseControls.Themes
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ThemeTypeAttribute : Attribute
	{
		public ThemeTypeAttribute(Type type)
		{
			m_Type = type;
		}

		public Type Type
		{
			get { return m_Type; }
		}

		private Type m_Type;
	}
}
