namespace OBBEBEX.Sesam.Sif.Decoder
{
    using OBBEBEX.Sesam.SifApi.Core;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    /// <summary>
    /// The bucket file administration, that holds the functions to store and acces the data in a file. The file consists of buckets, the index in the file is aPair, the rest of all the index parameters a zero.
    /// </summary>
    public class BucketFileAdmPairSin : BucketFileAdmBaseSin<ComparablePair<int>>, IBucketFileAdmPair
    {
        /// <summary>
        /// The SIN BucketFileAdmPair Constructor.
        /// </summary>
        /// <param name="userPath">The path of the sin-file.</param>
        /// <param name="name">The name.</param>
        /// <param name="fileNumber">The file number.</param>
        /// <param name="sinFileStream">The Sin File Stream.</param>
        /// <param name="maximalNumberOfEntriesInABucket">Maximal number of entries in a bucket.</param>
        /// <param name="maximalDataSizeInMemory">Maximal size of the data in memory.</param>
        public BucketFileAdmPairSin(string userPath, string name, int fileNumber, Stream sinFileStream,
                               int maximalNumberOfEntriesInABucket, int maximalDataSizeInMemory)
            : base(userPath, name, fileNumber, sinFileStream, maximalNumberOfEntriesInABucket, maximalDataSizeInMemory)
        {
        }

        /// <summary>
        /// Stores  to file the bucket index with positions in the fileOne.Key is the index, and the array in Item2 the found positions for the index.
        /// </summary>
        /// <param name="kvp">The dictionary entry.</param>
        protected override void StoreBucketInformation(KeyValuePair<ComparablePair<int>, long[]> kvp)
        {
            // The pair is widened to a triplet with -1 as third index so the triplet-based helpers
            // of DataTypeDimension can be reused.
            var kvpTriplet = new KeyValuePair<ComparableTriplet<int>, long[]>(new ComparableTriplet<int>(kvp.Key.X, kvp.Key.Y, -1), kvp.Value);
            var index = DataTypeDimension.GetIndexPair(kvpTriplet);
            var position = DataTypeDimension.GetPosition(kvpTriplet);
            BucketFileOneSin.Add(SifIndexFactory.Create(index.X, index.Y), position);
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
            // Each entry takes 16 bytes, so a bucket of 100 entries moves the next start position
            // by 1600 bytes; the multiplication is done in long.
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
            // The position depends on the bucket's start and entry count, so the bucket definition
            // must be current when this is called.
            return BucketFileOneSin.GetPosition(bucketDefinition.StartPositionAtFile,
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
            return "BucketFileAdmPairSin.GetNonStructuredData -- For " + Name + "-pair (" + id.X.ToString(CultureInfo.InvariantCulture) + "," + id.Y.ToString(CultureInfo.InvariantCulture) + ") no data was found.";
        }

        /// <summary>
        /// Adds to bucket construction.
        /// </summary>
        /// <param name="id">id.</param>
        /// <param name="position">position.</param>
        protected override void AddToBucket(ComparablePair<int> id, long position)
        {
            // Only the id and its position in the SIN stream are recorded; the data itself stays
            // in the stream.
            BucketFileOneSin.Add(SifIndexFactory.Create(id.X, id.Y), position);
        }
        #endregion

        #region Interface Functions
        /// <summary>
        /// The bucket-definitions-dictionary is returned.
        /// </summary>
        /// <returns>Bucket definition dictionary.</returns>
        public SortedDictionary<BucketDefinitionIndex<ComparablePair<int>>, BucketDefinition<ComparablePair<int>>> GetBucketDefinitions()
        {
            // The live dictionary is returned, so changes by the caller affect this instance.
            return BucketDefinitions;
        }
        #endregion

        /// <summary>
        /// Starting new bucket, when sufficiently otherwise would memory run-out.
        /// </summary>
        protected override void StartNewBucket()
        {
            // An empty bucket is skipped, so a repeated call makes no empty definition and no
            // duplicate range key.
            if (NumberOfEntriesInBucket > 0)
            {
                // The current and maximal entry counts are both the number of entries collected,
                // so the closed bucket is full.
                var bucketDefinition = new BucketDefinition<ComparablePair<int>>(FirstPosititon, NumberOfEntriesInBucket, NumberOfEntriesInBucket, FirstId, LastId, false);

                BucketDefinitions.Add(new BucketDefinitionIndex<ComparablePair<int>>(FirstId, LastId), bucketDefinition);

                NumberOfEntriesInBucket = 0;

                // NumberOfBuckets counts only buckets that were actually stored.
                NumberOfBuckets++;
            }
        }

        #region INTERFACE IBucketFileAdmPair
        /// <summary>
        /// Get non structured data, that is data types not in tables on the data groups; the id should be kind of '@I..*..0..0..0..0@S.*.' or '@I.*..*.REF.2.@S.4.RLCI' and so on. Function not implemented.
        /// </summary>
        /// <param name="id">SifIndex.</param>
        /// <param name="alwaysThrowWhenIndexIsMissing">Flag indicating if an exception should be thrown when index is missing, default value is false.</param>
        /// <returns>One dimensional double array.</returns>
        public double[] GetNonStructuredData(ISifIndex id, bool alwaysThrowWhenIndexIsMissing = false)
        {
            throw new NotImplementedException("BucketFileAdmPairSin.GetNonStructuredData");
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
            throw new NotImplementedException("BucketFileAdmPairSin.GetNonStructuredData");
        }
        #endregion
    }
}
