using GALDALOR.Commons.Graphics;
using QuantityTypes;

namespace GALDALOR.HydroD.GraphicsModel
{
    /// <summary>
    /// How hydrostatic pressure load arrows are drawn.
    /// </summary>
    public class HydroPressureArrowStyle
    {
        public HydroPressureArrowStyle()
        {
        }

        public HydroPressureArrowStyle(Color color, int divisions, Length arrowDiameter, Length arrowLength)
        {
            Color = color;
            Divisions = divisions;
            ArrowDiameter = arrowDiameter;
            ArrowLength = arrowLength;
        }

        public Color Color { get; set; }

        public int Divisions { get; set; }

        public Length ArrowDiameter { get; set; }

        public Length ArrowLength { get; set; }
    }
}
