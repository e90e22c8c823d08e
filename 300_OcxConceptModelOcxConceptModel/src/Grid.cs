using System.Collections.Generic;
using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
    /// <summary>
    /// Grid made of spacing groups that are used to build the vessel grid.
    /// </summary>
    public class Grid : DescriptionBase
    {
        /// <summary>
        /// This is the root element of the Grid input needed to build the VesselGrid
        /// </summary>
        public List<GridSpacingSystem> SpacingGroup { get; set; }
    }
}
