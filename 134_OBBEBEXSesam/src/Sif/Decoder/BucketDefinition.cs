/*
 * Typed bucket description that adds a first index, a last index and a repeated-index flag to the
 * file position and capacity kept by BucketDefinitionBase. The two constructors differ only in
 * whether the entry count starts at zero or at a given value.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class BucketDefinition<T> : BucketDefinitionBase
    {
        public BucketDefinition(long startPositionAtFile, int maximalNumberOfEntriesInBucket, T firstIndexInBucket, T lastIndexInBucket, bool hasRepeatedIndex = false)
            : base(startPositionAtFile, maximalNumberOfEntriesInBucket)
        {
            FirstIndexInBucket = firstIndexInBucket;
            LastIndexInBucket = lastIndexInBucket;
            // HasRepeatedIndex is false unless the caller passes true.
            HasRepeatedIndex = hasRepeatedIndex;
        }
        
        public BucketDefinition(long startPositionAtFile, int maximalNumberOfEntriesInBucket, int currentNumberOfEntriesInBucket, T firstIndexInBucket, T lastIndexInBucket, bool hasRepeatedIndex = false)
            : base(startPositionAtFile, maximalNumberOfEntriesInBucket, currentNumberOfEntriesInBucket)
        {
            FirstIndexInBucket = firstIndexInBucket;
            LastIndexInBucket = lastIndexInBucket;
            HasRepeatedIndex = hasRepeatedIndex;
        }

        /// <summary>
        /// Set once at construction, together with LastIndexInBucket, and read-only afterwards.
        /// </summary>
        public T FirstIndexInBucket { get; }
        
        public T LastIndexInBucket { get; }

        public bool HasRepeatedIndex { get; }

    }
}
