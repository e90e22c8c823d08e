/*
 * Supplies the row filter string that selects exactly one load curve.
 */
namespace GALDALOR.Nauticus.Hull.Model.HullGirderLoads
{
    public interface ICurveDescription
    {
        string GetFilter();
    }
}
