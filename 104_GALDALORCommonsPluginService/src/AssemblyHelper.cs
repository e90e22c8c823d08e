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

        /// <summary>
        /// The type of a copied part from its clipboard text ("workspace id;&lt;?xml ...?&gt;&lt;TypeName ...&gt;"):
        /// the loaded class named as the root element of the XML, or null when the text holds no
        /// such XML or no loaded class has that name.
        /// </summary>
        public static Type GetComponentTypeFromXml(string xmlText)
        {
            int start = xmlText?.IndexOf("<?xml", StringComparison.Ordinal) ?? -1;
            if (start < 0)
            {
                return null;
            }
            string rootName;
            try
            {
                rootName = System.Xml.Linq.XDocument.Parse(xmlText.Substring(start)).Root.Name.LocalName;
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                var type = types.FirstOrDefault(t => t.Name == rootName && t.IsClass && !t.IsAbstract);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }

        private static Assembly FindLoadedAssembly(string assemblyName)
        {
            var simpleName = Path.GetFileNameWithoutExtension(assemblyName);
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == simpleName);
        }
    }
}
