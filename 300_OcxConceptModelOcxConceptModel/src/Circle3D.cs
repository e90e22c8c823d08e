using OBBEBEX.One.Geometry;
using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Defines a circle in three-dimensional space.
   /// </summary>
   public class Circle3D : Curve3DBase
   {
      /// <summary>
      /// Defines the circle diameter.
      /// </summary>
      public double Diameter { get; set; }
      /// <summary>
      /// Defines the center of the circle.
      /// </summary>
      public Point3D Center { get; set; }
      /// <summary>
      /// Defines the vector normal to the circle. The direction defines the normal to the circle and the standard right hand rule anticlockwise sense of the circle.
      /// </summary>
      public Vector3D Normal { get; set; }
   }
}
