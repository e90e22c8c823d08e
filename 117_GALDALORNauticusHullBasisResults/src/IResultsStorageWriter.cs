using System;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces
{
    /// <summary>
    /// WriteRows is the only member here not marked obsolete. It writes rows under a key held in
    /// replaceKeyColumnIndex, so the same column index and key value should later be passed to
    /// ReadRows. Group paths may nest with '/', as in 'group/subGroup'. Failures are declared as
    /// ResultsStorageException. The obsolete members must still be implemented, and calls to them
    /// are flagged. The index-based ones depend on row positions callers do not know. DeleteRows
    /// takes ulong indexes, while OverwriteRows takes an int.
    /// </summary>
    public interface IResultsStorageWriter
    {
        /// <summary>
        /// Writes rows to <paramref name="groupPath"/> and <paramref name="dataSetName"/>.
        /// </summary>
        /// <param name="groupPath">Group path e.g. 'group' or 'group/subGroup'</param>
        /// <param name="dataSetName">Data set name</param>
        /// <param name="rows">Data which will be written.</param>
        /// <param name="keyValue">Value for key</param>
        /// <param name="replaceKeyColumnIndex">Column used for evaluation of replace key.</param>
        /// <exception cref="ResultsStorageException"></exception>
        void WriteRows(string groupPath, string dataSetName, IEnumerable<object> rows, int replaceKeyColumnIndex, object keyValue);        

       /// <summary>
       /// Appends rows to <paramref name="groupPath"/> and <paramref name="dataSetName"/>.
       /// </summary>
       /// <param name="groupPath">Group path e.g. 'group' or 'group/subGroup'</param>
       /// <param name="dataSetName">Data set name</param>
       /// <param name="rows">Data which will be written.</param>
       /// <exception cref="ResultsStorageException"></exception>
        [Obsolete("It's not used because corresponding item in GUI is collapsed.")]
        void AppendRows(string groupPath, string dataSetName, IEnumerable<object> rows);
        
        /// <summary>
        /// Deletes rows starting at <paramref name="fromRowIndex"/> of <paramref name="groupPath"/> and <paramref name="dataSetName"/>.
        /// </summary>
        /// <param name="groupPath">Group path e.g. 'group' or 'group/subGroup'</param>
        /// <param name="dataSetName">Data set name</param>
        /// <param name="fromRowIndex">Index of first row to delete.</param>
        /// <param name="numberOfRows">Number of rows which will be deleted staring at <paramref name="fromRowIndex"/>.</param>
        /// <exception cref="ResultsStorageException"></exception>
        [Obsolete("It's not used because corresponding item in GUI is collapsed.")]
        void DeleteRows(string groupPath, string dataSetName, ulong fromRowIndex, ulong numberOfRows);

        /// <summary>
        /// Overwrites old data in <paramref name="groupPath"/> and <paramref name="dataSetName"/>, starting at <paramref name="rowIndexFirst"/> for <paramref name="rows"/> count.
        /// </summary>
        /// <param name="groupPath">Group path e.g. 'group' or 'group/subGroup'</param>
        /// <param name="dataSetName">Data set name</param>
        /// <param name="rows">Data which will be written.</param>
        /// <param name="rowIndexFirst">Index of first row to overwrite.</param>
        [Obsolete("It's not used beacause client have no idea about indexes.")]
        void OverwriteRows(string groupPath, string dataSetName, IEnumerable<object> rows, int rowIndexFirst);
    }
}
