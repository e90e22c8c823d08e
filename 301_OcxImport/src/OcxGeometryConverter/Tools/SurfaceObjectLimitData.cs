using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using OcxConceptModel.OcxConceptModel;
using BoundingBox = OcxReader.OcxConceptModel.BoundingBox;

namespace OcxImport.OcxGeometryConverter.Tools
{
    /// <summary>
    /// One limit of a surface object as converted from a limiting object: a limiting surface, a free-edge
    /// curve or a coordinate (expression in metres) with its restriction and plane.
    /// </summary>
    public class SurfaceObjectLimitData
    {
        public SurfaceObjectLimitData(CurveConcept curve)
        {
            Curve = curve;
            Restriction = GeometryRestrictions.Undefined;
            Plane = EnumIntersectPlane.Undefined;
        }

        public SurfaceObjectLimitData(SurfaceConceptBase surface)
        {
            Surface = surface;
            Restriction = GeometryRestrictions.Undefined;
            Plane = EnumIntersectPlane.Undefined;
        }

        public SurfaceObjectLimitData(string coordinate, EnumIntersectPlane plane)
        {
            Coordinate = coordinate;
            Restriction = GeometryRestrictions.Undefined;
            Plane = plane;
        }

        public SurfaceConceptBase Surface { get; }
        public CurveConcept Curve { get; }
        public string Coordinate { get; }
        public GeometryRestrictions Restriction { get; set; }
        public EnumIntersectPlane Plane { get; set; }
        public BoundingBox BoundingBox { get; set; }
        public ContourBounds ContourBounds { get; set; }
    }
}
