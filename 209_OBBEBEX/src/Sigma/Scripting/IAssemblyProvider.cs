using System;
using System.Collections.Generic;
using System.Reflection;

namespace OBBEBEX.Sigma.Scripting
{
    /// <summary>
    /// Supplies the assemblies that scripts can reference, and tells when another one is loaded.
    /// </summary>
    public interface IAssemblyProvider
    {
        IEnumerable<Assembly> GetAssemblies();

        event Action<Assembly> AssemblyLoaded;
    }
}
