using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
    /// <summary>
    /// Defines a polygonal curve in 3D.
    /// </summary>
    public class PolyLine3D : Curve3DBase
    {
        /// <summary>
        ///  Defines the coordinates of the points in three-dimensional space defines the start and end of the polyline.
        /// </summary>
        public List<Point3D> Points3D { get; set; }
    }
}
