/*
 * Represents one named dataset inside a group and reads its rows through the group's storage each
 * time it is enumerated. Construction only checks for nulls and records the name and owning group,
 * so no stored data is touched until GetEnumerator runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;

namespace GALDALOR.Nauticus.Hull.Basis
{
    public class DataSet: IDataSet
    {
        private readonly Group _group;

        public DataSet(string dataSetName, Group group)
        {
            if (dataSetName == null)
            {
                throw new System.ArgumentNullException("dataSetName");
            }

            if (group == null)
            {
                throw new System.ArgumentNullException("group");
            }

            this.Name = dataSetName;

            // DisplayName starts equal to the name but stays settable, while Name is fixed after
            // construction.
            DisplayName = dataSetName;

            this._group = group;
        }

        public string Name { get; private set; }

        public string DisplayName { get; set; }

        public IEnumerator<object> GetEnumerator()
        {
            // Each enumeration issues a fresh read of the whole dataset, so two enumerations can
            // see different rows if storage changed in between.
            return _group.ResultsStorage.ReadRows(_group.Path, Name).Cast<object>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
