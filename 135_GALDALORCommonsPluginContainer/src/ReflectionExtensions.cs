/*
 * Keeps the items of a sequence, typically enum values, unless the public static field named by
 * the item's text carries Browsable(false). Each item's field is found through its runtime type,
 * and its first BrowsableAttribute decides. Items with no such field or no attribute are kept, and
 * input order is preserved. A typed wrapper over FieldInfo.GetCustomAttributes supports the
 * attribute lookups here and in the enum markup extension.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace GALDALOR.Commons.Plugin.Container
{
    public static class ReflectionExtensions
    {
        /// <summary>
        ///     Skips values in a collection if the value has a Browable(false) attribute
        ///     Used for enums that have the attribute on certain enumerated values
        /// </summary>
        public static List<object> FilterOnBrowsableAttribute<T>(this T arr) where T : IEnumerable
        {
            var allowed = new List<object>();
            foreach (var val in arr)
            {
                // For an enum value, ToString gives the member name, which matches its public
                // static field.
                var field = val.GetType().GetField(val.ToString(), BindingFlags.Static | BindingFlags.Public | BindingFlags.GetField);
                if (field != null)
                {
                    var att = field.GetCustomAttributes<BrowsableAttribute>(true).FirstOrDefault();
                    if (att != null)
                    {
                        // Browsable(false) is the only case that drops an item.
                        if (att.Browsable)
                        {
                            allowed.Add(val);
                        }
                    }
                    else
                    {
                        allowed.Add(val);
                    }
                }
                else
                {
                    // Items whose text names no public static field, such as numbers with no enum
                    // member, are kept.
                    allowed.Add(val);
                }
            }

            return allowed;
        }

        public static IEnumerable<T> GetCustomAttributes<T>(this FieldInfo fieldInfo, bool inherit)
        {
            // Cast<T> succeeds because the reflection call returns only attributes of type T.
            return fieldInfo.GetCustomAttributes(typeof(T), inherit).Cast<T>();
        }
    }
}
