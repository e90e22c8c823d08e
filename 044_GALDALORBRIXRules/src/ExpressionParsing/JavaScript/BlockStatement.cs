/*
 * Represents a brace-delimited block and writes it back out as script text, with the inner
 * statements indented one level deeper than the braces.
 */
#region Using Directives
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;

using System.Reflection.Emit;

using com.calitha.goldparser;
#endregion

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    /// <summary>
    /// BlockStatement class
    /// </summary>
    ///--------------------------------------------------------------------------------
    public class BlockStatement: Element
	{
		#region Fields (1) 

		/// <summary>
		/// Stays null for the empty block "{ }".
		/// </summary>
		Element _statementsList = null;

		#endregion Fields 

		#region Constructors (1) 

        /// <summary>
        /// Constructs a new instance of <c>BlockStatement</c>
        /// </summary>
        /// <param name="token"></param>
        ///--------------------------------------------------------------------------------
        public BlockStatement(Token token)
            : base(token)
		{
			NonterminalToken nterm = (NonterminalToken) token;
			switch (nterm.Rule.Id)
			{
				case 150: // BlockStatement ::= '{' '}'
					break;
				case 151:
					// Sub-element 1 is the statement list after the opening brace.
					_statementsList = GetSubElement(1);
					break;
			}
		}

		#endregion Constructors 

		#region Methods (1) 

		// Public Methods (1) 

        public override void ToScript( ScriptBuilder scriptBuilder )
        {
            scriptBuilder.AppendLine("{");
			// An empty block prints just the two braces on separate lines.
			if (_statementsList != null)
			{
                // The indentation is raised only around the inner statements, so both braces stay
                // at the outer level.
                scriptBuilder.CurrentIndentationLevel++;
                _statementsList.ToScript(scriptBuilder);
                scriptBuilder.CurrentIndentationLevel--;
			}
            scriptBuilder.AppendLine("}");
        }
		#endregion Methods 
	}
    

}
