using System.Collections.Generic;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Wraps the weighted control points of a spline.
   /// </summary>
   public class ControlPoint3DList
   {
      /// <summary>
      /// The 3D position of control points that govern the shape of spline.
      /// </summary>
      public List<ControlPt3D> ControlPoints3D { get; set; }
   }
}
