namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;

    using OBBEBEX.Sesam.SifApi.Core;

    /// <summary>
    /// The bucket file adm core.
    /// </summary>
    /// <typeparam name="TU">
    /// Double or double[]
    /// </typeparam>
    /// <typeparam name="TV">
    /// ISifCard or double[]
    /// </typeparam>
    public class SifBucketFileAdmCore<TU, TV>
    {
        #region Fields

        /// <summary>
        /// The first id.
        /// </summary>
        protected ISifIndex FirstId;

        /// <summary>
        /// The last id.
        /// </summary>
        protected ISifIndex LastId;

        /// <summary>
        /// The first position.
        /// </summary>
        protected long FirstPosition;

        /// <summary>
        /// The number of entries in bucket.
        /// </summary>
        protected int NumberOfEntriesInBucket;

        /// <summary>
        /// The maximal number of entries in a bucket.
        /// </summary>
        protected readonly int MaximalNumberOfEntriesInABucket;

        /// <summary>
        /// The maximal data size in memory.
        /// </summary>
        protected readonly int MaximalDataSizeInMemory;

        /// <summary>
        /// The total number of entries.
        /// </summary>
        protected int TotalNumberOfEntries;

        /// <summary>
        /// The sif bucket definitions.
        /// </summary>
        protected readonly SortedDictionary<ISifBucketDefinitionIndex, ISifBucketDefinition> SifBucketDefinitions;

        /// <summary>
        /// The data in memory lru queue.
        /// </summary>
        protected readonly Lazy<PriorityQueue<ISifIndex>> DataInMemoryLruQueue = new Lazy<PriorityQueue<ISifIndex>>();

        /// <summary>
        /// The data in memory.
        /// </summary>
        protected readonly Lazy<SortedDictionary<ISifIndex, TU>> DataInMemory = new Lazy<SortedDictionary<ISifIndex, TU>>();

        /// <summary>
        /// The data in memory list.
        /// </summary>
        protected readonly Lazy<SortedDictionary<ISifIndex, List<TV>>> DataInMemoryList = new Lazy<SortedDictionary<ISifIndex, List<TV>>>();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SifBucketFileAdmCore{TU,TV}"/> class.
        /// </summary>
        /// <param name="maximalNumberOfEntriesInABucket">
        /// The maximal number of entries in a bucket.
        /// </param>
        /// <param name="maximalDataSizeInMemory">
        /// The maximal data size in memory.
        /// </param>
        public SifBucketFileAdmCore(int maximalNumberOfEntriesInABucket, int maximalDataSizeInMemory)
        {
            this.IsComplete = false;
            this.NumberOfEntriesInBucket = 0;
            this.MaximalNumberOfEntriesInABucket = maximalNumberOfEntriesInABucket;
            this.MaximalDataSizeInMemory = maximalDataSizeInMemory;
            this.TotalNumberOfEntries = 0;

            // The comparer decides how a single index key (id, id) finds the bucket whose range
            // holds it.
            this.SifBucketDefinitions = new SortedDictionary<ISifBucketDefinitionIndex, ISifBucketDefinition>(
                new SifBucketDefinitionComparer());

            // Buckets made by CreateBucket are placed one after another starting at offset 0.
            this.FirstFilePositionInBucketStructure = 0;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether is complete.
        /// </summary>
        public bool IsComplete { get; protected set; }

        /// <summary>
        /// Gets the get data in memory.
        /// </summary>
        public SortedDictionary<ISifIndex, TU> GetDataInMemory => this.DataInMemory.Value;

        /// <summary>
        /// Gets the get bucket definitions.
        /// </summary>
        public SortedDictionary<ISifBucketDefinitionIndex, ISifBucketDefinition> GetBucketDefinitions => this.SifBucketDefinitions;

        /// <summary>
        /// Gets the first file position in bucket structure.
        /// </summary>
        public long FirstFilePositionInBucketStructure { get; private set; }

        /// <summary>
        /// Gets the total number of entries in bucket structure.
        /// </summary>
        public int TotalNumberOfEntriesInBucketStructure => this.TotalNumberOfEntries;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The create bucket.
        /// </summary>
        /// <param name="first">
        /// The first.
        /// </param>
        /// <param name="last">
        /// The last.
        /// </param>
        /// <param name="numberOfEntries">
        /// The number of entries.
        /// </param>
        public virtual void CreateBucket(ISifIndex first, ISifIndex last, int numberOfEntries)
        {
            // Bucket size in bytes is the entry count times the index package size of the last
            // index; for example 50 entries of 24 bytes give 1200.
            long bucketSize = numberOfEntries * last.SizeOfIndexPackage();

            ISifBucketDefinition sifBucketDefinition = SifBucketDefinitionFactory.Create(
                this.FirstFilePositionInBucketStructure,
                numberOfEntries,
                numberOfEntries,
                (int)bucketSize,
                first,
                last,
                false);

            this.SifBucketDefinitions.Add(SifBucketDefinitionIndexFactory.Create(first, last), sifBucketDefinition);

            // The next bucket begins right after this one.
            this.FirstFilePositionInBucketStructure += bucketSize;
            this.TotalNumberOfEntries += numberOfEntries;
        }

        /// <summary>
        /// The create buckets.
        /// </summary>
        /// <param name="unorderedList">
        /// The unordered list.
        /// </param>
        public virtual void CreateBuckets(Dictionary<ISifIndex, long[]> unorderedList)
        {
            // Entries are sorted by index first, so every bucket covers a contiguous range.
            SortedList<ISifIndex, long[]> orderedList = new SortedList<ISifIndex, long[]>(unorderedList);

            long currentIndexPosition = 0;
            // The size of the last, partly filled bucket; for example 250 entries with a maximum
            // of 100 give buckets of 100, 100 and 50.
            int restNum = orderedList.Count % this.MaximalNumberOfEntriesInABucket;

            bool isSinStructure = false;
            int position = 0;

            ISifIndex firstInBucket = null;

            int foundSize = 0;

            foreach (KeyValuePair<ISifIndex, long[]> pair in orderedList)
            {
                this.StoreBucketInformation(pair);
                position++;

                // A bucket is marked as a binary structure when any of its entries has a first
                // value above 1; the flag is cleared again for each bucket.
                if (!isSinStructure && pair.Value[0] > 1L)
                {
                    isSinStructure = true;
                }

                // position is 1-based, so (position - 1) % max == 0 marks a bucket's first entry,
                // also for a maximum of 1.
                if ((position - 1) % this.MaximalNumberOfEntriesInABucket == 0)
                {
                    firstInBucket = pair.Key;
                    foundSize = 0;
                }

                // Bucket size is the sum of index package sizes, so mixed index sizes are handled
                // entry by entry.
                foundSize += (int)pair.Key.SizeOfIndexPackage();

                // A bucket is closed only when it is full or the last entry has been read.
                if (position % this.MaximalNumberOfEntriesInABucket != 0 && position != orderedList.Count)
                {
                    continue;
                }

                ISifIndex lastInBucket = pair.Key;

                int bucketMaximumSize = this.MaximalNumberOfEntriesInABucket;
                if (restNum > 0 && position == orderedList.Count)
                {
                    bucketMaximumSize = restNum;
                }

                ISifBucketDefinition sifBucketBucketDefinition = SifBucketDefinitionFactory.Create(
                    currentIndexPosition,
                    bucketMaximumSize,
                    bucketMaximumSize,
                    foundSize,
                    firstInBucket,
                    lastInBucket,
                    isSinStructure);

                this.SifBucketDefinitions.Add(
                    SifBucketDefinitionIndexFactory.Create(firstInBucket, lastInBucket),
                    sifBucketBucketDefinition);
                currentIndexPosition += foundSize;
                isSinStructure = false;
            }

            // Replaces rather than adds to the total, so entries counted by CreateBucket are
            // overwritten.
            this.TotalNumberOfEntries = position;
        }

        /// <summary>
        /// The start new bucket.
        /// </summary>
        protected void StartNewBucket()
        {
            // The byte size is the entry count times the index package size of the last index,
            // as in CreateBucket.
            ISifBucketDefinition sifBucketDefinition = SifBucketDefinitionFactory.Create(
                this.FirstPosition,
                this.NumberOfEntriesInBucket,
                this.NumberOfEntriesInBucket,
                (int)(this.NumberOfEntriesInBucket * this.LastId.SizeOfIndexPackage()),
                this.FirstId,
                this.LastId,
                false);

            this.SifBucketDefinitions.Add(SifBucketDefinitionIndexFactory.Create(this.FirstId, this.LastId), sifBucketDefinition);
            // Only the open bucket counter is reset; TotalNumberOfEntries keeps counting across
            // buckets.
            this.NumberOfEntriesInBucket = 0;
        }

        /// <summary>
        /// The store bucket information.
        /// </summary>
        /// <param name="kvp">
        /// The kvp.
        /// </param>
        /// <exception cref="NotImplementedException">
        /// Method is expected to be overridden
        /// </exception>
        protected virtual void StoreBucketInformation(KeyValuePair<ISifIndex, long[]> kvp)
        {
            // Classes that call CreateBuckets have to override this; SifBucketFileAdmBase does.
            throw new NotImplementedException("NotImplementedException -- SifBucketFileAdmCore.StoreBucketInformation");
        }

        #endregion
    }
}
