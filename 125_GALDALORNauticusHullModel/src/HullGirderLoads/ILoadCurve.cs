/*
 * Reads user or rule curve values at a position; reports user definition.
 */
namespace GALDALOR.Nauticus.Hull.Model.HullGirderLoads
{
    public interface ILoadCurve
    {
        double GetValueAt(double xPosition);
        double GetRuleValueAt(double xPosition);
        bool IsUserDefined();
    }
}
