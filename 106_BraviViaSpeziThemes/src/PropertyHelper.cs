/*
 * Sets an object's public properties from name/value strings, such as a theme description
 * supplies. SetProperty walks a dotted name down to the owning object. It then turns the string
 * into the property's type by trying, in order, a named object in Theme.GlobalInstance, an image
 * file, a cached enum converter and the type's TypeConverter. ConvertToString goes the other way
 * for enums and TypeConverter types. Image paths that are not rooted are taken relative to
 * ImageDirectory.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using BraviVia.Spezi.Themes.TypeConverters;

namespace BraviVia.Spezi.Themes
{
    /// <summary>
    /// Summary description for PropertyHelper.
    /// </summary>
    public class PropertyHelper
    {
        /// <summary>
        /// IgnoreCase lets "backcolor" match a property named BackColor.
        /// </summary>
        private const BindingFlags m_flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase;

        /// <summary>
        /// The default "." resolves relative image paths against the process's current directory.
        /// </summary>
        private string m_ImageDirectory = ".";
        public string ImageDirectory
        {
            get { return m_ImageDirectory; }
            set { m_ImageDirectory = value; }
        }

        private ICustomConverter m_ImageConverter = new BraviVia.Spezi.Themes.TypeConverters.ImageConverter();
        private CustomConverters m_EnumConverters = new BraviVia.Spezi.Themes.TypeConverters.CustomConverters();

        /// <summary>
        /// Returns true after setting the value, and false when the property is missing or the
        /// string converts to null. A converted object of the wrong type throws instead.
        /// </summary>
        public bool SetProperty(object obj, string propname, string strVal)
        {
            // After this call, obj and propname name the last link of a dotted path; e.g.
            // "Header.Font" on a panel becomes property "Font" of the panel's Header object.
            GetSubPropertyData(ref obj, ref propname);

            PropertyInfo pi = obj.GetType().GetProperty(propname, m_flags);

            // property not found
            if (pi == null) return false;

            Type type = pi.PropertyType;

            // theme object overrides
            object customProp = Theme.GlobalInstance.GetObject(type, strVal);

            // other
            if (customProp == null)
            {
                customProp = ConvertFromString(type, strVal);
            }

            // property set
            if (customProp != null)
            {
                // A theme object found by name can have any type, so the type is checked here
                // before SetValue.
                if (!type.IsAssignableFrom(customProp.GetType()))
                    throw new Exception(string.Format(
                        "\nObject type\n'{0}'\ncannot be converted to target type\n'{1}'." +
                        "\n\nPropertyName:\t'{2}'" +
                        "\nOwner type:\t'{3}'"
                        , customProp.GetType().FullName, type.FullName
                        , propname
                        , obj.GetType().FullName
                        ));

                pi.SetValue(obj, customProp, null);
                return true;
            }

            return false;
        }

        private ICustomConverter GetEnumConverter(Type type)
        {
            if (!type.IsEnum) return null;

            // Each enum type's converter is built once and kept in m_EnumConverters for later
            // calls.
            ICustomConverter ec = m_EnumConverters[type];
            if (ec == null)
            {
                ec = new CombinedEnumConverter(type);
                m_EnumConverters.Add(type, ec);
            }
            return ec;
        }

        /// <summary>
        /// Returns the first non-null result of the chain. For Image-typed targets, a missing file
        /// throws FileNotFoundException instead of falling through to the later steps.
        /// </summary>
        public object ConvertFromString(Type type, string strVal)
        {
            object convVal;

            // use custom converter for all objects we've defined a theme for
            convVal = Theme.GlobalInstance.GetObject(type, strVal);
            if (convVal != null) return convVal;

            // use image converter
            convVal = ConvertImage(type, strVal);
            if (convVal != null) return convVal;

            // use enum converter
            convVal = ConvertEnum(type, strVal);
            if (convVal != null) return convVal;

            // ask TypeConverter
            if (type == typeof(object)) return strVal;
            // An object-typed property receives the raw string unconverted. Other types are parsed
            // with the invariant culture, e.g. "10, 20" for a Point.
            TypeConverter tc = TypeDescriptor.GetConverter(type);
            if (tc != null) return tc.ConvertFromInvariantString(strVal);

            return null;
        }

        /// <summary>
        /// obj must not be null, because its runtime type chooses the converter.
        /// </summary>
        public string ConvertToString(object obj)
        {
            Type type = obj.GetType();

            // use enum converter
            ICustomConverter enc = GetEnumConverter(type);
            if (enc != null) return enc.ToString(obj);

            // ask TypeConverter
            TypeConverter tc = TypeDescriptor.GetConverter(type);
            if (tc != null) return tc.ConvertToInvariantString(obj);

            return null;
        }

        private object ConvertImage(Type type, string strVal)
        {
            // A non-Image target returns null at once, so the caller moves on to the enum step.
            if (!typeof(Image).IsAssignableFrom(type)) return null;

            // convert relative path to absolute path
            if (!Path.IsPathRooted(strVal))
            {
                // With the default directory, "btn.png" becomes ".\btn.png" on Windows.
                strVal = Path.Combine(m_ImageDirectory, strVal);
            }

            // create the image
            object img = m_ImageConverter.FromString(strVal);
            if (img == null) throw new FileNotFoundException(string.Format("Image file {0} not found.", strVal), strVal);

            // return image
            return img;
        }


        private object ConvertEnum(Type type, string strVal)
        {
            ICustomConverter enumConv = GetEnumConverter(type);
            if (enumConv == null) return null;
            return enumConv.FromString(strVal);
        }

        private static void GetSubPropertyData(ref object owner, ref string propname)
        {
            // use sub-property notation?
            string[] propchain = propname.Split(".".ToCharArray());
            // Index of the final segment. A plain name gives 0, which skips the loop and leaves
            // owner and propname unchanged.
            int proplen = propchain.Length - 1;

            // navigate down
            //  InfoBox=Container.Header.GradientStart 
            // -> Container = GetProperty(InfoBox)
            //  -> SubCont1 = Container.GetProperty(Header)
            //   -> InfoBox = SubCont1.GetProperty(GradientStart)
            object theOwner = owner;
            for (int i = 0; i < proplen; ++i)
            {
                // If a link is missing, the method returns with owner and propname untouched.
                // SetProperty then looks up the whole dotted name, finds nothing and returns
                // false.
                PropertyInfo pi = theOwner.GetType().GetProperty(propchain[i], m_flags);

                // can't do further navigation
                if (pi == null) return;
                theOwner = pi.GetValue(theOwner, null);
            }

            // the sub-property yielded no object
            if (theOwner == null) throw new Exception(string.Format("\nSub-Property '{0}' not found in '{1}'.", propname, owner));

            // set owner + property to sub-property
            owner = theOwner;
            propname = propchain[proplen];
        }
    }
}
