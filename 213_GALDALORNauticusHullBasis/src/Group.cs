/*
 * Addresses one group path within a storage object and hands out dataset views for names under
 * that path. A DataSet reads back through this group's ResultsStorage and Path, so the group is
 * only a path holder and keeps no rows itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;

namespace GALDALOR.Nauticus.Hull.Basis
{
    public class Group: IGroup
    {
        public ResultDBStorage ResultsStorage { get; private set; }

        public string Path { get; private set; }

        public Group(ResultDBStorage resultsStorage, string groupPath)
        {
            if (resultsStorage == null)
            {
                throw new System.ArgumentNullException("resultsStorage");
            }

            if (groupPath == null)
            {
                throw new System.ArgumentNullException("groupPath");
            }

            this.ResultsStorage = resultsStorage;

            this.Path = groupPath;
        }

        public IDataSet this[string dataSetName]
        {
            get
            {
                // Nothing is looked up or cached here, so every access creates a new DataSet, even
                // for a name with no stored data. A null name makes the DataSet constructor throw
                // ArgumentNullException.
                return new DataSet(dataSetName, this);
            }
        }

        public IEnumerator<IDataSet> GetEnumerator()
        {
            throw new NotImplementedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
