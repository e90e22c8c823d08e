/*
 * Bucket administrator for int ids over a BucketFileOne, supplying the index, position and
 * bucket-closing hooks. It writes double arrays either in fixed-size buckets or into one open
 * bucket whose range widens to the smallest and largest id. Repeated data under one id is chained
 * in the file. Reads go through the shared cache, with a separate list cache for repeated-index
 * data. GetNextForWhichRepeatedIndexIsLegal walks the ids of the first bucket, one id per call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using OBBEBEX.Sesam.SifApi.Core;

// ReSharper disable once CheckNamespace
namespace OBBEBEX.Sesam.Sif.Decoder
{
  [SuppressMessage("ReSharper", "UseNameofExpression")]
// ReSharper disable once UnusedMember.Global -- API accessible
  public class BucketFileAdmInt : BucketFileAdmBase<int> , IBucketFileAdmInt, IBucketFileAdm, IBucketFileAdmIntSupLRes, IBucketFileAdmSupLRes
  {
    /// <summary>
    /// State for GetNextForWhichRepeatedIndexIsLegal: whether the walk has started, and the next id
    /// to probe.
    /// </summary>
    private bool _isFirstTimeGetNext;
    private int _currentGetNextIndex;

    public BucketFileAdmInt(string userPath, string name, int fileNumber,
      int maximalNumberOfEntriesInABucket, int maximalDataSizeInMemory) : 
      base(userPath, name, fileNumber, maximalNumberOfEntriesInABucket, maximalDataSizeInMemory)
    {
      _isFirstTimeGetNext = true;
    }

    protected override void StoreBucketInformation(KeyValuePair<ComparablePair<int>, long[]> kvp)
    {
      KeyValuePair<ComparableTriplet<int>, long[]> newKvp = new KeyValuePair<ComparableTriplet<int>, long[]>(
        new ComparableTriplet<int>(kvp.Key.X, kvp.Key.Y, -1), kvp.Value);

      BucketFileOne.WriteId(SifIndexFactory.Create(DataTypeDimension.GetIndexInt(newKvp)), DataTypeDimension.GetPosition(newKvp));
    }

    protected override int GetFirstIndex(ComparablePair<int> aPair)
    {
      return aPair.X;
    }

    protected override int GetLastIndex(ComparablePair<int> aPair)
    {
      return aPair.X;
    }

    protected override int GetNullIndex()
    {
      return 0;
    }

    protected override long IncrementFirstPosition(int sizeOfBucket)
    {
      // Each entry advances the next start position by 12, so a bucket of 3 entries moves it by
      // 36.
      return sizeOfBucket*12L;
    }

    protected override long GetPosition(int id, BucketDefinition<int> bucketDefinition)
    {
      // Searches for the id within the bucket's stretch of the file, given by its start position
      // and entry count.
      return BucketFileOne.GetPosition(bucketDefinition.StartPositionAtFile, bucketDefinition.CurrentNumberOfEntriesInBucket, SifIndexFactory.Create(id));
    }
    protected override string GetThrowText(int id)
    {
      return "BucketFileAdmInt.GetNonStructuredData -- For " + Name + "-index (" + id.ToString(CultureInfo.InvariantCulture) + ") no data was found.";
    }

    public void Add(int id, double[] data)
    {
      UpdateBeforeAdd(id);
      // A closed bucket's range is its first and last added id, so lookups rely on ids being added
      // here in ascending order.
      BucketFileOne.Add(SifIndexFactory.Create(id), data, 0, -1);
    }

    public void AddForOneBucketOnly(int id, double[] data)
    {
      // All entries go into one open bucket whose range widens to cover each id, and Complete must
      // be called to register that bucket.
      UpdateBeforeAddForOneBucketOnly(id);
      BucketFileOne.Add(SifIndexFactory.Create(id), data, 0, -1);
    }

    public void AddDataForWhichRepeatedIndexIsLegal(int id, double[] data, bool firstTime)
    {
      if (firstTime)
      {
        UpdateBeforeAddForOneBucketOnly(id);
        BucketFileOne.Add(SifIndexFactory.Create(id), data, 0, -1);
      }
      else
      {
        // Searches for the id among the entries already in the open bucket; -1 means it is not
        // there yet.
        var prevPos = BucketFileOne.GetPositionForLinkedDataWithRepeatedIndex(FirstPosititon, NumberOfEntriesInBucket, SifIndexFactory.Create(id), out var prevDataPosition);
        if (prevPos == -1)
        {
          UpdateBeforeAddForOneBucketOnly(id);
          BucketFileOne.Add(SifIndexFactory.Create(id), data, 0, -1);
        }
        else
        {
          // The new set records one more set than the previous one, and the link stored at
          // prevDataPosition is then set to the new data's position, so the data for a repeated id
          // forms a chain.
          long numberOfSetsLeft = BucketFileOne.GetNumberOfSetsLeft(prevPos);
          numberOfSetsLeft++;
          var currentPosition = BucketFileOne.AddLinkedDataWithRepeatedIndex(data, numberOfSetsLeft, prevPos);
          BucketFileOne.UpdatePositionForLinkedDataWithRepeatedIndex(prevDataPosition, currentPosition);
        }
      }
    }

    /// <summary>
    /// Follows the same cache and eviction path as GetNonStructuredData but reads with
    /// BucketFileOne.Get. By default it throws when no bucket holds the id; otherwise it returns an
    /// empty array that is not cached.
    /// </summary>
    public double[] Get(int id, bool alwaysThrowWhenIndexIsMissing = true)
    {
      double[] data;
      // ReSharper disable once PossibleNullReferenceException
      if (!DataInMemory.Value.TryGetValue(id, out data))
      {
        // ReSharper execute once PossibleNullReferenceException -- since its on the same level
        GarbageCollection();
        BucketDefinition<int> bucketDefinition;
        if (BucketDefinitions.TryGetValue(new BucketDefinitionIndex<int>(id, id), out bucketDefinition))
        {
          var position = BucketFileOne.GetPosition(bucketDefinition.StartPositionAtFile, bucketDefinition.CurrentNumberOfEntriesInBucket, SifIndexFactory.Create(id));

          data = BucketFileOne.Get(position);

          DataInMemoryLruQueue.Value.Enqueue(id);
          DataInMemory.Value.Add(id, data);
        }
        else
        {
          if (alwaysThrowWhenIndexIsMissing)
          {
            throw new ApplicationException(@"BucketFileAdmInt.Get -- For " + Name + "-index (" + id.ToString(CultureInfo.InvariantCulture) + ") no data was found.");
          }
          data = new double[0];
        }
      }
      else if (SinDecoderLibOperation.UpdatePriorityQueue)
      {
        // ReSharper disable once PossibleNullReferenceException
        DataInMemoryLruQueue.Value.UpdateAndEnqueue(id);
      }
      return data;
    }

    public List<double[]> GetForWhichRepeatedIndexIsLegal(int id, bool alwaysThrowWhenIndexIsMissing = true)
    {
      // Uses the list cache with its own queue and eviction, kept apart from Get's cache.
      List<double[]> data;
      // ReSharper disable once PossibleNullReferenceException
      if (!DataInMemoryList.Value.TryGetValue(id, out data))
      {
        // ReSharper execute once PossibleNullReferenceException -- since its on the same level
        GarbageCollectionList();
        BucketDefinition<int> bucketDefinition;
        if (BucketDefinitions.TryGetValue(new BucketDefinitionIndex<int>(id, id), out bucketDefinition))
        {
          var position = BucketFileOne.GetPosition(bucketDefinition.StartPositionAtFile, bucketDefinition.CurrentNumberOfEntriesInBucket, SifIndexFactory.Create(id));

          data = BucketFileOne.GetForWhichRepeatedIndexIsLegal(position);

          DataInMemoryLruQueueList.Value.Enqueue(id);
          DataInMemoryList.Value.Add(id, data);

        }
        else
        {
          if (alwaysThrowWhenIndexIsMissing)
          {
            throw new ApplicationException(@"BucketFileAdmInt.GetForWhichRepeatedIndexIsLegal -- For " + Name + "-index (" + id.ToString(CultureInfo.InvariantCulture) + ") no data was found.");
          }
          data = new List<double[]>();
        }
      }
      else if (SinDecoderLibOperation.UpdatePriorityQueue)
      {
        // ReSharper disable once PossibleNullReferenceException
        DataInMemoryLruQueueList.Value.UpdateAndEnqueue(id);
      }
      return data;
    }

    /// <summary>
    /// Each call returns the data of the next id present in the first bucket only. For example,
    /// with range 3..5 and ids 3 and 5 present, the calls return the data for 3, then for 5
    /// (probing 4 on the way), then an empty list. An empty BucketDefinitions makes First throw
    /// InvalidOperationException.
    /// </summary>
    public List<double[]> GetNextForWhichRepeatedIndexIsLegal()
    {
      var firstBucketDef = BucketDefinitions.First();
      if (_isFirstTimeGetNext)
      {
        _isFirstTimeGetNext = false;
        _currentGetNextIndex = firstBucketDef.Value.FirstIndexInBucket;
      }
      var position = -1L;
      while (position == -1L)
      {
        position = BucketFileOne.GetPosition(firstBucketDef.Value.StartPositionAtFile, firstBucketDef.Value.CurrentNumberOfEntriesInBucket,
          SifIndexFactory.Create(_currentGetNextIndex));
        _currentGetNextIndex++;
        // The check runs after the increment, so it compares the id just probed against the
        // bucket's last id.
        if (_currentGetNextIndex - 1 > firstBucketDef.Value.LastIndexInBucket)
        {
          return new List<double[]>();
        }
      }
      return BucketFileOne.GetNextForWhichRepeatedIndexIsLegal(position);
    }

    /// <summary>
    /// Registers the open bucket and resets the count. It does not skip an empty bucket, so
    /// Complete only calls it when the count is above 0.
    /// </summary>
    protected override void StartNewBucket()
    {
      var bucketDefinition = new BucketDefinition<int>(FirstPosititon, NumberOfEntriesInBucket, NumberOfEntriesInBucket, FirstId, LastId, false);
      BucketDefinitions.Add(new BucketDefinitionIndex<int>(FirstId, LastId), bucketDefinition);
      NumberOfEntriesInBucket = 0;
    }

    /// <summary>
    /// Unlike UpdateBeforeAdd, this never closes the bucket, and it keeps FirstId and LastId as the
    /// smallest and largest id seen; e.g. ids 5, 2, 9 give the range 2..9.
    /// </summary>
    private void UpdateBeforeAddForOneBucketOnly(int id)
    {
      if (NumberOfEntriesInBucket == 0)
      {
        FirstId           = id;
        LastId            = id;
        FirstPosititon    = BucketFileOne.GetNextFilePosition();
      }
      else
      {
        if (id < FirstId)
        {
          FirstId         = id;
        }
        if (id > LastId)
        {
          LastId          = id;
        }
      }
      NumberOfEntriesInBucket++;
      TotalNumberOfEntries++;
    }


    // ReSharper disable once UnusedMethodReturnValue.Global -- API accessible
    public List<ISifCard> GetDataCard(ISifIndex id, IDataGroupTable dataGroupTable, bool fillDataInMemory, out bool dataFound)
    {
      throw new NotImplementedException("BucketFileAdmInt.GetDataCard");
    }

    // ReSharper disable once UnusedMember.Global -- Overrides type from BucketFileAdmBase.
    public double[] GetNonStructuredData(ISifIndex id, bool alwaysThrowWhenIndexIsMissing = false)
    {
      throw new NotImplementedException("BucketFileAdmInt.GetNonStructuredData");
    }

    // ReSharper disable once UnusedMember.Global -- API accessible
    public double[] GetNonStructuredData(ISifIndex id, IDataGroupTable dataGroupTable, bool fillDataInMemory, bool alwaysThrowWhenIndexIsMissing = false)
    {
      throw new NotImplementedException("BucketFileAdmInt.GetNonStructuredData");
    }
  }
}
