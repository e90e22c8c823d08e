/*
 * Presents several result storages as one read-only storage. Only ReadRows is supported; it runs
 * the same query on each storage in the order given and joins the rows. Every write member, the
 * group indexer and enumeration throw InvalidOperationException, and ReadBlockOfRows throws
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;

namespace GALDALOR.Nauticus.RuleInprocService.Calculations {
    public class MergedResultsStorageReader : IResultsStorage {
        private IResultsStorage[] _resultsStorages;
        /// <summary>
        /// A new GUID for each instance, not taken from any of the merged storages.
        /// </summary>
        public string Path { get; } = Guid.NewGuid().ToString();

        public MergedResultsStorageReader(params IResultsStorage[] resultsStorages) {
            _resultsStorages = resultsStorages;
        }

        public IEnumerable<object> ReadRows(string groupPath, string dataSetName, int keyColumnIndex, object keyValue, Type classType) {
            // Distinct drops rows that compare equal by Equals and keeps the first occurrence, so
            // a row returned by two storages appears once. The result is lazy, so the storages are
            // queried only when it is enumerated.
            return _resultsStorages.SelectMany(a => a.ReadRows(groupPath, dataSetName, keyColumnIndex, keyValue, classType)).Distinct();
        }

        [Obsolete]
        public IEnumerable<object> ReadBlockOfRows(string groupPath, string dataSetName, int rowIndexFirst, int rowCount, Type classType) {
            throw new NotImplementedException();
        }

        public void WriteRows(string groupPath, string dataSetName, IEnumerable<object> rows, int replaceKeyColumnIndex, object keyValue) {
            throw new InvalidOperationException("This storage is read only!");
        }

        public void AppendRows(string groupPath, string dataSetName, IEnumerable<object> rows) {
            throw new InvalidOperationException("This storage is read only!");
        }

        public void DeleteRows(string groupPath, string dataSetName, ulong fromRowIndex, ulong numberOfRows) {
            throw new InvalidOperationException("This storage is read only!");
        }

        public void OverwriteRows(string groupPath, string dataSetName, IEnumerable<object> rows, int rowIndexFirst) {
            throw new InvalidOperationException("This storage is read only!");
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public IEnumerator<IGroup> GetEnumerator() {
            throw new InvalidOperationException("This storage is read only!");
        }

        public IGroup this[string groupPath] {
            get { throw new InvalidOperationException("This storage is read only!"); }
        }

        /// <summary>
        /// Only drops the references; the merged storages themselves are not cleared.
        /// </summary>
        public void Clear() {
            _resultsStorages = null;
        }
    }
}
