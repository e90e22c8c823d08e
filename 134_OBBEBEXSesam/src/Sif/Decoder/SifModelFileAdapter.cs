/*
 * Gives access to one model file by data type name. The constructor connects a bucket index
 * administrator and a model file administrator over the user folder, and CreateModel opens a
 * reader and passes it to the model administrator. Each read method upper-cases and trims the card
 * name, checks it with GetTableLookUp, and then forwards the call with the index type stored for
 * that name. An unknown name gives an empty result or false instead of an exception. Close and
 * Dispose run only once: they close the administrator and the reader, then remove the backing data
 * folder if it is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Index a model file.
    /// </summary>
    public class SifModelFileAdapter : ISifModelFileAdapter
    {
        /// <summary>
        /// The adapter do only work with super element 1.
        /// </summary>
        private const int Ihref = 1;

        /// <summary>
        /// File type and reader.
        /// </summary>
        private readonly FileInfo _modelFileInfo;
        private readonly SifFileType _modelFileType;
        private readonly ISifModelFileAdministrator _modelFileAdministrator;
        private readonly IBucketIndexAdministrator _bucketIndexAdministration;
        private readonly string _backingStorageFolder;
        /// <summary>
        /// Stays null until CreateModel assigns it, which is why Dispose uses a null-conditional
        /// close.
        /// </summary>
        private ISifModelReader _sifModelReader;
        /// <summary>
        /// Cleared on the first Dispose, so later calls to Close or Dispose do nothing.
        /// </summary>
        private bool _isNotClosed;

        /// <summary>
        /// Make only 1 instance of this class. This creates an indexed file available in a dictionary.
        /// </summary>
        public SifModelFileAdapter(string userFolder, FileInfo modelFileInfo, int maxNumberOfSetsInBuffer, bool processSelectedDataTypes, SifFileType modelFileType = SifFileType.UnknownFileType)
        {
            _isNotClosed = true;
            // Dispose deletes this folder only when it exists and holds no entries.
            _backingStorageFolder = Path.Combine(userFolder, "BackingData");
            _modelFileInfo = modelFileInfo;
            _modelFileType = modelFileType;
            //Read even though data is bigger than physical memory size, BS will take care that.
            _bucketIndexAdministration = BucketIndexAdministratorFactory.Create(modelFileInfo.Name, userFolder, false);
            var userDataTypes = UserDataTypesFactory.Create(userFolder, processSelectedDataTypes);
            // The model administrator receives the same bucket index administrator instance that
            // the lookups in this class query.
            _modelFileAdministrator = SifModelFileAdministratorFactory.Create(userFolder,
                userDataTypes, _bucketIndexAdministration,
                 Ihref, _modelFileType, maxNumberOfSetsInBuffer);
        }
        /// <summary>
        /// Invoke to close handles.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Access to sif type content.
        /// </summary>
        public long GetCount(string cardName)
        {
            // Names are normalised first, so "node " and "Node" both look up "NODE". An unknown
            // name counts as 0.
            return _bucketIndexAdministration.GetTableLookUp(cardName.ToUpperInvariant().Trim(), out var dataTypeTableLookUp) ? dataTypeTableLookUp.Count : 0;
        }

        /// <summary>
        /// Provides data of type name with three indexes.
        /// </summary>
        /// <returns></returns>
        public double[] ReadExt(string cardName, long[] id)
        {
            // An unknown name returns an empty array.
            return _bucketIndexAdministration.GetTableLookUp(cardName.ToUpperInvariant().Trim(), out var dataTypeTableLookUp) ? _modelFileAdministrator.ReadExt(cardName.ToUpperInvariant().Trim(), id, dataTypeTableLookUp.IndexType) : new double[]{};
        }

        /// <summary>
        /// Provides tab dimensions. zero if not set.
        /// </summary>
        public long[] GetTabDimensions(string cardName)
        {
            if (_bucketIndexAdministration.GetTableLookUp(cardName.ToUpperInvariant().Trim(), out var dataTypeTableLookUp))
            {
                // A dimension of zero or less is reported as 0. For example, FirstIndex -1 gives
                // 0.
                long firstIndex = dataTypeTableLookUp.FirstIndex > 0 ? dataTypeTableLookUp.FirstIndex : 0;
                long secondIndex = dataTypeTableLookUp.SecndIndex > 0 ? dataTypeTableLookUp.SecndIndex : 0;
                long thirdIndex = dataTypeTableLookUp.ThirdIndex > 0 ? dataTypeTableLookUp.ThirdIndex : 0;

                // The array length follows the index type. For example, TwoIndex with FirstIndex 5
                // and SecndIndex 3 returns {5, 3}.
                switch (dataTypeTableLookUp.IndexType)
                {
                    case (SifIndexType.OneIndex):
                        return new[] { firstIndex };
                    case (SifIndexType.TwoIndex):
                        return new[] { firstIndex, secondIndex};
                    case (SifIndexType.ThreeIndex):
                        return new[] { firstIndex, secondIndex, thirdIndex };
                }
            }
            // Reached for an unknown name or for an index type that matches none of the three
            // cases.
            return new long[] { };
        }

        public double[] ReadAllRange(string cardName)
        {
            // Unlike ReadExt, an unknown name gives a one-element array holding 0.0, not an empty
            // array.
            return _bucketIndexAdministration.GetTableLookUp(cardName.ToUpperInvariant().Trim(), out var dataTypeTableLookUp ) ? 
                _modelFileAdministrator.ReadAllRange(cardName.ToUpperInvariant().Trim(), dataTypeTableLookUp.IndexType) : new double[1];
        }

        public bool ReadText(string cardName, long[] id, out string text)
        {
            if (_bucketIndexAdministration.GetTableLookUp(cardName.ToUpperInvariant().Trim(), out var dataTypeTableLookUp))
            {
                return _modelFileAdministrator.ReadText(cardName.ToUpperInvariant().Trim(), id, dataTypeTableLookUp.IndexType, out text);
            }
            // The out text must be assigned on every path, so an unknown name sets it to empty and
            // returns false.
            text = string.Empty;
            return false;
        }

        /// <summary>
        /// This overload does not pass the stored index type on to the administrator.
        /// </summary>
        public List<ISifCard> ReadText(string cardName, long[] id)
        {
            return _bucketIndexAdministration.GetTableLookUp(cardName.ToUpperInvariant().Trim(),
                    out var dataTypeTableLookUp)
                ? _modelFileAdministrator.ReadText(cardName.ToUpperInvariant().Trim(), id)
                : new List<ISifCard>();
        }

        public void SetFirstTimeReadAll(string cardName)
        {
            var cardNameInUpCaseTrimmed = cardName.ToUpperInvariant().Trim();
            // Unknown names are ignored and nothing is forwarded.
            if (_bucketIndexAdministration.GetTableLookUp(cardNameInUpCaseTrimmed, out var dataTypeTableLookUp))
            {
                _modelFileAdministrator.SetFirstTimeReadAll(cardNameInUpCaseTrimmed);
            }
        }

        /// <summary>
        /// blockSize is passed through unchanged, including its default of 0.
        /// </summary>
        public List<ISifCard> ReadAll(string cardName, int blockSize = 0 )
        {
            return _bucketIndexAdministration.GetTableLookUp(cardName.ToUpperInvariant().Trim(),
                        out var dataTypeTableLookUp) ? _modelFileAdministrator.ReadAll(cardName.ToUpperInvariant().Trim(), dataTypeTableLookUp.IndexType, blockSize) : new List<ISifCard>();
        }

        public List<ISifCard> ReadCard(string cardName, long[] id)
        {
           return _bucketIndexAdministration.
                    GetTableLookUp(cardName.ToUpperInvariant().Trim(), 
                    out var dataTypeTableLookUp) ? 
                        _modelFileAdministrator.ReadCard(cardName.ToUpperInvariant().Trim(), 
                            id, dataTypeTableLookUp.IndexType) : 
                        new List<ISifCard>();
        }

        public SortedDictionary<string, IDataTypeTableLookUp<int>> TableLookUp => _bucketIndexAdministration.TableLookUp;

        /// <summary>
        /// Invoked to create tables.
        /// </summary>
        public int CreateModel(bool processSelectedDataTypes)
        {
            // The reader is kept in a field so that Dispose can close it.
            _sifModelReader = SifModelReaderFactory.Create(_modelFileInfo, 
                _modelFileType);
            // Returns the administrator's run code; GetIndexedModelBase treats 0 as success.
            return _modelFileAdministrator.CreateModel(_sifModelReader);
        }

        public void WriteToc(StreamWriter logFile)
        {
            logFile.WriteLine("Beg TableLookUp");
            // Writes one line per data type, in the sorted key order of the dictionary.
            foreach (var pair in TableLookUp)
            {
                logFile.Write("   Data type: " + pair.Key);
                logFile.Write(", Count: " + pair.Value.Count.ToString());
                logFile.Write(", First Index: " + pair.Value.FirstIndex.ToString());
                logFile.Write(", Second Index: " + pair.Value.SecndIndex.ToString());
                logFile.Write(", Third Index: " + pair.Value.ThirdIndex.ToString());
                logFile.Write(", Index type: " + pair.Value.IndexType.ToString());
                logFile.Write(", Data type definition code: " + pair.Value.DataTypeDefinitionCode.ToString());
                logFile.WriteLine(", Index repeat code: " + pair.Value.IndexRepeatCode.ToString());
            }
            logFile.WriteLine("End TableLookUp");
        }

        public void Dispose()
        {
            // Locking on the instance keeps concurrent Dispose calls from closing things twice.
            lock (this)
            {
                if (_isNotClosed)
                {
                    _isNotClosed = false;
                    // The administrator is closed before the reader.
                    _modelFileAdministrator?.Close();
                    _sifModelReader?.Close();
                    if (Directory.Exists(_backingStorageFolder))
                    {
                        // The folder is removed only when it is empty, so any files left in it are
                        // kept.
                        if (!Directory.EnumerateFileSystemEntries(_backingStorageFolder).Any())
                        {
                            Directory.Delete(_backingStorageFolder);
                        }
                    }
                }
            }
        }
    }
}
