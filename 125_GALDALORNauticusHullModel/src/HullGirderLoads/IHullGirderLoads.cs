/*
 * Returns the load curve whose row a curve description's filter selects.
 */
namespace GALDALOR.Nauticus.Hull.Model.HullGirderLoads
{
    public interface IHullGirderLoads
    {
        ILoadCurve GetCurve(ICurveDescription curveDescription);
    }
}
