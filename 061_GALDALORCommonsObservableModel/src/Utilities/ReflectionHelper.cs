using System;
using System.Linq.Expressions;
using System.Reflection;

namespace GALDALOR.Commons.ObservableModel.Utilities
{
    /// <summary>
    /// Contains helper methods for using reflection.
    /// </summary>
    public static class ReflectionHelper
    {
        /// <summary>
        /// Indicates whether an element of a program contains a certain attribute.
        /// </summary>
        /// <typeparam name="T">The attribute to check again.</typeparam>
        /// <param name="conceptType">The target element.</param>
        /// <returns>A value indicating whether it contains the given attribute.</returns>
        public static bool ContainsAttribute<T>(this ICustomAttributeProvider conceptType) where T : Attribute
        {
            if (conceptType == null)
            {
                throw new ArgumentNullException("conceptType");
            }

            var attributes = conceptType.GetCustomAttributes(true);

            foreach (var attribute in attributes)
            {
                // Requires the exact type, so attributes derived from T do not match, although
                // inherited attributes are searched.
                if (attribute.GetType() == typeof(T))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the name of the member under the given expression. The expression is usually a lambda that accesses a property or method.
        /// </summary>
        /// <typeparam name="T">The type that contains the member.</typeparam>
        /// <param name="memberAccessExpression">The expression of accessing a property or method.</param>
        /// <returns>The name of the member.</returns>
        public static string GetName<T>(Expression<Func<T>> memberAccessExpression)
        {
            var expression = memberAccessExpression.Body;

            switch (memberAccessExpression.Body.NodeType)
            {
                case ExpressionType.MemberAccess:
                    return ((MemberExpression)expression).Member.Name;
                // Convert covers value-type members boxed to object, e.g. () => (object)x.Count.
                case ExpressionType.Convert:
                    var member = ((UnaryExpression)expression).Operand as MemberExpression;
                    if (member != null)
                    {
                        return member.Member.Name;
                    }
                    break;
                // For a call, only the method name is returned, not its arguments.
                case ExpressionType.Call:
                    return ((MethodCallExpression)expression).Method.Name;
            }

            // Any other expression shape returns an empty string rather than throwing.
            return string.Empty;
        }
    }
}
