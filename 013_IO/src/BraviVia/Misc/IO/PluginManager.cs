using System;
using System.Collections;
using System.IO;
using System.Reflection;

namespace BraviVia.Misc.IO
{
    /// <summary>
    /// Which types of a plug-in assembly are looked at: Public, its exported types.
    /// </summary>
    public enum PluginTrustLevel
    {
        Public
    }

    /// <summary>
    /// How a plug-in type is matched: InterfaceOnly, it implements the interface asked for.
    /// </summary>
    public enum PluginCriteria
    {
        InterfaceOnly
    }

    /// <summary>
    /// Loads the plug-in assemblies found by FilePattern in the folder FullTrustPath and creates
    /// instances of their types.
    /// </summary>
    public class PluginManager
    {
        private PluginManager()
        {
        }

        /// <summary>
        /// Folder searched for plug-in assemblies; the application's folder at first.
        /// </summary>
        public static string FullTrustPath = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// File name pattern of the plug-in assemblies, wildcards allowed.
        /// </summary>
        public static string FilePattern = "*.dll";

        /// <summary>
        /// Loads every assembly FilePattern matches in FullTrustPath and returns its exported types
        /// that implement the interface type.
        /// </summary>
        public static Type[] LoadPluginTypes(PluginTrustLevel trustLevel, PluginCriteria criteria, Type type)
        {
            ArrayList types = new ArrayList();
            foreach (string file in Directory.GetFiles(FullTrustPath, FilePattern))
            {
                Assembly asm = Assembly.LoadFrom(file);
                foreach (Type t in asm.GetExportedTypes())
                {
                    if (Array.IndexOf(t.GetInterfaces(), type) >= 0)
                        types.Add(t);
                }
            }
            return (Type[])types.ToArray(typeof(Type));
        }

        /// <summary>
        /// Creates an instance of type with the constructor that fits args (null: the default
        /// constructor).
        /// </summary>
        public static object CreateInstance(Type type, object[] args)
        {
            return Activator.CreateInstance(type, args);
        }
    }
}
