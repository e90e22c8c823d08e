namespace OcxConceptModel.OcxConceptModel
{

   /// <summary>
   /// DocumentHeader provides generic information about the OcxConceptModel file, e.g.: visualization data, author, etc.
   /// </summary>
   public class DocumentHeader
   {
      /// <summary>
      /// Timestamp
      /// </summary>
      public string TimeStamp { get; set; }
      /// <summary>
      /// Name of the document, e.g.: file name
      /// </summary>
      public string Name { get; set; }
      /// <summary>
      ///  Author of the document
      /// </summary>
      public string Author { get; set; }
      /// <summary>
      /// Organization that the author hails from
      /// </summary>
      public string Organization { get; set; }
      /// <summary>
      /// Source application version
      /// </summary>
      public string ApplicationVersion { get; set; }
      /// <summary>
      /// Source system identifier
      /// </summary>
      public string OriginatingSystem { get; set; }

      /// <summary>
      /// (PTR)[60-? BYTE],PN points to the document information text field minimum size 60 characters
      /// </summary>
      public string Documentation { get; set; }
   }
}
