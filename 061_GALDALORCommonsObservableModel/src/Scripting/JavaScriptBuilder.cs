using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using GALDALOR.Commons.ObservableModel.Utilities;

namespace GALDALOR.Commons.ObservableModel.Scripting
{
    /// <summary>
    /// Helper class to build a JavaScript fragment. This class is meant to be a single-time use, do not duplicate
    /// <see cref="ScriptBuilder"/>s and re-use them, each new fragment should use a new <see cref="ScriptBuilder"/>.
    /// </summary>
    public class JavaScriptBuilder : IScriptBuilder
    {

        #region Fields

        /// <summary>
        /// The scripting service
        /// </summary>
        private readonly IScriptingService scriptingService;

        /// <summary>
        /// The type converter maps
        /// </summary>
        private readonly Dictionary<Type, NewExpression> typeConverterMaps;

        /// <summary>
        /// The buffer size
        /// </summary>
        private const int BufferSize = 24;

        /// <summary>
        /// The current variable name
        /// </summary>
        private const string CurrentVariableName = "this";

        /// <summary>
        /// The null statement
        /// </summary>
        private const string NullStatement = "null";

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="JavaScriptBuilder"/> class.
        /// </summary>
        /// <param name="scriptingService">The scripting service.</param>
        public JavaScriptBuilder(
            IScriptingService scriptingService
            )
        {
            this.scriptingService = scriptingService;
            typeConverterMaps = new Dictionary<Type, NewExpression>();
        }

        #region IScriptBuilder Members

        /// <summary>
        ///   Gets or sets a value indicating whether suppress escape characters performed on the value field.
        /// </summary>
        /// <remarks>
        ///   Set this value to <c>true</c> to emit a verbatim @"Value ..." string for values that contain '\\' but no
        ///   other reserved characters; otherwise reserved characters such as '\n', '"' and '\\' are escaped.
        /// </remarks>
        /// <value>
        ///   <c>true</c> if [suppress escape]; otherwise, <c>false</c>.
        /// </value>
        public bool SuppressEscape { get; set; }

        /// <summary>
        /// Registers the type as static types class
        /// </summary>
        /// <param name="type">The type.</param>
        public void RegisterType(Type type)
        {
            scriptingService.AddWellKnownType(type);
        }

        /// <summary>
        /// Registers a static type and a type converter to the <see cref="IScriptingService"/>
        /// </summary>
        /// <typeparam name="T">The type of the variable</typeparam>
        /// <param name="newInstanceExpression">The new instance expression.</param>
        public void RegisterType<T>(Expression<Func<T, T>> newInstanceExpression)
        {
            var instanceType = typeof(T);
            // Only the first registration of a type wins; later expressions for the same type are
            // ignored and are not checked.
            if (!typeConverterMaps.ContainsKey(instanceType))
            {
                // Only a bare constructor call is accepted, e.g. p => new Point(p.X, p.Y); its
                // arguments are read back later against a live value.
                var newExpression = newInstanceExpression.Body as NewExpression;
                if (newExpression == null)
                {
                    throw new InvalidOperationException("newInstanceExpression is an invalid new instance expression");
                }
                typeConverterMaps.Add(instanceType, newExpression);

                // The type is also made known to the runtime so that the emitted "new Type(...)"
                // text can resolve.
                scriptingService.AddWellKnownType(instanceType);
            }
        }

        /// <summary>
        /// Determines whether the specified variable exists in the current <see cref="IScriptingService"/> runtime.
        /// </summary>
        /// <param name="scriptableObject">The scriptable.</param>
        /// <returns><c>True</c> if the variable exists
        /// , otherwise <c>false</c>.</returns>
        public bool Exists(IScriptableObject scriptableObject)
        {
            if (scriptableObject == null)
            {
                return false;
            }
            
            return scriptingService.HasVariable(scriptableObject);
        }

        /// <summary>
        /// Builds the relational statement. Relational statement is the statement that can be used to
        /// reference an instance of a <see cref="IRelationalObject"/>
        /// </summary>
        /// <remarks>
        /// For an instance of <see cref="IRelationalObject"/> to be able to create a relational statement,
        /// its property <see cref="IRelationalObject.Relation"/> must not be null. Note zero (0) indexing rule
        /// applies: e.g. instance[0] means the first item in the <see cref="IRelationalList"/>.
        /// </remarks>
        /// <param name="relationalObject">The relational object.</param>
        /// <returns></returns>
        public string BuildRelationalStatement(IRelationalObject relationalObject)
        {
            return BuildRelationalStatement(relationalObject, null);
        }

        /// <summary>
        /// Builds the relational statement. Relational statement is the statement that can be used to
        /// reference an instance of a <see cref="IRelationalObject"/>
        /// </summary>
        /// <remarks>
        /// For an instance of <see cref="IRelationalObject"/> to be able to create a relational statement,
        /// its property <see cref="IRelationalObject.Relation"/> must not be null. Note zero (0) indexing rule
        /// applies: e.g. instance[0] means the first item in the <see cref="IRelationalList"/>.
        /// </remarks>
        /// <param name="relationalObject">The relational object.</param>
        /// <param name="currentRelationalObject">The optional 'current' object.</param>
        /// <returns>A <see cref="string"/> represents the C# fragment that can be used to access <paramref name="relationalObject"/> in the <see cref="Generate.Template"/> environment.</returns>
        /// <exception cref="InvalidOperationException">Thrown when <paramref name="relationalObject"/> or its parent doesn't
        /// provide a valid go to reference to follow the relational relationship.</exception>
        public string BuildRelationalStatement(IRelationalObject relationalObject, IRelationalObject currentRelationalObject)
        {
            if (relationalObject == null)
            {
                throw new ArgumentNullException("relationalObject");
            }

            // if he is the current object, then the statement is simply 'this'
            if (relationalObject == currentRelationalObject)
            {
                return CurrentVariableName;
            }

            var scriptBuffer = new StringBuilder(BufferSize);
            // Walks from the object up to the root, inserting each step at the front so the text
            // reads root first, e.g. root.Items[2].Name.
            for (var node = relationalObject; node != null; node = node.Relation.Parent)
            {
                // Satisfying the recursion exit condition? Here is the case: if the relational object
                // is the root object, that is, the object directly bound to the compiler environment,
                // then exit.
                var scriptableObject = node as IScriptableObject;
                // A scriptable object has its own runtime name and is treated as the root, so the
                // walk stops here even if it has a parent.
                if (scriptableObject != null)
                {
                    // When the root is the current object it is written as "this" rather than its
                    // bound name.
                    var statement = ReferenceEquals(scriptableObject, currentRelationalObject) ? CurrentVariableName : scriptableObject.ScriptableName;
                    scriptBuffer.Insert(0, statement);
                    break;
                }

                // If the relational object is not the root, then it must have a relation other
                // the recursion should exit, there is a logic bug somewhere.
                var relation = node.Relation;
                if (relation == null)
                {
                    // does this mean we broke?
                    break;
                }

                // Get the relation information
                var property = relation.Property;

                var index = relation.Index;

                // If the code reaches here, then the relational object is stored in a property
                // Insert property name at the head of the collected go-to script string
                if (property != null)
                {
                    // When both a property and an index are set, only the property name is
                    // written.
                    scriptBuffer.Insert(0, string.Format("." + "{0}", property.Name));
                }
                else if (index >= 0)
                { 
                    // A list item contributes only its bracketed index; the list's own segment
                    // comes from the next parent up.
                    scriptBuffer.Insert(0, string.Format("[{0}]", index));
                }

            }
            // If no scriptable root is reached, the result is a path without a leading name, e.g.
            // ".Items[0]".
            return scriptBuffer.ToString();
        }

        /// <summary>
        /// Builds the property statement. This method accepts an expression derived property and constructs
        /// an property reference in C#
        /// </summary>
        /// <typeparam name="TProperty">The type of the t property.</typeparam>
        /// <param name="propertyExpression">The property expression.</param>
        /// <returns>A <see cref="string"/> represents the C# fragment that can be used to access the property <paramref name="propertyExpression"/> refers to.</returns>
        public string BuildPropertyStatement<TProperty>(Expression<Func<TProperty>> propertyExpression)
        {
            return BuildPropertyStatementInternal(propertyExpression, default(TProperty), false);
        }

        /// <summary>
        /// Builds the property statement. 
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns></returns>
        public string BuildPropertyStatement(object instance, string propertyName)
        {
            // FormatValueInternal reads instance.GetType(), so a null instance fails there rather
            // than with an ArgumentNullException.
            return string.Format("{0}.{1}", FormatValueInternal(instance), propertyName);
        }

        /// <summary>
        /// Builds the property statement.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>A <see cref="string"/> represents the C# fragment that can be used to access the property property called <paramref name="propertyName"/> referring to.</returns>
        public string BuildPropertyStatement(string instance, string propertyName)
        {
            return string.Format("{0}.{1}", instance, propertyName);
        }

        /// <summary>
        /// Builds the property setter statement. This method will build a value setter statement
        /// that assign a value expression to a getter expression. For example, instance.Name = "John".
        /// </summary>
        /// <typeparam name="TProperty">The type of the t property.</typeparam>
        /// <param name="propertyExpression">The property expression.</param>
        /// <param name="value">The value.</param>
        /// <returns>A <see cref="string"/> represents the C# fragment that can be used to set the <paramref name="value"/> to the property <paramref name="propertyExpression"/> refers to.</returns>
        public string BuildPropertySetterStatement<TProperty>(Expression<Func<TProperty>> propertyExpression, TProperty value)
        {
            return BuildPropertyStatementInternal(propertyExpression, value, true);
        }

        /// <summary>
        /// Builds the property setter statement.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="propertyInfo">The property information.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public string BuildPropertySetterStatement(object instance, PropertyInfo propertyInfo, object value)
        {
            // The instance is formatted to text before the call, so the string overload is the one
            // taken.
            return BuildPropertySetterStatement(FormatValueInternal(instance), propertyInfo.Name, value);
        }

        /// <summary>
        /// Builds the property setter statement.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        /// <returns>A <see cref="string"/> represents the C# fragment that can be used to set the <paramref name="value"/> to the property <paramref name="propertyName"/> refers to.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="instance"/> is not valid, or <paramref name="propertyName"/> is null or empty.</exception>
        public string BuildPropertySetterStatement(object instance, string propertyName, object value)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }
            // The value goes through FormatRValueInternal, so lists, registered types and
            // non-scriptable relational objects become construction text.
            return string.Format("{0}.{1} = {2}", FormatValueInternal(instance), propertyName, FormatRValueInternal(value));
        }

        /// <summary>
        /// Builds the property setter statement.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public string BuildPropertySetterStatement(string variableName, string propertyName, object value)
        {
            if (variableName == null)
            {
                throw new ArgumentNullException("variableName");
            }

            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            return string.Format("{0}.{1} = {2}", variableName, propertyName, FormatRValueInternal(value));
        }

        /// <summary>
        /// Builds the property setter statement. This API overload assume the caller is responsible for escaping <paramref name="value"/> properly.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        /// <returns>A <see cref="string"/> represents the C# fragment that can be used to set the {raw} <paramref name="value"/> to the property <paramref name="propertyName"/> refers to.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="variableName"/> is not valid, or <paramref name="propertyName"/> is null or empty.</exception>
        public string BuildPropertySetterStatement(string variableName, string propertyName, string value)
        {
            if (variableName == null)
            {
                throw new ArgumentNullException("variableName");
            }

            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            // The value is placed verbatim with no quoting or escaping.
            return string.Format("{0}.{1} = {2}", variableName, propertyName, value);
        }

        /// <summary>
        /// Builds the property setter statement. This API overload assume the caller is responsible for escaping <paramref name="value"/> properly.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        /// <returns>A <see cref="string"/> represents the C# fragment that can be used to set the {raw} <paramref name="value"/> to the property <paramref name="propertyName"/> refers to.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="instance"/> is not valid, or <paramref name="propertyName"/> is null or empty.</exception>
        public string BuildPropertySetterStatement(object instance, string propertyName, string value)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }
            return string.Format("{0}.{1} = {2}", FormatValueInternal(instance), propertyName, value);
        }

        /// <summary>
        /// Builds the indexer setter statement.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="arguments">The arguments array that are used to build a C# index boundary.</param>
        /// <param name="value">The value to be used to set to the indexed property.</param>
        /// <returns>A <see cref="string"/> represents the C# fragment that can be used to set the <paramref name="value"/> to the indexer <paramref name="propertyName"/> refers to.</returns>
        public string BuildIndexerSetterStatement(string propertyName, object[] arguments, object value)
        {
            var scriptBuffer = new StringBuilder(BufferSize);
            scriptBuffer.AppendFormat("{0}[", propertyName);
            if (arguments != null && arguments.Length > 0)
            {
                for (var i = 0; i < arguments.Length; i++)
                {
                    // Indexer arguments use FormatValueInternal, so a null argument throws and
                    // lists are not expanded.
                    scriptBuffer.AppendFormat("{0}{1}", FormatValueInternal(arguments[i]), i == arguments.Length - 1 ? string.Empty : ", ");
                }
            }
            // With no arguments this still emits empty brackets, e.g. "Name[] = 5".
            return scriptBuffer.AppendFormat("] = {0}", FormatRValueInternal(value)).ToString();
        }

        /// <summary>
        /// Builds the method call statement. This API accpets an expression encapsulated method call and construct a valid
        /// C# method call statement.
        /// </summary>
        /// <param name="methodCallExpression">The method call expression.</param>
        /// <returns>A <see cref="string"/> represents the C# fragment that can be used to invoke the method <paramref name="methodCallExpression"/> is supposed to call.</returns>
        public string BuildMethodCallStatement(Expression<Action> methodCallExpression)
        {
            var scriptBuffer = new StringBuilder(BufferSize);
            var methodCall = methodCallExpression.Body as MethodCallExpression;
            if (methodCall == null)
            {
                // Only a direct method call body is accepted, e.g. () => obj.Do(1).
                throw new ArgumentException("Invalid containingMethod call expression", "methodCallExpression");
            }
            // The call text is written first, and HandleCommon then prefixes the target chain in
            // front of it.
            HandleNormalMethodCall(methodCall, scriptBuffer);
            HandleCommon(methodCall.Object, scriptBuffer);
            return scriptBuffer.ToString();
        }

        /// <summary>
        /// Builds the method call statement.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="methodInfo">The method information.C#fragment</param>
        /// <param name="arguments">The arguments.</param>
        /// <returns></returns>
        public string BuildMethodCallStatement(object instance, MethodInfo methodInfo, params object[] arguments)
        {
            return BuildMethodCallStatement(FormatValueInternal(instance), methodInfo.Name, arguments);
        }

        /// <summary>
        /// Builds the method call statement.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="methodName">Name of the method to be executed.</param>
        /// <param name="arguments">The arguments.</param>
        /// <returns>A <see cref="string"/> represents the C# fragment that can be used to invoke the method <paramref name="methodName"/> on <paramref name="variableName"/> with <paramref name="arguments"/>.</returns>
        public string BuildMethodCallStatement(string variableName, string methodName, params object[] arguments)
        {
            var scriptBuffer = new StringBuilder(BufferSize);
            scriptBuffer.AppendFormat("{0}.{1}(", variableName, methodName);
            if (arguments != null && arguments.Length > 0)
            {
                for (var i = 0; i < arguments.Length; i++)
                {
                    // Arguments go through FormatRValueInternal, so null becomes "null" and lists
                    // become collection literals.
                    scriptBuffer.AppendFormat("{0}{1}", FormatRValueInternal(arguments[i]), i == arguments.Length - 1 ? string.Empty : ", ");
                }
            }
            return scriptBuffer.Append(")").ToString();
        }

        /// <summary>
        /// Builds the method call statement.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="arguments">The arguments.C#fragment</param>
        /// <returns></returns>
        public string BuildMethodCallStatement(string variableName, string methodName, string[] arguments)
        {
            var scriptBuffer = new StringBuilder(BufferSize);
            scriptBuffer.AppendFormat("{0}.{1}(", variableName, methodName);
            if (arguments != null && arguments.Length > 0)
            {
                for (var i = 0; i < arguments.Length; i++)
                {
                    // Arguments are written verbatim; the caller supplies ready-made script text.
                    scriptBuffer.AppendFormat("{0}{1}", arguments[i], i == arguments.Length - 1 ? string.Empty : ", ");
                }
            }
            return scriptBuffer.Append(")").ToString();
        }

        /// <summary>
        /// Builds the object construction statement.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="suggestedName">Name of the suggested.</param>
        /// <returns>A <see cref="string"/> represents the C# fragment that can be used to instantiate a instance of <paramref name="objectType"/> and assign it to the property or variable named by the value provided by <paramref name="suggestedName"/>.</returns>
        public string BuildObjectConstructionStatement(Type objectType, string suggestedName)
        {
            // Only the short type name is used, so the runtime must resolve it without a
            // namespace.
            return string.Format("{0} = new {1}()", suggestedName, objectType.Name);
        }

        /// <summary>
        /// Builds the object construction statement.
        /// </summary>
        /// <param name="relationalObject">The relational object.</param>
        /// <returns>A <see cref="string"/> represents the C# fragment that can be used to instantiate a instance of <paramref name="relationalObject"/> and assign it to the property or variable the <paramref name="relationalObject"/> refers to through <see cref="IRelationalObject.Relation"/></returns>
        public string BuildRelationalObjectConstructionStatement(RelationalObject relationalObject)
        {
            return BuildRelationalObjectConstructionStatement(relationalObject, null);
        }

        /// <summary>
        /// Builds the collection add statement.
        /// </summary>
        /// <param name="curent">The current object.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public string BuildCollectionAddStatement(RelationalObject curent, IRelationalObject parent, IScriptableObject item)
        { 
            // The item is referenced by its scriptable name rather than by formatted value.
            return BuildCollectionAddStatement(curent, parent, item.ScriptableName);
        }

        /// <summary>
        /// Builds the relational object construction statement.
        /// </summary>
        /// <param name="relationalObject">The relational object.</param>
        /// <param name="currentRelationalObject">The optional 'current' object.</param>
        /// <returns>A <see cref="string"/> represents the C# fragment that can be used to instantiate a instance of <paramref name="relationalObject"/> and assign it to the property or variable the <paramref name="relationalObject"/> refers to through <see cref="IRelationalObject.Relation"/></returns>
        public string BuildRelationalObjectConstructionStatement(RelationalObject relationalObject, RelationalObject currentRelationalObject)
        {
            //
            // if the object is a valid bound object, them simply use its name to assign yourself
            //
            var bound = relationalObject as IScriptableObject;
            if (bound != null)
            {
                // A scriptable object is assigned through its own name regardless of any relation
                // it has.
                return BuildObjectConstructionStatement(relationalObject.GetType(), bound.ScriptableName);
            }

            //
            // Not a scriptable object? Then check its relation, The relation is required to create 
            // a parent-to-self assignment statement
            //
            var scriptBuffer = new StringBuilder(BufferSize);
            // The path is built before the relation check, so it runs even when the result is
            // discarded.
            var statement = BuildRelationalStatement(relationalObject, currentRelationalObject);
            var newInstance = string.Format("new {0}()", relationalObject.GetType().Name); 
            if (relationalObject.Relation != null)
            {
                var parent = relationalObject.Relation.Parent;
                // In a list, the new instance is added through Add on the parent list instead of
                // being assigned to an indexed slot.
                if (parent is IRelationalList)
                {
                    // this is a list, then we have to insert to newly relational object to the list
                    scriptBuffer.Append(BuildCollectionAddStatement(currentRelationalObject, parent, newInstance));
                }
                else
                {
                    // this is a property insetion
                    scriptBuffer.Append(string.Format("{0} = {1}", statement, newInstance));
                }
            }

            // With no relation the result is an empty string and nothing is constructed.
            return scriptBuffer.ToString();
        }

        #endregion

        /// <summary>
        /// Builds the property statement internal.
        /// </summary>
        /// <typeparam name="TProperty">The type of the t property.</typeparam>
        /// <param name="propertyExpression">The property expression.</param>
        /// <param name="value">The value.</param>
        /// <param name="buildSetter">if set to <c>true</c> [build setter].</param>
        /// <returns></returns>
        private string BuildPropertyStatementInternal<TProperty>(Expression<Func<TProperty>> propertyExpression, TProperty value, bool buildSetter)
        {
            // The buffer is filled from the right: every handler inserts at position 0, so the
            // outermost member is handled first and ends up last.
            var expression = propertyExpression.Body;
            MemberExpression memberExpression;
            MethodCallExpression methodCallExpression;
            var scriptBuffer = new StringBuilder(BufferSize);
            if (buildSetter)
            {
                // Check the possibility whether the value expression contains a
                // Setter property can be used to set the value extracted.
                if (IsPropertyStatement(expression, out memberExpression))
                {
                    // If he is a valid property setter, handle it first
                    HandlePropertySetter(memberExpression, scriptBuffer);
                    // then continue to parse his object (the 'right' side)
                    expression = memberExpression.Expression;
                    // Fall through to HandleCommon after this if block
                }
                else
                {
                    // maybe it's an indexer
                    bool isSetter;
                    if (IsIndexerStatement(expression, out isSetter, out methodCallExpression))
                    {
                        // If it is an indexer, handle it.
                        HandleIndexer(methodCallExpression, false, scriptBuffer);
                        // Continues from the indexed object so its path is prefixed in front of
                        // the brackets.
                        expression = methodCallExpression.Object;
                        // Fall through to HandleCommon after this if block
                    }
                    else
                    {
                        // At this point, neither getter or indexer matched - we just have to bail out.
                        throw new ArgumentException("propertyExpression should be something like: () => instance.PropertyName1.PropertyName2.");
                    }
                }

                // Only the right side is parsed at this point.
                HandleCommon(expression, scriptBuffer);

                // Add the value setter at the end
                scriptBuffer.Append(string.Format(" = {0}", FormatRValueInternal(value)));
            }
            else
            {

                // otherwise, handle it recursively
                HandleCommon(expression, scriptBuffer);
            }

            return scriptBuffer.ToString();
        }

        /// <summary>
        /// Handles the common.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="scriptBuffer">The script buffer.</param>
        private void HandleCommon(Expression expression, StringBuilder scriptBuffer)
        {
            // Each step prefixes the current node and then moves to its target, so the chain comes
            // out left to right.
            while (expression != null)
            {
                switch (expression.NodeType)
                {
                    case ExpressionType.MemberAccess:
                        var memberExpression = (MemberExpression)expression;
                        expression = memberExpression.Expression;
                        var constantExpression = expression as ConstantExpression;
                        // A constant that is not a scriptable object, string or primitive is taken
                        // to be a captured closure, so the member is evaluated for its value
                        // instead of being written as a name.
                        if (constantExpression != null && !IsTargetValid(constantExpression.Value))
                        {
                            // if he is a singleton, stop building possible 'self' references
                            expression = null;
                            HandleMemberAccess(constantExpression, memberExpression, scriptBuffer);
                        }
                        else
                        {
                            // otherwise, treat him normally
                            HandlePropertyGetter(memberExpression, scriptBuffer);
                        }
                        break;
                    case ExpressionType.Call:
                        var appendingMethodCall = (MethodCallExpression)expression;
                        // The target is taken before the call is handled; a static call has no
                        // target and ends the loop.
                        expression = appendingMethodCall.Object;
                        HandleMethodCall(appendingMethodCall, scriptBuffer);
                        break;
                    case ExpressionType.New:
                        var newExpression = (NewExpression)expression;
                        HandleNewInstanceCall(newExpression, scriptBuffer);
                        expression = null;
                        break;
                    case ExpressionType.Constant:
                        var appendingConstant = (ConstantExpression)expression;
                        HandleConstant(appendingConstant, scriptBuffer);
                        expression = null;
                        break;
                    default:
                        // Other node kinds such as parameters or conversions stop the walk and add
                        // nothing.
                        expression = null;
                        break;
                }
            }
        }

        /// <summary>
        /// Determines whether the specified target is valid.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns></returns>
        private static bool IsTargetValid(object target)
        {
            if (target == null)
            {
                // Null counts as valid, so a member on a null constant is written by name rather
                // than evaluated.
                return true;
            }

            if (target is IScriptableObject)
            {
                return true;
            }

            // IsPrimitive covers the numeric types and bool but not decimal or DateTime.
            if (target is string || target.GetType().IsPrimitive)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles the property getter.
        /// </summary>
        /// <param name="memberExpression">The member expression.</param>
        /// <param name="scriptBuffer">The script buffer.</param>
        private static void HandlePropertyGetter(MemberExpression memberExpression, StringBuilder scriptBuffer)
        {
            var propertyInfo = memberExpression.Member as PropertyInfo;
            if (propertyInfo != null)
            {
                // Fields have no PropertyInfo and are skipped silently; only properties without a
                // public getter are rejected.
                if (propertyInfo.GetGetMethod() == null)
                {
                    throw new ArgumentException(string.Format("property {0}.{1} doesn't define propertyExpression getter.", propertyInfo.DeclaringType, propertyInfo.Name));
                }
                scriptBuffer.Insert(0, propertyInfo.Name);
                scriptBuffer.Insert(0, ".");
            }
        }

        /// <summary>
        /// Handles the property setter.
        /// </summary>
        /// <param name="memberExpression">The member expression.</param>
        /// <param name="scriptBuffer">The script buffer.</param>
        private static void HandlePropertySetter(MemberExpression memberExpression, StringBuilder scriptBuffer)
        {
            var propertyInfo = memberExpression.Member as PropertyInfo;
            if (propertyInfo != null)
            {
                // Only a public setter counts; a private or absent one throws.
                if (propertyInfo.GetSetMethod() == null)
                {
                    throw new ArgumentException(string.Format("property {0}.{1} doesn't define propertyExpression setter.", propertyInfo.DeclaringType, propertyInfo.Name));
                }

                scriptBuffer.Insert(0, propertyInfo.Name);
                scriptBuffer.Insert(0, ".");
            }
        }

        /// <summary>
        /// Handles the member access.
        /// </summary>
        /// <param name="targetExpression">The target expression.</param>
        /// <param name="getterExpression">The getter expression.</param>
        /// <param name="scriptBuffer">The script buffer.</param>
        private void HandleMemberAccess(ConstantExpression targetExpression, MemberExpression getterExpression, StringBuilder scriptBuffer)
        {
            var targetPropertyInfo = getterExpression.Member as PropertyInfo;
            object targetValue = null;
            if (targetPropertyInfo != null)
            {
                targetValue = targetPropertyInfo.GetValue(targetExpression.Value, null);
            }
            else
            {
                var targetFieldInfo = getterExpression.Member as FieldInfo;
                if (targetFieldInfo != null)
                {
                    targetValue = targetFieldInfo.GetValue(targetExpression.Value);
                }
            }

            // A global object needs no prefix, so the leading "." added by the member to its right
            // is removed instead.
            if (!scriptingService.GlobalObjects.Contains(targetValue))
            {
                // A captured value is written as its formatted value, e.g. a captured relational
                // object becomes its path.
                scriptBuffer.Insert(0, FormatValueInternal(targetValue));
            }
            else
            {
                // Assumes the buffer starts with "."; if it is empty this Remove throws.
                scriptBuffer.Remove(0, 1);
            }
        }

        /// <summary>
        /// Handles the method call.
        /// </summary>
        /// <param name="methodCallExpression">The method call expression.</param>
        /// <param name="scriptBuffer">The script buffer.</param>
        private void HandleMethodCall(MethodCallExpression methodCallExpression, StringBuilder scriptBuffer)
        {
            bool isSetter;
            // The out parameter replaces the argument, but only with the same node it was cast
            // from.
            if (IsIndexerStatement(methodCallExpression, out isSetter, out methodCallExpression))
            {
                // For a setter the last argument is the assigned value, so it is left out of the
                // brackets.
                HandleIndexer(methodCallExpression, isSetter, scriptBuffer);
                return;
            }
            HandleNormalMethodCall(methodCallExpression, scriptBuffer);
        }

        /// <summary>
        /// Handles the indexer.
        /// </summary>
        /// <param name="indexerExpession">The indexer expession.</param>
        /// <param name="isIndexerSetter">if set to <c>true</c> [is indexer setter].</param>
        /// <param name="scriptBuffer">The scriptBuffer.C#fragment</param>
        private void HandleIndexer(MethodCallExpression indexerExpession, bool isIndexerSetter, StringBuilder scriptBuffer)
        {
            scriptBuffer.Insert(0, "]");
            // Arguments are inserted between the brackets, working from the last to the first.
            HandleArgumentList(indexerExpession.Arguments, isIndexerSetter, scriptBuffer);
            scriptBuffer.Insert(0, "[");
        }

        /// <summary>
        /// Handles the normal method call.
        /// </summary>
        /// <param name="methodCallExpression">The method call expression.</param>
        /// <param name="scriptBuffer">The script buffer.</param>
        private void HandleNormalMethodCall(MethodCallExpression methodCallExpression, StringBuilder scriptBuffer)
        {
            scriptBuffer.Insert(0, ")");
            HandleArgumentList(methodCallExpression.Arguments, false, scriptBuffer);

            // If method call is on static class
            var staticTypeName = methodCallExpression.Object == null ? methodCallExpression.Method.DeclaringType.Name : string.Empty;
            scriptBuffer.Insert(0, string.Format("{0}.{1}(", staticTypeName, methodCallExpression.Method.Name));
        }

        /// <summary>
        /// Handles the new instance call.
        /// </summary>
        /// <param name="newExpression">The new expression.</param>
        /// <param name="scriptBuffer">The script buffer.C#fragment</param>
        private void HandleNewInstanceCall(NewExpression newExpression, StringBuilder scriptBuffer)
        {
            scriptBuffer.Insert(0, ")");
            HandleArgumentList(newExpression.Arguments, false, scriptBuffer);
            scriptBuffer.Insert(0, string.Format("new {0}(", newExpression.Type.Name));
        }

        /// <summary>
        /// Handles the constant.
        /// </summary>
        /// <param name="constantExpression">The constant expression.</param>
        /// <param name="scriptBuffer">The script buffer.</param>
        private void HandleConstant(ConstantExpression constantExpression, StringBuilder scriptBuffer)
        {
            // If he is a constant value, get his value and insert to the script buffer
            scriptBuffer.Insert(0, FormatValueInternal(constantExpression.Value));
        }

        /// <summary>
        /// Handles the argument list.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        /// <param name="isIndexerSetter">if set to <c>true</c> [is indexer setter].</param>
        /// <param name="scriptBuffer">The script buffer.C#fragment</param>
        private void HandleArgumentList(IList<Expression> arguments, bool isIndexerSetter, StringBuilder scriptBuffer)
        {
            // A set_ indexer carries the value as its final argument, so the last one is skipped;
            // e.g. set_Item(i, v) gives [i].
            var lastArgumentIndex = !isIndexerSetter ? arguments.Count - 1 : arguments.Count - 2;
            for (var argumentIndex = lastArgumentIndex; argumentIndex >= 0; argumentIndex--)
            {
                HandleCommon(arguments[argumentIndex], scriptBuffer);
                // The separator is inserted in front of each argument except the first, since the
                // list is built backwards.
                scriptBuffer.Insert(0, argumentIndex == 0 ? string.Empty : ", ");
            }
        }

        /// <summary>
        /// Determines whether this instance is property statement.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="propertyExpression">The property expression.</param>
        /// <returns></returns>
        private static bool IsPropertyStatement(Expression expression, out MemberExpression propertyExpression)
        {
            propertyExpression = expression as MemberExpression;
            if (propertyExpression == null)
            {
                return false;
            }

            var propertyInfo = propertyExpression.Member as PropertyInfo;
            return propertyInfo != null;
        }

        /// <summary>
        /// Determines whether [is indexer statement] [the specified expression].
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="isIndexerSetter">if set to <c>true</c> [is indexer setter].</param>
        /// <param name="methodCallExpression">The method call expression.</param>
        /// <returns></returns>
        private static bool IsIndexerStatement(Expression expression, out bool isIndexerSetter, out MethodCallExpression methodCallExpression)
        {
            methodCallExpression = expression as MethodCallExpression;
            if (methodCallExpression == null)
            {
                isIndexerSetter = false;
                return false;
            }
            var method = methodCallExpression.Method;
            // Any special-name get_ or set_ call counts, so a property accessor called directly is
            // also written as brackets.
            isIndexerSetter = method.IsSpecialName && method.Name.StartsWith("set_");
            return method.IsSpecialName && (method.Name.StartsWith("set_") || method.Name.StartsWith("get_"));
        }

        private string BuildCollectionAddStatement(RelationalObject curent, IRelationalObject parent, string item)
        {
            var parentStatement = BuildRelationalStatement(parent, curent);
            // The item is passed as a string array, so it is written verbatim with no quoting.
            return BuildMethodCallStatement(parentStatement, "Add", new[] { item });
        }

        /// <summary>
        /// Formats the value internal.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private string FormatRValueInternal(object value)
        {
            if (value == null)
            {
                return NullStatement;
            }

            var valueType = value.GetType();
            if (typeConverterMaps.ContainsKey(valueType))
            {
                // Registered types are rebuilt from their constructor expression using property
                // values read from the live object.
                var typeConverterMap = typeConverterMaps[valueType];
                if (typeConverterMap != null)
                {
                    // for type required expression convert, use the conversion table to convert the type to constructors
                    var scriptBuffer = new StringBuilder(20);
                    HandleNewInstanceCall(value, typeConverterMap, scriptBuffer);
                    return scriptBuffer.ToString();
                }
            }
            
            // If it is a non-scriptable relational object, build a new instance statement
            if (value is RelationalObject && !(value is IScriptableObject))
            {
                // Only the short type name is used; constructor arguments and state are not
                // carried over.
                return string.Format("new {0}()", value.GetType().Name);
            }
            // If it is another feasible object
            var list = value as IList;
            if (list != null)
            {
                // Strings are not IList, so only real lists reach this branch.
                return FormatListValue(list);
            }
            return FormatValueInternal(value);
        }

        /// <summary>
        /// Formats the list value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private string FormatListValue(IList value)
        {
            var listType = value.GetType();
            if (value.Count == 0)
            {
                // An empty list gives "new List`1()" for generic lists, since Name keeps the arity
                // suffix.
                return string.Format("new {0}()", listType.Name);
            }
            var listInstantiationStatement = string.Format("new {0} ", listType.Name);
            var listBuffer = new StringBuilder(BufferSize);
            listBuffer.Append(listInstantiationStatement);
            listBuffer.Append("{ ");
            for (var index = 0; index < value.Count; index++)
            {
                var item = value[index];
                // Null items are dropped; a null in last place leaves a trailing ", " before the
                // closing brace.
                if (item != null)
                {
                    // Items recurse through FormatRValueInternal, so nested lists and registered
                    // types are expanded.
                    listBuffer.Append(FormatRValueInternal(value[index]));
                    if (index < value.Count - 1)
                    {
                        listBuffer.Append(", ");
                    }
                }
            }
            listBuffer.Append(" }");
            return listBuffer.ToString();
        }

        /// <summary>
        /// Handles the new instance call.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="newExpression">The new expression.</param>
        /// <param name="scriptBuffer">The script buffer.C#fragment</param>
        private void HandleNewInstanceCall(object value, NewExpression newExpression, StringBuilder scriptBuffer)
        {
            scriptBuffer.Insert(0, ")");

            // Iterate the constructor argument list extracting their value
            var argumentList = newExpression.Arguments;
            for (var argumentIndex = argumentList.Count - 1; argumentIndex >= 0; argumentIndex--)
            {
                // Unmatched node kinds keep the Expression object itself, which formats to its
                // type name.
                object argumentValue = argumentList[argumentIndex];
                switch (argumentList[argumentIndex].NodeType)
                {
                    case ExpressionType.Constant:
                        argumentValue = ((ConstantExpression) argumentList[argumentIndex]).Value;
                        break;
                    case ExpressionType.MemberAccess:
                        // Get the property value the expression is accessing
                        var property = ((MemberExpression) argumentList[argumentIndex]).Member as PropertyInfo;
                        if (property != null)
                        {
                            // Reads the matching property from the live value; e.g. new Point(p.X,
                            // p.Y) with X=3, Y=4 gives "new Point(3, 4)".
                            argumentValue = property.GetValue(value, null);
                        }
                        break;
                }
                // Arguments use FormatValueInternal; a null property value is written as null.
                scriptBuffer.Insert(0, argumentValue == null ? NullStatement : FormatValueInternal(argumentValue));
                scriptBuffer.Insert(0, argumentIndex == 0 ? string.Empty : ", ");
            }
            scriptBuffer.Insert(0, string.Format("new {0}(", newExpression.Type.Name));
        }

        /// <summary>
        /// Formats the value internal.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private string FormatValueInternal(object value)
        {
            // Null is not handled here and throws; callers that allow null go through
            // FormatRValueInternal.
            var valueType = value.GetType();

            if (valueType == typeof(bool))
            {
                return (bool) value ? "true" : "false";
            }

            // If he is a string, escape some reserved characters
            if (valueType == typeof(string))
            {
                var stringValue = value.ToString();

                // A verbatim string is used only when the text has a backslash and no other
                // reserved character, e.g. C:\dir gives @"C:\dir".
                bool overridenSuppressEscape = value.ToString().Contains('\\') && !(StringHelper.ContainsReservedCharExceptBackslash(stringValue));
                if (SuppressEscape) 
                {
                    // Without SuppressEscape, or with other reserved characters present,
                    // backslashes are escaped as usual.
                    if (overridenSuppressEscape)
                    {
                        return string.Format("@\"{0}\"", value);
                    }
                }

                return string.Format("\"{0}\"", StringHelper.Escape(value.ToString()));
            }

            if (valueType.IsEnum)
            {
                // Written as Type.Member; each member of a flags combination is prefixed and joined with " | ".
                return string.Join(" | ", value.ToString().Split(new[] { ", " }, StringSplitOptions.None).Select(name => string.Format("{0}.{1}", valueType.Name, name)).ToArray());
            }
            if (valueType.IsPrimitive)
            {
                // The invariant culture keeps a '.' decimal point, e.g. 1.5 and never "1,5".
                return string.Format(CultureInfo.InvariantCulture, "{0}", value);
            }
            if (value is Guid)
            {
                // The Guid text is placed in quotes inside the constructor call.
                return string.Format("new {0}(\"{1}\")", valueType.Name, value);
            }
            // Runs before the relational checks, so a type that implements IFormattable is written
            // with its ToString in the invariant culture.
            if (value is IFormattable)
            {
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            if (value is RelationalObject)
            {
                // Relational objects are written as a path from their root, not bound as
                // variables.
                return BuildRelationalStatement((RelationalObject)value);
            }
            if (value is IScriptableObject)
            {
                return BindToContext((IScriptableObject)value);
            }
            
            // If it is another generic object, emit its type name
            return value.GetType().Name;
        }

        /// <summary>
        /// Binds to context.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns></returns>
        private string BindToContext(IScriptableObject target)
        {
            var variableName = target.ScriptableName;
            if(scriptingService.HasVariable(variableName))
            {
                // The name is bound to a different object, so a fresh name is suggested instead of
                // overwriting it.
                if(scriptingService.GetValue(variableName) != target)
                {
                    variableName = scriptingService.SuggestVariableName(target.GetType().Name);
                }
                else
                {
                    // Already bound to this same object; binding it again is not needed.
                    return variableName;
                }
            }
            // Covers targets with no name of their own.
            if(string.IsNullOrEmpty(variableName))
            {
                variableName = scriptingService.SuggestVariableName(target.GetType().Name);
            }
            // Binding changes the runtime's state, so formatting an unbound scriptable object has
            // a side effect.
            scriptingService.BindVariable(variableName, target);
            return variableName;
        }
    }
}
