using GALDALOR.Commons.Graphics;
using QuantityTypes;

namespace GALDALOR.HydroD.GraphicsModel
{
    /// <summary>
    /// How panels (plates, solids, compartments) are drawn: face colours, shrink factor and edges.
    /// </summary>
    public class PanelStyle
    {
        public PanelStyle()
        {
        }

        public PanelStyle(Color color, Fraction shrinkFactor, bool showPlates, Color plateEdgeColor, double plateEdgeThickness, bool showPlateEdges, Color backColor)
        {
            Color = color;
            ShrinkFactor = shrinkFactor;
            ShowPlates = showPlates;
            PlateEdgeColor = plateEdgeColor;
            PlateEdgeThickness = plateEdgeThickness;
            ShowPlateEdges = showPlateEdges;
            BackColor = backColor;
        }

        public Color Color { get; set; }

        public Color BackColor { get; set; }

        public Fraction ShrinkFactor { get; set; }

        public bool ShowPlates { get; set; }

        public Color PlateEdgeColor { get; set; }

        public double PlateEdgeThickness { get; set; }

        public bool ShowPlateEdges { get; set; }

        public bool ShowPlateEdgesOnly { get; set; }
    }
}
