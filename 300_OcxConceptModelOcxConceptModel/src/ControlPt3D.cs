using OBBEBEX.One.Geometry;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Weighted NURBS control point in 3D space.
   /// </summary>
   public class ControlPt3D
   {
      /// <summary>
      ///  weight  weight of the control point
      /// </summary>
      public double Weight { get; set; }

      public Point3D Point { get; set; }
   }
}
