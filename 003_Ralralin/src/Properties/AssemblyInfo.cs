using System.Reflection;

// Read by Utilities (GetProductName, ProductNameVersionCpu, ...) for the splash screen, the About box
// and the author tag of the AVI files; the version is the one the source tree named (its former folder CameraMix-RalraLinApp-2.7.0.36297).
[assembly: AssemblyTitle("CameraMix")]
[assembly: AssemblyProduct("CameraMix")]
[assembly: AssemblyTrademark("CameraMix")]
[assembly: AssemblyVersion("2.7.0.36297")]
[assembly: AssemblyFileVersion("2.7.0.36297")]
