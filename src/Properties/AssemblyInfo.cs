using System.Reflection;

[assembly: AssemblyTitle("GalteMex Monitor 2")]
[assembly: AssemblyCompany("SelveDor")]
[assembly: AssemblyProduct("GalteMex Monitor 2")]
[assembly: AssemblyCopyright("Copyright © SelveDor")]
[assembly: AssemblyVersion("2.0.0.0")]
[assembly: AssemblyFileVersion("2.0.0.0")]
