using System.Collections.Generic;
using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
    /// <summary>
    /// Defines a NURBS spline surface in three-dimensional space. The coordinates of the curve are determined 
    /// using the 'uKnots', 'vKnots' and 'controlPt.point' vectors in the x,Y and Z axis.
    /// </summary>
    public class NurbsSurface : SurfaceBase
    {
        /// <summary>
        /// Define 3d control points for this spline
        /// </summary>
        public List<ControlPt3D> ControlPoints3D { get; set; }
        /// <summary>
        ///   U-direction Knot values.  ( The definition of 'knot', 'knot vector', 'knot values' and 'spline control points' of a NURBS-curve or surface are e.g.
        ///   described in Alan Watt: 'Fundamentals of 3D computer graphics', Addison-Wesley Publishing Company.)
        /// </summary>
        public List<double> UKnotVector { get; set; }
        /// <summary>
        ///   V-direction Knot values.  ( The definition of 'knot', 'knot vector', 'knot values' and 'spline control points' of a NURBS-curve or surface are e.g.
        ///   described in Alan Watt: 'Fundamentals of 3D computer graphics', Addison-Wesley Publishing Company.)
        /// </summary>
        public List<double> VKnotVector { get; set; }
        /// <summary>
        ///  NURBS properties in U direction of the surface
        /// </summary>
        public NurbsProperties UNurbsProperties { get; set; }
        /// <summary>
        ///  NURBS properties in V direction of the surface
        /// </summary>
        public NurbsProperties VNurbsProperties { get; set; }
        /// <summary>
        /// Information whether the surface is plane or curved
        /// </summary>
        public bool IsPlane { get; set; }
    }
}
