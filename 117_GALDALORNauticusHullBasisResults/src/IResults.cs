/*
 * A results root at a path that enumerates its groups and looks them up by group path.
 */
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces
{
    public interface IResults : IEnumerable<IGroup>
    {
        string Path { get; }
        IGroup this[string groupPath] { get; }
    }
}
