namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System;
    using System.Collections.Generic;

    using OBBEBEX.Sesam.SifApi.Core;

    /// <summary>
    /// The bucket file core.
    /// </summary>
    /// <typeparam name="TU">
    /// Double or double[]
    /// </typeparam>
    /// <typeparam name="TV">
    /// ISifCard or double[]
    /// </typeparam>
    public class SifBucketFileCore<TU, TV>
    {
        #region Fields

        /// <summary>
        /// The first position.
        /// </summary>
        protected long FirstPosition;

        /// <summary>
        /// The number of entries in bucket.
        /// </summary>
        protected int NumberOfEntriesInBucket;

        /// <summary>
        /// The maximal data size in memory.
        /// </summary>
        protected readonly int MaximalDataSizeInMemory;

        /// <summary>
        /// The total number of entries.
        /// </summary>
        protected int TotalNumberOfEntries;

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
        /// Initializes a new instance of the <see cref="SifBucketFileCore{TU,TV}"/> class.
        /// </summary>
        /// <param name="maximalDataSizeInMemory">
        /// The maximal data size in memory.
        /// </param>
        public SifBucketFileCore(int maximalDataSizeInMemory)
        {
            // Mirrors SifBucketFileAdmCore without the bucket definitions; the cache structures
            // are created lazily on first use.
            this.IsComplete = false;
            this.NumberOfEntriesInBucket = 0;
            this.MaximalDataSizeInMemory = maximalDataSizeInMemory;
            this.TotalNumberOfEntries = 0;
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

        #endregion
    }
}
