/*
 * Lists the source syntaxes an expression may be written in, each with a fixed number.
 */
namespace GALDALOR.BRIX.Rules.CodeGen
{
    public enum ExpressionType
    {
        RuleExpression = 0,
        CompactRulebaseSyntax = 1,
        DispatchExpression = 2,
        JavaScript = 3,
        ExploreScript = 4,
        Csharp = 5,
        Drools = 6
    }
}
