using System.Collections.Generic;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Defines a NURBS spline curve in three-dimensional space.
   ///
   /// The coordinates of the curve are determined using the 'uKnots' and 'controlPt.point' vectors in the x,Y and Z axis.
   /// </summary>
   public class Nurbs3D : Nurbs
   {
      /// <summary>
      /// Defines the 3d control points for this spline
      /// </summary>
      public List<ControlPt3D> ControlPoints3D { get; set; }
   }
}
