/*
 * Gives access to the applicable rules through one read-only property.
 */
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model
{
    public interface IApplicableRulesProvider
    {
        IApplicableRules ApplicableRules { get; }
    }
}
