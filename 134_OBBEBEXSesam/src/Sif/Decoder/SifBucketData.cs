/*
 * Keeps the bookkeeping for one bucket of index entries: where it starts in the file, the lowest
 * and highest index it holds, how many entries it has and how often each distinct index occurs.
 * The constructor chosen decides where the per-index counts live, in a sorted dictionary in memory
 * or in a BackingStorageDictionary under a user folder, and _isUsingBs routes every later update
 * to that one store. Each count is a one-element int array, so a repeat is recorded by
 * incrementing it in place. MaximalNumberOfEntriesInBucket must be set before new indices are
 * added, since it defaults to 0 and exceeding it throws.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using OBBEBEX.Sesam.SifApi.Core;

    public class SifBucketData : ISifBucketDefinition
    {
        /// <summary>
        /// Used only when _isUsingBs is false; it stays null otherwise.
        /// </summary>
        private readonly SortedDictionary<ISifIndex, int[]> _indexCollection;
        /// <summary>
        /// Used only when _isUsingBs is true; it stays null otherwise.
        /// </summary>
        private readonly BackingStorageDictionary<int[]> _indexCollectionBs;
        private readonly bool _isUsingBs;

        public SifBucketData(long startPositionAtFile, ISifIndex firstLastIndex)
        {
            this.StartPositionAtFile = startPositionAtFile;
            this.FirstIndexInBucket = firstLastIndex;
            this.LastIndexInBucket = firstLastIndex;
            this.HasRepeatedIndex = false;

            // The index passed in is the bucket's first entry, so both the entry count and its
            // occurrence count start at one.
            this.CurrentNumberOfEntriesInBucket = 1;

            this._indexCollection = new SortedDictionary<ISifIndex, int[]> { { firstLastIndex, new[] {1} } };
            this._isUsingBs = false;

        }

        public SifBucketData(string userFolder, string name, int indexCodeDivisor, long startPositionAtFile, ISifIndex firstLastIndex)
        {
            this.StartPositionAtFile = startPositionAtFile;
            this.FirstIndexInBucket = firstLastIndex;
            this.LastIndexInBucket = firstLastIndex;
            this.HasRepeatedIndex = false;

            this.CurrentNumberOfEntriesInBucket = 1;

            // Stores the per-index counts in backing storage identified by the folder and name,
            // with indexCodeDivisor passed through.
            this._indexCollectionBs = new BackingStorageDictionary<int[]>(userFolder, name, 1, indexCodeDivisor);
            this._indexCollectionBs.Add(firstLastIndex, new[] { 1 });
            this._isUsingBs = true;

        }

        public ISifIndex FirstIndexInBucket { get; private set; }

        public ISifIndex LastIndexInBucket { get; private set; }

        public bool HasRepeatedIndex { get; private set; }

        public long StartPositionAtFile { get; }

        /// <summary>
        /// Caps the number of distinct indices; it is 0 until set, so the first new index added
        /// after construction would throw.
        /// </summary>
        public int MaximalNumberOfEntriesInBucket { get; set; }

        public int CurrentNumberOfEntriesInBucket { get; set; }

        public int CurrentNumberOfBytesInBucket { get; set; }

        /// <summary>
        /// Counts an entry without recording which index it was; HasRepeatedIndex is recomputed on
        /// every call as count above maximum, so raising the maximum can turn it false again.
        /// </summary>
        public void IncrementCurrentNumberOfEntriesInBucket()
        {
            this.CurrentNumberOfEntriesInBucket++;
            this.HasRepeatedIndex = this.CurrentNumberOfEntriesInBucket > this.MaximalNumberOfEntriesInBucket;
        }


        /// <summary>
        /// Every call counts an entry, whether or not the index is new; the index store then
        /// decides whether it is a repeat.
        /// </summary>
        public void IncrementCurrentNumberOfEntriesInBucket(ISifIndex sifIndex)
        {

            this.CurrentNumberOfEntriesInBucket++;

            // in input rollUp mode refId might be out of order
            // need to verify entries by index
            if (this._isUsingBs)
            {
                this.UpdateBackingStorageIndexCollection(sifIndex);
            }
            else
            {
                UpdateInMemoryIndexCollection(sifIndex);
            }
        }

        private void UpdateBackingStorageIndexCollection(ISifIndex sifIndex)
        {
            // Only the backing storage path takes this lock, which Close also takes, so an update
            // and a close on this store do not overlap.
            lock (this)
            {
                if (!this._indexCollectionBs.TryGetValue(sifIndex, out var indexRepeatAndBucketedKeyPair))
                {
                    this._indexCollectionBs.Add(sifIndex, new[] { 1 });
                    // The check follows the insert, so with a maximum of 4 the fifth distinct
                    // index is stored and then the exception is thrown.
                    if (this.MaximalNumberOfEntriesInBucket < this._indexCollectionBs.Count)
                    {
                        throw new ApplicationException(
                            "SifBucketData.IncrementCurrentNumberOfEntriesInBucket.UpdateInMemoryIndexCollection - Number of index sets has exceeded max possible size\n" +
                            $". The max possible size - {nameof(this.MaximalNumberOfEntriesInBucket)} = {this.MaximalNumberOfEntriesInBucket.ToString(CultureInfo.InvariantCulture)}" +
                            $"\nNumber of index sets = {this._indexCollectionBs.Count.ToString(CultureInfo.InvariantCulture)}" +
                            $"\nThe index set to add next is ({sifIndex.FirstIndex.ToString(CultureInfo.InvariantCulture)}," +
                            $@"{sifIndex.SecndIndex.ToString(CultureInfo.InvariantCulture)}," +
                            $@"{sifIndex.ThirdIndex.ToString(CultureInfo.InvariantCulture)})" +
                            $"\n The current first index in the bucket is " +
                            $@"({this.FirstIndexInBucket.FirstIndex.ToString(CultureInfo.InvariantCulture)}," +
                            $@"{this.FirstIndexInBucket.SecndIndex.ToString(CultureInfo.InvariantCulture)}," +
                            $@"{this.FirstIndexInBucket.ThirdIndex.ToString(CultureInfo.InvariantCulture)})" +
                            $"\n  The current last index in the bucket is " +
                            $@"({this.LastIndexInBucket.FirstIndex.ToString(CultureInfo.InvariantCulture)}," +
                            $@"{this.LastIndexInBucket.SecndIndex.ToString(CultureInfo.InvariantCulture)}," +
                            $@"{this.LastIndexInBucket.ThirdIndex.ToString(CultureInfo.InvariantCulture)})"
                        );
                    }
                }
                else
                {
                    // A known index marks the bucket as repeated and bumps its stored occurrence
                    // count in place, for example from 1 to 2.
                    this.HasRepeatedIndex = true;
                    var dummy = ++indexRepeatAndBucketedKeyPair[0];
                }
            }
        }

        private void UpdateInMemoryIndexCollection(ISifIndex sifIndex)
        {
            if (!this._indexCollection.TryGetValue(sifIndex, out var indexRepeatAndBucketedKeyPair))
            {
                this._indexCollection.Add(sifIndex, new[] { 1 });
                    // Same limit as the backing storage path: the count is checked after the
                    // insert, so the offending index stays in the collection when the exception is
                    // thrown.
                    if (this.MaximalNumberOfEntriesInBucket < this._indexCollection.Count)
                    {
                        throw new ApplicationException(
                        "SifBucketData.IncrementCurrentNumberOfEntriesInBucket.UpdateInMemoryIndexCollection - Number of index sets has exceeded max possible size\n" +
                        $". The max possible size - {nameof(this.MaximalNumberOfEntriesInBucket)} = {this.MaximalNumberOfEntriesInBucket.ToString(CultureInfo.InvariantCulture)}" +
                        $"\nNumber of index sets = {this._indexCollection.Count.ToString(CultureInfo.InvariantCulture)}" +
                        $"\nThe index set to add next is ({sifIndex.FirstIndex.ToString(CultureInfo.InvariantCulture)}," +
                        $@"{sifIndex.SecndIndex.ToString(CultureInfo.InvariantCulture)}," +
                        $@"{sifIndex.ThirdIndex.ToString(CultureInfo.InvariantCulture)})" +
                        $"\n The current first index in the bucket is " +
                        $@"({this.FirstIndexInBucket.FirstIndex.ToString(CultureInfo.InvariantCulture)}," +
                        $@"{this.FirstIndexInBucket.SecndIndex.ToString(CultureInfo.InvariantCulture)}," +
                        $@"{this.FirstIndexInBucket.ThirdIndex.ToString(CultureInfo.InvariantCulture)})" +
                        $"\n  The current last index in the bucket is " +
                        $@"({this.LastIndexInBucket.FirstIndex.ToString(CultureInfo.InvariantCulture)}," +
                        $@"{this.LastIndexInBucket.SecndIndex.ToString(CultureInfo.InvariantCulture)}," +
                        $@"{this.LastIndexInBucket.ThirdIndex.ToString(CultureInfo.InvariantCulture)})"
                    );
                }
            }
            else
            {
                this.HasRepeatedIndex = true;
                var dummy = ++indexRepeatAndBucketedKeyPair[0];
            }
        }



        /// <summary>
        /// Widens the bucket's range to include sifIndex; first only moves down and last only moves
        /// up from equal values, so an index can fall only above last or below first and one branch
        /// suffices; an index inside the range changes nothing.
        /// </summary>
        public void UpdateMinMaxIndexIfNeeded( ISifIndex sifIndex)
        {
            if (this.LastIndexInBucket.CompareTo(sifIndex) < 0)
            {
                this.LastIndexInBucket = sifIndex;

            }
            else if (this.FirstIndexInBucket.CompareTo(sifIndex) > 0)
            {
                this.FirstIndexInBucket = sifIndex;
            }
        }
        /// <summary>
        /// Only backing storage needs closing; for in-memory buckets this does nothing.
        /// </summary>
        public void Close()
        {
            if (this._isUsingBs)
            {
                lock (this)
                {
                    this._indexCollectionBs.Close();
                }
            }
        }
        /// <summary>
        /// Disposing is the same as closing.
        /// </summary>
        public void Dispose()
        {
            this.Close();
        }

    }
}
