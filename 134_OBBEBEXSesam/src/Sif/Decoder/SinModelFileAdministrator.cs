/*
 * Builds and serves a read model over a SIN input stream. CreateModel parses the data group tables
 * from the stream. Each table is then either registered as non-indexed data, or its address table
 * is scanned in index order and the non-zero addresses are grouped into buckets of ten entries,
 * recorded in ModelData and BucketIndexAdministration. Read calls trim and upper-case the card
 * name, then either read non-indexed data straight from the backing storage by position list or go
 * to base-class read methods, for which the protected overrides supply bucket-file lookups. The
 * stream, backing storage and table dictionary are shared state set by CreateModel, so non-indexed
 * reads return empty results until CreateModel has run on a non-empty stream. Dispose, also
 * reached through Close, releases bucket files, backing storage and stream once.
 */
using OBBEBEX.Sesam.SifApi.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class SinModelFileAdministrator : SifModelFileAdministratorBase<ISifCard, ISifBucketFileAdministrator>,
        ISifModelFileAdministrator, IDisposable
    {
        /// <summary>
        /// Stream handed over by the reader in CreateModel. It is passed by ref to several
        /// table-array and content helpers, so those calls may replace it, and Dispose disposes
        /// whatever instance it holds at that time.
        /// </summary>
        private Stream _sinFileStream;
        /// <summary>
        /// Reader over the same stream, created only when the stream has data. Non-indexed reads
        /// and CreateBucketOneIndexReadData go through it, so it must exist before they run.
        /// </summary>
        private IBackingStorage _backingStorageSin;

        /// <summary>
        /// Data group tables keyed by name in sorted order. It stays null when the stream is empty
        /// or the multi-super-element path is taken, which is why every lookup checks it for null
        /// first.
        /// </summary>
        private SortedDictionary<string, IDataGroupTable> _listOfDataGroupTables;
        /// <summary>
        /// Set only by the multi-super-element branch of CreateModel.
        /// </summary>
        private ISinSuperElementModelAdministrator _sinSuperElementModelAdministrator;

        /// <summary>
        /// Per-name table arrays kept across ReadAll calls, so state such as FirstTimeRead survives
        /// between calls. The dictionary itself is created on first access to Value.
        /// </summary>
        private readonly Lazy<SortedDictionary<string, IDataGroupTableArray>>
            _dataGroupTableArrays = new Lazy<SortedDictionary<string, IDataGroupTableArray>>();

        /// <summary>
        /// Passed as the file number to every bucket file created here.
        /// </summary>
        private readonly int _ihref;
        private readonly IUserDataTypes _userDataTypes;

        /// <summary>
        /// Lets Dispose release resources only once; it is cleared inside the lock.
        /// </summary>
        private bool _isNotClosed;

        /// <summary>
        /// Only stores settings; nothing is read from a stream until CreateModel is called.
        /// </summary>
        public SinModelFileAdministrator(string userFolder, IUserDataTypes userDataTypes,
            IBucketIndexAdministrator bucketIndexAdministration, int ihref, int maxNumberOfSetsInBuffer = 0) :
            base(userFolder, bucketIndexAdministration, maxNumberOfSetsInBuffer)
        {
            _isNotClosed = true;
            _ihref = ihref;
            _userDataTypes = userDataTypes;
        }

        /// <summary>
        /// Looks up the name's table and asks the given bucket file administrator for the numeric
        /// data of the entry at id. An unknown name, or a model built without tables, yields an
        /// empty array rather than an error.
        /// </summary>
        protected override double[] GetNonStructuredDataBucketFileAdministrator(string name,
            ISifBucketFileAdministrator bucketFileAdm,
            ISifIndex id)
        {
            if (_listOfDataGroupTables != null && _listOfDataGroupTables.TryGetValue(name, out var dataGroupTable))
            {
                var data = bucketFileAdm.GetData(id, dataGroupTable, true, false);
                return data;
            }

            return new double[0];
        }

        /// <summary>
        /// Card counterpart of the method above. The success flag from GetDataCard is discarded, so
        /// whatever list the bucket file returns is passed on, and an unknown name gives an empty
        /// list.
        /// </summary>
        protected override List<ISifCard> GetCardDataBucketFileAdministrator(string name, ISifBucketFileAdministrator bucketFileAdm,
            ISifIndex id)
        {
            if (_listOfDataGroupTables != null && _listOfDataGroupTables.TryGetValue(name, out var dataGroupTable))
            {
                var list = bucketFileAdm.GetDataCard(id, dataGroupTable, true, out _);
                return list;
            }

            return new List<ISifCard>();
        }

        /// <summary>
        /// Returns 3 when the stream is empty; otherwise returns the private CreateModel result.
        /// There, 0 means the model was built, and any other value comes from table parsing or from
        /// registering non-referenced data (1 aborts, -3 reports an IDENT group with too few
        /// words).
        /// </summary>
        public int CreateModel(ISifModelReader reader)
        {
            _sinFileStream = reader.SinFileStream;
            // An empty stream leaves backing storage and tables null, so later non-indexed reads
            // simply return empty results.
            if (_sinFileStream.Length > 0)
            {
                _backingStorageSin = BackingStorageFactory.CreateSin(_sinFileStream);
                return CreateModel();
            }

            return 3;
        }

        public double[] ReadExt(string cardName, long[] id, SifIndexType indexType)
        {
            // Names are matched in trimmed upper case throughout this class; for example " ident "
            // and "IDENT" address the same table.
            var name = cardName.Trim().ToUpperInvariant();

            // Index info 0 marks a type with no index: its data is read in full from the backing
            // storage, and id and indexType are ignored. Any other value goes to the base read.
            switch (CoreDefinitions.GetInfoAboutIndexInfo(name))
            {
                case 0:
                    return ReadExtNonIndexed(name);
            }

            return ReadExtBase(name, id, indexType);
        }

        public double[] ReadAllRange(string cardName, SifIndexType indexType)
        {
            throw new NotImplementedException("SinModelFileAdministrator.ReadAllRange");
        }

        public bool ReadText(string cardName, long[] id, SifIndexType indexType, out string text)
        {
            var name = cardName.Trim().ToUpperInvariant();

            // Basic text data types are stored without an index and read straight from the backing
            // storage; all others use the overridden ReadTextBase.
            if (CoreDefinitions.IsSifBasicTextDataType(name)) return ReadTextNonIndexed(name, out text);

            return ReadTextBase(name, id, indexType, out text);
        }

        public List<ISifCard> ReadText(string cardName, long[] id)
        {
            var name = cardName.Trim().ToUpperInvariant();

            // Same split as the method above, but returns the cards themselves instead of text
            // extracted by StaticHelper.GetTextData.
            if (CoreDefinitions.IsSifBasicTextDataType(name)) return ReadTextNonIndexed(name);

            return ReadTextBase(name, id);
        }

        /// <summary>
        /// Only affects a table array already created by an earlier ReadAll for this name; for a
        /// name not yet read, nothing happens.
        /// </summary>
        public void SetFirstTimeReadAll(string cardName)
        {
            var name = cardName.Trim().ToUpperInvariant();

            if (_dataGroupTableArrays.Value.TryGetValue(name, out var dataGroupTableArray))
                dataGroupTableArray.FirstTimeRead = true;
        }

        public List<ISifCard> ReadAll(string cardName, SifIndexType indexType, int blockSize = 0)
        {
            // indexType is not used: every card type, indexed or not, is read directly from the
            // backing storage.
            var name = cardName.Trim().ToUpperInvariant();

            return ReadAllFromBackingStorage(name, blockSize);
        }


        public List<ISifCard> ReadCard(string cardName, long[] id, SifIndexType indexType)
        {
            var name = cardName.Trim().ToUpperInvariant();

            switch (CoreDefinitions.GetInfoAboutIndexInfo(name))
            {
                case 0:
                    return ReadCardNonIndexed(name);
            }

            return ReadCardBase(name, id, indexType);
        }

        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Reads the data groups of a table in two steps: the name's cached table array yields the
        /// positions of non-zero entries for one block, and DataGroupContents loads the groups at
        /// those positions. Because the array is kept per name, any state it holds, including the
        /// FirstTimeRead flag set by SetFirstTimeReadAll, carries over to the next call.
        /// </summary>
        private List<ISifCard> ReadAllFromBackingStorage(string name, int blockSize)
        {
            if (_listOfDataGroupTables != null && _listOfDataGroupTables.TryGetValue(name, out var dataGroupTable))
            {
                if (!_dataGroupTableArrays.Value.TryGetValue(name, out var dataGroupTableArray))
                {
                    dataGroupTableArray = DataGroupTableArrayFactory.Create();
                    _dataGroupTableArrays.Value.Add(name, dataGroupTableArray);
                }

                long gtaBlockSize = blockSize;

                // A block size of 0 means the table's whole allocated word count.
                if (blockSize == 0)
                {
                    gtaBlockSize = StaticHelper.GetNumberOfWordsToReadAllocated(dataGroupTable);
                }

                var list = dataGroupTableArray.CreateSetInsertionOrderOfNonZeroPositions(ref _sinFileStream,
                    dataGroupTable, gtaBlockSize);
                // Loads the data groups at the positions found for this block.
                var dataGroups = DataGroupContents.GetAllFromListOfPositions(ref _sinFileStream, dataGroupTable, list);
                
                return dataGroups;
            }

            return new List<ISifCard>();
        }


        /// <summary>
        /// For OneIndex, the first element of id, cast to int, selects the entry in the name's
        /// bucket file. A missing table, a missing bucket file or a failed lookup all return false
        /// with empty text. NoIndex text comes from DataNonIndexed. Two- and three-index text types
        /// throw.
        /// </summary>
        protected override bool ReadTextBase(string name, long[] id, SifIndexType indexType, out string text)
        {
            text = string.Empty;

            switch (indexType)
            {
                case SifIndexType.OneIndex:

                {
                    if (_listOfDataGroupTables == null) return false;

                    if (!_listOfDataGroupTables.TryGetValue(name, out var dataGroupTable)) return false;

                    if (!ModelData.TryGetValue(name, out var bucketFileAdm)) return false;

                    var dataGroup =
                        bucketFileAdm.GetDataCard(SifIndexFactory.Create((int) id[0]), dataGroupTable, false, out var success);

                    if (!success) return false;

                    text = StaticHelper.GetTextData(dataGroup);

                    return true;
                }
                case SifIndexType.NoIndex:
                {
                    if (!DataNonIndexed.Value.TryGetValue(name, out var dataGroup))
                        return false;

                    text = StaticHelper.GetTextData(dataGroup);

                    return true;
                }
                default:
                    throw new NotImplementedException(
                        "SinModelFileAdministrator.ReadText.ReadTextBase -- Only zero index and one index are implemented for Text data types.");
            }
        }

        /// <summary>
        /// This overload has no index type and always treats id as one-index, using only id[0].
        /// Failure of any lookup yields an empty list.
        /// </summary>
        protected override List<ISifCard> ReadTextBase(string name, long[] id)
        {
            if (_listOfDataGroupTables == null) return new List<ISifCard>();

            if (!_listOfDataGroupTables.TryGetValue(name, out var dataGroupTable)) return new List<ISifCard>();

            if (!ModelData.TryGetValue(name, out var bucketFileAdm)) return new List<ISifCard>();

            var dataGroup =
                bucketFileAdm.GetDataCard(SifIndexFactory.Create((int) id[0]), dataGroupTable, false, out var success);
            return success ? dataGroup : new List<ISifCard>();
        }

        /// <summary>
        /// Builds the position list for the table's full index range and flattens the cards found
        /// there into one double array. An empty position list skips the backing-storage call and
        /// returns an empty array.
        /// </summary>
        private double[] ReadExtNonIndexed(string name)
        {
            if (_listOfDataGroupTables == null) return new double[0];

            if (!_listOfDataGroupTables.TryGetValue(name, out var dataGroupTable)) return new double[0];

            var list = GetListOfPositions(dataGroupTable, out _, out _, out _);

            return list.Count > 0
                ? StaticHelper.ConvertToArray(_backingStorageSin.GetDataListOfPositions(dataGroupTable, list, false))
                : new double[0];
        }

        private List<ISifCard> ReadCardNonIndexed(string name)
        {
            if (_listOfDataGroupTables == null) return new List<ISifCard>();

            if (!_listOfDataGroupTables.TryGetValue(name, out var dataGroupTable)) return new List<ISifCard>();

            var list = GetListOfPositions(dataGroupTable, out _, out _, out _);

            return list.Count > 0
                ? _backingStorageSin.GetDataListOfPositions(dataGroupTable, list, false)
                : new List<ISifCard>();
        }

        /// <summary>
        /// Joins the cards at all positions into one string with StaticHelper.GetTextData. Returns
        /// false with empty text when the table is unknown or has no positions.
        /// </summary>
        private bool ReadTextNonIndexed(string name, out string text)
        {
            if (_listOfDataGroupTables != null && _listOfDataGroupTables.TryGetValue(name, out var dataGroupTable))
            {
                var list = GetListOfPositions(dataGroupTable, out _, out _, out _);

                if (list.Count > 0)
                {
                    var dataGroup = _backingStorageSin.GetDataListOfPositions(dataGroupTable, list, false);
                    text = StaticHelper.GetTextData(dataGroup);

                    return true;
                }
            }

            text = string.Empty;
            return false;
        }

        private List<ISifCard> ReadTextNonIndexed(string name)
        {
            if (_listOfDataGroupTables == null || !_listOfDataGroupTables.TryGetValue(name, out var dataGroupTable))
                return new List<ISifCard>();

            var list = GetListOfPositions(dataGroupTable, out _, out _, out _);

            return list.Count > 0
                ? _backingStorageSin.GetDataListOfPositions(dataGroupTable, list, false)
                : new List<ISifCard>();
        }

        /// <summary>
        /// With the multi-super-element option set, the whole stream goes to a super element model
        /// administrator and 0 is returned without filling _listOfDataGroupTables, so the reads in
        /// this class find no tables. Otherwise the tables are parsed first, and buckets are built
        /// only when parsing reports 0.
        /// </summary>
        private int CreateModel()
        {
            if (SinDecoderLibOperation.AllowForMoreThanOneSuperElementAtSinInputFile)
            {
                _sinSuperElementModelAdministrator = SinSuperElementModelAdministratorFactory.Create(_sinFileStream, _userDataTypes);
                return 0;
            }

            _listOfDataGroupTables =
                StaticHelper.CreateDataGroupHeadAddresses(_sinFileStream, _userDataTypes, out var success);
            return success == 0 ? CreateModelOneSuperElement(_listOfDataGroupTables) : success;
        }


        /// <summary>
        /// Visits tables in sorted name order and routes each by its SIN index type. Non-referenced
        /// kinds go to HandleNonReferencedDataAtSin; one-, two- and three-dimensional and reference
        /// kinds get buckets of the matching SIF index depth; the repeated-reference kind is mapped
        /// by its SIF index info. The first non-zero code from a non-referenced table ends the loop
        /// and is returned, and tables handled before it stay registered.
        /// </summary>
        private int CreateModelOneSuperElement(SortedDictionary<string, IDataGroupTable> listOfDataGroupTables)
        {
            foreach (var kp in listOfDataGroupTables)
            {
                var table = kp.Value;
                var sinDataIndexType = GetSinDataIndexType(table.DataGroupTableTypeDefinitionCode);

                switch (sinDataIndexType)
                {
                    case SinDataIndexType.NoReference:
                    case SinDataIndexType.IIFNoReference:
                    case SinDataIndexType.IIFNoReferenceDateText:

                        var success = HandleNonReferencedDataAtSin(table.DataGroupName,
                            table);

                        // Code 1 comes from the IDENT check in AddDataTypeNonIndexed and stops
                        // model creation at once.
                        const int errorAbortModelCreation = 1;

                        if (success == errorAbortModelCreation)
                        {
                            return errorAbortModelCreation;
                        }

                        if (success != 0)
                        {
                            return success;
                        }

                        break;
                    case SinDataIndexType.OneDimensional:
                    case SinDataIndexType.IIFOneReference1DataField:
                    case SinDataIndexType.IIFOneReference2DataField:
                    case SinDataIndexType.RIFOneReference:

                    {
                        AddDataTypeIndexedOne(table.DataGroupName, sinDataIndexType, SifIndexType.OneIndex, table);

                        break;
                    }
                    case SinDataIndexType.TwoDimensional:
                    case SinDataIndexType.IIFTwoReference12DataField:
                    case SinDataIndexType.IIFTwoReference15ManyWithTheSameReference:
                    case SinDataIndexType.RIFTwoReference:
                    {
                        AddDataTypeIndexedTwo(table.DataGroupName, sinDataIndexType, SifIndexType.TwoIndex, table);

                        break;
                    }
                    case SinDataIndexType.ThreeDimensional:
                    {
                        AddDataTypeIndexedThree(table.DataGroupName, sinDataIndexType, SifIndexType.ThreeIndex, table);

                        break;
                    }
                    case SinDataIndexType.IIFOneReference1ManyWithTheSameReference:

                        AddDataTypeIndexedRepeated(table.DataGroupName, sinDataIndexType, table);
                        break;
                    case SinDataIndexType.NoIndexTypeDefined:
                        throw new NotImplementedException(
                            "SinModelFileAdministrator.CreateModel - No Index type defined - cannot happen error.");
                }
            }

            // No error.
            return 0;
        }

        /// <summary>
        /// Factory hook for the base class: creates a SIN bucket file that reads from the given
        /// stream.
        /// </summary>
        protected override ISifBucketFileAdministrator GetBucketFileAdministrator(string userPath, string name,
            int fileNumber,
            Stream sinFileStream, int maximalNumberOfEntriesInABucket, int maximalDataSizeInMemory)
        {
            return SifBucketFileFactory.CreateSin(userPath, name, fileNumber,
                sinFileStream, maximalNumberOfEntriesInABucket, maximalDataSizeInMemory);
        }

        /// <summary>
        /// Non-referenced tables are split by SIF index info. Info 0 registers the type as
        /// non-indexed data. Info 1 builds one-index buckets whose index is read from each data
        /// group's own words. Any other count throws.
        /// </summary>
        private int HandleNonReferencedDataAtSin(string dataTypeName, IDataGroupTable dataGroupTable)
        {
            var name = dataTypeName.Trim().ToUpperInvariant();

            switch (GetInfoAboutIndexInfo(name))
            {
                case 0:
                {
                    var success = AddDataTypeNonIndexed(name, dataGroupTable, SifIndexType.NoIndex);

                    if (success == 1)
                    {
                        return 1;
                    }

                    if (success != 0)
                    {
                        return success;
                    }

                    break;
                }
                case 1:
                    AddDataTypeIndexedOneReadData(name, SifIndexType.OneIndex, dataGroupTable);
                    break;
                default:
                    throw new NotImplementedException(
                        "SinModelFileAdministrator.HandleNonReferencedData -- No sin no reference data has two or three sif indices -- Data type name = " +
                        dataTypeName);
            }

            return 0;
        }

        /// <summary>
        /// Only OneIndex is accepted; the true flag makes CreateBuckets take the path that reads
        /// index values from the data.
        /// </summary>
        private void AddDataTypeIndexedOneReadData(string name, SifIndexType sifIndexType, IDataGroupTable dataGroupTable)
        {
            if (sifIndexType == SifIndexType.OneIndex)
            {
                CreateBuckets(name, sifIndexType, dataGroupTable, true); // True because data "fields" are read.
            }
            else
            {
                throw new ApplicationException(
                    "SinModelFileAdministrator.AddDataTypeIndexedOneReadData -- Wrong index info for data type = " +
                    name + " given -- SifIndexType = " + sifIndexType);
            }
        }

        /// <summary>
        /// Checks that the SIN kind and SIF index depth match. A pairing other than one of the four
        /// one-reference kinds with OneIndex throws ApplicationException instead of building
        /// buckets.
        /// </summary>
        private void AddDataTypeIndexedOne(string dataTypeName, SinDataIndexType sinDataIndexType,
            SifIndexType sifIndexType,
            IDataGroupTable dataGroupTable)
        {
            if ((sinDataIndexType == SinDataIndexType.OneDimensional ||
                 sinDataIndexType == SinDataIndexType.IIFOneReference1DataField ||
                 sinDataIndexType == SinDataIndexType.IIFOneReference2DataField ||
                 sinDataIndexType == SinDataIndexType.RIFOneReference) &&
                sifIndexType == SifIndexType.OneIndex)
            {
                CreateBuckets(dataTypeName.Trim().ToUpperInvariant(), sifIndexType, dataGroupTable);
            }
            else
            {
                throw new ApplicationException(
                    "SinModelFileAdministrator.AddDataTypeIndexedOne -- Wrong index info for data type = " +
                    dataTypeName +
                    " given -- SifIndexType = " +
                    sifIndexType + " and CoreDefinitions.SinDataIndexType = " + sinDataIndexType);
            }
        }

        private void AddDataTypeIndexedTwo(string dataTypeName, SinDataIndexType sinDataIndexType,
            SifIndexType sifIndexType,
            IDataGroupTable dataGroupTable)
        {
            // Accepts the four two-index kinds that CreateModelOneSuperElement routes here.
            if ((sinDataIndexType == SinDataIndexType.TwoDimensional ||
                 sinDataIndexType == SinDataIndexType.IIFTwoReference12DataField ||
                 sinDataIndexType == SinDataIndexType.IIFTwoReference15ManyWithTheSameReference ||
                 sinDataIndexType == SinDataIndexType.RIFTwoReference) &&
                sifIndexType == SifIndexType.TwoIndex)
            {
                CreateBuckets(dataTypeName.Trim().ToUpperInvariant(), sifIndexType, dataGroupTable);
            }
            else
            {
                throw new ApplicationException(
                    "SinModelFileAdministrator.AddDataTypeIndexedTwo -- Wrong index info for data type = " + dataTypeName +
                    " given -- SifIndexType = " + sifIndexType +
                    " and CoreDefinitions.SinDataIndexType = " + sinDataIndexType);
            }
        }

        /// <summary>
        /// Only ThreeDimensional with ThreeIndex builds buckets; any other pairing throws.
        /// </summary>
        private void AddDataTypeIndexedThree(string dataTypeName, SinDataIndexType sinDataIndexType,
            SifIndexType sifIndexType,
            IDataGroupTable dataGroupTable)
        {
            if (sinDataIndexType == SinDataIndexType.ThreeDimensional && sifIndexType == SifIndexType.ThreeIndex)
                CreateBuckets(dataTypeName.Trim().ToUpperInvariant(), sifIndexType, dataGroupTable);
            else
                throw new ApplicationException(
                    "SinModelFileAdministrator.AddDataTypeIndexedThree -- Wrong index info for data type = " +
                    dataTypeName + " given -- SifIndexType = " + sifIndexType +
                    " and CoreDefinitions.SinDataIndexType = " + sinDataIndexType);
        }

        /// <summary>
        /// The repeated one-reference kind is reinterpreted by its SIF index info: 1 builds
        /// ordinary one-dimensional buckets, 2 builds two-dimensional ones. The table's own
        /// DataGroupName is passed on and normalised again by the called method.
        /// </summary>
        private void AddDataTypeIndexedRepeated(string dataTypeName, SinDataIndexType sinDataIndexType,
            IDataGroupTable dataGroupTable)
        {
            if (sinDataIndexType ==
                SinDataIndexType.IIFOneReference1ManyWithTheSameReference)
            {
                var name = dataTypeName.Trim().ToUpperInvariant();

                switch (GetInfoAboutIndexInfo(name))
                {
                    case 1:
                        AddDataTypeIndexedOne(dataGroupTable.DataGroupName, SinDataIndexType.OneDimensional,
                            SifIndexType.OneIndex,
                            dataGroupTable);
                        break;
                    case 2:
                        AddDataTypeIndexedTwo(dataGroupTable.DataGroupName, SinDataIndexType.TwoDimensional,
                            SifIndexType.TwoIndex, dataGroupTable);
                        break;
                    default:
                        throw new NotImplementedException(
                            "SinModelFileAdministrator.AddDataTypeIndexedRepeated -- No sin reference data that can be repeated on index has zero or three sif indices -- Data type name = " +
                            dataTypeName);
                }
            }
            else
            {
                throw new ApplicationException(
                    "SinModelFileAdministrator.AddDataTypeIndexedRepeated -- Wrong index info for data type = " +
                    dataTypeName +
                    " given -- CoreDefinitions.SinDataIndexType = " +
                    sinDataIndexType);
            }
        }

        /// <summary>
        /// Reads the allocated word count and up to three dimension sizes from the table, then
        /// picks the bucket builder for the index depth. For one index, notIndexedData selects the
        /// builder that reads index values from the data instead of counting them.
        /// </summary>
        private void CreateBuckets(string name, SifIndexType sifIndexType, IDataGroupTable dataGroupTable,
            bool notIndexedData = false)
        {
            var numberOfWordsToRead = StaticHelper.GetNumberOfWordsToReadAllocated(dataGroupTable, out var idx1, out var idx2, out var idx3);

            switch (sifIndexType)
            {
                case SifIndexType.OneIndex:
                    if (notIndexedData)
                    {
                        CreateBucketOneIndexReadData(name, dataGroupTable, numberOfWordsToRead, idx1);
                    }
                    else
                    {
                        CreateBucketOneIndex(name, dataGroupTable, numberOfWordsToRead, idx1);
                    }
                    break;
                case SifIndexType.TwoIndex:
                    CreateBucketTwoIndex(name, dataGroupTable, numberOfWordsToRead, idx1, idx2);
                    break;
                case SifIndexType.ThreeIndex:
                    CreateBucketThreeIndex(name, dataGroupTable, numberOfWordsToRead, idx1, idx2, idx3);
                    break;
                default:
                    throw new NotImplementedException(
                        "SinModelFileAdministrator.CreateBuckets -- unknown sif index type.");
            }
        }

        /// <summary>
        /// Walks all index triples with k varying fastest, consuming one address per triple; for
        /// dimensions 2, 2, 2 the order is (1,1,1), (1,1,2), (1,2,1) up to (2,2,2). The address
        /// table is therefore read as if laid out in that order.
        /// </summary>
        public void CreateBucketThreeIndex(string name, IDataGroupTable dataGroupTable, long numberOfWordsToRead,
            long dimFirst,
            long dimSecnd,
            long dimThird)
        {
            var datum = CreateBucketIndexDataFactory.Create(UserFolder, name, _ihref, _sinFileStream, 10, 100);

            for (var i = 1; i <= dimFirst; i++)
            {
                for (var j = 1; j <= dimSecnd; j++)
                {
                    for (var k = 1; k <= dimThird; k++)
                    {
                        // A null table throws on the first iteration. If any dimension is 0, the
                        // loops never run and CreateBucketFinalize then does nothing for a null
                        // table.
                        if (dataGroupTable != null)
                        {
                            // Reads a new block of addresses only when every address read so far
                            // has been consumed.
                            GetPositions(dataGroupTable, datum, numberOfWordsToRead);
                        }
                        else
                        {
                            throw new ArgumentNullException(
                                "SinModelFileAdministrator.CreateBucketThreeIndex -- dataGroupTable and testCreateBucketData are both null or both non-null -- cannot happen.");
                        }

                        // Consumes the current address slot; an empty slot still advances the
                        // position.
                        CreateBucketUpdate(SifIndexType.ThreeIndex, datum, i, j, k);
                    }
                }
            }

            CreateBucketFinalize(name, dataGroupTable, datum);
        }
        
        /// <summary>
        /// Same walk for two indices with j varying fastest; dimensions 2 and 3 give (1,1), (1,2),
        /// (1,3), (2,1), (2,2), (2,3).
        /// </summary>
        public void CreateBucketTwoIndex(string name, IDataGroupTable dataGroupTable, long numberOfWordsToRead,
            long dimFirst,
            long dimSecnd)
        {
            var datum = CreateBucketIndexDataFactory.Create(UserFolder, name, _ihref, _sinFileStream, 10, 100);
            
            for (var i = 1; i <= dimFirst; i++)
            {
                for (var j = 1; j <= dimSecnd; j++)
                {
                    if (dataGroupTable != null)
                    {
                        GetPositions(dataGroupTable, datum, numberOfWordsToRead);
                    }
                    else
                    {
                        throw new ArgumentNullException(
                            "SinModelFileAdministrator.CreateBucketTwoIndex -- dataGroupTable and testCreateBucketData are both null or both non-null -- cannot happen.");
                    }

                    CreateBucketUpdate(SifIndexType.TwoIndex, datum, i, j);
                }
            }

            CreateBucketFinalize(name, dataGroupTable, datum);
        }

        /// <summary>
        /// One-index walk: the i-th address slot belongs to index i.
        /// </summary>
        public void CreateBucketOneIndex(string name, IDataGroupTable dataGroupTable, long numberOfWordsToRead,
            long dimFirst)
        {
            var datum = CreateBucketIndexDataFactory.Create(UserFolder, name, _ihref, _sinFileStream, 10, 100);

            for (var i = 1; i <= dimFirst; i++)
            {
                if (dataGroupTable != null)
                {
                    GetPositions(dataGroupTable, datum, numberOfWordsToRead);
                }
                else
                {
                    throw new ArgumentNullException(
                        "SinModelFileAdministrator.CreateBucketOneIndex -- dataGroupTable and testCreateBucketData are both null or both non-null -- cannot happen.");
                }

                CreateBucketUpdate(SifIndexType.OneIndex, datum, i);
            }

            CreateBucketFinalize(name, dataGroupTable, datum);
        }

        /// <summary>
        /// Takes the address at the current slot. A position of 0 marks an absent entry and adds no
        /// bucket entry. A positive position is stored, counted and folded into the running maxima.
        /// Unused second and third indices arrive as -1.
        /// </summary>
        private void CreateBucketUpdate(SifIndexType sifIndexType, ICreateBucketIndexData bucketIndexData,
            int firstIndex, int secndIndex = -1,
            int thirdIndex = -1)
        {
            var position = bucketIndexData.SetOfAddresses[bucketIndexData.Idx];

            if (position > 0)
            {
                UpdateBuckets(sifIndexType, bucketIndexData, position, firstIndex, secndIndex, thirdIndex);

                bucketIndexData.Count++;

                bucketIndexData.MaxFirstIndex = Math.Max(firstIndex, bucketIndexData.MaxFirstIndex);
                bucketIndexData.MaxSecndIndex = Math.Max(secndIndex, bucketIndexData.MaxSecndIndex);
                bucketIndexData.MaxThirdIndex = Math.Max(thirdIndex, bucketIndexData.MaxThirdIndex);
            }

            // Both counters advance for every slot, present or not, which keeps the refill check
            // in GetPositions in step with the block just read.
            bucketIndexData.Idx++;
            bucketIndexData.NumberOfAddressesUsed++;
        }

        /// <summary>
        /// Creates a bucket for any last, partly filled group (fewer than ten entries), then
        /// registers the entry count and maximal indices for the name and stores the bucket file in
        /// ModelData. With a null table nothing is recorded.
        /// </summary>
        private void CreateBucketFinalize(string name, IDataGroupTable dataGroupTable,
            ICreateBucketIndexData bucketIndexData)
        {
            if (dataGroupTable != null)
            {
                if (bucketIndexData.NumberOfEntriesInCurrentBucket > 0)
                {
                    bucketIndexData.BucketFileAdm.CreateBucket(bucketIndexData.FirstIndexInBucket,
                        bucketIndexData.LastIndexInBucket,
                        bucketIndexData.NumberOfEntriesInCurrentBucket);
                }

                BucketIndexAdministration.AddToLookUp(name, bucketIndexData.Count, bucketIndexData.MaxFirstIndex,
                    bucketIndexData.MaxSecndIndex,
                    bucketIndexData.MaxThirdIndex);

                ModelData.Add(name, bucketIndexData.BucketFileAdm);
            }
        }

        /// <summary>
        /// Builds one-index buckets for tables whose index lives in the data. It reads the non-zero
        /// addresses in a block of up to numberOfWordsToRead, loads the data groups at those
        /// addresses, and takes each group's SIF index from data word indexIdx[0]. Entries are then
        /// grouped into buckets of ten as in the other builders.
        /// </summary>
        public void CreateBucketOneIndexReadData(string name, IDataGroupTable dataGroupTable, long numberOfWordsToRead,
            long dimFirst)
        {
            var bucketFileAdm = SifBucketFileFactory.CreateSin(UserFolder, name, _ihref, _sinFileStream,
                (int) numberOfWordsToRead, 100);
            var dataGroupTableArray = DataGroupTableArrayFactory.Create();
            
            var setOfAddresses = new long[numberOfWordsToRead];
            var numberOfAddressesRead = 0;
            var numberOfAddressesUsed = 0;
            var numberOfEntriesInCurrentBucket = 0;
            var idx = 0;
            
            // Placeholders; UpdateBuckets replaces them with the real first and last index of each
            // bucket.
            var firstIndexInBucket = SifIndexFactory.Create(0);
            var lastIndexInBucket = SifIndexFactory.Create(0);

            var numberOfDataGroupsRead = 0;

            var dataGroup = new List<ISifCard>((int) numberOfWordsToRead);

            // indexIdx[0] names the data word that holds the SIF index; a type without index info
            // throws.
            var sifIndex = GetIndexToIndexInfo(name, out var indexIdx);

            if (sifIndex)
            {
                if (!IsLengthFirstDataType(name))
                {
                    indexIdx[0]++; // because of data length is last word.
                }
            }
            else
            {
                throw new ApplicationException(
                    "SinModelFileAdministrator.CreateBucketOneIndexReadData -- sif index type is not defined -- a cannot happen error.");
            }

            var sizeRead = 0L;

            var maxFirstIndex = -1;
            var maxSecndIndex = -1;
            var maxThirdIndex = -1;

            // dimFirst caps the number of groups, but the loop also ends once every non-zero
            // address read has been used; for example, dimFirst 5 with 3 non-zero addresses stops
            // after the third group.
            for (var i = 1; i <= dimFirst; i++)
            {
                // True only when a new address block was read; the data groups are then reloaded
                // so that dataGroup[idx] belongs to setOfAddresses[idx].
                if (GetNonzeroPositions(dataGroupTable, dataGroupTableArray, numberOfWordsToRead,
                    ref numberOfAddressesRead,
                    numberOfAddressesUsed,
                    ref idx, setOfAddresses, ref sizeRead, (int) numberOfWordsToRead))
                {
                    dataGroup = _backingStorageSin.GetDataListOfPositions(dataGroupTable, setOfAddresses, sizeRead, false);
                }

                var position = setOfAddresses[idx];
                var firstIndex = (int) dataGroup[idx].Data[indexIdx[0]];

                numberOfDataGroupsRead++;
                maxFirstIndex = Math.Max(firstIndex, maxFirstIndex);

                UpdateBuckets(SifIndexType.OneIndex, bucketFileAdm, ref firstIndexInBucket, out lastIndexInBucket,
                    ref numberOfEntriesInCurrentBucket,
                    position, firstIndex);

                idx++;

                // sizeRead counts the non-zero addresses in the block; slots past it hold no
                // address from this read.
                if (idx >= sizeRead)
                    break;

                numberOfAddressesUsed++;
            }

            // Creates a bucket for the last group of fewer than ten entries.
            if (numberOfEntriesInCurrentBucket > 0)
            {
                bucketFileAdm.CreateBucket(firstIndexInBucket, lastIndexInBucket, numberOfEntriesInCurrentBucket);
            }

            // For this one-index data, the second and third maxima stay at -1.
            BucketIndexAdministration.AddToLookUp(name, numberOfDataGroupsRead, maxFirstIndex, maxSecndIndex,
                maxThirdIndex);

            ModelData.Add(name, bucketFileAdm);
        }

        /// <summary>
        /// Refills setOfAddresses with non-zero addresses only when every address read so far has
        /// been used and the count read is a whole multiple of the block size. On a refill it
        /// resets idx to 0 and returns true; otherwise it changes nothing and returns false. A
        /// refill that finds no non-zero address throws.
        /// </summary>
        private bool GetNonzeroPositions(IDataGroupTable dataGroupTable, IDataGroupTableArray dataGroupTableArray,
            long dimension, ref int numberOfAddressesRead,
            int numberOfAddressesUsed, ref int idx, long[] setOfAddresses, ref long sizeRead, int sizeOfBucketsInThisCase)
        {
            if (numberOfAddressesUsed == numberOfAddressesRead && numberOfAddressesRead % sizeOfBucketsInThisCase == 0)
            {
                idx = 0;

                // Reads at most one block, and never more than the addresses left: with a block of
                // 4 and dimension 10, the reads are 4, 4, then 2.
                var numberOfAddressesToRead =
                    (int) Math.Min(sizeOfBucketsInThisCase, dimension - numberOfAddressesRead);

                dataGroupTableArray.CreateSetOfNonzeroAddresses(setOfAddresses, ref _sinFileStream, dataGroupTable,
                    numberOfAddressesToRead, out sizeRead);

                if (!(sizeRead > 0))
                {
                    throw new ApplicationException(
                        "SinModelFileAdministrator.GetNonzeroPositions -- Empty address set - cannot happen error.");
                }

                numberOfAddressesRead += numberOfAddressesToRead;

                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Same refill rule as GetNonzeroPositions, but over all addresses, zero or not, in blocks
        /// of Constants.MaximalNumberOfDataGroupAddressesToRead. After a final partial block the
        /// read count is no longer a whole multiple of the block size, so no further refill
        /// happens. NumberOfAddressesUsed is advanced by CreateBucketUpdate, not here.
        /// </summary>
        private void GetPositions(IDataGroupTable dataGroupTable, ICreateBucketIndexData bucketIndexData,
            long numberOfWordsToRead)
        {
            long sizeRead = 0;

            if (bucketIndexData.NumberOfAddressesUsed == bucketIndexData.NumberOfAddressesRead &&
                bucketIndexData.NumberOfAddressesRead % Constants.MaximalNumberOfDataGroupAddressesToRead == 0)
            {
                bucketIndexData.Idx = 0;

                var numberOfAddressesToRead =
                    (int) Math.Min(Constants.MaximalNumberOfDataGroupAddressesToRead,
                        numberOfWordsToRead - bucketIndexData.NumberOfAddressesRead);

                bucketIndexData.DataGroupTableArray.CreateSetOfAddresses(bucketIndexData.SetOfAddresses,
                    ref _sinFileStream, dataGroupTable, numberOfAddressesToRead, out sizeRead);

                if (!(sizeRead > 0))
                {
                    throw new ApplicationException(
                        "SinModelFileAdministrator.GetPositions -- Empty address set - cannot happen error.");
                }

                bucketIndexData.NumberOfAddressesRead += numberOfAddressesToRead;
            }
        }

        /// <summary>
        /// Records one entry: builds the index for the depth, stores index and position in the
        /// bucket file, and counts it. The first entry of a bucket sets firstIndexInBucket. The
        /// tenth closes the bucket with CreateBucket and resets the count to 0, so 23 entries give
        /// two full buckets here and leave 3 for the caller to turn into a bucket.
        /// </summary>
        private static void UpdateBuckets(SifIndexType sifIndexType, ISifBucketFileAdministrator bucketFileAdm,
            ref ISifIndex firstIndexInBucket,
            out ISifIndex lastIndexInBucket, ref int numberOfEntriesInCurrentBucket,
            long position,
            int firstIndex, int secndIndex = -1,
            int thirdIndex = -1)
        {
            switch (sifIndexType)
            {
                case SifIndexType.OneIndex:
                    lastIndexInBucket = SifIndexFactory.Create(firstIndex);
                    break;

                case SifIndexType.TwoIndex:
                    lastIndexInBucket = SifIndexFactory.Create(firstIndex, secndIndex);
                    break;

                case SifIndexType.ThreeIndex:
                    lastIndexInBucket = SifIndexFactory.Create(firstIndex, secndIndex, thirdIndex);
                    break;

                default:
                    throw new NotImplementedException(
                        "SinModelFileAdministrator.UpdateBuckets -- Unknown SifIndexType = " + sifIndexType);
            }

            bucketFileAdm.StoreBucketInformation(lastIndexInBucket, position);

            numberOfEntriesInCurrentBucket = numberOfEntriesInCurrentBucket + 1;

            switch (numberOfEntriesInCurrentBucket)
            {
                case 1:
                    firstIndexInBucket = lastIndexInBucket;
                    numberOfEntriesInCurrentBucket = 1;
                    break;
                case 10:
                    bucketFileAdm.CreateBucket(firstIndexInBucket, lastIndexInBucket, numberOfEntriesInCurrentBucket);
                    numberOfEntriesInCurrentBucket = 0;
                    break;
            }
        }
        
        /// <summary>
        /// Same as the overload above, with the bucket state kept in the ICreateBucketIndexData
        /// object used by the dimension walks.
        /// </summary>
        private static void UpdateBuckets(SifIndexType sifIndexType,
            ICreateBucketIndexData bucketIndexData, long position,
            int firstIndex, int secndIndex = -1, int thirdIndex = -1)
        {
            switch (sifIndexType)
            {
                case SifIndexType.OneIndex:
                    bucketIndexData.LastIndexInBucket = SifIndexFactory.Create(firstIndex);
                    break;

                case SifIndexType.TwoIndex:
                    bucketIndexData.LastIndexInBucket = SifIndexFactory.Create(firstIndex, secndIndex);
                    break;

                case SifIndexType.ThreeIndex:
                    bucketIndexData.LastIndexInBucket = SifIndexFactory.Create(firstIndex, secndIndex, thirdIndex);
                    break;

                default:
                    throw new NotImplementedException(
                        "SinModelFileAdministrator.UpdateBuckets -- Unknown SifIndexType = " + sifIndexType);
            }

            bucketIndexData.BucketFileAdm.StoreBucketInformation(bucketIndexData.LastIndexInBucket, position);

            bucketIndexData.NumberOfEntriesInCurrentBucket += 1;

            switch (bucketIndexData.NumberOfEntriesInCurrentBucket)
            {
                case 1:
                    bucketIndexData.FirstIndexInBucket = bucketIndexData.LastIndexInBucket;
                    bucketIndexData.NumberOfEntriesInCurrentBucket = 1;
                    break;
                case 10:
                    bucketIndexData.BucketFileAdm.CreateBucket(bucketIndexData.FirstIndexInBucket,
                        bucketIndexData.LastIndexInBucket, bucketIndexData.NumberOfEntriesInCurrentBucket);
                    bucketIndexData.NumberOfEntriesInCurrentBucket = 0;
                    break;
            }
        }

        /// <summary>
        /// Before registering the IDENT table, every data group is checked. If any group has at
        /// most one data word, the result is -3. If all have at least two and any has a second word
        /// above 1, the result is 1, which aborts model creation. Other names, and IDENT tables
        /// that pass, are registered for non-indexed lookup and give 0.
        /// </summary>
        private int AddDataTypeNonIndexed(string name, IDataGroupTable dataGroupTable, SifIndexType sifIndexType)
        {
            if (name == "IDENT   ".Trim())
            {
                var list = GetListOfPositions(dataGroupTable, out _, out _, out _);

                var dataGroups = _backingStorageSin.GetDataListOfPositions(dataGroupTable, list, false);

                // Stays true only when every group has at least two words, which keeps the Data[1]
                // access below within range.
                var noData = true;

                foreach (var sifCard in dataGroups.Where(sifCard => sifCard.Data.Length <= 1))
                {
                    noData = false;
                }

                // An empty group list passes both checks and is registered.
                if(noData)
                {
                    if (dataGroups.Any(dataGroup => (int)dataGroup.Data[1] > 1))
                    {
                        return 1;
                    }
                }
                else
                {
                    return -3;
                }
            }

            // Registering the non indexed cards in the SIN file.
            BucketIndexAdministration.AddToLookUp(name, dataGroupTable);

            return 0;
        }

        /// <summary>
        /// Builds a fresh table array on each call, so it shares no state with the cached arrays
        /// used by ReadAll. It returns the positions for the table's full index range, sized by
        /// GetNumberOfWordsToRead rather than the allocated count used for buckets. Every caller in
        /// this class discards the three out values.
        /// </summary>
        private List<long> GetListOfPositions(IDataGroupTable dataGroupTable, out long idx1, out long idx2,
            out long idx3)
        {
            var dataGroupTableArray = DataGroupTableArrayFactory.Create();
            var numberOfWordsToRead = StaticHelper.GetNumberOfWordsToRead(dataGroupTable, out idx1, out idx2, out idx3);
            return dataGroupTableArray.CreateFullIndexSetOfAddresses(ref _sinFileStream, dataGroupTable,
                numberOfWordsToRead);
        }
        

        /// <summary>
        /// Locks on the instance and checks _isNotClosed, so Close and Dispose may both be called
        /// and resources are released once. Bucket files are closed before the backing storage and
        /// the stream they read from.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                if (_isNotClosed)
                {
                    _isNotClosed = false;

                    foreach (var kp in ModelData)
                    {
                        kp.Value.Close();
                    }

                    _backingStorageSin?.Close();

                    _sinFileStream?.Dispose();
                }
            }
        }
    }
}
