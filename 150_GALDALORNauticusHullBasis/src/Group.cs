/*
 * Holds the data sets of one group path keyed by name and creates an empty data set the first time
 * a name is asked for. Lookups therefore never fail, but every new name stays in the group.
 */
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.Basis
{
    public class Group : IGroup
    {
        #region IGroup Members

        private readonly Dictionary<string, DataSet> _dataSets = new Dictionary<string, DataSet>();
        private object lockDataSets = new object();

        public Group(string groupPath)
        {
            Path = groupPath;
        }

        public string Path { get; private set; }

        public DataSet this[string dataSetName]  
        {
            get
            {
                DataSet res = null;
                lock (lockDataSets)
                {
                    // The check and the insert happen under one lock, so two threads asking for
                    // the same new name get the same instance. Names are matched exactly and
                    // case-sensitively.
                    res = (_dataSets.ContainsKey(dataSetName)) ? _dataSets[dataSetName] : _dataSets[dataSetName] = new DataSet(dataSetName);
                }
                return res;
            }
        }
        #endregion

        #region IGroup Members

        IDataSet IGroup.this[string dataSetName]
        {
            get { return this[dataSetName]; }
        }

        #endregion

        #region IEnumerable<IDataSet> Members

        IEnumerator<IDataSet> IEnumerable<IDataSet>.GetEnumerator()
        {
            return _dataSets.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return _dataSets.Values.GetEnumerator();
        }

        #endregion
    }
}
