/*
 * Contract for looking up a results storage by its path string.
 */
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;

namespace GALDALOR.Nauticus.Hull.Basis
{
    public interface IResolveResultsStorage
    {
        IResultsStorage Resolve(string path);
    }
}
