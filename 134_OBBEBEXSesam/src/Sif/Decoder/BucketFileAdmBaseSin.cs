/*
 * Administers buckets of index-to-position entries for a sin file stream. Add records each id
 * through UpdateBeforeAdd, closing a bucket at the size limit, and then writes it through the
 * derived AddToBucket; CompleteSinBucketStructure closes the last bucket. Get finds the bucket
 * holding an id, reads the cards at the position found there through BucketFileOneSin, and can
 * keep them in the in-memory cache. The double-array add methods and several getters throw
 * NotImplementedException, and StartNewBucket and AddToBucket must be overridden.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using OBBEBEX.Sesam.SifApi.Core;

// ReSharper disable once CheckNamespace
namespace OBBEBEX.Sesam.Sif.Decoder
{
  public class BucketFileAdmBaseSin<T> : BucketFileAdmCore<T, List<ISifCard> >
  {
    /// <summary>
    /// Counts closed buckets; the overriding StartNewBucket increases it.
    /// </summary>
    protected int NumberOfBuckets;
    protected readonly BucketFileOneSin BucketFileOneSin;
    protected string Name;

    public BucketFileAdmBaseSin(string userPath, string name, int fileNumber, Stream sinFileStream, int maximalNumberOfEntriesInABucket, int maximalDataSizeInMemory) : 
      base(maximalNumberOfEntriesInABucket, maximalDataSizeInMemory)
    {
      NumberOfBuckets   = 0;
      Name              = name.Trim().ToUpperInvariant();

      string fileName   = BucketFileStaticMethods.GetUniqueFileNameForSinBucketFiles(userPath, name, fileNumber);
      BucketFileOneSin  = new BucketFileOneSin(fileName, sinFileStream);
    }

    public long AddNonStructuredData(double[] data, long numberOfSetsLeft, long positionToPreviousSet)
    {
      throw new NotImplementedException("BucketFileAdmBaseSin<T>.AddNonStructuredData");
    }

    public void Complete()
    {
      throw new NotImplementedException("BucketFileAdmBaseSin<T>.Complete");
    }

    [SuppressMessage("ReSharper", "ConvertToAutoPropertyWhenPossible")]
    public int TotalNumberOfEntriesInBucketStructure
    {
      // ReSharper disable once PossibleInvalidOperationException
      // ReSharper disable once ConvertToAutoPropertyWhenPossible
      get { throw new NotImplementedException("BucketFileAdmBaseSin<T>.TotalNumberOfEntriesInBucketStructure"); }
    }

    public void Add(T id, double[] data)
    {
      throw new NotImplementedException("BucketFileAdmBaseSin<T>.Add");
    }

    public void AddForOneBucketOnly(T id, double[] data)
    {
      throw new NotImplementedException("BucketFileAdmBaseSin<T>.AddForOneBucketOnly");
    }

    public void AddDataForWhichRepeatedIndexIsLegal(T id, double[] data, bool firstTime)
    {
      throw new NotImplementedException("BucketFileAdmBaseSin<T>.AddDataForWhichRepeatedIndexIsLegal");
    }

    public double[] Get(T id , bool alwaysThrowWhenIndexIsMissing = true)
    {
      throw new NotImplementedException("BucketFileAdmBaseSin<T>.Get");
    }

    public List<double[]> GetForWhichRepeatedIndexIsLegal(T id, bool alwaysThrowWhenIndexIsMissing = true)
    {
      throw new NotImplementedException("BucketFileAdmBaseSin<T>.GetForWhichRepeatedIndexIsLegal");
    }

    public List<double[]> GetNextForWhichRepeatedIndexIsLegal()
    {
      throw new NotImplementedException("BucketFileAdmBaseSin<T>.GetNextForWhichRepeatedIndexIsLegal");
    }

    public double[] GetNonStructuredData(T id, bool alwaysThrowWhenIndexIsMissing = false)
    {
      throw new NotImplementedException("BucketFileAdmBaseSin<T>.GetNonStructuredData");
    }

    /// <summary>
    /// The entry is counted, and may close its bucket, before AddToBucket writes it.
    /// </summary>
    public void Add(T id, long position)
    {
      UpdateBeforeAdd(id);
      AddToBucket(id, position);
    }

    protected virtual void AddToBucket(T id, long position)
    {
      throw new NotImplementedException("AddToBucket");
    }

    /// <summary>
    /// Does the same bookkeeping as BucketFileAdmBase.UpdateBeforeAdd, except that no total entry
    /// count is kept here.
    /// </summary>
    public void UpdateBeforeAdd(T id)
    {
      if (NumberOfEntriesInBucket == 0)
      {
        FirstId         = id;
        FirstPosititon  = BucketFileOneSin.GetNextFilePosition();
      }
      LastId            = id;
      NumberOfEntriesInBucket++;
      if (NumberOfEntriesInBucket == MaximalNumberOfEntriesInABucket)
      {
        StartNewBucket();
      }
    }

    /// <summary>
    /// IsComplete is set first, and StartNewBucket is called even when no entry is pending, so the
    /// override has to accept an empty bucket.
    /// </summary>
    public void CompleteSinBucketStructure()
    {
      IsComplete        = true;
      StartNewBucket();
    }

    /// <summary>
    /// Passes true for fillDataInMemory, so results are cached. The cards are flattened into one
    /// array with the card count first and then each card's Data in order; e.g. two cards with data
    /// [a, b] and [c] give [2, a, b, c]. An id that no bucket holds gives an empty array, and a
    /// bucket hit with no cards gives [0].
    /// </summary>
    public double[] GetNonStructuredData(T id, IDataGroupTable dataGroupTable, bool fillDataInMemory, bool alwaysThrowWhenIndexIsMissing = false)
    {
      var data = Get(id, dataGroupTable, true, out bool dataFound);
      if (!dataFound)
      {
        return new double[0];
      }
      var retVal = new List<double>() { data.Count };
      foreach (var card in data)
      {
        retVal.AddRange(card.Data);
      }
      return retVal.ToArray();
    }

    /// <summary>
    /// dataFound is true on a cache hit and whenever a bucket range contains the id, even if the
    /// file returns no cards. It stays false only when no bucket holds the id.
    /// </summary>
    public List<ISifCard> Get(T id, IDataGroupTable dataGroupTable, bool fillDataInMemory, out bool dataFound)
    {
      dataFound = false;
      // With fillDataInMemory false, the cache is never read, evicted or filled, so every call
      // reads from the file.
      List<ISifCard> data;
      // ReSharper disable once PossibleNullReferenceException
      if (!fillDataInMemory || !DataInMemory.Value.TryGetValue(id, out data))
      {
        if (fillDataInMemory)
        {
          // ReSharper execute once PossibleNullReferenceException -- since its on the same level
          GarbageCollection();
        }
        BucketDefinition<T> bucketDefinition;
        if (BucketDefinitions.TryGetValue(new BucketDefinitionIndex<T>(id, id), out bucketDefinition))
        {
          var position = GetPosition(id, bucketDefinition);
          data = BucketFileOneSin.Get(dataGroupTable, position, true);
          // Empty results are not cached, so a later call for the same id reads the file again.
          if (fillDataInMemory && data.Count > 0)
          {
            DataInMemoryLruQueue.Value.Enqueue(id);
            DataInMemory.Value.Add(id, data);
          }
        }
        else
        {
          return new List<ISifCard>();
        }
      }
      else if (SinDecoderLibOperation.UpdatePriorityQueue)
      {
        // ReSharper disable once PossibleNullReferenceException
        DataInMemoryLruQueue.Value.UpdateAndEnqueue(id);
      }
      dataFound = true;
      return data;
    }

    protected void GarbageCollection()
    {
      // ReSharper disable once PossibleNullReferenceException
      if (DataInMemoryLruQueue.Value.Count >= MaximalDataSizeInMemory)
      {
        // Uses the same 20 percent eviction block as BucketFileAdmBase; e.g. a limit of 50 removes
        // 10 ids.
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

    protected void UpdatePriorityQueueAndInMemoryData(T id, List<ISifCard> data)
    {
      // ReSharper disable once PossibleNullReferenceException
      DataInMemoryLruQueue.Value.Enqueue(id);
      // ReSharper disable once PossibleNullReferenceException
      DataInMemory.Value.Add(id, data);
    }

    protected virtual void StartNewBucket()
    {
      throw new NotImplementedException("BucketFileAdmBaseSin<T>.StartNewBucket");
    }
  }
}
