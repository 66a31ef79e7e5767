using System;
using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Misc.IO")]
[assembly: AssemblyDescription("Generic I/O utilities")]
[assembly: AssemblyCompany("BraviVia")]
[assembly: AssemblyProduct("Misc Utils")]
[assembly: AssemblyCopyright("BraviVia, 2009-2015. All rights reserved.")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: ComVisible(false)]
[assembly: CLSCompliant(true)]
[assembly: Guid("2fbb8d9a-af88-4c53-8590-72c877678a40")]
[assembly: AssemblyVersion("1.1.0.0")]
[assembly: AssemblyFileVersion("1.1.0.0")]
[assembly: AssemblyInformationalVersion("1.1.0.0")]

#if DEBUG
[assembly: AssemblyConfiguration("Debug")]
#else
[assembly: AssemblyConfiguration("Release")]
#endif
