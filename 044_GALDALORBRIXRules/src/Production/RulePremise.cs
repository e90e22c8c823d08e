/*
 * Abstract untyped premise whose expression text is set by subclasses and which evaluates against
 * an object.
 */
using System.Linq.Expressions;

namespace GALDALOR.Brix.Rules.Production
{
    public abstract class RulePremise : IRulePremise
    {
        public string Expression { get; protected set; }

        public abstract bool Evaluate(object o);
    }
}
