using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using BraviVia.QUASL;

namespace BraviVia.PMC.Base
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
	/// Loads the program's plug-in assemblies and holds one instance of each of their component
	/// classes (public, not abstract, IComponent but no window control, parameterless constructor).
	/// Components are made by InitializeComponents, or at once for an assembly loaded after it; each
	/// component's public InitializePMCComponent / ShutdownPMCComponent method, where it has one, is
	/// called by InitializeComponents / ShutdownComponents.
	/// </summary>
	public class PluginManager
	{
		private static PluginManager _instance = null;

		private ArrayList _ignorePatterns = new ArrayList();
		private ArrayList _assemblies = new ArrayList();
		private ArrayList _created = new ArrayList();
		private ArrayList _components = new ArrayList();
		private bool _initialized = false;

		protected PluginManager()
		{
		}

		public static PluginManager Instance
		{
			get
			{
				if (_instance == null)
					_instance = new PluginManager();
				return _instance;
			}
		}

		/// <summary>
		/// File name beginnings (case ignored) of the assemblies that are not loaded from a folder.
		/// </summary>
		public ArrayList IgnorePatterns
		{
			get { return _ignorePatterns; }
		}

		/// <summary>
		/// Loads every assembly FilePattern matches in the folder, but those IgnorePatterns name.
		/// </summary>
		public void LocatePlugins(string path)
		{
			foreach (string file in Directory.GetFiles(path, FilePattern))
			{
				if (!IsIgnored(Path.GetFileName(file)))
					LoadPlugin(file);
			}
		}

		public void LoadPlugins(string path)
		{
			LocatePlugins(path);
		}

		/// <summary>
		/// Loads one assembly (a relative path counts from the current folder) and makes its components,
		/// so that they can be found at once; once the components are initialized, they are initialized too.
		/// </summary>
		public void LoadPlugin(string path)
		{
			Assembly asm = LoadAssembly(Path.GetFullPath(path));
			if (asm == null || _assemblies.Contains(asm))
				return;
			_assemblies.Add(asm);
			ArrayList made = CreateComponents(asm);
			if (_initialized)
				InitializeComponents(made);
		}

		public void InitializeComponents()
		{
			foreach (Assembly asm in _assemblies.ToArray())
				CreateComponents(asm);
			_initialized = true;
			InitializeComponents(_components);
		}

		public void ShutdownComponents()
		{
			CallComponents(_components, "ShutdownPMCComponent");
		}

		public void AddComponent(object component)
		{
			if (!_components.Contains(component))
				_components.Add(component);
		}

		public void RemoveComponent(object component)
		{
			_components.Remove(component);
		}

		/// <summary>
		/// The components that are instances of the type (class or interface).
		/// </summary>
		public ArrayList FindComponents(Type type)
		{
			ArrayList found = new ArrayList();
			foreach (object component in _components.ToArray())
			{
				if (type.IsInstanceOfType(component))
					found.Add(component);
			}
			return found;
		}

		/// <summary>
		/// The components whose class has the full name given.
		/// </summary>
		public ArrayList FindComponents(string className)
		{
			ArrayList found = new ArrayList();
			foreach (object component in _components.ToArray())
			{
				if (component.GetType().FullName == className)
					found.Add(component);
			}
			return found;
		}

		public IComponentTestResultCollection TestComponents()
		{
			return ComponentTestHelper.TestComponents(_components.ToArray());
		}

		private bool IsIgnored(string fileName)
		{
			foreach (string pattern in _ignorePatterns)
			{
				if (fileName.StartsWith(pattern, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Makes the components of an assembly once; a class whose constructor throws is left out.
		/// </summary>
		private ArrayList CreateComponents(Assembly asm)
		{
			ArrayList made = new ArrayList();
			if (_created.Contains(asm))
				return made;
			_created.Add(asm);
			foreach (Type t in GetTypes(asm))
			{
				if (!t.IsClass || t.IsAbstract || t.ContainsGenericParameters
					|| !typeof(IComponent).IsAssignableFrom(t) || typeof(System.Windows.Forms.Control).IsAssignableFrom(t)
					|| t.GetConstructor(Type.EmptyTypes) == null)
					continue;
				try
				{
					object component = CreateInstance(t, null);
					AddComponent(component);
					made.Add(component);
				}
				catch (Exception e)
				{
					PTrace.DERR(PTraceConfig.PluginManagerTraceModule, t.FullName + ": " + e.Message);
				}
			}
			return made;
		}

		private void InitializeComponents(ICollection components)
		{
			CallComponents(components, "InitializePMCComponent");
		}

		/// <summary>
		/// Calls the parameterless public method of that name on each component that has one; the
		/// list is copied first, as components add and remove components while being called.
		/// </summary>
		private void CallComponents(ICollection components, string methodName)
		{
			foreach (object component in new ArrayList(components))
			{
				MethodInfo method = component.GetType().GetMethod(methodName, Type.EmptyTypes);
				if (method == null)
					continue;
				try
				{
					method.Invoke(component, null);
				}
				catch (Exception e)
				{
					PTrace.DERR(PTraceConfig.PluginManagerTraceModule, component.GetType().FullName + "." + methodName + ": " + (e.InnerException != null ? e.InnerException : e).Message);
				}
			}
		}

		#region static plug-in types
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
				Assembly asm = LoadAssembly(file);
				if (asm == null)
					continue;
				foreach (Type t in GetTypes(asm))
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

		/// <summary>
		/// Null for a file that is no loadable assembly.
		/// </summary>
		private static Assembly LoadAssembly(string file)
		{
			try
			{
				return Assembly.LoadFrom(file);
			}
			catch (Exception e)
			{
				PTrace.D2(PTraceConfig.PluginManagerTraceModule, file + ": " + e.Message);
				return null;
			}
		}

		/// <summary>
		/// The exported types; none when the assembly's references can't be resolved.
		/// </summary>
		private static Type[] GetTypes(Assembly asm)
		{
			try
			{
				return asm.GetExportedTypes();
			}
			catch (Exception e)
			{
				PTrace.D2(PTraceConfig.PluginManagerTraceModule, asm.FullName + ": " + e.Message);
				return Type.EmptyTypes;
			}
		}
		#endregion
	}
}
