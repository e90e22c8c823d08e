namespace OBBEBEX.Sesam.Sif.Decoder
{
    using OBBEBEX.Sesam.SifApi.Core;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;

    /// <summary>Disk based backing storage (BKS)</summary>
    public class BackingStorage : IBackingStorage, IDisposable
    {
        /// <summary>Binary backing storage reader on handling BKS file</summary>
        private readonly BinaryReader _binaryBackingStorageReader;

        /// <summary>Binary backing storage writer on handling BKS file</summary>
        private readonly BinaryWriter _binaryBackingStorageWriter;

        /// <summary>Is not closed</summary>
        private bool _isNotClosed;

        /// <summary>Backing storage(BKS) stream</summary>
        private readonly Stream _backingStorageStream;

        /// <summary>List of number of sets left</summary>
        private readonly List<long> _listOfNumberOfSetsLeft = new List<long>();

        /// <summary>List of points to previous set</summary>
        private readonly List<long> _listOfPositionToPreviousSet = new List<long>();

        /// <summary>List of data</summary>
        private readonly List<double[]> _listOfData = new List<double[]>();

        /// <summary>Initializes a new instance of the <see cref="BackingStorage" /> class.</summary>
        /// <param name="fileNameBackingStorage">The file name of the BKS.</param>
        /// <param name="maxNumberOfSetsInBuffer">Maximum number of sets in buffer.</param>
        /// <param name="dontDeleteScratchFiles">Do not delete scratch files at the close.</param>
        public BackingStorage(string fileNameBackingStorage, int maxNumberOfSetsInBuffer, bool dontDeleteScratchFiles = false)
        {
            // Each record on disk is the number of sets left, then the position of the previous
            // set, then the data doubles. The first double holds the record's own length.
            _isNotClosed = true;
            var backingStorage = new FileInfo(fileNameBackingStorage);
            // Any existing file with this name is cleaned up before the stream is opened.
            FileHelper.FileCleanUp(backingStorage);
            // Unless dontDeleteScratchFiles is set, DeleteOnClose removes the file when the stream
            // is closed.
            _backingStorageStream = dontDeleteScratchFiles
                ? new FileStream(backingStorage.FullName, SinDecoderLibOperation.FileStreamFileMode, SinDecoderLibOperation.FileStreamFileAccess, SinDecoderLibOperation.FileStreamFileShare, SinDecoderLibOperation.FileStreamBufferSize)
                : new FileStream(backingStorage.FullName, SinDecoderLibOperation.FileStreamFileMode, SinDecoderLibOperation.FileStreamFileAccess, SinDecoderLibOperation.FileStreamFileShare, SinDecoderLibOperation.FileStreamBufferSize, FileOptions.DeleteOnClose);

            _binaryBackingStorageWriter = new BinaryWriter(_backingStorageStream);
            _binaryBackingStorageReader = new BinaryReader(_backingStorageStream);
            MaxNumberOfSetsInBuffer = maxNumberOfSetsInBuffer;
            // NextPosition tells callers where the next added set will start on disk, even while
            // it is still buffered.
            NextPosition = _backingStorageStream.Position;
            NextPositionAtBackingStorage = NextPosition;
        }

        /// <summary>Next position at BKS</summary>
        private long NextPositionAtBackingStorage { get; set; }

        /// <summary>Maximum number of sets in buffer before writing to BKS</summary>
        private int MaxNumberOfSetsInBuffer { get; }

        /// <summary>Next position to be written to BKS</summary>
        public long NextPosition { get; private set; }

        /// <summary>Flush the buffer to disk</summary>
        public void FlushBuffer()
        {
            if (_listOfData.Count > 0)
            {
                // Reads move the shared stream, so writing must go back to the end of the last
                // flushed block.
                if (NextPositionAtBackingStorage != _backingStorageStream.Position)
                {
                    _backingStorageStream.Seek(NextPositionAtBackingStorage, SeekOrigin.Begin);
                }

                // Add all data into one array.
                int aWordSize = CoreDefinitions.SizeOfWordOnSinFile;

                // Find size of buffer
                int bufferSize = 0;
                foreach (var val in _listOfData)
                {
                    bufferSize += (2 * aWordSize);
                    // Each set takes two header words plus one word per double. The BlockCopy of
                    // doubles below assumes a word is the eight bytes of a double.
                    bufferSize += (aWordSize * val.Length);
                }

                // Create buffer
                var buffer = new byte[bufferSize];

                int kSet = 0;
                bufferSize = 0;
                byte[] tBytes = new byte[aWordSize];
                foreach (var val in _listOfData)
                {
                    tBytes = BitConverter.GetBytes(_listOfNumberOfSetsLeft[kSet]);
                    Buffer.BlockCopy(tBytes, 0, buffer, bufferSize, aWordSize);
                    tBytes = BitConverter.GetBytes(_listOfPositionToPreviousSet[kSet]);
                    Buffer.BlockCopy(tBytes, 0, buffer, bufferSize + aWordSize, aWordSize);
                    Buffer.BlockCopy(val, 0, buffer, bufferSize + (2 * aWordSize), aWordSize * val.Length);
                    bufferSize += (2 * aWordSize) + (aWordSize * val.Length);
                    kSet++;
                }

                // All buffered sets go out in one write, in the order they were added.
                _binaryBackingStorageWriter.Write(buffer);

                _listOfNumberOfSetsLeft.Clear();
                _listOfPositionToPreviousSet.Clear();
                _listOfData.Clear();
                // The next flush continues from the point where this write ended.
                NextPositionAtBackingStorage = _backingStorageStream.Position;
            }
        }

        /// <summary>Close the file stream</summary>
        public void Close()
        {
            Dispose();
        }

        /// <summary>Get card data based on set position</summary>
        /// <param name="dataGroupTable">Data group table</param>
        /// <param name="position">Position.</param>
        /// <param name="addChainedData">Add chained data.</param>
        /// <returns>List of card data on set position</returns>
        [ExcludeFromCodeCoverage]
        public List<ISifCard> GetDataOnPosition(IDataGroupTable dataGroupTable, long position, bool addChainedData)
        {
            throw new NotImplementedException("BackingStorage.GetDataOnPosition -- For SIN files.");
        }

        /// <summary>Get list of card data based list of set positions</summary>
        /// <param name="dataGroupTable">Data group table</param>
        /// <param name="positions">The positions.</param>
        /// <param name="sizeToRead">Size to read, each position equal messages</param>
        /// <param name="addChainedData">Add chained data.</param>
        /// <returns>List of card data</returns>
        [ExcludeFromCodeCoverage]
        public List<ISifCard> GetDataListOfPositions(IDataGroupTable dataGroupTable, long[] positions, long sizeToRead, bool addChainedData)
        {
            throw new NotImplementedException("BackingStorage.GetDataOnPosition -- For SIN files.");
        }

        /// <summary>Get list of card data based list of set positions</summary>
        /// <param name="dataGroupTable">Data group table</param>
        /// <param name="positions">The positions.</param>
        /// <param name="addChainedData">Add chained data.</param>
        /// <returns>List of card data</returns>
        [ExcludeFromCodeCoverage]
        public List<ISifCard> GetDataListOfPositions(IDataGroupTable dataGroupTable, List<long> positions, bool addChainedData)
        {
            throw new NotImplementedException("BackingStorage.GetDataListOfPositions -- For SIN files.");
        }

        /// <summary>Add card double[] data</summary>
        /// <param name="data">Double data to be added.</param>
        /// <param name="numberOfSetsLeft">Number of data cards left.</param>
        /// <param name="positionToPreviousSet">Position to previous set.</param>
        public void AddData(double[] data, long numberOfSetsLeft, long positionToPreviousSet)
        {
            _listOfData.Add(data);
            _listOfNumberOfSetsLeft.Add(numberOfSetsLeft);
            _listOfPositionToPreviousSet.Add(positionToPreviousSet);
            // The position is advanced when a set is added, not when it is flushed. With
            // eight-byte words, a set of 5 doubles moves it (5+2)*8 = 56 bytes.
            NextPosition += (data.Length + 2L) * CoreDefinitions.SizeOfWordOnSinFile;
            // Sets still in the buffer are not yet on disk. FlushBuffer must run before a returned
            // position can be read back.
            if (_listOfData.Count >= MaxNumberOfSetsInBuffer)
            {
                FlushBuffer();
            }
        }

        /// <summary>Get data based on position</summary>
        /// <param name="position">Starting position to read.</param>
        /// <param name="numberOfSetsLeft">Number of sets pointed to chained data.</param>
        /// <param name="positionToPreviousSet">Position to previous one.</param>
        /// <returns>Card data as double[]</returns>
        public double[] GetData(long position, out long numberOfSetsLeft, out long positionToPreviousSet)
        {
            _backingStorageStream.Seek(position, SeekOrigin.Begin);
            numberOfSetsLeft = _binaryBackingStorageReader.ReadInt64();
            positionToPreviousSet = _binaryBackingStorageReader.ReadInt64();
            // Element 0 of the data holds the set length including itself, so only length-1
            // further doubles follow on disk.
            var lengthOfThisSet = Convert.ToInt64(_binaryBackingStorageReader.ReadDouble());
            var data = new double[lengthOfThisSet];
            data[0] = lengthOfThisSet;
            long idx = 1;
            ReadDoubleVector(ref idx, lengthOfThisSet, data);
            return data;
        }

        /// <summary>Get data based on position</summary>
        /// <param name="position">Starting position to read.</param>
        /// <returns>Card data as double[]</returns>
        public double[] GetDataNonStruct(long position)
        {
            // Concatenates a chain of sets by following each set's previous-set position. A
            // position of -1 or lower ends the chain.
            var data = new double[0];
            var currentPosition = position;
            var isFirstLoop = true;
            long currentDataIdx = 0;
            while (currentPosition > -1)
            {
                if (currentPosition != _backingStorageStream.Position)
                {
                    _backingStorageStream.Seek(currentPosition, SeekOrigin.Begin);
                }

                long localNumberOfSetsLeft = _binaryBackingStorageReader.ReadInt64();
                currentPosition = _binaryBackingStorageReader.ReadInt64();
                var lengthOfThisSet = Convert.ToInt64(_binaryBackingStorageReader.ReadDouble());
                if (isFirstLoop)
                {
                    isFirstLoop = false;
                    // Need totally size in order to resize size better (+1 is size of data)
                    long totalSize = localNumberOfSetsLeft + 1;
                    // The first set's length is assumed for every set when sizing the array. With
                    // 2 sets left and length 4, the array gets 3*4+1 = 13 elements. data[0] holds
                    // the set count.
                    data = new double[(totalSize * lengthOfThisSet) + 1];
                    data[currentDataIdx++] = totalSize;
                }
                else
                {
                    // A later set that is longer than the first one grows the array to fit. Each
                    // segment is prefixed by its own length.
                    if ((currentDataIdx + lengthOfThisSet) > data.Length)
                    {
                        // Need bigger additional buffer 
                        Array.Resize(ref data, (int)(currentDataIdx + lengthOfThisSet));
                    }
                }

                data[currentDataIdx++] = lengthOfThisSet;
                ReadDoubleVector(ref currentDataIdx, lengthOfThisSet, data);
            }

            return data;
        }

        /// <summary>Get card data based on set position</summary>
        /// <param name="name">Name of card.</param>
        /// <param name="position">Set position.</param>
        /// <param name="addChainedData">Add chained data.</param>
        /// <returns>List of card data on set position</returns>
        public List<ISifCard> GetDataOnPosition(string name, long position, bool addChainedData)
        {
            var ret = new List<ISifCard>();
            var currentPosition = position;
            var aWordSize = CoreDefinitions.I8Conv;
            // One card is created per set in the chain, starting at the given position.
            while (currentPosition > -1)
            {
                if (currentPosition != _backingStorageStream.Position)
                {
                    _backingStorageStream.Seek(currentPosition, SeekOrigin.Begin);
                }

                // The header words and the length double are read in one call. The sets-left word
                // is skipped.
                var fourWordRead = _binaryBackingStorageReader.ReadBytes(3 * aWordSize);
                currentPosition = BitConverter.ToInt64(fourWordRead, aWordSize);
                var lengthOfThisSet = (long)BitConverter.ToDouble(fourWordRead, 2 * aWordSize);
                var data = new double[lengthOfThisSet];
                data[0] = lengthOfThisSet;
                long idx = 1;
                ReadDoubleVector(ref idx, lengthOfThisSet, data);
                ret.Add(SifCardFactory.Create(name, data));
            }

            return ret;
        }

        /// <summary>Get list of card data based list of set positions</summary>
        /// <param name="name">Name of card.</param>
        /// <param name="positions">The positions.</param>
        /// <param name="addChainedData">Add chained data.</param>
        /// <returns>List of card data</returns>
        public List<ISifCard> GetDataListOfPositions(string name, List<long> positions, bool addChainedData)
        {
            var ret = new List<ISifCard>();
            foreach (var position in positions)
            {
                ret.AddRange(GetDataOnPosition(name, position, addChainedData));
            }

            return ret;
        }

        /// <summary>Get number of sets left as data
        /// </summary>
        /// <param name="positionToPreviousSet">The position to previous set.</param>
        /// <returns>Number of sets left</returns>
        [ExcludeFromCodeCoverage]
        public long GetNumberOfSetsLeft(long positionToPreviousSet)
        {
            _backingStorageStream.Seek(positionToPreviousSet, SeekOrigin.Begin);
            return _binaryBackingStorageReader.ReadInt64();
        }

        /// <summary>Read the double vector from BKS</summary>
        /// <param name="idx">Index from where to read.</param>
        /// <param name="lengthOfThisSet">Length of the set.</param>
        /// <param name="listOfData">The list of data to be read.</param>
        private void ReadDoubleVector(ref long idx, long lengthOfThisSet, double[] listOfData)
        {
            var aWordSize = CoreDefinitions.I8Conv;
            // The length includes the already stored length element, so length-1 doubles are read.
            // The int casts limit a set to what fits in an int byte count.
            var bytes = _binaryBackingStorageReader.ReadBytes((int)(lengthOfThisSet - 1) * aWordSize);
            Buffer.BlockCopy(bytes, 0, listOfData, (int)idx * aWordSize, bytes.Length);
            idx += (lengthOfThisSet - 1);
        }

        /// <summary>Perform application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
        public void Dispose()
        {
            // The flag makes repeated Close or Dispose calls do nothing after the first one.
            lock (this)
            {
                if (_isNotClosed)
                {
                    _isNotClosed = false;
                    _backingStorageStream?.Dispose();
                    _binaryBackingStorageWriter?.Dispose();
                    _binaryBackingStorageReader?.Dispose();
                }
            }
        }
    }
}
