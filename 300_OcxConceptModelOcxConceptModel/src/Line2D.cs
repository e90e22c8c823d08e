using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Defines a polyline in two-dimensional space.
   /// </summary>
   public class Line2D : Curve3DBase
   {
      /// <summary>
      /// Defines the coordinates of the points in two-dimensional space, which defines the start and end of the polyline. Points are defined such that the coordinates are in the global XY plane.
      /// </summary>
      public List<Point3D> Points2D { get; set; }
   }
}
