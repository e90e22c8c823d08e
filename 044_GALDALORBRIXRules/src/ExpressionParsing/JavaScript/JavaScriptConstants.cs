namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    /// <summary>
    /// Named production indices of the script grammar (JavaScript.grammar) that some element
    /// classes switch on; each equals the matching entry of RuleConstants.
    /// </summary>
    internal static class JavaScriptConstants
    {
        internal enum RuleConstants : int
        {
            POS = ExpressionParsing.JavaScript.RuleConstants.RULE_SIGNEDLEFTHANDSIDEEXPRESSION_PLUS,
            NEG = ExpressionParsing.JavaScript.RuleConstants.RULE_SIGNEDLEFTHANDSIDEEXPRESSION_MINUS,
            SYMBOLIC_QUANTITY = ExpressionParsing.JavaScript.RuleConstants.RULE_MULTIPLICATIVEUNITEXPRESSION_DECIMALLITERAL,
            NUM_UNIT_MULTIPLICATION = ExpressionParsing.JavaScript.RuleConstants.RULE_MULTIPLICATIVEUNITEXPRESSION,
            NUM_PAR_UNIT_MULTIPLICATION = ExpressionParsing.JavaScript.RuleConstants.RULE_MULTIPLICATIVEUNITEXPRESSION_TIMES,
            NUM_UNIT_DIVISION = ExpressionParsing.JavaScript.RuleConstants.RULE_MULTIPLICATIVEUNITEXPRESSION_DIV,
            RET = ExpressionParsing.JavaScript.RuleConstants.RULE_RETURNSTATEMENT_RETURN_SEMI,
            RETSTDL = ExpressionParsing.JavaScript.RuleConstants.RULE_RETURNSTATEMENT_RETURN_SEMI2,
        }
    }

    /// <summary>Productions named by the statement and function element classes.</summary>
    internal enum Production : int
    {
        EXPRLIST = RuleConstants.RULE_EXPRESSION,
        EXPRLIST2 = RuleConstants.RULE_EXPRESSION_COMMA,
        IFSTATEMENT = RuleConstants.RULE_IFSTATEMENT_IF_LPARAN_RPARAN,
        IFSTATEMENT2 = RuleConstants.RULE_IFELSESTATEMENT_IF_LPARAN_RPARAN_ELSE,
        FUNC_DECL = RuleConstants.RULE_FUNCTIONDECLARATION_IDENTIFIER_LPARAN_RPARAN_LBRACE_RBRACE,
        FUNC_DECL2 = RuleConstants.RULE_FUNCTIONDECLARATION_IDENTIFIER_LPARAN_RPARAN_LBRACE_RBRACE2,
        FUNC_DECL3 = RuleConstants.RULE_FUNCTIONDECLARATION_IDENTIFIER_LPARAN_RPARAN_COLON_LBRACE_RBRACE,
        FUNC_DECL4 = RuleConstants.RULE_FUNCTIONDECLARATION_IDENTIFIER_LPARAN_RPARAN_COLON_LBRACE_RBRACE2,
        METHOD_DECL = RuleConstants.RULE_FUNCTIONDECLARATION_IDENTIFIER_EQ,
        FUNC_EXPR = RuleConstants.RULE_FUNCTIONEXPRESSION_LPARAN_RPARAN_LBRACE_RBRACE,
        FUNC_EXPR2 = RuleConstants.RULE_FUNCTIONEXPRESSION_LPARAN_RPARAN_LBRACE_RBRACE2,
    }

    /// <summary>Marks an element that may stand before an object block ("new T(...) { ... }", "f(...) { ... }").</summary>
    public interface IBlockPrefixExpression
    {
    }
}
