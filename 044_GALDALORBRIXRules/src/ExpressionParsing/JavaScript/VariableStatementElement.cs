/*
 * A whole variable statement: an optional attribute prefix, the var keyword and the declarations.
 * The constructor checks the prefix for a "public" attribute. If it finds one, it marks each
 * VariableDeclarationElement found under the declaration list as public. The statement can then
 * write a typed declaration into generated code. It can also be turned back into script text,
 * either by literal evaluation or through a ScriptBuilder.
 */
using System.Collections.Generic;
using System.Text;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    /// <summary>
    /// Represents a variable statement
    /// </summary>
	public class VariableStatementElement : Element
	{
        /// <summary>
        /// This is set only when the prefix uses the attribute-bearing rule. EvaluateLiteral and
        /// ToScript write it before "var" when present.
        /// </summary>
        private Element _attributesElement;
        private Element _prefixElement;

        /// <summary>
        /// Constructs an element for the given rule based on its content
        /// </summary>
        public VariableStatementElement(com.calitha.goldparser.Token token, IScope scope)
			: base(token)
		{
			com.calitha.goldparser.NonterminalToken nonterminalToken = token as com.calitha.goldparser.NonterminalToken;

            _prefixElement = nonterminalToken.Tokens[0].UserObject as Element;

            bool isPublic = false;

            if (_prefixElement.Token is com.calitha.goldparser.NonterminalToken)
            {
                com.calitha.goldparser.NonterminalToken prefixNonterminalToken =
                _prefixElement.Token as com.calitha.goldparser.NonterminalToken;
                // Only this prefix rule carries attributes. Other prefix forms leave the statement
                // non-public and _attributesElement null.
                if (prefixNonterminalToken.Rule.Id == (int)RuleConstants.RULE_VARIABLEDECLARATIONPREFIX_VAR2)
                {
                    _attributesElement =  prefixNonterminalToken.Tokens[0].UserObject as Element;
                    // The comparison is exact and case-sensitive, so "Public", or an attribute
                    // with any extra text, does not make the declarations public.
                    isPublic = this._attributesElement.Expression == "public";
                }
            }

            if (isPublic)
            {
                List<Element> varDecElements = new List<Element>();
                Element e = nonterminalToken.Tokens[1].UserObject as Element;
                // When a statement has several declarators, every declaration returned is flagged,
                // not just the first.
                e.FindElements( varDecElements, delegate(Element tmpElement) { return tmpElement is VariableDeclarationElement; }, 
                                                true );

                foreach( Element varDec in varDecElements )
                {
                    ((VariableDeclarationElement)varDec).IsPublic = true;
                }
            }

		}

        public override void BuildCode(IScope scope, IEmitter emitter, StringBuilder codeBuilder)
		{

            com.calitha.goldparser.NonterminalToken nonterminalToken = this.Token as com.calitha.goldparser.NonterminalToken;

            // Only the first declaration under the second child is emitted, as "Type Name;", and
            // only when the scope does not already declare that name. An untyped declaration of
            // total yields "object total;".
            if( nonterminalToken != null ) {
                com.calitha.goldparser.NonterminalToken nonterminalToken2 = nonterminalToken.Tokens[1] as com.calitha.goldparser.NonterminalToken;
                if( nonterminalToken2 != null ) {
                    VariableDeclarationElement varDecElement = nonterminalToken2.Tokens[0].UserObject as VariableDeclarationElement;
                    if( varDecElement != null && !scope.VariableDeclarations.ContainsKey(varDecElement.VariableName) ) {
                        codeBuilder.Append(varDecElement.VariableType + " " + varDecElement.VariableName + ";");
                    }
                }

            }
        }

	    /// <summary>
        /// Evaluates this expression in the supplied context and NOT using the given input.
	    /// </summary>
        internal override void EvaluateLiteral(IContext context, ref StringBuilder input)
	    {
	        com.calitha.goldparser.NonterminalToken nonterminalToken = Token as com.calitha.goldparser.NonterminalToken;

            if (_attributesElement != null)
            {
                _attributesElement.EvaluateLiteral(context, ref input);
                input.Append(" "); // Must have one blank between them.
            }

            // The keyword is written as "var " whatever the prefix looked like. A public prefix
            // therefore yields "public var ", then the declarations, then "; ".
            input.Append("var ");

            Element nextElement = nonterminalToken.Tokens[1].UserObject as Element;
            nextElement.EvaluateLiteral(context, ref input);

            input.Append("; ");
	    }

        /// <summary>
        /// To the script.
        /// </summary>
        /// <param name="scriptBuilder">The script builder.</param>
        public override void ToScript(ScriptBuilder scriptBuilder)
        {
            if (_attributesElement != null)
            {
                _attributesElement.ToScript(scriptBuilder);
                scriptBuilder.Append(" "); // Must have one blank between them.
            }

            scriptBuilder.Append("var ");

            Element nextElement = GetSubElement(1);
            nextElement.ToScript(scriptBuilder);

            // This produces the same text as EvaluateLiteral, except that the line is ended in the
            // ScriptBuilder and the declarations come from GetSubElement(1).
            scriptBuilder.AppendLine("; ");
		}
	}
}
