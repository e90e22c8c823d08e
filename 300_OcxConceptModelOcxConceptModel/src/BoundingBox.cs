using System;
using OBBEBEX.One.Geometry;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Describes a rectangular cuboid extent
   /// </summary>
   public class BoundingBox
   {
      /// <summary>
      /// Each instance gets a new GUID, so a bounding box read twice gets two different
      /// identifiers.
      /// </summary>
      public BoundingBox()
      {
         Guid = Guid.NewGuid();
      }

      /// <summary>
      /// Defines the minimum point of the bounding box
      /// </summary>
      public Point3D Min { get; set; }
      /// <summary>
      /// Defines the maximum point of the bounding box
      /// </summary>
      public Point3D Max { get; set; }
      /// <summary>
      /// The GUID is set only in the constructor and becomes part of limiting object identifiers.
      /// </summary>
      public Guid Guid { get; }
   }
}
