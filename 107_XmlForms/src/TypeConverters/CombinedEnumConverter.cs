/*
 * Parses a list of names of an enum type chosen by a subclass and ORs them into one value.
 */
using System;

namespace XmlForms.TypeConverters
{
	public class CombinedEnumConverter : ICustomConverter
	{
		private Type m_type;

		protected CombinedEnumConverter( Type type )
		{
			m_type = type;
		}
	
		object ICustomConverter.FromString( string s )
		{
			string[] anArray = s.Split( ",;| ".ToCharArray() );

			int value = 0;

			foreach ( string part in anArray )
			{
				// Empty pieces from repeated separators are skipped, and names match without
				// regard to case.
				if ( part != string.Empty )
					value |= (int)Enum.Parse( m_type, part, true );
			}

			return Enum.ToObject( m_type, value );
		}
	}
}
