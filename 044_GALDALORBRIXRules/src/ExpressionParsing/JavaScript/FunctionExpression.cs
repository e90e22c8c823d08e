using System;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    /// <summary>
    /// Parse-tree node for an anonymous function. Evaluating it creates a new ScriptFunction each
    /// time, named "lamda".
    /// </summary>
    public class FunctionExpression: Element
    {
        private ScriptFunction _function = null;

        public FunctionExpression(Token token) : base (token)
        {
        }

        public override object Evaluate(IContext context, object input)
        {
            object res = null;
            NonterminalToken nt = this.Token as NonterminalToken;
            switch (nt.Rule.Id)
            {
                case (int)Production.FUNC_EXPR:
                    Element funcBody = nt.Tokens[4].UserObject as Element;
                    this._function = new ScriptFunction("lamda", new FunctionArgument[] { }, funcBody);
                    break;
                case (int)Production.FUNC_EXPR2:
                    // In this form, the argument list is at token index 2 and the body at index 5.
                    ArgumentListElement arglistElement = nt.Tokens[2].UserObject as ArgumentListElement;

                    //Evaluate arg list element - this causes the elements within the list to be evaluated and hence their variables declared in context
                    //we will need to evaluate the arg list element when the function is invoked to create the argument list 
                    ArgumentList arglist = new ArgumentList();
                    arglistElement.Evaluate(context, arglist);

                    FunctionArgument[] funcArguments = new FunctionArgument[arglist.ArgumentValues.Count];
                    for (int i=0; i<arglist.ArgumentValues.Count; i++)
                    {
                        // Argument names come from the evaluated values' ToString. Every argument
                        // is typed as an input object.
                        funcArguments[i] = new FunctionArgument(arglist.ArgumentValues[i].ToString(), typeof(Object), System.Reflection.ParameterAttributes.In);
                    }

                    //Create a function object
                    Element funcBody2 = nt.Tokens[5].UserObject as Element;
                    this._function = new ScriptFunction ("lamda", funcArguments, funcBody2);
                    break;
                default:
                    throw new NotImplementedException("Unknown parsing rule used in FunctionExpression");
            }

            res = this._function;

            return res;
        }
    }
}
