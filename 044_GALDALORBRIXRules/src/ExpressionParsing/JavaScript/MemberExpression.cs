/*
 * Resolves and runs a JavaScript-style member reference inside a rule expression, either a bare
 * name or "target.name", by interpreting it through reflection or by emitting IL. The first call
 * to any accessor, to Evaluate or Assign, or to a Compile method runs _Initialize once. That call
 * sorts the reference into a MemberExpressionType and caches the member name, the target text and
 * the resolved ScriptType in fields. Every later call branches on that cached classification, so
 * whichever of scope or context triggers initialization decides the local-variable conflict
 * checks. When an assignment is compiled to IL, CompileLoadRef must run before CompileAssign,
 * because it stores the reflected member that CompileAssign emits the store for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.Scripting;
using GALDALOR.BRIX.Scripting;
using com.calitha.goldparser;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    /// <summary>
    /// Grammar node for a member expression. Its token is either the primary rule, with one child
    /// holding the primary expression, or the dotted rule, whose target child sits at index 0 and
    /// identifier child at index 2. Instances keep state: the classification fields are filled
    /// lazily and then reused, and Evaluate may also rewrite them.
    /// </summary>
    public class MemberExpression : BlockPrefixExpression
    {
        // Grammar rule id for <member_expr> ::= primary_expr
        private const int RuleMemberPrimary = 31;

        /// <summary>
        /// Last identifier of the reference; for the primary form it equals the whole expression
        /// text.
        /// </summary>
        private string _memberName = null;
        /// <summary>
        /// Full source text of the reference, such as "a.b"; used for whole-name type lookups and
        /// in error messages.
        /// </summary>
        string _fullMemberRef = null;
        /// <summary>
        /// Text of the target before the final dot, set to an empty string for the primary form; it
        /// is checked against variables, parameters and global objects.
        /// </summary>
        private string _targetRef = null;
        /// <summary>
        /// Resolved type when the reference names a type (MemberIsType), or the runtime or
        /// declaring type of the matched global for InstanceCommand and StaticCommand.
        /// </summary>
        private ScriptType _memberType;
        /// <summary>
        /// Type of the target when the text before the dot names a registered or CLR type
        /// (TargetIsType); Compile also overwrites it with the computed target type in the
        /// unknown-target case.
        /// </summary>
        private ScriptType _targetType = null;
        /// <summary>
        /// Cached classification; it starts as UnknownTarget and only means something once
        /// _initialized is true.
        /// </summary>
        private MemberExpressionType _expressionType = MemberExpressionType.UnknownTarget;
        /// <summary>
        /// Scope captured at construction. Type binding in _Initialize always goes through this
        /// one, while the scope argument passed to _Initialize is only used for the variable and
        /// parameter conflict checks.
        /// </summary>
        private IScope _scope;
        /// <summary>
        /// CLR types whose members may be referenced by a bare name; scanned in list order, and the
        /// first match wins.
        /// </summary>
        private IList<Type> _globalTypes;
        /// <summary>
        /// Host objects whose instance members may be referenced by a bare name; scanned in list
        /// order before _globalTypes, and the first match wins.
        /// </summary>
        private IList<object> _globalObjects;
        /// <summary>
        /// Script functions keyed by name; consulted only after the global objects and global types
        /// found nothing.
        /// </summary>
        readonly Dictionary<string, Delegate> _scriptFunctions;
        /// <summary>
        /// The global object whose member matched a bare name; for InstanceCommand, Evaluate reads
        /// the property or field from it.
        /// </summary>
        private object _memberInstance = null;
        /// <summary>
        /// Set at the end of _Initialize and by the type-binding shortcuts; it guards every lazy
        /// initialization call.
        /// </summary>
        private bool _initialized = false;
        /// <summary>
        /// Source of registered types, which both grammar forms check before any CLR type binding.
        /// </summary>
        private ITypeSystemHost _typeSystemHost;
        /// <summary>
        /// Reflected member found by CompileLoadRef. CompileAssign emits the store for it, so it
        /// stays null until CompileLoadRef has run on this instance.
        /// </summary>
        MemberInfo _targetMember = null;
        /// <summary>
        /// Options forwarded to the CLRType lookups; its AcceptJavaScriptMemberNameConventions flag
        /// turns on the case-insensitive global member match.
        /// </summary>
        private readonly JavaScriptExpression.ScriptOptions _options;

        /// <summary>
        /// Only records its dependencies; no name resolution happens here, so construction succeeds
        /// even for names that never bind.
        /// </summary>
        public MemberExpression(Token token, IScope scope, JavaScriptExpression.ScriptOptions options, IList<Type> globalTypes, IList<object> globalObjects, Dictionary<string, Delegate> scriptFunctions)
            : base(token)
        {
            _options = options;
            // Decided once from the grammar rule, so Target can answer without initializing.
            IsPrimary = ((NonterminalToken)token).Rule.Id == RuleMemberPrimary;
            _scope = scope;
            // Read from the captured scope, which therefore must not be null.
            _typeSystemHost = _scope.TypeSystemHost;
            _globalTypes = globalTypes;
            _globalObjects = globalObjects;
            _scriptFunctions = scriptFunctions;
            // Starts as true; only Compile later replaces it with the result of code generation.
            CompiledOK = true;
        }

        /// <summary>
        /// Forces classification with scope variables and parameters used for the conflict checks;
        /// it reruns _Initialize even if the node is already initialized.
        /// </summary>
        internal void InitializeInScope(IScope scope)
        {
            _Initialize((NonterminalToken) Token, scope, null);
        }
        /// <summary>
        /// Same as InitializeInScope, except that the conflict checks look only at context
        /// variables, as they do at run time.
        /// </summary>
        internal void InitializeInContext(IContext context)
        {
            _Initialize((NonterminalToken)Token, null, context);
        }

        public bool IsPrimary { get; private set; }
        /// <summary>
        /// Exposes the lists handed to the constructor as enumerables.
        /// </summary>
        public IEnumerable<object> GlobalObjects
        {
            get { return _globalObjects; }
        }
        public IEnumerable<Type> GlobalTypes
        {
            get { return _globalTypes; }
        }

        /// <summary>
        /// Child element to the left of the dot, or null for the primary form, which has no
        /// separate target.
        /// </summary>
        public Element Target
        {
            get
            {
                if (IsPrimary)
                {
                    return null;
                }
                Element target = null;
                NonterminalToken nt = Token as NonterminalToken;
                if (nt != null)
                {
                    // Null when the first child's user object is not an Element.
                    target = nt.Tokens[0].UserObject as Element;
                }
                return target;
            }
        }

        /// <summary>
        /// Reading this classifies the node against the captured scope if nothing has classified it
        /// yet.
        /// </summary>
        public string MemberName
        {
            get
            {
                if (!_initialized)
                {
                    _Initialize(Token as NonterminalToken, _scope, null);
                }
                return _memberName;
            }
        }
        /// <summary>
        /// Binds the whole text as a CLR type with the default checks, through the captured scope
        /// rather than the argument, and without regard to the current classification. On success
        /// it marks the node initialized, so later calls skip _Initialize. On failure it returns
        /// whatever _memberType already holds, which may be null.
        /// </summary>
        public ScriptType MemberType(IScope scope)
        {
            // Expression is the source text of the whole node, so both grammar forms bind their
            // full text here.
            _fullMemberRef = Expression;
            // Always check for a Type before proceeding
            Type type = Scope.TryBindType(_scope, _fullMemberRef);
            if (type != null)
            {
                _memberType = new CLRType(type);
                _expressionType = MemberExpressionType.MemberIsType;
                _initialized = true;
            }
            return _memberType;
        }
        /// <summary>
        /// The IContext overloads run the same lazy initialization as the IScope ones, but name
        /// conflicts are judged against context variables instead of scope variables and
        /// parameters.
        /// </summary>
        public ScriptType MemberType(IContext context)
        {
            if (!_initialized)
            {
                _Initialize(Token as NonterminalToken, null, context);
            }
            return _memberType;
        }
        /// <summary>
        /// Null unless the classification produced TargetIsType, or Compile later computed the
        /// target type.
        /// </summary>
        public ScriptType TargetType(IScope scope)
        {
            if (!_initialized)
            {
                _Initialize(Token as NonterminalToken, scope, null);
            }
            return _targetType;
        }
        public ScriptType TargetType(IContext context)
        {
            if (!_initialized)
            {
                _Initialize(Token as NonterminalToken, null, context);
            }
            return _targetType;
        }
        /// <summary>
        /// Tells callers which path Evaluate, Assign and the Compile methods will take.
        /// </summary>
        public MemberExpressionType ExpressionType(IScope scope)
        {
            if (!_initialized)
            {
                _Initialize(Token as NonterminalToken, scope, null);
            }
            return _expressionType;
        }
        public MemberExpressionType ExpressionType(IContext context)
        {
            if (!_initialized)
            {
                _Initialize(Token as NonterminalToken, null, context);
            }
            return _expressionType;
        }
        /// <summary>
        /// Set only when a bare name resolves to a registered script function; Evaluate then
        /// returns this delegate as the value.
        /// </summary>
        public Delegate ScriptFunction { get; private set; }

        /// <summary>
        /// Result of the last code-generation call for a static or instance property read.
        /// </summary>
        public bool CompiledOK { get; internal set; }

        /// <summary>
        /// For the primary form, tries in order a registered type, a member of a global object, a
        /// member of a global type, a registered script function, then a CLR type. For the dotted
        /// form it tries the whole text as a registered type, the target as a registered type, the
        /// target as a CLR type, then the whole text as a CLR type. A final pass downgrades type
        /// results to UnknownTarget when a name collides with a variable, a parameter or a global
        /// object's member.
        /// </summary>
        private void _Initialize(NonterminalToken ntToken, IScope scope, IContext context)
        {
            if (ntToken.Rule.Id == RuleMemberPrimary) // <member_expr> ::= primary_expr
            {
                // Both names get the full text because there is no dot to split on.
                _memberName = _fullMemberRef = Expression;
                // The empty target marks the primary form for the later checks.
                _targetRef = "";
                // Expression could be the name of a namespace or type or function
                // Try first for a registered type (e.g. a Rule)
                var t = _typeSystemHost.FindType(_fullMemberRef);
                if (t != null)
                {
                    // A registered type wins over every other reading of a bare name.
                    _memberType = new DynamicType(t);
                    _expressionType = MemberExpressionType.MemberIsType;
                }
                else
                {
                    // Primary expressions get dereference to a variable or function or other object
                    // We need deeper analysis to differentiate between them
                    // Is the PrimaryExpression a global instance or static type instead?
                    PrimaryExpression pe = ntToken.Tokens[0].UserObject as PrimaryExpression;
                    // Children that are not primary expressions skip all lookups and end as
                    // UnknownTarget.
                    if (pe != null)
                    {
                        // Stays null when there are no global objects; the later checks treat null
                        // the same as an empty result.
                        MemberInfo[] members = null;
                        // Scan the globalObjects list for instances or statics
                        foreach (var instance in _globalObjects)
                        {
                            // Exact-case lookup across all member kinds using the default public
                            // binding.
                            members = instance.GetType().GetMember(_memberName);
                            if (members.Length > 0)
                            {
                                // Records the instance's runtime type, not the type of the matched
                                // member.
                                _memberType = new CLRType(instance.GetType(), _options);
                                _memberInstance = instance;
                                _expressionType = MemberExpressionType.InstanceCommand;
                                break;
                            }
                            // Want to accept GET_FOO FOO.get_Foo() even if the cases are different
                            if (_options.AcceptJavaScriptMemberNameConventions)
                            {
                                // Only members that CompareMemberNames accepts count, so a
                                // case-insensitive hit that fails the comparison leaves the array
                                // empty for the later "members.Length == 0" checks.
                                members = instance.GetType().GetMember(_memberName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public).Where(m => ScriptHelper.CompareMemberNames(_memberName, m.Name)).ToArray();
                                if (members.Length > 0)
                                {
                                    _memberType = new CLRType(instance.GetType(), _options);
                                    _memberInstance = instance;
                                    _expressionType = MemberExpressionType.InstanceCommand;
                                    break;
                                }
                            }
                        }
                        // Global types are scanned only when no global object matched, so instance
                        // members of global objects hide members of global types that share the
                        // name.
                        if (members == null || members.Length == 0)
                        {
                            // Is the PrimaryExpression a static?
                            foreach (var type in _globalTypes)
                            {
                                // The default GetMember binding also returns instance members. A
                                // name that matches only an instance member is therefore still
                                // classified as StaticCommand, and Evaluate then finds no static
                                // property or field and returns the type itself.
                                members = type.GetMember(_memberName);
                                if (members.Length > 0)
                                {
                                    _memberType = new CLRType(type, _options);
                                    _expressionType = MemberExpressionType.StaticCommand;
                                    break;
                                }
                                // Want to accept GET_FOO Rule.Foo() even if the cases are different
                                if (_options.AcceptJavaScriptMemberNameConventions)
                                {
                                    // Unlike the exact lookup above, this case-insensitive one is
                                    // limited to public static members.
                                    members = type.GetMember(_memberName, BindingFlags.IgnoreCase | BindingFlags.Static | BindingFlags.Public).Where(m => ScriptHelper.CompareMemberNames(_memberName, m.Name)).ToArray();
                                    if (members.Length > 0)
                                    {
                                        _memberType = new CLRType(type, _options);
                                        _expressionType = MemberExpressionType.StaticCommand;
                                        break;
                                    }
                                }
                            }
                        }
                        if (members == null || members.Length == 0)
                        {
                            // Assume the Expression is a script-defined function in functions library
                            if (_scriptFunctions.ContainsKey(_memberName))
                            {                                        
                                var fn = _scriptFunctions[_memberName];
                                // Wrapping the delegate's method makes the array non-empty, so the
                                // type-binding check below does not run.
                                members = new MemberInfo[]{fn.Method};
                                ScriptFunction = fn;
                                _expressionType = MemberExpressionType.MemberIsRegisteredScriptFunction;
                            }
                        }
                        // NOTE: This check must come AFTER the globalObjects and globalTypes test
                        // or else we wont' find e.g. System.Object if we have a using clause
                        // Note: in checking for a Type, we need to do the full safe by default type checking
                        // otherwise we might accidentally catch and declare a session var as a Type instead
                        if (members == null || members.Length == 0)
                        {
                            // This runs only when nothing above matched, and its result is the
                            // last chance before UnknownTarget.
                            var type = Scope.TryBindType(_scope, _fullMemberRef, ParameterAttributes.None, false);
                            if (type != null)
                            {
                                _memberType = new CLRType(type, _options);
                                _expressionType = MemberExpressionType.MemberIsType;
                            }
                            else
                            {
                                _expressionType = MemberExpressionType.UnknownTarget;
                            }
                        }
                    }
                    else
                    {
                        // Unable to locate a bound target member for this expression
                        _expressionType = MemberExpressionType.UnknownTarget;
                    }
                }
            }
            else // <member_expr> ::= <member_expr> '.' <IDENTIFIER>
            {
                // This case tries to determine if the whole thing is a type and if not, whether the target is a Type
                // Note: this assumes we're using Type.Member syntax (static refs)
                Token ant = ntToken.Tokens[2]; // Identifier
                // In the dotted form the identifier child's own text becomes the member name, and
                // the left child's text becomes the target reference.
                Element memberExpr = ant.UserObject as Element;

                // member_expr
                Element targetExpr = ntToken.Tokens[0].UserObject as Element;

                // Both children must carry Element user objects; if either is missing, these reads
                // throw.
                _memberName = memberExpr.Expression;
                _targetRef = targetExpr.Expression;
                _fullMemberRef = Expression;
                // Expression could be the name of a type
                // Try first for a registered type (e.g. a Rule)
                var d = _typeSystemHost.FindType(_fullMemberRef);
                if (d != null)
                {
                    _memberType = new DynamicType(d);
                    _expressionType = MemberExpressionType.MemberIsType;
                }
                else
                {
                    // Test for static target - remove last . member and check for a type
                    d = _typeSystemHost.FindType(_targetRef);
                    if (d != null)
                    {
                        _targetType = new DynamicType(d);
                        _expressionType = MemberExpressionType.TargetIsType;
                    }
                    else
                    {
                        // Static target: It could be == "CLRClassName" (situation: targetting a shared/static member of a CLR class, so no variable needed)
                        Type type = Scope.TryBindType(_scope, _targetRef, ParameterAttributes.None, false);
                        if (type != null)
                        {
                            _targetType = new CLRType(type, _options);
                            _expressionType = MemberExpressionType.TargetIsType;
                        }
                        else
                        {
                            // The whole expression could be a type name
                            Type type2 = Scope.TryBindType(_scope, _fullMemberRef, ParameterAttributes.None, false);
                            if (type2 != null)
                            {
                                _memberType = new CLRType(type2, _options);
                                _expressionType = MemberExpressionType.MemberIsType;
                            }
                            else
                            {
                                _expressionType = MemberExpressionType.UnknownTarget;
                            }
                        }
                    }
                }
            }

            // Could still be indeterminate, check against local vars for possible conflict
            if (_expressionType == MemberExpressionType.TargetIsType)
            {
                if (scope != null)
                {
                    if (scope.HasVariable(_targetRef) || scope.HasParameter(_targetRef))
                    {
                        _expressionType = MemberExpressionType.UnknownTarget;
                    }
                }
                else if (context != null)
                {
                    if (context.HasVariable(_targetRef))
                    {
                        _expressionType = MemberExpressionType.UnknownTarget;
                    }
                }

                // Runs only if the variable checks kept TargetIsType. A global object that has any
                // member named like the target also forces the dynamic path.
                if (_expressionType == MemberExpressionType.TargetIsType)
                {
                    // Test against global objects - will be able to handle situations like "date.APR"
                    foreach (var instance in _globalObjects)
                    {
                        // Exact-case lookup only; the naming-convention option plays no part here.
                        var members = instance.GetType().GetMember(_targetRef);
                        if (members != null && members.Length > 0)
                        {
                            _expressionType = MemberExpressionType.UnknownTarget;
                            break;
                        }
                    }
                }
            }
            else if (_expressionType == MemberExpressionType.MemberIsType)
            {
                // For MemberIsType the conflict test uses the member name, the last identifier,
                // and not the full text. Example: "Foo.Bar" that resolved as a type is downgraded
                // when a variable named "Bar" exists.
                if (scope != null)
                {
                    if (scope.HasVariable(_memberName) || scope.HasParameter(_memberName))
                    {
                        _expressionType = MemberExpressionType.UnknownTarget;
                    }
                }
                else if (context != null)
                {
                    if (context.HasVariable(_memberName))
                    {
                        _expressionType = MemberExpressionType.UnknownTarget;
                    }
                }
            }
            // Set even when classification ends as UnknownTarget, so failed lookups are not
            // retried lazily; Reinitialize and the two Initialize methods force a rerun.
            _initialized = true;
        }

        /// <summary>
        /// Interprets the node. The global-instance, script-function and static paths return
        /// immediately, the primary form delegates to its child, and the remaining classifications
        /// go through the switch. Properties win over fields, and a property without a getter is an
        /// error rather than a reason to try a field.
        /// </summary>
        public override object Evaluate(IContext context, object input)
        {
            object returnValue = null;
            NonterminalToken nt = Token as NonterminalToken;

            if (!_initialized)
            {
                _Initialize(nt, null, context);
            }

            if (_expressionType == MemberExpressionType.InstanceCommand)
            {
                Type type = _memberInstance.GetType();
                PropertyInfo pi = CLRType.GetProperty(type, _memberName, _options);
                if (pi != null)
                {
                    MethodInfo mi = pi.GetGetMethod();
                    if (mi != null)
                    {
                        // For InstanceCommand the value is read from the stored global object, not
                        // from an evaluated target.
                        return mi.Invoke(_memberInstance, new object[0]);
                    }
                    string msg = string.Format("Property {0} has no getter", _memberName);
                    LogUtility.Error(msg);
                    throw new ScriptException(msg, LineNo, ColumnNo);
                }
                FieldInfo fi = CLRType.GetField(type, _memberName, _options);
                if (fi != null)
                {
                    return fi.GetValue(_memberInstance);
                }
                // When neither a property nor a field matches, for example because the name is a
                // method, the global object itself is the result.
                return _memberInstance;
            }
            if (_expressionType == MemberExpressionType.MemberIsRegisteredScriptFunction)
            {
                return ScriptFunction;
            }
            // The _memberType test guards the cast; a StaticCommand whose member type is not a
            // CLRType falls through to the later branches.
            if (_expressionType == MemberExpressionType.StaticCommand && _memberType is CLRType)
            {
                Type type = ((CLRType)_memberType).Type;
                PropertyInfo pi = CLRType.GetStaticProperty(type, _memberName, _options);
                if (pi != null)
                {
                    MethodInfo mi = pi.GetGetMethod();
                    if (mi != null)
                    {
                        // The getter is static, so no instance is passed.
                        return mi.Invoke(null, new object[0]);
                    }
                    string msg = string.Format("Property {0} has no getter", _memberName);
                    LogUtility.Error(msg);
                    throw new ScriptException(msg, LineNo, ColumnNo);
                }
                FieldInfo fi = CLRType.GetStaticField(type, _memberName,_options);
                if (fi != null)
                {
                    return fi.GetValue(null);
                }
                // Without a static property or field, the Type object itself is returned, for
                // example when the name is a method.
                return type;
            }
            // Reached by primary forms not handled above; the child evaluates itself with the same
            // input.
            if (nt.Rule.Id == RuleMemberPrimary)
            {
                Element e = nt.Tokens[0].UserObject as Element;
                object o = e.Evaluate(context, input);
                // A child that yields a ScriptType reclassifies this node as a type, so later
                // calls, including ComputeType, take the MemberIsType path.
                if (o is ScriptType)
                {
                    _expressionType = MemberExpressionType.MemberIsType;
                    _memberType = o as ScriptType;
                }
                return o;
            }
            switch (_expressionType)
            {
                case MemberExpressionType.MemberIsType:
                    returnValue = _memberType;
                    break;
                // For TargetIsType, a property the script type reports is read now; any other
                // member becomes a deferred invocation holding the type and the name.
                case MemberExpressionType.TargetIsType:
                    if (_targetType.HasProperty(_memberName))
                    {
                        returnValue = _targetType.GetPropertyValue(_memberName);
                    }
                    else
                    {
                        returnValue = new DeferredMemberInvocation(_targetType, _memberName);
                    }
                    break;
                // Dynamic path. It evaluates the target again on every call, with null input, then
                // tries a property, a public field, an IDynamicObject property, and finally a
                // deferred wrapper.
                case MemberExpressionType.UnknownTarget:
                    {
                        Element target = nt.Tokens[0].UserObject as Element;
                        object o = target.Evaluate(context, null);
                        if (o != null)
                        {
                            Type type = o.GetType();
                            PropertyInfo pi = CLRType.GetProperty(type, _memberName, _options);
                            if (pi != null)
                            {
                                MethodInfo mi = pi.GetGetMethod();
                                if (mi != null)
                                {
                                    returnValue = mi.Invoke(o, new object[0]);
                                }
                                else
                                {
                                    string msg = string.Format("Property {0} has no getter", _memberName);
                                    LogUtility.Error(msg);
                                    throw new ScriptException(msg, LineNo, ColumnNo);
                                }
                            }
                            else
                            {
                                // Maybe it's a field? Look for a public field
                                FieldInfo fi = CLRType.GetField(type, _memberName, _options);
                                if (fi != null)
                                {
                                    returnValue = fi.GetValue(o);
                                }
                                else if (o is IDynamicObject)
                                {
                                    IDynamicObject dynObject = o as IDynamicObject;
                                    if (dynObject.HasProperty(_memberName))
                                    {
                                        returnValue = dynObject.GetProperty(_memberName);
                                    }
                                    else
                                    {
                                        // There is no property but maybe it will respond to .foo_var_ref = ....
                                        returnValue = o;
                                    }
                                }
                                else
                                {
                                    // We don't know what form the member takes at this point
                                    // property, string value, method....
                                    // need a deferred wrapper in this case
                                    returnValue = new DeferredMemberInvocation(o, _memberName);
                                }
                            }
                        }
                        else
                        {
                            // A null target is always an error here, raised as a ScriptException
                            // with an inner NullReferenceException.
                            string msg = string.Format("Target for expression was null: {0}", Expression);
                            LogUtility.Error(msg);
                            NullReferenceException e = new NullReferenceException(msg);
                            throw new ScriptException(msg, LineNo, ColumnNo, e);
                        }
                    }
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Interpreted assignment. Primary forms forward to their child, and TargetIsType sets the
        /// property through the script type. The dynamic path evaluates the target and tries a
        /// settable property, then a public field, then an existing IDynamicObject property. Other
        /// classifications, such as InstanceCommand or MemberIsType, match no case and return
        /// without assigning.
        /// </summary>
        public override void Assign(IContext context, object input)
        {
            NonterminalToken nt = Token as NonterminalToken;
            if (!_initialized)
            {
                _Initialize(nt, null, context);
            }
            if (nt.Rule.Id == RuleMemberPrimary)
            {
                Element e = nt.Tokens[0].UserObject as Element;
                e.Assign(context, input);
                return;
            }
            switch (_expressionType)
            {
                case MemberExpressionType.TargetIsType:
                    {
                        _targetType.SetPropertyValue(_memberName, input, context);
                        return;
                    }
                case MemberExpressionType.UnknownTarget:
                    {
                        Element target = nt.Tokens[0].UserObject as Element;
                        // The target is evaluated again for every assignment, with null input.
                        object instance = target.Evaluate(context, null);
                        if (instance != null)
                        {
                            Type type = instance.GetType();
                            PropertyInfo pi = CLRType.GetProperty(type, _memberName, _options);
                            if (pi != null)
                            {
                                MethodInfo mi = pi.GetSetMethod();
                                if (mi != null)
                                {
                                    // The old value is read only when an after-change callback
                                    // exists; otherwise the before-change callback receives null
                                    // as the old value.
                                    object oldValue = null;
                                    IContextCallback callback = context as IContextCallback;
                                    if (callback != null && callback.OnInstancePropertyChanged != null)
                                    {
                                        MethodInfo getter = pi.GetGetMethod();
                                        if (getter != null)
                                        {
                                            oldValue = getter.Invoke(instance, new object[0]);
                                        }
                                    }
                                    if (callback != null && callback.BeforeInstancePropertyChanged != null)
                                    {
                                        // Fires before any conversion. If a conversion below
                                        // throws, the before-callback has already run and the
                                        // after-callback never does.
                                        callback.BeforeInstancePropertyChanged(instance, _memberName, oldValue, input);
                                    }

                                    // Null input rules: reference-type properties take null
                                    // directly, while value types take it only through an implicit
                                    // conversion from a reference type or when the property is
                                    // Nullable<T>. Example: for an int? property, Nullable<int>
                                    // exposes op_Implicit(int), whose parameter is a value type,
                                    // so that operator is skipped and the Nullable check assigns
                                    // null. A plain int property ends in the error.
                                    if (input == null)
                                    {
                                        // only assignable if the property type is a nullable type
                                        if (!pi.PropertyType.IsValueType)
                                        {
                                            mi.Invoke(instance, new object[] { null });
                                        }
                                        else
                                        {
                                            // try implicit conversions including nullable values
                                            var conversion =
                                                pi.PropertyType.GetMethods().FirstOrDefault(
                                                    x =>
                                                    x.Name == "op_Implicit" &&
                                                    !x.GetParameters().First().ParameterType.IsValueType);
                                            if (conversion != null)
                                            {
                                                object converted = conversion.Invoke(null, new object[] { null });
                                                mi.Invoke(instance, new object[] { converted });
                                            }
                                            else
                                            {
                                                if (pi.PropertyType.IsGenericType && pi.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                                                {
                                                    mi.Invoke(instance, new object[] { null });
                                                }
                                                else
                                                {
                                                    string msg = string.Format("Property {0} is a value type and can not be assigned null", _memberName);
                                                    LogUtility.Error(msg);
                                                    throw new ScriptException(msg, LineNo, ColumnNo);
                                                }
                                            }
                                        }
                                    }
                                    else if (pi.PropertyType.IsAssignableFrom(input.GetType()))
                                    {
                                        mi.Invoke(instance, new object[] { input });
                                    }
                                    else
                                    {
                                        // A bool property rejects every input whose type is not
                                        // assignable to bool, so neither 1 nor "true" can set it.
                                        if (pi.PropertyType == typeof(bool))
                                        {
                                            string msg = string.Format(" Line {0}, column {1}: Property {2} of type bool can not be implicitly converted from values of other types.", LineNo, ColumnNo, _memberName);
                                            LogUtility.Error(msg);
                                            throw new ScriptException(msg, LineNo, ColumnNo);
                                        }
                                        // Need to take primitive conversion into account
                                        MethodInfo implicitConversionOperator = pi.PropertyType.GetMethod("op_Implicit", new Type[] { input.GetType() });
                                        if (implicitConversionOperator != null)
                                        {
                                            object converted = implicitConversionOperator.Invoke(null, new object[] { input });
                                            mi.Invoke(instance, new object[] { converted });
                                        }
                                        else
                                        {
                                            // Check the property type converter
                                            var converter1 = System.ComponentModel.TypeDescriptor.GetConverter(input.GetType());
                                            if (converter1 != null && converter1.CanConvertTo(pi.PropertyType))
                                            {
                                                object converted = converter1.ConvertTo(input, pi.PropertyType);
                                                mi.Invoke(instance, new object[] { converted });
                                            }
                                            else
                                            {
                                                var converter2 = System.ComponentModel.TypeDescriptor.GetConverter(pi.PropertyType);
                                                if (converter2 != null && converter2.CanConvertTo(pi.PropertyType))
                                                {
                                                    object converted = converter2.ConvertTo(input, pi.PropertyType);
                                                    mi.Invoke(instance, new object[] { converted });
                                                }
                                                else if (converter2 != null && converter2.CanConvertFrom(input.GetType()))
                                                {
                                                    object converted = converter2.ConvertFrom(input);
                                                    mi.Invoke(instance, new object[] { converted });
                                                }
                                                else
                                                {
                                                    string msg = string.Format("Property {0} of type {1} can not be assigned with value of type {2}. No type conversion available",
                                                        _memberName, pi.PropertyType.Name, input.GetType().Name);
                                                    LogUtility.Error(msg);
                                                    throw new ScriptException(msg, LineNo, ColumnNo);
                                                }
                                            }
                                        }
                                    }

                                    // Receives the original input, not the converted value that
                                    // was actually stored.
                                    if (callback != null && callback.OnInstancePropertyChanged != null)
                                    {
                                        callback.OnInstancePropertyChanged(instance, _memberName, oldValue, input);
                                    }
                                    return;
                                }
                                else
                                {
                                    // A read-only property is an error even when a field of the
                                    // same name exists, because fields are only tried when no
                                    // property matched.
                                    string msg = string.Format("Property {0} has no setter", _memberName);
                                    LogUtility.Error(msg);
                                    throw new ScriptException(msg, LineNo, ColumnNo);
                                }
                            }
                            // Maybe it's a field? Look for a public field
                            FieldInfo fi = CLRType.GetField(type, _memberName, _options);
                            if (fi != null)
                            {
                                object oldValue = null;
                                IContextCallback callback = context as IContextCallback;
                                if (callback != null && callback.OnInstancePropertyChanged != null)
                                {
                                    oldValue = fi.GetValue(instance);
                                }
                                if (callback != null && callback.BeforeInstancePropertyChanged != null)
                                {
                                    callback.BeforeInstancePropertyChanged(instance, _memberName, oldValue, input);
                                }

                                // Fields take the input as it is, with no null handling or type
                                // conversion, so a mismatched value makes FieldInfo.SetValue
                                // throw.
                                fi.SetValue(instance, input);

                                if (callback != null && callback.OnInstancePropertyChanged != null)
                                {
                                    callback.OnInstancePropertyChanged(instance, _memberName, oldValue, input);
                                }
                                return;
                            }
                            // An IDynamicObject only accepts names it already reports through
                            // HasProperty; no new property is created here.
                            if (instance is IDynamicObject)
                            {
                                IDynamicObject dynObject = instance as IDynamicObject;
                                if (dynObject.HasProperty(_memberName))
                                {
                                    dynObject.SetProperty(_memberName, input);
                                    return;
                                }
                            }
                            {
                                // Every unmatched case ends in this error, including
                                // IDynamicObject targets that lack the property.
                                string msg = string.Format("Target type {0} has no instance property or field {1}", type.Name, _memberName);
                                LogUtility.Error(msg);
                                throw new ScriptException(msg, LineNo, ColumnNo);
                            }
                        }
                        else
                        {
                            // Same null-target error as in Evaluate, with an inner
                            // NullReferenceException.
                            string msg = string.Format("Target for expression was null: {0}", Expression);
                            LogUtility.Error(msg);
                            NullReferenceException e = new NullReferenceException(msg);
                            throw new ScriptException(msg, LineNo, ColumnNo, e);
                        }
                    }
            }
        }

        /// <summary>
        /// Emits IL that reads the member. TargetIsType with a public property or field compiles a
        /// static read. The dynamic case either compiles the primary child or computes the target's
        /// CLR type and compiles a property access on it. Other classifications emit nothing here.
        /// </summary>
        public override void Compile(IScope scope, IEmitter emitter)
        {
            NonterminalToken nt = Token as NonterminalToken;
            if (!_initialized)
            {
                if (scope != null)
                {
                    // Namespaces from the compiling scope are added to the captured scope before
                    // classification so type binding sees its using clauses; this only happens on
                    // the first, uninitialized call.
                    _scope.AddNamespaces(scope.UsingNamespaces);
                }
                _Initialize(nt, scope, null);
            }
            switch (_expressionType)
            {
                case MemberExpressionType.TargetIsType:
                    {
                        // When the type has no such public member, nothing is emitted and
                        // CompiledOK keeps its previous value.
                        MemberInfo[] targetMembers = _targetType.GetPropertyOrFieldInfo(_memberName, scope, BindingFlags.Public);
                        if (targetMembers.Length > 0)
                        {
                            // static member
                            CompiledOK = _targetType.CompileGetStaticProperty(_memberName, this, scope, emitter);
                            return;
                        }
                    }
                    break;

                case MemberExpressionType.UnknownTarget:
                    {
                        Element target = nt.Tokens[0].UserObject as Element;
                        switch (nt.Rule.Id)
                        {
                            case RuleMemberPrimary:
                                {
                                    target.Compile(scope, emitter);
                                    return;
                                }
                            default:
                                {
                                    // A "this" target is always rejected: with a class scope
                                    // present it is not implemented, and without one it is an
                                    // illegal scope.
                                    if (_targetRef == "this")
                                    {
                                        if (_scope.This != null)
                                        {
                                            throw new NotImplementedException("keyword 'this' not yet supported");
                                        }
                                        string msg = string.Format("Illegal scope for variable 'this' in expression {0}. this can only be used in class scope", _fullMemberRef);
                                        LogUtility.Error(msg);
                                        throw new ScriptException(msg, LineNo, ColumnNo);
                                    }
                                    // Use-cases
                                    // myrule.propertyName = <value>
                                    // this.propertyName = <value>
                                    // MyClassType.StaticProperty = <value>
                                    var targetType = target.ComputeType(scope, null);
                                    
                                    // The name of the target object could also be an automatically defined session var
                                    if (targetType == null)
                                    {
                                        var expression = ComputeLiteralValue(null);
                                        var error = "Unable to determine the target type of the expression " + expression;
                                        throw new ScriptException(error, LineNo, ColumnNo);
                                    }
                                    // Overwrites _targetType with the computed type, so later
                                    // TargetType calls return it.
                                    _targetType = new CLRType(targetType, _options);
                                    // If the member expr turns out to be a static property (i.e. HttpApplication.App)
                                    // this routine will invoke CompileGetPropertyByContext on the target type
                                    CompiledOK = _targetType.CompileInvokeProperty(_memberName, this, scope, emitter);
                                }
                                break;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Emits the target reference that a following CompileAssign stores into, and nothing at
        /// all for static targets. For the dotted dynamic form it resolves the member, caches it in
        /// _targetMember and compiles the target. For a value-type target it then replaces the
        /// value with an address, so the store changes the variable instead of a copy on the stack.
        /// </summary>
        public override void CompileLoadRef(IScope scope, IEmitter emitter)
        {
            NonterminalToken nt = Token as NonterminalToken;
            if (!_initialized)
            {
                if (scope != null)
                {
                    _scope.AddNamespaces(scope.UsingNamespaces);
                }
                _Initialize(nt, scope, null);
            }

            switch (_expressionType)
            {
                case MemberExpressionType.TargetIsType:
                {
                    MemberInfo[] targetMembers = _targetType.GetPropertyOrFieldInfo(_memberName, scope, BindingFlags.Public);
                    if (targetMembers.Length > 0)
                    {
                        // static member
                        // no op - no need to load a ref here
                        return;
                    }
                }
                    break;

                case MemberExpressionType.UnknownTarget:
                {
                    Element target = nt.Tokens[0].UserObject as Element;
                    switch (nt.Rule.Id)
                    {
                    case RuleMemberPrimary:
                        {
                            target.CompileLoadRef(scope, emitter);
                            return;
                        }
                    default:
                        {
                            // Example: for "p.X" where p is a local of a struct type, X is found
                            // on that struct, the target is compiled and pushes p's value, and
                            // then that value is popped and ldloca pushes p's address instead.
                            Type targetType = target.ComputeType(scope, null);
                            if (targetType == null)
                            {
                                var msg = string.Format("Unable to determine the type of the expression '{0}'. Please check if there is a missing variable declaration",
                                    target.Expression);
                                LogUtility.Error(msg);
                                throw new ApplicationException(msg);
                            }
                            // The member is looked up by the identifier's literal text; a null or
                            // empty result is an error.
                            var targetMembers = _GetPropertyOrFieldInfo(scope, targetType, BindingFlags.GetProperty | BindingFlags.GetField);
                            if (targetMembers == null || targetMembers.GetLength(0) == 0)
                            {
                                string expression = ComputeLiteralValue(null);
                                var error = "Unable to find the target member of the expression " + expression;
                                throw new ApplicationException(error);
                            }
                            // When several members share the name, the first one returned is used.
                            MemberInfo member = targetMembers[0];
                            _targetMember = member; // hang onto the member we found.
                            target.Compile(scope, emitter);

                            // stfld and instance calls on a struct need a managed pointer, so the
                            // loaded value is swapped for an address.
                            if (targetType.IsValueType)
                            {
                                if (target.IsVariable)
                                {
                                    ICLRScope clrScope = scope as ICLRScope;
                                    // Locals are looked up by the target text first; parameters
                                    // are the fallback and are addressed by their index.
                                    var localBuilder = clrScope.LocalVarTable.GetLocal(_targetRef);
                                    if (localBuilder != null)
                                    {
                                        emitter.ILGenerator.Emit(OpCodes.Pop);
                                        emitter.ILGenerator.Emit(OpCodes.Ldloca, localBuilder);
                                    }
                                    else if (scope.HasParameter(_targetRef))
                                    {
                                        // Get the function parameter
                                        int pgi = scope.IndexOfParameter(_targetRef);
                                        emitter.ILGenerator.Emit(OpCodes.Pop);
                                        emitter.ILGenerator.Emit(OpCodes.Ldarga, pgi);
                                    }
                                }
                                else
                                {
                                    // Store the target (top of stack) into a local and load the address of that.
                                    LocalBuilder localTarget = emitter.ILGenerator.DeclareLocal(targetType);
                                    emitter.ILGenerator.Emit(OpCodes.Stloc, localTarget);
                                    emitter.ILGenerator.Emit(OpCodes.Ldloca, localTarget);
                                }
                            }
                        }
                        break;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Emits the store for an assignment. The primary form forwards to its child. Otherwise it
        /// uses the member cached by CompileLoadRef, converts the right-hand value when its type
        /// differs, and emits stfld or a setter call. The IL expects the target reference below the
        /// value on the stack.
        /// </summary>
        public override void CompileAssign(IScope scope, IEmitter emitter, Type rhType)
        {
            NonterminalToken nt = Token as NonterminalToken;
            ICLRScope clrScope = scope as ICLRScope;
            if (!_initialized)
            {
                if (scope != null)
                {
                    _scope.AddNamespaces(scope.UsingNamespaces);
                }
                _Initialize(nt, scope, null);
            }

            Element target = nt.Tokens[0].UserObject as Element;
            if (nt.Rule.Id == RuleMemberPrimary)
            {
                target.CompileAssign(scope, emitter, rhType);
                return;
            }

            ILGenerator generator = emitter.ILGenerator;
            if (_targetMember is FieldInfo)
            {
                FieldInfo fi = _targetMember as FieldInfo;
                // Types are compared exactly, so a right-hand type derived from the field type
                // still goes through _EmitImplicitConversion.
                if (fi.FieldType != rhType)
                {
                    _EmitImplicitConversion(fi.FieldType, rhType, emitter);
                }
                generator.Emit(OpCodes.Stfld, fi);
            }
            else if (_targetMember is PropertyInfo)
            {
                PropertyInfo pi = _targetMember as PropertyInfo;
                if (pi.PropertyType != rhType)
                {
                    _EmitImplicitConversion(pi.PropertyType, rhType, emitter);
                }
                MethodInfo set = pi.GetSetMethod();
                if (set == null)
                {
                    string msg = string.Format("The property {0}.{1} has no public set method", _targetRef, _targetMember.Name);
                    NotSupportedException e = new NotSupportedException(msg);
                    throw new ScriptException(msg, LineNo, ColumnNo, e);
                }
                // Virtual setters are called with callvirt and all others with call.
                if (set.IsVirtual)
                {
                    generator.EmitCall(OpCodes.Callvirt, set, null);
                }
                else
                {
                    generator.EmitCall(OpCodes.Call, set, null);
                }
            }
            else
            {
                // Reached when _targetMember is null or is neither a field nor a property, for
                // example when CompileLoadRef did not run first.
                throw new ApplicationException(string.Format("Unexpected: Unknown target {0}", Expression));
            }
            // pop eval was pushed by the top nonterm, pop the target etc
            emitter.Pop(2);

            // Register access for member - this is needed if the member is compiled to a runtime library
            if (clrScope != null)
            {
                // Records the member as a property-set dependency under its declaring type.
                clrScope.RegisterMemberAccess(_targetMember.DeclaringType, _targetMember, RuleDependencyType.PropertySet);
            }
        }

        /// <summary>
        /// Infers the CLR type of the expression. A type reference gives its TypeOfType, and a
        /// static target gives the property type, field type or method return type. Other cases
        /// type the target first and then look the member up on that type.
        /// </summary>
        public override Type ComputeType(IScope scope, Type inputType)
        {
            Type returnType = null;
            NonterminalToken nt = Token as NonterminalToken;
            if (!_initialized)
            {
                if (scope != null)
                {
                    _scope.AddNamespaces(scope.UsingNamespaces);
                }
                _Initialize(nt, scope, null);
            }

            switch (_expressionType)
            {
                case MemberExpressionType.MemberIsType:
                    {
                        returnType = _memberType.TypeOfType;
                    }
                    break;

                case MemberExpressionType.TargetIsType:
                    {
                        MemberInfo[] info = _targetType.GetPropertyOrFieldInfo(_memberName, scope, BindingFlags.Public);
                        // When the type has no such public member, the result stays null rather
                        // than throwing.
                        if (info.Length > 0)
                        {
                            MemberInfo targetMember = info[0];
                            if (targetMember is PropertyInfo)
                            {
                                PropertyInfo pi = targetMember as PropertyInfo;
                                returnType = pi.PropertyType;
                            }
                            else if (targetMember is FieldInfo)
                            {
                                FieldInfo fi = targetMember as FieldInfo;
                                returnType = fi.FieldType;
                            }
                            else if (targetMember is MethodInfo)
                            {
                                var mi = targetMember as MethodInfo;
                                returnType = mi.ReturnType;
                            }
                            else
                            {
                                string msg = string.Format("MemberExpression.ComputeType: Unable to determine return type of expression {0}", Expression);
                                LogUtility.Error(msg);
                                throw new ScriptException(msg, LineNo, ColumnNo);
                            }
                        }
                    }
                    break;

                // Covers UnknownTarget and every other classification not listed above; if the
                // target cannot be typed, the whole result is null.
                default:
                    {
                        Element target = nt.Tokens[0].UserObject as Element;
                        Type targetType = target.ComputeType(scope, null);
                        if (targetType == null)
                        {
                            return null;
                        }

                        if (nt.Rule.Id == RuleMemberPrimary)
                        {
                            // The primary form has the same type as its child.
                            return targetType;
                        }
                        MemberInfo[] info = _GetPropertyOrFieldInfo(scope, targetType, 
                            BindingFlags.Public | BindingFlags.GetField | BindingFlags.GetProperty);
                        if (info.GetLength(0) > 0)
                        {
                            MemberInfo targetMember = info[0];
                            if (targetMember is PropertyInfo)
                            {
                                PropertyInfo pi = targetMember as PropertyInfo;
                                returnType = pi.PropertyType;
                            }
                            else if (targetMember is FieldInfo)
                            {
                                FieldInfo fi = targetMember as FieldInfo;
                                returnType = fi.FieldType;
                            }
                            else
                            {
                                // Most likely case - we are trying to determine the return type for a Method call
                                // it's the original type token (member) that has the source token with the method info
                                returnType = targetType;
                            }
                        }
                        else
                        {
                            // Unlike the untyped-target case, a typed target that lacks the member
                            // is an error.
                            string instruction = ComputeLiteralValue(null);
                            string msg = string.Format("Unable to determine the return type of the expression {0}. Line {1}, column {2}",
                                instruction, LineNo, ColumnNo);
                            throw new ScriptException(msg, LineNo, ColumnNo);
                        }
                    }
                    break;
            }
            return returnType;
        }

        /// <summary>
        /// Only valid for the dotted form, because it reads the identifier child at index 2.
        /// </summary>
        MemberInfo[] _GetPropertyOrFieldInfo(IScope scope, Type targetType, BindingFlags flags)
        {
            NonterminalToken nt = Token as NonterminalToken;
            Token ant = nt.Tokens[2];
            Element memberExpr = ant.UserObject as Element;
            string memberName = memberExpr.ComputeLiteralValue(null);
            // CompileLoadRef treats a null or empty result as not found.
            MemberInfo[] info = ReflectionUtility.FindTypeMember(targetType, memberName);
            return info;
        }

        /// <summary>
        /// Unlike the lazy paths, this always reclassifies the node, after adding any using
        /// namespaces the captured scope lacks, so changed namespaces or variables take effect.
        /// </summary>
        internal void Reinitialize(IScope scope)
        {
            foreach (var ns in scope.UsingNamespaces)
            {
                if (!_scope.UsingNamespaces.Contains(ns))
                {
                    _scope.UsingNamespaces.Add(ns);
                }
            }
            _Initialize(Token as NonterminalToken, scope, null);
        }

        /// <summary>
        /// Binds _fullMemberRef with the default type checks, so it needs that field set by an
        /// earlier classification or MemberType call. On success the node becomes MemberIsType and
        /// is marked initialized.
        /// </summary>
        public Type EvaluateAsType(IContext context)
        {
            // Expression could be the name of a namespace or type
            Type type = Scope.TryBindType(_scope, _fullMemberRef);
            if (type != null)
            {
                _memberType = new CLRType(type, _options);
                _expressionType = MemberExpressionType.MemberIsType;
                _initialized = true;
            }
            return type;
        }

        /// <summary>
        /// MemberIsType: the whole reference names a type. TargetIsType: the part before the last
        /// dot names a type. UnknownTarget: resolved at run time from the evaluated target.
        /// InstanceCommand and StaticCommand: a bare name found on a global object or a global
        /// type. MemberIsRegisteredScriptFunction: a bare name found in the script-function table.
        /// </summary>
        public enum MemberExpressionType
        {
            MemberIsType,
            TargetIsType,
            UnknownTarget,
            InstanceCommand,
            StaticCommand,
            MemberIsFunction,
            MemberIsRegisteredScriptFunction
        }

        /// <summary>
        /// Returned by Evaluate when a member cannot be read as a value right away. It carries
        /// either the evaluated instance or the target ScriptType, together with the member name.
        /// </summary>
        public class DeferredMemberInvocation
        {
            internal DeferredMemberInvocation(object target, string memberName)
            {
                Target = target;
                MemberName = memberName;
            }
            internal DeferredMemberInvocation(ScriptType targetType, string memberName)
            {
                TargetType = targetType;
                MemberName = memberName;
            }
            /// <summary>
            /// Only TargetType has a public setter; Target and MemberName are fixed by the
            /// constructors.
            /// </summary>
            public ScriptType TargetType { get; set;}
            public object Target { get; private set; }
            public string MemberName { get; private set; }
        }
    }
}
