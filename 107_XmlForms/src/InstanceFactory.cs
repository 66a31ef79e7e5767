/*
 * Creates objects and sets their properties from type names and strings by reflection. FindType
 * resolves a name, either as given when dotted or under each registered namespace, and caches the
 * result. GetObject instantiates that type, and LinkObjects adds a child to a parent list or
 * dictionary. SetProperty follows a dotted property path and converts the string, trying a custom
 * ICustomConverter found by name before the standard TypeConverter.
 */
using System;
using System.Xml;
using System.Reflection;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;

namespace XmlForms
{
	public sealed class Keywords
	{
		public const string ControlId = "ControlID";
		public const string Name = "Name";
		public const string Using = "Using";
		public const string Class = "Class";
		public const string Mapping = "mapping";
		public const string AssemblyName = "name";
		public const string AssemblyVersion = "version";
		public const string AssemblyCulture = "culture";
		public const string AssemblyPublicKeyToken = "PublicKeyToken";
	}

	public class InstanceFactory : IInstanceSupplier
	{
		private NamespaceCollection m_namespaces = new NamespaceCollection();

		private Hashtable m_TypeCache = new Hashtable();

		public NamespaceCollection Namespaces 
		{
			get { return m_namespaces; }
			set { m_namespaces = value; }
		}

		public virtual object GetObject(string typename, XmlElement node)
		{
			object result = null;

			Type type = FindType(typename);

			if (type != null)
			{
				// Needs a public parameterless constructor; only TypeLoadException is caught,
				// which yields null, while other failures propagate.
				try	{	result = Activator.CreateInstance(type); }
				catch (TypeLoadException) {}
			}

			return result;
		}

		public virtual void LinkObjects(object parent, object obj)
		{
			if (parent != null)
			{
				Type type = parent.GetType();
				// A list takes the child via Add. A dictionary needs a CDictionaryEntry child,
				// converted to its key and value, or the cast throws. Any other parent is left
				// untouched.
				if ((type.GetInterface("IList")) != null)
				{
					IList list = (IList) parent;
					list.Add(obj);
				}
				else if ((type.GetInterface("IDictionary")) != null)
				{
					IDictionary dict = (IDictionary)parent;
					CDictionaryEntry entry = (CDictionaryEntry)obj;
					DictionaryEntry de = entry;
					dict.Add(de.Key, de.Value);
				}
			}

		}

		public virtual bool SetProperty(object obj, string propname, string val)
		{
			// For "a.b.c", cProps is 2: the loop reads a, then reads b from it, and c is set on
			// b's value; an unknown segment returns false.
			string [] props = propname.Split(".".ToCharArray());
			int cProps = props.Length - 1;

			for (int i = 0; i < cProps; i++)
			{
				PropertyInfo p = obj.GetType().GetProperty(props[i], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

				if (p == null)
				{
					return false;
				}

				obj = p.GetValue(obj, null);
			}

			propname = props[cProps];

			Type objType = obj.GetType();

			PropertyInfo prop = objType.GetProperty(propname, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

			if (prop != null)
			{
				object propval = null;

				// Custom converters are found by name: an Int32[] property looks up
				// Int32ArrayConverter through FindType, so its namespace must be registered.
				Type convType = FindConverterType(prop.PropertyType.Name);

				if (convType != null)
				{
					TypeConverters.ICustomConverter conv = Activator.CreateInstance(convType) as TypeConverters.ICustomConverter;
					if (conv != null)
					{
						propval = conv.FromString(val);
					}
				}

				// Falls back to the standard converter, parsing with the invariant culture, when
				// no custom converter applies or it returned null.
				if (propval == null)
				{
					TypeConverter conv = TypeDescriptor.GetConverter(prop.PropertyType);

					if (conv != null)
					{
						propval = conv.ConvertFromInvariantString(val);
					}
				}

				if (propval != null)
				{
					prop.SetValue(obj, propval, null);
					return true;
				}
			}

			return false;
		}

		protected Type FindType(string typename)
		{
			// A cached null counts as a miss, so names that did not resolve are searched again on
			// each call.
			Type t = (Type)m_TypeCache[typename];
			if (t != null) return t;

			Assembly [] assemblies = AppDomain.CurrentDomain.GetAssemblies();

            // A name containing a dot is taken as fully qualified.
			bool bNoDot = typename.IndexOf('.') >= 0;

            // Dotted names are tried exactly as given, case-sensitively, in each loaded assembly
            // until one holds the type.
            if (bNoDot)
            {
                foreach (Assembly a in assemblies)
                {
                    t = a.GetType(typename);
                    if (t != null) break;
                }
            }
            else
            {
                // Namespaces are tried in list order and matched case-insensitively, so when two
                // registered namespaces define the same short name, the earlier one wins.
                foreach (string ns in m_namespaces)
                {
                    string fullname = ns + "." + typename;

                    foreach (Assembly a in assemblies)
                    {
                        t = a.GetType(fullname, false, true);

                        if (t != null)
                        {
                            break;
                        }
                    }

                    if (t != null) break;
                }
            }
			
			m_TypeCache[typename] = t;

			return t;
		}

		private Type FindConverterType(string typename)
		{
			return FindType(typename.Replace("[]", "Array") + "Converter");
		}
	}
}
