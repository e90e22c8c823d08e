using GALDALOR.Commons.Graphics;
using QuantityTypes;

namespace GALDALOR.HydroD.GraphicsModel
{
    /// <summary>
    /// How point masses are drawn: a sphere of the given diameter and divisions, and the solid colours.
    /// </summary>
    public class PointMassStyle
    {
        public PointMassStyle()
        {
        }

        public PointMassStyle(Color pointMassColor, int pointMassDivisions, Length pointMassDiameter, Color color, Color backColor)
        {
            PointMassColor = pointMassColor;
            PointMassDivisions = pointMassDivisions;
            PointMassDiameter = pointMassDiameter;
            Color = color;
            BackColor = backColor;
        }

        public Color PointMassColor { get; set; }

        public int PointMassDivisions { get; set; }

        public Length PointMassDiameter { get; set; }

        public Color Color { get; set; }

        public Color BackColor { get; set; }
    }
}
