/*
 * Tank-rule settings: a tanker type selection and a heavy liquid value, without the bulk carrier
 * options.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Common;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public interface IApplicableRulesTankModel
    {
        BoundValueWithSelection<Tankers.Types> Tanker { get; }

        BoundValueWithSelection<double> HeavyLiquid { get; }
    }
}
