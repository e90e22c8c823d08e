using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel
{
    /// <summary>
    /// Straight line given by its 3D points.
    /// </summary>
    public class Line3D : Curve3DBase
    {
        // Wrapper for the C# class generated from XSD, adding some things that are more convenient to have in C#
        public List<Point3D> Points3D { get; set; }
    }
}
