using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Coordinate system defined via a Transformation
   /// </summary>
   public class CoordinateSystem : EntityBase
   {
      /// <summary>
      /// Transformation from this system to the global system
      /// </summary>
      public Transformation Transformation { get; set; }
      /// <summary>
      /// Indicates whether this coordinate system is global or local. Only one true coordinate system is allowed per owner object
      /// </summary>
      public bool IsGlobal { get; set; }

      /// <summary>
      /// Frame tables and vessel grid that are placed in this coordinate system.
      /// </summary>
      public FrameTables FrameTables { get; set; }
      public VesselGrid VesselGrid { get; set; }

   }
}
