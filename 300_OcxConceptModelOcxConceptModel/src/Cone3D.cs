using OBBEBEX.One.Geometry;
using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Defines a truncated cone
   /// </summary>
   public class Cone3D : SurfaceBase
   {
      /// <summary>
      /// Defines the position of the cone Origin
      /// </summary>
      public Point3D Origin { get; set; }
      /// <summary>
      /// Defines the position of the cone Tip
      /// </summary>
      public Point3D Tip { get; set; }
      /// <summary>
      /// Defines the radius of the base Origin
      /// </summary>
      public double BaseRadius { get; set; }
      /// <summary>
      /// Defines the radius of the base Tip
      /// </summary>
      public double TipRadius { get; set; }
   }
}
