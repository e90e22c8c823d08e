using System;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    using OBBEBEX.Sesam.SifApi.Core;

    /// <summary>This class is used at 'Read Environment' it is followed by data that points to the actual data that represents an index and possible the number of times the index occur at the 'container top level - VAL section'.<see cref="BucketDefinitionBase"/></summary>
    public class SifBucketDefinition : BucketDefinitionBase, ISifBucketDefinition 
    {
        /// <summary>
        /// Holds bucket values read back from the file; the bounds and the repeat flag are fixed
        /// once constructed.
        /// </summary>
        public SifBucketDefinition(long startPositionAtFile, int maximalNumberOfEntriesInBucket, int currentNumberOfEntriesInBucket, int currentNumberOfBytesInBucket, ISifIndex firstIndexInBucket, ISifIndex lastIndexInBucket, bool hasRepeatedIndex = false)
            : base(startPositionAtFile, maximalNumberOfEntriesInBucket, currentNumberOfEntriesInBucket)
        {
            this.CurrentNumberOfBytesInBucket = currentNumberOfBytesInBucket;
            this.FirstIndexInBucket = firstIndexInBucket;
            this.LastIndexInBucket = lastIndexInBucket;
            this.HasRepeatedIndex = hasRepeatedIndex;
        }

        public ISifIndex FirstIndexInBucket { get;  }

        public ISifIndex LastIndexInBucket { get; }
        public bool HasRepeatedIndex { get; }

        public int CurrentNumberOfBytesInBucket { get; set; }

        /// <summary>
        /// not fully implemented
        /// </summary>
        public void IncrementCurrentNumberOfEntriesInBucket(ISifIndex sifIndex)
        {
            // Instances are read-only, so counting entries is not supported and always throws.
            throw new NotImplementedException("SifBucketDefinition.IncrementCurrentNumberOfEntriesInBucket");
        }

        /// <summary>
        /// not fully implemented
        /// </summary>
        public void UpdateMinMaxIndexIfNeeded(ISifIndex sifIndex)
        {
            // The bounds cannot change after construction, so this always throws.
            throw new NotImplementedException("SifBucketDefinition.UpdateMinMaxIndexIfNeeded");
        }

        public void Close()
        {
            
        }

        public void Dispose()
        {
            this.Close();
        }
    }
}
