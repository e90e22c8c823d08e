/*
 * Overrides the AST Identifier's Value so that reading returns the node's Text, while assigning
 * still goes through the base Value setter.
 */
using ActiproSoftware.Text.Languages.JavaScript.Ast.Implementation;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.Intellisense
{
    public class ParameterDeclaration : Identifier
    {
        public override string Value
        {
            get
            {
                return this.Text;
            }
            set
            {
                base.Value = value;
            }
        }
    }
}
