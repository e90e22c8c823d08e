using System.Linq;
using System.Reflection;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules
{
    // The same class stands in StabilityRulesConfiguration.cs, which is left out (see the csproj); that file loses its
    // copy when it comes in.
    public static class ReflectionExtensionMethods
    {
        /// <summary>
        /// The GetTypes reflection method has been replaced with a GetTypeInfos method in the .NET standard 1.x class library and
        /// this extension method makes it easier to move existing code using reflections to .NET standard.
        /// </summary>
        public static System.Type[] GetTypes(this Assembly assembly)
        {
            return assembly.DefinedTypes.Select(typeInfo => typeInfo.AsType()).ToArray();
        }
    }
}
