/*
 * Represents one node of a left-recursive argument list from the parse tree, and the grammar rule
 * id of its nonterminal token selects what each method does. The constructor builds argument and
 * out-argument counts by adding to the counts of the left sub-list. Evaluate and GetTypeList both
 * recurse into the left part first and then append this node's value or type to a shared list, so
 * results come out in source order. ComputeType takes the last type from that list.
 * SetParameterInfo passes per-position target data down the chain from the last index toward the
 * first, and Compile and CompileSingleArgument use it to choose between passing an address for out
 * parameters and compiling the value with an implicit conversion to the target type.
 */
#region Using Directives

using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.JavaScript;
using GALDALOR.BRIX.Scripting;

using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Collections.Generic;
using System.Text;

using com.calitha.goldparser;
#endregion

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{

    
    
    /// <summary>
    /// ArgumentListElement class
    /// </summary>
    ///--------------------------------------------------------------------------------
    public class ArgumentListElement : Element
    {
        #region Fields (7) 

        /// <summary>
        /// Set only by the ParameterInfo overload of SetParameterInfo. When present, its
        /// ParameterType takes precedence in TargetParamType and its IsOut flag selects the
        /// address-loading path during compilation.
        /// </summary>
        private ParameterInfo _paramInfo;
        /// <summary>
        /// Holds the target type from SetParameterInfo until the non-out compile path replaces it
        /// with the argument's own computed type. Compile and CompileSingleArgument read
        /// TargetParamType before that replacement.
        /// </summary>
        private Type _argType;
        /// <summary>
        /// Count of arguments from the start of the list up to and including this node. For "a, b,
        /// c" the node for c holds 3.
        /// </summary>
        private int _nArgs;
        /// <summary>
        /// Out-argument count up to this node. Only rules 240 and 242 carry or add to it, and a
        /// "ref" argument leaves it unchanged.
        /// </summary>
        private int _nOutArgs;
        /// <summary>
        /// The argument expression itself, for rules 23, 24, 44 and 45. It stays null for the
        /// PrimaryExpression rules 239 to 242.
        /// </summary>
        private Element _argumentElement;
        /// <summary>
        /// The left part of the list, set only for rules 23 and 45.
        /// </summary>
        private Element _restElement;
        /// <summary>
        /// Defaults to In. The constructor switches it to Out for the 'out' keyword, and either
        /// SetParameterInfo overload overwrites it.
        /// </summary>
        private ParameterAttributes _paramAttributes = ParameterAttributes.In;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Constructs a new instance of <c>ArgumentListElement</c>
        /// </summary>
        /// <param name="token"></param>
        ///--------------------------------------------------------------------------------
        public ArgumentListElement(Token token, IScope scope)
            : base(token)
        {
            EvaluationScope = scope;
            NonterminalToken nterm = (NonterminalToken)Token;

            // Each case id is a grammar rule id and matches the production in its trailing
            // comment. Any other id leaves the counts at zero and sets neither element.
            switch (nterm.Rule.Id)
            {
                case 240: // ArgumentList ::= ('out' | 'ref') PrimaryExpression 
                    // Parameter is set only for rules 239 to 242. For the other rules it stays
                    // unset and the argument is held in _argumentElement instead.
                    Parameter = nterm.Tokens[1].UserObject as PrimaryExpression;
                    string outRef1 = ((Element)nterm.Tokens[0].UserObject).Expression;
                    // Only the literal text "out" marks an out argument. "ref" keeps the default
                    // In attributes and is counted as an ordinary argument.
                    if(outRef1 == "out")
                    {
                        // The Out attribute is written both to the parameter expression and to
                        // this node, and later checks in Compile and GetTypeList read this node's
                        // copy.
                        Parameter.Attributes = _paramAttributes = ParameterAttributes.Out;
                        _nOutArgs = 1;
                    }
                    _nArgs = 1;
                    break;
                case 242: // ArgumentList ::= ArgumentList ',' ('out' | 'ref') PrimaryExpression 
                    _nArgs = 1;
                    // If the left part is another ArgumentListElement, its totals carry over. For
                    // example, a left part holding 2 arguments and 1 out, followed by "out x",
                    // gives 3 arguments and 2 outs.
                    Element argListOut = nterm.Tokens[0].UserObject as Element;
                    if (argListOut is ArgumentListElement)
                    {
                        _nArgs += ((ArgumentListElement)argListOut)._nArgs;
                        _nOutArgs = ((ArgumentListElement)argListOut)._nOutArgs;
                    }
                    else
                    {
                        // A left part that is not a list node stands for exactly one argument.
                        _nArgs++;
                    }
                    Parameter = nterm.Tokens[3].UserObject as PrimaryExpression;
                    string outRef2 = ((Element)nterm.Tokens[2].UserObject).Expression;
                    if (outRef2 == "out")
                    {
                        Parameter.Attributes = _paramAttributes = ParameterAttributes.Out;
                        // The out count of the left part was taken above. This adds one for the
                        // current argument.
                        _nOutArgs++;
                    }
                    break;
                case 239: // ArgumentList ::= PrimaryExpression 
                    Parameter = nterm.Tokens[0].UserObject as PrimaryExpression;
                    _nArgs = 1;
                    break;
                case 241: // ArgumentList ::= ArgumentList ',' PrimaryExpression 
                    _nArgs = 1;
                    // The same carry-over as rule 242 applies. A rule 239 node with one argument
                    // followed by ", b" gives a count of 2, and the left part's out count passes
                    // through unchanged.
                    Element argListElem = nterm.Tokens[0].UserObject as Element;
                    if (argListElem is ArgumentListElement)
                    {
                        _nArgs += ((ArgumentListElement)argListElem)._nArgs;
                        _nOutArgs = ((ArgumentListElement)argListElem)._nOutArgs;
                    }
                    else
                    {
                        _nArgs++;
                    }
                    Parameter = nterm.Tokens[2].UserObject as PrimaryExpression;
                    break;
                case 23:   // ArgumentExpression ::= ArgumentExpression ',' AssignmentExpression
                case 45:   // AssignmentExpression ::= ArgumentList ',' AssignmentExpression 
                    // Rules 23 and 45 carry over only the argument count, not the out count. They
                    // keep the left part as RestOfList and the right operand as the argument.
                    _nArgs = 1;
                    Element argList = nterm.Tokens[0].UserObject as Element;
                    if (argList is ArgumentListElement)
                    {
                        _nArgs += ((ArgumentListElement)argList)._nArgs;
                    }
                    else
                    {
                        _nArgs++;
                    }
                    _restElement = argList;
                    _argumentElement = nterm.Tokens[2].UserObject as Element;
                    break;
                case 24:   // ArgumentExpression ::= AssignmentExpression
                case 44:   // AssignmentExpression ::= ExtendedAssignmentExpression | AssignmentExpression 
                    // A lone argument starts the count at 1 with no left part.
                    _nArgs = 1;
                    _argumentElement = nterm.Tokens[0].UserObject as Element;
                    break;
            }
        }

        #endregion Constructors 

        #region Properties (7) 

        /// <summary>
        /// Gets/sets the evaluation context
        /// </summary>
		public IScope EvaluationScope
		{
			// The scope the node was built in, as passed to the constructor.
			get; set;
		}

        /// <summary>
        /// Return the assignment expression that represents the argument that we came here from.
        /// </summary>
        public Element ArgumentElement 
        {
            // Null for rules 239 to 242, which keep their argument in Parameter instead.
            get { return _argumentElement; }
        }

        /// <summary>
        /// The left sub-list for rules 23 and 45, and null for every other rule.
        /// </summary>
        public Element RestOfList
        {
            get { return _restElement; }
        }
        /// <summary>
        /// Returns the current parameter expression 
        /// </summary>
		public PrimaryExpression Parameter
		{
            // Set in the constructor for rules 239 to 242. It is null for the other rules, and
            // also when the token's object is not a PrimaryExpression.
            get;
            internal set;
		}
        /// <summary>
        /// Returns the number of arguments in the list
        /// </summary>
		public int NumberOfArguments
		{
            // The running total from the constructor, so the outermost node holds the length of
            // the whole list.
            get { return _nArgs; }
		}

        /// <summary>
        /// The running out-argument total, with the same carry-over rules as NumberOfArguments.
        /// </summary>
        public int NumberOfOutArguments
        {
            get { return _nOutArgs; }
        }

        /// <summary>
        /// Gets the attributes of the parameter.
        /// </summary>
        public ParameterAttributes Attributes
        {
            // Returns the constructor's value or, after SetParameterInfo, the attributes it
            // assigned.
            get { return _paramAttributes; }
        }

        #endregion Properties 

        #region Methods (7) 

        // Public Methods (7) 

        public override object Evaluate(IContext context, object input)
        {
            // A non-null input is the list created by the outer call, and each recursive call
            // appends to that same instance. Only the outermost call creates a new list.
            ArgumentList arguments = (input != null) ? input as ArgumentList : new ArgumentList();
            object arg = null;

            NonterminalToken nterm = (NonterminalToken)Token;
            switch (nterm.Rule.Id)
            {
                case 044:   // AssignmentExpression ::= ExtendedAssignmentExpression | AssignmentExpression 
                case 024:	// ArgumentExpression ::= ExtendedAssignmentExpression | AssignmentExpression
                {
                    // Evaluate  the individual expressions by obtaining a userobject and casting it to
                    // an element and evaluating that element. Return the resulting list.
                    Element e = nterm.Tokens[0].UserObject as Element;
                    // The argument element is evaluated with null input, so it does not see the
                    // argument list.
                    arg = e.Evaluate(context, null);
                    arguments.Add(arg, e);
                }
                    break;
                case 045:   // AssignmentExpression ::= ArgumentList ',' ExtendedAssignmentExpression | AssignmentExpression 
                {
                    // Evaluate the individual expressions in the list by obtaining a userobject, casting it to
                    // an element, evaluating the element and adding all to the list. Return the resulting list.
                    // Empty parenthesis of functions without arguments can also appear in this situation. i.e. functionName()
                    // In that case there are no expressions to evaluate.
                    Element argList = nterm.Tokens[0].UserObject as Element;
                    // The left part appends its values first, then this node's value is added. For
                    // "f(1, 2, 3)" this yields 1, 2, 3 in that order.
                    argList.Evaluate(context, arguments);
                    Element e = nterm.Tokens[2].UserObject as Element;
                    arg = e.Evaluate(context, null);
                    arguments.Add(arg, e);
                }
                    break;
                case 023:	// ArgumentExpression ::= ArgumentExpression ',' ExtendedAssignmentExpression | AssignmentExpression
                {
                    // Evaluate the individual expressions in the list by obtaining a userobject, casting it to
                    // an element, evaluating the element and adding all to the list. Return the resulting list.
                    // Empty parenthesis of functions without arguments can also appear in this situation. i.e. functionName()
                    // In that case there are no expressions to evaluate.
                    Element e = nterm.Tokens[0].UserObject as Element;
                    // The left part may be a plain expression rather than a list node, and then
                    // its single value is added directly.
                    if (e is ArgumentListElement)
                    {
                        // Delegate to ArgumentList to evaluate the items in the list and generate the list.
                        e.Evaluate(context, arguments);
                    }
                    else
                    {
                        arg = e.Evaluate(context, null);
                        arguments.Add(arg, e);
                    }
                    Element arg2 = nterm.Tokens[2].UserObject as Element;
                    arg = arg2.Evaluate(context, null);
                    arguments.Add(arg, arg2);
                }
                    break;
                case 239:	// ArgumentList ::= PrimaryExpression
                {
                    Element expr = nterm.Tokens[0].UserObject as Element;
                    // For PrimaryExpression rules, the expression's source text is added as the
                    // value rather than a result of evaluating it.
                    arg = expr.Expression;
                    arguments.Add(arg, expr);
                }
                break;

                case 241:	// ArgumentList ::= ArgumentExpression ',' PrimaryExpression
                {
                    Element e = nterm.Tokens[0].UserObject as Element;
                    // The left part fills the shared list before this node's text is appended.
                    e.Evaluate(context, arguments);
                    Element expr = nterm.Tokens[2].UserObject as Element;
                    arg = expr.Expression;
                    arguments.Add(arg, expr);
                }
                break;
                case 240: // ArgumentList ::= ('out' | 'ref') PrimaryExpression 
                {
                    Element outRef = nterm.Tokens[0].UserObject as Element;
                    string kind = outRef.Expression; // out | ref
                    Element pExp = nterm.Tokens[1].UserObject as Element;
                    arg = pExp.Expression;
                    // Whether "out" or "ref" was given, only the primary expression's text is
                    // added to the list.
                    arguments.Add(arg, pExp);
                }
                break;

                case 242:	// ArgumentList ::= ArgumentExpression ',' ('out' | 'ref') PrimaryExpression
                {
                    Element e = nterm.Tokens[0].UserObject as Element;
                    e.Evaluate(context, arguments);
                    Element outRef = nterm.Tokens[2].UserObject as Element;
                    string kind = outRef.Expression; // out | ref
                    Element pExp = nterm.Tokens[3].UserObject as Element;
                    arg = pExp.Expression;
                    arguments.Add(arg, pExp);
                }
                break;
                default:
                    // Rule ids not covered above throw NotImplementedException.
                    throw new NotImplementedException("Unknown parsing rule");
            }

            // The same list instance that was passed in is returned, now holding this node's
            // contribution.
            return arguments;
        }

        public override void BuildCode(IScope scope, IEmitter emitter, StringBuilder codeBuilder)
        {
            base.BuildCode(scope, emitter, codeBuilder);
        }

        internal Type TargetParamType
        {
            // A ParameterInfo's type wins over the bare type. Null means SetParameterInfo has not
            // run, and the compile methods then skip the conversion.
            get
            {
                if(_paramInfo != null)
                {
                    return _paramInfo.ParameterType;
                }
                else if(_argType != null)
                {
                    return _argType;
                }
                return null;
            }
        }
        public override Type ComputeType(IScope scope, Type inputType)
        {
            Type retType = null;
            // Because of how this is set up, the last computed type should be the one we are interested in.
            List<Type> typeList = new List<Type>();
            // GetTypeList appends the types of the left parts before this node's own type, so the
            // last entry is the type of this node's argument.
            GetTypeList(scope, null, typeList);
            if(typeList.Count > 0)
            {
                retType = typeList[typeList.Count - 1];
            }
            return retType;
        }

        public override void Compile(IScope scope, IEmitter emitter)
        {
            NonterminalToken nterm = (NonterminalToken)Token;
            // Read before ComputeType runs and before the non-out path below overwrites _argType,
            // so it still holds the target type from SetParameterInfo.
            Type targetParamType = TargetParamType;
            Type argType = this.ComputeType(scope, null);
            Element argumentElement = null;
            // Only rules 23, 24, 44 and 45 are compiled here. Every other rule goes to
            // base.Compile and returns before the out handling.
            switch (nterm.Rule.Id)
            {
                case 023:	// ArgumentExpression ::= ArgumentExpression ',' ExtendedAssignmentExpression | AssignmentExpression
                case 045:   // AssignmentExpression ::= ArgumentList ',' AssignmentExpression 
                    {
                        // Compile the argument expression to load a local onto the top of the stack if necessary.
                        Element argList = nterm.Tokens[0].UserObject as Element;
                        // Compiling the left part first leaves the earlier arguments on the
                        // evaluation stack beneath this one, in call order.
                        argList.Compile(scope, emitter);
                        // Now the node containing the value of the vlaue we are going to pass to the function being called.
                        argumentElement = nterm.Tokens[2].UserObject as Element;
                    } break;
                case 044:   // AssignmentExpression ::= ExtendedAssignmentExpression | AssignmentExpression 
                case 024:	// ArgumentExpression ::= ExtendedAssignmentExpression | AssignmentExpression
                    {
                        // The argumemnt that we came here for
                        argumentElement = nterm.Tokens[0].UserObject as Element;
                    } break;
                default:
                    base.Compile(scope, emitter);
                    return;
            }

            // An out argument passes the address of its storage rather than its value, and the
            // argument's expression text is used as the name to look up.
            if ((_paramInfo != null && _paramInfo.IsOut) || (( _paramAttributes &  ParameterAttributes.Out) != 0))
            {
                string argName = argumentElement.Expression;
                if (scope.HasParameter(argName))
                {
                    // In an instance method, IL argument 0 is "this", so scope parameter indexes
                    // shift up by one. For example, scope index 1 loads IL argument 2, or argument
                    // 1 in a static method.
                    int inc = 1;
                    if((emitter.MethodAttributes & MethodAttributes.Static) != 0)
                    {
                        inc = 0;
                    }
                    int i = scope.IndexOfParameter(argName);
                    // A parameter that is itself out already holds an address, so Ldarg passes it
                    // on. Other parameters need Ldarga to take the address of their slot.
                    if(scope.Parameters[i].ParamAttributes == ParameterAttributes.Out)
                    {
                        emitter.ILGenerator.Emit(OpCodes.Ldarg, (short)(i + inc));
                    }
                    else
                    {
                        emitter.ILGenerator.Emit(OpCodes.Ldarga, (short)(i + inc));
                    }
                    // Records the pushed address in the emitter's stack count.
                    emitter.Push();
                }
                else if (scope.HasField(argName))
                {
                    FieldInfo field = emitter.TypeBuilder.GetField(argName);
                    if (field != null)
                    {
                        // Ldarg_0 supplies the instance, and Ldflda replaces it with the address
                        // of the named field.
                        emitter.ILGenerator.Emit(OpCodes.Ldarg_0);
                        emitter.ILGenerator.Emit(OpCodes.Ldflda, field);
                        emitter.Push();
                    }
                    else
                    {
                        // The scope reports the field, but the type being built has no field by
                        // that name.
                        throw new ApplicationException("Missing field definition: " + argName);
                    }
                }
                else if (scope.HasVariable(argName))
                {
                    LocalBuilder field = scope.TypedVariableList.GetLocal(argName);
                    // Ldloca passes the local's address so the callee can write to it.
                    emitter.ILGenerator.Emit(OpCodes.Ldloca, field);
                    emitter.Push();
                }
                else
                {
                    // A name that is not a parameter, field or local falls back to the base
                    // compilation.
                    base.Compile(scope, emitter);
                }

                if (argType != null && argType != this._argType)
                {
                    _EmitImplicitConversion(argType, _argType, emitter);
                }
            }
            else if (argumentElement != null) 
            { 
                // Replaces the stored target type with the argument's own type, which the
                // conversion below uses as its source.
                _argType = argumentElement.ComputeType(scope, null);
                argumentElement.Compile(scope, emitter);
                // If necessary insert a cast to box the argument element.
                if (targetParamType != null)
                {
                    // A conversion is emitted only when a target type is known and differs from
                    // the argument's type. Otherwise the value stays as compiled.
                    if (targetParamType != _argType)
                    {
                        _EmitImplicitConversion(targetParamType, _argType, emitter);
                    }
                }
            }
        }

        /// <summary>
        /// Compiles only this node's own argument, without its left part. ArrayLiteral uses it to
        /// store each element separately. Rules other than 23, 24, 44 and 45 leave argumentElement
        /// null.
        /// </summary>
        public void CompileSingleArgument(IScope scope, IEmitter emitter)
        {
            NonterminalToken nterm = (NonterminalToken) Token;

            Type targetParamType = TargetParamType;

            Element argumentElement = null;
            switch (nterm.Rule.Id)
            {
                case 023:	// ArgumentExpression ::= ArgumentExpression ',' AssignmentExpression 
                case 045:   // AssignmentExpression ::= ArgumentList ',' AssignmentExpression 
                    // The argumemnt that we came here for
                    argumentElement = nterm.Tokens[2].UserObject as Element;
                    break;
                case 044:   // AssignmentExpression ::= ExtendedAssignmentExpression | AssignmentExpression 
                case 024:	// ArgumentExpression ::= AssignmentExpression
                    {
                        // In this case the argument object element is the node itself
                        argumentElement = nterm.Tokens[0].UserObject as Element;
                    }
                    break;
            }


            if ((_paramInfo != null && _paramInfo.IsOut) || ((_paramAttributes & ParameterAttributes.Out) != 0))
            {
                string argName = argumentElement.Expression;
                if (scope.HasParameter(argName))
                {
                    int inc = 1;
                    if ((emitter.MethodAttributes & MethodAttributes.Static) != 0)
                    {
                        inc = 0;
                    }
                    int i = scope.IndexOfParameter(argName);
                    if (scope.Parameters[i].ParamAttributes == ParameterAttributes.Out)
                    {
                        emitter.ILGenerator.Emit(OpCodes.Ldarg, (short)(i + inc));
                    }
                    else
                    {
                        emitter.ILGenerator.Emit(OpCodes.Ldarga, (short)(i + inc));
                    }
                    emitter.Push();
                }
                else if (scope.HasField(argName))
                {
                    FieldInfo field = emitter.TypeBuilder.GetField(argName);
                    if (field != null)
                    {
                        emitter.ILGenerator.Emit(OpCodes.Ldarg_0);
                        emitter.ILGenerator.Emit(OpCodes.Ldflda, field);
                        emitter.Push();
                    }
                    else
                    {
                        throw new ApplicationException("Missing field definition: " + argName);
                    }
                }
                else if (scope.HasVariable(argName))
                {
                    LocalBuilder field = scope.TypedVariableList.GetLocal(argName);
                    emitter.ILGenerator.Emit(OpCodes.Ldloca, field);
                    emitter.Push();
                }
                else
                {
                     base.Compile(scope, emitter);
                }
            }
            else if (argumentElement != null)
            {
                _argType = argumentElement.ComputeType(scope, null);
                argumentElement.Compile(scope, emitter);
            }

            // Unlike in Compile, this check runs after both the out path and the value path.
            if (targetParamType != null && !targetParamType.Equals(_argType))
            {
                _EmitImplicitConversion(targetParamType, _argType, emitter);
            }
        }

        /// <summary>
        /// Appends one type per argument in source order, recursing into the left part before
        /// handling this node. A type that cannot be resolved raises ScriptException with a
        /// TypeLoadException inside. The message gives the sub-expression's position, while the
        /// exception carries this node's position.
        /// </summary>
        public void GetTypeList(IScope scope, Type inputType, List<Type> typelist)
        {
            NonterminalToken nterm = (NonterminalToken) Token;
            switch (nterm.Rule.Id)
            {
                case 024:	// ArgumentExpression ::= ExtendedAssignmentExpression | AssignmentExpression
                case 044:   // AssignmentExpression ::= ExtendedAssignmentExpression | AssignmentExpression 
                {
                    Element element = nterm.Tokens[0].UserObject as Element;
                    Type type = element.ComputeType(scope, inputType);
                    if(type == null)
                    {
                        string msg = String.Format("Unable to compute the type of the expression {0} at line {1}, column {2}", element.Expression, element.LineNo, element.ColumnNo);
                        TypeLoadException e = new TypeLoadException(msg);
                        throw new ScriptException(msg, LineNo, ColumnNo, e);
                    }
                    typelist.Add(type);
                }
                break;
                case 045:   // AssignmentExpression ::= ArgumentList ',' AssignmentExpression 
                {
                    ArgumentListElement argList = nterm.Tokens[0].UserObject as ArgumentListElement;
                    argList.GetTypeList(scope, inputType, typelist);
                    // Just grab the last one.
                    Element arg = nterm.Tokens[2].UserObject as Element;
                    Type type = arg.ComputeType(scope, inputType);
                    if (type == null)
                    {
                        string msg = String.Format("Unable to compute the type of the expression {0} at line {1}, column {2}", arg.Expression, arg.LineNo, arg.ColumnNo);
                        TypeLoadException e = new TypeLoadException(msg);
                        throw new ScriptException(msg, LineNo, ColumnNo, e);
                    }
                    typelist.Add(type);
                }
                break;
                case 239:	// ArgumentList ::= PrimaryExpression
                {
                    Element expr = nterm.Tokens[0].UserObject as Element;
                    PrimaryExpression pe = expr as PrimaryExpression;
                    // For primary expressions, the type is bound from the expression's TypeName
                    // through Scope.TryBindType rather than computed from a value.
                    Type type = Scope.TryBindType(scope, pe.TypeName);
                    if (type == null)
                    {
                        string msg = String.Format("Unable to compute the type of the expression {0} at line {1}, column {2}", expr.Expression, expr.LineNo, expr.ColumnNo);
                        TypeLoadException e = new TypeLoadException(msg);
                        throw new ScriptException(msg, LineNo, ColumnNo, e);
                    }
                    typelist.Add(type);
                }
                    break;
                case 240: // ArgumentList ::= ('out' | 'ref') PrimaryExpression
                {
                    Element expr = nterm.Tokens[1].UserObject as Element;
                    PrimaryExpression pe = expr as PrimaryExpression;
                    Type type = Scope.TryBindType(scope, pe.TypeName);
                    if (type == null)
                    {
                        string msg = String.Format("Unable to compute the type of the expression {0} at line {1}, column {2}", expr.Expression, expr.LineNo, expr.ColumnNo);
                        TypeLoadException e = new TypeLoadException(msg);
                        throw new ScriptException(msg, LineNo, ColumnNo, e);
                    }

                    // An out argument contributes a by-ref type. For example, Int32 becomes
                    // Int32&, so a lookup by these types can match out parameters.
                    if ((_paramAttributes & ParameterAttributes.Out) == ParameterAttributes.Out)
                    {
                        Type byRef = type.MakeByRefType();
                        typelist.Add(byRef);
                    }
                    else
                    {
                        typelist.Add(type);
                    }
                }
                break;
                case 241:	// ArgumentList ::= ArgumentExpression ',' PrimaryExpression
                {
                    ArgumentListElement argList = nterm.Tokens[0].UserObject as ArgumentListElement;
                    argList.GetTypeList(scope, inputType, typelist);
                    // Just grab the last one.
                    Element expr = nterm.Tokens[2].UserObject as Element;
                    PrimaryExpression pe = expr as PrimaryExpression;
                    Type type = Scope.TryBindType(scope, pe.TypeName);
                    if (type == null)
                    {
                        string msg = String.Format("Unable to compute the type of the expression {0} at line {1}, column {2}", expr.Expression, expr.LineNo, expr.ColumnNo);
                        TypeLoadException e = new TypeLoadException(msg);
                        throw new ScriptException(msg, LineNo, ColumnNo, e);
                    }
                    typelist.Add(type);
                }
                    break;
                case 242:	// ArgumentList ::= ArgumentExpression ',' ('out' | 'ref') PrimaryExpression
                {
                    ArgumentListElement argList = nterm.Tokens[0].UserObject as ArgumentListElement;
                    argList.GetTypeList(scope, inputType, typelist);
                    // Just grab the last one.
                    Element expr = nterm.Tokens[3].UserObject as Element;
                    PrimaryExpression pe = expr as PrimaryExpression;
                    Type type = Scope.TryBindType(scope, pe.TypeName);
                    if (type == null)
                    {
                        string msg = String.Format("Unable to compute the type of the expression {0} at line {1}, column {2}", expr.Expression, expr.LineNo, expr.ColumnNo);
                        TypeLoadException e = new TypeLoadException(msg);
                        throw new ScriptException(msg, LineNo, ColumnNo, e);
                    }

                    if ((_paramAttributes & ParameterAttributes.Out) == ParameterAttributes.Out)
                    {
                        Type byRef = type.MakeByRefType();
                        typelist.Add(byRef);
                    }
                    else
                    {
                        typelist.Add(type);
                    }
                }
                    break;
                case 23:	// ArgumentExpression ::= ArgumentExpression ',' ExtendedAssignmentExpression | AssignmentExpression
                {
                    // Unlike rule 45, the left part here is taken through GetSubElement(0) and is
                    // given a null input type.
                    ArgumentListElement argList = GetSubElement(0) as ArgumentListElement;
                    argList.GetTypeList(scope, null, typelist);
                    // Just grab the last one.
                    Element arg = nterm.Tokens[2].UserObject as Element;
                    Type type = arg.ComputeType(scope, inputType);
                    if (type == null)
                    {
                        string msg = String.Format("Unable to compute the type of the expression {0} at line {1}, column {2}", arg.Expression, arg.LineNo, arg.ColumnNo);
                        TypeLoadException e = new TypeLoadException(msg);
                        throw new ScriptException(msg, LineNo, ColumnNo, e);
                    }
                    typelist.Add(type);
                }
                break;
                default:
                    // Any other rule id throws, naming this node's expression text.
                    throw new NotImplementedException(string.Format("ArgumentListElement.GetTypeList: Parsing token not recognized: {0}", Expression));
            }
        }

        /// <summary>
        /// currentIndex is this node's position in both arrays. Rules 23 and 45 then recurse into
        /// the left part with currentIndex - 1. For a three-argument list started at index 2 on the
        /// outer node, the left nodes get 1 and then 0.
        /// </summary>
        internal void SetParameterInfo(int currentIndex, ParameterAttributes[] list, Type[] argumentTypes)
        {
            NonterminalToken nterm = (NonterminalToken)Token;
            // Overwrites any Out flag the constructor set from the 'out' keyword.
            _paramAttributes = list[currentIndex];
            _argType = argumentTypes[currentIndex];

            switch (nterm.Rule.Id)
            {
                case 45:   // AssignmentExpression ::= ArgumentList ',' AssignmentExpression 
                case 23:   // ArgumentExpression ::= ArgumentExpression ',' AssignmentExpression
                {
                    // Pass the parameter information on to the rest of the list.
                    ArgumentListElement e  = nterm.Tokens[0].UserObject as ArgumentListElement;
                    // Only rules 23 and 45 pass the index on down. The other rules stop at this node.
                    e.SetParameterInfo(currentIndex - 1, list, argumentTypes);
                }
                break;
            }
        }

        /// <summary>
        /// Same walk as the attributes overload, but it also stores the ParameterInfo so that
        /// TargetParamType and the IsOut check in compilation come from it.
        /// </summary>
        internal void SetParameterInfo(int currentIndex, ParameterInfo[] list, Type[] argumentTypes)
        {
            NonterminalToken nterm = (NonterminalToken) Token;
            _paramInfo = list[currentIndex];
            // The attributes are taken from the ParameterInfo, replacing whatever the constructor
            // chose.
            _paramAttributes = _paramInfo.Attributes;
            _argType = argumentTypes[currentIndex];

            switch (nterm.Rule.Id)
            {        
                case 45:   // AssignmentExpression ::= ArgumentList ',' AssignmentExpression 
                case 23:   // ArgumentExpression ::= ArgumentExpression ',' AssignmentExpression
                    {
                        // Pass the parameter information on to the rest of the list.
                        ArgumentListElement e = nterm.Tokens[0].UserObject as ArgumentListElement;
                        e.SetParameterInfo(currentIndex - 1, list, argumentTypes);
                    }
                break;
            }
        }
        #endregion Methods 
       
    }
}
