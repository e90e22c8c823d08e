using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Expressions;


namespace GALDALOR.BRIX.Rules.Scripting
{
    /// <summary>
    /// This class encapsulates any sort of unexecuted block that can come up
    /// in the course of running a script. The block's execution handler
    /// is governed by the operator that receives the block.
    /// </summary>
    /// 
    public class QuotedBlock : IBlockExecution
    {
        /// <summary>
        /// Multiplication operator on block types. Yields the second block.
        /// </summary>
        /// <param name="b1">First block</param>
        /// <param name="b2">Second block</param>
        /// <returns>The second block</returns>
        /// 
        public static QuotedBlock operator *(QuotedBlock b1, QuotedBlock b2)
        {
            // The left operand is dropped, so a chain such as a * b * c yields c.
            return b2;
        }

        /// <summary>
        /// Standard ctor
        /// </summary> 
        /// 
        public QuotedBlock()
        {

        }

        /// <summary>
        /// Returns the current block. The block is set by the last call to <see>EvaluateBlock</see>.
        /// </summary>
        /// 
        public Element Block { get; internal set;}

        /// <summary>
        /// Method called when a block has been evaluated. In this instance,
        /// the incoming block is simply saved to member variable.
        /// </summary>
        /// 
        /// <param name="block"></param>
        /// <param name="context"></param>
        /// <returns>Null</returns>
        /// 
        public object EvaluateBlock(Element block, IContext context)
        {
            // Only the latest block is kept, replacing any earlier one; nothing is evaluated here.
            Block = block;
            return null;
        }
    }

}
