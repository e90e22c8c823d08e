/*
 * Holds a shared, lock-guarded map from path to results storage, so storages can be registered,
 * looked up, and removed one at a time or all at once. Lookups return null for unknown paths,
 * which the fallback resolver turns into a default storage. The constructor is public, so separate
 * instances with their own maps can exist besides Instance.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;

namespace GALDALOR.Nauticus.Hull.Basis
{
    public class ResultsStorageService : IResolveResultsStorage
    {
        public ResultsStorageService()
        {
        }

        public static ResultsStorageService Instance
        {
            get { return _instance; }
        }

        private readonly Dictionary<string, IResultsStorage> _resultsStorages = new Dictionary<string, IResultsStorage>();
        private readonly object _resultsStoragesLock = new object();

        public void Register(IResultsStorage resultsStorage)
        {
            lock (_resultsStoragesLock)
            {
                // The key is the storage's own Path, so registering a second storage with the same
                // path makes Add throw, and so does a null path.
                _resultsStorages.Add(resultsStorage.Path, resultsStorage);
            }
        }

        public IResultsStorage Resolve(string path)
        {
            lock (_resultsStoragesLock)
            {
                // An unregistered path gives null rather than an exception.
                return _resultsStorages.ContainsKey(path) ? _resultsStorages[path] : null;
            }
        }

        public void Unregister(string path)
        {
            lock (_resultsStoragesLock)
            {
                if (_resultsStorages.ContainsKey(path))
                {
                    _resultsStorages.Remove(path);
                }
            }
        }

        public void UnregisterAll()
        {
            lock (_resultsStoragesLock)
            {
                _resultsStorages.Clear();
            }
        }

        private static readonly ResultsStorageService _instance = new ResultsStorageService();
    }
}
