/*
 * Extends IExpression with read access to the parsed tree as an Element.
 */
using GALDALOR.BRIX.Rules.Expressions;
using System.Reflection.Emit;
using GALDALOR.BRIX.Rules.Scripting;

namespace GALDALOR.BRIX.Rules.CodeGen
{
    public interface IExpressionParser : IExpression
    {
        Element ExpressionTree { get; } 
    }
}
