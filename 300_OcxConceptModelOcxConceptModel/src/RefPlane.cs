using OcxConceptModel.OcxConceptModel.Attributes;
using OcxConceptModel.OcxConceptModel.Enums;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Datum feature reference, relative or absolute. Absolute applies when ReferenceFrame is missing.
   /// </summary>
   public class RefPlane : EntityBase
   {
      /// <summary>
      /// Offset or FRS position value
      /// </summary>
      public double Value { get; set; }
      /// <summary>
      /// Defines the offset value along the normal unit vector of the plane, from 0,0,0 origin
      /// </summary>
      public double Offset { get; set; }
      /// <summary>
      /// Type of standard plane direction
      /// </summary>
      public PlaneTypeEnum IntersectPlane { get; set; }
      /// <summary>
      /// Bounding box identifier
      /// </summary>
      public BoundingBox BoundingBox { get; set; }
      /// <summary>
      /// Geometry item proximity bounds
      /// </summary>
      public ContourBounds ContourBounds { get; set; }
   }
}
