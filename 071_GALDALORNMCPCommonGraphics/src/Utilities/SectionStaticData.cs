/*
 * Holds one chordwise station's chord fraction c and its Curl and Thickness factors.
 */
namespace GALDALOR.NMCP.Common.Graphics.Utilities
{
    public class SectionStaticData
    {
        public double c { get; set; }
        public double Curl { get; set; }
        public double Thickness { get; set; }
    }
}
