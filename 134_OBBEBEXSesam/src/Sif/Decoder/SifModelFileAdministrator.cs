/*
 * Decodes a model file card by card into stores kept per name, and then answers reads from those
 * stores. CreateModel pulls cards from a reader and can filter them by the user data types. It
 * hands each card to SwitchOverSifData, which asks CoreDefinitions how many indices the card
 * carries: unindexed cards go to the DataNonIndexed lists, one-index text cards go to
 * TextDataIndexed, and other indexed cards go into bucket file administrators in ModelData through
 * the base class. When the reader ends, buckets are created from ModelData and every buffer is
 * flushed; the read methods then try ModelData first and fall back to the in-memory stores. The
 * AddDataType methods write straight into ModelData bucket files, Complete finishes each of them,
 * and Close or Dispose closes them once under a lock.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SifApi.Core;

    /// <summary>
    /// Fixes the base's card type to ISifCard and its bucket administrator type to
    /// ISifBucketFileAdministrator, and fills in the base's virtual read hooks with calls on those
    /// administrators.
    /// </summary>
    public class SifModelFileAdministrator : SifModelFileAdministratorBase<ISifCard, ISifBucketFileAdministrator>, ISifResultModelFileAdministrator
    {
        /// <summary>
        /// Integer which define hierarchical reference
        /// </summary>
        private readonly int _ihref;
        /// <summary>
        /// User specified data types.
        /// </summary>
        private readonly IUserDataTypes _userDataTypes;
        /// <summary>
        /// Boolean true, if the bucketFile somehow is opened.
        /// </summary>
        private bool _isNotClosed;
        /// <summary>
        /// For code efficiency - avoid several objects
        /// </summary>
        private DataTypeInfo _cachedInfo;
        /// <summary>
        /// Keeps its own copy of the buffer limit because the base class's property is private and
        /// the AddDataType methods need the value.
        /// </summary>
        private int MaxNumberOfSetsInBuffer { get; }

        /// <summary>
        /// Leaves BucketIndexAdministration and the user data types unset; AddDataType,
        /// AddDataTypeForOneBucketOnly and AddDataTypeForLinkedDataWithRepeatedIndex use neither.
        /// </summary>
        public SifModelFileAdministrator(string userFolder): base(userFolder)
        {
            _isNotClosed = true;
            _cachedInfo = new DataTypeInfo();
            MaxNumberOfSetsInBuffer = 1;
       }
        public SifModelFileAdministrator(string userFolder, IUserDataTypes userDataTypes, IBucketIndexAdministrator bucketIndexAdministration, int ihref, int maxNumberOfSetsInBuffer)
        : base(userFolder, bucketIndexAdministration, maxNumberOfSetsInBuffer)
        {
            _isNotClosed = true;
            _cachedInfo = new DataTypeInfo();
            _ihref = ihref;
            _userDataTypes = userDataTypes;
            MaxNumberOfSetsInBuffer = maxNumberOfSetsInBuffer;
        }

        /// <summary>
        /// Joins each card's lines with \n and puts Environment.NewLine between cards; e.g. cards
        /// ["A","B"] and ["C"] give "A\nB", NewLine, "C". A card with a null TextList adds nothing
        /// but still gets a separator, and a line whose value equals its card's last line gets no
        /// \n.
        /// </summary>
        protected override string GetText(List<ISifCard> list)
        {
            string text = string.Empty;
            foreach (ISifCard p in list)
            {
                if (p.TextList != null)
                {
                    foreach (string s in p.TextList)
                    {
                        text += s;
                        if (s != p.TextList.Last())
                        {
                            text += "\n";
                        }
                    }
                }
                if (p != list.Last())
                {
                    // ReSharper disable once LocalizableElement
                    text += Environment.NewLine;
                }
            }
            return text;
        }

        /// <summary>
        /// Reads the values stored at the index from the bucket file; ReadExtBase reaches it for
        /// one-, two- and three-index reads.
        /// </summary>
        protected override double[] GetNonStructuredDataBucketFileAdministrator(string name, ISifBucketFileAdministrator bucketFileAdm, ISifIndex id) =>
            bucketFileAdm.GetData(id, true, false);

        /// <summary>
        /// foundData is dropped, so a missing index shows only in what GetDataCard returns.
        /// </summary>
        protected override List<ISifCard> GetCardDataBucketFileAdministrator(string name, ISifBucketFileAdministrator bucketFileAdmInt, ISifIndex id)
        {
            bool foundData;
            return bucketFileAdmInt.GetDataCard(id, name, false, out foundData);
        }

        /// <summary>
        /// Builds bucket administrators through SifBucketFileFactory with the bucket size, memory
        /// size and buffer limit given by the caller.
        /// </summary>
        protected override ISifBucketFileAdministrator GetBucketFileAdministrator(string userPath, string name, int fileNumber,
            int maximalNumberOfEntriesInABucket, int maximalDataSizeInMemory, int maxNumberOfSetsInBuffer) =>
            SifBucketFileFactory.Create(userPath, name, fileNumber, maximalNumberOfEntriesInABucket, maximalDataSizeInMemory, maxNumberOfSetsInBuffer);

        /// <summary>
        /// Returns the position reported by AddData, given the number of sets still left and the
        /// position of the previous set.
        /// </summary>
        protected override long AddNonStructuredDataAndGetBucketFileAdmIntPosition(ISifBucketFileAdministrator bucketFileAdm, double[] data, long numberOfSetsLeft, long positionToPreviousSet) =>
            bucketFileAdm.AddData(data, numberOfSetsLeft, positionToPreviousSet);

        // ReSharper disable once UnusedParameter.Global
        /// <inheritdoc />
        public int CreateModel(ISifModelReader reader)
        {
            // dataTypeName remembers the last name checked against the user types and
            // flagUsedByTest keeps the answer, so IsUserSpecifiedDataType runs only when the name
            // changes; with no user types, every card passes.
            string dataTypeName = string.Empty;
            bool flagUsedByTest = true;

            while (!reader.EndOfFile)
            {
                ISifCard card = reader.ReadCard();
                if (card != null)
                {
                    // Trimmed and upper-cased so that " node" and "NODE" reach the same stores.
                    string name = card.Ident.Trim().ToUpperInvariant();
                    if (name == "IRECSIZE") { throw new NotImplementedException("Not implemented SifModelFileAdministrator.CreateModel -- This is a SIU file generated by SifTool - read not implemented."); }
                    if (_userDataTypes.HasUserSpecifiedDataTypes)
                    {
                        if (dataTypeName != name)
                        {
                            dataTypeName = name;
                            flagUsedByTest = _userDataTypes.IsUserSpecifiedDataType(name);
                        }
                    }
                    if (!flagUsedByTest)
                    {
                        continue;
                    }
                    // ReSharper disable once ConvertIfStatementToSwitchStatement
                    int status = SwitchOverSifData(name, card);
                    // Status 1 comes only from an IDENT card whose first value is above 1;
                    // CreateModel then returns at once, skipping reader.Close, bucket creation and
                    // flushing.
                    if (status == 1) { return status; } // Read partly
                }
            }
            // Reached only when every card has been read.
            reader.Close();

            // Buckets are built from ModelData only after all cards are in; then each bucket
            // file's buffered sets are flushed.
            BucketIndexAdministration.CreateBuckets(CoreDefinitions.SifFileType.ResultData, ModelData);
            foreach (KeyValuePair<string, ISifBucketFileAdministrator> keyValue in ModelData)
            {
                keyValue.Value.FlushBuffer();
            }
            return 0; // Read all
        }

        // ReSharper disable once UnusedParameter.Global
        /// <inheritdoc />
        public double[] ReadExt(string cardName, long[] id, SifIndexType indexType)
        {
            // Indexed data in ModelData comes first; an empty result falls back to the unindexed
            // cards of that name.
            double[] result = ReadExtBase(cardName, id, indexType);

            // ReSharper disable once InvertIf
            if (result.Length == 0)
            {
                if (DataNonIndexed.Value.TryGetValue(cardName, out List<ISifCard> listOfDataType))
                {
                    // The result is the card count followed by every card's values in order; e.g.
                    // two cards with data [1,2] and [3] give [2,1,2,3].
                    List<double> resultOut = new List<double>(1 + listOfDataType.Count) { listOfDataType.Count };
                    foreach (ISifCard card in listOfDataType)
                    {
                        resultOut.AddRange(card.Data);
                    }
                    return resultOut.ToArray();
                }

                return new double[0];
            }

            return result;
        }

        public double[] ReadAllRange(string cardName, SifIndexType indexType)
        {
            throw new NotImplementedException("NotImplementedException -- SifModelFileAdministrator.ReadAllRange");
        }

        // ReSharper disable once UnusedParameter.Global
        /// <inheritdoc />
        public bool ReadText(string cardName, long[] id, SifIndexType indexType, out string text)
        {
            // indexType is not passed on: the text store is chosen by name, and indexed text is
            // looked up by id[0].
            return ReadTextBase(cardName, id, out text);
        }

        // ReSharper disable once UnusedParameter.Global
        /// <inheritdoc />
        public List<ISifCard> ReadText(string cardName, long[] id)
        {
            return ReadTextBase(cardName, id);
        }

        /// <summary>
        /// Unknown names are ignored.
        /// </summary>
        public void SetFirstTimeReadAll(string cardName)
        {
            // ReSharper disable once InvertIf
            if (ModelData.TryGetValue(cardName.Trim().ToUpperInvariant(), out ISifBucketFileAdministrator bucketFileAdministrator))
            {
                bucketFileAdministrator.SetFirstTimeReadAll();
            }
        }

        // ReSharper disable once UnusedParameter.Global
        /// <inheritdoc />
        public List<ISifCard> ReadAll(string cardName, SifIndexType indexType, int blockSize = 0)
        {
            // When GetInfoAboutIndexInfo returns 0, the cards come from ReadAllBase's unindexed
            // lists; any other value goes on to the bucket file and then to the text store.
            string dataTypeName = cardName.Trim().ToUpperInvariant();
            switch (CoreDefinitions.GetInfoAboutIndexInfo(dataTypeName))
            {
                case 0:
                    return ReadAllBase(cardName);
                default:
                    break;
            }

            // ReSharper disable once UseObjectOrCollectionInitializer, InvertIf
            if (ModelData.TryGetValue(dataTypeName, out ISifBucketFileAdministrator bucketFileAdm))
                {
                    // Positions of stored sets are gathered in insertion order for this index type
                    // and block size, then turned back into cards.
                    List<long> list = bucketFileAdm.CreateSetInsertionOrderOfNonZeroPositions(indexType, blockSize, true);
                    // Get all data cards
                    return bucketFileAdm.GetAllFromListOfPositions(dataTypeName, list, blockSize, true);
                }

                // Index but not deconstructed values.
                if (CoreDefinitions.IsSifTdTextDataType(cardName))
                {
                    // Text cards come out in ascending id order because the inner store is a
                    // SortedDictionary; cards that share an id keep their reading order.
                    if (TextDataIndexed.Value.TryGetValue(cardName, out SortedDictionary<long, List<ISifCard>> outDic))
                    {
                        List<ISifCard> listOut = new List<ISifCard>();
                        foreach (List<ISifCard> ids in outDic.Values)
                        {
                            listOut.AddRange(ids);
                        }

                        return listOut;
                    }

                    return new List<ISifCard>();
                }

            // A name with index info but no stored data gives an empty list.
            return new List<ISifCard>();
        }

        // ReSharper disable once UnusedParameter.Global
        /// <inheritdoc />
        public List<ISifCard> ReadCard(string cardName, long[] id, SifIndexType indexType)
        {
            return ReadCardBase(cardName, id, indexType);
        }

        /// <summary>
        /// Examine the data from the sifFile and add the same, according tho the index information.
        /// </summary>
        /// <param name="dataTypeName">Data type name.</param>
        /// <param name="sifCard">The SifCard.</param>
        private int SwitchOverSifData(string dataTypeName, ISifCard sifCard)
        {
            // The cache and the CoreDefinitions lookups use the eight-character padded form; e.g.
            // "GNODE" becomes "GNODE" plus three spaces.
            string dataTypeNameRightPadded = dataTypeName.ToUpperInvariant().PadRight(8);

            // Assuming that all data cards will treat same data type in a sequential order - and caching the result. 
            if (dataTypeNameRightPadded != _cachedInfo.Name)
            {
                _cachedInfo = new DataTypeInfo(dataTypeNameRightPadded, CoreDefinitions.IsLengthFirstDataType(dataTypeNameRightPadded), CoreDefinitions.IsSifDataType(dataTypeNameRightPadded), CoreDefinitions.IsSifTdTextDataType(dataTypeNameRightPadded));
            }

            ComparableTriplet<int> id = new ComparableTriplet<int>();
            // The result picks the storage: 0 stores the card unindexed, and 1, 2 and 3 store it
            // as one-, two- or three-index data using the indices written into id; any other value
            // stores nothing.
            switch (CoreDefinitions.GetSifDataPairsIndexInfo(_cachedInfo.IsSifDataType, _cachedInfo.Name, sifCard.Data, out id, false, false))
            {
                case 0:
                    {
                        // In test it has happpenned that the model file contained more than 1 IDENT card. The decoder will then only use the first card
                        if (AddDataTypeNonIndexed(dataTypeName, SifIndexType.NoIndex, sifCard) == 1) { return 1; }
                        break;
                    }
                case 1:
                    {
                        // For one index the larger of X and Y is taken; e.g. X=0 and Y=17 give 17.
                        int idOut = id.X > id.Y ? id.X : id.Y;
                        // Text types keep the whole card in memory by id; other types are reshaped
                        // by ResizeAndShiftRightIfNeeded and written to bucket files.
                        if (_cachedInfo.IsSifTdTextDataType)
                        {
                            AddTextDataTypeIndexed(dataTypeName, SifIndexType.OneIndex, idOut, sifCard);
                        }
                        else
                        {
                            AddDataTypeNonStruct(dataTypeName, _ihref, SifIndexType.OneIndex, SifIndexFactory.Create(idOut), StaticHelper.ResizeAndShiftRightIfNeeded(sifCard, _cachedInfo.IsLengthFirst));
                        }
                        break;
                    }
                case 2:
                    AddDataTypeNonStruct(dataTypeName, _ihref, SifIndexType.TwoIndex, SifIndexFactory.Create(id.X, id.Y), StaticHelper.ResizeAndShiftRightIfNeeded(sifCard, _cachedInfo.IsLengthFirst));
                    break;
                case 3:
                    // Calls the base method directly; AddDataTypeNonStruct only forwards to it, so
                    // all three indexed cases store the same way.
                    AddDataTypeNonStructBase(dataTypeName, _ihref, SifIndexType.ThreeIndex, SifIndexFactory.Create(id.X, id.Y, id.Z), StaticHelper.ResizeAndShiftRightIfNeeded(sifCard, _cachedInfo.IsLengthFirst));
                    break;
            }
            // Every path except a stopping IDENT card returns 0, including index counts with no
            // case.
            return 0;
        }

        private void AddDataTypeNonStruct(string dataTypeName, int hierarchyRef, SifIndexType sifIndexType, ISifIndex sifIndex, double[] data)
        {
            AddDataTypeNonStructBase(dataTypeName, hierarchyRef, sifIndexType, sifIndex, data);
        }

        private int AddDataTypeNonIndexed(string dataTypeName, SifIndexType sifIndexType, ISifCard sifCard)
        {
            string name = dataTypeName.Trim().ToUpperInvariant();

            // An IDENT card whose first value, truncated to int, is above 1 is not stored and
            // returns 1; e.g. 2.0 stops decoding, while 1.9 becomes 1 and goes on.
            if (name == "IDENT   ".Trim())
            {
                if ((int)sifCard.Data[0] > 1)
                {
                    return 1;
                }
            }

            // One list per name collects the cards in reading order.
            if (!DataNonIndexed.Value.TryGetValue(name, out List<ISifCard> outList))
            {
                outList = new List<ISifCard>();
                DataNonIndexed.Value.Add(name, outList);
            }

            ISifDataTypeDimension dimension;
            // For types that are not length-first, the data is shifted right and slot 0 is set to
            // the new array length; e.g. a resized array of four values gets 4 in slot 0. The card
            // itself is changed through SetNewData.
            if (!CoreDefinitions.IsLengthFirstDataType(name))
            {
                double[] newData = CoreDefinitions.ResizeAndShiftRight(sifCard.Data);
                newData[0] = newData.Length;
                sifCard.SetNewData(newData);
                outList.Add(sifCard);
            }
            else
            {
                outList.Add(sifCard);
            }

            // Non-structured data are added to DataNonIndexed member
            if (!BucketIndexAdministration.GetDimension(name, out dimension))
            {
                dimension = DataTypeDimensionFactory.Create(name, _ihref, sifIndexType, -1L);
                BucketIndexAdministration.AddDimension(name, dimension);
            }
            dimension.AddIndex();
            return 0;
        }

        private void AddTextDataTypeIndexed(string dataTypeName, SifIndexType sifIndexType, int id, ISifCard sifCard)
        {
            string name = dataTypeName.Trim().ToUpperInvariant();
            // Cards are grouped by name and then by id in a SortedDictionary; a repeated id adds
            // to the same list instead of replacing it.
            if (!TextDataIndexed.Value.TryGetValue(name, out SortedDictionary<long, List<ISifCard>> sortedDictionary))
            {
                sortedDictionary = new SortedDictionary<long, List<ISifCard>>();
                TextDataIndexed.Value.Add(name, sortedDictionary);
            }

            if (!sortedDictionary.TryGetValue(id, out var outList))
            {
                outList = new List<ISifCard>();
                sortedDictionary.Add(id, outList);
            }
            outList.Add(sifCard);

            // Created once per name with position -1; every id is added to it, repeats included.
            if (!BucketIndexAdministration.GetDimension(name, out ISifDataTypeDimension dimension))
            {
                dimension = DataTypeDimensionFactory.Create(name, _ihref, sifIndexType, -1L);
                BucketIndexAdministration.AddDimension(name, dimension);
            }
            dimension.AddIndex(SifIndexFactory.Create(id));
        }

        /// <summary>
        /// Get the file administration instance.
        /// </summary>
        /// <param name="dataTypeName">Name of the data type.</param>
        /// <returns></returns>
        public ISifBucketFileAdministrator GetBucketFileAdministrator(string dataTypeName)
        {
            // Returns null while IsModelDataCreated is false and for names without a bucket file.
            return !IsModelDataCreated ? null : ModelData.TryGetValue(dataTypeName.Trim().ToUpperInvariant(), out ISifBucketFileAdministrator fileAdministratorBucketFile) ? fileAdministratorBucketFile : null;
        }

        /// <summary>
        /// Upon completion call this method. The sequential model adds data to a buffer since the position in the file will not be known until the model is complete.
        /// </summary>
        public void Complete()
        {
            // Runs for every name in ModelData, however it was added.
            foreach (KeyValuePair<string, ISifBucketFileAdministrator> keyValue in ModelData)
            {
                keyValue.Value.Complete();
            }
        }

        public void Close()
        {
            Dispose();
        }

        public void AddDataType(string dataTypeName, int hierarchyRef, ISifIndex id, double[] data)
        {
            string name = dataTypeName.Trim().ToUpperInvariant();

            // Only types that CoreDefinitions marks as ordered on index are accepted; any other
            // name throws NotImplementedException.
            if (CoreDefinitions.IsOrderedOnIndex(name))
            {
                if (!ModelData.TryGetValue(name, out ISifBucketFileAdministrator fileAdministratorBucketFile))
                {
                    // Created on first use with 10 as the bucket entry limit and 100 as the
                    // in-memory data size, the same values as SizeOfBuckets and
                    // NumberOfDataInMemory.
                    fileAdministratorBucketFile = SifBucketFileFactory.Create(UserFolder, name, hierarchyRef, 10, 100, MaxNumberOfSetsInBuffer);
                    ModelData.Add(name, fileAdministratorBucketFile);
                }
                fileAdministratorBucketFile.Add(id, data);
            }
            else
            {
                throw new NotImplementedException("NotImplementedException -- SifModelFileAdministrator.AddDataType -- Function does not handle this data type, Name = " + name);
            }
        }

        public void AddDataTypeForOneBucketOnly(string dataTypeName, int hierarchyRef, ISifIndex id, double[] data)
        {
            string name = dataTypeName.Trim().ToUpperInvariant();
            // Accepts any name, with no CoreDefinitions check, and shares the ModelData entry with
            // the other AddDataType methods for the same name.
            if (!ModelData.TryGetValue(name, out ISifBucketFileAdministrator fileAdministratorBucketFile))
            {
                fileAdministratorBucketFile = SifBucketFileFactory.Create(UserFolder, name, hierarchyRef, 10, 100, MaxNumberOfSetsInBuffer);
                ModelData.Add(name, fileAdministratorBucketFile);
            }
            fileAdministratorBucketFile.AddForOneBucketOnly(id, data);
        }

        /// <summary>
        /// Adds data type for linked data with repeated index.
        /// </summary>
        /// <param name="dataTypeName">Name of the data type.</param>
        /// <param name="hierarchyRef">The ihref.</param>
        /// <param name="id">Index.</param>
        /// <param name="data">Data.</param>
        public void AddDataTypeForLinkedDataWithRepeatedIndex(string dataTypeName, int hierarchyRef, ISifIndex id, double[] data)
        {
            string name = dataTypeName.Trim().ToUpperInvariant();
            // True only on the call that creates the bucket file; later calls for the same name
            // pass false.
            bool multipleBuckets = false;

            if (!ModelData.TryGetValue(name, out ISifBucketFileAdministrator fileAdministratorBucketFile))
            {
                fileAdministratorBucketFile = SifBucketFileFactory.Create(UserFolder, name, hierarchyRef, SizeOfBuckets, NumberOfDataInMemory, MaxNumberOfSetsInBuffer);
                ModelData.Add(name, fileAdministratorBucketFile);
                multipleBuckets = true;
            }
            fileAdministratorBucketFile.AddDataForWhichRepeatedIndexIsLegal(id, data, multipleBuckets);
        }

        public void Dispose()
        {
            // The lock and the flag together make repeated or concurrent calls close the bucket
            // files only once.
            lock (this)
            {
                if (_isNotClosed)
                {
                    _isNotClosed = false;
                    foreach (KeyValuePair<string, ISifBucketFileAdministrator> keyValue in ModelData)
                    {
                        keyValue.Value.Close();
                    }
                }
            }
        }
    }
}
