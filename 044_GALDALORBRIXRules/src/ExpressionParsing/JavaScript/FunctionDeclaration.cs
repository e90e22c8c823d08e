/*
 * Represents a named function declaration in a script. The constructor reads the modifier, then
 * takes the name, argument list, optional return type and body from token positions that differ
 * per grammar rule; the return type defaults to object. Evaluate rebuilds the function from the
 * token for the two rules that have no return type. It wraps the name, arguments and body in a
 * ScriptFunction, binds it in the context under the declared name and returns it. Compile emits
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using com.calitha.goldparser;

using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    public class FunctionDeclaration : Element
    {
        private ScriptFunction _function = null;
        private Element _functionBody = null;
        private IScope _scope = null;
        private string _returnType = null;
        private ArgumentListElement _arglistElement = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="scope"></param>
        public FunctionDeclaration(Token token, IScope scope) : base (token)
        {
            this._scope = scope;
            Element typeElement = null;
            Element nameElement = null;
            NonterminalToken nt = token as NonterminalToken;
            // Tokens[0] is a modifier node, and the text of its first child decides IsPublic. Any
            // text other than exactly public, including a different case, gives false.
            Element modifierElement = nt.Tokens[0].UserObject as Element;
            Element modifierChild = ((NonterminalToken)modifierElement.Token).Tokens[0].UserObject as Element;
            string x = modifierChild.Expression;
            if (x == "public")
            {
                this.IsPublic = true;
            }
            else
            {
                this.IsPublic = false;
            }
            
            // The kept tokens sit at fixed indices that skip the tokens in between: the name is at
            // 1, the argument list at 3, and the body at 5 to 8 depending on which optional parts
            // are present. METHOD_DECL throws, and any unlisted rule ID leaves the name, arguments
            // and body null.
            switch (nt.Rule.Id)
            {
                case (int)Production.FUNC_DECL: //FunctionName FuncArglist BlockStatement
                    nameElement = nt.Tokens[1].UserObject as Element;
                    this._arglistElement = nt.Tokens[3].UserObject as ArgumentListElement;
                    this._functionBody = nt.Tokens[6].UserObject as Element;
                    break;
                case (int)Production.FUNC_DECL2: //FunctionName BlockStatement
                    nameElement = nt.Tokens[1].UserObject as Element;
                    this._functionBody = nt.Tokens[5].UserObject as Element;
                    break;
                case (int)Production.FUNC_DECL3: //FunctionName FuncArglist COLON BuiltInType BlockStatement
                    nameElement = nt.Tokens[1].UserObject as Element;
                    typeElement = nt.Tokens[6].UserObject as Element;
                    this._arglistElement = nt.Tokens[3].UserObject as ArgumentListElement;
                    this._functionBody = nt.Tokens[8].UserObject as Element;
                    break;
                case (int)Production.FUNC_DECL4: //FunctionName COLON BuiltInType BlockStatement
                    nameElement = nt.Tokens[1].UserObject as Element;
                    typeElement = nt.Tokens[5].UserObject as Element;
                    this._functionBody = nt.Tokens[7].UserObject as Element;
                    break;
                case (int)Production.METHOD_DECL: throw new NotImplementedException("Methods as functions not implemented"); //Method
            }
            if (nameElement != null)
            {
                this.Name = nameElement.Expression;
            }
            if (typeElement != null)
            {
                this._returnType = typeElement.Expression;
            }
            else
            {
                // Without a declared BuiltInType, the return type is the string object.
                this._returnType = "object";
            }
        }

        public bool IsPublic { get; private set; }

        public string Name { get; private set; }

        /// <summary>
        /// Null until Evaluate has built the ScriptFunction.
        /// </summary>
        public IFunctionExpression Function
        {
            get { return this._function; }
        }

        /// <summary>
        /// Set by the constructor, and set again by Evaluate from the same token position for the
        /// rules that Evaluate handles.
        /// </summary>
        public Element FunctionBody
        {
            get
            {
                return this._functionBody;
            }
        }

        public string ReturnType
        {
            get
            {
                return this._returnType;
            }
        }

        public ArgumentListElement Arguments
        {
            get
            {
                return this._arglistElement;
            }
        }

        public override object Evaluate(IContext context, object input)
        {
            object res = null;

            // Evaluate reads the token again instead of using the constructor's fields.
            // FUNC_DECL3, FUNC_DECL4 and any other rule reach the default case and throw
            // NotImplementedException.
            NonterminalToken nt = Token as NonterminalToken;
            Element nameElement = nt.Tokens[1].UserObject as Element;
            string funcName = nameElement.Expression;
            switch (nt.Rule.Id)
            {
                case (int)Production.FUNC_DECL: //FunctionName FuncArglist BlockStatement
                    Element nameEl = nt.Tokens[1].UserObject as Element;
                    string name = nameEl.Expression;
                    ArgumentListElement arglistElement = nt.Tokens[3].UserObject as ArgumentListElement;

                    //Evaluate arg list element - this causes the elements within the list to be evaluated and hence their variables declared in context
                    //we will need to evaluate the arg list element when the function is invoked to create the argument list 
                    ArgumentList arglist = new ArgumentList();
                    // Evaluating the argument list into an ArgumentList fills ArgumentValues and
                    // ArgumentElements in parallel, and the loop below reads both by the same
                    // index.
                    arglistElement.Evaluate(context, arglist);

                    FunctionArgument[] functionArgumentList = new FunctionArgument[arglist.ArgumentValues.Count];
                    for (int i = 0; i < arglist.ArgumentValues.Count; i++)
                    {
                        // An argument parsed as a PrimaryExpression keeps its text as its name,
                        // plus its type name and parameter attributes. Any other argument is named
                        // by the ToString of its evaluated value, typed object and marked In.
                        PrimaryExpression primaryElement = arglist.ArgumentElements[i] as PrimaryExpression;
                        if (primaryElement != null)
                        {
                            string argName = primaryElement.Expression;
                            string typeName = primaryElement.TypeName;
                            System.Reflection.ParameterAttributes paramAttributes = primaryElement.Attributes;

                            functionArgumentList[i] = new FunctionArgument(argName, typeName, paramAttributes);
                        }
                        else
                        {
                            functionArgumentList[i] = new FunctionArgument(arglist.ArgumentValues[i].ToString(), typeof (object), System.Reflection.ParameterAttributes.In);
                        }
                    }

                    //Create a function object
                    this._functionBody = nt.Tokens[6].UserObject as Element;
                    this._function = new ScriptFunction(name, functionArgumentList, this._functionBody);
                    break;
                case (int)Production.FUNC_DECL2: //FunctionName BlockStatement
                    Element nameEl2 = nt.Tokens[1].UserObject as Element;
                    string name2 = nameEl2.Expression;

                    //Create a function object
                    this._functionBody = nt.Tokens[5].UserObject as Element;
                    // A declaration without an argument list gets an empty argument array.
                    this._function = new ScriptFunction(name2, new FunctionArgument[] { }, this._functionBody);
                    break;
                default:
                    throw new NotImplementedException("Unknown parsing rule used in FunctionDeclaration");
            }

            if (this._function != null)
            {
                res = this._function;
                // Each Evaluate creates a new ScriptFunction, replaces _function with it and binds
                // it in the context under the name read from Tokens[1].
                context.BindVariable(funcName, this._function);
            }

            return res;
        }

        /// <summary>
        /// Emits no IL; the declaration takes effect only through Evaluate.
        /// </summary>
        public override void Compile(IScope scope, IEmitter emitter)
        {
        }

        public override void CollectVariables(IList<string> variableList)
        {
            base.CollectVariables(variableList);
        }
    }
}
