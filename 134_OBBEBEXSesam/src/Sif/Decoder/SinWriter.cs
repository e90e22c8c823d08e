using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using OBBEBEX.Sesam.SifApi.Core;
// ReSharper disable LoopCanBeConvertedToQuery

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Class that writes the Sin File. It must be used in following steps and the correct sequence or an exception is thrown:
    /// 1. First layout of Sin header adding result types, data types and dimensions for each Super Element
    /// 2. Adding data by writing data
    /// </summary>
    public class SinWriter : ISinWriter, ISinHeaderAccess, IDisposable
    {
        #region Variables

        /// <summary>
        /// Number of indices in the dictionary. They are set to -1 
        /// and are not part of the stored value in dictionary
        /// </summary>
        private readonly int[] _indexInfoForNonIndexedData = {-1, -1, -1};
        private const int MaxTextLengthDateText = 72;
        private readonly List<CachedKeyValueSortedDictionary<string, IDataTypeTableLookUp<int>>> _dataLookUpTable;
        private readonly List<byte> _byteList;
        private readonly List<IPointerTableAndArray> _pointerTableAndArray;
        private readonly ISinDataTypeWriter _sinDataTypeWriter;
        private readonly ISinWriterBuffer _sinWriterBuffer;
        private readonly bool _useInternalWriterBuffer;
        private readonly int _maxTextLength;
        private readonly int _numberOfSuperElements;
        private readonly CachedKeyValueSortedDictionary<int, IHeaderData> _result;
        private IHeaderData _allocate;
        private DataTypeInfo _cachedInfo;
        private Tuple<string, bool> _cachedIsLengthFirst;
        private IHeaderData _filename;
        private bool _isNotClosed;
        private IHeaderData _iend;
        private long _nextPositionAtSinFile;
        private IHeaderData _norsam;

        #endregion

        #region Public methods and properties

        /// <summary>
        /// Constructor for SinWriter
        /// </summary>
        /// <param name="sinStream">The stream that is to be used for reading and writing during this session</param>
        /// <param name="maxDataBufferSize">Max size of buffer. If negative the all data is buffered</param>
        /// <param name="numberOfSuperElements">Number of Super Elements</param>
        /// <remarks>
        /// This stream must be seekable, readable and writable. 
        /// Thus it must not be a network stream! 
        /// </remarks>
        public SinWriter(Stream sinStream, int maxDataBufferSize, int numberOfSuperElements = 1)
        {
            _numberOfSuperElements = numberOfSuperElements;
            _cachedInfo = new DataTypeInfo();
            _cachedIsLengthFirst = new Tuple<string, bool>("DOESNOTEXIST", false);
            _isNotClosed = true;
            FileStream = sinStream;
            _nextPositionAtSinFile = 0;
            _result = new CachedKeyValueSortedDictionary<int, IHeaderData>();
            _pointerTableAndArray = new List<IPointerTableAndArray>(numberOfSuperElements);
            _dataLookUpTable = new List<CachedKeyValueSortedDictionary<string, IDataTypeTableLookUp<int>>>(numberOfSuperElements);
            _byteList = new List<byte>();
            _sinDataTypeWriter = SinDataTypeWriterFactory.Create(sinStream);
            _sinWriterBuffer = SinWriterBufferFactory.Create(_sinDataTypeWriter, maxDataBufferSize);
            _useInternalWriterBuffer = maxDataBufferSize >= 0;
            _maxTextLength = 64;
        }

        /// <summary>
        /// Write data into a SIF file
        /// </summary>
        /// <param name="iref">Reference of Super Element</param>
        /// <param name="filename">A full path of the file that has to be written</param>
        /// <returns></returns>
        /// <remarks>
        /// Each Data Group is read one by one from the .sin
        /// file and converted and writen to a text SIF
        /// file <paramref name="filename"/>
        /// </remarks>
        public bool WriteSifFile(int iref, string filename)
        {
            var isWritten = false;

            if (_isNotClosed)
            {
                // Buffered data is flushed and the buffer closed before the stream is read back
                // from position 0.
                _sinWriterBuffer?.Flush(true);
                _sinWriterBuffer?.Close();
                FileStream?.Flush();
                var userDataTypes = new NoUserDataTypes();
                var fileStream = FileStream;
                fileStream.Position = 0;
                var dictDataGroups = StaticHelper.CreateDataGroupHeadAddresses(fileStream, userDataTypes,
                    out var maxDataGroupAddressInFile);

                ISifWriter textFileIo = new SifWriter(new StreamWriter(filename).BaseStream);
                // Each read pulls at most 10000 positions, and the loop stops when a read returns
                // no cards.
                var maxSatCount = 10000;

                if (HasDataTableLookUp(iref))
                {
                    var sortedDictionary = StaticHelper.GenerateTheSifMergeOrderToC(1, GetDataTableLookUp(iref));
                    foreach (var keyValuePair in sortedDictionary)
                    {
                        var name = keyValuePair.Value.Name;
                        if (dictDataGroups.TryGetValue(name, out var dataGroupTable))
                        {
                            var dataGroupTableArray = DataGroupTableArrayFactory.Create();
                            dataGroupTableArray.FirstTimeRead = true;
                            if (keyValuePair.Value.Count > 0)
                            {
                                var indexInfo = new double[]
                                    {keyValuePair.Value.FirstIndex, keyValuePair.Value.SecndIndex, keyValuePair.Value.ThirdIndex};
                                double[] numberOfIndices = null;
                                // A size card is written only when the data type has a defined
                                // dimension form.
                                if (CoreDefinitions.MinusDataTypeDefinition(name, indexInfo, out numberOfIndices))
                                {
                                    textFileIo.WriteCard(name, numberOfIndices, false);
                                }
                            }

                            // This inverts the stored length-first flag, which is what the card
                            // writer expects.
                            var isLenghtFirst = !CoreDefinitions.IsLengthFirstDataType(name);
                            while (true)
                            {
                                var positions = dataGroupTableArray.CreateSetInsertionOrderOfNonZeroPositions(ref fileStream,
                                    dataGroupTable, maxSatCount, true);
                                var sifCards = DataGroupContents.GetAllFromListOfPositions(ref fileStream, dataGroupTable, positions, true);
                                foreach (var sifCard in sifCards)
                                {
                                    textFileIo.WriteCard(sifCard, isLenghtFirst);
                                }

                                if (sifCards.Count == 0)
                                    break;
                            }

                            dataGroupTableArray.FirstTimeRead = true;
                        }
                    }

                    textFileIo.WriteIend(0);
                    textFileIo.Flush();
                    textFileIo.Close();
                    isWritten = true;
                }

                // The stream is closed here and marked closed, so Dispose skips its close steps.
                FileStream?.Close();
                _isNotClosed = false;
            }

            return isWritten;
        }

        /// <summary>
        /// Get data type dimension in current .sin file
        /// </summary>
        /// <param name="iref">Super Element reference</param>
        /// <param name="name">Data type </param>
        /// <returns>An integer array with the dimension of the data set. Empty if no data is written to file</returns>
        public int[] GetDataTypeDimension(int iref, string name)
        {
            var lookup = GetDataTableLookUp(iref);
            return lookup.TryGetValue(name, out var fourIndex)
                ? new[] {fourIndex.FirstIndex, fourIndex.SecndIndex, fourIndex.ThirdIndex}
                : new int[0];
        }

        /// <summary>
        /// Add data type dimension for  current .sin file
        /// </summary>
        /// <param name="iref">Super Element reference</param>
        /// <param name="name">Data type </param>
        /// <param name="count">Number </param>
        /// <param name="firstDimension"></param>
        /// <param name="secndDimension"></param>
        /// <param name="thirdDimension"></param>
        /// <param name="standardUsage">True means that normal double call is expected.</param>
        public void AddDataTypeDimension(int iref, string name, int count, int firstDimension, int secndDimension, int thirdDimension,
            bool standardUsage)
        {
            // The lookup table is created for this Super Element on first use; adding the same
            // name twice throws.
            SetDataTableLookUpIfDoesNotExist(iref, new CachedKeyValueSortedDictionary<string, IDataTypeTableLookUp<int>>());
            var lookup = GetDataTableLookUp(iref);
            if (!lookup.ContainsKey(name))
            {
                var fourIndex = DataTypeTableLookUpFactory.Create<int>(name, count, firstDimension, secndDimension, thirdDimension);
                if (standardUsage)
                {
                    // Pending buffered writes are flushed before new table space is zero-filled
                    // directly on the stream.
                    if (_useInternalWriterBuffer)
                    {
                        _sinWriterBuffer.Flush(true);
                    }

                    InitiateDataGroupTableArray(name, fourIndex, GetPointerTableAndArray(iref));
                }

                lookup.Add(name, fourIndex);
            }
            else
            {
                throw new ApplicationException("SinWriter.AddDataTypeDimension -- Data type = " + name +
                                               " -- is already added for Super Element = " +
                                               iref.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Write a single DataType as double
        /// </summary>
        /// <param name="name">Name of SIF data type</param>
        /// <param name="sifVal">Raw SIF data as array of values</param>
        /// <param name="shiftRight">
        /// This argument is only important for double arrays and not doubles.
        /// If case of user defined dataTypes that are written to first index then true is forcing the decoder 
        /// to moves the double array to the second index by adding a zero to the first. If not it shifts only for data types 
        /// that is standard to write to index 2 according to SIF convention.
        /// </param>
        public void WriteDataType(string name, double[] sifVal, bool shiftRight)
        {
            // Only the last looked-up name is cached.
            if (name != _cachedIsLengthFirst.Item1)
            {
                // Cache for speed
                _cachedIsLengthFirst = new Tuple<string, bool>(name, CoreDefinitions.IsLengthFirstDataType(name));
            }

            var name1 = name;
            List<ISifCard> data;
            if (shiftRight)
            {
                data = new List<ISifCard>
                {
                    _cachedIsLengthFirst.Item2
                        ? SifCardFactory.Create(name, sifVal)
                        : SifCardFactory.Create(name, CoreDefinitions.ResizeAndShiftRight(sifVal))
                };
            }
            else
            {
                data = new List<ISifCard>
                {
                    SifCardFactory.Create(name, sifVal)
                };
            }

            WriteDataType(name1, data);
        }

        /// <summary>
        /// Write single data type with text (missing values are filled in with blanks) TD
        /// </summary>
        /// <param name="name">Name of SIF basic text data type</param>
        /// <param name="iref">The reference of the Super Element</param>
        /// <param name="sifText">Text data</param>
        public void WriteTdText(string name, long iref, List<string> sifText)
        {
            var name1 = name;
            var data = new List<ISifCard>
            {
                SifCardFactory.Create(name, new double[] {4, iref, 0, 0}, sifText)
            };
            WriteDataType(name1, data);
        }

        /// <summary>
        /// Write single data type with text (missing values are filled in with blanks) DATE
        /// </summary>
        /// <param name="name">Name of SIF basic text data type</param>
        /// <param name="iref">The reference of the Super Element</param>
        /// <param name="sifText">Text data</param>
        public void WriteTextDate(string name, long iref, List<string> sifText)
        {
            var name1 = name;
            var data = new List<ISifCard>
            {
                SifCardFactory.Create(name, new double[] {5, 1, 0, 0, 0}, sifText)
            };
            WriteDataType(name1, data);
        }

        /// <summary>
        /// Write a list of data types from the common decoder into Sin file
        /// </summary>
        /// <param name="name">Name of SIF data type</param>
        /// <param name="listOfData">Data that has to be saved</param>
        public void WriteListOfDataTypes(string name, List<ISifCard> listOfData)
        {
            WriteDataType(name, listOfData);
        }

        /// <summary>
        /// Write all data type into a SIN file
        /// </summary>
        /// <param name="model">A data retriever</param>
        /// Data is read from specified sif file or SifFileWriter instance but not from Sin
        public void WriteDataTypes(ISifModelFileAdapter model)
        {
            for (var i = 1; i <= _pointerTableAndArray.Count; i++)
            {
                if (HasPointerTableAndArray(i))
                {
                    if (HasDataTableLookUp(i))
                    {
                        var dataTypeNameAndDataLookUpTable = GetDataTableLookUp(i);
                        var pointerTableAndArray = GetPointerTableAndArray(i);
                        InitiateAllDataGroupTableArrays(dataTypeNameAndDataLookUpTable, pointerTableAndArray);
                        WriteAllDataTypesAndDataTypeTableArrays(pointerTableAndArray, model);
                    }
                }
            }

            WriteDataGroupTables();
        }

        /// <summary>
        /// Build standard Header
        /// </summary>
        public void BuildHeader()
        {
            GenerateStaticPartOfHeader();
            GenerateDynamicPartOfHeader();
            FinishHeader(false);
        }

        /// <summary>
        /// Build standard Header
        /// </summary>
        /// <param name="superElementReference">The superElement does not exist on the current Sin file?</param>
        public void BuildHeader(int superElementReference)
        {
            GenerateStaticPartOfHeader();
            GenerateDynamicPartOfHeader(superElementReference);
            FinishHeader(true);
        }

        /// <summary>
        /// Write Data Group Tables the standard way
        /// </summary>
        public void WriteDataGroupTables()
        {
            for (var i = 1; i <= _pointerTableAndArray.Count; i++)
            {
                if (HasPointerTableAndArray(i))
                {
                    var pointerTableAndArray = GetPointerTableAndArray(i);
                    foreach (var keyValuePair in pointerTableAndArray.DataGroupTablesDictionary)
                    {
                        if (pointerTableAndArray.PointerTableArray.TryGetValue(keyValuePair.Key,
                            out var pointerTableAsLong))
                        {
                            _sinDataTypeWriter.Write(pointerTableAsLong, keyValuePair.Value.GetHeaderData());
                        }
                        else
                        {
                            throw new ApplicationException(
                                "SinWriter.WriteDataGroupTables -- No address found for data group = " +
                                keyValuePair.Key.ToString(CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Write header to Sin file
        /// </summary>
        public void WriteHeader()
        {
            // Header order: NORSAM, ALLOCATE, an optional file name, the result headers by key,
            // then IEND.
            _byteList.AddRange(_norsam.GetHeaderData());
            _byteList.AddRange(_allocate.GetHeaderData());
            if (SinDecoderLibOperation.WriteFileNameOntoSinFile)
            {
                _byteList.AddRange(_filename.GetHeaderData());
            }

            foreach (var keyValuePair in _result)
            {
                _byteList.AddRange(keyValuePair.Value.GetHeaderData());
            }

            _byteList.AddRange(_iend.GetHeaderData());
            var headerWriter = HeaderWriterFactory.Create();
            headerWriter.AddDataToHeader(_byteList);
            headerWriter.Write(FileStream);
        }

        /// <summary>
        /// Write the pointer table 
        /// </summary>
        public void WritePointerTable()
        {
            foreach (var keyValuePair in _result)
            {
                if (HasPointerTableAndArray(keyValuePair.Key))
                {
                    var pointerTableAndArray = GetPointerTableAndArray(keyValuePair.Key);
                    if (keyValuePair.Value is IResultsAccess iHeaderDataSuperElement)
                    {
                        SetIpFile(keyValuePair.Key, MRC);
                        // The pointer table is placed at the current high-water mark, and the
                        // cursor moves past it before its array is reserved.
                        SetPointerToPointerTableForThisSuperElement(keyValuePair.Key, HighestAddressInFileContainingValidData);
                        _nextPositionAtSinFile += pointerTableAndArray.PointerTable.SizeOfWrittenData;
                        UpdateNextFreePositionAtSinAndMrc();
                        if (pointerTableAndArray.PointerTable is IPointerTable iPointerTable)
                        {
                            PrepareForPointerTableArray(iPointerTable);
                            _sinDataTypeWriter.Write(iHeaderDataSuperElement.PointerToPointerTableForThisSuperElement,
                                pointerTableAndArray.PointerTable.GetHeaderData());
                            _sinDataTypeWriter.Write(iPointerTable.PointerToArrayOfPointers,
                                pointerTableAndArray.GetByteListPointerTableArray());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Write pointer table with array of pointers in place
        /// </summary>
        public void WritePointerTableAll()
        {
            foreach (var keyValuePair in _result)
            {
                if (HasPointerTableAndArray(keyValuePair.Key))
                {
                    var pointerTableAndArray = GetPointerTableAndArray(keyValuePair.Key);
                    if (keyValuePair.Value is IResultsAccess iHeaderDataSuperElement)
                    {
                        _sinDataTypeWriter.Write(iHeaderDataSuperElement.PointerToPointerTableForThisSuperElement,
                            pointerTableAndArray.PointerTable.GetHeaderData());
                        if (pointerTableAndArray.PointerTable is IPointerTable iPointerTable)
                        {
                            _sinDataTypeWriter.Write(iPointerTable.PointerToArrayOfPointers,
                                pointerTableAndArray.GetByteListPointerTableArray());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The name of the binary file
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Close the opened Sin file
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Get the file stream used for this session
        /// </summary>
        public Stream FileStream { get; }

        /// <summary>
        /// Dispose of the File Stream and make sure the file is closed
        /// </summary>
        public void Dispose()
        {
            // Close and Dispose run their steps only once; a second call does nothing.
            lock (this)
            {
                if (_isNotClosed)
                {
                    _sinWriterBuffer?.Close();
                    FileStream?.Flush();
                    FileStream?.Dispose();
                    _isNotClosed = false;
                }
            }
        }

        /// <summary>
        /// The master registration card's integer with 1000 times as many 64 bit integers as the original input file (NSWDIV).
        /// SP 4050
        /// </summary>
        public long MRC
        {
            // MRC and the high-water mark read -1 until the static header part has been generated.
            get => _norsam is INorsamAccess iNorsam ? iNorsam.MRC : -1;
            set
            {
                if (_norsam is INorsamAccess iNorsam)
                    iNorsam.MRC = value;
            }
        }

        /// <summary>
        /// Is the lower limit for free space on disk. Space above is assumed unusable
        /// </summary>
        public long HighestAddressInFileContainingValidData
        {
            get => _norsam is INorsamAccess iNorsam ? iNorsam.HighestAddressInFileContainingValidData : -1;
            set
            {
                if (_norsam is INorsamAccess iNorsam)
                    iNorsam.HighestAddressInFileContainingValidData = value;
            }
        }

        /// <summary>
        /// Set IPFILE value for Super element
        /// </summary>
        /// <param name="iref">Super Element reference (IREF)</param>
        /// <param name="ipfile">The IPFILE value</param>
        public void SetIpFile(int iref, long ipfile)
        {
            if (!_result.TryGetValue(iref, out var iHeaderData))
                return;
            if (iHeaderData is IResultsAccess iHeaderDataSuperElement)
                iHeaderDataSuperElement.IPFILE = ipfile;
        }

        /// <summary>
        /// Get IPFILE value for Super element
        /// </summary>
        /// <param name="iref">Super Element reference (IREF)</param>
        /// <returns>The IPFILE value</returns>
        /// <remarks>Normally this equal MRC value for a Sin file</remarks>
        public long GetIpFile(int iref)
        {
            if (!_result.TryGetValue(iref, out var iHeaderData))
                return -1;
            return iHeaderData is IResultsAccess iHeaderDataSuperElement ? iHeaderDataSuperElement.IPFILE : -1;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Get the data lookup table for the Super Element
        /// </summary>
        /// <param name="iref">Super Element reference IREF</param>
        /// <returns>The data table lookup structure</returns>
        private CachedKeyValueSortedDictionary<string, IDataTypeTableLookUp<int>> GetDataTableLookUp(int iref)
        {
            return _dataLookUpTable.ElementAt(iref - 1);
        }

        /// <summary>
        /// Get PointerTableAndArray for the Super Element
        /// </summary>
        /// <param name="iref">Super Element reference (IREF)</param>
        /// <returns>The array of data group table addresses</returns>
        private IPointerTableAndArray GetPointerTableAndArray(int iref)
        {
            return _pointerTableAndArray.ElementAt(iref - 1);
        }

        /// <summary>
        /// Determines if a DataLookupTable exists
        /// </summary>
        /// <param name="iref">Super Element reference (IREF)</param>
        /// <returns></returns>
        private bool HasDataTableLookUp(int iref)
        {
            // A table exists only when the list reaches position iref, since Super Elements are
            // numbered from 1.
            return _dataLookUpTable.Count >= iref && !GetDataTableLookUp(iref).Equals(null);
        }

        /// <summary>
        /// Determines if a PointerTableAndArray exists
        /// </summary>
        /// <param name="iref">Super Element reference (IREF)</param>
        /// <returns></returns>
        private bool HasPointerTableAndArray(int iref)
        {
            return _pointerTableAndArray.Count >= iref && !GetPointerTableAndArray(iref).Equals(null);
        }

        /// <summary>
        /// Set DataTableLookUp for the Super Element
        /// </summary>
        /// <param name="iref">Super Element reference (IREF)</param>
        /// <param name="dataTableLookUp">The data lookup table</param>
        private void SetDataTableLookUpIfDoesNotExist(int iref,
            CachedKeyValueSortedDictionary<string, IDataTypeTableLookUp<int>> dataTableLookUp)
        {
            if (!HasDataTableLookUp(iref))
                _dataLookUpTable.Insert(iref - 1, dataTableLookUp);
        }

        /// <summary>
        /// Set PointerTableAndArray for the Super Element
        /// </summary>
        /// <param name="iref">Super Element reference (IREF)</param>
        /// <param name="pointerTableAndArray">The array of data group table addresses</param>
        private void SetPointerTableAndArray(int iref, IPointerTableAndArray pointerTableAndArray)
        {
            _pointerTableAndArray.Insert(iref - 1, pointerTableAndArray);
        }

        /// <summary>
        /// Write a single data type 
        /// </summary>
        /// <param name="name">Name of number type dataset</param>
        /// <param name="sifData">SifData to write</param>
        private void WriteDataType(string name, List<ISifCard> sifData)
        {
            // Single cards are always stored into Super Element 1.
            var pointerTableAndArray = GetPointerTableAndArray(1);
            if (pointerTableAndArray.DataGroupTablesDictionary.TryGetValue(name, out var dataGroupTableAsIHeader))
            {
                if (dataGroupTableAsIHeader is IDataGroupTable dataGroupTable)
                {
                    switch (dataGroupTable.DataGroupTableTypeDefinitionCode)
                    {
                        // Codes 0, 20 and 40 are non-indexed groups, which fill slots in order;
                        // every other code goes by index.
                        case 0:
                        case 20:
                        case 40:
                            WriteNonIndexedData(dataGroupTable, sifData);
                            break;
                        default:
                            WriteIndexedData(dataGroupTable, sifData);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Write indexed data
        /// </summary>
        /// <param name="dataGroupTable">Data group used during Sin file generation</param>
        /// <param name="sifData">SifData to write</param>
        private void WriteIndexedData(IDataGroupTable dataGroupTable, List<ISifCard> sifData)
        {
            var lookUpTable = GetDataTableLookUp(1);
            if (lookUpTable.TryGetValue(dataGroupTable.DataGroupName.Trim(), out var tableLookUpForDataGroup))
            {
                CreateAddressesAndWriteIndexedData(tableLookUpForDataGroup, dataGroupTable, sifData);
                tableLookUpForDataGroup.UpdateAssignedCount();
            }
        }

        /// <summary>
        /// Write non indexed data
        /// </summary>
        /// <param name="dataGroupTable">Data group used during Sin file generation</param>
        /// <param name="sifData">SifData to write</param>
        private void WriteNonIndexedData(IDataGroupTable dataGroupTable, List<ISifCard> sifData)
        {
            var lookUpTable = GetDataTableLookUp(1);
            if (lookUpTable.TryGetValue(dataGroupTable.DataGroupName, out var tableLookUpForDataGroup))
            {
                // Non-indexed data continues after the slots already assigned for this data type.
                CreateAddressesAndWriteNonIndexedData(dataGroupTable, sifData, tableLookUpForDataGroup.AssignedCount);
                tableLookUpForDataGroup.UpdateAssignedCount();
            }
        }

        /// <summary>
        /// Set the pointer table address for this Super Element
        /// </summary>
        /// <param name="iref">The value of IREF</param>
        /// <param name="pointerToPointerTableForThisSuperElement">Address</param>
        /// <remarks>
        /// This information is crucial during generating of a Sin file.
        /// </remarks>
        private void SetPointerToPointerTableForThisSuperElement(int iref, long pointerToPointerTableForThisSuperElement)
        {
            if (!_result.TryGetValue(iref, out var iHeaderData))
                return;
            if (iHeaderData is IResultsAccess iHeaderDataSuperElement)
                iHeaderDataSuperElement.PointerToPointerTableForThisSuperElement = pointerToPointerTableForThisSuperElement;
        }

        /// <summary>
        /// Generates the static stuff at the beginning of the Sin Header
        /// </summary>
        private void GenerateStaticPartOfHeader()
        {
            // Norsam will be chanded during creation of the Sin file.
            _norsam = NorsamHeaderFactory.CreateWriter(_nextPositionAtSinFile, 1, 2, -1);
            _nextPositionAtSinFile += _norsam.SizeOfWrittenData;
            _allocate = AllocateHeaderFactory.CreateWriter(_nextPositionAtSinFile);
            _nextPositionAtSinFile += _allocate.SizeOfWrittenData;
            if (SinDecoderLibOperation.WriteFileNameOntoSinFile)
            {
                _filename = FileNameHeaderFactory.CreateWriter(_nextPositionAtSinFile, FileName);
                _nextPositionAtSinFile += _filename.SizeOfWrittenData;
            }
        }

        /// <summary>
        /// Generates the dynamic stuff at the end of the Sin Header
        /// </summary>
        private void GenerateDynamicPartOfHeader()
        {
            for (var key = 1; key <= _dataLookUpTable.Count; key++)
            {
                if (HasDataTableLookUp(key))
                {
                    var result = ResultHeaderFactory.CreateWriter(_nextPositionAtSinFile, key, -1);
                    _result.Add(key, result);
                    _nextPositionAtSinFile += result.SizeOfWrittenData;
                }
            }
        }

        /// <summary>
        /// Generates the dynamic stuff at the end of the Sin Header
        /// </summary>
        private void GenerateDynamicPartOfHeader(int superElementReference)
        {
            // After standard datasets are loaded 
            SetDataTableLookUpIfDoesNotExist(superElementReference,
                new CachedKeyValueSortedDictionary<string, IDataTypeTableLookUp<int>>());

            var result = ResultHeaderFactory.CreateWriter(_nextPositionAtSinFile, superElementReference, -1);
            _result.Add(superElementReference, result);
            _nextPositionAtSinFile += result.SizeOfWrittenData;
        }

        /// <summary>
        /// Finish the Sin file Header
        /// </summary>
        /// <param name="zeroOutPointerTableCounters">Determnies if number or data group data types are updated</param>
        /// <remarks>
        /// PointerTable is a different name for Data Group Table Header
        /// Static part is created first
        /// </remarks>
        private void FinishHeader(bool zeroOutPointerTableCounters)
        {
            _iend = IendHeaderFactory.CreateWriter();
            _nextPositionAtSinFile += _iend.SizeOfWrittenData;
            // The header ends on an 8-byte boundary, and MRC and the high-water mark are set from
            // that aligned address.
            var nextAddressAligned = StaticHelper.GetValid8BytesAddressGivenTentativeAddress(_nextPositionAtSinFile);
            _nextPositionAtSinFile = nextAddressAligned;
            MRC = StaticHelper.GetConvertedAddressInverse(nextAddressAligned);
            HighestAddressInFileContainingValidData = _nextPositionAtSinFile;
            // The single-Super-Element path creates pointer tables with unset addresses; the full
            // path lays them out and reserves their arrays now.
            if (zeroOutPointerTableCounters)
            {
                BuildPointerTableStd();
            }
            else
            {
                BuildPointerTableAll();
            }
        }

        /// <summary>
        /// Build and update pointer table. Zero counter and data
        /// </summary>
        private void BuildPointerTableStd()
        {
            foreach (var result in _result)
            {
                var pointerTableAndArray = PointerTableAndArrayFactory.Create();
                pointerTableAndArray.PointerTable = PointerTableFactory.CreateWriter(-1, -1, result.Key);
                SetPointerTableAndArray(result.Key, pointerTableAndArray);
            }
        }

        /// <summary>
        /// Build and update pointer table
        /// </summary>
        private void BuildPointerTableAll()
        {
            foreach (var result in _result)
            {
                SetIpFile(result.Key, MRC);
                SetPointerToPointerTableForThisSuperElement(result.Key, HighestAddressInFileContainingValidData);
                if (HasDataTableLookUp(result.Key))
                {
                    var lookUpTable = GetDataTableLookUp(result.Key);
                    var pointerTableAndArray = PointerTableAndArrayFactory.Create();
                    pointerTableAndArray.PointerTable =
                        PointerTableFactory.CreateWriter(MRC, -1, lookUpTable.Count, result.Key);
                    _nextPositionAtSinFile += pointerTableAndArray.PointerTable.SizeOfWrittenData;
                    UpdateNextFreePositionAtSinAndMrc();
                    SetPointerTableAndArray(result.Key, pointerTableAndArray);
                }
                else
                {
                    // Every Super Element that has a result header has to have a lookup table when
                    // the full header is built, or this throws.
                    throw new ApplicationException(
                        "SinWriter.BuildHeader.FinishHeader.BuildPointerTable -- No data exists for Super Element with reference IREF = " +
                        result.Key.ToString(CultureInfo.InvariantCulture));
                }
            }

            // Allocate space
            AllocateSpaceForPointerTableArray();
        }

        /// <summary>
        /// Allocate space for Sin file 
        /// </summary>
        private void AllocateSpaceForPointerTableArray()
        {
            for (var i = 1; i <= _pointerTableAndArray.Count; i++)
            {
                var pointerTableAndArray = GetPointerTableAndArray(i);
                if (pointerTableAndArray.PointerTable is IPointerTable iPointerTable)
                {
                    PrepareForPointerTableArray(iPointerTable);
                    pointerTableAndArray.PointerTableReference = i;
                }
            }
        }

        /// <summary>
        /// Update Sin files header for a pointer table
        /// </summary>
        /// <param name="pointerTable">The pointer table that should be updated</param>
        private void PrepareForPointerTableArray(IPointerTable pointerTable)
        {
            // The array of pointers sits at the current high-water mark, which has already been
            // moved past the pointer table.
            pointerTable.PointerToArrayOfPointers = HighestAddressInFileContainingValidData;
            pointerTable.IPTAB = MRC;
            // Reserves NGFILE + 1 slots of 8 bytes for the array of pointers. Example: NGFILE 4
            // reserves 40 bytes.
            _nextPositionAtSinFile += (pointerTable.NGFILE + 1) * 8;
            UpdateNextFreePositionAtSinAndMrc();
        }

        /// <summary>
        /// Initiate a new data group table
        /// </summary>
        /// <param name="name">Name of data type</param>
        /// <param name="tableLookUpForDataGroup">The lookup table</param>
        /// <param name="pointerTableAndArray">The pointer table (addresses)</param>
        private void InitiateDataGroupTableArray(string name, IDataTypeTableLookUp<int> tableLookUpForDataGroup,
            IPointerTableAndArray pointerTableAndArray)
        {
            SetIPH_i_and_CreateDataGroupTable(name, tableLookUpForDataGroup, pointerTableAndArray, out var dataGroupTable);
            SetIPTAB_i_and_FinalizeDataGroupTable(dataGroupTable);
            pointerTableAndArray.DataGroupTablesDictionary.Add(name, dataGroupTable);
        }

        /// <summary>
        /// Initiate a new set of data group tables
        /// </summary>
        /// <param name="dataTypeNameAndDataLookUpTable">The lookup table</param>
        /// <param name="pointerTableAndArray">The pointer table (addresses)</param>
        private void InitiateAllDataGroupTableArrays(
            CachedKeyValueSortedDictionary<string, IDataTypeTableLookUp<int>> dataTypeNameAndDataLookUpTable,
            IPointerTableAndArray pointerTableAndArray)
        {
            var dataGroupTables = new CachedKeyValueSortedDictionary<string, IHeaderData>();
            SetIPH_i_and_CreateAllDataGroupTables(dataTypeNameAndDataLookUpTable, pointerTableAndArray, dataGroupTables);
            SetIPTAB_i_and_FinalizeAllDataGroupTables(dataGroupTables);
            pointerTableAndArray.DataGroupTablesDictionary = dataGroupTables;
            UpdateNextFreePositionAtSinAndMrc();
        }

        /// <summary>
        /// Write all data type data groups for this Super Element
        /// </summary>
        /// <param name="pointerTableAndArray">The data group table joint with this Super Element reference</param>
        /// <param name="model">A model that can retrieve all data from ESACOM standard Sif file or SifFileWriter instance</param>
        private void WriteAllDataTypesAndDataTypeTableArrays(IPointerTableAndArray pointerTableAndArray, ISifModelFileAdapter model)
        {
            foreach (var keyValuePair in pointerTableAndArray.DataGroupTablesDictionary)
            {
                if (keyValuePair.Value is IDataGroupTable iDataGroupTable)
                {
                    var satCount = iDataGroupTable.NumberOfDataGroups;
                    // Data sets are read from the model in blocks of 1000, with a final partial
                    // block. Example: 2500 gives 2 full blocks and a leftover of 500.
                    var numberOfDataGroups = (int) satCount / 1000;
                    var leftOvers = (int) satCount % 1000;
                    if (numberOfDataGroups > 0 || leftOvers > 0)
                    {
                        if (model.TableLookUp.TryGetValue(iDataGroupTable.DataGroupName, out var lookUpTable))
                        {
                            switch (iDataGroupTable.DataGroupTableTypeDefinitionCode)
                            {
                                case 0:
                                case 20:
                                case 40:
                                    WriteDataTypesNonIndexed(numberOfDataGroups, leftOvers, iDataGroupTable, model);
                                    break;
                                default:
                                    WriteDataTypesIndexed(lookUpTable, numberOfDataGroups, leftOvers, iDataGroupTable, model);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Write data types for non-indexed data
        /// </summary>
        /// <param name="numberOfDataGroups">Number of datasets stored of maximum size
        /// as determined during creation of data group tables</param>
        /// <param name="leftOvers">The remainder in number of datasets stored as determined during creation of 
        /// data group tables</param>
        /// <param name="dataGroupTable">Data group used during Sin file generation</param>
        /// <param name="model">Sif file access parser or reference to model data created during this session</param>
        private void WriteDataTypesNonIndexed(int numberOfDataGroups, int leftOvers, IDataGroupTable dataGroupTable,
            ISifModelFileAdapter model)
        {
            // count advances with each block, so every block starts after the slots already written.
            var count = 0;
            if (numberOfDataGroups > 0)
            {
                // 1000 x TYPE_DEFINITION_BLOCK
                // TYPE_DEFINITION                 
                for (var j = 0; j < numberOfDataGroups; j++)
                {
                    var data = model.ReadAll(dataGroupTable.DataGroupName, 1000);
                    CreateAddressesAndWriteNonIndexedData(dataGroupTable, data, count);
                    count += data.Count;
                }
            }

            if (leftOvers > 0)
            {
                var data = model.ReadAll(dataGroupTable.DataGroupName, leftOvers);
                CreateAddressesAndWriteNonIndexedData(dataGroupTable, data, count);
            }
        }

        /// <summary>
        /// Write data types for indexed data
        /// </summary>
        /// <param name="numberOfDataGroups">Number of data sets stored of maximum size
        /// as determined during creation of data group tables</param>
        /// <param name="leftOvers">The remainder in number of datasets stored as determined during creation of 
        /// data group tables</param>
        /// <param name="lookUpTable">Storage of counter and index for this data group</param>
        /// <param name="dataGroupTable">Data group used during Sin file generation</param>
        /// <param name="model">Sif file access parser or reference to model data created during this session</param>
        private void WriteDataTypesIndexed(IDataTypeTableLookUp<int> lookUpTable, int numberOfDataGroups, int leftOvers,
            IDataGroupTable dataGroupTable, ISifModelFileAdapter model)
        {
            if (numberOfDataGroups > 0)
            {
                // 1000 x TYPE_DEFINITION_BLOCK
                // TYPE_DEFINITION                 
                for (var j = 0; j < numberOfDataGroups; j++)
                {
                    var data = model.ReadAll(dataGroupTable.DataGroupName, 1000);
                    CreateAddressesAndWriteIndexedData(lookUpTable, dataGroupTable, data);
                }
            }

            if (leftOvers > 0)
            {
                var data = model.ReadAll(dataGroupTable.DataGroupName, leftOvers);
                CreateAddressesAndWriteIndexedData(lookUpTable, dataGroupTable, data);
            }
        }

        /// <summary>
        /// Create text bytes for a single (scalar) text data type
        /// </summary>
        /// <param name="sifData"></param>
        /// <param name="byteList"></param>
        private void CreateNonIndexedTextData(ISifCard sifData, List<byte> byteList)
        {
            if (sifData.TextList != null)
            {
                var arrayFromSifData = sifData.Data;
                var textListCount = sifData.TextList.Count;
                if (textListCount > 0)
                {
                    const int maxTextLength = MaxTextLengthDateText;
                    var numberOfNwords = StaticHelper.GetNwordFromNchar(maxTextLength);

                    // The first value is increased by the words taken up by all text lines, each
                    // padded to the fixed 72-character width.
                    arrayFromSifData[0] += textListCount * numberOfNwords;
                    arrayFromSifData[3] = textListCount;
                    arrayFromSifData[4] = maxTextLength;

                    byteList.AddRange(CoreDefinitions.GetFloatsFromData(arrayFromSifData));
                    var listOfTextBytes = new List<byte>();
                    foreach (var s in sifData.TextList)
                    {
                        // Each text line starts with a character and word count, followed by the
                        // text padded with blanks and cut to 72 characters.
                        listOfTextBytes.AddRange(StaticHelper.GetNcharNwordBytes(maxTextLength, numberOfNwords));
                        listOfTextBytes.AddRange(
                            Encoding.ASCII.GetBytes(StaticHelper.GetCleanString(s).PadRight((numberOfNwords - 1) *
                                                                                            4).Substring(0, maxTextLength)));
                    }

                    byteList.AddRange(listOfTextBytes);
                }
                else
                {
                    // With no text lines, the count and length fields are zeroed and only the
                    // numeric part is written.
                    arrayFromSifData[3] = 0;
                    arrayFromSifData[4] = 0;
                    byteList.AddRange(CoreDefinitions.GetFloatsFromData(arrayFromSifData));
                }
            }
        }

        /// <summary>
        /// Create text bytes for a text data type (indexed data)
        /// </summary>
        /// <param name="sifData"></param>
        /// <param name="byteList"></param>
        private void CreateIndexedTdTextData(ISifCard sifData, List<byte> byteList)
        {
            if (sifData.TextList != null)
            {
                var arrayFromSifData = sifData.Data;
                var textListCount = sifData.TextList.Count;
                CreateIndexedTdTextDataBase(textListCount, sifData.TextList, arrayFromSifData, byteList);
            }
        }

        /// <summary>
        /// Base method for creating text bytes as part of binary decoding  (indexed data)
        /// </summary>
        /// <param name="textListCount"></param>
        /// <param name="textList"></param>
        /// <param name="sifVal"></param>
        /// <param name="byteList"></param>
        private void CreateIndexedTdTextDataBase(int textListCount, List<string> textList, double[] sifVal, List<byte> byteList)
        {
            if (textListCount > 0)
            {
                var sifText = StaticHelper.GetCleanString(textList[0].Trim());
                // The first line is limited to _maxTextLength characters, and field 2 records it
                // as 100 plus its length. Example: 20 characters gives 120.
                var textLength = Math.Min(sifText.Length, _maxTextLength);
                var numberOfNwords = StaticHelper.GetNwordFromNchar(textLength);
                sifVal[0] += numberOfNwords;
                sifVal[2] = 100 + textLength;

                var listOfTextBytes = new List<byte>();
                listOfTextBytes.AddRange(StaticHelper.GetNcharNwordBytes(textLength, numberOfNwords));
                listOfTextBytes.AddRange(Encoding.ASCII.GetBytes(sifText.Substring(0, textLength).PadRight((numberOfNwords - 1) * 4)));

                if (textListCount > 1)
                {
                    CreateTdTextDataAdditionalLines(_maxTextLength, sifVal, textList, listOfTextBytes);
                }
                else
                {
                    // Field 3 is zero when there are no additional lines.
                    sifVal[3] = 0;
                }

                byteList.AddRange(CoreDefinitions.GetFloatsFromData(sifVal));
                byteList.AddRange(listOfTextBytes);
            }
            else
            {
                // With no text at all, both text fields are zeroed.
                sifVal[2] = 0;
                sifVal[3] = 0;
                byteList.AddRange(CoreDefinitions.GetFloatsFromData(sifVal));
            }
        }

        /// <summary>
        /// Generate addition text lines
        /// </summary>
        /// <param name="maxTextLength"></param>
        /// <param name="arrayFromSifData"></param>
        /// <param name="textList"></param>
        /// <param name="listOfTextBytes"></param>
        private void CreateTdTextDataAdditionalLines(int maxTextLength, double[] arrayFromSifData, IReadOnlyList<string> textList,
            List<byte> listOfTextBytes)
        {
            var maxTextNwords = 0;
            var textLines = new List<string>();
            for (var index = 1; index < textList.Count; index++)
            {
                var text = StaticHelper.GetCleanString(textList[index].Trim());
                // The additional lines share one width, the longest line found, capped at
                // maxTextLength.
                maxTextNwords = Math.Max(maxTextNwords, text.Length);
                textLines.Add(text);
            }

            maxTextNwords = Math.Min(maxTextNwords, maxTextLength);
            var numberOfNwords = StaticHelper.GetNwordFromNchar(maxTextNwords);
            var numberOfLines = textList.Count - 1;
            // The first value grows by the words used by every additional line.
            arrayFromSifData[0] += numberOfNwords * numberOfLines;
            // Field 3 packs the line count and the shared width. Example: 3 lines, 40 characters
            // wide, gives 340.
            arrayFromSifData[3] = numberOfLines * 100 + maxTextNwords;
            foreach (var text in textLines)
            {
                listOfTextBytes.AddRange(StaticHelper.GetNcharNwordBytes(maxTextNwords, numberOfNwords));
                listOfTextBytes.AddRange(Encoding.ASCII.GetBytes(text.Substring(0, Math.Min(text.Length, maxTextNwords))
                    .PadRight((numberOfNwords - 1) * 4)));
            }
        }

        /// <summary>
        /// Write address of TYPE_DEFINITION or TYPE_DEF_BLOCK and the data group content (non-indexed data)
        /// </summary>
        /// <param name="dataGroupTable">Data group used during Sin file generation</param>
        /// <param name="data">The SifData as read from the .sif file or an SifFileWriter instance</param>
        /// <param name="numberOfDataSetsStored">Number of datasets already entered</param>
        private void CreateAddressesAndWriteNonIndexedData(IDataGroupTable dataGroupTable, List<ISifCard> data,
            int numberOfDataSetsStored = 0)
        {
            // Each non-indexed data set owns one 8-byte slot in the group's address array, so the
            // first free slot is the group base plus 8 bytes per data set already stored. Example:
            // with 3 stored, writing starts at base + 24.
            var arrayTableAddress = dataGroupTable.DataGroupTableAddress + numberOfDataSetsStored * 8L;
            foreach (var sifData in data)
            {
                var dataSetAddress = _nextPositionAtSinFile;
                PrepareNonIndexedAddresses(arrayTableAddress, dataSetAddress);
                var byteList = new List<byte>();
                if (CoreDefinitions.IsSifBasicTextDataType(dataGroupTable.DataGroupName))
                {
                    CreateNonIndexedTextData(sifData, byteList);
                }
                else
                {
                    byteList.AddRange(CoreDefinitions.GetFloatsFromData(sifData.Data));
                }

                if (_useInternalWriterBuffer)
                {
                    SinWriterBuffer.ExtendTheByteList(byteList);
                    _sinWriterBuffer.AddByteList(dataSetAddress, byteList.ToArray());
                }
                else
                {
                    _sinDataTypeWriter.Write(dataSetAddress, byteList);
                }

                _nextPositionAtSinFile += byteList.Count;
                UpdateNextFreePositionAtSinAndMrc();
                dataGroupTable.UpdateAssignedDimension(_indexInfoForNonIndexedData);
                // Advances to the next 8-byte slot so consecutive cards in this call land in
                // consecutive slots.
                arrayTableAddress += 8;
            }
        }

        /// <summary>
        /// Add the next valid address to the Sin file
        /// </summary>
        /// <param name="dgTabArrayAddress">Address of TYPE_DEFINITION pointer location</param>
        /// <param name="nextAddress">The next address to write</param>
        private void PrepareNonIndexedAddresses(long dgTabArrayAddress, long nextAddress)
        {
            // The slot holds the converted form of the byte address, not the raw position.
            var addressesForPrevSet = BitConverter.GetBytes(StaticHelper.GetConvertedAddress3Inverse(nextAddress));
            if (_useInternalWriterBuffer)
            {
                _sinWriterBuffer.AddAddress(dgTabArrayAddress, addressesForPrevSet);
            }
            else
            {
                _sinDataTypeWriter.Write(dgTabArrayAddress, addressesForPrevSet);
            }
        }

        /// <summary>
        /// Create address and write indexed type to file
        /// </summary>
        /// <param name="lookUpTable">Stores the count and index information</param>
        /// <param name="dataGroupTable">Data group used during Sin file generation</param>
        /// <param name="data">The .sif data</param>
        /// <remarks>
        /// See lines 69x in DLLD019.FSF generating writing procedure for Sin file magic
        /// </remarks>
        private void CreateAddressesAndWriteIndexedData(IDataTypeTableLookUp<int> lookUpTable, IDataGroupTable dataGroupTable,
            List<ISifCard> data)
        {
            var indexInfoForIndexedData = new int[3];

            foreach (var sifData in data)
            {
                bool dataGroupTableNameEqual;
                // Only for Double to save CPU
                if (dataGroupTable.DataGroupName == _cachedInfo.Name)
                {
                    dataGroupTableNameEqual = true;
                }
                else
                {
                    dataGroupTableNameEqual =
                        CoreDefinitions.GetIndexToIndexInfo(dataGroupTable.DataGroupName, out var indexFromLine);
                    _cachedInfo = new DataTypeInfo(dataGroupTable.DataGroupName,
                        CoreDefinitions.IsLengthFirstDataType(dataGroupTable.DataGroupName), indexFromLine,
                        CoreDefinitions.GetInfoAboutIndexInfo(dataGroupTable.DataGroupName),
                        CoreDefinitions.IsSifDataTypeWithReversedIndexSetOrder(dataGroupTable.DataGroupName),
                        CoreDefinitions.IsSifTdTextDataType(dataGroupTable.DataGroupName));
                }

                if (dataGroupTableNameEqual)
                {
                    for (var j = 0; j < 3; j++)
                    {
                        var index = _cachedInfo.IndexToIndexInfo[j];
                        // An index position of -1 marks a dimension this data type does not use;
                        // it is stored as -1.
                        if (index > -1)
                        {
                            // When the length field does not come first, the stored values are
                            // shifted by one, so the index is read one position later.
                            if (!_cachedInfo.IsLengthFirst)
                                index += 1;
                            indexInfoForIndexedData[j] = (int) sifData.Data[index];
                        }
                        else
                        {
                            indexInfoForIndexedData[j] = -1;
                        }
                    }

                    // The data set goes at the current end of file, and the cursor moves past it
                    // once it has been written.
                    var dataSetAddress = _nextPositionAtSinFile;
                    PrepareAddressesAndAddNonTextDataToList(
                        lookUpTable, dataGroupTable, _cachedInfo, indexInfoForIndexedData, out var prevAddressAsBytes, dataSetAddress);

                    byte[] data2Write;
                    if (_cachedInfo.IsSifTdTextDataType)
                    {
                        var byteList = new List<byte>(prevAddressAsBytes);
                        CreateIndexedTdTextData(sifData, byteList);
                        SinWriterBuffer.ExtendTheByteList(byteList);
                        data2Write = byteList.ToArray();
                    }
                    else
                    {
                        // Each value takes 4 bytes after the optional back-link bytes, and the
                        // total is rounded up to a multiple of 8 so every data set starts on an
                        // 8-byte address. Example: 8 link bytes plus 5 values gives 28 bytes,
                        // padded to 32.
                        long lenData = prevAddressAsBytes.Length + sifData.Data.Length * 4;
                        if (lenData % 8 != 0)
                            lenData += StaticHelper.GetValid8BytesAddressGivenTentativeAddress(lenData) - lenData;
                        data2Write = new byte[lenData];
                        Buffer.BlockCopy(prevAddressAsBytes, 0, data2Write, 0, prevAddressAsBytes.Length);
                        CoreDefinitions.GetFloatsFromData(sifData.Data, ref data2Write, prevAddressAsBytes.Length);
                        // It the decoder that padds 0 at the end
                    }

                    if (_useInternalWriterBuffer)
                    {
                        _sinWriterBuffer.AddByteList(dataSetAddress, data2Write);
                    }
                    else
                    {
                        _sinDataTypeWriter.Write(dataSetAddress, data2Write);
                    }

                    // After advancing, the cursor is realigned and MRC and the high-water mark are
                    // updated, so the header always points past the last data written.
                    _nextPositionAtSinFile += data2Write.Length;
                    UpdateNextFreePositionAtSinAndMrc();

                    dataGroupTable.UpdateAssignedDimension(indexInfoForIndexedData);
                }
            }
        }

        /// <summary>
        /// Prepare indexed addresses
        /// </summary>
        /// <param name="lookUpTable">Stores the count and index information</param>
        /// <param name="dataGroupTable">Data group used during Sin file generation</param>
        /// <param name="cachedInfo">Cached static information about this data set dependent on data type name</param>
        /// <param name="indexInfo">Index</param>
        /// <param name="prevAddressAsBytes"></param>
        /// <param name="nextAddress"></param>
        private void PrepareAddressesAndAddNonTextDataToList(IDataTypeTableLookUp<int> lookUpTable,
            IDataGroupTable dataGroupTable, DataTypeInfo cachedInfo, int[] indexInfo, out byte[] prevAddressAsBytes, long nextAddress)
        {
            // The slot offset comes from the data set's own indices within the declared
            // dimensions, using 8 bytes per slot, so indexed data can arrive in any order.
            var arrayTableAddress = dataGroupTable.DataGroupTableAddress + DataGroupTableDimensionHelpers.GetAddressIncrement8BytesAddress(
                                        cachedInfo.NumberOfIndices, cachedInfo.IsReversedIndexSetOrder,
                                        dataGroupTable.DataGroupName,
                                        new []{lookUpTable.FirstIndex, lookUpTable.SecndIndex, lookUpTable.ThirdIndex},
                                        indexInfo, 8L);
            if (CoreDefinitions.IsDataTypeRepeatedOnIndex(dataGroupTable.DataGroupTableTypeDefinitionCode))
            {
                // For data types repeated on the same index, the slot gets the address of this
                // set's payload, which starts 8 bytes in, after the back-link bytes returned in
                // prevAddressAsBytes.
                var addressesForPrevSet = BitConverter.GetBytes(StaticHelper.GetConvertedAddress3Inverse(nextAddress + 8));
                if (_useInternalWriterBuffer)
                {
                    _sinWriterBuffer.AddAddress(dataGroupTable.DataGroupName,
                        SifIndexFactory.Create(indexInfo[0], indexInfo[1], indexInfo[2]), arrayTableAddress, addressesForPrevSet,
                        out prevAddressAsBytes);
                }
                else
                {
                    _sinDataTypeWriter.Write(arrayTableAddress, addressesForPrevSet, out prevAddressAsBytes);
                }
            }
            else
            {
                // Without repetition there is no back-link, so the data set holds only the numeric
                // payload.
                prevAddressAsBytes = new byte[] { };
                var addressBytes = BitConverter.GetBytes(StaticHelper.GetConvertedAddress3Inverse(nextAddress));
                if (_useInternalWriterBuffer)
                {
                    _sinWriterBuffer.AddAddress(arrayTableAddress, addressBytes);
                }
                else
                {
                    _sinDataTypeWriter.Write(arrayTableAddress, addressBytes);
                }
            }
        }

        /// <summary>
        /// Set the data group table in Sin header
        /// </summary>
        /// <param name="name">The name of this data group</param>
        /// <param name="dataTypeNameAndDataLookUpTable">Stores the count and index information</param>
        /// <param name="pointerTableAndArray">This Super Element the pointer and data group tables</param>
        /// <param name="dataGroupTable">Returns a data group</param>
        private void SetIPH_i_and_CreateDataGroupTable(string name, IDataTypeTableLookUp<int> dataTypeNameAndDataLookUpTable,
            IPointerTableAndArray pointerTableAndArray, out IHeaderData dataGroupTable)
        {
            var pointerAddressToCurrentDataGroup = _nextPositionAtSinFile;
            // Saves the address in the map
            pointerTableAndArray.AddToPointerTableArray(name, pointerAddressToCurrentDataGroup);
            // Makes the table
            var dataSearchTable = DataGroupTableFactory.Create(name, dataTypeNameAndDataLookUpTable);
            _nextPositionAtSinFile += dataSearchTable.SizeOfWrittenData;
            UpdateNextFreePositionAtSin();
            dataGroupTable = dataSearchTable;
        }

        /// <summary>
        /// Finalize the data group table in Sin header by adding a pointer to pointer table and allocating required space
        /// </summary>
        /// <param name="dataGroupTable">Data group table that is modified</param>
        private void SetIPTAB_i_and_FinalizeDataGroupTable(IHeaderData dataGroupTable)
        {
            var highestAddressInFileContainingValidData = _nextPositionAtSinFile;
            if (dataGroupTable is IDataGroupTable iDataGroupTable)
            {
                iDataGroupTable.DataGroupTableAddress = highestAddressInFileContainingValidData;
                // Reserves one 8-byte address slot per data group right after the table and
                // zero-fills it, so slots never written read back as zero.
                _nextPositionAtSinFile += iDataGroupTable.NumberOfDataGroups * 8;
                WriteZerosToFileStream(highestAddressInFileContainingValidData, iDataGroupTable.NumberOfDataGroups);
                UpdateNextFreePositionAtSinAndMrc();
            }
        }

        /// <summary>
        /// Set all data group tables in Sin header
        /// </summary>
        /// <param name="dataTypeNameAndDataLookUpTable">Data type name UPPER/lower case and lookup table</param>
        /// <param name="pointerTableAndArray">Super Element pointer</param>
        /// <param name="dataGroupTables"></param>
        private void SetIPH_i_and_CreateAllDataGroupTables(
            CachedKeyValueSortedDictionary<string, IDataTypeTableLookUp<int>> dataTypeNameAndDataLookUpTable,
            IPointerTableAndArray pointerTableAndArray, CachedKeyValueSortedDictionary<string, IHeaderData> dataGroupTables)
        {
            // Each table's entry in the pointer array is its own start address, and each table
            // starts where the previous one ended.
            var pointerAddressToCurrentDataGroup = _nextPositionAtSinFile;
            foreach (var name in dataTypeNameAndDataLookUpTable)
            {
                // Saves the address in the map
                pointerTableAndArray.PointerTableArray.Add(name.Key, pointerAddressToCurrentDataGroup);
                // Makes the table
                var dataGroupTable = DataGroupTableFactory.Create(name.Key, name.Value);
                _nextPositionAtSinFile += dataGroupTable.SizeOfWrittenData;
                UpdateNextFreePositionAtSin();
                pointerAddressToCurrentDataGroup = _nextPositionAtSinFile;
                dataGroupTables.Add(name.Key, dataGroupTable);
            }
        }

        /// <summary>
        /// Finalize all data group tables in Sin header by adding pointer to pointer table and allocating required space
        /// </summary>
        /// <param name="dataGroupTables">Data group table that is modified</param>
        private void SetIPTAB_i_and_FinalizeAllDataGroupTables(CachedKeyValueSortedDictionary<string, IHeaderData> dataGroupTables)
        {
            // The address arrays are placed one after another once all tables are laid out, each
            // starting where the previous one ended.
            var highestAddressInFileContainingValidData = _nextPositionAtSinFile;
            foreach (var dataGroupTable in dataGroupTables)
            {
                if (dataGroupTable.Value is IDataGroupTable iDataGroupTable)
                {
                    iDataGroupTable.DataGroupTableAddress = highestAddressInFileContainingValidData;
                    _nextPositionAtSinFile += iDataGroupTable.NumberOfDataGroups * 8;
                    WriteZerosToFileStream(highestAddressInFileContainingValidData, iDataGroupTable.NumberOfDataGroups);
                    UpdateNextFreePositionAtSinAndMrc();
                    highestAddressInFileContainingValidData = _nextPositionAtSinFile;
                }
            }
        }

        /// <summary>
        /// Write zeros to file stream by use of data grou table addresses contained in PointerTableAndArray
        /// </summary>
        /// <param name="address">The address to start from</param>
        /// <param name="count">Number of times to write</param>
        private void WriteZerosToFileStream(long address, long count)
        {
            // Writes go directly to the stream, not through the buffer, so in AddDataTypeDimension
            // the buffer is flushed before this point.
            FileStream.Seek(address, SeekOrigin.Begin);
            var byteArray = BitConverter.GetBytes(0L);
            for (var i = 0; i < count; i++)
            {
                FileStream.Write(byteArray, 0, 8);
            }
        }

        /// <summary>
        /// Move file stream to next free position
        /// </summary>
        private void UpdateNextFreePositionAtSin()
        {
            var nextAddressAligned = StaticHelper.GetValid8BytesAddressGivenTentativeAddress(_nextPositionAtSinFile);
            _nextPositionAtSinFile = nextAddressAligned;
        }

        /// <summary>
        /// Move file stream and MRC to next free position and ensure that
        /// high address in file containing only valid data coincide with it
        /// </summary>
        private void UpdateNextFreePositionAtSinAndMrc()
        {
            UpdateNextFreePositionAtSin();
            MRC = StaticHelper.GetConvertedAddressInverse(_nextPositionAtSinFile);
            HighestAddressInFileContainingValidData = _nextPositionAtSinFile;
        }

        #endregion
    }
}
