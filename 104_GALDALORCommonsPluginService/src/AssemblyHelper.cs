using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace GALDALOR.Commons.Plugin.Service
{
    /// <summary>
    /// Loads the plugin assemblies named in the plugin configuration and finds their component
    /// types. Assembly names are file names beside this assembly; they match loaded assemblies by
    /// simple name, so a path or extension in the setting is ignored.
    /// </summary>
    public static class AssemblyHelper
    {
        /// <summary>
        /// Loads the assembly file unless an assembly of that name is loaded already; a missing
        /// file is skipped, and the type lookup after it finds nothing.
        /// </summary>
        public static void LoadAssembly(string assemblyName)
        {
            if (FindLoadedAssembly(assemblyName) != null)
            {
                return;
            }
            var path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), assemblyName);
            if (File.Exists(path))
            {
                AssemblyLoadContext.Default.LoadFromAssemblyPath(path);
            }
        }

        /// <summary>
        /// The type of the loaded assembly whose full name (or short name) is given, or null.
        /// </summary>
        public static Type GetComponentTypeFromAssembly(string assemblyName, string typeFullName)
        {
            var name = typeFullName.Trim();
            return FindLoadedAssembly(assemblyName)?.GetTypes().FirstOrDefault(t => t.FullName == name || t.Name == name);
        }

        private static Assembly FindLoadedAssembly(string assemblyName)
        {
            var simpleName = Path.GetFileNameWithoutExtension(assemblyName);
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == simpleName);
        }
    }
}
