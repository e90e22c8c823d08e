/*
 * Collects a dimension description per card name, then, in CreateBuckets, turns each one into an
 * integer lookup table and hands its index lists to the bucket administrator with the same card
 * name. A second path builds lookup tables directly from a data group table or from explicit
 * counts. Both dictionaries are created lazily and sorted by name; GetTableLookUp trims and
 * upper-cases the name, matching the keys that CreateBuckets writes. When logging is on, a log
 * file in userPath records each table, and CreateBuckets closes that writer when it finishes.
 */
using OBBEBEX.Sesam.SifApi.Core;
using System;
using System.Collections.Generic;
using System.IO;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Factory
    /// </summary>
    public static class BucketIndexAdministratorFactory
    {
        /// <summary>
        /// Create bucket index administrator
        /// </summary>
        /// <param name="name"></param>
        /// <param name="userPath"></param>
        /// <param name="writeLogInformation"></param>
        /// <returns></returns>
        public static IBucketIndexAdministrator Create(string name, string userPath, bool writeLogInformation)
        {
            // Returns a new administrator on each call; nothing is shared between instances.
            return new BucketIndexAdm(name, userPath, writeLogInformation);
        }
    }

    /// <summary>
    /// Reader implementation
    /// </summary>
    public class BucketIndexAdm : IBucketIndexAdministrator
    {
        /// <summary>
        /// Holds dimension names as they were added; emptied at the end of CreateBuckets.
        /// </summary>
        private readonly Lazy<SortedDictionary<string, ISifDataTypeDimension>> _listDataTypeDimensions = new Lazy<SortedDictionary<string, ISifDataTypeDimension>>();
        /// <summary>
        /// Keyed by card name; Add throws on a repeated name, so each card can be added only once
        /// across both AddToLookUp overloads and CreateBuckets.
        /// </summary>
        private readonly Lazy<SortedDictionary<string, IDataTypeTableLookUp<int>>> _listOfLookUp = new Lazy<SortedDictionary<string, IDataTypeTableLookUp<int>>>();

        /// <summary>
        /// For debugging-test only
        /// </summary>
        private bool WriteLogInformation { get; }
        /// <summary>
        /// For debugging-test only
        /// </summary>
        private bool WriteAdditionalLogInformation { get; }
        /// <summary>
        /// For debugging-test only
        /// </summary>
        private bool BFirstWriter { get; set; }

        /// <summary>
        /// Opened only when writeLogInformation is true; otherwise it stays null, and every write
        /// sits behind a WriteLogInformation check.
        /// </summary>
        private readonly StreamWriter _writer;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="userPath"></param>
        /// <param name="writeLogInformation"></param>
        public BucketIndexAdm(string name, string userPath, bool writeLogInformation)
        {
            WriteLogInformation = writeLogInformation;
            WriteAdditionalLogInformation = false;
            BFirstWriter = true;
            if (WriteLogInformation)
            {
                // The log sits in userPath under name followed by BucketIndexAdm.Log, and an
                // existing file of that name is overwritten.
                FileInfo fileInfo = new FileInfo(Path.Combine(userPath, name + "BucketIndexAdm.Log"));
                _writer = new StreamWriter(fileInfo.FullName);
            }
        }

        #region Properties
        /// <summary>
        /// Get lookup table
        /// </summary>
        public SortedDictionary<string, IDataTypeTableLookUp<int>> TableLookUp => _listOfLookUp.IsValueCreated
            ? _listOfLookUp.Value
            : new SortedDictionary<string, IDataTypeTableLookUp<int>>();

        #endregion Properties

        /// <summary>
        /// Add dimension
        /// </summary>
        /// <param name="name"></param>
        /// <param name="dataTypeDimension"></param>
        public void AddDimension(string name, ISifDataTypeDimension dataTypeDimension)
        {
            // Throws on a repeated name, since SortedDictionary.Add refuses duplicates.
            _listDataTypeDimensions.Value.Add(name, dataTypeDimension);
        }

        /// <summary>
        /// Get dimension
        /// </summary>
        /// <param name="name"></param>
        /// <param name="dataTypeDimension"></param>
        public bool GetDimension(string name, out ISifDataTypeDimension dataTypeDimension)
        {
            // Matches the name exactly as stored, without the trimming and upper-casing that
            // GetTableLookUp applies.
            return _listDataTypeDimensions.Value.TryGetValue(name, out dataTypeDimension);
        }

        /// <summary>
        /// Add to TableLookUp
        /// </summary>
        public void AddToLookUp(string name, IDataGroupTable dataGroupTable)
        {
            if (WriteLogInformation)
            {
                // The start marker is written only before the first table this method logs.
                if (BFirstWriter)
                {
                    _writer.WriteLine("BEG-ToC");
                    BFirstWriter = false;
                }
            }

            // use dataGroupTable
            int numberOfWords = (int) StaticHelper.GetNumberOfWordsToRead(dataGroupTable, out long numberOfIndices, out long maxFirstIndex,
                out long maxSecondIndex);

            // Non-positive counts become -1: with numberOfIndices 0 and maxFirstIndex 12, the
            // table gets -1 and 12.
            IDataTypeTableLookUp<int> dataTypeTableLookUp = DataTypeTableLookUpFactory.Create<int>(name, numberOfWords,
                numberOfIndices > 0 ? (int) numberOfIndices : -1, maxFirstIndex > 0 ? (int) maxFirstIndex : -1,
                maxSecondIndex > 0 ? (int) maxSecondIndex : -1);

            if (WriteLogInformation)
            {
                _writer.Write(name + ": ");
                _writer.WriteLine(dataTypeTableLookUp.ToString());
            }
            _listOfLookUp.Value.Add(name, dataTypeTableLookUp);
        }

        /// <summary>
        /// Add to TableLookUp
        /// </summary>
        /// <param name="name"></param>
        /// <param name="count"></param>
        /// <param name="maxFirstIndex"></param>
        /// <param name="maxSecndIndex"></param>
        /// <param name="maxThirdIndex"></param>
        public void AddToLookUp(string name, int count, int maxFirstIndex, int maxSecndIndex, int maxThirdIndex)
        {
            // The name is stored as given, so GetTableLookUp finds it only if it is already
            // trimmed and upper case.
            _listOfLookUp.Value.Add(name, DataTypeTableLookUpFactory.Create<int>(name, count, maxFirstIndex, maxSecndIndex,
                maxThirdIndex));
        }

        /// <summary>
        /// Create buckets
        /// </summary>
        public void CreateBuckets(CoreDefinitions.SifFileType sifFileType, SortedDictionary<string, ISifBucketFileAdministrator> modelData)
        {
            if (WriteLogInformation)
            {
                _writer.WriteLine("BEG-ToC");
            }
            // Each dimension adds one lookup table, whether or not buckets were created for it.
            foreach (var item in _listDataTypeDimensions.Value)
            {
                SifIndexType indexType = item.Value.IndexType;
                // Normalised so the key matches both the modelData keys and GetTableLookUp.
                string cardName = item.Key.Trim().ToUpperInvariant();

                switch (indexType)
                {
                    // No buckets are made, but a lookup table is still added below.
                    case SifIndexType.NoIndex:
                        // nothing to do
                        break;
                    case SifIndexType.OneIndex:
                        {
                            // It is a SIN decode, then ignore the Text information
                            if (sifFileType == CoreDefinitions.SifFileType.SinType || !CoreDefinitions.IsSifTdTextDataType(cardName))
                            {
                                // Cards missing from modelData get no buckets and are skipped
                                // without error.
                                if (modelData.TryGetValue(cardName, out ISifBucketFileAdministrator sifFileBucketAdmin))
                                {
                                    sifFileBucketAdmin.CreateBuckets(item.Value.GetListOnIndex);
                                }
                            }

                            break;
                        }
                    case SifIndexType.TwoIndex:
                        if (modelData.TryGetValue(cardName, out ISifBucketFileAdministrator bucketFileAdministrator))
                        {
                            bucketFileAdministrator.CreateBuckets(item.Value.GetListOnIndex);
                        }

                        break;
                    case SifIndexType.ThreeIndex:
                        if (modelData.TryGetValue(cardName, out ISifBucketFileAdministrator sifBucketFileAdministrator))
                        {
                            sifBucketFileAdministrator.CreateBuckets(item.Value.GetListOnIndex);
                        }

                        break;
                }

                if (WriteLogInformation)
                {
                    _writer.Write(cardName + ": ");
                    var lookUp = DataTypeTableLookUpFactory.Create<int>(cardName, item.Value.NumberOfIndices,
                        item.Value.MaxFirstIndex, item.Value.MaxSecndIndex, item.Value.MaxThirdIndex, item.Value.IndexType,
                        item.Value.IndexRepeatCode);
                    _listOfLookUp.Value.Add(cardName, lookUp);
                    _writer.WriteLine(lookUp.ToString());
                    // WriteAdditionalLogInformation is fixed to false in the constructor, so the
                    // index listing is never written.
                    if (WriteAdditionalLogInformation)
                    {
                        foreach (KeyValuePair<ISifIndex, long[]> valuePair in item.Value.GetListOnIndex)
                        {
                            _writer.WriteLine(valuePair.Key.ToString());
                        }
                    }
                }
                else
                {
                    _listOfLookUp.Value.Add(cardName, DataTypeTableLookUpFactory.Create<int>(cardName, item.Value.NumberOfIndices,
                        item.Value.MaxFirstIndex, item.Value.MaxSecndIndex, item.Value.MaxThirdIndex, item.Value.IndexType,
                        item.Value.IndexRepeatCode));
                    // or without log info
                }

                // Frees this dimension's index lists once its buckets have been created.
                item.Value.ClearLists(); // empty lists - we are done with them
            }

            // The dimensions are dropped, so a second call has nothing to process unless new ones
            // are added.
            _listDataTypeDimensions.Value.Clear();

            if (WriteLogInformation)
            {
                _writer.WriteLine("END-ToC");
                _writer.Flush();
                // The log ends here with the end marker, and the writer is closed.
                _writer.Close();
            }
        }

        /// <summary>
        /// Get TableLookUp
        /// </summary>
        /// <param name="cardName"></param>
        /// <param name="tableLookUp"></param>
        public bool GetTableLookUp(string cardName, out IDataTypeTableLookUp<int> tableLookUp)
        {
            // Normalises the name the same way CreateBuckets does before the lookup.
            return _listOfLookUp.Value.TryGetValue(cardName.ToUpperInvariant().Trim(), out tableLookUp);
        }
    }
}
