/*
 * A statement that does nothing, written back to script as a lone semicolon followed by a line
 * break.
 */
#region Using Directives
using GALDALOR.BRIX.Rules.Expressions;

using com.calitha.goldparser;
#endregion

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{

	
    /// <summary>
    /// EmptyStatement class
    /// </summary>
    ///--------------------------------------------------------------------------------
    public class EmptyStatement: ExecutableStatement
	{
		#region Constructors (1) 

        /// <summary>
        /// Constructs a new instance of <c>EmptyStatement</c>
        /// </summary>
        /// <param name="token"></param>
        ///--------------------------------------------------------------------------------
        public EmptyStatement(Token token)
            : base(token)
		{
		}

		#endregion Constructors 

		#region Methods (1) 

		// Public Methods (1) 

        public override void ToScript( ScriptBuilder scriptBuilder )
        {
            // Append returns the builder, so NewLine ends the same line that holds the semicolon.
            scriptBuilder.Append(";").NewLine();
        }
		#endregion Methods 
	}
    

}
