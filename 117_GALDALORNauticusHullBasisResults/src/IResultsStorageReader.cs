using System;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces
{
    /// <summary>
    /// Rows come back as untyped objects read using classType, so callers cast each row themselves.
    /// ReadRows selects rows by the value in one key column, matching how WriteRows replaces rows
    /// by key. Use it rather than ReadBlockOfRows, which is obsolete and needs row indexes that
    /// callers do not know.
    /// </summary>
    public interface IResultsStorageReader
    {
        /// <summary>
        /// Reads all rows of specified data set for specified key.
        /// </summary>
        /// <param name="groupPath">Grup name</param>
        /// <param name="dataSetName">Data set name</param>
        /// <param name="classType">Type of the class to be used for reading.</param>
        /// <param name="keyColumnIndex">Index of column which will be checked.</param>
        /// <param name="keyValue">Value for key.</param>
        /// <returns>Specified data set for specified key</returns>
        IEnumerable<object> ReadRows(string groupPath, string dataSetName, int keyColumnIndex, object keyValue, Type classType);

        /// <summary>
        /// Reads block of rows starting at <paramref name="rowIndexFirst"/> with specified <paramref name="rowCount"/>.
        /// </summary>
        /// <param name="groupPath">Grup name</param>
        /// <param name="dataSetName">Data set name</param>
        /// <param name="rowIndexFirst">Row index of first row being read.</param>
        /// <param name="rowCount">Number of rows which will be read starting with <paramref name="rowIndexFirst"/>.</param>
        /// <param name="classType">Type of the class to be used for reading.</param>
        /// <returns>Block of rows for specified parameters.</returns>
        [Obsolete("It's not used because client have no idea about indexes.")]
        IEnumerable<object> ReadBlockOfRows(string groupPath, string dataSetName, int rowIndexFirst, int rowCount, Type classType);
    }
}
