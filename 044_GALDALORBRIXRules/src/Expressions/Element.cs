using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.BRIX.Rules.Expressions
{
	/// <summary>
	/// Summary description for Element.
	/// </summary>
	public class Element : IObjectEdit<Element>, IObjectInspect<Element>
	{
        private Token											_token;
        private bool											_isVariable;
        private bool											_literalCached;
        private string											_literal;
        private CodeGen.ExpressionType                          _syntax;
        private bool                                            _skipEvaluation;

		public Element ( Token token )
		{
			_token          = token;
			_isVariable     = false;
			_literalCached  = false;
            _syntax         = CodeGen.ExpressionType.RuleExpression;
		}
        public Element(Token token, CodeGen.ExpressionType syntax)
		{
			_token          = token;
			_isVariable     = false;
			_literalCached  = false;
            _syntax         = syntax;
		}

        /// <summary>
        /// Gets the sub element.
        /// </summary>
        /// <param name="elementNo">The element no.</param>
        /// <returns></returns>
        public Element GetSubElement(int elementNo)
        {
            // An out-of-range index, a terminal token, or a child that carries no Element all
            // yield null rather than throwing.
            NonterminalToken nonterminalToken = Token as NonterminalToken;
            if (nonterminalToken != null && (elementNo < nonterminalToken.Tokens.Length) && (elementNo >= 0))
            {
                return nonterminalToken.Tokens[elementNo].UserObject as Element;
            }
            return null;
        }
        /// <summary>
        /// Gets the sub element according to the specified type.
        /// </summary>
        /// <param name="elementNo">The element no.</param>
        /// <returns>The element according to the specified type or null
        /// if it does not match in the type hierarchy.</returns>
        public T GetSubElement<T>(int elementNo) where T : Element
        {
            return GetSubElement(elementNo) as T;
        }
        
        internal bool SkipEvaluation { get { return _skipEvaluation; } set { _skipEvaluation = value; } }
        public Token Token { get { return _token; } }
        public Location ElementLocation
        {
            get 
            {
                // The location is taken from the leftmost terminal, found by always descending
                // into the first child. This assumes every nonterminal along that path has at
                // least one token.
                Token tempToken = _token;
                // Find the terminal token.
                while (!(tempToken is TerminalToken))
                {
                    tempToken = ((NonterminalToken)tempToken).Tokens[0];
                }
                TerminalToken terminalToken = tempToken as TerminalToken;
                return terminalToken.Location;
            }
        }
        /// <summary>
        /// The parser's line and column numbers start at zero. They are shifted here to the
        /// one-based numbers used in error messages.
        /// </summary>
        public int LineNo { get { return ElementLocation.LineNr + 1; } }
        public int ColumnNo { get { return ElementLocation.ColumnNr + 1; } }
        /// <summary>
        /// Gets or sets the syntax.
        /// </summary>
        /// <value>The syntax.</value>
        public ExpressionType Syntax  { get { return _syntax; } set { _syntax = value; } }
        /// <summary>
        /// Finds the child elements.
        /// </summary>
        /// <param name="elementList">The element list.</param>
        /// <param name="predicate">The predicate.</param>
        /// <param name="exhaustiveSearch">if set to <c>true</c> [exhaustive search].</param>
        /// <returns></returns>
        public bool FindChildElements(List<Element> elementList, Predicate<Element> predicate, bool exhaustiveSearch)
        {
            NonterminalToken nonterminalToken = Token as NonterminalToken;
            if (nonterminalToken == null)
            {
                return false;
            }
            foreach (Token tok in nonterminalToken.Tokens)
            {
                Element element = tok.UserObject as Element;
                if (element != null)
                {
                    element.FindElements(elementList, predicate, exhaustiveSearch);
                }
            }
            // The result reports whether the list holds anything at all, including items it held
            // before this call, not only matches added by this search.
            return elementList.Count > 0;
        }
        /// <summary>
        /// Finds the child elements.
        /// </summary>
        /// <param name="elementList">The element list.</param>
        /// <param name="predicate">The predicate.</param>
        /// <param name="exhaustiveSearch">if set to <c>true</c> [exhaustive search].</param>
        /// <returns></returns>
        public bool FindChildElements(List<Element> elementList, Predicate<Element> predicate, Predicate<Element> exclude, bool exhaustiveSearch)
        {
            NonterminalToken nonterminalToken = Token as NonterminalToken;
            if (nonterminalToken == null)
            {
                return false;
            }
            // This level counter is shared across all siblings. Because each recursive call
            // restores it, it is back at zero before every child is searched.
            int level = 0;
            foreach (Token tok in nonterminalToken.Tokens)
            {
                Element element = tok.UserObject as Element;
                if (element!=null && !exclude(element))
                {
                    element.FindElements(elementList, predicate, exclude, exhaustiveSearch, ref level);
                }
            }
            return elementList.Count > 0;
        }


        /// <summary>
        /// Finds the elements.
        /// </summary>
        /// <param name="elementList">The element list.</param>
        /// <param name="predicate">The predicate.</param>
        /// <param name="exhaustiveSearch">if set to <c>true</c> [exhaustive search].</param>
        /// <returns></returns>
        public bool FindElements(List<Element> elementList, Predicate<Element> predicate, bool exhaustiveSearch)
        {
            int level = 0;
            return FindElements(elementList, predicate, null, exhaustiveSearch, ref level);
        }
        /// <summary>
        /// Finds the elements.
        /// </summary>
        /// <param name="elementList">The element list.</param>
        /// <param name="predicate">The predicate.</param>
        /// <param name="exhaustiveSearch">if set to <c>true</c> [exhaustive search].</param>
        /// <param name="reverseAggregation">if set to <c>true</c> [reverse aggregation].</param>
        /// <returns></returns>
        public bool FindElements(List<Element> elementList, Predicate<Element> predicate, bool exhaustiveSearch, bool reverseAggregation)
        {
            int level = 0;
            return FindElements(elementList, predicate, null, exhaustiveSearch, reverseAggregation, ref level);
        }
        public bool FindElements(List<Element> elementList, Predicate<Element> predicate, Predicate<Element> exclude, bool exhaustiveSearch, bool reverseAggregation, ref int level)
        {
            // Search and recursion contract: exclude prunes a whole subtree including this node,
            // and level is raised on entry and lowered on exit, so it comes back to the caller
            // unchanged. Without exhaustiveSearch the walk stops below the first node that
            // matches; with it, every match is collected.
            bool elementFound = false;
            
            if (exclude != null && exclude(this))
            {
                return false;
            }
            // Increase level by 1, indicating entry into child element.
            ++level;
            // Check the current top level element.
            if (!reverseAggregation && predicate(this))
            {
                elementList.Add(this);
                elementFound = true;
            }

            // Check the child elements recursively if it is a nonterminal element 
            // and if element not found in current level or exhasutive search
            // is required.
            if (Token is NonterminalToken)
            {
                // With exhaustiveSearch false, the sibling loop breaks at the first child subtree
                // that yields a match, so later siblings are left unsearched.
                if (!elementFound || exhaustiveSearch)
                {
                    NonterminalToken nonterminalToken = Token as NonterminalToken;
                    foreach (Token tok in nonterminalToken.Tokens)
                    {
                        Element element = tok.UserObject as Element;
                        if ( element != null )
                        {
                            if (element.FindElements(elementList, predicate, exclude, exhaustiveSearch, reverseAggregation, ref level))
                            {
                                elementFound = true;
                            }
                        }
                        
                        // Break from any further traversal if the element has been found
                        // and exhaustive search has not been requested.
                        if (elementFound && !exhaustiveSearch)
                        {
                            break;
                        }
                    }
                }
            }
            // Reverse aggregation adds the node after its children, which gives a post-order list
            // with the innermost matches first. In this mode the parent does not stop the descent
            // into its children.
            if (reverseAggregation && predicate(this))
            {
                elementList.Add(this);
                elementFound = true;
            }
            // Restore level by -1, indicating exit from child element.
            --level;
            return elementFound;
        }

        public bool FindElements(List<Element> elementList, Predicate<Element> predicate, Predicate<Element> exclude, bool exhaustiveSearch, ref int level)
        {
            return FindElements(elementList, predicate, exclude, exhaustiveSearch, false, ref level);
        }

        #region Overriden Functions
        /// <summary>
        /// Code building support. Accumulate codes generated by child elemements.
        /// </summary>
        /// <param name="scope">Stack of variables in scope.</param>
        /// <param name="emitter">Emitter instance reference: for simulation.</param>
        /// <param name="codeBuilder">String builder to accumulate text in.</param>
        public virtual void BuildCode(IScope scope, IEmitter emitter, StringBuilder codeBuilder)
        {
            if ( _token is TerminalToken )
            {
                TerminalToken terminalToken = _token as TerminalToken;
                // Each terminal is padded with spaces so that adjacent tokens never merge into
                // one. For example, the tokens a, +, b come out as " a  +  b ".
                codeBuilder.Append(" " + terminalToken.Text + " ");
            }
            else 
            {
                NonterminalToken nonterminalToken = _token as NonterminalToken;
                foreach ( Token tok in nonterminalToken.Tokens )
                {
                    Element element = tok.UserObject as Element;
                    if (element != null)
                    {
                        element.BuildCode(scope, emitter, codeBuilder);
                    }
                }
            }
        }
        /// <summary>
        /// Base class evaluation. Evaluate self as sum of all sub-element valuations
        /// propogating the most recet evaluation result to the element next in order.
        /// </summary>
        /// <param name="context">Context during evaluation, envrionment scope.</param>
        /// <param name="input">Value to be input from previous sibling element evaluation.</param>
        /// <returns>Last value in the sequence propogated from root element.</returns>
        public virtual object Evaluate(IContext context, object input)
        {
            object returnValue = input;
            NonterminalToken nonterminalToken = _token as NonterminalToken;
            if (nonterminalToken != null)
            {
                foreach (Token tok in nonterminalToken.Tokens)
                {
                    Element element = tok.UserObject as Element;
                    if (element != null)
                    {
                        if ( !element.SkipEvaluation )
                        {
                            // Children marked SkipEvaluation are left out and do not break the
                            // chain, so the next child still receives the last value that was
                            // produced.
                            returnValue = element.Evaluate(context, input);
                            input = returnValue;
                        }
                    }
                }
            }
            return returnValue;
        }
        /// <summary>
        /// Base class assignment. Assign element with value provided.
        /// </summary>
        /// <param name="context">Context during evaluation, environment scope.</param>
        /// <param name="input">Value to be assigned from previous sibling element evaluation.</param>
        public virtual void Assign(IContext context, object input)
        {
            NonterminalToken nonterminalToken = _token as NonterminalToken;
            if (nonterminalToken != null)
            {
                foreach (Token tok in nonterminalToken.Tokens)
                {
                    Element element = tok.UserObject as Element;
                    if (element != null)
                    {
                        if (!element.SkipEvaluation)
                        {
                            element.Assign(context, input);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Computes the literal value recursively.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public string ComputeLiteralValue(IContext context = null)
        {
            // The literal is built once and cached. Only EditObject clears the cache, so any other
            // change to the tree leaves Expression returning the old text. The context in use on
            // the first call decides the cached value.
            if ( !this._literalCached )
            {
                StringBuilder stringBuilder = new StringBuilder();
                EvaluateLiteral(context, ref stringBuilder);
                this._literal = stringBuilder.ToString();
                this._literalCached = true;
            }
            return this._literal;
        }
        /// <summary>
        /// Base class variable names collecting. Collect variable names from all sub-elements.
        /// </summary>
        /// <param name="variableList"></param>
        public virtual void CollectVariables(IList<string> variableList)
        {
            // CollectVariables ignores SkipEvaluation, so variables under skipped children are
            // still collected.
            NonterminalToken nonterminalToken = _token as NonterminalToken;
            if (nonterminalToken != null)
            {
                foreach (Token tok in nonterminalToken.Tokens)
                {
                    Element element = tok.UserObject as Element;
                    if (element != null)
                    {
                        element.CollectVariables(variableList);
                    }
                }
            }
        }

        /// <summary>
        /// Compilation support. Emit compiled codes by emitting IL generated by sub-elemements.
        /// </summary>
        /// <param name="scope">Scope containing variables and functions.</param>
        /// <param name="emitter">Emitter instance reference: for compilation, otherwise null.</param>
        public virtual void Compile(IScope scope, IEmitter emitter)
        {
            NonterminalToken nonterminalToken = _token as NonterminalToken;
            if (nonterminalToken != null)
            {
                foreach (Token tok in nonterminalToken.Tokens)
                {
                    Element element = tok.UserObject as Element;
                    if (element != null)
                    {
                        if (!element.SkipEvaluation)
                        {
                            element.Compile(scope, emitter);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Load a variable from scope and if not found, a constant defined by the value of the element.
        /// </summary>
        /// <param name="scope"></param>
        /// <param name="emitter"></param>
        public virtual void CompileLoadRef(IScope scope, IEmitter emitter)
        {
            NonterminalToken nonterminalToken = _token as NonterminalToken;
            if (nonterminalToken != null)
            {
                foreach (Token tok in nonterminalToken.Tokens)
                {
                    Element element = tok.UserObject as Element;
                    if (element != null)
                    {
                        if (!element.SkipEvaluation)
                        {
                            element.CompileLoadRef(scope, emitter);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Computes the type.
        /// </summary>
        /// <param name="scope">Scope containing variables in scope.</param>
        /// <param name="inputType">Type.</param>
        /// <returns></returns>
        public virtual Type ComputeType(IScope scope, Type inputType)
        {
            Type tempInputType = inputType;
            NonterminalToken nonterminalToken = _token as NonterminalToken;
            if (nonterminalToken != null)
            {
                foreach (Token tok in nonterminalToken.Tokens)
                {
                    Element element = tok.UserObject as Element;
                    if (element != null)
                    {
                        tempInputType = element.ComputeType(scope, tempInputType);
                    }
                }
            }
            return tempInputType;
        }
        /// <summary>
        /// Compiles the assign.
        /// </summary>
        /// <param name="scope"></param>
        /// <param name="emitter"></param>
        /// <param name="rhType"></param>
        public virtual void CompileAssign(IScope scope, IEmitter emitter, Type rhType)
        {
            NonterminalToken nonterminalToken = _token as NonterminalToken;
            if (nonterminalToken != null)
            {
                foreach (Token tok in nonterminalToken.Tokens)
                {
                    Element element = tok.UserObject as Element;
                    if (element != null)
                    {
                        if (!element.SkipEvaluation)
                        {
                            element.CompileAssign(scope, emitter, rhType);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gets the expression.
        /// </summary>
        public string Expression
        {
            get
            {
                return ComputeLiteralValue(null);
            }
        }
        /// <summary>
        /// Determines if the element is a simple variable or also known as a dereferencable expression.
        /// </summary>
        protected internal bool IsVariable
        {
            get 
            {
                bool result = false;
                NonterminalToken nonterminalToken = _token as NonterminalToken;
                // Check to see if we are considering a nonterminal with a single element.
                if (nonterminalToken != null && nonterminalToken.Tokens.GetLength(0) > 0)
                {
                    // Fetch the first element, when using the primary expression.
                    Token tok = nonterminalToken.Tokens[0];
                    Element element = tok.UserObject as Element;
                    // If the first element is a variable element then it is a variable.
                    if (element != null )
                    {
                        // The expression is considered to be a variable.
                        if (element is VarElement || element is PrimaryExpression)
                        {
                            result = true;
                        }

                        if (!result)
                        {
                            result = element.IsVariable;
                        }
                    }
                }
                return result;
            }
            set
            {
                this._isVariable = value;
            }
        }
        public virtual void ToScript(ScriptBuilder scriptBuilder)
        {
            // Append any terminal tokens to string builder.
            if (_token is TerminalToken)
            {
                TerminalToken terminalToken = _token as TerminalToken;
                scriptBuilder.Append(terminalToken.Text);
            }
            else
            {
                Element element = null;
                NonterminalToken nonterminalToken = _token as NonterminalToken;
                foreach (Token tok in nonterminalToken.Tokens)
                {
                    element = tok.UserObject as Element;
                    if (element != null)
                    {
                        if (!element.SkipEvaluation)
                        {
                            element.ToScript(scriptBuilder);
                        }
                    }
                }
            }
        }
        #endregion Overriden Functions

        #region Helpers
        internal virtual void EvaluateLiteral(IContext context, ref StringBuilder input)
        {
            // Append any terminal tokens to string builder.
            if (  _token is TerminalToken )
            {
                TerminalToken terminalToken = _token as TerminalToken;
                input.Append(terminalToken.Text);                
            }
            else 
            {
                Element element = null;
                NonterminalToken nonterminalToken = _token as NonterminalToken;
                foreach ( Token tok in nonterminalToken.Tokens )
                {
                    element = tok.UserObject as Element;
                    if (element != null)
                    {
                        if (!element.SkipEvaluation)
                        {
                            element.EvaluateLiteral(context, ref input);
                        }
                    }
                }
            }
        }

        // Utility functions.
        protected static object NegateNumericValue(object val)
        {
            // Only int, double, long, short and decimal are handled here. Negating int.MinValue in
            // the default unchecked context returns int.MinValue itself, and short is widened, so
            // negating a short returns a boxed int.
            if (val is int)
            {
                return -(((int)val));
            }
            if (val is double)
            {
                return -(((double)val));
            }
            if (val is long)
            {
                return -(((long)val));
            }
            if (val is short)
            {
                return -(((short)val));
            }
            if (val is decimal)
            {
                return -(((decimal)val));
            }

            // A null value throws a NullReferenceException here, before any message can be logged.
            string message = string.Format("Unable to negate non-numeric type {0}", val.GetType().Name);
            LogUtility.Error(message, null, LogEventTypes.OtherEvent);
            throw new InvalidOperationException(message);
        }
        /// <summary>
        /// Determines whether the specified value is numeric.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <returns>
        /// 	<c>true</c> if the specified value is numeric; otherwise, <c>false</c>.
        /// </returns>
        protected static bool _IsNumeric(Object val)
        {
            // Float counts as numeric in the type checks below but not in this value check, so a
            // boxed float is not treated as numeric by this method or by _IsNegative.
            return (val is int || val is double || val is long || val is short || val is decimal);
        }
        /// <summary>
        /// Determines whether the specified value is of integral type.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <returns>
        /// 	<c>true</c> if the specified value is of integral type; otherwise, <c>false</c>.
        /// </returns>
        protected static bool _IsIntegral(object val)
        {
            return (val is int || val is long || val is short);
        }
        /// <summary>
        /// Determines whether the specified value is negative.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <returns>
        /// 	<c>true</c> if the specified value is negative; otherwise, <c>false</c>.
        /// </returns>
        protected static bool _IsNegative(object val)
        {
            if (_IsNumeric(val))
            {
                if (val is int)
                {
                    return (int)val < 0;
                }
                if (val is double)
                {
                    return (double)val < 0;
                }
                if (val is long)
                {
                    return (long)val < 0;
                }
                if (val is short)
                {
                    return (short)val < 0;
                }
                if (val is decimal)
                {
                    return (decimal)val < 0;
                }
            }
            return false;
        }
        /// <summary>
        /// Determines whether the type is a numeric type.
        /// </summary>
        /// <param name="val">The Type.</param>
        /// <returns>
        /// 	<c>true</c> if the specified type is a numeric; otherwise, <c>false</c>.
        /// </returns>
        protected static bool _IsNumericType(Type val)
        {
            return _IsSimpleNumericType(val) || val.Equals(typeof(decimal));
        }
        /// <summary>
        /// Determines whether the type is a simple numeric type.
        /// </summary>
        /// <param name="val">The Type.</param>
        /// <returns>
        /// 	<c>true</c> if the specified type is a simple numeric; otherwise, <c>false</c>.
        /// </returns>
        protected static bool _IsSimpleNumericType(Type val)
        {
            // A by-ref type such as int& is reduced to int before the comparison, so by-ref
            // parameters of numeric types also count as numeric.
            if (val.IsByRef && val.HasElementType && !val.IsArray)
            {
                val = val.GetElementType();
            }
            return (val.Equals(typeof(int)) || val.Equals(typeof(double)) ||
            val.Equals(typeof(long)) || val.Equals(typeof(short)) || val.Equals(typeof(float)));
        }
        /// <summary>
        /// Determines whether the type is an integral type.
        /// </summary>
        /// <param name="val">The Type.</param>
        /// <returns>
        /// 	<c>true</c> if the specified type is of integral type; otherwise, <c>false</c>.
        /// </returns>
        protected static bool _IsIntegralType(Type val)
        {
            return (val.Equals(typeof(int)) ||
            val.Equals(typeof(long)) || val.Equals(typeof(short)));
        }
        /// <summary>
        /// Emits conversion code ensuring that the conversion is made to the
        /// required target type.
        /// </summary>
        /// <param name="type">Target type.</param>
        /// <param name="fromType">Element type reference.</param>
        /// <param name="emitter">Emitter instance reference.</param>
        protected void _EmitImplicitConversion(Type type, Type fromType, IEmitter emitter)
        {
            // The conversion falls through a fixed order of checks: direct assignability (boxing
            // only when a value type goes to a reference type), then by-ref element types are
            // unwrapped on both sides, then value-type targets get a conversion opcode or a
            // Convert.ChangeType call, and reference targets get Box or Castclass or an error. The
            // first check that matches returns, so reordering the branches changes which IL is
            // emitted.
            ILGenerator ilGen = emitter.ILGenerator;
            if (type.IsAssignableFrom(fromType))
            {
                // Do class to object boxing.
                if (fromType.IsValueType && !type.IsValueType)
                {
                    ilGen.Emit(OpCodes.Box, fromType);
                }
                return;
            }
            Type formalType;
            // By-ref and array targets are compared through their element type, so an int by-ref
            // parameter fed an int value needs no conversion and emits nothing.
            if (type.HasElementType)
            {
                formalType = type.GetElementType();
            }
            else
            {
                formalType = type;
            }

            if (formalType.Equals(fromType))
            {
                return;
            }
            Type localType;
            if (fromType.HasElementType)
            {
                localType = fromType.GetElementType();
            }
            else
            {
                localType = fromType;
            }
            if (formalType.Equals(localType))
            {
                return;
            }
            if (formalType.Equals(fromType))
            {
                return;
            }
            
            // A value-type target takes no error path here: any source type ends in a numeric
            // opcode or a runtime Convert.ChangeType call, so a bad value fails only when the
            // compiled code runs.
            if (formalType.IsValueType)
            {
                if (localType.IsValueType)
                {
                    if (formalType.IsAssignableFrom(localType))
                    {
                        return;
                    }
                    // These opcodes work on the raw stack value. Converting an int to double emits
                    // only Conv_R8, and a long of 5000000000 converted to int through Conv_I4
                    // keeps only its low 32 bits, with no overflow check.
                    if (formalType.Equals(typeof(double)))
                    {
                        ilGen.Emit(OpCodes.Conv_R8);
                        return;
                    }
                    // Bool shares the Conv_I4 path because the runtime stack holds bool as a
                    // 32-bit integer, so any nonzero integer becomes a true value.
                    if (formalType.Equals(typeof(int)) || formalType.Equals(typeof(bool)))
                    {
                        ilGen.Emit(OpCodes.Conv_I4);
                        return;
                    }
                    if (formalType.Equals(typeof(long)))
                    {
                        ilGen.Emit(OpCodes.Conv_I8);
                        return;
                    }
                    if (formalType.Equals(typeof(short)))
                    {
                        ilGen.Emit(OpCodes.Conv_I2);
                        return;
                    }
                    // For other types, fake conversion using Convert.ChangeType
                    Type convertType = Type.GetType("System.Convert", true);
                    MethodInfo methodFromHandle = typeof(Type).GetMethod(
                        "GetTypeFromHandle",
                        new Type[] { typeof(RuntimeTypeHandle) });
                    MethodInfo changeType = convertType.GetMethod("ChangeType",
                        new Type[] { typeof(Object), typeof(Type) });
                    if ( changeType == null )
                    {
                        throw new ApplicationException(string.Format("Unable to convert from type {0} to type {1}", fromType.Name, formalType.Name));
                    }
                    ilGen.Emit(OpCodes.Box, localType);
                    ilGen.Emit(OpCodes.Ldtoken, formalType);
                    ilGen.EmitCall(OpCodes.Call, methodFromHandle,null);
                    ilGen.EmitCall(OpCodes.Call, changeType, null);
                    // Unbox followed by Ldobj copies the boxed result out as a plain value, which
                    // is what a value-type target slot expects.
                    ilGen.Emit(OpCodes.Unbox, formalType);
                    ilGen.Emit (OpCodes.Ldobj, formalType);
                }
                else
                {
                    // For other types, fake conversion using Convert.ChangeType
                    Type convertType = Type.GetType("System.Convert", true);
                    MethodInfo methodFromHandle = typeof(Type).GetMethod(
                        "GetTypeFromHandle",
                        new Type[] { typeof(RuntimeTypeHandle) });
                    MethodInfo changeType = convertType.GetMethod("ChangeType",
                        new Type[] { typeof(Object), typeof(Type) });
                    if ( changeType == null )
                    {
                       throw new ApplicationException(string.Format("Unable to convert from type {0} to type {1}", fromType.Name, formalType.Name));
                    }
                    ilGen.Emit(OpCodes.Ldtoken, formalType);
                    ilGen.EmitCall(OpCodes.Call, methodFromHandle,null);
                    ilGen.EmitCall(OpCodes.Call, changeType, null);
                    ilGen.Emit(OpCodes.Unbox, formalType);
                    ilGen.Emit (OpCodes.Ldobj, formalType);
                }
            }
            else
            {
                // A value-type source can reach a reference-type target only by boxing, for
                // example an int going to object or to an interface it implements. Anything else
                // is reported with the element's one-based source position.
                if ( localType.IsValueType )
                {
                    if (formalType.IsAssignableFrom(localType))
                    {
                        ilGen.Emit(OpCodes.Box, localType);
                        return;
                    }

                    string message = string.Format("Unable to convert from type {0} to type {1}", localType.Name, formalType.Name);
                    LogUtility.Error(message, null, LogEventTypes.OtherEvent);
                    throw new ScriptException(message, LineNo, ColumnNo);
                }
                else
                {
                    // Castclass succeeds at compile time only when the target is a base class or
                    // interface of the source. It still checks the actual object when the code
                    // runs.
                    if (formalType.IsAssignableFrom(localType))
                    {
                        ilGen.Emit(OpCodes.Castclass, formalType);
                        return;
                    }
                    string message = string.Format("Unable to convert from type {0} to type {1}", localType.Name, formalType.Name);
                    LogUtility.Error(message, null, LogEventTypes.OtherEvent);
                    throw new ScriptException(message, LineNo, ColumnNo);
                }
            }
        }
        #endregion Helpers

        #region IObjectEdit<TObj> Members
        /// <summary>
        /// Edits the object in context.
        /// </summary>
        /// <param name="editAction">The edit action.</param>
        /// <param name="value">The value.</param>
        public void EditObject(Edit<Element> editAction, object value)
        {
            // The action is applied to the parent before its children, in pre-order, and every
            // node in the tree is visited.
            editAction(this, value);
            NonterminalToken nonterminalToken = _token as NonterminalToken;
            if (nonterminalToken != null)
            {
                IObjectEdit<Element> objectEdit;
                foreach (Token tok in nonterminalToken.Tokens)
                {
                    if (tok.UserObject is IObjectEdit<Element>)
                    {
                        objectEdit = tok.UserObject as IObjectEdit<Element>;
                        // Invoke call recursively.
                        objectEdit.EditObject(editAction, value);
                    }
                }
            }

            //This flag is invalidated only due to possibility of major change in edit object
            // so to enforce re-evaluation of literal.
            _literalCached = false;
        } 
        /// <summary>
        /// Inspects the object in context.
        /// </summary>
        /// <param name="inspectionAction">The inspection action.</param>
        /// <returns>Outcome of the inspect</returns>
        public bool InspectObject(Inspect<Element> inspectionAction)
        {
            bool outcome = true;
            // Inspection runs the action on this node first. A false result from this node or from
            // any descendant stops the rest of the walk and is passed up unchanged.
            outcome = inspectionAction(this);
            if (!outcome)
            {
                return false;
            }
            NonterminalToken nonterminalToken = _token as NonterminalToken;
            if (nonterminalToken != null)
            {
                IObjectInspect<Element> objectInspect;
                foreach (Token tok in nonterminalToken.Tokens)
                {
                    if (tok.UserObject is IObjectInspect<Element>)
                    {
                        objectInspect = tok.UserObject as IObjectInspect<Element>;
                        // Invoke call recursively in suffix order traversal.
                        outcome = objectInspect.InspectObject(inspectionAction);
                        // If the action failed, stop indicating transaction failure.
                        if (!outcome)
                        {
                            break;
                        }
                    }
                }
            }
            return outcome;
        }
        #endregion IObjectEdit<TObj> Members
	}
}
