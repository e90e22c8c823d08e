/*
 * Abstract Element subtype whose constructor passes its GOLD parser token straight to Element.
 */
using com.calitha.goldparser;

namespace GALDALOR.BRIX.Rules.Expressions
{
    public abstract class PredicateElement : Element
    {
        public PredicateElement(Token token)
            : base(token)
        {
        }
    }
}
