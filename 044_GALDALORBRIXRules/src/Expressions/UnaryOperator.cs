/*
 * Names the two operators a unary operator node can apply: logical not and arithmetic minus.
 */
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;

namespace GALDALOR.BRIX.Rules.Expressions
{
    public enum UnaryOperator
    {
        Not,
        Minus
    };
}
