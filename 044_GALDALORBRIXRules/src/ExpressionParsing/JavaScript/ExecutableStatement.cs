#region Using Directives
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;

using System.Reflection.Emit;

using com.calitha.goldparser;
#endregion

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
	///--------------------------------------------------------------------------------
	/// <summary>
	/// ExecutableStatement class
	/// </summary>
	///--------------------------------------------------------------------------------
	public class ExecutableStatement : Element
	{
		#region Constructors (1) 

        /// <summary>
        /// Constructs a new instance of <c>ExecutableStatement</c>
        /// </summary>
        /// <param name="token"></param>
        ///--------------------------------------------------------------------------------
        public ExecutableStatement( Token token ) : base( token )
		{
		}

		#endregion Constructors 

		#region Methods (1) 

		// Public Methods (1) 

        public override void Compile( IScope scope, IEmitter emitter )
        {
			NonterminalToken nterm = (NonterminalToken) Token;
			Element e = nterm.Tokens[0].UserObject as Element;
			// Clear the stack
			for (int count = emitter.StackCounter; count > 0; count = emitter.Pop())
			{
				emitter.ILGenerator.Emit(OpCodes.Pop); // Clean the stack. Make sure the stack is empty because this may be at the end of a block of statements.
			}
			// Nodes marked SkipEvaluation, such as declarations, emit no code of their own.
			if (!e.SkipEvaluation) // Compile non-declarations
				e.Compile(scope, emitter);
        }

		#endregion Methods 
    }
    

}
