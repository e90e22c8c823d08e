using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Defines a polyline in three-dimensional space.
   /// </summary>
   public class Line3D : Curve3DBase
   {
      /// <summary>
      ///  Defines the coordinates of the points in three-dimensional space, which define the start and end of the polyline.
      /// </summary>
      public List<Point3D> Points3D { get; set; }
   }
}
