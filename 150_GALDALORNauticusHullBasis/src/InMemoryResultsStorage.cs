/*
 * Keeps results in memory as groups keyed by path, each holding data sets keyed by name. WriteRows
 * and ReadRows strip double quotes from both names, turn null into an empty string and cut
 * trailing slashes off the group path. They then go through the group and data set indexers, which
 * create missing entries, before calling the data set's Write or Read. Reading a name that was
 * never written therefore creates an empty group and data set and returns no rows. Block reads,
 * appends, deletes and overwrites throw NotImplementedException.
 */
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.Basis
{
    public class InMemoryResultsStorage : IResultsStorage, IResultsStorageWriter, IResultsStorageReader
    {
        public string Path { get; private set; }
        private object lockGroups = new object();
        private readonly Dictionary<string, Group> _groups = new Dictionary<string, Group>();

        #region Constructor

        /// <summary>
        /// Only a null path is rejected; an empty string is accepted and kept as Path.
        /// </summary>
        public InMemoryResultsStorage(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            Path = path;
        }
        #endregion

        public Group this[string groupPath]
        {
            get
            {
                Group res = null;
                lock (lockGroups)
                {
                    // Creates and keeps a group on first request under the lock. The path is used
                    // exactly as passed, so "a/" and "a" are one group only for callers that trim
                    // first, as WriteRows and ReadRows do.
                    res = (_groups.ContainsKey(groupPath)) ? _groups[groupPath] : _groups[groupPath] = new Group(groupPath);
                }
                return res;
            }
        }

        #region IResults Members

        IGroup IResults.this[string groupPath]
        {
            get { return this[groupPath]; }
        }

        #endregion

        #region IResultsStorageWriter Members

        public void WriteRows(
            string groupPath,
            string dataSetName,
            IEnumerable<object> rows,
            int replaceKeyColumnIndex,
            object keyValue)
        {
            // Example: "\"Hull/Frames/\"" becomes "Hull/Frames/" here and "Hull/Frames" after
            // trimming. The data set name loses its quotes but keeps any slashes.
            string groupPathClean = groupPath?.Replace("\"", "") ?? string.Empty;
            string dataSetNameClean = dataSetName?.Replace("\"", "") ?? string.Empty;
            this[TrimmedGroupPath(groupPathClean)][dataSetNameClean].Write(rows, replaceKeyColumnIndex, keyValue);
        }

        #endregion

        #region IResultsStorageReader Members

        public IEnumerable<object> ReadRows(string groupPath, string dataSetName, int keyColumnIndex, object keyValue, Type classType)
        {
            string groupPathClean = groupPath?.Replace("\"", "") ?? string.Empty;
            string dataSetNameClean = dataSetName?.Replace("\"", "") ?? string.Empty;
            // Returns whatever DataSet.Read returns, which is the data set's own live list when no
            // usable key is given.
            return this[TrimmedGroupPath(groupPathClean)][dataSetNameClean].Read(keyColumnIndex, keyValue);
        }

        public IEnumerable<object> ReadBlockOfRows(string groupPath, string dataSetName, int rowIndexFirst, int rowCount, Type classType)
        {
            throw new NotImplementedException();
        }

        public void AppendRows(string groupPath, string dataSetName, IEnumerable<object> rows)
        {
            throw new NotImplementedException();
        }

        public void DeleteRows(string groupPath, string dataSetName, ulong fromRowIndex, ulong numberOfRows)
        {
            throw new NotImplementedException();
        }

        public void OverwriteRows(string groupPath, string dataSetName, IEnumerable<object> rows, int rowIndexFirst)
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// Removes every trailing slash, e.g. "a//" gives "a" and "/" gives an empty path.
        /// </summary>
        private static string TrimmedGroupPath(string groupPath)
        {
            return groupPath.TrimEnd('/');
        }

        #region IEnumerable<IGroup> Members

        IEnumerator<IGroup> IEnumerable<IGroup>.GetEnumerator()
        {
            return _groups.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return _groups.Values.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Drops all groups, and with them their data sets and rows; Path is kept.
        /// </summary>
        public void Clear()
        {
            _groups.Clear();
        }


    }
}
