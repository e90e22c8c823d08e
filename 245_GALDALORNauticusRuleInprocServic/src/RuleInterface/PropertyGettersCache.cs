/*
 * Turns named property getters of a type known only at run time into delegates taking object, so
 * values can be read repeatedly without per-call reflection. Each getter is bound by
 * Delegate.CreateDelegate to a strongly typed Func and wrapped in a lambda that casts its
 * argument. MakeGenericMethod supplies the runtime type to the private generic helper. The generic
 * class fixes the property type, while the non-generic class returns object. Instances build a
 * name-keyed dictionary of getters once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GALDALOR.Nauticus.RuleInprocService.RuleInterface
{
    public class PropertyGettersCache<TProperty>
    {
        private readonly Dictionary<string, Func<object, TProperty>> _getters;

        public PropertyGettersCache(Type type, params string[] properties)
        {
            // A property name given twice makes ToDictionary throw ArgumentException.
            _getters = properties
                .Select(property => new KeyValuePair<string, Func<object, TProperty>>(property, GetDelegate(type, property))).ToDictionary(a => a.Key, a => a.Value);
        }

        public static Func<object, TProperty> GetDelegate(Type type, string propertyName)
        {
            // propertyName must name a public property with a public getter whose return type the
            // typed Func accepts, or binding fails.
            return (Func<object, TProperty>)typeof(PropertyGettersCache<TProperty>)
                .GetMethod("GetUntypedDelegate", BindingFlags.NonPublic | BindingFlags.Static)
                .MakeGenericMethod(type)
                .Invoke(null, new object[] { type, propertyName });
        }

        private static Func<object, TProperty> GetUntypedDelegate<TRuleInterface>(Type type, string propertyName)
        {
            var typedDelgate = (Func<TRuleInterface, TProperty>)Delegate.CreateDelegate(
                typeof(Func<TRuleInterface, TProperty>),
                type.GetProperty(propertyName).GetGetMethod());

            // The cast throws InvalidCastException when the instance is not a TRuleInterface.
            return instance => typedDelgate((TRuleInterface)instance);
        }

        public TProperty GetValue(string propertyName, object instance)
        {
            // A name not passed to the constructor throws KeyNotFoundException.
            return _getters[propertyName](instance);
        }
    }

    public class PropertyGettersCache
    {
        private readonly Dictionary<string, Func<object, object>> _getters;

        public PropertyGettersCache(Type type, params string[] properties)
        {
            _getters = properties
                .Select(property => new KeyValuePair<string, Func<object, object>>(property, GetDelegate(type, property))).ToDictionary(a => a.Key, a => a.Value);
        }

        public static Func<object, object> GetDelegate(Type ruleInterfaceType, string propertyName)
        {
            MethodInfo method = ruleInterfaceType.GetProperty(propertyName).GetGetMethod();

            return (Func<object, object>)typeof(PropertyGettersCache)
                .GetMethod("GetUntypedDelegate", BindingFlags.NonPublic | BindingFlags.Static)
                .MakeGenericMethod(ruleInterfaceType, method.ReturnType)
                .Invoke(null, new object[] { method });
        }

        private static Func<object, object> GetUntypedDelegate<TRuleInterface, TProperty>(MethodInfo method)
        {
            var typedDelgate = (Func<TRuleInterface, TProperty>)Delegate.CreateDelegate(
                typeof(Func<TRuleInterface, TProperty>), method);

            return instance => typedDelgate((TRuleInterface)instance);
        }

        public object GetValue(string propertyName, object instance)
        {
            return _getters[propertyName](instance);
        }
    }
}
