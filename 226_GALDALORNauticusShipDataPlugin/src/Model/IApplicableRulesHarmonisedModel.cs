/*
 * Harmonised-rule settings: the shared bulk carrier options plus a tanker type choice and a steel
 * coil load switch with its loads model.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Common;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public interface IApplicableRulesHarmonisedModel : IBulkCarrierOptions
    {
        BoundValueWithSelection<Tankers.Types> Tanker { get; }

        BooleanBoundValue SteelCoilLoadActive { get; }

        SteelCoilLoadsModel SteelCoilLoads { get; }
    }
}
