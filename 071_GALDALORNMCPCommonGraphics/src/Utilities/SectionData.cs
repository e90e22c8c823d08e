/*
 * Holds one chordwise station's position X and thickness values T, t and s.
 */
namespace GALDALOR.NMCP.Common.Graphics.Utilities
{
    public class SectionData
    {
        public double X { get; set; }
        public double s { get; set; }
        public double t { get; set; }
        public double T { get; set; }
    }
}
