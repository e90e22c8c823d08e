/*
 * Lists the assemblies loaded in the current application domain and relays each later load to
 * subscribers of AssemblyLoaded as it happens.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace OBBEBEX.Sigma.Scripting.NET
{
    [Obsolete("Use the AssemblyProvider in OBBEBEX.Sigma.Scripting.Core")]
    public class AssemblyProvider : IAssemblyProvider
    {
        public AssemblyProvider()
        {
            // Only loads after construction raise AssemblyLoaded; earlier ones appear only through
            // GetAssemblies.
            AppDomain.CurrentDomain.AssemblyLoad += OnAssemblyLoad;
        }

        public IEnumerable<Assembly> GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        private void OnAssemblyLoad(object sender, AssemblyLoadEventArgs eventArgs)
        {
            AssemblyLoaded?.Invoke(eventArgs.LoadedAssembly);
        }

        public event Action<Assembly> AssemblyLoaded;
    }
}
