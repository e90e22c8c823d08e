using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules
{
    /// <summary>
    /// Implementors of this interface are able to execute blocks that occur
    /// within a given execution context.
    /// </summary>
    /// 
    public interface IBlockExecution
    {
        /// <summary>
        /// Process a block within the current execution context.
        /// </summary>
        /// <param name="block">Statement block</param>
        /// <param name="context">Provides a "local variable" container (variable context).</param>
        /// 
        /// <returns>Offers option of returning processed object.</returns>
        /// 
        object EvaluateBlock(Element block, IContext context);
    }
}
