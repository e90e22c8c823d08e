/*
 * Declares unit lookup and quantity arithmetic for scripts; every quantity goes in and comes out
 * as an untyped object.
 */
namespace GALDALOR.Brix.Scripting
{
    using GALDALOR.BRIX.Rules.Scripting;

    public interface IScriptableQuantityProvider
    {
        object FindUnit(string unit);
        object Scale(object q, double f);
        object Multiply(object q1, object q2);
        object Divide(object q1, object q2);
        object Pow(object q, int n);
    }
}
