/*
 * Converts enum values to and from text, including flag combinations. It also provides the
 * type-keyed table of converters for images, button image sets, colours and fonts.
 */
using System;
using System.Drawing;

namespace BraviVia.Spezi.Themes.TypeConverters
{
	public class CombinedEnumConverter: ICustomConverter
	{
		private Type m_type;

		public CombinedEnumConverter(Type type) 
		{
			m_type = type;
		}

		public object FromString(string s) 
		{
			// Parts are counted before empties are dropped, so "Top, Left" yields three parts. On
			// a non-Flags enum, even a single name with a trailing space throws. Flag parts are
			// ORed together.
			string [] parts = s.Split(",;| ".ToCharArray());
			if(parts.GetLength(0)>1 && !m_type.IsDefined(typeof(FlagsAttribute), true))
				throw new Exception(
					string.Format(
					"\nThe Type '{1}' doesn't support bitwise combination.\nArgument: '{0}'", s, m_type));
			int result = 0;
			foreach(string strval in parts)
			{
				if(strval!=string.Empty) result |= (int)Enum.Parse(m_type, strval, true);
			}
			return Enum.ToObject(m_type, result);
		}

		string ICustomConverter.ToString(object obj) 
		{
			return Enum.Format(obj.GetType(), obj, "G");
		}
	}

	public class CustomConverters: System.Collections.Hashtable
	{
		public CustomConverters() 
		{
			ImageConverter imgConv = new ImageConverter();		
			Add(typeof(Image), imgConv);
			Add(typeof(BraviVia.Misc.Windows.Forms.ButtonImages), new ImagesConverter(imgConv));
			Add(typeof(Color), new ColorConverter());
			Add(typeof(Font), new FontConverter());
		}
		public ICustomConverter this[Type type] 
		{
			get {return base[type] as ICustomConverter;}
			set {base[type] = value;}
		}
	}
}
