/*
 * Extension helpers that read member names out of lambda expressions, pull display metadata from
 * ParameterDescriptionAttribute and CommandDescriptionAttribute, list enum values with labels, and
 * classify types as number, quantity, enum, Boolean or string. GetName sits under most argument
 * checks: a method passes a lambda over its own parameter so that the ArgumentNullException names
 * it. The attribute lookups share one shape. They fetch the attribute with GetAttribute and use
 * its string when it is non-empty. Otherwise they fall back to the member name, to DefaultFormat,
 * or to an empty string. Nothing is stored apart from the DefaultFormat constant.
 */
namespace GALDALOR.NMCP.Common.MVVM
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using GALDALOR.Brix.Units;

    /// <summary>
    /// Helper class for reflection.
    /// </summary>
    public static class ReflectionHelper
    {
        /// <summary>
        /// Default string format.
        /// </summary>
        public static readonly string DefaultFormat = "{0:0.###}";

        /// <summary>
        /// Gets attributes.
        /// </summary>
        /// <typeparam name="T">Attribute.</typeparam>
        /// <param name="conceptType">Parameter provider.</param>
        /// <returns>Custom attributes.</returns>
        public static IEnumerable<T> GetAttributes<T>(this ICustomAttributeProvider conceptType) where T : Attribute
        {
            // Because this method is an iterator, this check runs only when enumeration begins,
            // not when the method is called.
            if (conceptType == null)
            {
                // Reading a captured parameter inside an expression lambda is a member access
                // whose member carries the parameter's name, so this yields "conceptType".
                throw new ArgumentNullException(GetName(() => conceptType));
            }

            var attributes = conceptType.GetCustomAttributes(true);

            foreach (var attribute in attributes)
            {
                // IsAssignableFrom matches T and any attribute derived from it, unlike
                // GetAttribute, which needs the exact type.
                if (typeof(T).IsAssignableFrom(attribute.GetType()))
                {
                    yield return attribute as T;
                }
            }
        }

        /// <summary>
        /// Gets attribute.
        /// </summary>
        /// <typeparam name="T">Attribute.</typeparam>
        /// <param name="conceptType">Parameter provider.</param>
        /// <returns>Custom attribute.</returns>
        public static T GetAttribute<T>(this ICustomAttributeProvider conceptType) where T : Attribute
        {
            if (conceptType == null)
            {
                throw new ArgumentNullException(GetName(() => conceptType));
            }

            var attributes = conceptType.GetCustomAttributes(true);
            foreach (var attribute in attributes)
            {
                // Exact type comparison: an attribute whose type derives from T is skipped. The
                // first exact match in GetCustomAttributes order is returned.
                if (typeof(T) == attribute.GetType())
                {
                    return attribute as T;
                }
            }

            // Null when no attribute of exactly type T is present.
            return null;
        }

        /// <summary>
        /// Gets member name.
        /// </summary>
        /// <typeparam name="T">Parameter type.</typeparam>
        /// <param name="memberAccessExpression">Member access expression.</param>
        /// <returns>Member name.</returns>
        public static string GetName<T>(this Expression<Func<T>> memberAccessExpression)
        {
            if (memberAccessExpression == null)
            {
                // The lambda built here is never null, so this nested call cannot recurse again.
                throw new ArgumentNullException(GetName(() => memberAccessExpression));
            }

            var expression = memberAccessExpression.Body;
            MemberExpression memberExpression;

            switch (memberAccessExpression.Body.NodeType)
            {
                case ExpressionType.Call:
                    // A method-call body such as () => Compute() yields "Compute".
                    return ((MethodCallExpression)expression).Method.Name;
                case ExpressionType.Convert:
                    // Convert appears when the body's value is converted to T, for example an int
                    // property read through a Func of object. Unwrapping it reaches the member
                    // underneath.
                    memberExpression = ((UnaryExpression)expression).Operand as MemberExpression;
                    if (memberExpression == null)
                    {
                        // A conversion of anything other than a member access drops out of the
                        // switch and returns an empty string.
                        break;
                    }

                    return memberExpression.Member.Name;
                case ExpressionType.MemberAccess:
                    return ((MemberExpression)expression).Member.Name;
            }

            // Other bodies, such as constants or arithmetic, give an empty string rather than an
            // exception.
            return string.Empty;
        }

        /// <summary>
        /// Gets property info.
        /// </summary>
        /// <param name="memberAccessExpression">Member access expression.</param>
        /// <returns>Property information.</returns>
        public static PropertyInfo GetPropertyInfo(this LambdaExpression memberAccessExpression)
        {
            if (memberAccessExpression == null)
            {
                throw new ArgumentNullException(GetName(() => memberAccessExpression));
            }

            var expression = memberAccessExpression.Body;
            PropertyInfo propertyInfo = null;

            MemberExpression memberExpression;
            // Unlike GetName, a method-call body is not handled and gives null. A member access to
            // a field also gives null, because the cast to PropertyInfo fails.
            switch (memberAccessExpression.Body.NodeType)
            {
                case ExpressionType.Convert:
                    memberExpression = ((UnaryExpression)expression).Operand as MemberExpression;
                    if (memberExpression != null)
                    {
                        propertyInfo = memberExpression.Member as PropertyInfo;
                    }

                    break;

                case ExpressionType.MemberAccess:
                    propertyInfo = ((MemberExpression)expression).Member as PropertyInfo;
                    break;
            }

            return propertyInfo;
        }

        /// <summary>
        /// Gets description name.
        /// </summary>
        /// <typeparam name="T">Parameter type.</typeparam>
        /// <param name="memberAccessExpression">Member access expression.</param>
        /// <returns>Member name.</returns>
        public static string GetDescriptionName<T>(this Expression<Func<T>> memberAccessExpression)
        {
            if (memberAccessExpression == null)
            {
                throw new ArgumentNullException(GetName(() => memberAccessExpression));
            }

            var expression = memberAccessExpression.Body;
            PropertyInfo propertyInfo = null;

            // Same unwrapping as GetPropertyInfo, written inline.
            if (expression.NodeType == ExpressionType.MemberAccess)
            {
                propertyInfo = ((MemberExpression)expression).Member as PropertyInfo;
            }
            else if (expression.NodeType == ExpressionType.Convert)
            {
                var memberExpression = ((UnaryExpression)expression).Operand as MemberExpression;
                if (memberExpression != null)
                {
                    propertyInfo = memberExpression.Member as PropertyInfo;
                }
            }

            // When the body was not a property access, propertyInfo is still null, and the
            // PropertyInfo overload then throws ArgumentNullException.
            return GetDescriptionName(propertyInfo);
        }

        /// <summary>
        /// Gets string format string.
        /// </summary>
        /// <param name="propertyInfo">Property information.</param>
        /// <returns>String format.</returns>
        public static string GetStringFormat(this PropertyInfo propertyInfo)
        {
            if (propertyInfo == null)
            {
                throw new ArgumentNullException(GetName(() => propertyInfo));
            }

            var conceptType = propertyInfo.PropertyType;

            var stringFormat = GetAttribute<ParameterDescriptionAttribute>(propertyInfo);
            // A non-empty StringFormat on the attribute overrides the type default.
            if (stringFormat != null && !string.IsNullOrEmpty(stringFormat.StringFormat))
            {
                return stringFormat.StringFormat;
            }

            // Quantity and its subclasses, double and double? fall back to DefaultFormat, which
            // keeps at most three decimals. For example, string.Format(DefaultFormat, 1.23456)
            // gives "1.235" and 2.0 gives "2" in a culture that uses a decimal point.
            if (typeof(Quantity).IsAssignableFrom(conceptType)
                || typeof(double) == conceptType
                || typeof(double?) == conceptType)
            {
                return DefaultFormat;
            }

            // Every other type, int included, gets an empty format.
            return string.Empty;
        }

        /// <summary>
        /// Gets description name.
        /// </summary>
        /// <param name="propertyInfo">Property information.</param>
        /// <returns>Member name.</returns>
        public static string GetDescriptionName(this PropertyInfo propertyInfo)
        {
            if (propertyInfo == null)
            {
                throw new ArgumentNullException(GetName(() => propertyInfo));
            }

            var displayAttribute = GetAttribute<ParameterDescriptionAttribute>(propertyInfo);

            var displayName = propertyInfo.Name;
            // With no attribute, or an empty DisplayName, the property name is returned.
            if (displayAttribute != null && !string.IsNullOrEmpty(displayAttribute.DisplayName))
            {
                displayName = displayAttribute.DisplayName;
            }

            return displayName;
        }

        /// <summary>
        /// Gets Boolean display name.
        /// </summary>
        /// <param name="propertyInfo">Property information.</param>
        /// <returns>Boolean display name.</returns>
        public static string GetBooleanDisplayName(this PropertyInfo propertyInfo)
        {
            if (propertyInfo == null)
            {
                throw new ArgumentNullException(GetName(() => propertyInfo));
            }

            var parameterDescriptionAttribute = GetAttribute<ParameterDescriptionAttribute>(propertyInfo);

            // Unlike the name lookups, the fallback here is an empty string, not the property
            // name.
            var displayName = string.Empty;
            if (parameterDescriptionAttribute != null && !string.IsNullOrEmpty(parameterDescriptionAttribute.BooleanDisplayName))
            {
                displayName = parameterDescriptionAttribute.BooleanDisplayName;
            }

            return displayName;
        }

        /// <summary>
        /// Gets symbol name.
        /// </summary>
        /// <param name="propertyInfo">Property information.</param>
        /// <returns>Symbol name.</returns>
        public static string GetSymbolName(this PropertyInfo propertyInfo)
        {
            if (propertyInfo == null)
            {
                throw new ArgumentNullException(GetName(() => propertyInfo));
            }

            var displayAttribute = GetAttribute<ParameterDescriptionAttribute>(propertyInfo);

            var displayName = propertyInfo.Name;
            // With no attribute, or an empty Symbol, the property name is returned.
            if (displayAttribute != null && !string.IsNullOrEmpty(displayAttribute.Symbol))
            {
                displayName = displayAttribute.Symbol;
            }

            return displayName;
        }

        /// <summary>
        /// Gets validation scope value.
        /// </summary>
        /// <param name="propertyInfo">Property information.</param>
        /// <returns>Validation scope value.</returns>
        public static string GetValidationScope(this PropertyInfo propertyInfo)
        {
            if (propertyInfo == null)
            {
                throw new ArgumentNullException(GetName(() => propertyInfo));
            }

            var displayAttribute = GetAttribute<ParameterDescriptionAttribute>(propertyInfo);

            // An empty string means no validation scope is declared.
            if (displayAttribute != null && !string.IsNullOrEmpty(displayAttribute.ValidationScope))
            {
                return displayAttribute.ValidationScope;
            }

            return string.Empty;
        }

        /// <summary>
        /// Checks property is read only.
        /// </summary>
        /// <param name="propertyInfo">Property information.</param>
        /// <returns>True for read only, false for not.</returns>
        public static bool IsReadOnly(this PropertyInfo propertyInfo)
        {
            if (propertyInfo == null)
            {
                throw new ArgumentNullException(GetName(() => propertyInfo));
            }

            var attribute = GetAttribute<ParameterDescriptionAttribute>(propertyInfo);
            // The attribute can only force read-only. Its IsReadOnly being false does not make the
            // property writable, because the accessor check below then decides.
            if (attribute != null && attribute.IsReadOnly)
            {
                return attribute.IsReadOnly;
            }

            // A property without a setter is read-only. One with a setter is still read-only
            // unless the setter is public, because GetSetMethod() without arguments returns null
            // for a non-public setter; for example, a property with a private set counts as
            // read-only.
            var readOnly = !propertyInfo.CanWrite;
            if (propertyInfo.CanWrite)
            {
                var method = propertyInfo.GetSetMethod();
                readOnly = method == null || !method.IsPublic;
            }

            return readOnly;
        }

        /// <summary>
        /// Gets description name.
        /// </summary>
        /// <param name="fieldInfo">Field information.</param>
        /// <returns>Member name.</returns>
        public static string GetDescriptionName(this FieldInfo fieldInfo)
        {
            if (fieldInfo == null)
            {
                throw new ArgumentNullException(GetName(() => fieldInfo));
            }

            var displayAttribute = GetAttribute<ParameterDescriptionAttribute>(fieldInfo);

            var displayName = fieldInfo.Name;
            // Same fallback as for properties: the attribute's non-empty DisplayName, otherwise
            // the field name.
            if (displayAttribute != null && !string.IsNullOrEmpty(displayAttribute.DisplayName))
            {
                displayName = displayAttribute.DisplayName;
            }

            return displayName;
        }

        /// <summary>
        /// Gets command name.
        /// </summary>
        /// <param name="methodInfo">Method information.</param>
        /// <returns>Command name.</returns>
        public static string GetCommandName(this MethodInfo methodInfo)
        {
            if (methodInfo == null)
            {
                throw new ArgumentNullException(GetName(() => methodInfo));
            }

            var attribute = GetAttribute<CommandDescriptionAttribute>(methodInfo);

            // Uses CommandDescriptionAttribute rather than ParameterDescriptionAttribute, and
            // falls back to the method name.
            var commandName = methodInfo.Name;
            if (attribute != null && !string.IsNullOrEmpty(attribute.CommandName))
            {
                commandName = attribute.CommandName;
            }

            return commandName;
        }

        /// <summary>
        /// Gets unit from unit type.
        /// </summary>
        /// <param name="unitType">Unit type.</param>
        /// <returns>Quantity.</returns>
        public static Quantity GetInputUnit(Type unitType)
        {
            if (unitType == null)
            {
                throw new ArgumentNullException(GetName(() => unitType));
            }

            // Looks for a public static property named InputUnit. FlattenHierarchy also finds one
            // declared on a base type, and the null target in GetValue works because the property
            // is static.
            var minProperty = unitType.GetProperty("InputUnit", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            if (minProperty != null)
            {
                // A missing property, a null value or a value that is not a Quantity all end in
                // the same null result.
                var min = minProperty.GetValue(null, null) as Quantity;
                if (min != null)
                {
                    return min;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets enum descriptions.
        /// </summary>
        /// <param name="enumType">Enum type.</param>
        /// <returns>Descriptions.</returns>
        public static IList<EnumDescription> GetEnumDescriptions(this Type enumType)
        {
            if (enumType == null)
            {
                throw new ArgumentNullException(GetName(() => enumType));
            }

            var enumDescriptions = new List<EnumDescription>();
            // A type that is not an enum gives an empty list instead of an exception.
            if (enumType.IsEnum)
            {
                var enumValues = Enum.GetValues(enumType);
                // One entry per value in Enum.GetValues order, each pairing the display label with
                // the boxed enum value.
                for (int i = 0, len = enumValues.Length; i < len; i++)
                {
                    object val = enumValues.GetValue(i);
                    enumDescriptions.Add(new EnumDescription(GetEnumDisplayName(enumType, val), val));
                }
            }

            return enumDescriptions;
        }

        /// <summary>
        /// Gets enum display name.
        /// </summary>
        /// <param name="enumType">Enum type.</param>
        /// <param name="value">Enum value.</param>
        /// <returns>Enum display name.</returns>
        public static string GetEnumDisplayName(Type enumType, object value)
        {
            if (enumType == null)
            {
                throw new ArgumentNullException(GetName(() => enumType));
            }

            // A null value gives an empty label instead of reaching Enum.GetName.
            if (value == null)
            {
                return string.Empty;
            }

            // Enum.GetName returns null for a value with no named constant, such as a combination
            // of flags. GetField(null) then throws ArgumentNullException.
            var name = Enum.GetName(enumType, value);
            var fieldInfo = enumType.GetField(name);
            // Reading the field named after the constant lets a ParameterDescriptionAttribute on
            // the enum member supply the label. Otherwise the constant name itself is returned.
            if (fieldInfo != null)
            {
                var displayAttribute = GetAttribute<ParameterDescriptionAttribute>(fieldInfo);
                if (displayAttribute != null && !string.IsNullOrEmpty(displayAttribute.DisplayName))
                {
                    return displayAttribute.DisplayName;
                }
            }

            return name;
        }

        /// <summary>
        /// Gets DisplayFormatAttribute on component type or base class.
        /// </summary>
        /// <typeparam name="T">Attribute type.</typeparam>
        /// <param name="componentType">Concept type.</param>
        /// <param name="propertyName">Property name.</param>
        /// <returns>Attribute.</returns>
        public static T GetDisplayFormatAttribute<T>(Type componentType, string propertyName) where T : Attribute
        {
            T att = null;
            var property = GetProperty(componentType, propertyName);
            if (property != null)
            {
                // FirstOrDefault takes the first matching attribute, and GetAttributes also
                // accepts subclasses of T.
                att = GetAttributes<T>(property).FirstOrDefault();
            }

            if (att == null)
            {
                // Walks up BaseType recursively until an attribute is found or the base type is
                // null, as it is above object.
                var baseType = componentType.BaseType;
                if (baseType != null)
                {
                    att = GetDisplayFormatAttribute<T>(baseType, propertyName);
                }
            }

            return att;
        }

        /// <summary>
        /// Searches the property with the specified name in the given type.
        /// </summary>
        /// <param name="componentType">The given type.</param>
        /// <param name="propertyName">The specified property name.</param>
        /// <returns>The expected property.</returns>
        public static PropertyInfo GetProperty(Type componentType, string propertyName)
        {
            // Type.GetProperty(string) searches public instance and static properties, inherited
            // ones included.
            var property = componentType.GetProperty(propertyName);

            if (property == null)
            {
                // As a fallback, the public nested types are searched and the first one in
                // GetNestedTypes order that has the name wins. The result can therefore belong to
                // a type other than componentType.
                foreach (var nestedType in componentType.GetNestedTypes())
                {
                    var nestedProperty = nestedType.GetProperty(propertyName);
                    if (nestedProperty != null)
                    {
                        property = nestedProperty;
                        break;
                    }
                }
            }

            return property;
        }

        /// <summary>
        /// Gets enum description.
        /// </summary>
        /// <param name="enumType">Enum type.</param>
        /// <param name="value">Enum value.</param>
        /// <returns>Enum description.</returns>
        public static EnumDescription GetEnumDescription(this Type enumType, object value)
        {
            if (enumType == null)
            {
                throw new ArgumentNullException(GetName(() => enumType));
            }

            // A null value gives an EnumDescription with an empty label and a null value.
            return new EnumDescription(GetEnumDisplayName(enumType, value), value);
        }

        /// <summary>
        /// Checks the type is double, quantity or integer.
        /// </summary>
        /// <param name="propertyType">Property type.</param>
        /// <returns>True for number, false for not.</returns>
        public static bool IsNumberOrQuantity(this Type propertyType)
        {
            if (propertyType == null)
            {
                throw new ArgumentNullException(GetName(() => propertyType));
            }

            // int counts as a number here, but long, float and decimal do not. The nullable forms
            // of double and int also count.
            return propertyType.IsQuantity() || propertyType.IsDouble() || propertyType.IsInteger();
        }

        /// <summary>
        /// Checks the type is quantity.
        /// </summary>
        /// <param name="propertyType">Property type.</param>
        /// <returns>True for quantity, false for not.</returns>
        public static bool IsQuantity(this Type propertyType)
        {
            if (propertyType == null)
            {
                throw new ArgumentNullException(GetName(() => propertyType));
            }

            // True for Quantity itself and every type derived from it.
            return typeof(Quantity).IsAssignableFrom(propertyType);
        }

        /// <summary>
        /// Checks the type is double.
        /// </summary>
        /// <param name="propertyType">Property type.</param>
        /// <returns>True for double, false for not.</returns>
        public static bool IsDouble(this Type propertyType)
        {
            if (propertyType == null)
            {
                throw new ArgumentNullException(GetName(() => propertyType));
            }

            return propertyType == typeof(double) || propertyType == typeof(double?);
        }

        /// <summary>
        /// Determine whether type is an Enum.
        /// </summary>
        /// <param name="type">Source type.</param>
        /// <param name="enumType">Resolved enum type.</param>
        /// <returns>true if the target type is Enum, false if not.</returns>
        public static bool IsEnum(this Type type, out Type enumType)
        {
            // This predicate has no null check, so a null type throws NullReferenceException here.
            enumType = null;
            if (type.IsEnum)
            {
                enumType = type;
                return true;
            }
            if (!type.IsGenericType)
            {
                return false;
            }

            // Only Nullable of some type is unwrapped. For example, int? sets enumType to int and
            // still returns false, while a nullable enum sets enumType to that enum and returns
            // true. A non-generic type that is not an enum leaves enumType null.
            if (type.GetGenericTypeDefinition() != typeof(Nullable<>))
            {
                return false;
            }
            enumType = type.GetGenericArguments()[0];

            return enumType.IsEnum;
        }

        /// <summary>
        /// Checks the type is Boolean.
        /// </summary>
        /// <param name="propertyType">Property type.</param>
        /// <returns>True for Boolean, false for not.</returns>
        public static bool IsBoolean(this Type propertyType)
        {
            if (propertyType == null)
            {
                throw new ArgumentNullException(GetName(() => propertyType));
            }

            // Matches bool and bool? only.
            return propertyType == typeof(bool) || propertyType == typeof(bool?);
        }

        /// <summary>
        /// Checks the type is int.
        /// </summary>
        /// <param name="propertyType">Property type.</param>
        /// <returns>True for int, false for not.</returns>
        public static bool IsInteger(this Type propertyType)
        {
            if (propertyType == null)
            {
                throw new ArgumentNullException(GetName(() => propertyType));
            }

            // Matches int and int? only, not the other integer types.
            return propertyType == typeof(int) || propertyType == typeof(int?);
        }

        /// <summary>
        /// Checks the type is string.
        /// </summary>
        /// <param name="propertyType">Property type.</param>
        /// <returns>True for string, false for not.</returns>
        public static bool IsString(this Type propertyType)
        {
            if (propertyType == null)
            {
                throw new ArgumentNullException(GetName(() => propertyType));
            }

            // Exact comparison, so a subclass would not match, and string has none.
            return propertyType == typeof(string);
        }
    }
}
