using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// A corner of a surface load polygon: its position and the pressure there.
    /// </summary>
    public class PressurePoint
    {
        public PressurePoint(Vector position, double pressure)
        {
            Position = position;
            Pressure = pressure;
        }

        public Vector Position { get; set; }

        public double Pressure { get; set; }

        /// <summary>The traction there, for loads that act along the surface.</summary>
        public double Traction { get; set; }
    }
}
