/*
 * Wraps a call's parenthesized argument list. The constructor accepts only the empty-parentheses
 * rule and the parenthesized-list rule, and throws for anything else. Evaluate returns a new
 * ArgumentList that stays empty for "()" and is otherwise filled by the inner ArgumentListElement,
 * which appends values in source order.
 */
#region Using Directives
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;

using System;

using com.calitha.goldparser;
#endregion

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{

	///--------------------------------------------------------------------------------
	/// <summary>
	/// ArgumentsElement class
	/// </summary>
	///--------------------------------------------------------------------------------
	public class ArgumentsElement : Element
	{
		#region Constructors (1) 

        /// <summary>
        /// Constructs a new instance of <c>ArgumentsElement</c>
        /// </summary>
        /// <param name="token"></param>
        ///--------------------------------------------------------------------------------
		public ArgumentsElement(Token token) : base(token)
		{
			NonterminalToken nterm = (NonterminalToken) token;
 
			switch (nterm.Rule.Id)
			{
				// Rejecting other rules here means Evaluate's default branch is reached only if
				// the token changes after construction.
				case 42: // Arguments ::= '(' ')' 
				case 43: // Arguments ::= '(' ArgumentList ')' 
					// Eliminate the superflous punctuation.
					break;
                default:
                    throw new NotImplementedException("Unknown parsing rule");
			}
		}

		#endregion Constructors 

		#region Methods (1) 

		// Public Methods (1) 

        public override object Evaluate( IContext context, object input )
        {
			ArgumentList arguments = new ArgumentList();
			NonterminalToken nterm = (NonterminalToken) Token;
			switch (nterm.Rule.Id)
			{
                // An empty call still returns an empty list rather than null.
                case 042: // Arguments ::= '(' ')' 
					// No arguments.
					break;
                case 043: // Arguments ::= '(' ArgumentList ')' 
					// A variable length list of arguments.
					ArgumentListElement args = nterm.Tokens[1].UserObject as ArgumentListElement;
					// The fresh list is passed as input, so the inner node appends into it instead
					// of creating its own list.
					args.Evaluate(context, arguments);
					break;
                default:
                    throw new NotImplementedException("Unknown parsing rule");
			}
			return arguments;
        }
		#endregion Methods 

	}
    

}
