/*
 * Typed premise base: the sealed untyped Evaluate returns false for null or non-TData input and
 * otherwise delegates to the typed overload.
 */
namespace GALDALOR.Brix.Rules.Production
{
    public abstract class RulePremise<TData> : RulePremise
    {
        public abstract bool Evaluate(TData data);
        public sealed override bool Evaluate(object o)
        {
            return o is TData && this.Evaluate((TData)o);
        }
    }
}
