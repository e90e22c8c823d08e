using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.Interfaces
{
    /// <summary>
    /// Read-only view of the positions a calculation consumes.
    /// </summary>
    public interface IGirdersAndBulkheadsFacade
    {
        /// <summary>
        /// Users typically define a number of targets (full girders, web or spans). All positions should be specified in full girder reference.
        /// This property should return a list of all positions required as input for the calculations
        /// </summary>
        IEnumerable<IGirderPosition> GirderPositions { get; }
    }
}
