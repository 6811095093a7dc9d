using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;

[assembly: AssemblyCompany("NorviVik")]

[assembly: AssemblyCopyright("Copyright © NorviVik")]
[assembly: AssemblyFileVersion("1.0.1.0")]
[assembly: AssemblyProduct("ScoobyTV")]
[assembly: AssemblyVersion("1.0.1.0")]
[assembly: InternalsVisibleTo("Game.Tests")]
