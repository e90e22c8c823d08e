/*
 * Holds a symbol string supplied when the element is built; Evaluate returns that same string and
 * ignores both the context and the input.
 */
using com.calitha.goldparser;


namespace GALDALOR.BRIX.Rules.Expressions
{
    public class AtomicSymbolElement : Element
    {
        private string _symbol;
        private bool _isAtomicSymbol;

        public AtomicSymbolElement(Token token, string symbol)
            : base(token)
        {
            _symbol = symbol;
        }

        public override object Evaluate(IContext context, object input)
        {
            return _symbol;
        }

        public string Symbol { get { return _symbol; } }
    } // End of class AtomicSymbolElement
}
