namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Reference to external geometry
   /// </summary>
   public class ExternalGeometryRef
   {
      /// <summary>
      /// External reference
      /// </summary>
      public string ExternalRef { get; set; }
      /// <summary>
      ///  Defines the geometry format of the geometry referenced with the ExtRef tag
      /// </summary>
      public string GeometryFormat { get; set; }
   }
}
