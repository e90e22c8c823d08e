using GALDALOR.Commons.Graphics;

namespace GALDALOR.HydroD.GraphicsModel
{
    /// <summary>
    /// How beams are drawn: back and face colours, line thickness and whether they are shown.
    /// </summary>
    public class BeamStyle
    {
        public BeamStyle(Color backColor, Color color, double thickness, bool showBeams)
        {
            BackColor = backColor;
            Color = color;
            Thickness = thickness;
            ShowBeams = showBeams;
        }

        public Color BackColor { get; set; }

        public Color Color { get; set; }

        public double Thickness { get; set; }

        public bool ShowBeams { get; set; }
    }
}
