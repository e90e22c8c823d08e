using System.Collections.Generic;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Stiffener that runs along one or more edge curves given by reference.
   /// </summary>
   public class EdgeReinforcement : StiffenerBase
   {
      /// <summary>
      /// Points to the curve along which the edge reinforcement is made
      /// </summary>
      public List<OcxItemPtr> EdgeCurveRef { get; set; }
   }
}
