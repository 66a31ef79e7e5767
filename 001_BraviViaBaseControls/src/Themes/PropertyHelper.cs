/*
 * Sets object properties from strings by name, for theme data. A dotted name is first walked down
 * to its last owner. The property is then looked up by case-insensitive public name. The string is
 * converted by trying, in order, a global theme object, an image, an enum, the raw string for
 * Object-typed properties, and finally the type's TypeConverter with invariant culture. Enum
 * converters are created once per type and kept for later calls.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.IO;

using BraviVia.Misc.Util;
using BraviVia.BaseControls.Themes;
using BraviVia.BaseControls.Themes.TypeConverters;

namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Summary description for PropertyHelper.
	/// </summary>
	public class PropertyHelper
	{
		/// <summary>
		/// Public instance properties only, matched regardless of case.
		/// </summary>
		private const BindingFlags m_flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase;

		private ImageLocations m_ImageLocations = new ImageLocations();

		private ICustomConverter m_ImageConverter = new ImageConverter();
		private CustomConverters m_EnumConverters = new CustomConverters();

		public ImageLocations ImageLocations { get { return m_ImageLocations; } }

		/// <summary>
		/// Returns false when the property is not found or the conversion yields null. Throws when
		/// the converted value cannot be assigned to the property type.
		/// </summary>
		public bool SetProperty(Object obj, string propname, string strVal )
		{
			GetSubPropertyData(ref obj, ref propname);
			PropertyInfo pi = obj.GetType().GetProperty(propname, m_flags);
			if (pi != null)
			{
				Type thisType = pi.PropertyType;
				object newVal = ConvertFromString(thisType, strVal);

				if (newVal != null)
				{
					Type valueType = newVal.GetType();
					if (!thisType.IsAssignableFrom(valueType))
					{
						string msg = "\nObject type\n'{0}'\ncannot be converted to target type\n'{1}'.\n\nPropertyName:\t'{2}'\nOwner type:\t'{3}'";
						throw new Exception(string.Format(msg, valueType.FullName, thisType.FullName, propname, obj.GetType().FullName));
					}
					pi.SetValue(obj, newVal, null);
					return true;
				}
			}
			return false;
		}

		public object ConvertFromString(Type type, string strVal)
		{
			object o;

			// A named object registered in the global theme takes priority over every other
			// conversion.
			o = Theme.GlobalInstance.GetObject(type, strVal);
			if (o != null) return o;

			if ((o = ConvertImage(type, strVal)) != null) return o;

			if ((o = ConvertEnum(type, strVal)) != null) return o;

			// Object-typed properties receive the string itself rather than a converted value.
			if (type == typeof(Object)) return strVal;

			TypeConverter tc = TypeDescriptor.GetConverter(type);
			if (tc != null) return tc.ConvertFromInvariantString(strVal);

			return null;
		}
		/// <summary>
		/// Enums use the same cached converter as ConvertEnum, so the string written here is in the
		/// form that ConvertFromString reads back.
		/// </summary>
		public string ConvertToString(object obj)
		{
			Type t = obj.GetType();

			ICustomConverter ec = GetEnumConverter(t);
			if (ec != null) return ec.ToString(obj);

			TypeConverter tc = TypeDescriptor.GetConverter(t);
			if (tc != null) return tc.ConvertToInvariantString(obj);

			return null;
		}

		#region Helper functions

		private object ConvertImage(Type type, string strVal)
		{
			if (!typeof(System.Drawing.Image).IsAssignableFrom(type)) return null;

			// A rooted path is loaded directly and throws if nothing is loaded. Any other value is
			// treated as a name and resolved through ImageLocations.
			if (Path.IsPathRooted(strVal)) // full filepath
			{
				object o = m_ImageConverter.FromString(strVal);
				if (o == null)
				{
					throw new FileNotFoundException(string.Format("Image file {0} not found.", strVal), strVal);
				}
				return o;
			}
			else
			{
				return m_ImageLocations.GetImage(strVal);
			}
		}
		private object ConvertEnum(Type type, string strVal)
		{
			ICustomConverter ccEnum = GetEnumConverter(type);
			if (ccEnum == null) return null;

			return ccEnum.FromString(strVal);
		}
		/// <summary>
		/// Returns null for non-enum types. Otherwise it returns one CombinedEnumConverter per enum
		/// type, created on first use and reused afterwards.
		/// </summary>
		private ICustomConverter GetEnumConverter(Type type)
		{
			if (!type.IsEnum) return null;

			ICustomConverter ccEnum = m_EnumConverters[type];
			if (ccEnum == null)
			{
				ccEnum = new CombinedEnumConverter(type);
				m_EnumConverters.Add(type, ccEnum);
			}
			return ccEnum;
		}

		/// <summary>
		/// Example: "Thumb.Normal.Color" walks Thumb and then Normal, leaves owner set to Normal's
		/// value, and leaves propname as "Color". If a step's property is not found, both arguments
		/// are left unchanged. Throws when the value reached at the end of the walk is null.
		/// </summary>
		private static void GetSubPropertyData(ref Object owner, ref string propname)
		{
			string[] names = propname.Split(".".ToCharArray());
			int n = names.Length - 1;
			Object o = owner;
			for (int i = 0; i < n; i++)
			{
				PropertyInfo pi = o.GetType().GetProperty(names[i], m_flags);
				if (pi == null) return;
				o = pi.GetValue(o, null);
			}
			if (o == null) throw new Exception( string.Format("\nSub-Property '{0}' not found in '{1}'.", propname, owner) );
			owner = o;
			propname = names[n];
		}
		#endregion
	}
}
