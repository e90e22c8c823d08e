namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;

    using OBBEBEX.Sesam.SifApi.Core;

    /// <summary>
    /// The bucket file adm base.
    /// </summary>
    public class SifBucketFileAdmBase
        : SifBucketFileAdmCore<double[], ISifCard>, IDisposable
    {
        #region Fields

        /// <summary>
        /// The is not closed.
        /// </summary>
        private bool _isNotClosed;

        /// <summary>
        /// The is first time get next.
        /// </summary>
        private bool _isFirstTimeGetNext;

        /// <summary>
        /// The current get next index number.
        /// </summary>
        private int _currentGetNextIndexNumber;

        /// <summary>
        /// The name.
        /// </summary>
        protected string Name;

        /// <summary>
        /// The bucket file one.
        /// </summary>
        protected readonly IBucketFile BucketFileOne;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SifBucketFileAdmBase"/> class.
        /// </summary>
        /// <param name="userPath">
        /// The user path.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="fileNumber">
        /// The file number.
        /// </param>
        /// <param name="maximalNumberOfEntriesInABucket">
        /// The maximal number of entries in a bucket.
        /// </param>
        /// <param name="maximalDataSizeInMemory">
        /// The maximal data size in memory.
        /// </param>
        /// <param name="maxNumberOfSetsInBuffer">
        /// The max number of sets in buffer.
        /// </param>
        /// <param name="allDataInMemory">
        /// The all data in memory.
        /// </param>
        public SifBucketFileAdmBase(
            string userPath,
            string name,
            int fileNumber,
            int maximalNumberOfEntriesInABucket,
            int maximalDataSizeInMemory,
            int maxNumberOfSetsInBuffer,
            bool allDataInMemory = false)
            : base(maximalNumberOfEntriesInABucket, maximalDataSizeInMemory)
        {
            // Set before any file is opened, so Dispose closes the bucket file at most once even
            // when Close and Dispose are both called.
            this._isNotClosed = true;

            // The name is trimmed and upper-cased once here; the exception messages in GetData
            // show this normalized form.
            this.Name = name.Trim().ToUpperInvariant();
            this._isFirstTimeGetNext = true;
            // In memory mode no bucket file is created and BucketFileOne stays null, so every
            // member that calls BucketFileOne directly would throw a NullReferenceException in
            // that mode; only Add(id, data) and Dispose handle it.
            if (!allDataInMemory)
            {
                string filename = BucketFileStaticMethods.GetUniqueFileNameForBucketFiles(userPath, name, fileNumber);
                string backingStorageName = BucketFileStaticMethods.GetUniqueFileNameForBackingStorageFiles(userPath, name, fileNumber);

                this.BucketFileOne = new BucketFileOne(filename, backingStorageName, maxNumberOfSetsInBuffer);
            }

            this.AllDataInMemory = allDataInMemory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SifBucketFileAdmBase"/> class.
        /// </summary>
        /// <param name="userPath">
        /// The user path.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="fileNumber">
        /// The file number.
        /// </param>
        /// <param name="sinFileStream">
        /// The sin file stream.
        /// </param>
        /// <param name="maximalNumberOfEntriesInABucket">
        /// The maximal number of entries in a bucket.
        /// </param>
        /// <param name="maximalDataSizeInMemory">
        /// The maximal data size in memory.
        /// </param>
        public SifBucketFileAdmBase(
            string userPath,
            string name,
            int fileNumber,
            Stream sinFileStream,
            int maximalNumberOfEntriesInABucket,
            int maximalDataSizeInMemory)
            : base(maximalNumberOfEntriesInABucket, maximalDataSizeInMemory)
        {
            this._isNotClosed = true;

            // This constructor always works against the binary stream, so AllDataInMemory is
            // always false and BucketFileOne is never null.
            this.Name = name.Trim().ToUpperInvariant();
            this._isFirstTimeGetNext = true;
            this.TotalNumberOfEntries = 0;

            // The binary input uses its own file name scheme, separate from the ordinary bucket
            // and backing storage files.
            string filename = BucketFileStaticMethods.GetUniqueFileNameForSinBucketFiles(userPath, name, fileNumber);

            this.BucketFileOne = new BucketFileOneSin(filename, sinFileStream);
            this.AllDataInMemory = false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether all data in memory.
        /// </summary>
        public bool AllDataInMemory { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The store bucket information.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="position">
        /// The position.
        /// </param>
        public void StoreBucketInformation(ISifIndex id, long position)
        {
            this.BucketFileOne.WriteId(id, position);
        }

        /// <summary>
        /// The store bucket information.
        /// </summary>
        /// <param name="kvp">
        /// The kvp.
        /// </param>
        protected override void StoreBucketInformation(KeyValuePair<ISifIndex, long[]> kvp)
        {
            // This override is called from CreateBuckets once for each entry, in index order, so
            // positions are written in sorted order.
            this.BucketFileOne.WriteId(kvp.Key, DataTypeDimension.GetPosition(kvp));
        }

        /// <summary>
        /// The flush buffer.
        /// </summary>
        public void FlushBuffer()
        {
            this.BucketFileOne.FlushBuffer();
        }

        /// <summary>
        /// The add.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="position">
        /// The position.
        /// </param>
        public void Add(ISifIndex id, long position)
        {
            // Bucket counters are updated before the write, so GetNextFilePosition inside
            // UpdateBeforeAdd still returns the position this entry is about to take.
            this.UpdateBeforeAdd(id);

            this.BucketFileOne.WriteId(id, position);
        }

        /// <summary>
        /// The complete sin bucket structure.
        /// </summary>
        public void CompleteSinBucketStructure()
        {
            this.Complete();
        }

        /// <summary>
        /// The add data.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="numberOfSetsLeft">
        /// The number of sets left.
        /// </param>
        /// <param name="positionToPreviousSet">
        /// The position to previous set.
        /// </param>
        /// <returns>
        /// The <see cref="long"/>.
        /// </returns>
        public long AddData(double[] data, long numberOfSetsLeft, long positionToPreviousSet)
        {
            return this.BucketFileOne.AddDataOnlyNonStruct(data, numberOfSetsLeft, positionToPreviousSet);
        }

        /// <summary>
        /// The create set insertion order of non zero positions.
        /// </summary>
        /// <param name="sifIndexType">
        /// The sif index type.
        /// </param>
        /// <param name="numberOfDataSetsToRead">
        /// The number of data sets to read.
        /// </param>
        /// <param name="onFirstDim">
        /// The on first dim.
        /// </param>
        /// <returns>
        /// The <see cref="List{T}"/>.
        /// </returns>
        public List<long> CreateSetInsertionOrderOfNonZeroPositions(
            SifIndexType sifIndexType,
            long numberOfDataSetsToRead,
            bool onFirstDim = true)
        {
            // Depends on the totals built by CreateBuckets or CreateBucket, so this call should
            // follow them.
            return this.BucketFileOne.CreateSetInsertionOrderOfNonZeroPositions(
                sifIndexType,
                this.TotalNumberOfEntriesInBucketStructure,
                this.FirstFilePositionInBucketStructure,
                numberOfDataSetsToRead,
                onFirstDim);
        }

        /// <summary>
        /// The set first time read all.
        /// </summary>
        public void SetFirstTimeReadAll()
        {
            this.BucketFileOne.FirstTimeRead = true;
        }

        /// <summary>
        /// The get all from list of positions.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="listOfPositions">
        /// The list of positions.
        /// </param>
        /// <param name="sizeToRead">
        /// The size to read.
        /// </param>
        /// <param name="addChainedData">
        /// The add chained data.
        /// </param>
        /// <returns>
        /// The <see cref="List{T}"/>.
        /// </returns>
        public List<ISifCard> GetAllFromListOfPositions(
            string name,
            IEnumerable<long> listOfPositions,
            long sizeToRead,
            bool addChainedData = false)
        {
            return this.BucketFileOne.GetAllFromListOfPositions(name, listOfPositions, sizeToRead, addChainedData);
        }

        /// <summary>
        /// The get data card.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="dataGroupTable">
        /// The data group table.
        /// </param>
        /// <param name="fillDataInMemory">
        /// The fill data in memory.
        /// </param>
        /// <param name="dataFound">
        /// The data found.
        /// </param>
        /// <returns>
        /// The <see cref="List{T}"/>.
        /// </returns>
        public List<ISifCard> GetDataCard(ISifIndex id, IDataGroupTable dataGroupTable, bool fillDataInMemory, out bool dataFound)
        {
            // dataFound is true only when a bucket holds the index or the entry was already
            // cached; an empty list with dataFound false means the index lies in no bucket.
            dataFound = false;
            if (fillDataInMemory)
            {
                List<ISifCard> list;
                if (!this.DataInMemoryList.Value.TryGetValue(id, out list))
                {
                    // Eviction runs before the lookup, so the cache can drop below its limit even
                    // when the index turns out to be missing.
                    this.GarbageCollectionList();

                    ISifBucketDefinition sifBucketDefinition;

                    // A definition key built from (id, id) is expected to match the bucket whose
                    // first to last range holds id, through the comparer given to
                    // SifBucketDefinitions.
                    if (this.SifBucketDefinitions.TryGetValue(SifBucketDefinitionIndexFactory.Create(id, id), out sifBucketDefinition))
                    {
                        list = this.BucketFileOne.Get(
                            dataGroupTable,
                            this.BucketFileOne.GetPosition(
                                sifBucketDefinition.StartPositionAtFile,
                                sifBucketDefinition.CurrentNumberOfEntriesInBucket,
                                id), false);

                        // Empty results are not cached, so a later call for the same index reads
                        // the file again.
                        if (list.Count > 0)
                        {
                            this.DataInMemoryLruQueue.Value.Enqueue(id);
                            this.DataInMemoryList.Value.Add(id, list);
                        }
                    }
                    else
                    {
                        return new List<ISifCard>();
                    }
                }
                else
                {
                    // A cache hit moves the index to the back of the queue only while this global
                    // switch is on; with it off the queue keeps insertion order, and eviction
                    // becomes first in, first out.
                    if (SinDecoderLibOperation.UpdatePriorityQueue)
                    {
                        this.DataInMemoryLruQueue.Value.UpdateAndEnqueue(id);
                    }
                }

                dataFound = true;
                return list;
            }

            {
                ISifBucketDefinition sifBucketDefinition;

                if (this.SifBucketDefinitions.TryGetValue(SifBucketDefinitionIndexFactory.Create(id, id), out sifBucketDefinition))
                {
                    dataFound = true;
                    return
                        this.BucketFileOne.Get(
                            dataGroupTable,
                            this.BucketFileOne.GetPosition(sifBucketDefinition.StartPositionAtFile, sifBucketDefinition.CurrentNumberOfEntriesInBucket, id), false);

                }

                return new List<ISifCard>();
            }
        }

        /// <summary>
        /// The get data card.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="fillDataInMemory">
        /// The fill data in memory.
        /// </param>
        /// <param name="dataFound">
        /// The data found.
        /// </param>
        /// <returns>
        /// The <see cref="List{T}"/>.
        /// </returns>
        public List<ISifCard> GetDataCard(ISifIndex id, string name, bool fillDataInMemory, out bool dataFound)
        {
            dataFound = false;

            if (fillDataInMemory)
            {
                List<ISifCard> ret;
                if (!this.DataInMemoryList.Value.TryGetValue(id, out ret))
                {
                    // This overload evicts through GarbageCollectionList, which removes keys from
                    // DataInMemoryList, where this method stores its results.
                    this.GarbageCollectionList();

                    ISifBucketDefinition sifBucketDefinition;

                    if (this.SifBucketDefinitions.TryGetValue(SifBucketDefinitionIndexFactory.Create(id, id), out sifBucketDefinition))
                    {
                        ret = this.BucketFileOne.Get(
                            name,
                            this.BucketFileOne.GetPosition(
                                sifBucketDefinition.StartPositionAtFile,
                                sifBucketDefinition.CurrentNumberOfEntriesInBucket,
                                id), false);

                        // Unlike the IDataGroupTable overload, an empty result is cached here as
                        // well.
                        this.DataInMemoryLruQueue.Value.Enqueue(id);
                        this.DataInMemoryList.Value.Add(id, ret);
                    }
                    else
                    {
                        return new List<ISifCard>();
                    }
                }
                else
                {
                    if (SinDecoderLibOperation.UpdatePriorityQueue)
                    {
                        this.DataInMemoryLruQueue.Value.UpdateAndEnqueue(id);
                    }
                }

                dataFound = true;
                return ret;
            }

            {
                ISifBucketDefinition sifBucketDefinition;

                if (this.SifBucketDefinitions.TryGetValue(SifBucketDefinitionIndexFactory.Create(id, id), out sifBucketDefinition))
                {
                    dataFound = true;
                    return
                        this.BucketFileOne.Get(
                            name,
                            this.BucketFileOne.GetPosition(sifBucketDefinition.StartPositionAtFile, sifBucketDefinition.CurrentNumberOfEntriesInBucket, id), false);
                }

                return new List<ISifCard>();
            }
        }

        /// <summary>
        /// The get data.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="dataGroupTable">
        /// The data group table.
        /// </param>
        /// <param name="fillDataInMemory">
        /// The fill data in memory.
        /// </param>
        /// <param name="alwaysThrowWhenIndexIsMissing">
        /// The always Throw If IndexTupleUniqueInstance Is Missing.
        /// </param>
        /// <returns>
        /// The <see cref="double[]"/>.
        /// </returns>
        /// <exception cref="ApplicationException">
        /// When no data is found for index and <see langword="true"/> for <param name="alwaysThrowWhenIndexIsMissing">alwaysThrowWhenIndexIsMissing</param>.
        /// </exception>
        public double[] GetData(ISifIndex id, IDataGroupTable dataGroupTable, bool fillDataInMemory, bool alwaysThrowWhenIndexIsMissing = false)
        {
            if (fillDataInMemory)
            {
                double[] ret;
                if (!this.DataInMemory.Value.TryGetValue(id, out ret))
                {
                    this.GarbageCollection();

                    ISifBucketDefinition sifBucketDefinition;

                    if (this.SifBucketDefinitions.TryGetValue(SifBucketDefinitionIndexFactory.Create(id, id), out sifBucketDefinition))
                    {
                        // Cards read through the data group table are flattened into one array
                        // before they are cached or returned.
                        ret = StaticHelper.ConvertToArray(
                            this.BucketFileOne.Get(
                                dataGroupTable,
                                this.BucketFileOne.GetPosition(
                                    sifBucketDefinition.StartPositionAtFile,
                                    sifBucketDefinition.CurrentNumberOfEntriesInBucket,
                                    id), false));

                        // An empty array is returned but not cached, so a bucket hit that yields
                        // no values is read again on every call.
                        if (ret.Length != 0)
                        {
                            this.DataInMemoryLruQueue.Value.Enqueue(id);
                            this.DataInMemory.Value.Add(id, ret);
                        }
                    }
                    else
                    {
                        // A missing index gives an empty array by default; the exception is thrown
                        // only when the caller asks for it.
                        if (alwaysThrowWhenIndexIsMissing)
                        {
                            throw new ApplicationException(
                                $"BucketFileAdmInt.GetData -- For {this.Name}-index ({id}) no data was found.");
                        }

                        return new double[0];
                    }
                }
                else
                {
                    if (SinDecoderLibOperation.UpdatePriorityQueue)
                    {
                        this.DataInMemoryLruQueue.Value.UpdateAndEnqueue(id);
                    }
                }

                return ret;
            }

            {
                ISifBucketDefinition sifBucketDefinition;

                if (this.SifBucketDefinitions.TryGetValue(SifBucketDefinitionIndexFactory.Create(id, id), out sifBucketDefinition))
                {
                    return StaticHelper.ConvertToArray(
                        this.BucketFileOne.Get(
                            dataGroupTable,
                            this.BucketFileOne.GetPosition(
                                sifBucketDefinition.StartPositionAtFile,
                                sifBucketDefinition.CurrentNumberOfEntriesInBucket,
                                id), false));

                }

                if (alwaysThrowWhenIndexIsMissing)
                {
                    throw new ApplicationException($"BucketFileAdmInt.GetData -- For {this.Name}-index ({id}) no data was found.");
                }

                return new double[0];

            }
        }

        /// <summary>
        /// The get data.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="fillDataInMemory">
        /// The fill data in memory.
        /// </param>
        /// <param name="alwaysThrowWhenIndexIsMissing">
        /// The always Throw If IndexTupleUniqueInstance Is Missing.
        /// </param>
        /// <returns>
        /// The <see cref="double[]"/>.
        /// </returns>
        /// <exception cref="ApplicationException">
        /// When no data is found for index and <see langword="true"/> for <param name="alwaysThrowWhenIndexIsMissing">alwaysThrowWhenIndexIsMissing</param>.
        /// </exception>
        public double[] GetData(ISifIndex id, bool fillDataInMemory, bool alwaysThrowWhenIndexIsMissing = false)
        {
            if (fillDataInMemory)
            {
                double[] ret;
                if (!this.DataInMemory.Value.TryGetValue(id, out ret))
                {
                    this.GarbageCollection();
                    if (this.SifBucketDefinitions.TryGetValue(SifBucketDefinitionIndexFactory.Create(id, id), out ISifBucketDefinition sifBucketDefinition))
                    {
                        // This overload reads raw values with no data group table, and its result
                        // is cached even when it is empty.
                        ret = this.BucketFileOne.GetNonStruct(
                            this.BucketFileOne.GetPosition(
                                sifBucketDefinition.StartPositionAtFile,
                                sifBucketDefinition.CurrentNumberOfEntriesInBucket,
                                id));

                        this.DataInMemoryLruQueue.Value.Enqueue(id);
                        this.DataInMemory.Value.Add(id, ret);
                    }
                    else
                    {
                        if (alwaysThrowWhenIndexIsMissing)
                        {
                            throw new ApplicationException(
                                $"BucketFileAdmInt.GetData -- For {this.Name}-index ({id}) no data was found.");
                        }

                        return new double[0];
                    }
                }
                else
                {
                    if (SinDecoderLibOperation.UpdatePriorityQueue)
                    {
                        this.DataInMemoryLruQueue.Value.UpdateAndEnqueue(id);
                    }
                }

                return ret;
            }

            {
                ISifBucketDefinition sifBucketDefinition;

                if (this.SifBucketDefinitions.TryGetValue(SifBucketDefinitionIndexFactory.Create(id, id), out sifBucketDefinition))
                {
                    return
                        this.BucketFileOne.GetNonStruct(
                            this.BucketFileOne.GetPosition(sifBucketDefinition.StartPositionAtFile, sifBucketDefinition.CurrentNumberOfEntriesInBucket, id));
                }

                if (alwaysThrowWhenIndexIsMissing)
                {
                    throw new ApplicationException($"BucketFileAdmInt.GetData -- For {this.Name}-index ({id}) no data was found.");
                }

                return new double[0];

            }
        }

        /// <summary>
        /// The close.
        /// </summary>
        public void Close()
        {
            // Close and Dispose do the same thing; both are safe to call repeatedly.
            this.Dispose();
        }

        /// <summary>
        /// The add for one bucket only.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="data">
        /// The data.
        /// </param>
        public void AddForOneBucketOnly(ISifIndex id, double[] data)
        {
            this.UpdateBeforeAddForOneBucketOnly(id);
            // Zero sets left and a previous position of -1 mark the start of a chain of sets.
            this.BucketFileOne.Add(id, data, 0, -1);
        }

        /// <summary>
        /// The add data for which repeated index is legal.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="firstTime">
        /// The first time.
        /// </param>
        public void AddDataForWhichRepeatedIndexIsLegal(ISifIndex id, double[] data, bool firstTime)
        {
            if (firstTime)
            {
                // The first set for an index is written like a normal entry and starts a new
                // chain.
                this.UpdateBeforeAddForOneBucketOnly(id);
                this.BucketFileOne.Add(id, data, 0, -1);
            }
            else
            {
                long positionToPreviousSet;
                long positionToLastPosition;
                {
                    // Looks for an earlier set of this index inside the current open bucket; -1
                    // means none was found there.
                    positionToPreviousSet = this.BucketFileOne.GetPositionForLinkedDataWithRepeatedIndex(
                        this.FirstPosition,
                        this.NumberOfEntriesInBucket,
                        id,
                        out positionToLastPosition);

                    // With no earlier set in the current bucket, the data starts a fresh chain, as
                    // it does on the first call.
                    if (positionToPreviousSet == -1)
                    {
                        this.UpdateBeforeAddForOneBucketOnly(id);

                        this.BucketFileOne.Add(id, data, 0, -1);
                        return;
                    }
                }

                // The new set takes a count one above the set it links back to; for example if the
                // previous set has 2, the new one gets 3.
                long numberOfSetsLeft = this.BucketFileOne.GetNumberOfSetsLeft(positionToPreviousSet);
                numberOfSetsLeft++;
                long posPrev = this.BucketFileOne.AddLinkedDataWithRepeatedIndex(data, numberOfSetsLeft, positionToPreviousSet);

                // The stored last position for the index is then pointed at the new set, so later
                // sets link to it.
                this.BucketFileOne.UpdatePositionForLinkedDataWithRepeatedIndex(positionToLastPosition, posPrev);
            }
        }

        /// <summary>
        /// The update before add for one bucket only.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        private void UpdateBeforeAddForOneBucketOnly(ISifIndex id)
        {
            // For the first entry of a bucket its first and last index are both this id and its
            // start is the next file position.
            if (this.NumberOfEntriesInBucket == 0)
            {
                this.FirstId = id;
                this.LastId = id;
                this.FirstPosition = this.BucketFileOne.GetNextFilePosition();
            }
            else
            {
                // Entries may arrive out of order here, so the first and last indices are widened
                // by comparison rather than taken from arrival order.
                if (id.CompareTwoIndices(this.FirstId) < 0)
                {
                    this.FirstId = id;
                }

                if (id.CompareTwoIndices(this.LastId) > 0)
                {
                    this.LastId = id;
                }
            }

            // Unlike UpdateBeforeAdd, this never closes the bucket when it reaches the maximum;
            // all entries stay in one bucket until Complete.
            this.NumberOfEntriesInBucket++;
            this.TotalNumberOfEntries++;
        }

        /// <summary>
        /// The add.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="data">
        /// The data.
        /// </param>
        public void Add(ISifIndex id, double[] data)
        {
            // In memory mode the entry goes only to the dictionary; no bucket bookkeeping is done,
            // and a duplicate index throws ArgumentException.
            if (this.AllDataInMemory)
            {
                this.DataInMemory.Value.Add(id, data);
            }
            else
            {
                this.UpdateBeforeAdd(id);
                this.BucketFileOne.Add(id, data, 0, -1L);
            }
        }

        /// <summary>
        /// The get all data card in bucket.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="sifBucketDefinition">
        /// The sif bucket definition.
        /// </param>
        /// <param name="sifIndexType">
        /// The sif index type.
        /// </param>
        /// <returns>
        /// The <see cref="List{T}"/>.
        /// </returns>
        public List<ISifCard> GetAllDataCardInBucket(string name, ISifBucketDefinition sifBucketDefinition, SifIndexType sifIndexType)
        {
            // The name is normalized the same way as this.Name before the lookup.
            return
                this.BucketFileOne.GetAllDataCardInBucket(
                    name.Trim().ToUpperInvariant(),
                    sifBucketDefinition.StartPositionAtFile,
                    sifBucketDefinition.CurrentNumberOfEntriesInBucket,
                    sifIndexType);
        }

        /// <summary>
        /// The get next data card.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="sifIndexType">
        /// The sif index type.
        /// </param>
        /// <returns>
        /// The <see cref="List{T}"/>.
        /// </returns>
        /// <exception cref="NotImplementedException">
        /// Not existing index type <see cref="SifIndexType"/>.
        /// </exception>
        public List<ISifCard> GetNextDataCard(string name, SifIndexType sifIndexType)
        {
            if (sifIndexType == SifIndexType.OneIndex)
            {
                // Only the first bucket in sorted order is walked; for the One index type every
                // entry is expected to sit in one bucket.
                KeyValuePair<ISifBucketDefinitionIndex, ISifBucketDefinition> kvp = this.SifBucketDefinitions.First();
                long position;
                // The first call passes the bucket start position; later calls pass -1 to continue
                // from where the file reader stopped.
                if (this._isFirstTimeGetNext)
                {
                    this._currentGetNextIndexNumber = 0;
                    this._isFirstTimeGetNext = false;

                    if (this._currentGetNextIndexNumber < kvp.Value.CurrentNumberOfEntriesInBucket)
                    {
                        position = this.BucketFileOne.GetNextPositionInBucket(
                            kvp.Value.StartPositionAtFile,
                            sifIndexType);
                    }
                    else
                    {
                        return new List<ISifCard>();
                    }
                }
                else
                {
                    if (this._currentGetNextIndexNumber < kvp.Value.CurrentNumberOfEntriesInBucket)
                    {
                        position = this.BucketFileOne.GetNextPositionInBucket(-1, sifIndexType);
                    }
                    else
                    {
                        return new List<ISifCard>();
                    }
                }

                // The counter stops the walk once the bucket's entry count is reached, after which
                // an empty list is returned on each call.
                this._currentGetNextIndexNumber++;

                return this.BucketFileOne.Get(name.Trim().ToUpperInvariant(), position, false);
            }

            // Every other index type ends up here.
            throw new NotImplementedException("NotImplementedException -- SifBucketFileAdmBase.GetNextDataCard - only 1, to 3 index types implemented - this is an app error");
        }

        /// <summary>
        /// The update before add.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        public void UpdateBeforeAdd(ISifIndex id)
        {
            // Entries are expected in ascending order: the first id is fixed when the bucket opens
            // and each new id becomes the last.
            if (this.NumberOfEntriesInBucket == 0)
            {
                this.FirstId = id;
                this.FirstPosition = this.BucketFileOne.GetNextFilePosition();
            }

            this.LastId = id;
            this.NumberOfEntriesInBucket++;
            this.TotalNumberOfEntries++;

            // A bucket is closed as soon as it is full, so the next Add opens a new one; for
            // example with a maximum of 100, entry 100 closes the bucket.
            if (this.NumberOfEntriesInBucket == this.MaximalNumberOfEntriesInABucket)
            {
                this.StartNewBucket();
            }
        }

        /// <summary>
        /// The complete.
        /// </summary>
        public void Complete()
        {
            // Only a partly filled bucket is closed here; full buckets were closed in
            // UpdateBeforeAdd, and no empty bucket is created.
            if (this.NumberOfEntriesInBucket > 0)
            {
                this.StartNewBucket();
            }

            this.IsComplete = true;
        }

        /// <summary>
        /// The garbage collection.
        /// </summary>
        protected void GarbageCollection()
        {
            // Nothing is evicted until the queue holds MaximalDataSizeInMemory entries.
            if (this.DataInMemoryLruQueue.Value.Count < this.MaximalDataSizeInMemory)
            {
                return;
            }

            // A fifth of the limit is evicted at once; for example a limit of 1000 drops the 200
            // entries at the front of the queue.
            long ts = Convert.ToInt64(Convert.ToDouble(this.MaximalDataSizeInMemory) * 0.2);

            // This assumes the queue holds at least ts entries; the check above ensures that when
            // the limit is positive.
            for (int i = 0; i < ts; i++)
            {
                ISifIndex sifIndexFromQueue = this.DataInMemoryLruQueue.Value.Dequeue();
                this.DataInMemory.Value.Remove(sifIndexFromQueue);
            }
        }

        /// <summary>
        /// The garbage collection list.
        /// </summary>
        protected void GarbageCollectionList()
        {
            if (this.DataInMemoryLruQueue.Value.Count < this.MaximalDataSizeInMemory)
            {
                return;
            }

            // Same one-fifth rule as GarbageCollection, applied to the list cache.
            long ts = Convert.ToInt64(Convert.ToDouble(this.MaximalDataSizeInMemory) * 0.2);

            for (int i = 0; i < ts; i++)
            {
                ISifIndex sifIndexFromQueue = this.DataInMemoryLruQueue.Value.Dequeue();
                this.DataInMemoryList.Value.Remove(sifIndexFromQueue);
            }
        }

        #endregion

        #region Interface Members

        /// <summary>
        /// The dispose.
        /// </summary>
        public void Dispose()
        {
            // The lock makes the closed check and the close act as one step when several threads
            // dispose the object.
            lock (this)
            {
                if (this._isNotClosed)
                {
                    this._isNotClosed = false;
                    // Null-conditional because in memory mode there is no bucket file to close.
                    this.BucketFileOne?.Close();
                }
            }
        }

        #endregion
    }
}
