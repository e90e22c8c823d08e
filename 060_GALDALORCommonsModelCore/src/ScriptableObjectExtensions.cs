/*
 * Decides, by reflection, whether a named property of a scriptable object takes part in scripting
 * and whether it is also exported. The class's mode attribute sets the default, and defaults to
 * OptOut when the attribute is absent. The property's ScriptableAttribute can then override that
 * default. A name that matches no runtime property gives false in both checks.
 */
using System;
using System.Linq;
using System.Reflection;

namespace GALDALOR.Commons.ModelCore
{
    public static class ScriptableObjectExtensions
    {
        public static bool IsPropertyScriptable(this IScriptableObject instance, string propertyName)
        {
            var attribute = instance.GetType().GetAttribute<ScriptableModeAttribute>();
            var mode = attribute == null ? ScriptableMode.OptOut : attribute.Mode;
            var property =
                instance.GetType().GetRuntimeProperties().FirstOrDefault(x => (x.Name).Equals(propertyName));
            if (property == null)
            {
                return false;
            }

            var scriptableProperty = property.GetCustomAttribute<ScriptableAttribute>();
            // OptOut admits properties without an attribute, while OptIn requires an attribute
            // with IsScriptable set. Any other mode admits every existing property.
            switch (mode)
            {
                case ScriptableMode.OptOut:
                    return scriptableProperty == null || scriptableProperty.IsScriptable;
                case ScriptableMode.OptIn:
                    return scriptableProperty != null && scriptableProperty.IsScriptable;
                default:
                    return true;
            }
        }

        public static bool IsPropertyExportableToScript(this IScriptableObject instance, string propertyName)
        {
            var attribute = instance.GetType().GetAttribute<ScriptableModeAttribute>();
            var mode = attribute == null ? ScriptableMode.OptOut : attribute.Mode;
            var property =
                instance.GetType().GetRuntimeProperties().FirstOrDefault(x => (x.Name).Equals(propertyName));
            if (property == null)
            {
                return false;
            }

            var scriptableProperty = property.GetCustomAttribute<ScriptableAttribute>();
            switch (mode)
            {
                case ScriptableMode.OptOut:
                    // Here && binds tighter than ||. So with no attribute the result is true, and
                    // with an attribute both IsScriptable and ExportableToScript must be true. For
                    // example, IsScriptable true with ExportableToScript false gives false.
                    return scriptableProperty == null || scriptableProperty.IsScriptable && scriptableProperty.ExportableToScript;
                case ScriptableMode.OptIn:
                    return scriptableProperty != null && scriptableProperty.IsScriptable && scriptableProperty.ExportableToScript;
                default:
                    return true;
            }
        }

        private static TAttribute GetAttribute<TAttribute>(this Type type) where TAttribute : Attribute
        {
            // Attributes inherited from base classes are included. The match below is by exact
            // type, so subclasses of TAttribute are not returned.
            var customAttributes = type.GetTypeInfo().GetCustomAttributes(true).ToList();
            if (customAttributes.Any())
            {
                return
                    customAttributes
                    .Where(attribute => typeof(TAttribute) == attribute.GetType()).Select(attribute => attribute as TAttribute)
                    .FirstOrDefault();
            }

            return null;
        }
    }
}
