/*
 * Int-id administrator for sin files. It supplies the hooks that write index and position entries
 * through BucketFileOneSin, find an id's position within a bucket and register closed buckets,
 * while reading and caching come from BucketFileAdmBaseSin. The members that take an ISifIndex
 * throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using OBBEBEX.Sesam.SifApi.Core;

// ReSharper disable once CheckNamespace
namespace OBBEBEX.Sesam.Sif.Decoder
{
  [SuppressMessage("ReSharper", "UseNameofExpression")]
  public class BucketFileAdmIntSin : BucketFileAdmBaseSin<int>, IBucketFileAdmInt, IBucketFileAdm, IBucketFileAdmIntSupLRes, IBucketFileAdmSupLRes
  {
    public BucketFileAdmIntSin(string userPath, string name, int fileNumber, Stream sinFileStream,
      int maximalNumberOfEntriesInABucket,
      int maximalDataSizeInMemory) :
      base (userPath, name, fileNumber, sinFileStream, maximalNumberOfEntriesInABucket, maximalDataSizeInMemory)
    {
    }

    protected override int GetNullIndex()
    {
      return 0;
    }
    protected override void StoreBucketInformation(KeyValuePair<ComparablePair<int>, long[]> kvp)
    {
      // Widens the pair to a triplet with -1 as its third value, then stores the derived index
      // with its position in the sin bucket file.
      KeyValuePair<ComparableTriplet<int>, long[]> newKvp = new KeyValuePair<ComparableTriplet<int>, long[]>(
        new ComparableTriplet<int>(kvp.Key.X, kvp.Key.Y, -1), kvp.Value);

      BucketFileOneSin.Add(SifIndexFactory.Create(DataTypeDimension.GetIndexInt(newKvp)), DataTypeDimension.GetPosition(newKvp));
    }

    protected override int GetFirstIndex(ComparablePair<int> aPair)
    {
      return aPair.X;
    }

    protected override int GetLastIndex(ComparablePair<int> aPair)
    {
      return aPair.X;
    }

    protected override long IncrementFirstPosition(int sizeOfBucket)
    {
      // Each entry advances the start of the next bucket by 12, e.g. by 36 for a bucket of 3
      // entries.
      return sizeOfBucket*12L;
    }
    protected override long GetPosition(int id, BucketDefinition<int> bucketDefinition)
    {
      // Searches for the id within the bucket's stretch of the sin bucket file, given by its start
      // position and entry count.
      return BucketFileOneSin.GetPosition(bucketDefinition.StartPositionAtFile, bucketDefinition.CurrentNumberOfEntriesInBucket, SifIndexFactory.Create(id));
    }
    protected override void AddToBucket(int id, long position)
    {
      BucketFileOneSin.Add(SifIndexFactory.Create(id), position);
    }
    /// <summary>
    /// Reads the cards at several positions in one call, bypassing both the bucket map and the
    /// cache.
    /// </summary>
    public  List<ISifCard> Get(IDataGroupTable dataGroupTable, List<long> positions)
    {
      return BucketFileOneSin.Get(dataGroupTable, positions, true);
    }

    protected override void StartNewBucket()
    {
      // An empty bucket is skipped, which lets CompleteSinBucketStructure call this when nothing
      // is pending; each registered bucket increases NumberOfBuckets.
      if (NumberOfEntriesInBucket > 0)
      {
        BucketDefinitions.Add(new BucketDefinitionIndex<int>(FirstId, LastId),
          new BucketDefinition<int>(FirstPosititon, NumberOfEntriesInBucket,
            NumberOfEntriesInBucket, FirstId, LastId, false));
        NumberOfEntriesInBucket = 0;
        NumberOfBuckets++;
      }
    }

    // ReSharper disable once UnusedMethodReturnValue.Global -- API accessible
    public List<ISifCard> GetDataCard(ISifIndex id, IDataGroupTable dataGroupTable, bool fillDataInMemory, out bool dataFound)
    {
      throw new NotImplementedException("BucketFileAdmIntSin.GetTextData");
    }

    // ReSharper disable once UnusedMember.Global -- Overrides type from BucketFileAdmBase.
    public double[] GetNonStructuredData(ISifIndex id, bool alwaysThrowWhenIndexIsMissing = false)
    {
      throw new NotImplementedException("BucketFileAdmIntSin.GetNonStructuredData");
    }

    // ReSharper disable once UnusedMember.Global -- API accessible
    public double[] GetNonStructuredData(ISifIndex id, IDataGroupTable dataGroupTable, bool fillDataInMemory, bool alwaysThrowWhenIndexIsMissing = false)
    {
      throw new NotImplementedException("BucketFileAdmIntSin.GetNonStructuredData");
    }

  }
}
