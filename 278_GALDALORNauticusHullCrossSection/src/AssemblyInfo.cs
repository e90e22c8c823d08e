// The model classes stand in two namespaces of this assembly; each side uses the other's.
global using GALDALOR.Nauticus.Hull.CrossSection;
global using GALDALOR.Obrezo.Hull.CrossSection;
using System.Reflection;

#region ASSEMBLY INFORMATION
[assembly: AssemblyVersion("21.3.2609.1503")]
#endregion ASSEMBLY INFORMATION
