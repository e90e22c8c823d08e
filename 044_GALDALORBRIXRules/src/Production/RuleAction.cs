/*
 * Abstract untyped action that exposes its expression text and executes against an object.
 */
namespace GALDALOR.Brix.Rules.Production
{
    public abstract class RuleAction : IRuleAction
    {
		public abstract string Expression { get; }
		
		public abstract void Execute(object o);
    }
}
