using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel
{
    /// <summary>
    /// Its points are held as Point3D although the polyline is two-dimensional.
    /// </summary>
    public class PolyLine2D : Curve3DBase
    {
        // Wrapper for the C# class generated from XSD, adding some things that are more convenient to have in C#
        public List<Point3D> Points2D { get; set; }
    }
}
