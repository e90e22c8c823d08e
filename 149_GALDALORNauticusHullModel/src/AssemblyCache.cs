/*
 * Caches compiled assemblies and generated class names in static, process-wide dictionaries keyed
 * by the full script text. Assembly lookup and storage are skipped while caching is disabled. Name
 * assignment ignores that switch.
 */
using System.Collections.Generic;
using System.Reflection;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class AssemblyCache
    {
        /// <summary>
        /// Next suffix for generated names: the first new script gets "jsfunction1", the next
        /// "jsfunction2".
        /// </summary>
        private static int classCounter = 1;
        private static Dictionary<string, Assembly> assemblyDict = new Dictionary<string, Assembly>();
        private static Dictionary<string, string> scriptToFunctionName = new Dictionary<string, string>();
        private static bool enableCache = true;

        public static bool EnableCache
        {
            set { enableCache = value; }
            get { return enableCache; }
        }

        /// <summary>
        /// Clears only assemblies; script-to-name mappings and the counter survive, so a script
        /// keeps its name.
        /// </summary>
        public static void ClearCache() {
            assemblyDict.Clear();
        }

        public static Assembly GetCompiledAssembly(string script)
        {
            if (!enableCache) {
                return null;
            }
            // Null means either caching is off or nothing is stored yet.
            return !assemblyDict.ContainsKey(script) ? null : assemblyDict[script];
        }

        public static void AddAssembly(string script, Assembly assembly)
        {
            if (!enableCache) {
                return;
            }
            // The first assembly stored for a script is kept and later ones are ignored.
            if (!assemblyDict.ContainsKey(script)) {
                assemblyDict.Add(script, assembly);
            }
        }

        /// <summary>
        /// Repeated calls with identical text return the same name.
        /// </summary>
        public static string GetClassName(string script)
        {
            if (!scriptToFunctionName.ContainsKey(script)) {
                string className = "jsfunction" + classCounter;
                classCounter++;
                scriptToFunctionName.Add(script, className);
            }
            return scriptToFunctionName[script];
        }
    }
}
