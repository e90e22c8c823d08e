/*
 * Hooks called before and after evaluating an object block; the after hook also receives the
 * block's result.
 */
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules
{
    public interface IBlockObject
    {
        void BeforeEvaluateBlock(IContext context, ObjectBlockExpression expression);
        void AfterEvaluateBlock(IContext context, ObjectBlockExpression expression, object blockReturn);
    }
}
