/*
 * Stores double arrays keyed by ISifIndex in buckets, held either in memory or in a file, and
 * reads them back as arrays or as lists of cards. Data are added by index, by file position, for a
 * single bucket only, or where repeated indices are allowed. Buckets are created from a map of
 * index to long arrays, or one at a time from a first index, a last index and an entry count.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISifBucketFileAdministrator {
        void FlushBuffer();
        void Close();
        /// <summary>
        /// AddData takes the number of sets left and the position of the previous set, and returns
        /// a long.
        /// </summary>
        long AddData(double[] data, long numberOfSetsLeft, long positionToPreviousSet);
        void CreateBuckets(Dictionary<ISifIndex, long[]> list);
        void StoreBucketInformation(ISifIndex id, long position);
        void CreateBucket(ISifIndex first, ISifIndex last, int numberOfEntries);
        /// <summary>
        /// The last parameter defaults to false, so callers who want an exception on a missing
        /// index must pass true.
        /// </summary>
        double[] GetData(ISifIndex id, bool fillDataInMemory, bool alwaysThrowWhenIndexIsMissing = false);
        double[] GetData(ISifIndex id, IDataGroupTable dataGroupTable, bool fillDataInMemory, bool alwaysThrowWhenIndexIsMissing = false);
        /// <summary>
        /// The found flag comes back through an out parameter, so callers should check it and not
        /// rely on the returned list alone.
        /// </summary>
        List<ISifCard> GetDataCard(ISifIndex id, IDataGroupTable dataGroupTable, bool fillDataInMemory, out bool dataFound);
        List<ISifCard> GetDataCard(ISifIndex id, string name, bool fillDataInMemory, out bool dataFound);
        List<ISifCard> GetNextDataCard(string name, SifIndexType sifIndexType);
        List<ISifCard> GetAllDataCardInBucket(string name, ISifBucketDefinition sifBucketDefinition, SifIndexType sifIndexType);
        /// <summary>
        /// onFirstDim defaults to true.
        /// </summary>
        List<long> CreateSetInsertionOrderOfNonZeroPositions(SifIndexType sifIndexType, long numberOfDataSetsToRead, bool onFirstDim = true);
        void SetFirstTimeReadAll();
        /// <summary>
        /// addChainedData defaults to false, so chained data are only included when the caller asks
        /// for them.
        /// </summary>
        List<ISifCard> GetAllFromListOfPositions(string name, IEnumerable<long> listOfPositions, long sizeToRead, bool addChainedData = false);
        void AddForOneBucketOnly(ISifIndex id, double[] data);
        void AddDataForWhichRepeatedIndexIsLegal(ISifIndex id, double[] data, bool firstTime);
        void Complete();
        void Add(ISifIndex id, double[] data);
        bool AllDataInMemory { get; }
        /// <summary>
        /// The in-memory data and the bucket definitions are both exposed as SortedDictionary, so
        /// enumerating them yields their keys in sorted order.
        /// </summary>
        SortedDictionary<ISifIndex, double[]> GetDataInMemory { get; }
        SortedDictionary<ISifBucketDefinitionIndex, ISifBucketDefinition> GetBucketDefinitions { get; }
        void CompleteSinBucketStructure();
        void Add(ISifIndex id, long position);
        int TotalNumberOfEntriesInBucketStructure { get; }
    }
}
