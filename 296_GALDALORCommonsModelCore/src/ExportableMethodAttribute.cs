/*
 * Marks a method as exportable only when a named boolean property on the object is true.
 * IsExportable reads that property by reflection from the runtime type of the given object, so the
 * check reflects the object's current state.
 */
using System;
using System.Reflection;

namespace GALDALOR.Commons.ModelCore
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportableMethodAttribute : Attribute
    {
        public ExportableMethodAttribute(string conditionalProperty)
        {
            ConditionalProperty = conditionalProperty;
        }


        public string ConditionalProperty { get; private set; }

        public bool IsExportable(object value, MethodInfo method)
        {
            if (ConditionalProperty != null)
            {
                // A null name or a name with no matching public property both end in false.
                var prop = value.GetType().GetProperty(ConditionalProperty);
                if (prop != null)
                {
                    // The property must be a bool, or the unboxing cast throws.
                    return (bool)prop.GetValue(value, null);
                }
            }
            return false;
        }
    }


}
