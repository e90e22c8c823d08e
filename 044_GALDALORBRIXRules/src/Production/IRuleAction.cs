/*
 * A declaration that can also be executed against an object.
 */
namespace GALDALOR.Brix.Rules.Production
{
    public interface IRuleAction : IDeclaration
    {
        void Execute(object o);
    }
}
