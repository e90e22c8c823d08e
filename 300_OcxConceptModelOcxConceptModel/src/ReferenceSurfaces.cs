using System.Collections.Generic;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Unbounded Geometric definitions, Unlimited surfaces , Surface Composites
   /// </summary>
   public class ReferenceSurfaces
   {
      /// <summary>
      /// Surface Product Element description
      /// </summary>
      public List<UnboundedGeometry> Surface { get; set; }

      /// <summary>
      /// Composite surfaces can be a combination of canonical surfaces, unbounded products as well as another composite surface
      /// </summary>
      public List<SurfaceCollection> SurfaceCollection { get; set; }
   }
}
