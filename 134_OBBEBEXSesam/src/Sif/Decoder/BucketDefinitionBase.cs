/*
 * Describes a fixed-capacity bucket of equal-sized entries that starts at a file offset. It tracks
 * how many entries are filled so that GetPosition gives the offset for the next entry. Capacity is
 * fixed once constructed, while the entry count can change through its setter or through
 * IncrementCurrentNumberOfEntriesInBucket.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class BucketDefinitionBase
    {
        private readonly int _maximalNumberOfEntriesInBucket;

        public BucketDefinitionBase(long startPositionAtFile, int maximalNumberOfEntriesInBucket)
        {
            StartPositionAtFile = startPositionAtFile;
            _maximalNumberOfEntriesInBucket = maximalNumberOfEntriesInBucket;
            CurrentNumberOfEntriesInBucket = 0;
        }

        public BucketDefinitionBase(long startPositionAtFile, int maximalNumberOfEntriesInBucket, int currentNumberOfEntriesInBucket)
        {
            StartPositionAtFile = startPositionAtFile;
            _maximalNumberOfEntriesInBucket = maximalNumberOfEntriesInBucket;
            CurrentNumberOfEntriesInBucket = currentNumberOfEntriesInBucket;
        }
        
        public long StartPositionAtFile { get; }

        public int MaximalNumberOfEntriesInBucket { get => _maximalNumberOfEntriesInBucket;
                                                    // Capacity is read-only in practice: assigning it
                                                    // always throws.
                                                    set => throw new System.NotImplementedException("BucketDefinition.BucketDefinitionBase.MaximalNumberOfEntriesInBucket - no setter available."); }

        public int CurrentNumberOfEntriesInBucket { get; set; }

        /// <summary>
        /// Offset of the entry after the last filled one. For example, a start of 1000, 3 entries
        /// and a size of 8 give 1024. The int count is widened to long before multiplying.
        /// </summary>
        public long GetPosition(long sizeBucketType)
        {
            return StartPositionAtFile + CurrentNumberOfEntriesInBucket * sizeBucketType;
        }

        public void IncrementCurrentNumberOfEntriesInBucket()
        {
            // No bound check here; the count can pass MaximalNumberOfEntriesInBucket.
            CurrentNumberOfEntriesInBucket++;
        }

    }
}
