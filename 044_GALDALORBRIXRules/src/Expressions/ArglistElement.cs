/*
 * Represents one node of a left-nested function-call argument list in the rule language's parse
 * tree, and chooses its behaviour from the parse rule id of its token. Four paths use it: source
 * text generation (BuildCode), IL emission (Compile), direct interpretation (Evaluate), and
 * signature lookup (GetTypeList, Arguments and the in/out counts). Where this node's own code
 * handles a nested list at child 0, it processes that child before its own item, so arguments come
 * out left to right. Callers hand type information down the chain with SetParameterInfo before
 * Compile, which reads it to decide on implicit conversions. Counts and the Argument list are
 * computed once on demand and cached per node.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Reflection.Emit;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.Expressions
{
    // Here are the valid rule parses from the grammar, to wit:
    //
    // <arglist> ::= <arg> //123
    //        | '(' <expr> ')' //124
    //        | '(' <varident> ')' //125
    //        | '(' <expr> ', ' <varident> ')' //126
    //        | <identifier> // 128
    //        | '(' <expr> ', ' <identifier> ')' //129
    public class ArglistElement : Element
    {
        /// <summary>
        /// Cached count of by-value arguments in this node plus every nested list below it;
        /// meaningful only after _bHasComputedNumberOfElements is set.
        /// </summary>
        int _nInArgs;
        /// <summary>
        /// Cached count of out (by-reference) arguments for this node and its nested lists, filled
        /// together with _nInArgs.
        /// </summary>
        int _nOutArgs;
        bool _bHasComputedNumberOfElements;
        bool _bHasComputedArguments;
        ParameterInfo _paramInfo;    // Optional extra type information about the parameter
        Type _argType;   // Optional extra type information about the argument type
        /// <summary>
        /// Stays null until the Arguments property first runs _ComputeArguments.
        /// </summary>
        List<Argument> _arguments;

        public ArglistElement(Token token)
            : base(token)
        {
            _bHasComputedNumberOfElements = false;
            _bHasComputedArguments = false;
        }

        /// <summary>
        /// Appends source text for this argument list. Rules 125, 126 and 129 are written here, and
        /// the rest are left to the base element.
        /// </summary>
        public override void BuildCode(IScope scope, IEmitter emitter, StringBuilder codeBuilder)
        {
            ICodeGenerator codeGen = emitter.CodeGenerator;
            NonterminalToken nonterminalToken = Token as NonterminalToken;
            int nParsingRule = nonterminalToken.Rule.Id;
            // Rule 129 writes the nested part at child 0, then a delimiter, then the item at child
            // 2.
            if (nParsingRule == 129)
            {   // '(' <expr> ', ' <identifier> ')'
                Element expr = nonterminalToken.Tokens[0].UserObject as Element;
                expr.BuildCode(scope, emitter, codeBuilder);

                // The separator comes from the code generator, whereas rule 126 appends a literal
                // ", ".
                emitter.CodeGenerator.EmitArrayDimensionDelimiter(codeBuilder);

                Element identifier = nonterminalToken.Tokens[2].UserObject as Element;
                identifier.BuildCode(scope, emitter, codeBuilder);
            }
            else if (nParsingRule == 125)
            {   // "(" <identifier> ")
                VarElement varident = nonterminalToken.Tokens[1].UserObject as VarElement;
                string sId = varident.VarName;
                // An out variable is rendered only from its name through the code generator's
                // out-argument declaration, not by building the variable element itself.
                codeBuilder.Append(codeGen.GetOutArgumentDeclaration(sId));
            }
            else if (nParsingRule == 126)
            {   // "(" <expr> ', ' <identifier> ")"
                Element expr = nonterminalToken.Tokens[0].UserObject as Element;
                expr.BuildCode(scope, emitter, codeBuilder);
                codeBuilder.Append(", ");
                VarElement varident = nonterminalToken.Tokens[3].UserObject as VarElement;
                string sId = varident.VarName;
                codeBuilder.Append(codeGen.GetOutArgumentDeclaration(sId));
            }
            else  // All other rule ids behave the same
            {
                // Rules 123, 124 and 128 reach this branch.
                base.BuildCode(scope, emitter, codeBuilder);
            }
        }

        /// <summary>
        /// Pushes this node's argument values onto the IL evaluation stack. Out arguments (rules
        /// 125, 126) push an address; the other rules use the base compile. A conversion to the
        /// target type may follow.
        /// </summary>
        public override void Compile(IScope scope, IEmitter emitter)
        {
            NonterminalToken nonterminalToken = Token as NonterminalToken;
            // Read before any IL is emitted. The value depends on SetParameterInfo having run on
            // this node, and is null when neither overload has.
            var targetParamType = TargetParamType;
            if (nonterminalToken.Rule.Id == 125 || nonterminalToken.Rule.Id == 126)
            {
                VarElement varIdent = null;
                NonterminalToken varToken = null;
                switch (nonterminalToken.Rule.Id)
                {
                    case 125:
                        // "(" <identifier> ")"
                        varToken = nonterminalToken.Tokens[1] as NonterminalToken;
                        break;
                    case 126:
                        // "(" <expr> ', ' <identifier> ")"
                        varToken = nonterminalToken.Tokens[3] as NonterminalToken;
                        Element expr = nonterminalToken.Tokens[0].UserObject as Element;
                        // The nested arguments are compiled first, so their values sit beneath
                        // this address on the stack, matching left-to-right call order.
                        expr.Compile(scope, emitter);
                        break;
                }
                varIdent = varToken.UserObject as VarElement;
                string sVariable = varIdent.VarName;
                // The name is resolved in this order: method parameter, then field, then local
                // variable. A name known as both a parameter and a field is treated as the
                // parameter.
                if (scope.HasParameter(sVariable))
                {
                    int nIndex = scope.IndexOfParameter(sVariable);
                    // Instance methods reserve argument slot 0 for the this pointer. Example: in
                    // an instance method, scope parameter index 2 is loaded from IL argument 3; in
                    // a static method, from argument 2.
                    int argOffset = ((emitter.MethodAttributes & MethodAttributes.Static) != 0) ? 0 : 1;
                    // An out parameter already holds an address, so passing it on loads the
                    // argument itself. Any other parameter needs its address taken with Ldarga.
                    if (scope.Parameters[nIndex].ParamAttributes == ParameterAttributes.Out)
                    {
                        emitter.ILGenerator.Emit(OpCodes.Ldarg, (short)(nIndex + argOffset));
                    }
                    else
                    {
                        emitter.ILGenerator.Emit(OpCodes.Ldarga, (short)(nIndex + argOffset));
                    }
                    // Records one more value on the emitter's stack tracking, one entry for the
                    // single address pushed on every resolved branch.
                    emitter.Push(1);
                }
                else if (scope.HasField(sVariable))
                {
                    // The field is looked up on the type being built. If the scope claims the
                    // field but the TypeBuilder has none by that name, compilation stops with an
                    // exception.
                    FieldInfo fld = emitter.TypeBuilder.GetField(sVariable);
                    if (fld != null)
                    {
                        // Ldflda consumes the object reference loaded here and leaves the field's
                        // address, so the net stack growth is one value.
                        emitter.ILGenerator.Emit(OpCodes.Ldarg_0);  // the this pointer
                        emitter.ILGenerator.Emit(OpCodes.Ldflda, fld);
                        emitter.Push(1);
                    }
                    else
                    {
                        throw new ApplicationException("Missing field definition: " + sVariable);
                    }
                }
                else if (scope.HasVariable(sVariable))
                {
                    VarTable vars = scope.TypedVariableList;
                    LocalBuilder local = scope.TypedVariableList.GetLocal(sVariable);
                    // Locals come from the scope's typed variable table, and Ldloca pushes the
                    // local's address.
                    emitter.ILGenerator.Emit(OpCodes.Ldloca, local);
                    emitter.Push(1);
                }
                else
                {
                    throw new ApplicationException(string.Format("Undeclared variable {0} found", sVariable));
                }
            }
            else
            {
                // The arglist is an expression, execute the code and leave the result on the evaluation
                // stack, which should be getting consumed by the rule that wants a function call arg
                base.Compile(scope, emitter);
            }
            // Emit code to do any type conversions from the current type in EvalStack to what we think
            // the function call should be receiving for this argument (but don't emit any if types already match).
            if (!targetParamType.IsAssignableFrom(_argType))
            {
                // Runs after both branches. Example: after the ParameterInfo overload with a
                // double parameter and an int argument type, double is not assignable from int, so
                // a conversion is emitted. After the argument-types overload alone, the target
                // equals _argType and nothing is emitted.
                _EmitImplicitConversion(targetParamType, _argType, emitter);
            }
        }

        /// <summary>
        /// Interprets the arguments into a flat list of values. Nested lists receive the same list
        /// through input, so one list collects the whole call.
        /// </summary>
        public override object Evaluate(IContext context, object input)
        {
            List<Object> args = input as List<Object>;
            // A top-level call with no list as input starts a fresh one.
            if (args == null)
            {
                args = new List<Object>();
            }
            Token token = null;
            Element element = null;

            NonterminalToken nonterminalToken = Token as NonterminalToken;
            switch (nonterminalToken.Rule.Id)
            {
                case 123:				// <arglist> ::= <arg>
                    token = nonterminalToken.Tokens[0];
                    element = token.UserObject as Element;
                    args.Add(element.Evaluate(context, null));
                    break;
                case 124:				// | '(' <expr> ')'      ...enables expr to give list of args to evalfn
                    Element arg_list = nonterminalToken.Tokens[0].UserObject as Element;
                    // The nested list adds its values to the same list first, so this node's value
                    // lands after them.
                    arg_list.Evaluate(context, args);
                    token = nonterminalToken.Tokens[2];
                    element = token.UserObject as Element;
                    args.Add(element.Evaluate(context, null));
                    break;
                case 125:			    // | '(' <identifier> ')'
                    // Out arguments get a null placeholder, keeping one slot per argument so
                    // positions line up with parameters.
                    args.Add(null);
                    break;
                case 126:			    // | '(' <expr> ', ' <identifier> ')'
                    Element arglist = nonterminalToken.Tokens[0].UserObject as Element;
                    arglist.Evaluate(context, args);
                    args.Add(null);
                    break;
                case 128:  // <arglist> ::= <identifier>
                    token = nonterminalToken.Tokens[0];					
                    element = token.UserObject as Element;			
                    args.Add(element.Evaluate(context, null));
                    break;
                // | '(' <expr> ', ' <identifier> ')'  
                case 129:
                    Element arglist3 = nonterminalToken.Tokens[0].UserObject as Element;
                    arglist3.Evaluate(context, args);
                    token = nonterminalToken.Tokens[2];
                    element = token.UserObject as Element;
                    args.Add(element.Evaluate(context, null));
                    break;
            }
            // Returns the shared list, whether it was passed in or created here.
            return args;
        }

        /// <summary>
        /// Total of in and out arguments, computed once and then served from the cache. Example: a
        /// rule 126 node over a rule 123 node has 1 in plus 1 out, giving 2.
        /// </summary>
        public int NumberOfElements
        {
            get
            {
                if (!_bHasComputedNumberOfElements)
                {
                    _ComputeNumberOfElements(out _nInArgs, out _nOutArgs);
                    _bHasComputedNumberOfElements = true;
                }
                return _nInArgs + _nOutArgs;
            }
        }

        /// <summary>
        /// Lazily computed count of by-value arguments. It shares the cache and flag with the other
        /// two count properties.
        /// </summary>
        public int NumberOfInArgs
        {
            get
            {
                if (!_bHasComputedNumberOfElements)
                {
                    _ComputeNumberOfElements(out _nInArgs, out _nOutArgs);
                    _bHasComputedNumberOfElements = true;
                }
                return _nInArgs;
            }
        }

        /// <summary>
        /// Lazily computed count of out arguments. A nested list's count comes from this property
        /// during its parent's computation.
        /// </summary>
        public int NumberOfOutArgs
        {
            get
            {
                if (!_bHasComputedNumberOfElements)
                {
                    _ComputeNumberOfElements(out _nInArgs, out _nOutArgs);
                    _bHasComputedNumberOfElements = true;
                }
                return _nOutArgs;
            }
        }

        /// <summary>
        /// Describes each argument, in left-to-right order, as an Argument carrying its expression
        /// text and In or Out direction.
        /// </summary>
        public List<Argument> Arguments
        {
            get
            {
                if (!_bHasComputedArguments)
                {
                    // _ComputeArguments sets _bHasComputedArguments itself, so the list is built
                    // only once per node.
                    _ComputeArguments();
                }
                return _arguments;
            }
        }

        /// <summary>
        /// Appends one Type per argument to typelist, in left-to-right order. Out arguments are
        /// added as by-reference types, so the list can match a method signature with out
        /// parameters.
        /// </summary>
        public void GetTypeList(IScope scope, Type inputType, List<Type> typelist)
        {
            NonterminalToken nonterminalToken = Token as NonterminalToken;
            int nParsingRule = nonterminalToken.Tokens.GetLength(0);
            switch (nonterminalToken.Rule.Id)
            {
                case 124: // | '(' <expr> ')'
                case 129: // | '(' <expr> ', ' <identifier> ')' 
                    ArglistElement arglist = nonterminalToken.Tokens[0].UserObject as ArglistElement;
                    // The nested list fills typelist first, keeping this node's type last.
                    arglist.GetTypeList(scope, inputType, typelist);
                    Element expr = nonterminalToken.Tokens[2].UserObject as Element;
                    Type exprType = expr.ComputeType(scope, inputType);
                    if (exprType == null)
                    {
                        // An expression whose type cannot be determined stops the lookup with
                        // TypeLoadException rather than adding a null entry.
                        throw new TypeLoadException(string.Format("Unable to compute the type of the expression {0}", expr.Expression));
                    }
                    typelist.Add(exprType);
                    break;
                case 126: // | '(' <expr> ', ' <identifier> ')'
                    ArglistElement arglist2 = nonterminalToken.Tokens[0].UserObject as ArglistElement;
                    arglist2.GetTypeList(scope, inputType, typelist);
                    Element expr2 = nonterminalToken.Tokens[3].UserObject as Element;
                    Type exprType2 = expr2.ComputeType(scope, inputType);
                    if (exprType2 == null)
                    {
                        throw new TypeLoadException(string.Format("Unable to compute the type of the expression {0}", expr2.Expression));
                    }
                    // MakeByRefType turns, for example, int into int&, which is how out parameters
                    // appear in reflection signatures.
                    Type exprByRef2 = exprType2.MakeByRefType();
                    typelist.Add(exprByRef2);
                    break;
                case 125: // | '(' <identifier> ')'
                    Element exprIdentifier = nonterminalToken.Tokens[1].UserObject as Element;
                    Type exprIdentifierType = exprIdentifier.ComputeType(scope, inputType);
                    if (exprIdentifierType == null)
                    {
                        throw new TypeLoadException(string.Format("Unable to compute the type of the expression {0}", exprIdentifier.Expression));
                    }
                    Type exprIdentifierByRef = exprIdentifierType.MakeByRefType();
                    typelist.Add(exprIdentifierByRef);
                    break;
                case 123: // <arglist> ::= <arg>
                case 128: // <arglist> ::= <identifier>
                    Element expr3 = nonterminalToken.Tokens[0].UserObject as Element;
                    Type exprType3 = expr3.ComputeType(scope, inputType);
                    if (exprType3 == null)
                    {
                        throw new TypeLoadException(string.Format("Unable to compute the type of the expression {0}", expr3.Expression));
                    }
                    typelist.Add(exprType3);
                    break;
                default:
                    // Any rule id outside the six handled here is rejected.
                    throw new ApplicationException(string.Format("ArglistElement error: unrecognized parsing rule id {0}", nonterminalToken.Rule.Id));
            }
        }


        // used for passing parameters around
        internal void SetParameterInfo(int currentIndex, ParameterInfo[] list, Type[] argumentTypes)
        {
            NonterminalToken nonterminalToken = Token as NonterminalToken;
            // currentIndex is the index of the last argument. This node takes that entry from both
            // arrays, and each nested level takes the previous one.
            _paramInfo = list[currentIndex];
            _argType = argumentTypes[currentIndex];
            switch (nonterminalToken.Rule.Id)
            {
                case 124: // | '(' <expr> ')'
                case 129: // | '(' <expr> ', ' <identifier> ')'
                    ArglistElement arglist = nonterminalToken.Tokens[0].UserObject as ArglistElement;
                    // Example: for three arguments the caller passes 2; this node takes entry 2,
                    // its nested list entry 1, and the innermost node entry 0.
                    arglist.SetParameterInfo(currentIndex - 1, list, argumentTypes);
                    break;
                case 126: // | '(' <expr> ', ' <identifier> ')'
                    ArglistElement arglist2 = nonterminalToken.Tokens[0].UserObject as ArglistElement;
                    arglist2.SetParameterInfo(currentIndex - 1, list, argumentTypes);
                    break;
                case 125: // | '(' <identifier> ')'
                    // Leaf rules have no nested list, so the recursion ends here.
                    break;
                case 123: // <arglist> ::= <arg>
                case 128: // <arglist> ::= <identifier>
                    break;
            }
        }


        // used by binop method call
        internal void SetParameterInfo(int currentIndex, Type[] argumentTypes)
        {
            NonterminalToken nonterminalToken = Token as NonterminalToken;
            // Only the argument type is stored. An existing _paramInfo is left untouched, so one
            // set earlier by the other overload still takes precedence in TargetParamType.
            _argType = argumentTypes[currentIndex];
            switch (nonterminalToken.Rule.Id)
            {
                case 124: // | '(' <expr> ')'
                case 129: // | '(' <expr> ', ' <identifier> ')' 
                    ArglistElement arglist = nonterminalToken.Tokens[0].UserObject as ArglistElement;
                    arglist.SetParameterInfo(currentIndex - 1, argumentTypes);
                    break;
                case 126: // | '(' <expr> ', ' <identifier> ')'
                    ArglistElement arglist2 = nonterminalToken.Tokens[0].UserObject as ArglistElement;
                    arglist2.SetParameterInfo(currentIndex - 1, argumentTypes);
                    break;
                case 125: // | '(' <identifier> ')'
                    break;
                case 123: // <arglist> ::= <arg>
                    break;
                case 128: // | <identifier>
                    break;
            }
        }

        /// <summary>
        /// The type Compile converts toward. A declared parameter type wins over the recorded
        /// argument type, and the value is null when neither has been set.
        /// </summary>
        internal Type TargetParamType
        {
            get
            {
                if (_paramInfo != null)
                {
                    return _paramInfo.ParameterType;
                }
                else if (_argType != null)
                {
                    return _argType;
                }
                return null;
            }
        }

        /// <summary>
        /// Builds _arguments by copying the nested list's Arguments first and then appending this
        /// node's own entry. Out direction is used only for rules 125 and 126.
        /// </summary>
        private void _ComputeArguments()
        {
            if (!_bHasComputedArguments)
            {
                _arguments = new List<Argument>();
                NonterminalToken nonterminalToken = Token as NonterminalToken;
                switch (nonterminalToken.Rule.Id)
                {
                    case 124:
                        // | '(' <expr> ')'
                        ArglistElement arglist = nonterminalToken.Tokens[0].UserObject as ArglistElement;
                        // Reading the nested Arguments property triggers that node's own lazy
                        // computation, so the whole chain is built recursively on first use.
                        _arguments.AddRange(arglist.Arguments);
                        Element expr = nonterminalToken.Tokens[2].UserObject as Element;
                        _arguments.Add(new Argument(expr.Expression, ParameterAttributes.In, ExpressionType.RuleExpression));
                        break;
                    case 126: // | '(' <expr> ', ' <identifier> ')'
                        ArglistElement arglist2 = nonterminalToken.Tokens[0].UserObject as ArglistElement;
                        _arguments.AddRange(arglist2.Arguments);
                        Element expr2 = nonterminalToken.Tokens[3].UserObject as Element;
                        // The identifier at child 3 is recorded as an Out argument, matching the
                        // by-reference type GetTypeList adds for this rule.
                        _arguments.Add(new Argument(expr2.Expression, ParameterAttributes.Out, ExpressionType.RuleExpression));
                        break;
                    case 125: // | '(' <identifier> ')'
                        Element expr3 = nonterminalToken.Tokens[1].UserObject as Element;
                        _arguments.Add(new Argument(expr3.Expression, ParameterAttributes.Out, ExpressionType.RuleExpression));
                        break;
                    case 123: // <arglist> ::= <arg>
                        Element expr4 = nonterminalToken.Tokens[0].UserObject as Element;
                        _arguments.Add(new Argument(expr4.Expression, ParameterAttributes.In, ExpressionType.RuleExpression));
                        break;
                    case 128: // <arglist> ::= <identifier>
                        Element expr5 = nonterminalToken.Tokens[0].UserObject as Element;
                        _arguments.Add(new Argument(expr5.Expression, ParameterAttributes.In, ExpressionType.RuleExpression));
                        break;
                    case 129: // '(' <expr> ', ' <identifier> ')'
                        ArglistElement arglist3 = nonterminalToken.Tokens[0].UserObject as ArglistElement;
                        _arguments.AddRange(arglist3.Arguments);
                        Element expr6 = nonterminalToken.Tokens[2].UserObject as Element;
                        _arguments.Add(new Argument(expr6.Expression, ParameterAttributes.In, ExpressionType.RuleExpression));
                        break;

                    default:
                        throw new ApplicationException(string.Format("ArglistElement error: unrecognized parsing rule id {0}", nonterminalToken.Rule.Id));
                }
                // Set only after the switch succeeds; an unrecognized rule throws first and leaves
                // the flag false.
                _bHasComputedArguments = true;
            }
        }

        /// <summary>
        /// The callers pass the _nInArgs and _nOutArgs fields themselves as the out parameters, so
        /// the parameters and fields are the same storage. The writes to the fields below are what
        /// the callers see.
        /// </summary>
        private void _ComputeNumberOfElements(out int nInArgs, out int nOutArgs)
        {
            // Because of that aliasing, these resets also zero the cached fields before the switch
            // assigns their real values.
            nInArgs = 0;
            nOutArgs = 0;
            if (!_bHasComputedNumberOfElements)
            {
                NonterminalToken nonterminalToken = Token as NonterminalToken;
                switch (nonterminalToken.Rule.Id)
                {
                    case 124:
                        // | '(' <expr> ')'
                        ArglistElement arglist = nonterminalToken.Tokens[0].UserObject as ArglistElement;
                        _nOutArgs = arglist.NumberOfOutArgs; 
                        _nInArgs = 1 + arglist.NumberOfInArgs;
                        break;
                    // Example: nested counts of in 2 and out 0 give this node in 2 and out 1.
                    case 126: // | '(' <expr> ', ' <identifier> ')'
                        ArglistElement arglist2 = nonterminalToken.Tokens[0].UserObject as ArglistElement;
                        _nOutArgs = 1 + arglist2.NumberOfOutArgs;
                        _nInArgs = arglist2.NumberOfInArgs;
                        break;
                    case 125: // | '(' <identifier> ')'
                        _nOutArgs = 1;
                        _nInArgs = 0;
                        break;
                    case 123: // <arglist> ::= <arg>   
                        _nInArgs = 1;
                        _nOutArgs = 0;
                        break;
                    case 128:  // <arglist> ::= <identifier>
                        _nInArgs = 1;
                        _nOutArgs = 0;
                        break;
                    case 129: // '(' <expr> ', ' <identifier> ')'
                        ArglistElement arglist3 = nonterminalToken.Tokens[0].UserObject as ArglistElement;
                        // Rule 129 carries over the nested list's out count.
                        _nOutArgs = arglist3.NumberOfOutArgs;
                        // Example: a nested rule 125 node (in 0, out 1) gives this node in 1 and
                        // out 1.
                        _nInArgs = 1 + arglist3.NumberOfInArgs;
                        break;
                    default:
                        throw new ApplicationException(string.Format("ArglistElement error: unrecognized parsing rule id {0}", nonterminalToken.Rule.Id));
                }
                // Set here and again by the calling property, so either path marks the cache as
                // filled.
                _bHasComputedNumberOfElements = true;
            }
        }

    }
}
