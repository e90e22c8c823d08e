using OBBEBEX.ShipRules.PanelCalcComponent;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels
{
    /// <summary>
    /// Transverse Bulkhead version of the welding component
    /// </summary>
    public class TrvBhdPcWelding : IPcWelding
    {
        /// <summary>
        /// Get-only with no setter, so the value can't be changed after construction. Units are
        /// mixed across this type: F is in newtons and Lw in metres, while gaps, thicknesses and
        /// leg lengths are in millimetres. Convert before combining Lw with the others.
        /// WeightingType takes 2 for plate-to-plate and 1 for plate-to-profile.
        /// </summary>
        public string ConnectionId { get; }

        /// <summary>
        /// Plate-to-Plate (2) or Plate-to-Profile (1)
        /// </summary>
        public int WeldingType { get; set; }

        /// <summary>
        /// Actual external force transferred through the weld, [N]
        /// </summary>
        public double F { get; set; }

        /// <summary>
        /// Actual length of the weld region, [m]
        /// </summary>
        public double Lw { get; set; }

        /// <summary>
        /// The gap between a corrugation plate and tripping panel, [mm]
        /// </summary>
        public double T_gap { get; set; }

        /// <summary>
        /// The chord thickness, [mm]
        /// </summary>
        public double S_ctr { get; set; }

        /// <summary>
        /// Distance between center of weld and the edge of the chord, [mm]
        /// </summary>
        public double L_weld { get; set; }

        /// <summary>
        /// Legth of the weld (leg) dedicated to direct loading, [mm]
        /// </summary>
        public double L_leg_act_Direct { get; set; }

        /// <summary>
        /// Length of the weld (leg) dedicated to shear loading, [mm]
        /// </summary>
        public double L_leg_act_Shear { get; set; }
    }
}
