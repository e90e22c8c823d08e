/*
 * Finds the properties on a type that a script may address, and records per object whether a
 * script may change each of them. The permissions live in a weak table keyed on the object, so
 * they disappear when the object is collected and do not keep it alive.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.HydroD.Analysis.Helpers
{
    /// <summary>
    /// Picks a concept's scriptable properties and records whether a script may change them on that concept.
    /// </summary>
    public static class PropertiesFilter
    {
        /// <summary>
        /// Keys are compared by reference, so two equal but distinct objects have separate
        /// permissions.
        /// </summary>
        private static readonly ConditionalWeakTable<object, Dictionary<PropertyInfo, bool>> AllowScriptChange = new();

        public static List<PropertyInfo> FilterScriptableProperties(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetCustomAttribute<ScriptableAttribute>()?.IsScriptable == true).ToList();
        }

        public static void SetAllowScriptChange(object instance, List<PropertyInfo> properties, bool allow)
        {
            // The first call for an object creates its empty table. Later calls overwrite only the
            // listed properties and keep earlier values for the others.
            var allowed = AllowScriptChange.GetOrCreateValue(instance);
            foreach (var property in properties)
                allowed[property] = allow;
        }
    }
}
