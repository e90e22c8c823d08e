using System.Collections.Generic;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Spatial structure aggregation and arrangement of Marine Structure Systems, spatial and construction (SubComponents)
   /// </summary>
   public class Arrangement : Attributes.DescriptionBase
   {
      /// <summary>
      /// Header that describes a specific style for navigation and presentation to support organisation, traceability and analysis, and may include the choice of top level node
      /// </summary>
      public string Header { get; set; }
      /// <summary>
      /// A set of zones and decks defining the vertically aggregated primary arrangement based on spatial separation of a ship
      /// </summary>
      public List<Compartments.Compartment> Compartment { get; set; }
      /// <summary>
      /// Space defined by an aggregation of grid lines
      /// </summary>
      public List<Compartments.PhysicalSpace> PhysicalSpace { get; set; }
   }
}
