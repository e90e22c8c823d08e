/*
 * Declares a builder that turns relations, property reads and assignments, indexer assignments,
 * method calls, object constructions and collection additions into script statement strings. Most
 * statements can be built from a lambda expression, from reflection members, or from plain
 * variable and member names. This lets callers use whichever form they hold. Exists asks whether a
 * scriptable object is already known to the builder.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace GALDALOR.Commons.ObservableModel.Scripting
{
    public interface IScriptBuilder
    {
        void RegisterType(Type type);

        void RegisterType<T>(Expression<Func<T, T>> newInstanceExpression);

        Boolean Exists(IScriptableObject scriptableObject);

        String BuildRelationalStatement(IRelationalObject relationalObject);

        String BuildRelationalStatement(IRelationalObject relationalObject, IRelationalObject currentRelationalObject);

        /// <summary>
        /// Taking an expression tree lets the builder read the property's owner and name from a
        /// lambda such as () =&gt; item.Name without running it.
        /// </summary>
        String BuildPropertySetterStatement<TProperty>(Expression<Func<TProperty>> propertyExpression, TProperty value);

        String BuildPropertyStatement<TProperty>(Expression<Func<TProperty>> propertyExpression);

        String BuildPropertyStatement(Object instance, String propertyName);
        String BuildPropertyStatement(String instance, String propertyName);

        String BuildPropertySetterStatement(Object instance, PropertyInfo propertyInfo, Object value);

        String BuildPropertySetterStatement(Object instance, string propertyName, Object value);

        String BuildPropertySetterStatement(String variableName, String propertyName, Object value);

        /// <summary>
        /// When the value is a String, the compiler binds to this overload rather than the Object
        /// one, so string values take their own path.
        /// </summary>
        String BuildPropertySetterStatement(String variableName, String propertyName, String value);

        String BuildPropertySetterStatement(Object instance, string propertyName, String value);

        String BuildIndexerSetterStatement(String propertyName, Object[] arguments, Object value);

        /// <summary>
        /// Expression&lt;Action&gt; lets a call such as () =&gt; item.Run(1) be inspected as data
        /// instead of being invoked.
        /// </summary>
        String BuildMethodCallStatement(Expression<Action> methodCallExpression);

        String BuildMethodCallStatement(Object instance, MethodInfo methodInfo, params Object[] arguments);

        String BuildMethodCallStatement(String variableName, String methodName, params Object[] arguments);
        
        /// <summary>
        /// A String[] argument binds here, not to the params Object[] overload, because an exact
        /// array type match is preferred over conversion.
        /// </summary>
        String BuildMethodCallStatement(String variableName, String methodName, String[] arguments);

        String BuildObjectConstructionStatement(Type objectType, String suggestedName);

        String BuildRelationalObjectConstructionStatement(RelationalObject relationalObject);

        String BuildRelationalObjectConstructionStatement(RelationalObject relationalObject,
                                                          RelationalObject currentRelationalObject);

        String BuildCollectionAddStatement(RelationalObject curent, IRelationalObject parent,
                                                      IScriptableObject item);
    }
}
