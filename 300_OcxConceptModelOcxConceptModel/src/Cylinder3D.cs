using OBBEBEX.One.Geometry;
using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Defines a truncated cylinder, optionally restricted by a height.
   /// </summary>
   public class Cylinder3D : SurfaceBase
   {
      /// <summary>
      /// Defines the position of the cylinder origin.
      /// </summary>
      public Point3D Origin { get; set; }
      /// <summary>
      /// Defines the axis of the cylinder. Directionality of this vector is the top of the axis.
      /// </summary>
      public Vector3D Axis { get; set; }
      /// <summary>
      /// Defines the radius of the cylinder.
      /// </summary>
      public double Radius { get; set; }
      /// <summary>
      /// Defines the height of the cylinder. The height is measured from the plane containing the 'Origin', oriented along the 'Axis'.
      /// </summary>
      public double Height { get; set; }
   }
}
