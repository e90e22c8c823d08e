#pragma warning disable 1591
// The elements and attributes of the AVEVA hull XML export that AvevaXmlFile and AvevaCurveReader read, as XmlSerializer
// reads them: coordinates and lengths in millimetres, 2D points in the panel's own (U, V) plane.

namespace GALDALOR.Commons.ImportExport.Model {
    using System.Xml.Serialization;

    public class ShipBlock {
        /// <summary>
        /// Each PlanePanel or CurvedPanel element becomes one entry of this array, in document
        /// order, typed PlanePanelT or CurvedPanelT. The two kinds may be interleaved.
        /// </summary>
        [XmlElement("PlanePanel", typeof(PlanePanelT))]
        [XmlElement("CurvedPanel", typeof(CurvedPanelT))]
        public object[] Items { get; set; }
    }

    public class PlanePanelT {
        [XmlAttribute] public string ObjId { get; set; }
        /// <summary>
        /// The attribute is parsed as an enum by its XML name; a value that no member matches makes
        /// deserialization fail.
        /// </summary>
        [XmlAttribute] public PlanePanelTInstance Instance { get; set; }
        public ModelRefT ModelRef { get; set; }
        public CoordSysT CoordSys { get; set; }
        public Extent3dT Extent { get; set; }
        public PlaneBoundaryT Boundary { get; set; }

        /// <summary>
        /// Groups come back in document order, and one panel may contain several groups of the same
        /// kind. Every member of a group shares the group's Material.
        /// </summary>
        [XmlElement("PlaneSeamGroup", typeof(PlaneSeamGroupT))]
        [XmlElement("PlanePlateGroup", typeof(PlanePlateGroupT))]
        [XmlElement("PlaneStiffenerGroup", typeof(PlaneStiffenerGroupT))]
        [XmlElement("PlaneHoleGroup", typeof(PlaneHoleGroupT))]
        [XmlElement("PlaneFaceplateGroup", typeof(PlaneFaceplateGroupT))]
        [XmlElement("PlaneBracketGroup", typeof(PlaneBracketGroupT))]
        public object[] Items { get; set; }
    }

    public class CurvedPanelT {
        [XmlAttribute] public string ObjId { get; set; }
        /// <summary>
        /// Curved panels reuse the plane panel's Instance enum.
        /// </summary>
        [XmlAttribute] public PlanePanelTInstance Instance { get; set; }
        public Extent3dT Extent { get; set; }

        [XmlElement("CurvedPlateGroup", typeof(CurvedPlateGroupT))]
        [XmlElement("CurvedStiffenerGroup", typeof(CurvedStiffenerGroupT))]
        public object[] Items { get; set; }
    }

    public class ModelRefT {
        /// <summary>
        /// Parsed as a CompTypeT enum value; an unknown name makes deserialization fail like
        /// Instance does.
        /// </summary>
        [XmlAttribute] public CompTypeT CompType { get; set; }
        [XmlAttribute] public int CompId { get; set; }
    }

    public class Point3dT {
        [XmlAttribute] public double X { get; set; }
        [XmlAttribute] public double Y { get; set; }
        [XmlAttribute] public double Z { get; set; }
    }

    public class CoordSysT {
        public Point3dT Origin { get; set; }
        public Point3dT Uaxis { get; set; }
        /// <summary>
        /// Both axes use the same Point3dT type as Origin.
        /// </summary>
        public Point3dT Waxis { get; set; }
    }

    public class Extent3dT {
        public Point3dT Min { get; set; }
        public Point3dT Max { get; set; }
    }

    public class Contour2dT {
        /// <summary>
        /// A contour is its start point followed by segments, each of which ends at its Node2d. For
        /// example, a start at (0,0) followed by segments ending at (1000,0) and (1000,500) traces
        /// two edges.
        /// </summary>
        public Contour2dTSegment2dNode2d StartPoint2d { get; set; }
        [XmlElement("Segment2d")] public Contour2dTSegment2d[] Segment2d { get; set; }
    }

    public class Contour2dTSegment2d {
        /// <summary>
        /// Amplitude2d is optional and stays null when the segment element has none.
        /// </summary>
        public Contour2dTSegment2dAmplitude2d Amplitude2d { get; set; }
        public Contour2dTSegment2dNode2d Node2d { get; set; }
    }

    /// <summary>
    /// This one node type serves contour start points, segment ends and limit start points.
    /// </summary>
    public class Contour2dTSegment2dNode2d {
        [XmlAttribute] public double U { get; set; }
        [XmlAttribute] public double V { get; set; }
    }

    public class Contour2dTSegment2dAmplitude2d {
        [XmlAttribute] public double U { get; set; }
        [XmlAttribute] public double V { get; set; }
    }

    public class PlaneBoundaryT {
        public Contour2dT SimpleContour { get; set; }
        /// <summary>
        /// Each Limit element becomes one array entry; with no Limit elements the array stays null.
        /// </summary>
        [XmlElement("Limit")] public PlaneBoundaryTLimit[] Limit { get; set; }
    }

    /// <summary>A limit of the panel boundary, or of a plate, where ModelRef names the boundary limit or seam it lies on.</summary>
    public class PlaneBoundaryTLimit {
        [XmlAttribute] public int CompId { get; set; }
        public ModelRefT ModelRef { get; set; }
        public Contour2dTSegment2dNode2d StartPoint2d { get; set; }
    }

    public class MaterialT {
        [XmlAttribute] public string Grade { get; set; }
        /// <summary>
        /// A decimal keeps the written digits exactly, so "12.5" reads as 12.5 rather than a binary
        /// approximation.
        /// </summary>
        [XmlAttribute] public decimal Thickness { get; set; }
        public BarShapeT BarShape { get; set; }
    }

    public class BarShapeT {
        [XmlAttribute] public string BarType { get; set; }
        /// <summary>The bar's dimensions separated by spaces: web height and thickness, flange breadth and thickness.</summary>
        [XmlAttribute] public string Parameters { get; set; }
    }

    public class PlaneSeamGroupT {
        [XmlElement("Seam")] public PlaneSeamT[] Seam { get; set; }
    }

    public class PlaneSeamT {
        [XmlAttribute] public int CompId { get; set; }
        public Contour2dT Trace { get; set; }
    }

    /// <summary>
    /// All plates in the group share this Material, so plates of another grade or thickness come in
    /// another group.
    /// </summary>
    public class PlanePlateGroupT {
        public MaterialT Material { get; set; }
        [XmlElement("Plate")] public PlanePlateT[] Plate { get; set; }
    }

    public class PlanePlateT {
        [XmlAttribute] public string Name { get; set; }
        [XmlElement("Limit")] public PlaneBoundaryTLimit[] Limit { get; set; }
    }

    public class PlaneStiffenerGroupT {
        public MaterialT Material { get; set; }
        [XmlElement("Stiffener")] public PlaneStiffenerT[] Stiffener { get; set; }
    }

    /// <summary>
    /// Stiffeners inherit CompId and Trace from PlaneSeamT, and XmlSerializer fills inherited
    /// properties as well.
    /// </summary>
    public class PlaneStiffenerT : PlaneSeamT {
        [XmlAttribute] public double Inclination { get; set; }
        public WebT Web { get; set; }
    }

    public class WebT {
        public CoordSysT CoordSys { get; set; }
    }

    public class PlaneHoleGroupT {
        public HoleShapeT HoleShape { get; set; }
        [XmlElement("Hole")] public PlaneHoleT[] Hole { get; set; }
    }

    public class HoleShapeT {
        [XmlAttribute] public string HoleType { get; set; }
    }

    public class PlaneHoleT {
        public Contour2dT Contour { get; set; }
    }

    public class PlaneFaceplateGroupT {
        public MaterialT Material { get; set; }
        /// <summary>
        /// Faceplates reuse PlaneSeamT, so each one carries only a CompId and a Trace; its material
        /// comes from the group.
        /// </summary>
        [XmlElement("Faceplate")] public PlaneSeamT[] Faceplate { get; set; }
    }

    public class PlaneBracketGroupT {
        public MaterialT Material { get; set; }
        [XmlElement("Bracket")] public PlaneBracketT[] Bracket { get; set; }
    }

    public class PlaneBracketT {
        [XmlAttribute] public string Name { get; set; }
        public CoordSysT CoordSys { get; set; }
        public Contour2dT SimpleContour { get; set; }
    }

    public class CurvedPlateGroupT {
        public MaterialT Material { get; set; }
        [XmlElement("Plate")] public CurvedPlateT[] Plate { get; set; }
    }

    /// <summary>A curved plate as rows (strips) of points on its surface.</summary>
    public class CurvedPlateT {
        [XmlAttribute] public string Name { get; set; }
        /// <summary>
        /// The surface nests two levels: FacetSurface holds Strip elements, and each Strip holds
        /// Point elements. NestingLevel 1 applies the Point name to the inner arrays. For example,
        /// one Strip containing two Point elements reads as a single row of two points.
        /// </summary>
        [XmlArrayItem("Strip", typeof(FacetSurfaceTStripRowPoint[]))]
        [XmlArrayItem("Point", typeof(FacetSurfaceTStripRowPoint), NestingLevel = 1)]
        public FacetSurfaceTStripRowPoint[][] FacetSurface { get; set; }
    }

    public class FacetSurfaceTStripRowPoint {
        [XmlAttribute] public double U { get; set; }
        [XmlAttribute] public double V { get; set; }
        [XmlAttribute] public double W { get; set; }
    }

    public class CurvedStiffenerGroupT {
        public MaterialT Material { get; set; }
        [XmlElement("Stiffener")] public CurvedStiffenerT[] Stiffener { get; set; }
    }

    public class CurvedStiffenerT {
        public Trace3dT Trace { get; set; }
    }

    public class Trace3dT {
        /// <summary>
        /// Built like Contour2dT, but in three coordinates U, V, W and without amplitudes: a start
        /// point followed by segments ending at their Node3d.
        /// </summary>
        public FacetSurfaceTStripRowPoint StartPoint3d { get; set; }
        [XmlElement("Segment3d")] public Trace3dTSegment3d[] Segment3d { get; set; }
    }

    public class Trace3dTSegment3d {
        public FacetSurfaceTStripRowPoint Node3d { get; set; }
    }

    public class ShellT { }

    public class TrussT { }

    public class BeamT { }

    public enum EnumImportSideOptions {
        BothSides,
        Portside,
        StarboardSide,
    }
}
