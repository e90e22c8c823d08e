using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MELVENIX.Sesam.SifApi.IO;
using MELVENIX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;

namespace GALDALOR.Nauticus.SifWrapper
{
    /// <summary>
    /// This class is responsible for writing a .FEM file, for historical model.
    /// 
    /// It consumes the given reference .FEM file and output .FEM file paths,
    /// where all data found in the reference file is copied over, to
    /// the output destination.
    /// Additionally, there is de possibility of enforcing new .INP cards during
    /// the saving.
    /// 
    /// All the data is to be consumed in one batch from the SifApiReader, so the
    /// data will be stored in memory and written to the outgoing file in the
    /// end.
    /// </summary>
    public class SifApiWriter : IDisposable
    {
        #region Private Fields

        private string _tmpDir;

        private string _tmpSinfileName;

        private ISifDataWriter _writer;

        private string _inputFemFilePath;

        /// <summary>
        /// output results filePath
        /// </summary>
        public string ResultFilePath { get; private set; }

        /// <summary>
        /// SMing damage application: the load elements will need to be removed from reference input FEM file
        /// </summary>
        bool _removeLoadsFromInputFem;

        /// <summary>
        /// Data field holding the geometry id of section cards
        /// </summary>
        private const int SectionGeometryIdField = 1;

        #endregion

        #region Private Fields

        /// <summary>
        /// Cards named here get leading and trailing spaces removed from their text values while
        /// being copied from the reference file.
        /// </summary>
        private readonly HashSet<string> _textCardValueShouldBeTrimmed = new HashSet<string>
            {
                // "TDSETID" text value is trimmed in model generation. Could be removed in sifApiReader
                "TDSETNAM", "TDSECT", "TDMATER", 
            };

        /// <summary>
        /// The reference records of these section types are re-sorted by geometry id before being
        /// written. Lookup ignores case.
        /// </summary>
        private readonly HashSet<string> _ascendingIdSectionTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { 
            "GBEAMG", "GBARM", "GIORH", "GLSEC"
        };

        #endregion

        #region Use-case One batch Write

        /// <summary>
        /// Constructor for use case One-batch Write
        /// </summary>
        /// <param name="refFemPath"></param>
        /// <param name="resultFemPath"></param>
        /// <param name="removeLoadsFromInputFem"></param>
        public SifApiWriter(string refFemPath, string resultFemPath, bool removeLoadsFromInputFem)
        {
            _inputFemFilePath = refFemPath;
            ResultFilePath = resultFemPath;

            var tmpDir = Path.GetTempPath();
            _removeLoadsFromInputFem = removeLoadsFromInputFem;
            // A fresh directory under the system temp path is used for each instance, so
            // concurrent writers never share working files. Dispose deletes it recursively.
            _tmpDir = Path.Combine(tmpDir, Guid.NewGuid().ToString());
            Directory.CreateDirectory(_tmpDir);
            // The working file carries the .SIN affix. WriteToFEM then produces the final .FEM
            // from it.
            _tmpSinfileName = Guid.NewGuid().ToString() + SifWrapperConstants.SinFIleNameAffix;
            _writer = SesamDataFactory.CreateWriter(Path.Combine(_tmpDir, _tmpSinfileName));
        }

        #endregion

        #region Public Methods - One-batch Write

        /// <summary>
        /// Use case One-batch Write
        /// </summary>
        public void WriteCards(List<Card> newCardsToBeAdded)
        {
            //TOC for new sif file will be created here
            InitializeToc(newCardsToBeAdded);

            // Cards are saved only after InitializeToc has created every tab and copied the
            // reference data, because a tab must exist before data is written to it.
            foreach (var card in newCardsToBeAdded)
                SaveCard(card);
        }
        #endregion

        #region Save

        /// <summary>
        /// pypi's sifApi does not parse textref and date, so should be manually written
        /// </summary>
        public void SaveCard(Card card)
        {
            // The runtime type name is used as the card name. A plain Card carries its name on
            // its Name instead.
            string cardName = card.GetType().Name.ToUpper().Trim();
            if (cardName == typeof(Card).Name.ToUpper())
                cardName = card.Name.ToUpper().Trim();

            var textRef = card as Textref;
            if (textRef != null)
            {
                _writer.WriteText(cardName, textRef.Id, textRef.Gstext);
                return;
            }

            var dateCard = card as Date;
            if (dateCard != null )
            {
                // The second string is split on runs of spaces. Its second and fourth tokens are
                // passed to WriteDate, so fewer than four tokens throws.
                var dt_parts = dateCard.Strings[1].Split(' ').Where(x => !string.IsNullOrEmpty(x)).ToList();
                _writer.WriteDate(dt_parts[1], dt_parts[3], "");
                return;
            }

            // Every other card is written as its raw numeric field array under the upper-cased
            // card name.
            double[] data = card.GetLfData();
            _writer.Write(cardName, data);
        }

        #endregion

        #region Preload

        /// <summary>
        /// Initialize TOC and mark all tabs to be loaded completely (number written is
        /// compared to number set).
        /// </summary>
        /// <param name="newCardsToBeAdded"></param>
        public void InitializeToc(List<Card> newCardsToBeAdded)
        {
            // Grouping is by runtime type. Two types whose names differ only in case would collide
            // in the dictionary below and throw.
            var newCardsGrouped = newCardsToBeAdded.GroupBy(c => c.GetType()).ToList();
            //Create reader for get data from the reference fem
            using (var resultFemIO = SesamDataFactory.CreateReader(_tmpDir, _inputFemFilePath))
            {
                //Read header from Sif-file
                resultFemIO.CreateModel();

                // sif Descriptors are lowercase, whereas cards are upper case, so making them uppercase
                var Inp_TocTabs = resultFemIO.GetToc().Where(t => t.Key != typeof(Date).Name.ToUpper()
                    && t.Key != typeof(Tdload).Name.ToUpper()
                    && t.Key != typeof(Bgrav).Name.ToUpper()).ToList();

                // When update FEM files for damage application, it is required to remove load types
                if (_removeLoadsFromInputFem)
                {
                    // The load filter is applied before tab creation. Load tabs from the reference
                    // file therefore get no tab and no copied data, and only new load cards
                    // survive.
                    Inp_TocTabs = Inp_TocTabs.Where(t => !SifWrapperConstants.LoadCardTypeNames.Contains(t.Key)).ToList();
                }

                var newCardCardTabKeys = new HashSet<string>(Inp_TocTabs.Select(t => t.Key.ToUpper()));

                var newCardsByCardType = newCardsGrouped.ToDictionary(cg => cg.Key.Name.Trim().ToUpper(), cg => cg.ToList());
                //create tabs for cards that did not exist in the original fem file
                foreach (var newCardTab in newCardsByCardType)
                {
                    // A tab is created only for new card types absent from the kept reference
                    // tabs. Existing types instead have their counts and max ids merged in the
                    // next loop.
                    if (!newCardCardTabKeys.Contains(newCardTab.Key))
                        CreateCardTab(newCardTab.Key, newCardTab.Value);
                }

                foreach (var t in Inp_TocTabs) //loop through toc in inputfem (inputFem.inp) after removing loadcards if needed
                {
                    string cardName = t.Key;

                    // The tab's indices are taken as the starting max ids. Merging only ever
                    // raises them, never lowers them.
                    long[] maxIds = t.Value.AllIndices.Select(item => item).ToArray();
                    long numElements = t.Value.Count;

                    List<Card> cardsOnTab;
                    if (newCardsByCardType.TryGetValue(cardName, out cardsOnTab))//If Neutralfile also has the card type
                    {
                        // The declared count must equal reference cards plus new cards, because
                        // each tab is checked for complete loading.
                        numElements += cardsOnTab.Count;
                        // update max IDs
                        long[] newCardTabMaxIds = GetCardIdArray(cardName, cardsOnTab);
                        if (newCardTabMaxIds[0] > maxIds[0]) maxIds[0] = newCardTabMaxIds[0];
                        // Only the first two ids are merged, covering element id and load code for
                        // load cards. A reference tab with a single index would throw here if the
                        // new cards supply two.
                        if (newCardTabMaxIds.Length > 1 && newCardTabMaxIds[1] > maxIds[1]) maxIds[1] = newCardTabMaxIds[1];
                    }

                    //creates tab
                    _writer.CreateTab(cardName, maxIds, numElements);
                }

                //writing cards data to new .inp file
                var iterationSize = 1000;
                foreach (var card in Inp_TocTabs)
                {
                    // This resets the reader for this card type so the batched ReadAll loop starts
                    // from the first record.
                    resultFemIO.SetFirstTimeReadAll(card.Key);
                    if (_ascendingIdSectionTypes.Contains(card.Key)) //cards to be written in incremental order via "gids"
                    {
                        // must read all cards at once before sorting and writing to respect precedence
                        var cards = new List<ISifData>();
                        List<ISifData> batch;
                        bool done;
                        do
                        {
                            // Batches of up to 1000 are gathered until the reader reports done.
                            // All sections must be in memory before sorting, or ordering would
                            // hold only within a batch.
                            batch = resultFemIO.ReadAll(card.Key, iterationSize, out done);
                            cards.AddRange(batch);
                        }
                        while (!done);

                        // The sort is in place on the geometry id field. Equal ids keep no
                        // guaranteed order, because List.Sort is unstable.
                        cards.Sort((a, b) => a.Data[SectionGeometryIdField].CompareTo(b.Data[SectionGeometryIdField])); // occurs in place
                        _writer.WriteData(card.Key, cards);
                    }
                    else
                    {
                        List<ISifData> cards;
                        bool done;
                        do
                        {
                            cards = resultFemIO.ReadAll(card.Key, iterationSize, out done);
                            // Trimming runs per batch, so text values are trimmed before they
                            // reach the writer.
                            if (_textCardValueShouldBeTrimmed.Contains(card.Key))
                            {
                                cards = TrimTextDataValue(cards);
                            }
                            _writer.WriteData(card.Key, cards);
                        }
                        while (!done);
                    }
                }
            }
        }

        private void CreateCardTab(string cardName, List<Card> cardList)
        {
            long[] maxIds = GetCardIdArray(cardName, cardList);
            _writer.CreateTab(cardName, maxIds, cardList.Count);
        }

        private long[] GetCardIdArray(string cardName, List<Card> cardList)
        {
            long[] maxIds;
            // Load cards carry two ids, the max of field 1 and the max of field 5. Both start at
            // 0, so negative values never raise them.
            if (SifWrapperConstants.LoadCardTypeNames.Contains(cardName))
            {
                long maxElementId = 0, maxLcode = 0; // initialize max-ids
                foreach (Card item in cardList)
                {
                    var data = item.GetLfData();
                    if ((long)data[1] > maxElementId) maxElementId = (long)data[1];
                    if ((long)data[5] > maxLcode) maxLcode = (long)data[5];
                }

                maxIds = new long[] { maxElementId, maxLcode };
            }
            else if (cardName == typeof(Date).Name.ToUpper())
            {
                // DATE uses a fixed single max id of 17.
                maxIds = new long[] { 17 };
            }
            else
            {
                // Other types use the max of field 1. An empty list throws, but callers pass only
                // non-empty groups.
                long maxId = (long)cardList.Max(c => c.GetLfData()[1]);
                maxIds = new long[] { maxId };
            }
            return maxIds;
        }

        #endregion

        #region Public Methods - WriteToFEM

        /// <summary>
        /// Reference data, and new cards, are consumed and written to the output .FEM file.
        /// </summary>
        public void WriteToFEM()
        {
            // The final file must exist before its last line can be patched.
            _writer.WriteSifFile(ResultFilePath);

            UpdateFEMFileLastLine();
        }
        #endregion

        #region Private Methods - Helpers

        /// <summary>
        /// Removes the spaces at both ends of 
        /// textlist in data
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private List<ISifData> TrimTextDataValue(List<ISifData> data)
        {
            var sifDataList = new List<ISifData>();
            foreach (ISifData sifData in data)
            {
                sifData.TextList = sifData.TextList.Select(tl =>
                                                          tl.Trim()
                                                          ).ToList();
                sifDataList.Add(sifData);
            }
            return sifDataList;
        }

        /// <summary>
        /// dm_martran fails to read FEM file if last line does not contain 5 scientific float numbers.
        /// sesam-api writes only "IEND     " to the files that are loadcases free so this function
        /// adds an empty space column and 4 more floats of value "0.00000000E+00"
        /// at the end of line that started with "IEND     "
        /// </summary>
        private void UpdateFEMFileLastLine()
        {
            // An empty path or a missing file skips the patch silently.
            if (ResultFilePath == "")
                return;
            if (!File.Exists(ResultFilePath))
                return;

            // The file is copied line by line to a sibling temp file, then replaces the original.
            // A crash between Delete and Move would leave only the temp file.
            string tempFilePath = ResultFilePath + "_temp";

            using (var streamReader = new StreamReader(ResultFilePath))
            using (var writer = new StreamWriter(tempFilePath, false))
            {
                while (!streamReader.EndOfStream)
                {
                    string Line = streamReader.ReadLine();
                    // Only the very last line is rewritten, and only when it starts with IEND.
                    // Earlier IEND lines and any other last line are copied unchanged.
                    if (streamReader.EndOfStream && Line.StartsWith("IEND"))
                        Line = "IEND      0.00000000E+00  0.00000000E+00  0.00000000E+00  0.00000000E+00";
                    writer.WriteLine(Line);
                }
                streamReader.Close();
                writer.Close();
            }
            File.Delete(ResultFilePath);
            File.Move(tempFilePath, ResultFilePath);
        }
        #endregion

        #region IDisposable Methods
        public void Dispose()
        {
            // The writer is closed before the temp directory is deleted, so no open handle blocks
            // the recursive delete.
            _writer.Close();
            if (Directory.Exists(_tmpDir))
                Directory.Delete(_tmpDir, true);
        }
        #endregion
    }
}
