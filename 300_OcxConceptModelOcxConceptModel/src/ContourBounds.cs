using System;
using OBBEBEX.One.Geometry;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Start and end of a structural item on its trace line.
   /// </summary>
   public class ContourBounds
   {
      /// <summary>
      ///   Contour start point in 3D that is used by connectivity algorithm to align free edge contours.
      /// </summary>
      public Point3D ContourStart { get; set; }

      /// <summary>
      ///   Contour end point in 3D that is used by connectivity algorithm to align free edge contours.
      /// </summary>
      public Point3D ContourEnd { get; set; }

      /// <summary>
      /// Assigned once per instance in the constructor and used as a suffix in limiting object
      /// identifiers.
      /// </summary>
      public Guid Guid { get; }

      public ContourBounds()
      {
         Guid = Guid.NewGuid();
      }
   }
}
