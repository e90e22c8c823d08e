// Stand-in for the PropertyTools library (PropertyTools.Wpf.TypeHelper): the element type of a list type and the most
// derived type common to the items of a list.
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
        /// <summary>The most derived type that every non-null item is an instance of; null for no items.</summary>
        public static Type FindBiggestCommonType(IEnumerable items)
        {
            Type type = null;
            foreach (var item in items)
            {
                if (item == null)
                {
                    continue;
                }

                var itemType = item.GetType();
                type = type ?? itemType;
                while (!type.IsAssignableFrom(itemType))
                {
                    type = type.BaseType;
                }
            }

            return type;
        }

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
