/*
 * Selects whether a plot axis is scaled linearly or logarithmically.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public enum AxisType
    {
        Linear = 0,
        Logarithmic = 1
    }
}
