using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{

    /// <summary>
    /// Defines a polygonal curve in 2D.
    /// </summary>
    public class PolyLine2D : Curve3DBase
    {
        /// <summary>
        ///  Defines the coordinates of the points in two-dimensional space defines the start and end of the polyline. The points are defined such that the coordinates lie in the global XY plane.
        /// </summary>
        public List<Point3D> Points2D { get; set; }
    }
}
