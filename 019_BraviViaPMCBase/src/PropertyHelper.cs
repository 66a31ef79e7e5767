/*
 * Reflection helpers that read and write an object's public properties by name and read attributes
 * from them. Each method looks the property up on the object's runtime type and scans its custom
 * attributes, inherited ones included, for the first match.
 */
using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;

namespace BraviVia.PMC.Base
{
    public class PropertyHelper
    {
        /// <summary>
        /// Returns the names of the public properties that IsBrowsable accepts, in the order
        /// reflection lists them; if none qualify, the result is an empty array.
        /// </summary>
        public static string[] GetBrowsableProperties(object obj)
        {
            ArrayList lst = new ArrayList();

            PropertyInfo[] properties = obj.GetType().GetProperties();

            foreach (PropertyInfo property in properties)
            {
                if (IsBrowsable(property))
                {
                    lst.Add(property.Name);
                }
            }

            return (string[])lst.ToArray(typeof(string));
        }

        /// <summary>
        /// Filters only by category; Browsable is not checked here. A property without a
        /// CategoryAttribute gives null from GetCategory, so passing null selects every
        /// uncategorized property.
        /// </summary>
        public static string[] GetBrowsableProperties(object obj, string category)
        {
            ArrayList lst = new ArrayList();

            PropertyInfo[] properties = obj.GetType().GetProperties();

            foreach (PropertyInfo property in properties)
            {
                // Any exception while looking up a property's attributes, for example GetProperty
                // failing on overloaded indexers that share a name, just leaves that property out.
                try
                {
                    if (category == GetCategory(obj, property.Name))
                    {
                        lst.Add(property.Name);
                    }
                }
                catch
                {
                }
            }

            return (string[])lst.ToArray(typeof(string));
        }

        /// <summary>
        /// An explicit BrowsableAttribute decides the result wherever it appears in the list;
        /// without one, a property counts only if it has a CategoryAttribute. Example:
        /// [Category("X")] alone gives true, while [Category("X")][Browsable(false)] gives false.
        /// </summary>
        private static bool IsBrowsable(PropertyInfo property)
        {
            bool hasCategory = false;
            object[] attributes = property.GetCustomAttributes(true);

            foreach (object attribute in attributes)
            {
                if (attribute is BrowsableAttribute)
                {
                    return (attribute as BrowsableAttribute).Browsable;
                }

                if (attribute is CategoryAttribute)
                {
                    hasCategory = true;
                }
            }

            return hasCategory;
        }

        /// <summary>
        /// Returns false instead of throwing when the lookup fails, such as with a null object or
        /// name, or an ambiguous name.
        /// </summary>
        public static bool HasProperty(object obj, string propertyName)
        {
            try
            {
                return obj.GetType().GetProperty(propertyName) != null;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// An unknown name makes GetProperty return null, so this throws NullReferenceException; an
        /// exception from the getter comes back wrapped in TargetInvocationException.
        /// </summary>
        public static object GetValue(object obj, string propertyName)
        {
            return obj.GetType().GetProperty(propertyName).GetValue(obj, null);
        }

        /// <summary>
        /// Uses the same lookup as GetValue; a property without a setter makes SetValue throw
        /// ArgumentException.
        /// </summary>
        public static void SetValue(object obj, string propertyName, object value)
        {
            obj.GetType().GetProperty(propertyName).SetValue(obj, value, null);
        }

        /// <summary>
        /// Returns the first CategoryAttribute's text, or null when there is none; an unknown name
        /// throws, as in GetValue.
        /// </summary>
        public static string GetCategory(object obj, string propertyName)
        {
            PropertyInfo prop = obj.GetType().GetProperty(propertyName);

            object[] attributes = prop.GetCustomAttributes(true);

            foreach (object attribute in attributes)
            {
                if (attribute is CategoryAttribute)
                {
                    return (attribute as CategoryAttribute).Category;
                }
            }

            return null;
        }

        public static string GetDescription(object obj, string propertyName)
        {
            PropertyInfo prop = obj.GetType().GetProperty(propertyName);

            object[] attributes = prop.GetCustomAttributes(true);

            foreach (object attribute in attributes)
            {
                if (attribute is DescriptionAttribute)
                {
                    return (attribute as DescriptionAttribute).Description;
                }
            }

            return null;
        }

        /// <summary>
        /// Matches with IsInstanceOfType, so an attribute derived from attributeType also counts;
        /// returns the first match, or null.
        /// </summary>
        public static object GetAttribute(object obj, string propertyName, Type attributeType)
        {
            PropertyInfo prop = obj.GetType().GetProperty(propertyName);

            object[] attributes = prop.GetCustomAttributes(true);

            foreach (object attribute in attributes)
            {
                if (attributeType.IsInstanceOfType(attribute))
                {
                    return attribute;
                }
            }

            return null;
        }
    }
}
