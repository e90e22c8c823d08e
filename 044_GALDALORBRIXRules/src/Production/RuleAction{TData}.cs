/*
 * Typed action base: the sealed untyped Execute forwards only TData inputs and ignores null or any
 * other type.
 */
namespace GALDALOR.Brix.Rules.Production
{
    public abstract class RuleAction<TData> : RuleAction
    {
        public abstract void Execute(TData data);
		public sealed override void Execute(object o)
		{
			if (o is TData)
				this.Execute((TData)o);
		}
    }
}
