/*
 * Pairs a material's fixed identifier and name with settable plate and stiffener weights for that
 * material.
 */
using OBBEBEX.ShipRules.PanelCalcComponent;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels
{
    /// <summary>
    /// Implements a weight summary that tallies weights by material.
    /// </summary>
    public class TrvBhdWeightSummary : IPcWeightSummary
    {
        public TrvBhdWeightSummary(int materialId, string materialName)
        {
            MaterialId = materialId;
            MaterialName = materialName;
            // Weights start at zero, so a new summary reports no weight until a caller assigns
            // them.
            PlateWeight = 0;
            StiffenerWeight = 0;
        }

        public int MaterialId { get; }

        public string MaterialName { get; }

        public double PlateWeight { get; set; }

        public double StiffenerWeight { get; set; }
    }
}
