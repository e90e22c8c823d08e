using OBBEBEX.One.Geometry;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel
{
    /// <summary>
    /// Plane at a value along an axis, optionally offset and bounded.
    /// </summary>
    public class RefPlane : EntityBase
    {
        // Wrapper for the C# class generated from XSD, adding some things that are more convenient to have in C#
        public double Value { get; set; }
        /// <summary>
        /// Multiplied by 1000 and rounded when building LimitingObject id suffixes.
        /// </summary>
        public double Offset { get; set; }
        public PlaneTypeEnum IntersectPlane { get; set; }
        public BoundingBox BoundingBox { get; set; }        
    }
}
