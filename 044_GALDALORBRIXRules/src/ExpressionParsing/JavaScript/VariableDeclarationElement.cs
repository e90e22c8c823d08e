/*
 * A single variable declaration inside a script statement, with or without an initial value. The
 * constructor takes the name from the first child, finds the PrimaryExpression naming the variable
 * and records its declared type, or "object" when untyped. Evaluate assigns the initial value in
 * the run-time context. Compile declares a typed local through the CLR scope, then emits the
 * initializer and the store. Rule 159 assigns null, and rule 160 reads an initializer from the
 * second child. Any other rule id throws NotImplementedException in the constructor, in Evaluate
 * and in Compile.
 */
using System;
using GALDALOR.BRIX.Scripting;
using System.Collections.Generic;

using System.Reflection.Emit;

using GALDALOR.BRIX.Rules.CodeGen;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.Brix.Scripting;


namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
	public class VariableDeclarationElement : Element
	{
        private string _varName;
        private Element _varElement;
        /// <summary>
        /// The first PrimaryExpression found under the variable element. Its IsTyped and TypeName
        /// decide the declared type both here and in Compile.
        /// </summary>
        private PrimaryExpression _primaryVariableExpression;
        private IScope _scope;
        /// <summary>
        /// Holds the declared type name, or "object" when the declaration is untyped. VariableType
        /// reports it, and Evaluate passes it to the context.
        /// </summary>
        private string _varTypeName;
		
		public VariableDeclarationElement(com.calitha.goldparser.Token token, IScope scope)
			: base(token)
		{
            // default to private
            IsPublic = false;

            _scope = scope;
            com.calitha.goldparser.NonterminalToken nonterminalToken = token as com.calitha.goldparser.NonterminalToken;
            _varElement = nonterminalToken.Tokens[0].UserObject as Element;
            _varName = _varElement.Expression;

            switch (nonterminalToken.Rule.Id)
            {
                default:
                    throw new NotImplementedException("VariableDeclarationElement: Unrecognized token");

                case 159:
                case 160:
				
                    List<Element> variables = new List<Element>();
                    _varElement.FindElements(variables, delegate(Element e)
                                                        {
                                                            return e is PrimaryExpression;
                                                        },
                                                        false
                    );

                    // This assumes at least one PrimaryExpression exists below the variable
                    // element. An empty list makes this index throw ArgumentOutOfRangeException.
                    _primaryVariableExpression = variables[0] as PrimaryExpression;

                    if (_primaryVariableExpression.IsTyped)
                    {
                        _varTypeName = _primaryVariableExpression.TypeName;
                    }
                    else
                    {
                        _varTypeName = "object";
                    }

                    _primaryVariableExpression.AllowImplicitVariableAssignement = true;

                    break;
            }

		}

        /// <summary>
        /// Stays false unless VariableStatementElement finds an exact "public" attribute on the
        /// enclosing statement and sets it.
        /// </summary>
        public bool IsPublic { get; set; }

        public string VariableName
        {
            get { return _varName; }
        }

        public string VariableType
        {
            get { return _varTypeName; }
        }

        /// <summary>
		/// Evaluates this expression in the supplied context using the supplied input.
		/// </summary>
		public override object Evaluate(IContext context, object input)
		{
            object value   = null;
			Element element = null;

            com.calitha.goldparser.NonterminalToken nonterminalToken = Token as com.calitha.goldparser.NonterminalToken;
            switch (nonterminalToken.Rule.Id)
			{
                case 159:
                    // Without an initializer the variable is still assigned, with null.
                    _varElement.Assign(context, null);
					break;

                case 160:
                    element = nonterminalToken.Tokens[1].UserObject as Element;
					value = element.Evaluate(context, input);
					_varElement.Assign(context, value);
					break;

                default:
                    throw new NotImplementedException("VariableDeclarationElement: Unrecognized token");
            }

            // Registering the declaration is optional. Contexts that do not implement
            // IDeclaredVariableContext only receive the assignment.
            IDeclaredVariableContext cx = context as IDeclaredVariableContext;
            if (cx != null)
            {
                cx.DeclareVariable(_varName, this._varTypeName);
            }

            // Returns the assigned value, so a declaration initialized with 4 evaluates to 4, and
            // one without an initializer evaluates to null.
            return value;
		}

        /// <summary>
        /// Collects the variables.
        /// </summary>
        /// <param name="variableList">The variable list.</param>
        public override void CollectVariables( IList<string> variableList) 
        {
            // The name is added without a duplicate check, so the list gets one entry per
            // declaration element.
            variableList.Add(this._varName);
        }
		
		
        /// <summary>
        /// Emits CIL bytecode using the passed emitter and scope.
        /// </summary>
        public override void Compile( IScope scope, IEmitter emitter )
        {
            com.calitha.goldparser.NonterminalToken nonterminalToken = Token as com.calitha.goldparser.NonterminalToken;
			
			switch(nonterminalToken.Rule.Id)
			{
                case 159:
                    {
                        PrimaryExpression vd = _primaryVariableExpression;

                        Type t;
                        string typeName;
                        // Scope.BindType resolves the declared type name against the scope.
                        // Untyped declarations without an initializer become object locals.
                        if (vd.IsTyped)
                        {
                            // declared types get used to figure out the return type
                            typeName = vd.TypeName;
                            t = Scope.BindType(scope, typeName);
                        }
                        else
                        {
                            t = typeof (object);
                        }
                        // The compile scope must be an ICLRScope. Otherwise clrScope is null and
                        // AddVar throws NullReferenceException.
                        ICLRScope clrScope = scope as ICLRScope;
                        clrScope.AddVar(_varName, t);
                        clrScope.BindVariable(_varName, emitter);
                    }
                    break;

                case 160:
                    {
                        PrimaryExpression vd = _primaryVariableExpression;
                        Element rhsElement = nonterminalToken.Tokens[1].UserObject as Element;

                        Type t;
                        string typeName;
                        if (vd.IsTyped)
                        {
                            // declared types get used to figure out the return type
                            typeName = vd.TypeName;
                            t = Scope.BindType(scope, typeName);
                        }
                        else
                        {
                            // An untyped declaration takes the initializer's computed type, so an
                            // initializer computing an int gives an int local. VariableType still
                            // reports "object" for the same declaration.
                            t = rhsElement.ComputeType(scope, null);
                        }

                        ICLRScope clrScope = scope as ICLRScope;
                        clrScope.AddVar(_varName, t);
                        clrScope.BindVariable(_varName, emitter);
                        
                        scope.TypedVariableList.GetLocal(this._varName);

                        // The initializer is compiled before CompileAssign, which receives the
                        // initializer's type. This keeps the value emitted first and the store
                        // second.
                        rhsElement.Compile(scope, emitter);

                        Type rhsType = rhsElement.ComputeType(scope, null);

                        // A null type means the initializer's type could not be resolved. The
                        // logged message names the initializer's position, while the
                        // ScriptException carries this declaration's line and column.
                        if (rhsType == null)
                        {
                            string msg = string.Format("Unable to resolve the return type of expression {0}. Line {1}, column {2}", rhsElement.Expression, rhsElement.LineNo, rhsElement.ColumnNo);
                            LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                            throw new ScriptException(msg, LineNo, ColumnNo);
                        }

                        _varElement.CompileAssign(scope, emitter, rhsType);
                    }
                    break;

                default:
                    throw new NotImplementedException("VariableDeclarationElement: Unrecognized token");
			}	
        }
	}
}
