/*
 * Holds the state that the bucket administrators share: the sorted map from id range to bucket
 * definition, the fields of the bucket currently being filled, and lazily created caches of data
 * read from file with their eviction queues. CreateBuckets builds the whole bucket map in one pass
 * from a sorted list. Derived classes supply the index, position, file-writing and message steps
 * through virtual hooks whose base versions throw.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using OBBEBEX.Sesam.SifApi.Core;

// ReSharper disable once CheckNamespace
namespace OBBEBEX.Sesam.Sif.Decoder
{
  public class BucketFileAdmCore<T,TU>
  {
    [SuppressMessage("ReSharper", "ConvertToAutoPropertyWhenPossible")]
    public bool IsComplete { get; protected set; }

    protected           T FirstId;

    protected           T LastId;

    protected           long FirstPosititon;

    protected           int NumberOfEntriesInBucket;

    /// <summary>
    /// These are Lazy, so each queue and cache is created only on first access to Value; the List
    /// variants hold data read under repeated indexes.
    /// </summary>
    protected  readonly Lazy<PriorityQueue<T>> DataInMemoryLruQueue         = new Lazy<PriorityQueue<T>>();
    protected  readonly Lazy<PriorityQueue<T>> DataInMemoryLruQueueList     = new Lazy<PriorityQueue<T>>();
    protected  readonly int MaximalNumberOfEntriesInABucket;
    protected  readonly Lazy<SortedDictionary<T, TU>> DataInMemory          = new Lazy<SortedDictionary<T, TU>>();
    protected  readonly Lazy<SortedDictionary<T, List<TU> >> DataInMemoryList = new Lazy<SortedDictionary<T, List<TU>>>();
    protected  readonly int MaximalDataSizeInMemory;
    /// <summary>
    /// Keyed by inclusive id range through BucketDefinitionComparer, so TryGetValue with (id, id)
    /// returns the bucket whose range holds id.
    /// </summary>
    protected  readonly SortedDictionary<BucketDefinitionIndex<T>, BucketDefinition<T>> BucketDefinitions;

    public BucketFileAdmCore(int maximalNumberOfEntriesInABucket, int maximalDataSizeInMemory)
    {
      IsComplete                  = false;
      NumberOfEntriesInBucket     = 0;
      MaximalNumberOfEntriesInABucket = maximalNumberOfEntriesInABucket;
      MaximalDataSizeInMemory     = maximalDataSizeInMemory;
      // ReSharper disable once UseObjectOrCollectionInitializer -- Done on intent (in order to avoid re-sharpers refactoring option)
      BucketDefinitions           = new SortedDictionary<BucketDefinitionIndex<T>, BucketDefinition<T>>(new BucketDefinitionComparer<T>());
    }

    /// <summary>
    /// Splits the sorted entries into consecutive buckets of MaximalNumberOfEntriesInABucket, and
    /// the last bucket takes the remainder. For example, 7 entries with a maximum of 3 close
    /// buckets at k = 3, 6 and 7 with sizes 3, 3 and 1, and with a 12-per-entry increment they
    /// start at 0, 36 and 72. An empty list adds no bucket, and a maximum of 0 makes the first
    /// modulo throw DivideByZeroException.
    /// </summary>
    public virtual void CreateBuckets(SortedDictionary<ComparablePair<int>, long[]> list)
    {
      long firstPosition = 0;
      int remainder = list.Count % MaximalNumberOfEntriesInABucket;
      var firstId = GetNullIndex();
      bool hasRepeatedIndexTexts = false;

      int k = 0;
      foreach (KeyValuePair<ComparablePair<int>, long[]> kvp in list)
      {
        StoreBucketInformation(kvp);
        k++;
        // A bucket is flagged once any of its entries has a first value above 1, and the flag is
        // reset after each bucket is stored.
        if (!hasRepeatedIndexTexts && kvp.Value[0] > 1)
        {
          hasRepeatedIndexTexts = true;
        }
        // k is 1-based, so (k - 1) % max == 0 marks a bucket's first entry. This also holds for a
        // maximum of 1, where every entry starts a bucket.
        if ((k - 1) % MaximalNumberOfEntriesInABucket == 0)
        {
          firstId = GetFirstIndex(kvp.Key);
        }
        // Only the last entry of a full bucket, or the final entry of the list, falls through to
        // store a bucket.
        if (k % MaximalNumberOfEntriesInABucket != 0 && k != list.Count)
        {
          continue;
        }
        var lastId = GetLastIndex(kvp.Key);
        var sizeOfBucket = MaximalNumberOfEntriesInABucket;
        if (remainder > 0 && k == list.Count)
        {
          sizeOfBucket = remainder;
        }
        BucketDefinition<T> bucketDefinition = new BucketDefinition<T>(firstPosition, sizeOfBucket, sizeOfBucket, firstId, lastId, hasRepeatedIndexTexts);
        BucketDefinitions.Add(new BucketDefinitionIndex<T>(firstId, lastId), bucketDefinition);
        firstPosition += IncrementFirstPosition(sizeOfBucket);
        hasRepeatedIndexTexts = false;
      }
    }

    protected virtual void StoreBucketInformation(KeyValuePair<ISifIndex, long[]> kvp)
    {
      throw new NotImplementedException("StoreBucketInformation");
    }
    protected virtual void StoreBucketInformation(KeyValuePair<ComparablePair<int>, long[]> kvp)
    {
      throw new NotImplementedException("StoreBucketInformation");
    }


    protected virtual T GetFirstIndex(ComparablePair<int> aPair)
    {
      throw new NotImplementedException("GetFirstIndex");
    }
    protected virtual T GetLastIndex(ComparablePair<int> aPair)
    {
      throw new NotImplementedException("GetLastIndex");
    }
    protected virtual T GetNullIndex()
    {
      throw new NotImplementedException("GetNullIndex");
    }

    protected virtual long IncrementFirstPosition(int sizeOfBucket)
    {
      throw new NotImplementedException("IncrementFirstPosition");
    }

    protected virtual long GetPosition(T id, BucketDefinition<T> bucketDefinition)
    {
      throw new NotImplementedException("GetPosition");
    }
    protected virtual string GetThrowText(T id)
    {
      throw new NotImplementedException("GetThrowText");
    }
  }
}
