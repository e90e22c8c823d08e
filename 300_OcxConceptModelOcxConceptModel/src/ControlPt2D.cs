using OBBEBEX.One.Geometry;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Weighted NURBS control point; a 2D point is held in a Point3D.
   /// </summary>
   public class ControlPt2D
   {
      /// <summary>
      ///  weight  weight of the control point
      /// </summary>
      public double Weight { get; set; }

      /// <summary>
      /// control point
      /// </summary>
      public Point3D Point { get; set; }
   }
}
