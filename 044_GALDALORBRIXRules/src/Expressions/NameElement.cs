/*
 * Wraps a name string given at construction; Evaluate returns it unchanged, whatever context or
 * input is passed.
 */
using com.calitha.goldparser;


namespace GALDALOR.BRIX.Rules.Expressions
{
    public class NameElement : Element
    {
        private string _name;
        public NameElement(Token token, string name) : base(token)
        {
            _name = name;
        }

        public override object Evaluate(IContext context, object input)
        {
            return _name;
        }

        public string Name { get { return _name; } }
    } // End of class NameElement

}
