#region Using Directives
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;


using com.calitha.goldparser;
#endregion

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
	///--------------------------------------------------------------------------------
	/// <summary>
    /// BlockPrefixExpression class
	/// </summary>
	///--------------------------------------------------------------------------------
	public class BlockPrefixExpression: Element, IBlockPrefixExpression
	{
		#region Constructors (1) 

        /// <summary>
        /// Constructs a new instance of <c>BlockPrefixExpression</c>
        /// </summary>
        /// <param name="token"></param>
        ///--------------------------------------------------------------------------------
        public BlockPrefixExpression(Token token)
            : base(token)
		{
		}

		#endregion Constructors  
	}
}
