using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces
{
    /// <summary>
    /// Enumerates untyped rows like IDataSet, but can narrow them to one x position; the column
    /// holding x comes from the caller or from metadata.
    /// </summary>
    public interface IDataSetFilter : IEnumerable<object>
    {
        /// <summary>
        /// Obtains data set for specified x position.
        /// </summary>
        /// <param name="xPosInmm">X position in mm</param>
        /// <param name="xPosColumnIndex">Index of column within IDataSet which should be searched for specified x position</param>
        /// <returns></returns>
        IDataSet GetDataSetForXPosition(double xPosInmm, int xPosColumnIndex);

        /// <summary>
        /// Obtains column number for x position from metadata.
        /// </summary>
        /// <returns>Column number if data set is filtered, otherwise null.</returns>
        int? GetColumnNumberForXPosFromMetaData();
    }
}
