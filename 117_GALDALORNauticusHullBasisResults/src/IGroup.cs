/*
 * A group at a path that enumerates its data sets and looks them up by name.
 */
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces
{
    public interface IGroup : IEnumerable<IDataSet>
    {
        string Path { get; }
        IDataSet this[string dataSetName] { get; }
    }
}
