using System.Collections.Generic;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Defines the positions (attributes of an edge reference) containing a sequence of bounding features containing references
   /// to 3D curves and/or plane features(3D surface, point and 3D point pair sets) that are forming the overall bounding shape of the profile.
   ///
   /// Typically , the 'LimitedBy' property on plate from each Panel are altered during the Seam analysis, instead of the panels on the
   /// opposite side of the seam.
   /// </summary>
   public class LimitedBy
   {
      /// <summary>
      /// The planes describing this panel
      /// </summary>
      public List<LimitingObject> LimitingObjects { get; set; }
   }
}
