using System;
using System.Reflection;

/// <summary>
/// Declared on an assembly to name a static, parameterless method that runs when that assembly
/// loads, once Enable has been called. Several can be declared on one assembly.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, AllowMultiple=true)]
public class CallOnLoadAttribute : Attribute
{
    public CallOnLoadAttribute(string typeName, string methodName)
    {
        this.typeName = typeName;
        this.methodName = methodName;
    }

    internal readonly string typeName;
    internal readonly string methodName;

    /// <summary>
    /// Register the event handler on the current AppDomain
    /// </summary>
    public static void Enable()
    {
        Enable(false);
    }

    /// <summary>
    /// Register the event handler on the current AppDomain
    /// </summary>
    /// <remarks>
    /// Method invocation uses late binding - exceptions are not forwarded
    /// </remarks>
    public static void Enable(bool ProcessExistingAssemblies)
    {
        // Guards against adding the handler twice, which would run every method twice per load.
        if (Enabled)
            return;
        Enabled = true;
        AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(OnAssemblyLoaded);
        if (ProcessExistingAssemblies)
        {
            /* Warning: no way to guarantee the order in which assemblies were loaded */
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            // Only the assemblies loaded at this moment are processed; later ones arrive through
            // the event.
            foreach (Assembly asm in assemblies)
                OnAssemblyLoaded(null, new AssemblyLoadEventArgs(asm));
        }
    }

    /// <summary>
    /// Unregister the event handler on the current AppDomain
    /// </summary>
    public static void Disable()
    {
        if (!Enabled)
            return;
        Enabled = false;
        // A new delegate for the same static method removes the earlier subscription, because
        // delegates compare equal by target and method.
        AppDomain.CurrentDomain.AssemblyLoad -= new AssemblyLoadEventHandler(OnAssemblyLoaded);
    }

    static bool Enabled = false;

    /// <summary>
    /// Event callback for assembly load
    /// </summary>
    /// <remarks>
    /// Method invocation uses late binding - exceptions are not forwarded
    /// </remarks>
    public static void OnAssemblyLoaded(object sender, AssemblyLoadEventArgs args)
    {
        object[] attrs = args.LoadedAssembly.GetCustomAttributes(typeof(CallOnLoadAttribute), false);
        foreach (CallOnLoadAttribute attr in attrs)
        {
            try
            {
                // The type is looked up only inside the loaded assembly, so typeName must be the
                // full name of a type declared there.
                Type type = args.LoadedAssembly.GetType(attr.typeName);
                if (type == null)
                    continue;
                // The empty Type array matches only an overload with no parameters.
                MethodInfo mi = type.GetMethod(attr.methodName, 
                        BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static, 
                        null, new Type[0], null);
                if (mi == null)
                    continue;
                // Any exception from lookup or invocation is swallowed, so one failing method does
                // not stop the remaining attributes.
                mi.Invoke(null, null);
            }
            catch
            {
            }
        }
    }
}
