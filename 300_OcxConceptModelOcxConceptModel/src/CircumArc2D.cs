using OBBEBEX.One.Geometry;
using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Defines a circular arc defined by three points on its circumference. 
   /// </summary>
   public class CircumArc2D : Curve3DBase
   {
      /// <summary>
      /// Defines the start coordinates of the circular arc.
      /// The point lies on the global XY plane (Z-coordinate is zero).  
      /// </summary>
      public Point3D Start { get; set; }
      /// <summary>
      /// Defines a point lying on the circumference of the circular arc.
      /// </summary>
      public Point3D Intermediate { get; set; }
      /// <summary>
      /// Defines the end coordinates of the circular arc.
      /// The point lies on the global XY plane (Z-coordinate is zero).  
      /// </summary>
      public Point3D End { get; set; }
   }
}
