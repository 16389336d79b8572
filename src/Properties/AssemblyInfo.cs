using System.Reflection;
using Agilent.SYVOTOR.NPR;

[assembly: AssemblyVersion(AppVersionInfo.Version)]
[assembly: AssemblyFileVersion(AppVersionInfo.Version)]
