/*
 * Runs a parsed script call expression in three ways: it interprets the call at run time, emits IL
 * for it, or writes it out as C# source text. The constructor reads the grammar rule of the token
 * once and keeps the callee text, the member name and the argument list in fields, and every other
 * path reads them from there. Evaluate walks a long chain of fallbacks to find something callable.
 * ComputeType and Compile find the CLR method through reflection. ProcessMethodExpression turns
 * the argument code into C# and adds "out" where a target method has out parameters.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Collections.Generic;
using System.Text;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.JavaScript;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.Scripting;
using Assertion = GALDALOR.BRIX.Rules.Assertion;
using Scope = GALDALOR.BRIX.Rules.CodeGen.Scope;
using CLRType = GALDALOR.BRIX.Rules.Scripting.CLRType;
using ScriptException = GALDALOR.BRIX.Scripting.ScriptException;
using ScriptType = GALDALOR.BRIX.Rules.Scripting.ScriptType;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    /// <summary>
    /// A single node of the expression tree that stands for a call. Rule 38 covers a member callee
    /// such as a.b(x). Rule 39 covers a parenthesized callee. Any other rule makes the constructor
    /// throw. Evaluate needs no earlier setup, but Compile calls Reinitialize and ComputeType calls
    /// InitializeInScope on the member expression before they classify it.
    /// </summary>
    public class MethodCallExpression : PredicateElement, IBlockPrefixExpression
    {
        /// <summary>
        /// For rule 38, the callee text before its last dot, or "" when there is no dot. It stays
        /// null for rule 39.
        /// </summary>
        private string _target;
        /// <summary>
        /// The callee text after its last dot, or the whole text when there is no dot. Compile,
        /// ComputeType and the scope search use it as the method name.
        /// </summary>
        private string _memberName;
        /// <summary>
        /// The full callee text as written, for example "helper.Calc". C# generation writes it out
        /// when no scope method supplies a name.
        /// </summary>
        private string _fullMemberRef;
        /// <summary>
        /// Set only when the callee element of rule 38 is a MemberExpression, and null otherwise.
        /// The member branches of Evaluate, Compile and ComputeType call its methods directly.
        /// </summary>
        private MemberExpression _memberExpression;
        /// <summary>
        /// The first ArgumentListElement found under the argument-list child, or null when there is
        /// none. Several methods treat null as a call with zero arguments.
        /// </summary>
        private ArgumentListElement _arglistElement;
        /// <summary>
        /// The scope given at parse time. At evaluation it is used to bind a generic or plain type
        /// from a member name when no method matches.
        /// </summary>
        private IScope _scope;
        /// <summary>
        /// Holds a receiver and a closed generic method that have not been called yet. Evaluate
        /// returns one when a call passes only type arguments to a generic method definition. A
        /// later rule-39 call whose callee evaluates to this object invokes Method on Target with
        /// that call's arguments.
        /// </summary>
        public class DeferredMethodInvocation
        {
            internal DeferredMethodInvocation(object target, MethodInfo method)
            {
                Target = target;
                Method = method;
            }

            public object Target
            {
                get;
                private set;
            }
            public MethodInfo Method
            {
                get;
                private set;
            }
        }

        /// <summary>
        /// Extension functions as a table keyed by member name, then by receiver type. Evaluate
        /// uses it only after method, field and delegate lookups on the target have all failed. The
        /// dictionary is the one the caller passed in, not a copy.
        /// </summary>
        private readonly Dictionary<string, Dictionary<Type, Delegate>> registeredExtensionMethods;
        /// <summary>
        /// Script options passed on to CLRType lookups and to the case-insensitive field match.
        /// </summary>
        private JavaScriptExpression.ScriptOptions _options;
        /// <summary>
        /// Splits the token into a callee and an argument list. Rule 38 records the callee text and
        /// its member split. Rule 39 records only the argument list. Any other rule is logged and
        /// raises NotImplementedException, so a built instance always has rule 38 or 39.
        /// </summary>
        public MethodCallExpression(Token token, JavaScriptExpression.ScriptOptions options, IScope scope, Dictionary<string, Dictionary<Type, Delegate>> registeredExtensionMethods)
            : base(token)
        {
            _options = options;
            _scope = scope;
            this.registeredExtensionMethods = registeredExtensionMethods;
            _arglistElement = null;
            Element argumentListElement = null;
            NonterminalToken nonterminalToken = token as NonterminalToken;
            switch (nonterminalToken.Rule.Id)
            {
                // Judging by the number of children:
                // 38 = <call expression> ::= <member expression> <argument list>
                // 39 = <call expression> ::= <expression parenthesized> <argument list>
                case 38:
                    // Child 1 of the nonterminal is the argument list and child 0 is the callee.
                    // The UserObject of each child is the Element built for it during parsing.
                    argumentListElement = nonterminalToken.Tokens[1].UserObject as Element;
                    Token memberExpressionToken = nonterminalToken.Tokens[0];
                    var memberExpression = memberExpressionToken.UserObject as Element;
                    if (memberExpression is MemberExpression)
                    {
                        _memberExpression = memberExpression as MemberExpression;
                    }
                    // The text is taken from any Element, not only a MemberExpression, so
                    // _fullMemberRef is set even when _memberExpression stays null.
                    _fullMemberRef = memberExpression.Expression;
                    // Splits at the last dot only. For "a.b.c" the target is "a.b" and the member
                    // is "c". For "f" the target is "" and the member is "f".
                    int dot = _fullMemberRef.LastIndexOf('.');
                    if (dot >= 0)
                    {
                        _target = _fullMemberRef.Substring(0, dot);
                        _memberName = _fullMemberRef.Substring(dot + 1);
                    }
                    else
                    {
                        _target = "";
                        _memberName = _fullMemberRef;
                    }
                    break;
                case 39:
                    argumentListElement = nonterminalToken.Tokens[1].UserObject as Element;
                    break;
                default:
                    string msg = "MethodCallExpression used in unknown context";
                    LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                    throw new NotImplementedException(msg);
            }
            // Searches the argument child's tree for ArgumentListElement nodes and keeps the first
            // one found. If none is found, _arglistElement stays null.
            if (argumentListElement != null)
            {
                List<Element> argumentListElementList = new List<Element>();
                argumentListElement.FindElements(argumentListElementList,
                    delegate(Element e)
                        {
                            return e is ArgumentListElement;
                        }, false
                );
                if (argumentListElementList.Count > 0)
                {
                    _arglistElement = argumentListElementList[0] as ArgumentListElement;
                }
            }
        }
        public MemberExpression Member
        {
            get
            {
                return _memberExpression;
            }
        }
        public ArgumentListElement ArgumentList
        {
            get
            {
                return _arglistElement;
            }
        }

        #region PredicateElement implementation

        /// <summary>
        /// Gathers the names the call reads. The member expression fills a local list first, and
        /// any entry equal to the full callee text is dropped, so the callee itself is not reported
        /// as a variable. Argument variables go straight into the caller's list.
        /// </summary>
        public override void CollectVariables(IList<string> variableList)
        {
            var localList = new List<string>();
            if (Member != null)
            {
                Member.CollectVariables(localList);
                foreach (string v in localList)
                {
                    if (v != Member.Expression) variableList.Add(v);
                }
            }
            if (_arglistElement != null) _arglistElement.CollectVariables(variableList);
        }

        /// <summary>
        /// Interprets the call and returns its value, or null when a branch finds nothing to
        /// return. The grammar rule is read again from the token, and the member expression is
        /// classified in the given context at each call. This means the same node can take a
        /// different branch in a different context.
        /// </summary>
        public override object Evaluate(IContext context, object input)
        {
            object result = null;
            var nonterminalToken = Token as NonterminalToken;
            switch (nonterminalToken.Rule.Id)
            {
                case 38: // <call expression> ::= <member expression> <argument list>
                    {
                        var memberExpressionToken = nonterminalToken.Tokens[0];
                        var argumentListElement = nonterminalToken.Tokens[1].UserObject as Element;
                        var memberExpression = memberExpressionToken.UserObject as Element;
                        // Check for new instance creation
                        if (memberExpression is NewInstanceExpression)
                        {
                            // A new-expression callee is evaluated to a ScriptType, which then
                            // builds the instance from the unevaluated argument list. If the
                            // evaluation does not yield a ScriptType, the result stays null.
                            var newInstanceExpressionElement = memberExpression as NewInstanceExpression;
                            var type = newInstanceExpressionElement.Evaluate(context, null) as ScriptType;
                            if (type != null)
                                result = type.CreateInstance(context, _arglistElement, this);
                        }
                        else
                        {
                            // Static or instance method, or property
                            MemberExpression.MemberExpressionType expressionType = _memberExpression.ExpressionType(context);
                            // The classification comes from MemberExpression and depends on the
                            // context. It picks one of three handlings: a constructor for a member
                            // that is a type, a static call for a target that is a type, or an
                            // instance call or command.
                            switch (expressionType)
                            {
                                case MemberExpression.MemberExpressionType.MemberIsType:
                                    // Constructor
                                    ScriptType typeMemberType = _memberExpression.MemberType(context);
                                    // The callee names a type, so the call builds an instance. The
                                    // argument list and this node are passed along, and the
                                    // arguments are not evaluated here.
                                    result = typeMemberType.CreateInstance(context, _arglistElement, this);
                                    break;
                                case MemberExpression.MemberExpressionType.TargetIsType:
                                    // Static method
                                    ScriptType staticTargetType = _memberExpression.TargetType(context);
                                    // The target names a type, so _memberName is called as a
                                    // static method on it. The argument list is handed over
                                    // unevaluated.
                                    result = staticTargetType.InvokeStaticMethod(_memberName, context, _arglistElement);
                                    break;
                                case MemberExpression.MemberExpressionType.UnknownTarget:
                                case MemberExpression.MemberExpressionType.InstanceCommand:
                                    {
                                        // The instance path. It evaluates the callee, finds the
                                        // receiver, and then tries the following in order: a
                                        // method taking the raw ArgumentListElement, a script
                                        // function delegate, a function expression, a dynamic
                                        // object, reflection, a delegate field, a registered
                                        // extension, and finally a type constructor.
                                        string member = "";
                                        Type targetType = null;

                                        var memberElement = memberExpressionToken.UserObject as MemberExpression;
                                        member = memberElement.MemberName;
                                        object target = null;
                                        // If evaluating the callee fails with ScriptException, the
                                        // call may still be a generic type written as a call with
                                        // type arguments. The catch block tries that before the
                                        // normal flow continues with target still null.
                                        try
                                        {
                                            target = memberElement.Evaluate(context, input);
                                        }
                                        catch (ScriptException)
                                        {
                                            // An empty argument list passes the All test here,
                                            // because All on an empty sequence is true.
                                            var argumentList = _arglistElement.Evaluate(context, null) as ArgumentList;
                                            if (argumentList.ArgumentValues.All(a => a.GetType() == typeof(CLRType)))
                                            {
                                                var types = argumentList.ArgumentValues.Select(arg => ((CLRType)arg).Type).ToArray();
                                                // Each argument value must be a CLRType. Their
                                                // wrapped Types are passed with the member name to
                                                // Scope.TryBindGenericType. A non-null result
                                                // becomes a CLRType value, and the break leaves the
                                                // classification switch at once.
                                                var typeCreatableFromMemberName = Scope.TryBindGenericType(_scope, memberElement.MemberName, types);
                                                if (typeCreatableFromMemberName != null)
                                                {
                                                    result = new CLRType(typeCreatableFromMemberName, _options);
                                                    break;
                                                }
                                            }
                                        }

                                        // Evaluating the member can change its classification.
                                        // When it no longer names an instance call, the whole
                                        // Evaluate is run again so that the outer switch takes the
                                        // matching branch.
                                        expressionType = memberElement.ExpressionType(context);
                                        if (expressionType != MemberExpression.MemberExpressionType.UnknownTarget && expressionType != MemberExpression.MemberExpressionType.InstanceCommand)
                                        {
                                            // Instance method with deferred invocation
                                            result = Evaluate(context, input);
                                        }
                                        else
                                        {
                                            object targetInstance;
                                            // A deferred member invocation wraps the real
                                            // receiver. It is unwrapped here so that reflection
                                            // sees the object itself.
                                            if (target is MemberExpression.DeferredMemberInvocation)
                                            {
                                                targetInstance = ((MemberExpression.DeferredMemberInvocation)target).Target;
                                            }
                                            else
                                            {
                                                targetInstance = target;
                                            }

                                            // A null receiver falls back to the context's "this"
                                            // value, so a bare method name calls a method on the
                                            // current object. If there is no "this", a
                                            // NullReferenceException is raised, with the stored
                                            // line and column turned into 1-based numbers by
                                            // adding 1.
                                            if (targetInstance == null)
                                            {
                                                if (context.TryGetValue("this", out targetInstance))
                                                {
                                                    targetType = targetInstance.GetType();
                                                }
                                                else
                                                {
                                                    string msg = "Member {0} of the expression {1} evaluates to null. Line #{2}, column #{3}";
                                                    msg = string.Format(msg, memberElement.Expression, Expression, memberElement.ElementLocation.LineNr + 1, memberElement.ElementLocation.ColumnNr + 1);
                                                    LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                                                    throw new NullReferenceException(msg);
                                                }
                                            }
                                            else if (targetInstance is MemberExpression.DeferredMemberInvocation)
                                            {
                                                targetType = ((MemberExpression.DeferredMemberInvocation)targetInstance).Target.GetType();
                                            }
                                            else
                                            {
                                                targetType = targetInstance.GetType();
                                            }
                                            MethodInfo methodInfo;
                                            // The first choice is a public instance method with
                                            // exactly one parameter of type ArgumentListElement.
                                            // That method gets the argument expressions
                                            // unevaluated, and the script does not evaluate them.
                                            methodInfo = targetType.GetMethod(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.ExactBinding,
                                                null, new Type[] { typeof(ArgumentListElement) }, null);
                                            if (_arglistElement != null && methodInfo != null)
                                            {
                                                // The raw-argument method is used only when an
                                                // argument list exists. A call with zero arguments
                                                // moves on to the evaluated paths.
                                                result = methodInfo.Invoke(targetInstance, new object[] { _arglistElement });
                                            }
                                            else
                                            {
                                                // The argument expressions are evaluated only once
                                                // at this point. Script types among the values are
                                                // replaced by their TypeSystemType in the arguments
                                                // array. The reflection lookups further on build
                                                // their types and invoke values from
                                                // argumentList.ArgumentValues, not from this
                                                // converted array.
                                                ArgumentList argumentList = argumentListElement.Evaluate(context, null) as ArgumentList;
                                                var argValueList = new List<object>();
                                                foreach (var obj in argumentList.ArgumentValues)
                                                {
                                                    if (obj is ScriptType)
                                                    {
                                                        argValueList.Add(((ScriptType)obj).TypeSystemType);
                                                    }
                                                    else
                                                    {
                                                        argValueList.Add(obj);
                                                    }
                                                }
                                                var arguments = argValueList.ToArray();
                                                // A script function delegate receives the converted
                                                // argument array directly, with no lookup by member
                                                // name.
                                                if (targetInstance is ScriptFunctionDelegate)
                                                {
                                                    var scriptFunction = targetInstance as ScriptFunctionDelegate;
                                                    result = scriptFunction(arguments);
                                                }
                                                else if (targetInstance is IFunctionExpression)
                                                {
                                                    var function = targetInstance as IFunctionExpression;
                                                    IContext functionContext;
                                                    // A function expression runs in a child context. A
                                                    // context that supports derivation is derived with a
                                                    // fresh object, and any other context is asked for
                                                    // New().
                                                    if (context is IContextDerivation)
                                                        functionContext = ((IContextDerivation)context).New(new object());
                                                    else
                                                        functionContext = context.New();
                                                    result = function.Evaluate(arguments, functionContext);
                                                    // Copies values back after the call. For each
                                                    // argument whose expression text names an existing
                                                    // variable, if the array entry at the same position
                                                    // now differs from the variable's value, the
                                                    // variable is rebound. For example, if x is 3 and
                                                    // the entry became 5, then x becomes 5.
                                                    for (int i = 0; i < arguments.Length; i++)
                                                    {
                                                        var expression = argumentList.ArgumentElements[i].Expression;
                                                        if (context.HasVariable(expression)
                                                            && (!object.Equals(context.GetValue(expression), arguments[i])))
                                                            context.BindVariable(expression, arguments[i]);
                                                    }
                                                }
                                                else
                                                {
                                                    // Dynamic script types
                                                    if (targetInstance is IDynamicObject)
                                                    {
                                                        // A dynamic object is called only when it reports
                                                        // that it has the method. Otherwise the flow falls
                                                        // through to the reflection lookups on its CLR type.
                                                        var dynamicObject = targetInstance as IDynamicObject;
                                                        if (dynamicObject.HasMethod(member))
                                                        {
                                                            result = dynamicObject.InvokeMethod(member, arguments);
                                                            break;
                                                        }
                                                    }

                                                    // Overload matching uses the run-time type of each
                                                    // value, with a null value matched as object. For
                                                    // example, (5, null, "a") gives Int32, Object and
                                                    // String.
                                                    List<Type> valueTypeList = new List<Type>();
                                                    foreach (object obj in argumentList.ArgumentValues)
                                                    {
                                                        Type valueType = (obj != null) ? obj.GetType() : typeof(object);
                                                        valueTypeList.Add(valueType);
                                                    }
                                                    Type[] valueTypeArray = valueTypeList.ToArray();

                                                    // The first reflection attempt asks CLRType for a
                                                    // method that matches the member name and the value
                                                    // types, under the script options.
                                                    MethodInfo method = CLRType.GetMethod(targetType, member, valueTypeArray, _options);
                                                    object[] invokationArguments = null;
                                                    // If nothing matches, the next choice is a public
                                                    // instance method that takes a single object[]. All
                                                    // values are packed into that one array, so Log(1,
                                                    // "a") becomes Log(new object[] { 1, "a" }).
                                                    if (method == null)
                                                    {
                                                        method = targetType.GetMethod(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy,
                                                            null, new Type[] { typeof(object[]) }, null);
                                                        invokationArguments = new object[] { argumentList.ArgumentValues.ToArray() };
                                                    }
                                                    else
                                                    {
                                                        invokationArguments = argumentList.ArgumentValues.ToArray();
                                                    }
                                                    // If still nothing matches and every argument is a
                                                    // CLRType, the call may be supplying type arguments
                                                    // to a generic method. With zero arguments this test
                                                    // is also true.
                                                    if (method == null
                                                        && valueTypeArray.All(a => a == typeof (CLRType)))
                                                    {
                                                        var methodName = CLRType.GetMethod(targetType, member, _options);
                                                        if (methodName != null &&
                                                            methodName.IsGenericMethodDefinition)
                                                        {
                                                            var genericTypes = methodName.GetGenericArguments();
                                                            // The number of type arguments must equal the number
                                                            // of generic parameters of the definition. For
                                                            // example, Cast<T> given two types raises a
                                                            // ScriptException.
                                                            if (genericTypes.Count() != argumentList.ArgumentValues.Count)
                                                            {
                                                                var log =
                                                                    string.Format("Unknown generic method used: {0}.{1}",
                                                                                  targetType.FullName, member);
                                                                LogUtility.Error(log);
                                                                throw new ScriptException(log, LineNo, ColumnNo);
                                                            }

                                                            Type[] classGenericTypesToPass = argumentList.ArgumentValues.Select(arg => ((CLRType)arg).Type).ToArray();

                                                            // The method is closed over the given types and
                                                            // returned as a deferred invocation, without being
                                                            // run. Its real arguments come from a later
                                                            // parenthesized call.
                                                            methodName = methodName.MakeGenericMethod(classGenericTypesToPass.ToArray());
                                                            result = new DeferredMethodInvocation(targetInstance, methodName);
                                                            break;
                                                        }
                                                    }
                                                    // The last reflection attempt looks up the name
                                                    // alone among public instance methods and passes the
                                                    // converted arguments. A method found this way is
                                                    // dropped unless its parameter count equals the
                                                    // number of arguments.
                                                    if (method == null)
                                                    {
                                                        method = targetType.GetMethod(member, BindingFlags.Instance | BindingFlags.Public|  BindingFlags.FlattenHierarchy);
                                                        invokationArguments = arguments;

                                                        if (method != null && method.GetParameters().Length != argumentList.ArgumentValues.Count)
                                                        {
                                                            method = null;
                                                        }
                                                    }
                                                    if (method != null)
                                                    {
                                                        // A context that implements IContextCallback is told
                                                        // before and after each reflected instance call. It
                                                        // gets the receiver, the member name and the
                                                        // argument array.
                                                        var cb = context as IContextCallback;
                                                        if (cb != null && cb.BeforeInstanceMethodInvoke != null)
                                                        {
                                                            cb.BeforeInstanceMethodInvoke(targetInstance, member, invokationArguments);
                                                        }

                                                        // Exceptions thrown by the called method come out of
                                                        // MethodInfo.Invoke wrapped in
                                                        // TargetInvocationException, so the logged text is
                                                        // the wrapper's message. The exception is logged and
                                                        // then thrown again.
                                                        try
                                                        {
                                                            result = method.Invoke(targetInstance, invokationArguments);
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            string msg = "Error invoking method {0} of expression {1} at line {2}: {3}";
                                                            msg = string.Format(msg, member, Expression, ElementLocation.LineNr + 1, ex.Message);
                                                            LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                                                            throw ex;
                                                        }
                                                        // Get any out- and ref-parameters to the method into variables
                                                        ParameterInfo[] parameterInfos = method.GetParameters();
                                                        // Reflection writes the values of by-ref and out
                                                        // parameters back into the array given to Invoke.
                                                        // That is why invokationArguments, not the original
                                                        // values, is read for each such position.
                                                        for (int i = 0; i < parameterInfos.Length; i++)
                                                        {
                                                            Type parameterType = parameterInfos[i].ParameterType;
                                                            // Out parameters, and by-ref parameters (non-array
                                                            // types with an element type), copy values back into
                                                            // the script variable that was passed. Values are
                                                            // read from the array that was passed to Invoke.
                                                            if (parameterInfos[i].IsOut
                                                                || (!parameterType.IsArray && parameterType.HasElementType))
                                                            {
                                                                Element argumentElement = argumentList.ArgumentElements[i];
                                                                // A value is written back only when the matching
                                                                // argument is a plain variable. A literal or a
                                                                // compound expression in an out position is ignored.
                                                                if (argumentElement.IsVariable)
                                                                {
                                                                    string variableName = argumentElement.Expression;
                                                                    context.BindVariable(variableName, invokationArguments[i]);
                                                                }
                                                            }
                                                        }

                                                        if (cb != null && cb.OnInstanceMethodExecuted != null)
                                                        {
                                                            cb.OnInstanceMethodExecuted(targetInstance, member, invokationArguments, result);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // When no method matches, a public field with the
                                                        // member name is tried next, whether it is an
                                                        // instance or a static field.
                                                        FieldInfo field = targetType.GetField(member, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
                                                        // When JavaScript naming is allowed, a
                                                        // case-insensitive field match is kept only if
                                                        // ScriptHelper.CompareMemberNames also accepts the
                                                        // two names.
                                                        if (field == null && _options.AcceptJavaScriptMemberNameConventions)
                                                        {
                                                            field = targetType.GetField(member, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
                                                            if (field != null && !ScriptHelper.CompareMemberNames(member, field.Name))
                                                                field = null;
                                                        }
                                                        if (field != null)
                                                        {
                                                            // The field must hold a script function delegate,
                                                            // which is then called with the converted arguments.
                                                            // A field of any other type raises "No method
                                                            // found".
                                                            var scriptFunction = field.GetValue(targetInstance) as ScriptFunctionDelegate;
                                                            if (scriptFunction != null)
                                                                result = scriptFunction(arguments);
                                                            else
                                                            {
                                                                string msg = string.Format("No method {0} found to invoke", member);
                                                                LogUtility.Error(msg, null, LogEventTypes.OtherEvent);

                                                                throw new GALDALOR.BRIX.Scripting.ScriptException(msg, LineNo, ColumnNo);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // A registered extension is tried only when the
                                                            // member name has an entry in the table.
                                                            if (registeredExtensionMethods.ContainsKey(member))
                                                            {
                                                                var specificExtensionMethods =
                                                                    registeredExtensionMethods[member];

                                                                // The receiver type must equal the key type or
                                                                // derive from it. IsSubclassOf does not match
                                                                // interfaces, so an extension keyed on an interface
                                                                // type never matches here. When several keys match,
                                                                // First takes the earliest one in dictionary order.
                                                                if (
                                                                    specificExtensionMethods.Any(
                                                                        p =>
                                                                        targetType == p.Key || targetType.IsSubclassOf(p.Key)))
                                                                {

                                                                    var specificExtensionMethod = specificExtensionMethods.First(
                                                                        p =>
                                                                        targetType == p.Key ||
                                                                        targetType.IsSubclassOf(p.Key));
                                                                    // The receiver is put in front of the converted
                                                                    // arguments, so the extension delegate gets the
                                                                    // receiver as its first parameter, followed by the
                                                                    // call's arguments.
                                                                    var typeSpecificArguments = new List<object> { targetInstance };
                                                                    typeSpecificArguments.AddRange(arguments);
                                                                    var scriptFunction = specificExtensionMethod.Value;
                                                                    result = scriptFunction.DynamicInvoke(typeSpecificArguments.ToArray());
                                                                    break;
                                                                }
                                                            }

                                                            // Array ctor
                                                            Type typeFromMemberName = Scope.TryBindType(_scope, member);
                                                            // Last of all, the member name is bound as a type in
                                                            // the parse scope and instantiated with the argument
                                                            // list. If that fails too, "Instance method not
                                                            // found" is raised.
                                                            if (typeFromMemberName != null)
                                                            {
                                                                var array = new CLRType(typeFromMemberName, _options);
                                                                result = array.CreateInstance(context, _arglistElement, this);
                                                            }
                                                            else
                                                            {
                                                                string msg = string.Format("Instance method {0} not found in expression {1}", member, Expression);
                                                                LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                                                                throw new GALDALOR.BRIX.Scripting.ScriptException(msg, LineNo, ColumnNo);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    }
                                // Both cases evaluate the arguments and the callee and then invoke
                                // through reflection. A static command runs a static method of the
                                // callee's Type, and a registered script function runs the
                                // delegate the callee evaluates to.
                                case MemberExpression.MemberExpressionType.StaticCommand:
                                case MemberExpression.MemberExpressionType.MemberIsRegisteredScriptFunction:
                                    {
                                        // Script type values are not converted here, unlike on the
                                        // instance path, so the method receives the evaluated
                                        // values exactly as they are.
                                        ArgumentList arguments = argumentListElement.Evaluate(context, null) as ArgumentList;
                                        var memberElement = memberExpressionToken.UserObject as MemberExpression;
                                        object target = memberElement.Evaluate(context, input);
                                        string member = memberElement.MemberName;

                                        // For a registered script function the callee evaluates to
                                        // a Delegate, not a Type, so targetType is null there. The
                                        // invoke callbacks then receive null as the type.
                                        Type targetType = target as Type;
                                        List<Type> argTypes = new List<Type>();
                                        foreach (object arg in arguments.ArgumentValues)
                                        {
                                            // A null argument is matched as object.
                                            argTypes.Add((arg != null) ? arg.GetType() : typeof(object));
                                        }
                                        Type[] argsTypeArray = argTypes.ToArray();
                                        MethodInfo foundMethod = null;

                                        // A static command needs an exact public static match on
                                        // the argument types. No fallback is tried, so a value
                                        // whose type differs from the parameter, such as Int32 for
                                        // a Double, finds nothing.
                                        if (memberElement.ExpressionType(context) == MemberExpression.MemberExpressionType.StaticCommand)
                                            foundMethod = targetType.GetMethod(member, BindingFlags.Static | BindingFlags.Public, null, argsTypeArray, null);
                                        else if (memberElement.ExpressionType(context) ==
                                                 MemberExpression.MemberExpressionType.
                                                     MemberIsRegisteredScriptFunction)
                                        {
                                            // A registered script function is a delegate, so its
                                            // Method is invoked on the delegate's own target.
                                            var @delegate = target as Delegate;
                                            if (@delegate != null)
                                            {
                                                foundMethod = @delegate.Method;
                                                target = @delegate.Target;
                                            }
                                        }

                                        // No method found in either case gives a "Static method
                                        // not found" ScriptException.
                                        if (foundMethod != null)
                                        {
                                            object[] methodInvokeArgs = arguments.ArgumentValues.ToArray();
                                            var cb = context as IContextCallback;
                                            if (cb != null && cb.BeforeStaticMethodInvoke != null)
                                            {
                                                cb.BeforeStaticMethodInvoke(targetType, member, methodInvokeArgs);
                                            }

                                            // For a static method the target is the Type object,
                                            // which reflection ignores for static calls. For a
                                            // delegate it is the delegate's own Target, which is
                                            // null when the delegate was made from a static
                                            // method.
                                            result = foundMethod.Invoke(target, methodInvokeArgs);

                                            if (cb != null && cb.OnStaticMethodExecuted != null)
                                            {
                                                cb.OnStaticMethodExecuted(targetType, member, methodInvokeArgs, result);
                                            }
                                        }
                                        else
                                        {
                                            string msg = string.Format("Static method {0} not found in expression {1}", member, Expression);
                                            LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                                            throw new GALDALOR.BRIX.Scripting.ScriptException(msg, LineNo, ColumnNo);
                                        }
                                        break;
                                    }
                            }
                        }
                        break;
                    }
                case 39: // <call expression> ::= <expression parenthesized> <argument list>
                    {
                        // The parenthesized callee is evaluated first. What it yields decides the
                        // handling: a deferred generic call, a type to construct, or an instance
                        // member to call.
                        var exprParenToken = nonterminalToken.Tokens[0];
                        var exprParen = exprParenToken.UserObject as Element;
                        object target = exprParen.Evaluate(context, input);
                        // Completes the two-step generic call. The closed method made earlier is
                        // invoked on its saved receiver with the converted arguments of this call.
                        if (target is DeferredMethodInvocation)
                        {
                            var deferredMethodInvocation = target as DeferredMethodInvocation;
                            var argumentListElement = nonterminalToken.Tokens[1].UserObject as Element;
                            var args = _GetArgumentsFromArgListElement(context, argumentListElement);
                            result = deferredMethodInvocation.Method.Invoke(deferredMethodInvocation.Target, args);
                        }
                        else if (target is CLRType)
                        {
                            // A CLRType callee builds an instance from the unevaluated argument
                            // list.
                            result = ((CLRType)target).CreateInstance(context, _arglistElement, this);
                        }
                        else
                        {
                            var memberExpression = exprParen as MemberExpression;
                            // A deferred member invocation is unwrapped to its receiver. The
                            // member name is taken from the callee cast to MemberExpression.
                            var invokationTarget = target is MemberExpression.DeferredMemberInvocation ? ((MemberExpression.DeferredMemberInvocation)target).Target : target;
                            if (invokationTarget != null)
                            {
                                string memberName = memberExpression.MemberName;
                                Type targetType = invokationTarget.GetType();

                                MethodInfo methodInfo;
                                // As on the rule-38 path, a method that takes the raw
                                // ArgumentListElement comes first, and only when an argument list
                                // exists.
                                methodInfo = targetType.GetMethod(memberName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.ExactBinding,
                                    null, new Type[] { typeof(ArgumentListElement) }, null);
                                if (_arglistElement != null && methodInfo != null)
                                {
                                    result = methodInfo.Invoke(invokationTarget, new object[] { _arglistElement });
                                }
                                else
                                {
                                    var argumentListElement = nonterminalToken.Tokens[1].UserObject as Element;
                                    var args = _GetArgumentsFromArgListElement(context, argumentListElement);

                                    // The overload is found by the run-time types of the converted
                                    // argument values. InvokeMember then resolves it again by name
                                    // for the call.
                                    MethodInfo method = targetType.GetMethod(memberName, Type.GetTypeArray(args));
                                    if (method != null)
                                    {
                                        result = targetType.InvokeMember(memberName, BindingFlags.InvokeMethod, null, invokationTarget, args);
                                    }
                                    else if (invokationTarget is IDynamicObject)
                                    {
                                        // On this path a dynamic object is called without a
                                        // HasMethod check. The break leaves the switch, so
                                        // OnInstanceMethodExecuted is not raised for it.
                                        var dynamicObject = invokationTarget as IDynamicObject;
                                        result = dynamicObject.InvokeMethod(memberName, args);
                                        break;
                                    }
                                    else
                                    {
                                        // Methods taking the new object[] type
                                        method = targetType.GetMethod(memberName, new Type[] { typeof(object[]) });
                                        // The fallback for methods that take a single object[].
                                        // All arguments are packed into one array, as on the
                                        // rule-38 path.
                                        if (method != null)
                                        {
                                            result = targetType.InvokeMember(memberName, BindingFlags.InvokeMethod, null, invokationTarget, new object[] { args });
                                        }
                                        else
                                        {
                                            // Only a public field or property is found here,
                                            // because the lookups run with default binding flags.
                                            // A field must hold a script function delegate.
                                            var field = targetType.GetField(memberName);
                                            if (field != null)
                                            {
                                                var scriptFunction = field.GetValue(invokationTarget) as ScriptFunctionDelegate;
                                                if (scriptFunction != null)
                                                    result = scriptFunction(args);
                                                else
                                                {
                                                    string msg = string.Format("No method {0} found to invoke", memberName);
                                                    LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                                                    throw new GALDALOR.BRIX.Scripting.ScriptException(msg, LineNo, ColumnNo);
                                                }
                                            }
                                            else
                                            {
                                                var property = targetType.GetProperty(memberName);
                                                if (property != null)
                                                {
                                                    // A property getter is invoked with the call's
                                                    // arguments, so an indexed property receives them as
                                                    // index values. A property with no public getter
                                                    // raises "No method found".
                                                    var getter = property.GetGetMethod();
                                                    if (getter != null)
                                                        result = getter.Invoke(invokationTarget, args);
                                                    else
                                                    {
                                                        string msg = string.Format("No method {0} found to invoke", memberName);
                                                        LogUtility.Error(msg, null, LogEventTypes.OtherEvent);

                                                        throw new GALDALOR.BRIX.Scripting.ScriptException(msg, LineNo, ColumnNo);
                                                    }
                                                }
                                                else
                                                {
                                                    string msg = string.Format("No method {0} found to invoke", memberName);
                                                    LogUtility.Error(msg, null, LogEventTypes.OtherEvent);

                                                    throw new GALDALOR.BRIX.Scripting.ScriptException(msg, LineNo, ColumnNo);
                                                }
                                            }
                                        }
                                    }

                                    // On this path only the after-call callback is raised, and it
                                    // gets the converted argument array.
                                    var cb = context as IContextCallback;
                                    if (cb != null && cb.OnInstanceMethodExecuted != null)
                                    {
                                        cb.OnInstanceMethodExecuted(invokationTarget, memberName, args, result);
                                    }
                                }
                            }
                            else
                            {
                                // A null receiver becomes a ScriptException with the
                                // NullReferenceException as its inner exception, so callers
                                // catching ScriptException also see this case.
                                string msg = string.Format("Expression evaluated to null: {0}", memberExpression.Expression);
                                LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                                var nullReference = new NullReferenceException(msg);
                                throw new GALDALOR.BRIX.Scripting.ScriptException(msg, LineNo, ColumnNo, nullReference);
                            }
                        }
                        break;
                    }
                // The constructor already rejects other rules, so this branch is reached only if
                // the token's rule changes after construction.
                default:
                    string exceptionMessage = "MethodCallExpression used in unknown context";
                    LogUtility.Error(exceptionMessage, null, LogEventTypes.OtherEvent);
                    var notImplementedException = new NotImplementedException(exceptionMessage);
                    throw new ScriptException(exceptionMessage, LineNo, ColumnNo, notImplementedException);
            }
            return result;
        }

        /// <summary>
        /// Evaluates an argument list and replaces each ScriptType value with its TypeSystemType.
        /// This way a script type is passed to a CLR method as the underlying type object, while
        /// all other values pass through unchanged.
        /// </summary>
        private static object[] _GetArgumentsFromArgListElement(IContext context, Element arglistElement)
        {
            var argumentList = arglistElement.Evaluate(context, null) as ArgumentList;
            var list = new List<object>();
            foreach (var obj in argumentList.ArgumentValues)
            {
                if (obj is ScriptType)
                {
                    list.Add(((ScriptType)obj).TypeSystemType);
                }
                else
                {
                    list.Add(obj);
                }
            }
            object[] methodArguments = list.ToArray();
            return methodArguments;
        }

        #endregion

        #region BuildCode implementation

        /// <summary>
        /// Appends C# text for the call. This happens only for a C# scope. Generator version 2 uses
        /// the out-aware writer here, any other version uses the base class, and a non-C# scope
        /// appends nothing.
        /// </summary>
        public override void BuildCode(IScope scope, IEmitter emitter, StringBuilder codeBuilder)
        {
            var cscope = scope as ICSharpScope;
            if (cscope != null)
            {
                if (((ICSharpScope) scope).GeneratorVersion == 2)
                {
                    ProcessMethodExpression(scope, emitter, codeBuilder);
                }
                else
                {
                    base.BuildCode(scope, emitter, codeBuilder);
                }
                return;
            }
        }

        /// <summary>
        /// Builds the code of each argument into its own buffer and splits it into separate
        /// arguments. It then looks for a target method, first among the scope's generated methods
        /// and then through reflection on a declared variable's type, so that it can put "out " in
        /// front of out arguments. The call text is written as name(arg,arg).
        /// </summary>
        private void ProcessMethodExpression(IScope scope, IEmitter emitter, StringBuilder codeBuilder)
        {
            StringBuilder argumentelementcodeBuilder = new StringBuilder();
            if (_arglistElement != null)
            {
                var nonterminalToken = _arglistElement.Token as NonterminalToken;
                // Only children whose UserObject is an Element produce code. Punctuation tokens of
                // the argument list add nothing to the buffer.
                foreach (Token token in nonterminalToken.Tokens)
                {
                    var element = token.UserObject as Element;
                    if (element != null)
                    {
                        element.BuildCode(scope, emitter, argumentelementcodeBuilder);
                    }
                }
            }

            // The generated argument code is split on commas to attach "out " modifiers. Commas
            // inside brackets or string literals do not split an argument. An empty argument list
            // still gives one empty entry, so its count is 1.
            var arguments = SplitTopLevelArguments(argumentelementcodeBuilder.ToString());
            for (int i = 0; i < arguments.Length; i++)
            {
                // Whitespace is trimmed so that the joined call has no stray spaces and an "out "
                // prefix sits right in front of the argument.
                arguments[i] = arguments[i].Trim();
            }
            var methodName = string.Empty;

            // A scope method is matched by name and by the number of split arguments. This means
            // the outs array built below always has one entry per argument.
            var method = FindMethodInScope(scope as ICSharpScope, arguments.Count());
            bool[] outs;
            if (method != null)
            {
                outs = new bool[arguments.Count()];
                var j = 0;
                foreach (var arg in method.Consequent.Arguments)
                {
                    // Only a parameter whose attributes are exactly Out is marked. A parameter
                    // carrying Out together with any other flag keeps no modifier.
                    outs[j] = arg.Attributes == ParameterAttributes.Out;
                    j++;
                }
                ModifyArguments(outs, arguments);
                methodName = method.MethodName;
            }
            else
            {
                // The reflection fallback is used only when the parameter count matches the number
                // of split arguments. Otherwise the arguments are written unchanged under
                // _fullMemberRef.
                var methodInfo = FindMethodInAssemblies(scope, _fullMemberRef);
                if (methodInfo != null)
                {
                    var parameters = methodInfo.GetParameters();
                    if (arguments.Count() == parameters.Count())
                    {
                        outs = new bool[arguments.Count()];
                        var j = 0;
                        foreach (var parameter in parameters)
                        {
                            outs[j] = parameter.Attributes == ParameterAttributes.Out;
                            j++;
                        }
                        ModifyArguments(outs, arguments);
                        methodName = _fullMemberRef;
                    }
                }
            }

            // A matched scope method supplies its generated name. In every other case the callee
            // text as written is used.
            codeBuilder.Append(!string.IsNullOrEmpty(methodName) ? methodName : _fullMemberRef);
            codeBuilder.Append("(");
            codeBuilder.Append(string.Join(",", arguments));
            codeBuilder.Append(")");
        }

        /// <summary>
        /// Tries the full callee text first and then only the member name. For "helper.Calc" with
        /// two arguments, it looks for a scope method "helper.Calc" and then for "Calc".
        /// </summary>
        private RuleMethodBuilder FindMethodInScope(ICSharpScope scope, int paramCount)
        {
            if(scope == null)
                return null;
            return FindMethodInScope(scope, paramCount, _fullMemberRef) ?? FindMethodInScope(scope, paramCount, _memberName);
        }

        /// <summary>
        /// Returns the first generated method whose name and parameter count both match. When
        /// several match, the dictionary's enumeration order decides which one is returned.
        /// </summary>
        private RuleMethodBuilder FindMethodInScope(ICSharpScope scope, int paramCount, string name)
        {
            foreach (var method in scope.CSharpMethods)
            {
                if (method.Value.MethodName.Equals(name) && method.Value.Consequent.Arguments.Count == paramCount)
                    return method.Value;
            }
            return null;
        }

        /// <summary>
        /// Finds the method by reflection on the declared type of the variable that is the
        /// receiver. For "items[0].Add", the variable "items" is looked up and "Add" is searched on
        /// its declared type.
        /// </summary>
        private MethodInfo FindMethodInAssemblies(IScope scope, string expression)
        {
            if(scope == null)
                return null;
            string[] classAndMethod = FindClassAndMethodInExpression(expression);
            if (classAndMethod.Count() > 1)
            {
                var classToFind = ModifyIfArray(classAndMethod[0]);
                // When no key matches, FirstOrDefault returns a default pair whose Value is null.
                // The null check therefore covers the case where the variable is not found.
                var tempVar = scope.VariableDeclarations.FirstOrDefault(v => v.Key.Equals(classToFind));
                if (tempVar.Value != null)
                {
                    var type = Scope.TryBindType(scope, tempVar.Value.VarTypeName);
                    if (type != null)
                    {
                        var methodInfo = type.GetMethod(classAndMethod[1]);
                        if (methodInfo != null)
                            return methodInfo;
                    }

                    // Next, the declared type name with every "List" removed is bound. For
                    // example, "OrderList" is retried as "Order".
                    type = Scope.TryBindType(scope, tempVar.Value.VarTypeName.Replace("List", ""));
                    if (type != null)
                    {
                        var methodInfo = type.GetMethod(classAndMethod[1]);
                        if (methodInfo != null)
                            return methodInfo;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Splits the text at its last dot and always returns a two-element array. "a.b.c" gives
        /// "a.b" and "c", while "f" gives "f" and null.
        /// </summary>
        private string[] FindClassAndMethodInExpression(string expression)
        {
            var split = new string[2];
            for (var i = expression.Length - 1; i > -1; i--)
            {
                if (expression[i].Equals('.'))
                {
                    split[0] = expression.Substring(0, i);
                    split[1] = expression.Substring(i+1);
                    return split;
                }
            }
            split[0] = expression;
            return split;
        }

        /// <summary>
        /// Splits C# argument text at commas that are outside brackets and quotes. For example, a,
        /// f(b, c), "x,y" gives three parts. Quote state is tracked first, so a bracket inside a
        /// string does not change the depth.
        /// </summary>
        private static string[] SplitTopLevelArguments(string code)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            char quote = '\0';
            for (int i = 0; i < code.Length; i++)
            {
                char c = code[i];
                if (quote != '\0')
                {
                    // Inside a string, a backslash skips the next character. This keeps an escaped
                    // quote, such as \", from ending the literal.
                    if (c == '\\') i++;
                    else if (c == quote) quote = '\0';
                }
                else if (c == '"' || c == '\'') quote = c;
                else if (c == '(' || c == '[' || c == '{') depth++;
                else if (c == ')' || c == ']' || c == '}') depth--;
                else if (c == ',' && depth == 0)
                {
                    parts.Add(code.Substring(start, i - start));
                    start = i + 1;
                }
            }
            // The text after the last top-level comma is always added, so empty input gives one
            // empty part.
            parts.Add(code.Substring(start));
            return parts.ToArray();
        }

        /// <summary>
        /// Keeps the text before the first '[', so "items[0]" becomes "items". Text without a
        /// bracket is returned unchanged.
        /// </summary>
        private string ModifyIfArray(string input)
        {
            var splitString = input.Split('[');
            return splitString[0];
        }

        /// <summary>
        /// Puts "out " in front of each argument whose flag is set, changing the array in place.
        /// With flags (false, true), "x,y" becomes "x,out y". The outs array must be at least as
        /// long as the argument array.
        /// </summary>
        private void ModifyArguments(bool[] outs, string[] argArray)
        {
            for (var k = 0; k < argArray.Count(); k++)
            {
                if (outs[k])
                    argArray[k] = "out " + argArray[k];
            }

        }

        #endregion

        /// <summary>
        /// Emits IL for a rule-38 call according to the member classification, and sets CompiledOK
        /// on the member expression after it succeeds. A callee that is a type emits nothing here.
        /// Rule 39 and other rules throw NotImplementedException.
        /// </summary>
        public override void Compile(IScope scope, IEmitter emitter)
        {
            var nonterminalToken = Token as NonterminalToken;
            // The member expression is reinitialized in the compile scope before its
            // classification is read, because ExpressionType depends on the scope.
            _memberExpression.Reinitialize(scope);
            switch (nonterminalToken.Rule.Id)
            {
                case 38: // <call expression> ::= <member expression> <argument list>
                    {
                        var memberExpressionToken = nonterminalToken.Tokens[0];
                        var memberExpression = memberExpressionToken.UserObject as Element;
                        
                        // Static or instance method, or property
                        switch (_memberExpression.ExpressionType(scope))
                        {
                            case MemberExpression.MemberExpressionType.MemberIsType:
                                // Constructor
                                break;
                            case MemberExpression.MemberExpressionType.TargetIsType:
                                // Static method
                                ScriptType targetType = _memberExpression.TargetType(scope);
                                // The static call is emitted by the target's ScriptType, which
                                // receives the member name, the callee element and the argument
                                // list.
                                targetType.CompileInvokeStaticMethod(_memberName, memberExpression, _arglistElement, scope, emitter);
                                // Flag that we have entered the script that the memberelement has compiled successfully
                                _memberExpression.CompiledOK = true;
                                break;
                            case MemberExpression.MemberExpressionType.UnknownTarget:
                                // An unknown target is compiled as an instance call. That call
                                // resolves a method on the target's computed type, or on the class
                                // being built when the target type is null.
                                var memberExp = memberExpression as MemberExpression;
                                _CompileInstanceMethod(_memberName, memberExpression, _arglistElement, scope, emitter);
                                memberExp.CompiledOK = true;
                                break;
                            case MemberExpression.MemberExpressionType.InstanceCommand:
                                // An instance command only checks that a matching method exists on
                                // the member's type. Here the IL comes from no code in this class.
                                var memberElem = memberExpression as MemberExpression;
                                _CompileInstanceCommand(memberElem, _arglistElement, scope, emitter);
                                memberElem.CompiledOK = true;
                                break;
                            case MemberExpression.MemberExpressionType.StaticCommand:
                                // A static command is emitted by the member's own ScriptType, not
                                // by the target's.
                                ScriptType memberType = _memberExpression.MemberType(scope);
                                memberType.CompileInvokeStaticMethod(_memberName, memberExpression, _arglistElement, scope, emitter);
                                _memberExpression.CompiledOK = true;
                                break;
                        }
                    }
                    break;
                case 39: // <call expression> ::= <expression parenthesized> <argument list>
                default:
                    throw new NotImplementedException("GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript.MethodCallExpression: Parsing rule not implemented");
            }
        }

        /// <summary>
        /// Works out the CLR return type of a rule-38 call without running it. The method is
        /// resolved the same way as during compilation, and any failure to find it raises a
        /// ScriptException.
        /// </summary>
        public override Type ComputeType(IScope scope, Type inputType)
        {
            Type type = null;
            var nonterminalToken = Token as NonterminalToken;
            switch (nonterminalToken.Rule.Id)
            {
                case 38: // <call expression> ::= <member expression> <argument list>
                    {
                        var memberExpressionToken = nonterminalToken.Tokens[0];
                        var memberExpression = memberExpressionToken.UserObject as Element;
                        // The member expression is initialized in the scope before it is
                        // classified, in the same way Compile reinitializes it.
                        if (memberExpression is MemberExpression)
                        {
                            ((MemberExpression)memberExpression).InitializeInScope(scope);
                        }
                        // Static or instance method, or property
                        switch (_memberExpression.ExpressionType(scope))
                        {
                            case MemberExpression.MemberExpressionType.MemberIsType:
                                var typeMemberType = _memberExpression.MemberType(scope);
                                throw new NotImplementedException();
                            case MemberExpression.MemberExpressionType.TargetIsType:
                                {
                                    var targetType = _memberExpression.TargetType(scope);

                                    Type type2 = targetType.TypeSystemType as Type;
                                    Type[] methodArgumentTypes;
                                    MethodInfo methodInfo = _GetMethodInfo(type2, _memberName, _arglistElement, scope, out methodArgumentTypes);
                                    if (methodInfo != null)
                                    {
                                        type = methodInfo.ReturnType;
                                    }
                                    else
                                    {
                                        string valueString = ComputeLiteralValue(null);
                                        string msg = "Unable to find the target method of the expression " + valueString;
                                        throw new ScriptException(msg, LineNo, ColumnNo);
                                    }
                                    break;
                                }
                            case MemberExpression.MemberExpressionType.UnknownTarget:
                            case MemberExpression.MemberExpressionType.InstanceCommand:
                                {
                                    // A null target type means the callee has no known receiver.
                                    // The method is then looked up first on the class being built
                                    // and then among the scope's global types.
                                    Type targetInstanceType = memberExpression.ComputeType(scope, null);
                                    if (targetInstanceType == null) //assume it's a local method in the class that inherits from a base action
                                    {
                                        Type[] methodArgumentTypes = null;
                                        ParameterAttributes[] parameterAttributes = null;
                                        // Method invokation
                                        MethodInfo methodInfo = _GetLocalMethod(scope, _memberName, _arglistElement, out methodArgumentTypes, out parameterAttributes);
                                        if (methodInfo != null)
                                        {
                                            type = methodInfo.ReturnType;
                                        }
                                        else
                                        {
                                            // A global command is the first method with exactly
                                            // matching argument types found across
                                            // scope.GlobalTypes, taken in their enumeration order.
                                            methodInfo = _GetGlobalCommandMethod(scope, _memberName, _arglistElement,
                                                                                 out methodArgumentTypes);
                                            if (methodInfo != null)
                                            {
                                                type = methodInfo.ReturnType;
                                            }
                                            else
                                            {
                                                string valueString = ComputeLiteralValue(null);
                                                string msg = "Unable to determine the target type of the expression " + valueString;
                                                throw new ScriptException(msg, LineNo, ColumnNo);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Type[] methodArgumentTypes;
                                        MethodInfo methodInfo = _GetMethodInfo(targetInstanceType, _memberName, _arglistElement, scope, out methodArgumentTypes);
                                        if (methodInfo != null)
                                        {
                                            type = methodInfo.ReturnType;
                                        }
                                        else
                                        {
                                            string valueString = ComputeLiteralValue(null);
                                            string msg = "Unable to find the target method of the expression " + valueString;
                                            throw new ScriptException(msg, LineNo, ColumnNo);
                                        }
                                    }
                                    break;
                                }
                            case MemberExpression.MemberExpressionType.StaticCommand:
                                {
                                    // A static command's return type comes from the member type's
                                    // underlying CLR type. A null member type is logged before the
                                    // exception is thrown.
                                    var typeType = _memberExpression.MemberType(scope);
                                    if (typeType != null)
                                    {
                                        Type staticCommandType = typeType.TypeSystemType as Type;
                                        Type[] methodArgumentTypes;
                                        MethodInfo methodinfo = _GetMethodInfo(staticCommandType, _memberName, _arglistElement, scope, out methodArgumentTypes);
                                        if (methodinfo != null)
                                        {
                                            type = methodinfo.ReturnType;
                                        }
                                        else
                                        {
                                            string valueString = ComputeLiteralValue(null);
                                            string msg = "Unable to find the target method of the expression " + valueString;
                                            throw new ScriptException(msg, LineNo, ColumnNo);
                                        }
                                    }
                                    else
                                    {
                                        var msg = string.Format("Unable to find target type of express {0}", Expression);
                                        LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                                        throw new ScriptException(msg, LineNo, ColumnNo);
                                    }
                                    break;
                                }
                        }
                        break;
                    }
                case 39: // <call expression> ::= <expression parenthesized> <argument list>
                    {
                        throw new NotImplementedException("GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript.MethodCallExpression: Parsing rule not implemented");
                    }
                default:
                    throw new NotImplementedException("GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript.MethodCallExpression: Parsing rule not implemented");
            }
            return type;
        }

        /// <summary>
        /// Resolves a method by exact argument types across all global types and returns the types
        /// it searched with. A null argument list searches for a method with no parameters.
        /// </summary>
        private MethodInfo _GetGlobalCommandMethod(IScope scope, string methodName, ArgumentListElement arglistElement, out Type[] argtypelist)
        {
            Type[] argumentTypes = null;
            if (arglistElement != null)
            {
                var methodArgumentTypeList = new List<Type>();
                arglistElement.GetTypeList(scope, null, methodArgumentTypeList);
                argumentTypes = methodArgumentTypeList.ToArray();
            }
            else
            {
                argumentTypes = new Type[0];
            }

            MethodInfo tempMethodInfo = null;
            // The loop stops at the first type that declares a match, so a type listed earlier
            // hides methods of the same signature in types listed later.
            foreach (Type type in scope.GlobalTypes)
            {
                tempMethodInfo = type.GetMethod(methodName, argumentTypes);
                if(tempMethodInfo != null)
                    break;
            }
            argtypelist = argumentTypes;
            return tempMethodInfo;
        }

		/// <summary>
		/// Checks that the member's CLR type has a method that matches the arguments. If none
		/// exists, a ScriptException is raised with the expression's literal text.
		/// </summary>
		private void _CompileInstanceCommand(MemberExpression memberElement, ArgumentListElement arglistElement, IScope scope, IEmitter emitter)
		{
			var memberName = memberElement.MemberName;
			var targetType = memberElement.MemberType(scope).TypeSystemType as Type;
            Type[] methodArgumentTypes;
            MethodInfo methodInfo = _GetMethodInfo(targetType, memberName, _arglistElement, scope, out methodArgumentTypes);
            if (methodInfo != null)
            {
            }
            else
            {
                string valueString = ComputeLiteralValue(null);
                string msg = "Unable to find the target method of the expression " + valueString;
                throw new ScriptException(msg, LineNo, ColumnNo);
            }
        }

        /// <summary>
        /// Emits an instance call. First the receiver goes on the stack: either "this" for a local
        /// method or the compiled target. Then the arguments follow, and then call or callvirt.
        /// Afterwards the emitter's stack count is adjusted by what the call consumed and produced.
        /// </summary>
        private void _CompileInstanceMethod(string memberName, Element memberElement, ArgumentListElement arglistElement, IScope scope, IEmitter emitter)
        {
            MethodInfo methodInfo = null;
            // The argument count drives both the argument compile and the stack count. A null list
            // counts as zero.
            int numargs = (arglistElement != null) ? arglistElement.NumberOfArguments : 0;

            // Determine the type of the target
            Type targetType = memberElement.ComputeType(scope, null);
            // With no target type, the call is taken to be a method on the generated class or its
            // parent type.
            if (targetType == null) //assume it's a local method in the class that inherits from a base action
            {
                Type[] methodArgumentTypes = null;
                // Method invokation
                ParameterAttributes[] parameterAttributes = null;
                methodInfo = _GetLocalMethod(scope, memberName, arglistElement, out methodArgumentTypes, out parameterAttributes);

				// The parameter attributes and types of the local method go to the argument list
				// before it is compiled, together with the index of the last parameter.
				if (arglistElement != null && parameterAttributes.Length > 0) {
		            arglistElement.SetParameterInfo(parameterAttributes.Length - 1, parameterAttributes, methodArgumentTypes);
	            }

                if (methodInfo != null)
                {
                    // Ldarg_0 loads the generated method's own instance, and Push(1) records that
                    // slot in the emitter's stack count.
                    var ilGenerator = emitter.ILGenerator;
                    // Load this onto the stack as the first argument
                    ilGenerator.Emit(OpCodes.Ldarg_0);
                    emitter.Push(1);
                }
            }

            // A known target type takes the reflection path. A method that cannot be found stops
            // compilation with a ScriptException.
            if (targetType != null && methodInfo == null)
            {
                Type[] methodArgumentTypes;
                methodInfo = _GetMethodInfo(targetType, _memberName, _arglistElement, scope, out methodArgumentTypes);
                if (methodInfo == null)
                {
                    string valueString = ComputeLiteralValue(null);
                    string msg = "Unable to find the target method of the expression " + valueString;
                    throw new ScriptException(msg, LineNo, ColumnNo);
                }
                // The target's code is emitted before the arguments, as the call order requires.
                // The stack count below treats it as one slot.
                memberElement.Compile(scope, emitter);
                // Parameter details go to the argument list only when there are arguments and the
                // method has parameters. The index of the last parameter is passed.
                if (numargs > 0)
                {
                    var parameterInfos = methodInfo.GetParameters();
                    var length = parameterInfos.GetLength(0);
                    if (length > 0)
                    {
                        arglistElement.SetParameterInfo(length - 1, parameterInfos, methodArgumentTypes);
                    }
                }
            }

            if (methodInfo != null)
            {
                // A by-ref target type is replaced by its element type, so the value-type checks
                // below see the real receiver type.
                if (targetType != null && targetType.IsByRef && targetType.HasElementType && !targetType.IsArray)
                    targetType = targetType.GetElementType();
                // A value-type receiver needs special handling. An enum is boxed into an object
                // reference. Any other struct is stored in a local and its address is loaded,
                // because instance calls on a struct take a managed pointer.
                if (targetType != null && targetType.IsValueType)
                {
                    if (targetType.IsEnum)
                    {
                        emitter.ILGenerator.Emit(OpCodes.Box, targetType);
                    }
                    else
                    {
                        var local = emitter.ILGenerator.DeclareLocal(targetType);
                        emitter.ILGenerator.Emit(OpCodes.Stloc, local);
                        emitter.ILGenerator.Emit(OpCodes.Ldloca, local);
                    }
                }
                // The arguments are compiled after the receiver, so they sit above it on the stack
                // in parameter order.
                if (numargs > 0)
                    arglistElement.Compile(scope, emitter);
                // Callvirt is used for virtual methods, with a constrained prefix for a value-type
                // receiver address, and Call otherwise.
                if (methodInfo.IsVirtual)
                {
                    if (targetType != null && targetType.IsValueType && !targetType.IsEnum)
                        emitter.ILGenerator.Emit(OpCodes.Constrained, targetType);
                    emitter.ILGenerator.EmitCall(OpCodes.Callvirt, methodInfo, null);
                }
                else
                {
                    emitter.ILGenerator.EmitCall(OpCodes.Call, methodInfo, null);
                }

                // The call consumes the receiver and numargs arguments and pushes one value unless
                // it returns void. With two arguments and an int result, delta is -2 and two slots
                // are popped. delta never turns positive.
                int delta = 0;
                int stackdepth = numargs + 1;
                if (!methodInfo.ReturnType.Equals(typeof(void)))
                {
                    delta = -stackdepth + 1;
                }
                else
                {
                    delta = -stackdepth;
                }

                if (delta > 0)
                    emitter.Push(delta);
                else if (delta < 0)
                    emitter.Pop(-delta);
            }
            else
            {
                string msg = string.Format("Unable to find the target type for the expression {0} at line {1} column {2}", Expression, LineNo, ColumnNo);
                LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                throw new ScriptException(msg, LineNo, ColumnNo);
            }
        }


        /// <summary>
        /// Resolves a method by the argument expression types. It first tries an exact match, then
        /// the name alone, then CLRType.FindMethodInfo, and for interfaces it also searches the
        /// inherited interfaces. When a fallback finds the method, the out types are replaced by
        /// its declared parameter types.
        /// </summary>
        private MethodInfo _GetMethodInfo(Type targetType, string methodName, ArgumentListElement arglistElement, IScope scope, out Type[] argumentTypes)
        {
            // A by-ref type is stripped to its element type, so that methods are searched on the
            // underlying type.
            if(targetType.IsByRef && targetType.HasElementType && !targetType.IsArray)
                targetType = targetType.GetElementType();
            Type[] methodArgumentTypes = null;
            if (arglistElement != null)
            {
                var methodArgumentTypeList = new List<Type>();
                arglistElement.GetTypeList(scope, null, methodArgumentTypeList);
                methodArgumentTypes = methodArgumentTypeList.ToArray();
            }
            else
            {
                methodArgumentTypes = new Type[0];
            }
            // An exact match leaves argumentTypes as the argument expression types, not the
            // method's declared parameter types.
            MethodInfo methodInfo = targetType.GetMethod(methodName, methodArgumentTypes);
            if (methodInfo == null)
            {
                // A lookup by name alone throws when overloads exist. That exception is swallowed,
                // so methodInfo stays null and the CLRType search is tried next.
                try
                {
                    methodInfo = targetType.GetMethod(methodName);
                }
                catch (System.Reflection.AmbiguousMatchException)
                {
                }

                if (methodInfo == null)
                {
                    methodInfo = CLRType.FindMethodInfo(targetType, methodName, methodArgumentTypes, _options);
                }
                // For a method found by a fallback, the declared parameter types become the
                // returned types, so the argument compile can convert to them.
                if (methodInfo != null)
                {
                    var parameters = methodInfo.GetParameters();
                    methodArgumentTypes = new Type[parameters.Length];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        methodArgumentTypes[i] = parameters[i].ParameterType;
                    }
                }
                else if (targetType.IsInterface)
                {
                    //Search interfaces
                    var interfaces = targetType.GetInterfaces();
                    // Type.GetMethod on an interface does not return members of the interfaces it
                    // inherits. Each inherited interface is therefore searched in turn, and the
                    // first match wins.
                    foreach (var type in interfaces)
                    {
                        methodInfo = _GetMethodInfo(type, methodName, arglistElement, scope, out methodArgumentTypes);
                        if (methodInfo != null)
                            break;
                    }
                }
            }

            argumentTypes = methodArgumentTypes;
            return methodInfo;
        }

        /// <summary>
        /// Finds a method on the class being generated, or on its parent type, and returns its
        /// parameter types and attributes. The scope must be a CLR scope. When nothing is found,
        /// the method is null, argtypelist is null and the attribute array is empty.
        /// </summary>
        private MethodInfo _GetLocalMethod(IScope scope, string methodName, ArgumentListElement arglistElement, out Type[] argtypelist, out ParameterAttributes[] parameterAttributes)
        {
            var cscope = scope as ICLRScope;
            Assertion.IsNotNull(cscope);
            var list = new List<Type>();
            List<ParameterAttributes> parameterAttributesList = new List<ParameterAttributes>();
            int numberOfArgs = 0;
            
            if (arglistElement != null)
            {
                arglistElement.GetTypeList(scope, null, list);
                numberOfArgs = arglistElement.NumberOfArguments;
            }
            
            Type[] types = list.ToArray();
            MethodInfo methodInfo = null;
            argtypelist = null;
                                        
            //grab the member method to invoke from the clr scope
            Type[][] argumentTypeList;
            // Methods generated in the scope are matched by name and argument count only. The
            // first entry is used, together with its parameter types from argumentTypeList[0].
            var members = cscope.GetMethods(methodName, numberOfArgs, out argumentTypeList);
            if (members.Length == 0 && cscope.ParentType != null)
            {
                // A parent-type method is found by exact argument types and may be non-public. Its
                // parameter types and attributes are copied out for the argument list.
                methodInfo = cscope.ParentType.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, types, null);
                if(methodInfo != null)
                {
                    var infoParameters = methodInfo.GetParameters();
                    Type[] parameterTypes = new Type[infoParameters.GetLength(0)];

                    int i = 0;
                    foreach (ParameterInfo parameterInfo in infoParameters)
                    {
                        parameterTypes[i] = parameterInfo.ParameterType;
                        parameterAttributesList.Add(parameterInfo.Attributes);
                        i++;
                    }
                    argtypelist = parameterTypes;
                }
            }
            else if (members.Length > 0)
            {
                // The MethodBuilder of the generated method is returned. The attributes come from
                // its parameter declarations in order.
                methodInfo = members[0].MethodBuilder;
                foreach (Vardec vardec in members[0].ParameterDeclarations)
                {
                    parameterAttributesList.Add(vardec.Attributes);
                }
                argtypelist = argumentTypeList[0];
            }

            // The result is never null. It has one entry per parameter of the found method, or
            // none when no method was found.
            parameterAttributes = parameterAttributesList.ToArray();
            return methodInfo;
        }
    }
}
