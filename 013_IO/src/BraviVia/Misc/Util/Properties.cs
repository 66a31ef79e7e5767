using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace BraviVia.Misc.Util
{
    /// <summary>
    /// Reads properties of objects by name.
    /// </summary>
    public class Properties
    {
        /// <summary>
        /// Left out by GetDifferentProperties for controls: the name, which callers write on their
        /// own, and the parent/child links, which the nesting of the controls gives.
        /// </summary>
        public static readonly string[] WindowsFormsExcludes = { "Name", "Parent", "Controls" };

        /// <summary>
        /// The value of the public instance property of that name, matched without case; null
        /// when the object has no such property.
        /// </summary>
        public static object GetProperty(object obj, string name)
        {
            PropertyInfo pi = obj.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
            return (pi != null) ? pi.GetValue(obj, null) : null;
        }

        /// <summary>
        /// Names of the browsable, writable properties whose values differ from their defaults (as
        /// the designer tells it, ShouldSerializeValue), but those named in excludes.
        /// </summary>
        public static string[] GetDifferentProperties(object obj, string[] excludes)
        {
            ArrayList names = new ArrayList();
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(obj))
            {
                if (pd.IsReadOnly || !pd.IsBrowsable || Array.IndexOf(excludes, pd.Name) >= 0)
                    continue;
                if (pd.ShouldSerializeValue(obj))
                    names.Add(pd.Name);
            }
            return (string[])names.ToArray(typeof(string));
        }
    }
}
