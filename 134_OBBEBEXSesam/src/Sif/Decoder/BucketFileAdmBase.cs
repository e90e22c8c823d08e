/*
 * Stores double arrays in a bucket file. UpdateBeforeAdd tracks the open bucket and closes it
 * through StartNewBucket when it reaches the size limit, and Complete closes the last partial
 * bucket. A read finds the bucket whose range holds the id, reads from the file at the position
 * the derived class computes, and keeps the result in the in-memory cache. When the queue reaches
 * MaximalDataSizeInMemory, a block of ids is evicted first. StartNewBucket must be overridden,
 * because the base version throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using OBBEBEX.Sesam.SifApi.Core;

// ReSharper disable once CheckNamespace
namespace OBBEBEX.Sesam.Sif.Decoder
{
  public class BucketFileAdmBase<T> : BucketFileAdmCore<T, double[]>
  {
    protected string Name;
    protected int   TotalNumberOfEntries;
    protected readonly BucketFileOne BucketFileOne;

    public bool AllDataInMemory { get; }

    [SuppressMessage("ReSharper", "ConvertToAutoPropertyWhenPossible")]
    public int TotalNumberOfEntriesInBucketStructure
    {
      // ReSharper disable once PossibleInvalidOperationException
      // ReSharper disable once ConvertToAutoPropertyWhenPossible
      get { return TotalNumberOfEntries; }
    }

    public BucketFileAdmBase(string userPath, string name, int fileNumber, int maximalNumberOfEntriesInABucket, int maximalDataSizeInMemory, bool allDataInMemory = false)
      : base(maximalNumberOfEntriesInABucket, maximalDataSizeInMemory)
    {
      // The stored name is trimmed and upper-cased, while the file names below are built from the
      // name exactly as passed.
      Name                    = name.Trim().ToUpperInvariant();
      TotalNumberOfEntries    = 0;
      // With allDataInMemory true, no bucket file is created and BucketFileOne stays null.
      if (!allDataInMemory)
      {
        var bucketFileName        = BucketFileStaticMethods.GetUniqueFileNameForBucketFiles(userPath, name, fileNumber);
        var backingStorageFile    = BucketFileStaticMethods.GetUniqueFileNameForBackingStorageFiles(userPath, name, fileNumber);
        BucketFileOne       = new BucketFileOne(bucketFileName, backingStorageFile);
      }
      AllDataInMemory         = allDataInMemory;
    }

    protected override void StoreBucketInformation(KeyValuePair<ISifIndex, long[]> kvp)
    {
      BucketFileOne.WriteId(kvp.Key, DataTypeDimension.GetPosition(kvp));
    }

    public long AddNonStructuredData(double[] data, long numberOfSetsLeft, long positionToPreviousSet)
    {
      return BucketFileOne.AddDataOnlyNonStruct(data, numberOfSetsLeft, positionToPreviousSet);
    }

    public List<ISifCard> Get(T id, IDataGroupTable dataGroupTable, bool fillDataInMemory, out bool dataFound)
    {
      throw new NotImplementedException("BucketFileAdmBase.Get");
    }

    public double[] GetNonStructuredData(T id, IDataGroupTable dataGroupTable, bool fillDataInMemory, bool alwaysThrowWhenIndexIsMissing = false)
    {
      throw new NotImplementedException("BucketFileAdmBase.GetNonStructuredData");
    }

    /// <summary>
    /// A cache hit returns at once, and it also refreshes the id in the queue when
    /// SinDecoderLibOperation.UpdatePriorityQueue is set. A miss evicts first, then reads the data
    /// from the bucket file and caches it. For an id that no bucket holds, the method throws with
    /// the derived GetThrowText message, or returns an empty array that is not cached.
    /// </summary>
    public double[] GetNonStructuredData(T id, bool alwaysThrowWhenIndexIsMissing = false)
    {
      double[] data;
      // ReSharper enable once PossibleNullReferenceException
      if (!DataInMemory.Value.TryGetValue(id, out data))
      {
        // ReSharper execute once PossibleNullReferenceException -- since its on the same level
        GarbageCollection();
        BucketDefinition<T> bucketDefinition;
        if (BucketDefinitions.TryGetValue(new BucketDefinitionIndex<T>(id, id), out bucketDefinition))
        {
          var position = GetPosition(id, bucketDefinition);
          data = BucketFileOne.GetNonStruct(position);

          DataInMemoryLruQueue.Value.Enqueue(id);
          DataInMemory.Value.Add(id, data);
        }
        else
        {
          if (alwaysThrowWhenIndexIsMissing)
          {
            throw new ApplicationException(GetThrowText(id));
          }
          return new double[0];
        }
      }
      else if (SinDecoderLibOperation.UpdatePriorityQueue)
      {
        // ReSharper disable once PossibleNullReferenceException
        DataInMemoryLruQueue.Value.UpdateAndEnqueue(id);
      }
      return data;
    }

    public void UpdateBeforeAdd(T id)
    {
      // The first entry of a bucket records its id and the next file position. Callers such as
      // BucketFileAdmInt.Add run this before writing the entry, so the position is read before the
      // data is appended.
      if (NumberOfEntriesInBucket == 0)
      {
        FirstId           = id;
        FirstPosititon    = BucketFileOne.GetNextFilePosition();
      }
      LastId              = id;
      NumberOfEntriesInBucket++;
      TotalNumberOfEntries++;
      // ReSharper disable once ConvertIfStatementToConditionalTernaryExpression
      if (NumberOfEntriesInBucket == MaximalNumberOfEntriesInABucket)
      {
        StartNewBucket();
      }
    }

    [SuppressMessage("ReSharper", "ConvertIfStatementToConditionalTernaryExpression")]
    public void Complete()
    {
      // Only a partly filled bucket needs closing here, because a full bucket was already closed
      // by UpdateBeforeAdd and its count reset by the overriding StartNewBucket.
      if (NumberOfEntriesInBucket > 0)
      {
        StartNewBucket();
      }
      IsComplete  = true;
    }

    protected void GarbageCollection()
    {
      // ReSharper disable once PossibleNullReferenceException
      if (DataInMemoryLruQueue.Value.Count >= MaximalDataSizeInMemory)
      {
        // Removes 20 percent of MaximalDataSizeInMemory ids, in the order the queue's Dequeue
        // yields them. For example, a limit of 100 removes 20 ids, and because Convert.ToInt64
        // rounds, a limit of 7 (1.4) removes 1.
        var numberOfIdsToKeep = Convert.ToInt64(Convert.ToDouble(MaximalDataSizeInMemory) * 0.2);
        for (var i = 0; i < numberOfIdsToKeep; i++)
        {
          // ReSharper disable once PossibleNullReferenceException
          var minId = DataInMemoryLruQueue.Value.Dequeue();
          // ReSharper disable once PossibleNullReferenceException
          DataInMemory.Value.Remove(minId);
        }
      }
    }

    /// <summary>
    /// Uses the same eviction as GarbageCollection, applied to the list cache and its own queue.
    /// </summary>
    protected void GarbageCollectionList()
    {
      // ReSharper disable once PossibleNullReferenceException
      if (DataInMemoryLruQueueList.Value.Count >= MaximalDataSizeInMemory)
      {
        var numberOfIdsToKeep = Convert.ToInt64(Convert.ToDouble(MaximalDataSizeInMemory) * 0.2);
        for (var i = 0; i < numberOfIdsToKeep; i++)
        {
          // ReSharper disable once PossibleNullReferenceException
          var minId = DataInMemoryLruQueueList.Value.Dequeue();
          // ReSharper disable once PossibleNullReferenceException
          DataInMemoryList.Value.Remove(minId);
        }
      }
    }

    protected void UpdatePriorityQueueAndInMemoryData(T id, double[] data)
    {
      // ReSharper disable once PossibleNullReferenceException
      DataInMemoryLruQueue.Value.Enqueue(id);
      // ReSharper disable once PossibleNullReferenceException
      DataInMemory.Value.Add(id, data);
    }

    protected virtual void StartNewBucket()
    {
      throw new System.NotImplementedException("BucketFileAdmBase<T>.StartNewBucket");
    }
  }
}
