/*
 * Thresholds read by ElementModelInfo.Validate: metrics above the five maximum or tolerance
 * values, or below the two minimum values, are reported.
 */
namespace GALDALOR.HydroD.HydroModeling
{
    public class ElementValidationOptions
    {
        public double FlatnessTolerance { get; set; }
        public double MaximumAngle { get; set; }
        public double MaximumAspectRatio { get; set; }
        public double MaximumFreeRelativeChordHeight { get; set; }
        public double MinimumAngle { get; set; }
        public double MinimumEdgeLength { get; set; }
        public double RelativeJacobiTolerance { get; set; }
    }
}
