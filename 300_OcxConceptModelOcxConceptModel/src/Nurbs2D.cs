using System.Collections.Generic;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Defines a NURBS spline curve in two-dimensional space.
   ///
   /// The coordinates of the curve are determined using the 'uKnots' and 'controlPt.point' vectors in the x and the Y axis.
   /// </summary>
   public class Nurbs2D : Nurbs
   {
      /// <summary>
      /// Defines the 2d control points for this spline
      /// </summary>
      public List<ControlPt2D> ControlPts { get; set; }
   }
}
