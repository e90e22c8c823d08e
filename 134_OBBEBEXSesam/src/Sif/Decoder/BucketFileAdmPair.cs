namespace OBBEBEX.Sesam.Sif.Decoder
{
    using OBBEBEX.Sesam.SifApi.Core;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    /// <summary>
    /// The bucket file administration, that holds the functions to store and acces the data in a file. The file consists of buckets, the index in the file is aPair, the rest of all the index parameters a zero.
    /// </summary>
    public class BucketFileAdmPair : BucketFileAdmBase<ComparablePair<int>>, IBucketFileAdmPair
    {
        /// <summary>
        /// The Bucket File Administration Class Pair Constructor.
        /// </summary>
        /// <param name="userPath">The path of the sin-file.</param>
        /// <param name="name">The name.</param>
        /// <param name="fileNumber">The file number.</param>
        /// <param name="maximalNumberOfEntriesInABucket">Maximal number of entries in a bucket.</param>
        /// <param name="maximalDataSizeInMemory">Maximal size of the data in memory.</param>
        /// <param name="allDataInMemory">Flag if all data should be held in memory; this is used for the M-file.</param>
        public BucketFileAdmPair(string userPath, string name, int fileNumber, int maximalNumberOfEntriesInABucket, int maximalDataSizeInMemory, bool allDataInMemory = false)
            : base(userPath, name, fileNumber, maximalNumberOfEntriesInABucket, maximalDataSizeInMemory, allDataInMemory)
        {
        }

        /// <summary>
        /// Stores  to file the bucket index with positions in the fileOne.Key is the index, and the array in Item2 the found positions for the index.
        /// </summary>
        /// <param name="kvp">The dictionary entry.</param>
        protected override void StoreBucketInformation(KeyValuePair<ComparablePair<int>, long[]> kvp)
        {
            // The pair is widened to a triplet with -1 as third index so the triplet-based helpers
            // of DataTypeDimension can be reused; the -1 only fills the slot.
            var kvpTriplet = new KeyValuePair<ComparableTriplet<int>, long[]>(new ComparableTriplet<int>(kvp.Key.X, kvp.Key.Y, -1), kvp.Value);
            // Index and position are taken from the same triplet entry, so the written id and its
            // file position always belong together.
            var index = DataTypeDimension.GetIndexPair(kvpTriplet);
            var position = DataTypeDimension.GetPosition(kvpTriplet);
            BucketFileOne.WriteId(SifIndexFactory.Create(index.X, index.Y), position);
        }

        #region Abstract Function Implementations

        /// <summary>
        /// Gets table-index (Or value id).
        /// </summary>
        /// <param name="index">index.</param>
        /// <returns>The value id.</returns>
        protected override ComparablePair<int> GetFirstIndex(ComparablePair<int> index)
        {
            return index;
        }

        /// <summary>
        /// Gets the second index; this is the same as the first index.
        /// </summary>
        /// <param name="index">The first index.</param>
        /// <returns>The second index.</returns>
        protected override ComparablePair<int> GetLastIndex(ComparablePair<int> index)
        {
            return index;
        }

        /// <summary>
        /// A null index is needed by the bucket definition.
        /// </summary>
        /// <returns>(0,0).</returns>
        protected override ComparablePair<int> GetNullIndex()
        {
            return new ComparablePair<int>(0, 0);
        }

        /// <summary>
        /// Gets the increment in the bucket definition.
        /// </summary>
        /// <param name="sizeOfBucket">Size of the bucket.</param>
        /// <returns>Increment.</returns>
        protected override long IncrementFirstPosition(int sizeOfBucket)
        {
            // Each entry in fileOne takes 16 bytes, so a bucket of 100 entries moves the next
            // start position by 1600 bytes; the multiplication is done in long to avoid int
            // overflow for large buckets.
            return sizeOfBucket * 16L;
        }

        /// <summary>
        /// Gets the position in the file fileOne to write the index. Here the position is derived from the definition of the position of the bucket and the index.
        /// </summary>
        /// <param name="id">Identifier (I-JPLE-indexen).</param>
        /// <param name="bucketDefinition">Definition of the bucket.</param>
        /// <returns>Position.</returns>
        protected override long GetPosition(ComparablePair<int> id, BucketDefinition<ComparablePair<int>> bucketDefinition)
        {
            // The lookup depends on the bucket's start position and current entry count; a bucket
            // definition with a stale count finds only the entries counted at the time it was
            // made.
            return BucketFileOne.GetPosition(bucketDefinition.StartPositionAtFile,
                                             bucketDefinition.CurrentNumberOfEntriesInBucket,
                                             SifIndexFactory.Create(id.X, id.Y));
        }

        /// <summary>
        /// Gets throw text.
        /// </summary>
        /// <param name="id">Identifier (I-JPLE-indexen).</param>
        /// <returns>Text to throw.</returns>
        protected override string GetThrowText(ComparablePair<int> id)
        {
            return "BucketFileAdmPair.GetNonStructuredData -- For " + Name + "-pair (" + id.X.ToString(CultureInfo.InvariantCulture) + "," + id.Y.ToString(CultureInfo.InvariantCulture) + ") no data was found.";
        }
        #endregion

        #region Interface Properties
        /// <summary>
        /// Gets bucket definitions (sorted dictionary).
        /// </summary>
        public SortedDictionary<BucketDefinitionIndex<ComparablePair<int>>, BucketDefinition<ComparablePair<int>>> GetBucketDefinitions => BucketDefinitions;

        /// <summary>
        /// Gets the data in memory; when a m-file is processed all is data read into memory, so no reading of the m-file is involved when s-records are processed.
        /// </summary>
        public SortedDictionary<ComparablePair<int>, double[]> GetDataInMemory => DataInMemory.Value;
        #endregion

        /// <summary>
        /// Adds description of a one dimensional array.
        /// </summary>
        /// <param name="id">aPair-id for the entry. A is type, P is property on the type, L is the level or also first and second index on P, E is extra (for instance instance-id).</param>
        /// <param name="data">Value of the item.</param>
        public void Add(ComparablePair<int> id, List<float> data)
        {
            // In all-in-memory mode nothing is written to file and no bucket bookkeeping is
            // updated; Dictionary.Add throws on a duplicate id.
            if(AllDataInMemory)
            {
                // The floats are widened to double so memory and file hold the same element type.
                DataInMemory.Value.Add(id, data.Select(i => (double)i).ToArray());
                return;
            }

            // Bucket bookkeeping must be updated before the write, because the first entry of a
            // bucket takes its start position from the file position before the data is added.
            UpdateBeforeAdd(id);

            BucketFileOne.Add(SifIndexFactory.Create(id.X, id.Y), data.Select(i => (double)i).ToArray(), 0, -1);
        }

        /// <summary>
        /// Adds description of a one dimensional array.
        /// </summary>
        /// <param name="id">aPair-id for the entry. A is type, P is property on the type, L is the level or also first and second index on P, E is extra (for instance instance-id).</param>
        /// <param name="data">Value of the item.</param>
        public void AddForOneBucketOnly(ComparablePair<int> id, double[] data)
        {
            // Unlike Add, this always writes to file, even when AllDataInMemory is set, and uses
            // the one-bucket bookkeeping that never starts a new bucket here.
            UpdateBeforeAddForOneBucketOnly(id);

            BucketFileOne.Add(SifIndexFactory.Create(id.X, id.Y), data, 0, -1);
        }

        /// <summary>
        /// Adds description of a one dimensional array.
        /// </summary>
        /// <param name="id">aPair-id for the entry. A is type, P is property on the type, L is the level or also first and second index on P, E is extra (for instance instance-id).</param>
        /// <param name="data">The one-dimensional array.</param>
        public void Add(ComparablePair<int> id, double[] data)
        {
            if (AllDataInMemory)
            {
                // The array is stored by reference, so later changes by the caller show in the
                // stored data.
                DataInMemory.Value.Add(id, data);
                return;
            }

            UpdateBeforeAdd(id);

            BucketFileOne.Add(SifIndexFactory.Create(id.X, id.Y), data, 0, -1);
        }

        /// <summary>
        /// Gets the one-dimensional array from file fileOne based on the bucket definition.
        /// </summary>
        /// <param name="bucketDefinition">Bucket definition.</param>
        /// <returns>List of values (items get value for fields in bucket).</returns>
        public List<double[]> Get(BucketDefinition<ComparablePair<int>> bucketDefinition)
        {
            // Every position in the bucket is read through Get, so entries already in memory are
            // taken from there and not reread from file.
            return BucketFileOne.GetBucketPositions(bucketDefinition.StartPositionAtFile, bucketDefinition.CurrentNumberOfEntriesInBucket).Select(Get).ToList();
        }

        /// <summary>
        /// Gets the one-dimensional array from file fileOne based on the index.
        /// </summary>
        /// <param name="position">The index in the file fileOne.</param>
        /// <returns>List of values (items read from position).</returns>
        public double[] Get(KeyValuePair<ComparablePair<int>, long> position)
        {
            double[] item;
            // Memory is checked first; a record found there is returned without updating the LRU
            // queue.
            if (DataInMemory.Value.TryGetValue(position.Key, out item))
            {
                return item;
            }

            return BucketFileOne.Get(position.Value);
        }

        /// <summary>
        /// Gets the one-dimensional array from file fileOne based on the index.
        /// </summary>
        /// <param name="id">Index.</param>
        /// <param name="alwaysThrowWhenIndexIsMissing">Flag indicating if exception should be thrown when the data is missing.</param>
        /// <returns>One-dimensional array.</returns>
        public double[] Get(ComparablePair<int> id, bool alwaysThrowWhenIndexIsMissing = true)
        {
            double[] item;
            // On a miss the record is loaded from file and cached; on a hit the LRU queue is only
            // refreshed when the global flag is set.
            if (DataInMemory.Value.TryGetValue(id, out item) == false)
            {
                // Garbage collection runs before the new item is added, so the memory limit is
                // enforced before the cache grows.
                GarbageCollection();
                // The key is (id, id); the bucket comparer is expected to match any bucket whose
                // first-to-last range holds this id.
                if (BucketDefinitions.TryGetValue(new BucketDefinitionIndex<ComparablePair<int>>(id, id), out var bucketDefinition))
                {
                    item = BucketFileOne.Get(BucketFileOne.GetPosition(bucketDefinition.StartPositionAtFile,
                          bucketDefinition.CurrentNumberOfEntriesInBucket,
                          SifIndexFactory.Create(id.X, id.Y)));
                    // The id is queued before the item is cached, so each cached item has a queue
                    // entry for later eviction.
                    DataInMemoryLruQueue.Value.Enqueue(id);
                    DataInMemory.Value.Add(id, item);
                }
                else
                {
                    // When alwaysThrowWhenIndexIsMissing is false an empty array is returned
                    // instead of throwing.
                    if (!alwaysThrowWhenIndexIsMissing)
                    {
                        return new double[0];
                    }

                    throw new ApplicationException("BucketFileAdmPair.Get -- For " + Name + "-pair (" + id.X.ToString(CultureInfo.InvariantCulture) + "," + id.Y.ToString(CultureInfo.InvariantCulture) + ") no data was found.");
                }
            }
            else if(SinDecoderLibOperation.UpdatePriorityQueue)
            {
                DataInMemoryLruQueue.Value.UpdateAndEnqueue(id);
            }

            return item;
        }

        #region INTERFACE IBucketFileAdmPair
        /// <summary>
        /// Updates the first and last id and the entry counters before an entry is added to the bucket.
        /// </summary>
        /// <param name="id">aPair-id for the entry. A is type, P is property on the type, L is the level or also first and second index on P, E is extra (for instance instance-id).</param>
        private void UpdateBeforeAddForOneBucketOnly(ComparablePair<int> id)
        {
            // Settings first and last id. First ad last id, is needed for the bucket definition.
            if (NumberOfEntriesInBucket == 0)
            {
                // For the first entry of a bucket, both ends of the range are the id and the start
                // position is the current end of file.
                FirstId = id;
                LastId = id;
                FirstPosititon = BucketFileOne.GetNextFilePosition();
            }
            else
            {
                // Ids may arrive in any order, so the range is widened on both sides and not just
                // extended at the end.
                if (id < FirstId)
                {
                    FirstId = id;
                }

                if (id > LastId)
                {
                    LastId = id;
                }
            }

            NumberOfEntriesInBucket++;
            // TotalNumberOfEntries counts across all buckets and is never reset here, unlike the
            // per-bucket count.
            TotalNumberOfEntries++;
        }

        /// <summary>
        /// Starting new bucket, when sufficiently otherwise would memory run-out.
        /// </summary>
        protected override void StartNewBucket()
        {
            // Both the current and the maximal entry count are set to the number of entries
            // written, so a closed bucket is full.
            var bucketDefinition = new BucketDefinition<ComparablePair<int>>(FirstPosititon, NumberOfEntriesInBucket, NumberOfEntriesInBucket, FirstId, LastId, false);

            // The bucket is keyed by its id range; Add throws if an equal range key is already
            // present.
            BucketDefinitions.Add(new BucketDefinitionIndex<ComparablePair<int>>(FirstId, LastId), bucketDefinition);

            // Only the per-bucket counter is reset; the next added entry sets new first and last
            // ids and a new start position.
            NumberOfEntriesInBucket = 0;
        }

        /// <summary>
        /// Get non structured data, that is data types not in tables on the data groups; the id should be kind of '@I..*..0..0..0..0@S.*.' or '@I.*..*.REF.2.@S.4.RLCI' and so on. Function not implemented.
        /// </summary>
        /// <param name="id">SifIndex.</param>
        /// <param name="alwaysThrowWhenIndexIsMissing">Flag indicating if an exception should be thrown when index is missing, default value is false.</param>
        /// <returns>One dimensional double array.</returns>
        public double[] GetNonStructuredData(ISifIndex id, bool alwaysThrowWhenIndexIsMissing = false)
        {
            throw new NotImplementedException("BucketFileAdmPair.GetNonStructuredData");
        }

        /// <summary>
        /// Get non structured data, that is data types not in tables on the data groups; the id should be kind of '@I..*..0..0..0..0@S.*.' or '@I.*..*.REF.2.@S.4.RLCI' and so on. Function not implemented.
        /// </summary>
        /// <param name="id">SifIndex.</param>
        /// <param name="dataGroupTable">The data type group table.</param>
        /// <param name="fillDataInMemory">Fill data in memory, default value is false.</param>
        /// <param name="alwaysThrowWhenIndexIsMissing">Flag indicating if an exception should be thrown when index is missing, default value is false.</param>
        /// <returns>One dimensional double array.</returns>
        public double[] GetNonStructuredData(ISifIndex id, IDataGroupTable dataGroupTable, bool fillDataInMemory, bool alwaysThrowWhenIndexIsMissing = false)
        {
            throw new NotImplementedException("BucketFileAdmPair.GetNonStructuredData");
        }
        #endregion
    }
}
