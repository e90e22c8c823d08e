using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;

namespace GALDALOR.BRIX.Rules.Expressions
{
    /// <summary>
    /// A factory used to create various parsers for use in Rules. The parser to create depends 
    /// on the expression capabilities being used.
    /// </summary>
    public static class ExpressionParserFactory
    {
        /// <summary>
        /// Returns an instance of a parser to use.
        /// </summary>
        /// <param name="expressionSyntaxUsed">The type of expression.</param>
        /// <returns>A parser.</returns>
        public static IExpressionParser NewParser(ExpressionType expressionSyntaxUsed)
        {
            IExpressionParser expressionParser = null;

            // Both rule syntaxes share the same parser. Any other ExpressionType leaves the result
            // null, so callers receive null rather than an exception.
            switch (expressionSyntaxUsed)
            {
                case ExpressionType.RuleExpression:
                case ExpressionType.CompactRulebaseSyntax:
                    expressionParser = new ExpressionParser();
                    break;
                case ExpressionType.JavaScript:
                    expressionParser = new JavaScriptExpression();
                    break;

            }

            return expressionParser;
        }
    }
}
