/*
 * Holds beam drawing settings on top of the shared element style: fill and back colours, a section
 * division count, and wireframe colour and thickness.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.Sesam.Commons.ElementModel.Graphics
{
    public class BeamStyle : ElementStyle
    {
        private Color backColour;

        private Color color;

        /// <summary>
        /// Every setter stores its value unchecked, so zero or negative divisions and thicknesses
        /// are kept as given.
        /// </summary>
        private int sectionDivisions;

        private Color wireframeColor;
        private double wireframeThickness;

        public Color BackColor
        {
            get { return backColour; }
            set { backColour = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public int SectionDivisions
        {
            get { return sectionDivisions; }
            set { sectionDivisions = value; }
        }

        public Color WireframeColor
        {
            get { return wireframeColor; }
            set { wireframeColor = value; }
        }

        public double WireframeThickness
        {
            get { return wireframeThickness; }
            set { wireframeThickness = value; }
        }
    }
}
