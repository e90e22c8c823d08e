using System.Collections.Generic;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces
{
    /// <summary>
    /// Generates tickmarks for a number of elements in a list.
    /// Positions all the M numbers in the right order and positions far apart s.t.
    /// they are neither cluttered nor placed outside the grid.
    /// </summary>
    public interface ITickMarksGenerator
    {
        /// <summary>
        /// Adds the generated tick entries to resultList.
        /// </summary>
        void Generate(AxisGenerator axisGenerator, IAxisGeneratorSource axisGeneratorSource, IProfilePictureUnitAdapter profilePictureUnitAdapter, ICollection<AxisEntry> resultList);
    }
}
