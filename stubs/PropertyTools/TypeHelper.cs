// Stand-in for the PropertyTools library (PropertyTools.Wpf.TypeHelper): the element type of a list type.
using System;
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
    }
}
