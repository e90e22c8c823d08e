using System;
using System.Reflection;

namespace GALDALOR.ShipRules.Common.Assemblies
{
    public interface IAssemblyWrapper
    {
        Type GetType(string typeFullName);
    }

    /// <summary>
    /// Simple assembly wrapper used by JSScriptNet to know the assembly namespace.
    /// Current assemblies have no namespace while the dynamically compiled rule assemblies does.
    /// We simply ignore the missint namespace file path.
    /// </summary>
    public class AssemblyWrapper : IAssemblyWrapper
    {
        private readonly Assembly _assembly;
        private readonly string _namespace;

        /// <summary>
        /// Adds a trailing dot if it is missing, so "Scripting" and "Scripting." behave the same.
        /// </summary>
        public AssemblyWrapper(Assembly assembly, string @namespace = "Scripting.")
        {
            _assembly = assembly;
            _namespace = @namespace.EndsWith(".") ? @namespace : @namespace + ".";
        }

        public Type GetType(string typeName)
        {
            // The plain name is tried first, and then the namespaced name. The second lookup
            // passes throwOnError true, so a type found under neither name throws instead of
            // returning null.
            return _assembly.GetType(typeName) ?? _assembly.GetType(_namespace + typeName, true);
        }
    }

}
