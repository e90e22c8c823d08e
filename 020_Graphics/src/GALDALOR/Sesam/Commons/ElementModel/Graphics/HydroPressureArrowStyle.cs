/*
 * Holds arrow display settings, a colour, diameter, division count and length, each read and
 * written through a property with no checks, so zero or negative sizes are kept.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.Sesam.Commons.ElementModel.Graphics
{
    public class HydroPressureArrowStyle
    {
        private Color color;

        private double diameter;

        private int divisions;

        private double length;

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public double Diameter
        {
            get { return diameter; }
            set { diameter = value; }
        }

        public int Divisions
        {
            get { return divisions; }
            set { divisions = value; }
        }

        public double Length
        {
            get { return length; }
            set { length = value; }
        }
    }
}
