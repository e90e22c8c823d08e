/*
 * Implements IResultsStorage over a set of storage path strings, keeping those paths and giving
 * itself a fresh GUID as Path. Every read, write, indexer and enumeration member throws
 * NotImplementedException. Only Path and Clear return without throwing.
 */
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using System;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.RuleInprocService.Calculations
{
    class RudderResultsStorageReader : IResultsStorage
    {
        private string[] _resultsStorages;
        /// <summary>
        /// Each instance gets a new GUID, unrelated to the paths passed in.
        /// </summary>
        public string Path { get; } = Guid.NewGuid().ToString();

        /// <summary>
        /// The params array is kept as given; passing no paths yields an empty array.
        /// </summary>
        public RudderResultsStorageReader(params string[] resultsStorages)
        {
            _resultsStorages = resultsStorages;
        }

        public IEnumerable<object> ReadRows(string groupPath, string dataSetName, int keyColumnIndex, object keyValue, Type classType)
        {
            throw new NotImplementedException();
        }

        public IGroup this[string groupPath] => throw new NotImplementedException();

        public void AppendRows(string groupPath, string dataSetName, IEnumerable<object> rows)
        {
            throw new NotImplementedException();
        }

        public void DeleteRows(string groupPath, string dataSetName, ulong fromRowIndex, ulong numberOfRows)
        {
            throw new NotImplementedException();
        }

        public IEnumerator<IGroup> GetEnumerator()
        {
            throw new NotImplementedException();
        }

        public void OverwriteRows(string groupPath, string dataSetName, IEnumerable<object> rows, int rowIndexFirst)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<object> ReadBlockOfRows(string groupPath, string dataSetName, int rowIndexFirst, int rowCount, Type classType)
        {
            throw new NotImplementedException();
        }

        public void WriteRows(string groupPath, string dataSetName, IEnumerable<object> rows, int replaceKeyColumnIndex, object keyValue)
        {
            throw new NotImplementedException();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Drops the path list; no stored results are touched.
        /// </summary>
        public void Clear()
        {
            _resultsStorages = null;
        }
    }
}
