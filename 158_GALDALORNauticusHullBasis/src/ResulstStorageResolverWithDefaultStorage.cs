/*
 * Wraps another resolver so that a lookup by path still yields something when the inner resolver
 * returns null, by calling a supplied factory instead.
 */
using System;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;

namespace GALDALOR.Nauticus.Hull.Basis
{
    public class ResulstStorageResolverWithDefaultStorage : IResolveResultsStorage
    {
        private readonly IResolveResultsStorage _service;
        private readonly Func<IResultsStorage> _createDefaultStorage;

        public ResulstStorageResolverWithDefaultStorage(IResolveResultsStorage service, Func<IResultsStorage> createDefaultStorage)
        {
            if (service == null)
            {
                throw new ArgumentNullException(nameof(service));
            }

            if (createDefaultStorage == null)
            {
                throw new ArgumentNullException(nameof(createDefaultStorage));
            }

            _service = service;
            _createDefaultStorage = createDefaultStorage;
        }

        public IResultsStorage Resolve(string path)
        {
            // The factory is invoked on each miss and never on a hit, and whatever it returns,
            // even null, is passed back.
            return _service.Resolve(path) ?? _createDefaultStorage();
        }
    }
}
