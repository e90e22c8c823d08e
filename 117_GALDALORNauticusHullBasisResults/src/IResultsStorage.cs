/*
 * Combines writing, reading and browsing of stored results, and adds a Clear operation.
 */
namespace GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces
{
    public interface IResultsStorage : IResultsStorageWriter, IResultsStorageReader, IResults
    {
        void Clear();
    }
}
