using System;
using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("GALDERA")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyProduct("GALDERA")]
[assembly: AssemblyTrademark("")]
[assembly: CLSCompliant(false)]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("5.0.0.29112")]
