/*
 * Describes one bucket of entries by its first and last index, its start position in a file, and
 * its entry and byte counts. The bucket is disposable and also has an explicit Close.
 */
using System;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISifBucketDefinition : IDisposable {
        ISifIndex FirstIndexInBucket { get; }
        ISifIndex LastIndexInBucket { get; }
        bool HasRepeatedIndex { get; }
        long StartPositionAtFile { get; }
        /// <summary>
        /// The maximal entry count is settable separately from the current counts, and the current
        /// counts can be set directly or incremented, with or without an index.
        /// </summary>
        int MaximalNumberOfEntriesInBucket { get; set; }
        int CurrentNumberOfEntriesInBucket { get; set; }
        int CurrentNumberOfBytesInBucket { get; set; }
        void IncrementCurrentNumberOfEntriesInBucket();
        void IncrementCurrentNumberOfEntriesInBucket(ISifIndex sifIndex);
        void UpdateMinMaxIndexIfNeeded(ISifIndex sifIndex);
        void Close();
    }
}
