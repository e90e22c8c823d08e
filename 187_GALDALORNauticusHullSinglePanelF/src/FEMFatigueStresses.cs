/*
 * Holds the stress components, including membrane parts, of one element for one load condition and
 * load case. FEMFatigueStressTransformation rotates these values in place.
 */
namespace GALDALOR.Nauticus.Hull.SinglePanelFatigueModel
{
    public class FEMFatigueStresses
    {
        public string LoadCondition { get; set; }
        public string LoadCase { get; set; }
        public double sigX { get; set; }
        public double sigY { get; set; }
        public double tauXY { get; set; }
        public double tauXZ { get; set; }
        public double tauYZ { get; set; }
        public double sigXmemb { get; set; }
        public double sigYmemb { get; set; }
        public double tauXYmemb { get; set; }

    }
}
