using System.Reflection;

#region ASSEMBLY INFORMATION
[assembly: AssemblyVersion("21.3.2609.1503")]
#endregion ASSEMBLY INFORMATION
