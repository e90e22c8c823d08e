/*
 * Holds one coefficient Value against two text bounds, Over and NotExceeding.
 */
namespace GALDALOR.HydroD.HydroModeling
{
    public class CustomHeightCoefficient
    {
        public string Over { get; set; }

        public string NotExceeding { get; set; }
        
        public double Value { get; set; }
    }
}
