/*
 * A declaration that evaluates to true or false for an object.
 */
namespace GALDALOR.Brix.Rules.Production
{
    public interface IRulePremise : IDeclaration
    {
        bool Evaluate(object o);
    }
}
