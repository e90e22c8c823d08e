/*
 * Converts a variable initializer back to script text by appending " = " and then letting its
 * sub-element at index 1 append its own script.
 */
using System.Reflection.Emit;

using com.calitha.goldparser;

using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    public class InitializerElement : Expressions.Element
    {
        #region Constructors
        public InitializerElement(Token token) : base(token) { }
        #endregion

        #region Protected Methods
        public override void ToScript(ScriptBuilder scriptBuilder)
        {
            scriptBuilder.Append(" = ");
            Element e = GetSubElement(1);
            e.ToScript(scriptBuilder);
        }
        #endregion
    }
}
