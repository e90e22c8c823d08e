using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{

   /// <summary>
   /// Defines a circle passing through three points
   /// </summary>
   public class CircumCircle3D : Curve3DBase
   {
      /// <summary>
      /// Defines three points lying in the global XY plane through which the circle passes. The circle is defined as the circle passing through the three points. 
      /// </summary>
      public List<Point3D> Positions { get; set; }
   }
}
