// Stand-in for the PropertyTools library (PropertyTools.Wpf.TypeHelper): the element type of a list type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PropertyTools.Wpf
{
    public static class TypeHelper
    {
        public static Type GetListElementType(Type listType)
        {
            if (listType.IsArray)
            {
                return listType.GetElementType();
            }

            var enumerable = listType.IsGenericType && listType.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? listType
                : listType.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable?.GetGenericArguments()[0];
        }

        /// <summary>The element type of a list; for an untyped list the type of its first item.</summary>
        public static Type GetItemType(IEnumerable list)
        {
            if (list == null)
            {
                return null;
            }

            var type = GetListElementType(list.GetType());
            if (type != null && type != typeof(object))
            {
                return type;
            }

            return list.Cast<object>().FirstOrDefault(i => i != null)?.GetType() ?? type;
        }

        /// <summary>Whether the type is, derives from or implements the other type (nullables by their underlying type).</summary>
        public static bool Is(Type type, Type other)
        {
            if (type == null || other == null)
            {
                return false;
            }

            var t = Nullable.GetUnderlyingType(type) ?? type;
            var o = Nullable.GetUnderlyingType(other) ?? other;
            return o.IsAssignableFrom(t);
        }
    }
}
