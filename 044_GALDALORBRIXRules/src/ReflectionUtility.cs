/*
 * Searches a type for members with a given name, widening to base classes and then to interfaces
 * when nothing is found.
 */
using System;
using System.Reflection;

namespace GALDALOR.BRIX.Rules
{
    /// <summary>
    /// Reflection helper methods.
    /// </summary>
    /// 
    internal class ReflectionUtility
    {
        /// <summary>
        /// Finds members with the given name on a type, its base types or its interfaces.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="memberName"></param>
        /// 
        /// <returns>Members found</returns>
        /// 

        public static MemberInfo[] FindTypeMember(Type type, string memberName)
        {
            Type elementType;

            // For a by-reference type such as int&, the search runs on the referenced type int
            // instead.
            if (type.IsByRef && type.HasElementType && !type.IsArray)
            {
                elementType = type.GetElementType();
            }
            else elementType = type;

            Type baseType = elementType.BaseType;
            MemberInfo[] members = elementType.GetMember(memberName);

            // Recursion up the base chain stops at a type whose BaseType is null, such as object
            // or an interface.
            if (members.Length == 0 && baseType != null)
            {
                members = FindTypeMember(elementType.BaseType, memberName);
            }

            // Interfaces are tried in GetInterfaces order, each with its own inherited interfaces,
            // and the first non-empty result wins; if none match, an empty array is returned.
            if (members == null || members.Length == 0)
            {
                Type[] iTypes = elementType.GetInterfaces();
                foreach (Type iType in iTypes)
                {
                    members = iType.GetMember(memberName);
                    if (members.Length == 0)
                        members = FindTypeMember(iType, memberName);
                    if (members.Length > 0) break;
                }
            }

            return members;
        }
    }
}
