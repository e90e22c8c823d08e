/*
 * Per-material weight summary records. Longitudinal entries hold plate and stiffener area and
 * weight per metre side by side, and transverse entries hold a single weight.
 */
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent
{
    public class HgWeightSummary
    {
        public HgWeightSummary()
        {
        }

        /// <summary>
        /// All figures start at zero. The totals are recomputed from the stored values on each
        /// read, so a change to a plate or stiffener figure shows in them at once.
        /// </summary>
        public class WSMaterialLongitudinal
        {
            public WSMaterialLongitudinal(Material material)
            {
                Material = material;
                PlateArea = 0;
                PlateWeightPerMeter = 0;
                StiffenerArea = 0;
                StiffenerArea = 0;
            }

            public Material Material { get; set; }

            public double PlateArea { get; set; }
            public double PlateWeightPerMeter { get; set; }

            public double StiffenerArea { get; set; }
            public double StiffenerWeightPerMeter { get; set; }

            public double TotalArea { get { return PlateArea + StiffenerArea; } }
            public double TotalWeightPerMeter { get { return PlateWeightPerMeter + StiffenerWeightPerMeter; } }
        }

        /// <summary>
        /// Holds one accumulated weight per material, starting at zero.
        /// </summary>
        public class WSMaterialTransverse
        {
            public WSMaterialTransverse(Material material)
            {
                Material = material;
                Weight = 0;
            }

            public Material Material { get; set; }

            public double Weight { get; set; }
        }
    }
}
