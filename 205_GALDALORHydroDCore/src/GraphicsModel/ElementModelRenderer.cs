using System;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Commons.Graphics;
using QuantityTypes;
using LabelStyle = GALDALOR.Sesam.Commons.ElementModel.Graphics.LabelStyle;

namespace GALDALOR.HydroD.GraphicsModel
{
    /// <summary>
    /// Identifies an element across the super element hierarchy: its number, the type number of its super element and
    /// the hierarchy reference of the super element instance.
    /// </summary>
    public record struct ElementIdentifier(int ElementNumber, int SuperElementTypeNumber, int HierarchyReferenceNumber);

    /// <summary>
    /// How one kind of element (plates, solids, beams, point masses) is coloured and labelled.
    /// </summary>
    public abstract class ElementStyle
    {
        public delegate object ElementIndexedColorFunc(SuperElementHierarchyNode node, SuperElement superElement, Element element, int instance);

        public delegate string ElementLabelFunc(SuperElementHierarchyNode node, SuperElement superElement, Element element, int instance);

        public IndexedColorMap IndexedColorMap { get; set; }

        public ElementIndexedColorFunc IndexedColorFunction { get; set; }

        public ElementLabelFunc LabelFunction { get; set; }

        public LabelStyle LabelStyle { get; set; }
    }

    public class PanelStyle : ElementStyle
    {
        public PanelStyle()
        {
        }

        public PanelStyle(Color color, Fraction shrinkFactor, bool showPlates, Color plateEdgeColor, double plateEdgeThickness, bool showPlateEdges, Color backColor)
        {
            this.Color = color;
            this.ShrinkFactor = shrinkFactor;
            this.ShowPlates = showPlates;
            this.PlateEdgeColor = plateEdgeColor;
            this.PlateEdgeThickness = plateEdgeThickness;
            this.ShowPlateEdges = showPlateEdges;
            this.BackColor = backColor;
        }

        public Color FaceColor { get; set; }

        public Color FaceBackColor { get; set; }

        /// <summary>The front face colour (<see cref="FaceColor"/>).</summary>
        public Color Color { get => this.FaceColor; set => this.FaceColor = value; }

        /// <summary>The back face colour (<see cref="FaceBackColor"/>).</summary>
        public Color BackColor { get => this.FaceBackColor; set => this.FaceBackColor = value; }

        public Fraction ShrinkFactor { get; set; }

        public bool ShowPlates { get; set; }

        public Color PlateEdgeColor { get; set; }

        public double PlateEdgeThickness { get; set; }

        public bool ShowPlateEdges { get; set; }

        public bool ShowPlateEdgesOnly { get; set; }
    }

    public class BeamStyle : ElementStyle
    {
        public BeamStyle()
        {
        }

        public BeamStyle(Color backColor, Color color, double thickness, bool showAsWireframe)
        {
            this.BackColor = backColor;
            this.Color = color;
            this.Thickness = thickness;
            this.ShowAsWireframe = showAsWireframe;
        }

        public Color BackColor { get; set; }

        public Color Color { get; set; }

        public double Thickness { get; set; }

        public bool ShowAsWireframe { get; set; }
    }

    public class PointMassStyle : ElementStyle
    {
        public PointMassStyle()
        {
        }

        public PointMassStyle(Color pointMassColor, int pointMassDivisions, Length pointMassDiameter, Color color, Color backColor)
        {
            this.PointMassColor = pointMassColor;
            this.PointMassDivisions = pointMassDivisions;
            this.PointMassDiameter = pointMassDiameter;
            this.Color = color;
            this.BackColor = backColor;
        }

        public Color PointMassColor { get; set; }

        public int PointMassDivisions { get; set; }

        public Length PointMassDiameter { get; set; }

        public Color Color { get; set; }

        public Color BackColor { get; set; }

        /// <summary>The number of divisions of the spheres (<see cref="PointMassDivisions"/>).</summary>
        public int Divisions { get => this.PointMassDivisions; set => this.PointMassDivisions = value; }

        /// <summary>The diameter of the spheres in metres (<see cref="PointMassDiameter"/>).</summary>
        public double Diameter { get => this.PointMassDiameter.ConvertTo(Length.Metre); set => this.PointMassDiameter = value * Length.Metre; }
    }

    public class NodeStyle
    {
        public delegate string NodeLabelFunc(SuperElementHierarchyNode node, SuperElement superElement, Node n);

        public NodeLabelFunc LabelFunction { get; set; }

        public LabelStyle LabelStyle { get; set; }
    }

    public class HydroPressureArrowStyle
    {
        public HydroPressureArrowStyle()
        {
        }

        public HydroPressureArrowStyle(Color color, int divisions, Length arrowDiameter, Length arrowLength)
        {
            this.Color = color;
            this.Divisions = divisions;
            this.ArrowDiameter = arrowDiameter;
            this.ArrowLength = arrowLength;
        }

        public Color Color { get; set; }

        public int Divisions { get; set; }

        public Length ArrowDiameter { get; set; }

        public Length ArrowLength { get; set; }

        /// <summary>The diameter of the arrows in metres.</summary>
        public double Diameter => this.ArrowDiameter.ConvertTo(QuantityTypes.Length.Metre);

        /// <summary>The length of the arrows in metres.</summary>
        public double Length => this.ArrowLength.ConvertTo(QuantityTypes.Length.Metre);
    }

    /// <summary>
    /// The scene model of a finite element model: which kinds of element are shown, in which styles, for which load
    /// case and through which element filter. It holds the settings the concepts give it; the visualization view's
    /// renderer draws the elements from them.
    /// </summary>
    public class ElementModelRenderer : CompositeModel
    {
        public ElementModelRenderer(IGraphicsFactory factory)
            : base(factory)
        {
        }

        public SuperElementModel Model { get; set; }

        public BeamStyle BeamStyle { get; set; } = new BeamStyle();

        public PanelStyle PlateStyle { get; set; } = new PanelStyle();

        public PanelStyle SolidStyle { get; set; } = new PanelStyle();

        public PointMassStyle PointMassStyle { get; set; } = new PointMassStyle();

        public NodeStyle NodeStyle { get; set; } = new NodeStyle();

        public HydroPressureArrowStyle HydroPressureArrowStyle { get; set; } = new HydroPressureArrowStyle();

        public bool ShowBeams { get; set; }

        public bool ShowBeamsAsWireframe { get; set; }

        public bool ShowPlates { get; set; }

        public bool ShowPointMasses { get; set; }

        public bool ShowSolids { get; set; }

        public bool ShowHydroPressureArrows { get; set; }

        public double LineThicknessScaling { get; set; } = 1;

        public bool ShowNodes { get; set; }

        /// <summary>
        /// Only the nodes of beams that pass <see cref="BeamsForNodesFilter"/> are drawn.
        /// </summary>
        public bool ShowOnlyNodesConnectedToBeams { get; set; }

        public bool ShowBeamNodeLabels { get; set; }

        /// <summary>
        /// Draws the model lifted a little towards the viewer, so it shows in front of surfaces it lies on.
        /// </summary>
        public bool IsEyeLiftSet { get; set; }

        public Func<SuperElementHierarchyNode, SuperElement, Element, bool> BeamsForNodesFilter { get; set; }

        /// <summary>
        /// The placements the model is drawn in besides its own: its mirror images (see AddSymmetryTransforms).
        /// </summary>
        public System.Collections.Generic.IList<OBBEBEX.One.Geometry.Matrix3D> SymmetryTransforms { get; } = new System.Collections.Generic.List<OBBEBEX.One.Geometry.Matrix3D>();

        /// <summary>
        /// Also draws the mirror images of the model about the planes x = 0 (YZ) and y = 0 (XZ).
        /// </summary>
        public void AddSymmetryTransforms(bool symmetryYZ, bool symmetryXZ)
        {
            if (symmetryYZ)
            {
                this.SymmetryTransforms.Add(OBBEBEX.One.Geometry.Matrix3D.Scaling(-1, 1, 1));
            }

            if (symmetryXZ)
            {
                this.SymmetryTransforms.Add(OBBEBEX.One.Geometry.Matrix3D.Scaling(1, -1, 1));
            }

            if (symmetryYZ && symmetryXZ)
            {
                this.SymmetryTransforms.Add(OBBEBEX.One.Geometry.Matrix3D.Scaling(-1, -1, 1));
            }
        }

        /// <summary>
        /// Which elements are drawn; null draws all.
        /// </summary>
        public Func<SuperElementHierarchyNode, SuperElement, Element, bool> ElementFilter { get; set; }

        /// <summary>
        /// The load case whose hydro pressures are drawn (0: none).
        /// </summary>
        public int LoadCase { get; private set; }

        public void SetLoadCase(int loadCase)
        {
            this.LoadCase = loadCase;
        }
    }
}
