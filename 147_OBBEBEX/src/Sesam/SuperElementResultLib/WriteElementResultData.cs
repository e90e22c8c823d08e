/*
 * Copies element result data for one tree node from a result file to a result writer. On the way
 * it renumbers each card from the global element number used in the file to the local number from
 * the caller's map, and passes the card through a result transformation. Prepare must run first.
 * It reads, renumbers, transforms and stores the RDPOINTS cards, and records their count and index
 * maxima. The RV writers (forces, stress, strain) then fetch each card by (result case, global
 * element), write a leading card for the type once, resolve the referenced RD card and RDPOINTS
 * card, and write the transformed card. They also collect the referenced RD indices into a
 * caller-supplied set, which WriteRdTypes later writes out, while WriteRdpoints writes the stored
 * points.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.Sif.FiniteElement.Data;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using OBBEBEX.Sesam.SuperElementResultApi;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    /// <summary>
    /// Keeps state for one tree node between calls. Prepare fills the RDPOINTS count, the maxima
    /// and the bucket store, and WriteRvforces and WriteRdpoints read them, so Prepare has to run
    /// before those two on the same instance.
    /// </summary>
    public class WriteElementResultData
    {
        #region Private Attributes
        /// <summary>
        /// Passed as the last argument to the bucket store factory in Prepare and never changed in
        /// this class.
        /// </summary>
        int MaxNumberOfSetsInBuffer = 1;
        /// <summary>
        /// Counts the RDPOINTS cards Prepare stored. While it is zero, WriteRdpoints writes
        /// nothing, not even the leading card.
        /// </summary>
        int _numberOfRdpointsToWrite;
        /// <summary>
        /// Largest Irpalt over the stored RDPOINTS cards. Together with the next field it sizes the
        /// leading RDPOINTS card written by WriteRdpoints.
        /// </summary>
        int _maxRdpointsFirstIndex;
        /// <summary>
        /// Largest Iielno over the stored RDPOINTS cards, taken after each card's Data[2] was
        /// replaced by the local element number.
        /// </summary>
        int _maxRdpointsSecndIndex;

        /// <summary>
        /// Only used as an argument to the bucket store factory, so each node gets its own RDPOINTS
        /// store.
        /// </summary>
        private readonly int _treeNodeId;
        /// <summary>
        /// Created in Prepare only when the result file has an RDPOINTS data group table, and null
        /// otherwise. Entries are keyed by (first index, local element number).
        /// </summary>
        private ISifBucketFileAdministrator _bucketFileAdmPairForRdpoints;
        /// <summary>
        /// Filled by the TryGetValue in Prepare.
        /// </summary>
        private IDataGroupTable _rdpointsDataGroupTable;
        #endregion
        #region Constructor
        /// <summary>
        /// The counters start at zero, so a node without RDPOINTS data leaves WriteRdpoints with
        /// nothing to do.
        /// </summary>
        public WriteElementResultData(int treeNodeId)
        {
            _treeNodeId = treeNodeId;
            _numberOfRdpointsToWrite = 0;
            _maxRdpointsFirstIndex = 0;
            _maxRdpointsSecndIndex = 0;
        }

        #endregion Constructor
        #region Public Function Members

        /// <summary>
        /// Loops over every first index from 1 to the table's first dimension and every (local,
        /// global) element pair, and fetches the RDPOINTS card at (index, global element). An
        /// absent card is skipped and more than one throws. Each found card gets its local number,
        /// is transformed and is stored at (index, local element). Example: a first dimension of 2
        /// and the map {1→101, 2→205} give the lookups (1,101), (1,205), (2,101), (2,205). Without
        /// an RDPOINTS table nothing is created or counted.
        /// </summary>
        public void Prepare(ISifResultModelFileAdapter modelFileAdapter, IElementResultDataAdministrator adminElementResultData,
            IResultTransformation resultTransformation,
            SortedDictionary<int, int> localToGlobalElementMap,
            SortedSet<int> whichRdielcorToWrite)
        {
            if (adminElementResultData.ResultFileAdm.ResultFileAdapter.DataGroupHeadAddresses.DataGroupTableSorted.TryGetValue("RDPOINTS", out _rdpointsDataGroupTable))
            {
                var dimension = DataGroupTableDimensionHelpers.ComputeDimension(_rdpointsDataGroupTable);

                // The store is created before the loops because every card found below is added to
                // it.
                _bucketFileAdmPairForRdpoints = SifBucketFileAdministratorFactory.Create(adminElementResultData.UserFolder, "RDPOINTS", _treeNodeId, 10, 0, MaxNumberOfSetsInBuffer);

                for (var i = 1; i <= dimension.First; i++)
                {
                    foreach (var item in localToGlobalElementMap)
                    {
                        bool inCatchSegment;
                        var sifCardList = adminElementResultData.ResultFileAdm.GetDataGroupOnIndex("RDPOINTS", new ComparablePair<int>(i, item.Value), false, out inCatchSegment);
                        // More than one card for a single index pair stops the whole preparation
                        // with an exception.
                        if (sifCardList.Count > 1)
                            throw new ApplicationException("WriteElementResultData.Prepare -- Rdpoints data not present for index pair: (" + i.ToString(CultureInfo.InvariantCulture) + "," + item.Value.ToString(CultureInfo.InvariantCulture) + ")");
                        if (sifCardList.Count == 1)
                        {
                            _numberOfRdpointsToWrite++;
                            var rdpoints = new Rdpoints();
                            // The card returned by the result file is changed in place, so
                            // Rdpoints.Initialize reads the local element number. The same local
                            // number also keys the store entry below.
                            sifCardList.First().Data[2] = Convert.ToSingle(item.Key);
                            rdpoints.Initialize(sifCardList.First().Data);
                            // Throws for an element type without RDPOINTS, so a single such
                            // element ends Prepare.
                            BuildRdpointsTransform(rdpoints, item, modelFileAdapter, adminElementResultData, resultTransformation, whichRdielcorToWrite);
                            // The maxima are taken after the transform, from the same object whose
                            // values are then stored.
                            _maxRdpointsFirstIndex = Math.Max(rdpoints.Irpalt, _maxRdpointsFirstIndex);
                            _maxRdpointsSecndIndex = Math.Max(rdpoints.Iielno, _maxRdpointsSecndIndex);
                            // Stored under the local element number. WriteRvforcesBase must
                            // therefore look cards up with (first index, local element).
                            _bucketFileAdmPairForRdpoints.Add(SifIndexFactory.Create(i, item.Key), rdpoints.GetLfData());
                        }
                    }
                }
                // Called once after all adds. The reads in WriteRdpoints and WriteRvforcesBase
                // come after this point.
                _bucketFileAdmPairForRdpoints.Complete();
            }
        }

        /// <summary>
        /// Walks the result cases in container order and, inside each, the elements in ascending
        /// local number, fetching RVFORCES at (Ires, global element). The leading RVFORCES card is
        /// sized from the maximum result case index and the element count, and is written just
        /// before the first found card. A node with no RVFORCES cards therefore writes nothing.
        /// Each found card is renumbered to its local element, its RDFORCES index is recorded, and
        /// it is transformed against the matching stored RDPOINTS card.
        /// </summary>
        public void WriteRvforces(int numberOfResultCases, ISifResultWriter sifResultWriter, IElementResultDataAdministrator adminElementResultData,
            IResultTransformation resultTransformation,
            SortedDictionary<int, int> localToGlobalElementMap,
            SortedSet<int> whichRdforcesToWrite,
            bool fillDataInMemory)
        {
            // Makes sure the leading card comes before the first data card and is written at most
            // once per call.
            var newRvforcesData = true;
            foreach (var item in adminElementResultData.ResultFileAdm.RdresrefContainer)
            {
                var resultCase = item.Value;

                foreach (var item2 in localToGlobalElementMap)
                {
                    var rvforcesIndexPair = new ComparablePair<int>(resultCase.Ires, item2.Value);
                    bool inCatchSegment;
                    var sifCardList = adminElementResultData.ResultFileAdm.GetDataGroupOnIndex("RVFORCES", rvforcesIndexPair, false, out inCatchSegment);
                    // Duplicate cards for one (result case, element) pair stop the whole write.
                    if (sifCardList.Count > 1)
                        throw new ApplicationException("WriteElementResultData.WriteRvforces -- Not unique index set for an element result.");
                    if (sifCardList.Count == 1)
                    {
                        if (newRvforcesData)
                        {
                            double[] data;
                            // The leading card is written only when this call reports success. The
                            // flag below is cleared either way, so there is no second attempt.
                            if (CoreDefinitions.MinusDataTypeDefinitionTwo("RVFORCES", adminElementResultData.ResultFileAdm.MaxResultCaseIndex, localToGlobalElementMap.Count, out data))
                            {
                                sifResultWriter.WriteCard(SifCardFactory.Create("RVFORCES", data));
                            }

                            newRvforcesData = false;
                        }

                        // The output card gets the source card's identifier and data, and then its
                        // Data[2] is overwritten with the local element number.
                        var newCard = SifCardFactory.Create(sifCardList[0].Ident);
                        newCard.SetData(sifCardList[0].Data);
                        newCard.Data[2] = Convert.ToDouble(item2.Key);
                        // Data[3] supplies the first RDPOINTS index and Data[4] the RDFORCES
                        // index. Both are stored as doubles and converted to int.
                        int irstrs = Convert.ToInt32(newCard.Data[3]);
                        // Uses the local element number, matching the key Prepare used for the
                        // store.
                        var rdpointsIndexPair = new ComparablePair<int>(irstrs, item2.Key);
                        int irforc = Convert.ToInt32(newCard.Data[4]);
                        // Recorded so that WriteRdTypes can later emit each referenced RDFORCES
                        // card. The sorted set keeps one entry per index.
                        whichRdforcesToWrite.Add(irforc);
                        WriteRvforcesBase(sifResultWriter, adminElementResultData, newCard, rdpointsIndexPair, irforc, resultTransformation, resultCase.Icompl);
                    }
                }
            }
            // Checked once after all cards, using the plain eight-character type name.
            WriteElementResultDataHelpersStatic.CheckForMissingConversions("RVFORCES", adminElementResultData.ResultFileAdm.MissingConversions);
        }

        /// <summary>
        /// Element-first traversal. For each mapped element the stress transformation data is built
        /// once, and then every result case is tried at (Ires, global element). A name of
        /// "RVSTRAIN" selects the strain path and any other name the stress path. The leading card,
        /// renumbering and index collection work as in WriteRvforces. Here, however, the RDPOINTS
        /// pair uses the global element number, because the row writers fetch RDPOINTS from the
        /// result file and not from Prepare's store.
        /// </summary>
        public void WriteRvstressRvstrainRowMajor(string name, ISifResultWriter sifResultWriter,
                                                              ISifResultModelFileAdapter modelFileAdapter,
                                                              IElementResultDataAdministrator adminElementResultData,
                                                              IResultTransformation resultTransformation,
                                                              SortedDictionary<int, int> localToGlobalElementMap,
                                                              SortedSet<int> whichRdTypeToWrite,
                                                              bool fillDataInMemory)
        {
            var newRvstressData = true;

            foreach (var item in localToGlobalElementMap)
            {
                // Built outside the result case loop, so it is reused for all result cases of this
                // element. The column writers rebuild it for every card instead.
                var stressTransformationData = WriteElementResultDataHelpersStatic.GetStressTransformationData(item, modelFileAdapter, adminElementResultData, 
                                                                                                               resultTransformation.IsReflection());

                foreach (var item3 in adminElementResultData.ResultFileAdm.RdresrefContainer)
                {
                    var resultCase = item3.Value;

                    var rvstressRvstrainIndexPair = new ComparablePair<int>(resultCase.Ires, item.Value);
                    bool inCatchSegment;
                    var sifCardList = adminElementResultData.ResultFileAdm.GetDataGroupOnIndex(name, rvstressRvstrainIndexPair, false, out inCatchSegment);
                    // Duplicate cards for one (result case, element) pair throw and end the
                    // traversal.
                    if (sifCardList.Count > 1)
                        throw new ApplicationException("WriteElementResultData.WriteRvforces -- Not unique index set for an element result.");
                    if (sifCardList.Count == 1)
                    {
                        if (newRvstressData)
                        {
                            double[] data;
                            if (CoreDefinitions.MinusDataTypeDefinitionTwo(name, adminElementResultData.ResultFileAdm.MaxResultCaseIndex, localToGlobalElementMap.Count, out data))
                            {
                                sifResultWriter.WriteCard(SifCardFactory.Create(name, data));
                            }

                            newRvstressData = false;
                        }

                        var newCard = SifCardFactory.Create(sifCardList[0].Ident);
                        newCard.SetData(sifCardList[0].Data);
                        newCard.Data[2] = Convert.ToDouble(item.Key);
                        int irstrs = Convert.ToInt32(newCard.Data[3]);
                        // Global element number, because the row writers look RDPOINTS up in the
                        // result file, which is indexed by global numbers.
                        var rdpointsIndexPair = new ComparablePair<int>(irstrs, item.Value);
                        int irstr = Convert.ToInt32(newCard.Data[4]);
                        whichRdTypeToWrite.Add(irstr);
                        // Exact, case-sensitive comparison, so "rvstrain" in lower case takes the
                        // stress branch.
                        if (name == "RVSTRAIN")
                        {
                            WriteRvstrainBaseRow(item, sifResultWriter, adminElementResultData, stressTransformationData, newCard, rdpointsIndexPair, irstr, resultTransformation, resultCase.Icompl);
                        }
                        else
                        {
                            WriteRvstressBaseRow(item, sifResultWriter, adminElementResultData, stressTransformationData, newCard, rdpointsIndexPair, irstr, resultTransformation, resultCase.Icompl);
                        }
                    }
                }
            }
            // The name is upper-cased and right-padded to eight characters. For example "rvstrain"
            // becomes "RVSTRAIN", and "abc" becomes "ABC" followed by five spaces.
            WriteElementResultDataHelpersStatic.CheckForMissingConversions(name.ToUpperInvariant().PadRight(8), adminElementResultData.ResultFileAdm.MissingConversions);
        }
        /// <summary>
        /// Streams stress or strain cards from the result file stream instead of looking each one
        /// up. It picks either a single read of the whole data group or a read in blocks.
        /// </summary>
        public void WriteRvstressRvstrainSequentialRead(string name, ISifResultWriter sifResultWriter,
                                                              ISifResultModelFileAdapter modelFileAdapter,
                                                              IElementResultDataAdministrator adminElementResultData,
                                                              IResultTransformation resultTransformation,
                                                              SortedDictionary<int, KeyValuePair<int, int>> elementMap,
                                                              SortedSet<int> whichRdTypeToWrite)
        {
            // The shared flag is set to false right before it is tested, so this method always
            // takes the blocked read. The assignment also changes the value any other reader of
            // the flag will see.
            SuperElementResultOperation.SequentialBlockReadAllDataInOneBlock = false;
            if (SuperElementResultOperation.SequentialBlockReadAllDataInOneBlock)
            {
                SequentialBlockedReadAll(name, sifResultWriter,
                                              modelFileAdapter,
                                              adminElementResultData,
                                              resultTransformation,
                                              elementMap,
                                              whichRdTypeToWrite);
            }
            else
            {
                SequentialBlockedRead(name, sifResultWriter,
                                              modelFileAdapter,
                                              adminElementResultData,
                                              resultTransformation,
                                              elementMap,
                                              whichRdTypeToWrite);
            }
        }
        /// <summary>
        /// Fetches every card of the table for the node in one decoder call. It then hands them to
        /// the block writer with fresh state, so the leading card is written before the first card.
        /// </summary>
        private void SequentialBlockedReadAll(string name, ISifResultWriter sifResultWriter,
                                                              ISifResultModelFileAdapter modelFileAdapter,
                                                              IElementResultDataAdministrator adminElementResultData,
                                                              IResultTransformation resultTransformation,
                                                              SortedDictionary<int, KeyValuePair<int, int>> elementMap,
                                                              SortedSet<int> whichRdTypeToWrite)
        {
            // These start values are passed by reference and updated by the block writer.
            bool firstRvstress = true;
            int currentResultCase = 0;
            int currentComplexVal = 0;
            var decoder = new SequentialBlockRead(adminElementResultData.ResultFileAdm.SinFileStream);
            var listOfRvstressSifCard = decoder.GetAllDataOnDataGroupTableForASuperElement(adminElementResultData.RvstressDataGroupTable, elementMap);
            WriteRvstressRvstrainSequentialBlock(name, sifResultWriter,
                                              modelFileAdapter,
                                              adminElementResultData,
                                              resultTransformation,
                                              elementMap,
                                              whichRdTypeToWrite,
                                              listOfRvstressSifCard,
                                              ref firstRvstress,
                                              ref currentResultCase,
                                              ref currentComplexVal);
        }
        /// <summary>
        /// Splits the readable total into blocks of 10000 items and writes each block as it is
        /// read. The ref state carries over between blocks, so the leading card is written once and
        /// the last result case is remembered. Example: 25000 gives two blocks of 10000 and then
        /// one of 5000, and 20000 gives two blocks with no remainder. Below 10000 only the
        /// remainder read runs, and 0 reads nothing.
        /// </summary>
        private void SequentialBlockedRead(string name, ISifResultWriter sifResultWriter,
                                                              ISifResultModelFileAdapter modelFileAdapter,
                                                              IElementResultDataAdministrator adminElementResultData,
                                                              IResultTransformation resultTransformation,
                                                              SortedDictionary<int, KeyValuePair<int, int>> elementMap,
                                                              SortedSet<int> whichRdTypeToWrite)
        {
            bool firstRvstress = true;
            int currentResultCase = 0;
            int currentComplexVal = 0;
            // Created once, so all block reads below continue on the same decoder and stream.
            var decoder = new SequentialBlockRead(adminElementResultData.ResultFileAdm.SinFileStream);

            var allocatedData = PrepareSequentialBlockedRead(adminElementResultData.RvstressDataGroupTable);
            int blockSize = 10000;
            int numberOfBlocksToRead = allocatedData / blockSize;
            int numberOfRemainigItems = allocatedData % blockSize; // it will only enter once 
            // The same array object is handed to every block read, including the remainder read.
            var dataGroupTableArray = new DataGroupTableArray();
            for (var i = 0; i < numberOfBlocksToRead; i++)
            {
                var listOfRvstressSifCard = decoder.GetSetOfDataOnDataGroupTableForASuperElement(adminElementResultData.RvstressDataGroupTable, dataGroupTableArray, elementMap, blockSize);
                WriteRvstressRvstrainSequentialBlock(name, sifResultWriter,
                                modelFileAdapter,
                                adminElementResultData,
                                resultTransformation,
                                elementMap,
                                whichRdTypeToWrite,
                                listOfRvstressSifCard,
                                ref firstRvstress,
                                ref currentResultCase,
                                ref currentComplexVal);
            }

            if (numberOfRemainigItems > 0)
            {
                var listOfRvstressSifCard = decoder.GetSetOfDataOnDataGroupTableForASuperElement(adminElementResultData.RvstressDataGroupTable, dataGroupTableArray, elementMap, numberOfRemainigItems);
                WriteRvstressRvstrainSequentialBlock(name, sifResultWriter,
                                modelFileAdapter,
                                adminElementResultData,
                                resultTransformation,
                                elementMap,
                                whichRdTypeToWrite,
                                listOfRvstressSifCard,
                                ref firstRvstress,
                                ref currentResultCase,
                                ref currentComplexVal);
            }
        }

        /// <summary>
        /// The returned total is what SequentialBlockedRead divides into blocks. Both dimensions go
        /// through the same word-count helper, so the two values are compared in the same unit.
        /// </summary>
        private int PrepareSequentialBlockedRead(IDataGroupTable dataGroupTable)
        {
            var allocatedDimension = dataGroupTable.AllocatedDimension;
            var assignedDimension = dataGroupTable.AssignedDimension;
            // to read all data -- take the smallest value
            return (int)Math.Min(DataGroupTableDimensionHelpers.GetWordsToRead(allocatedDimension.First, allocatedDimension.Second, allocatedDimension.Third),
                                 DataGroupTableDimensionHelpers.GetWordsToRead(assignedDimension.First, assignedDimension.Second, assignedDimension.Third));
        }
        /// <summary>
        /// Writes one block of cards, where each entry maps an element number to a pair of the
        /// other element index and the raw card values. The leading card is written before the
        /// first card of the whole read, tracked through the ref flag. When a card's result case
        /// differs from the last one seen, its Rdresref is looked up for Icompl, and an unknown
        /// case throws. Example: result cases 3, 3, 5 in a row need two lookups. Each card is then
        /// built, renumbered, recorded and written through the column writers.
        /// </summary>
        private void WriteRvstressRvstrainSequentialBlock(string name, ISifResultWriter sifResultWriter,
                                                          ISifResultModelFileAdapter modelFileAdapter,
                                                          IElementResultDataAdministrator adminElementResultData,
                                                          IResultTransformation resultTransformation,
                                                          SortedDictionary<int, KeyValuePair<int, int>> elementMap,
                                                          SortedSet<int> whichRdTypeToWrite,
                                                          SortedDictionary<int, KeyValuePair<int, double[]>> listOfRvstressSifCard,
                                                          ref bool firstRvstress,
                                                          ref int currentResultCase,
                                                          ref int currentComplexVal)
        {
            foreach (var item in listOfRvstressSifCard)
            {
                if (firstRvstress)
                {
                    double[] data;
                    if (CoreDefinitions.MinusDataTypeDefinitionTwo(name, adminElementResultData.ResultFileAdm.MaxResultCaseIndex, elementMap.Count, out data))
                    {
                        sifResultWriter.WriteCard(SifCardFactory.Create(name, data));
                    }

                    firstRvstress = false;
                }

                // Value[1] of the raw values is taken as the result case index. Because
                // currentResultCase starts at 0, the first card triggers a lookup unless its case
                // is 0.
                var rstrsIndex = (int)item.Value.Value[1];
                if (rstrsIndex != currentResultCase)
                {
                    if (adminElementResultData.ResultFileAdm.RdresrefContainer.TryGetValue(rstrsIndex, out Rdresref resultCase))
                    {
                        currentComplexVal = resultCase.Icompl;
                        currentResultCase = rstrsIndex;
                    }
                    else
                    {
                        throw new ApplicationException("WriteElementResultData.WriteRvstressRvstrainSequentialRead -- result case information not found for result case = " + rstrsIndex.ToString(CultureInfo.InvariantCulture));
                    }
                }

                // The card is built straight from the type name and the raw values, not from a
                // card fetched out of the result file.
                var newCard = SifCardFactory.Create(name, item.Value.Value);
                // The dictionary key becomes the card's element number, and Value.Key becomes the
                // second RDPOINTS index.
                newCard.Data[2] = item.Key;
                int irstrs = Convert.ToInt32(newCard.Data[3]);
                var rdpointsIndexPair = new ComparablePair<int>(irstrs, item.Value.Key);
                int irstr = Convert.ToInt32(newCard.Data[4]);
                whichRdTypeToWrite.Add(irstr);
                if (name == "RVSTRAIN")
                {
                    // The pair is ordered (key, Value.Key), the same order as the (local, global)
                    // map entries that WriteRvstressRvstrainColMajor passes to these writers.
                    WriteRvstrainBaseCol(new KeyValuePair<int,int>(item.Key, item.Value.Key),
                                         sifResultWriter,
                                         modelFileAdapter,
                                         adminElementResultData,
                                         newCard,
                                         rdpointsIndexPair,
                                         irstr,
                                         resultTransformation,
                                         currentComplexVal);
                }
                else
                {
                    WriteRvstressBaseCol(new KeyValuePair<int, int>(item.Key, item.Value.Key),
                                         sifResultWriter,
                                         modelFileAdapter,
                                         adminElementResultData,
                                         newCard,
                                         rdpointsIndexPair,
                                         irstr,
                                         resultTransformation,
                                         currentComplexVal);
                }
            }
        }
        /// <summary>
        /// Result-case-first traversal for stress or strain, in the same order as WriteRvforces.
        /// The column writers rebuild the stress transformation data for every card, so per-element
        /// work is repeated for every result case. As in the row variant, the RDPOINTS pair uses
        /// the global element number because RDPOINTS is read from the result file.
        /// </summary>
        public void WriteRvstressRvstrainColMajor(string name, ISifResultWriter sifResultWriter,
                                                              ISifResultModelFileAdapter modelFileAdapter,
                                                              IElementResultDataAdministrator adminElementResultData,
                                                              IResultTransformation resultTransformation,
                                                              SortedDictionary<int, int> localToGlobalElementMap,
                                                              SortedSet<int> whichRdTypeToWrite,
                                                              bool fillDataInMemory)
        {
            var newRvstressData = true;

            foreach (var item in adminElementResultData.ResultFileAdm.RdresrefContainer)
            {
                var resultCase = item.Value;

                foreach (var item2 in localToGlobalElementMap)
                {
                    var rvstressRvstrainIndexPair = new ComparablePair<int>(resultCase.Ires, item2.Value);
                    bool inCatchSegment;
                    var sifCardList = adminElementResultData.ResultFileAdm.GetDataGroupOnIndex(name, rvstressRvstrainIndexPair, false, out inCatchSegment);
                    // Duplicate cards for one index pair throw and stop the traversal.
                    if (sifCardList.Count > 1)
                        throw new ApplicationException("WriteElementResultData.WriteRvforces -- Not unique index set for an element result.");
                    if (sifCardList.Count == 1)
                    {
                        if (newRvstressData)
                        {
                            double[] data;
                            if (CoreDefinitions.MinusDataTypeDefinitionTwo(name, adminElementResultData.ResultFileAdm.MaxResultCaseIndex, localToGlobalElementMap.Count, out data))
                            {
                                sifResultWriter.WriteCard(SifCardFactory.Create(name, data));
                            }

                            newRvstressData = false;
                        }

                        var newCard = SifCardFactory.Create(sifCardList[0].Ident);
                        newCard.SetData(sifCardList[0].Data);
                        newCard.Data[2] = Convert.ToDouble(item2.Key);
                        int irstrs = Convert.ToInt32(newCard.Data[3]);
                        // Global element number, as in the row variant, for the result file lookup
                        // inside the column writers.
                        var rdpointsIndexPair = new ComparablePair<int>(irstrs, item2.Value);
                        int irstr = Convert.ToInt32(newCard.Data[4]);
                        whichRdTypeToWrite.Add(irstr);
                        if (name == "RVSTRAIN")
                        {
                            WriteRvstrainBaseCol(item2,
                                                 sifResultWriter,
                                                 modelFileAdapter,
                                                 adminElementResultData,
                                                 newCard,
                                                 rdpointsIndexPair,
                                                 irstr,
                                                 resultTransformation,
                                                 resultCase.Icompl);
                        }
                        else
                        {
                            WriteRvstressBaseCol(item2,
                                                 sifResultWriter,
                                                 modelFileAdapter,
                                                 adminElementResultData,
                                                 newCard,
                                                 rdpointsIndexPair,
                                                 irstr,
                                                 resultTransformation,
                                                 resultCase.Icompl);
                        }
                    }
                }
            }
            WriteElementResultDataHelpersStatic.CheckForMissingConversions(name.ToUpperInvariant().PadRight(8), adminElementResultData.ResultFileAdm.MissingConversions);
        }

        /// <summary>
        /// Does nothing unless Prepare stored at least one card. Otherwise it writes the leading
        /// RDPOINTS card sized by the two maxima, then every stored card. Each stored card is
        /// rebuilt as an Rdpoints before writing, so the card name and output values come from that
        /// class.
        /// </summary>
        public void WriteRdpoints(ISifResultWriter sifResultWriter, 
                                  IElementResultDataAdministrator adminElementResultData,
                                  SortedDictionary<int, int> localToGlobalElementMap)
        {
            if (_numberOfRdpointsToWrite > 0)
            {
                double[] data;
                // The two maxima collected in Prepare are the sizes given to the leading card.
                if (CoreDefinitions.MinusDataTypeDefinitionTwo("RDPOINTS", _maxRdpointsFirstIndex, _maxRdpointsSecndIndex, out data))
                {
                    sifResultWriter.WriteCard(SifCardFactory.Create("RDPOINTS", data));
                }

                // The store reports whether it kept everything in memory. If it did not, the cards
                // are read back bucket by bucket as two-index cards.
                if (_bucketFileAdmPairForRdpoints.AllDataInMemory)
                {
                    foreach (var rdpointsData in _bucketFileAdmPairForRdpoints.GetDataInMemory)
                    {
                        var rdpoints = new Rdpoints();
                        rdpoints.Initialize(rdpointsData.Value);
                        sifResultWriter.WriteCard(SifCardFactory.Create(rdpoints.Name, rdpoints.GetLfData()));
                    }
                }
                else
                {
                    foreach (var bucketFile in _bucketFileAdmPairForRdpoints.GetBucketDefinitions)
                    {
                        var cardList = _bucketFileAdmPairForRdpoints.GetAllDataCardInBucket("RDPOINTS", bucketFile.Value, SifIndexType.TwoIndex);
                        foreach (var card in cardList)
                        {
                            var rdpoints = new Rdpoints();
                            rdpoints.Initialize(card.Data);
                            sifResultWriter.WriteCard(SifCardFactory.Create(rdpoints.Name, rdpoints.GetLfData()));
                        }
                    }
                }

                // Runs only when there was RDPOINTS data to write.
                WriteElementResultDataHelpersStatic.CheckForMissingConversions("RDPOINTS", adminElementResultData.ResultFileAdm.MissingConversions);
            }
        }

        /// <summary>
        /// Goes through the collected indices in ascending order, fetches the cards of the named RD
        /// type for each one, and writes them unchanged by identifier and data. fillDataInMemory is
        /// passed on to the fetch. With an empty set only the missing conversion check runs.
        /// </summary>
        public void WriteRdTypes(string name, ISifResultWriter sifResultWriter, IElementResultDataAdministrator adminElementResultData,
            SortedSet<int> whichRdTypeToWrite,
            bool fillDataInMemory)
        {
            foreach (var item in whichRdTypeToWrite)
            {
                bool inCatchSegment;
                var sifCardList = adminElementResultData.ResultFileAdm.GetDataGroupOnIndex(name, item, fillDataInMemory, out inCatchSegment);
                foreach (var testItem in sifCardList)
                {
                    sifResultWriter.WriteCard(testItem.Ident, testItem.Data);
                }
            }
            WriteElementResultDataHelpersStatic.CheckForMissingConversions(name.ToUpperInvariant().PadRight(8), adminElementResultData.ResultFileAdm.MissingConversions);

        }
        #endregion Public Function Members

        #region Private Function Members
        /// <summary>
        /// Only element types for which HasRdpoints is true are transformed; any other type throws
        /// and ends Prepare. The transformation data is derived from the initialised rdpoints card
        /// and the (local, global) pair, and whichRdielcorToWrite is passed on to the transform.
        /// </summary>
        private void BuildRdpointsTransform(Rdpoints rdpoints, KeyValuePair<int, int> element, ISifResultModelFileAdapter modelFileAdapter, IElementResultDataAdministrator adminElementResultData, IResultTransformation resultTransformation,
                                            SortedSet<int> whichRdielcorToWrite)
        {
            if (CoreDefinitions.HasRdpoints(rdpoints.Ieltyp))
            {
                var stressTransformationData = WriteElementResultDataHelpersStatic.Get(rdpoints, element, modelFileAdapter, adminElementResultData, resultTransformation);
                BuildRdpoints.Transform(element, rdpoints, resultTransformation, modelFileAdapter, stressTransformationData, whichRdielcorToWrite);
            }
            else
                throw new ApplicationException("WriteElementResultData.BuildRdpointsTransform -- this element type does not define rdpoints: " + rdpoints.Ieltyp.ToString());
        }
        /// <summary>
        /// Requires the RDFORCES card at irforc to be found with inCatchSegment set and to be the
        /// only card. It then requires the same of the RDPOINTS card read from Prepare's store at
        /// the local pair, and requires that the element type supports RVFORCES. Any failure
        /// throws, so one bad reference stops the whole WriteRvforces call. The transformed card is
        /// written.
        /// </summary>
        private void WriteRvforcesBase(ISifResultWriter sifResultWriter, IElementResultDataAdministrator adminElementResultData, ISifCard sifCard,
                                       ComparablePair<int> rdpointsIndexPair, int irforc,
                                       IResultTransformation resultTransformation, int icompl)
        {
            bool inCatchSegment;
            // Requested with true, while the store lookup below passes false.
            var rdForcesSifCardList = adminElementResultData.ResultFileAdm.GetDataGroupOnIndex("RDFORCES", irforc, true, out inCatchSegment);
            if (inCatchSegment && rdForcesSifCardList.Count == 1)
            {
                var rdforces = new Rdforces();
                rdforces.Initialize(rdForcesSifCardList[0].Data);

                // Reuses inCatchSegment, so the following test checks only the store lookup's
                // result.
                var rdpointSifCardList = _bucketFileAdmPairForRdpoints.GetDataCard(SifIndexFactory.Create(rdpointsIndexPair.X, rdpointsIndexPair.Y), "RDPOINTS", false, out inCatchSegment);
                if (inCatchSegment && rdpointSifCardList.Count == 1)
                {
                    var rdpoints = new Rdpoints();
                    rdpoints.Initialize(rdpointSifCardList.First().Data);

                    if (CoreDefinitions.HasRvforces(rdpoints.Ieltyp))
                    {
                        sifResultWriter.WriteCard(resultTransformation.TransformRvforces(sifCard, rdpoints, rdforces, icompl));
                    }
                    else
                        throw new NotImplementedException("NotImplementedException -- WriteElementResultData.WriteRvforcesBase -- no rvforces implementation exists for this element type: " + rdpoints.Ieltyp.ToString());
                }
                else
                    throw new ApplicationException("WriteElementResultData.WriteRvforcesBase -- Not unique rdpoints for an element result or data not found.");
            }
            else
                throw new ApplicationException("WriteElementResultData.WriteRvforcesBase -- Not unique rdforces for an element result or data not found.");
        }

        /// <summary>
        /// Row strain writer that uses transformation data built once per element by the caller. It
        /// needs exactly one RDSTRAIN card at irstrs, then reads RDPOINTS from the result file at
        /// (first index, global element). Unlike WriteRvforcesBase it does not test inCatchSegment.
        /// If no RDPOINTS card comes back, First throws InvalidOperationException.
        /// </summary>
        private void WriteRvstrainBaseRow(KeyValuePair<int, int> element, ISifResultWriter sifResultWriter, IElementResultDataAdministrator adminElementResultData,
                                          StressTransformationData stressTransformationData, ISifCard sifCard,
                                             ComparablePair<int> rdpointsIndexPair, int irstrs,
                                             IResultTransformation resultTransformation, int icompl)
        {
            bool inCatchSegment;
            var rdStrainSifCardList = adminElementResultData.ResultFileAdm.GetDataGroupOnIndex("RDSTRAIN", irstrs, true, out inCatchSegment);
            if (rdStrainSifCardList.Count == 1)
            {
                var rdstrain = new Rdstrain();
                rdstrain.Initialize(rdStrainSifCardList[0].Data);

                var rdPointSifCardList = adminElementResultData.ResultFileAdm.GetDataGroupOnIndex("RDPOINTS", rdpointsIndexPair, false, out inCatchSegment);
                // Changes the result file's card in place so Initialize reads the local element
                // number, as Prepare does.
                rdPointSifCardList.First().Data[2] = Convert.ToSingle(element.Key);
                var rdpoints = new Rdpoints();
                rdpoints.Initialize(rdPointSifCardList.First().Data);

                if (CoreDefinitions.HasRvstrain(rdpoints.Ieltyp))
                {
                    // The last argument is 0 in every stress and strain transform call in this
                    // file.
                    var rvstrain = resultTransformation.TransformRvstrain(sifCard, rdstrain, rdpoints, stressTransformationData, icompl, 0);
                    sifResultWriter.WriteCard(rvstrain);
                }
                else
                    throw new NotImplementedException("NotImplementedException -- WriteElementResultData.WriteRvstrainBaseRow -- no rvstrain implementation exists for this element type: " + rdpoints.Ieltyp.ToString());
            }
            else
                throw new ApplicationException("WriteElementResultData.WriteRvstrainBaseRow -- Not unique rdstress for an element result.");
        }
        /// <summary>
        /// Column strain writer. It follows WriteRvstrainBaseRow, but builds the stress
        /// transformation data from the element pair on every call instead of receiving it.
        /// </summary>
        private void WriteRvstrainBaseCol(KeyValuePair<int, int> element, ISifResultWriter sifResultWriter, 
                                        ISifResultModelFileAdapter modelFileAdapter, IElementResultDataAdministrator adminElementResultData,
                                             ISifCard sifCard,
                                             ComparablePair<int> rdpointsIndexPair, int irstrs,
                                             IResultTransformation resultTransformation, int icompl)
        {
            bool inCatchSegment;
            var rdStrainSifCardList = adminElementResultData.ResultFileAdm.GetDataGroupOnIndex("RDSTRAIN", irstrs, true, out inCatchSegment);
            if (rdStrainSifCardList.Count == 1)
            {
                var rdstrain = new Rdstrain();
                rdstrain.Initialize(rdStrainSifCardList[0].Data);

                var rdPointSifCardList = adminElementResultData.ResultFileAdm.GetDataGroupOnIndex("RDPOINTS", rdpointsIndexPair, false, out inCatchSegment);
                rdPointSifCardList.First().Data[2] = Convert.ToSingle(element.Key);
                var rdpoints = new Rdpoints();
                rdpoints.Initialize(rdPointSifCardList.First().Data);

                if (CoreDefinitions.HasRvstrain(rdpoints.Ieltyp))
                {

                    // Built only after the element type check passes, and recomputed for each
                    // card.
                    var stressTransformationData = WriteElementResultDataHelpersStatic.GetStressTransformationData(element, modelFileAdapter, adminElementResultData, resultTransformation.IsReflection());
                    var rvstrain = resultTransformation.TransformRvstrain(sifCard, rdstrain, rdpoints, stressTransformationData, icompl, 0);
                    sifResultWriter.WriteCard(rvstrain);
                }
                else
                    throw new NotImplementedException("NotImplementedException -- WriteElementResultData.WriteRvstrainBaseRow -- no rvstrain implementation exists for this element type: " + rdpoints.Ieltyp.ToString());
            }
            else
                throw new ApplicationException("WriteElementResultData.WriteRvstrainBaseRow -- Not unique rdstress for an element result.");
        }
        /// <summary>
        /// Row stress writer. It follows the row strain writer but uses RDSTRESS and the RVSTRESS
        /// transform with the per-element transformation data from the caller.
        /// </summary>
        private void WriteRvstressBaseRow(KeyValuePair<int, int> element, ISifResultWriter sifResultWriter, IElementResultDataAdministrator adminElementResultData,
                                          StressTransformationData stressTransformationData, ISifCard sifCard,
                                             ComparablePair<int> rdpointsIndexPair, int irstrs,
                                             IResultTransformation resultTransformation, int icompl)
        {
            bool inCatchSegment;
            var rdStressSifCardList = adminElementResultData.ResultFileAdm.GetDataGroupOnIndex("RDSTRESS", irstrs, true, out inCatchSegment);
            if (rdStressSifCardList.Count == 1)
            {
                var rdstress = new Rdstress();
                rdstress.Initialize(rdStressSifCardList[0].Data);

                var rdPointSifCardList = adminElementResultData.ResultFileAdm.GetDataGroupOnIndex("RDPOINTS", rdpointsIndexPair, false, out inCatchSegment);
                // Sets the local element number before Initialize so the transform sees local
                // numbering.
                rdPointSifCardList.First().Data[2] = Convert.ToSingle(element.Key);
                var rdpoints = new Rdpoints();
                rdpoints.Initialize(rdPointSifCardList.First().Data);

                if (CoreDefinitions.HasRvstress(rdpoints.Ieltyp))
                {
                    var rvstress = resultTransformation.TransformRvstress(sifCard, rdstress, rdpoints, stressTransformationData, icompl, 0);
                    sifResultWriter.WriteCard(rvstress);
                }
                else
                    throw new NotImplementedException("NotImplementedException -- WriteElementResultData.WriteRvstressBaseRow -- no rvstress implementation exists for this element type: " + rdpoints.Ieltyp.ToString());
            }
            else
                throw new ApplicationException("WriteElementResultData.WriteRvstressBaseRow -- Not unique rdstress for an element result.");
        }
        /// <summary>
        /// Column stress writer. It builds its transformation data with Get, the same helper
        /// BuildRdpointsTransform uses, from the initialised rdpoints card and the element pair.
        /// That makes the data depend on the RDPOINTS card read for this result.
        /// </summary>
        private void WriteRvstressBaseCol(KeyValuePair<int, int> element, ISifResultWriter sifResultWriter, 
                                                       ISifResultModelFileAdapter modelFileAdapter, IElementResultDataAdministrator adminElementResultData, ISifCard sifCard,
                                                       ComparablePair<int> rdpointsIndexPair, int irstrs,
                                                       IResultTransformation resultTransformation, int icompl)
        {
            bool inCatchSegment;
            var rdStressSifCardList = adminElementResultData.ResultFileAdm.GetDataGroupOnIndex("RDSTRESS", irstrs, true, out inCatchSegment);
            if (rdStressSifCardList.Count == 1)
            {
                var rdstress = new Rdstress();
                rdstress.Initialize(rdStressSifCardList[0].Data);

                var rdPointSifCardList = adminElementResultData.ResultFileAdm.GetDataGroupOnIndex("RDPOINTS", rdpointsIndexPair, false, out inCatchSegment);
                rdPointSifCardList.First().Data[2] = Convert.ToSingle(element.Key);
                var rdpoints = new Rdpoints();
                rdpoints.Initialize(rdPointSifCardList.First().Data);

                if (CoreDefinitions.HasRvstress(rdpoints.Ieltyp))
                {
                    // Built only after the element type check passes, once for each card written.
                    var stressTransformationData = WriteElementResultDataHelpersStatic.Get(rdpoints, element, modelFileAdapter, adminElementResultData, resultTransformation);
                    var rvstress = resultTransformation.TransformRvstress(sifCard, rdstress, rdpoints, stressTransformationData, icompl, 0);
                    sifResultWriter.WriteCard(rvstress);
                }
                else
                    throw new NotImplementedException("NotImplementedException -- WriteElementResultData.WriteRvstressBaseCol -- no rvstress implementation exists for this element type: " + rdpoints.Ieltyp.ToString());
            }
            else
                throw new ApplicationException("WriteElementResultData.WriteRvstressBaseCol -- Not unique rdstress for an element result.");
        }
        #endregion Private Function Members
    }
}
