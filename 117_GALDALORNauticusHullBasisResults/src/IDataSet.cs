/*
 * A named data set that enumerates its rows as objects and has a settable display name.
 */
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces
{
    public interface IDataSet : IEnumerable<object>
    {
        string Name { get; }
        string DisplayName { get; set; }
    }
}
