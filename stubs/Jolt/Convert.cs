// Stand-in for the Jolt library's Convert (Jolt is not served by a registry): builds the XML doc
// comment member ids (as the C# compiler writes them) of types and members.
using System;
using System.Linq;
using System.Reflection;

namespace Jolt
{
    public static class Convert
    {
        public static string ToXmlDocCommentMember(Type type)
        {
            return "T:" + TypeName(type);
        }

        public static string ToXmlDocCommentMember(FieldInfo field)
        {
            return "F:" + TypeName(field.DeclaringType) + "." + field.Name;
        }

        public static string ToXmlDocCommentMember(EventInfo eventInfo)
        {
            return "E:" + TypeName(eventInfo.DeclaringType) + "." + eventInfo.Name;
        }

        public static string ToXmlDocCommentMember(PropertyInfo property)
        {
            return "P:" + TypeName(property.DeclaringType) + "." + property.Name + Parameters(property.GetIndexParameters());
        }

        public static string ToXmlDocCommentMember(MethodBase method)
        {
            string name = method.IsConstructor ? (method.IsStatic ? "#cctor" : "#ctor") : method.Name;
            if (method.IsGenericMethod)
                name += "``" + method.GetGenericArguments().Length;
            string id = "M:" + TypeName(method.DeclaringType) + "." + name + Parameters(method.GetParameters());
            var mi = method as MethodInfo;
            if (mi != null && (method.Name == "op_Implicit" || method.Name == "op_Explicit"))
                id += "~" + ParameterTypeName(mi.ReturnType);
            return id;
        }

        private static string Parameters(ParameterInfo[] parameters)
        {
            if (parameters.Length == 0)
                return "";
            return "(" + string.Join(",", parameters.Select(p => ParameterTypeName(p.ParameterType))) + ")";
        }

        /// <summary>Name of a type's definition: namespace, nesting with '.', generic arity with '`'.</summary>
        private static string TypeName(Type type)
        {
            if (type.IsGenericType && !type.IsGenericTypeDefinition)
                type = type.GetGenericTypeDefinition();
            string prefix = type.IsNested ? TypeName(type.DeclaringType) + "." : (string.IsNullOrEmpty(type.Namespace) ? "" : type.Namespace + ".");
            return prefix + type.Name;
        }

        /// <summary>Name of a parameter type: generic arguments in braces, generic parameters as `n or ``n.</summary>
        private static string ParameterTypeName(Type type)
        {
            if (type.IsByRef)
                return ParameterTypeName(type.GetElementType()) + "@";
            if (type.IsPointer)
                return ParameterTypeName(type.GetElementType()) + "*";
            if (type.IsArray)
            {
                int rank = type.GetArrayRank();
                string dims = rank == 1 ? "[]" : "[" + string.Join(",", Enumerable.Repeat("0:", rank)) + "]";
                return ParameterTypeName(type.GetElementType()) + dims;
            }
            if (type.IsGenericParameter)
                return (type.DeclaringMethod != null ? "``" : "`") + type.GenericParameterPosition;
            if (type.IsGenericType)
            {
                Type definition = type.GetGenericTypeDefinition();
                string name = TypeName(definition);
                name = name.Substring(0, name.LastIndexOf('`'));
                return name + "{" + string.Join(",", type.GetGenericArguments().Select(ParameterTypeName)) + "}";
            }
            return TypeName(type);
        }
    }
}
