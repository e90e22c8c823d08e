/*
 * Reflection helpers used by EnumerationExtension. FilterOnBrowsableAttribute keeps each item of a
 * sequence unless the public static field named by the item's ToString carries Browsable(false).
 * GetCustomAttributes<T> is a typed wrapper over the non-generic reflection call.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    public static class ReflectionExtensions
    {
        public static List<object> FilterOnBrowsableAttribute<T>(this T arr) where T : IEnumerable
        {
            var result = new List<object>();
            foreach (var item in arr)
            {
                // For enum values, ToString gives the member name, so this finds the declaring
                // field.
                var fi = item.GetType().GetField(item.ToString(), BindingFlags.GetField | BindingFlags.Static | BindingFlags.Public);
                if (fi != null)
                {
                    var attribute = fi.GetCustomAttributes<System.ComponentModel.BrowsableAttribute>(true).FirstOrDefault();
                    if (attribute != null)
                    {
                        if (attribute.Browsable)
                        {
                            result.Add(item);
                        }
                    }
                    else
                    {
                        // Items with no Browsable attribute, or whose type has no matching field,
                        // are kept.
                        result.Add(item);
                    }
                }
                else
                {
                    result.Add(item);
                }
            }

            return result;
        }

        public static IEnumerable<T> GetCustomAttributes<T>(this FieldInfo fieldInfo, bool inherit)
        {
            // The cast holds because the reflection call returns only attributes of type T.
            return fieldInfo.GetCustomAttributes(typeof(T), inherit).Cast<T>();
        }
    }
}
