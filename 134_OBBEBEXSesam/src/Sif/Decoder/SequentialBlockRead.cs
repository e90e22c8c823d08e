/*
 * Decodes data sets stored in a seekable stream as runs of 4-byte floats, where the first word of
 * each set holds its own word count. The public methods first get the file positions of the sets
 * from a data group table array. They then read the sets in one of two ways: one set at a time
 * with a seek per set, keeping only sets whose third word is found in a global index map, or in
 * one bulk read of the whole span from the first to the last set, sliced afterwards by offset. All
 * methods share the single stream, and each one seeks before it reads, so none depends on where a
 * previous call left the position. Lengths and offsets taken from the file are checked against the
 * file or buffer size, and a value that does not fit raises InvalidDataException.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using OBBEBEX.Sesam.SifApi.Core;

    public class SequentialBlockRead
    {
        private const int ZeroOffset = 0;
        private const int ZeroStartIndex = 0;

        /// <summary>
        /// Every word in a data set is a single-precision float, so offsets into a set move in
        /// steps of this size.
        /// </summary>
        private const int NumberOfBytesInAFloat = 4;
        /// <summary>
        /// Two words: the offset of a set's third word from its start, and the byte count of the
        /// second and third words read together.
        /// </summary>
        private const int StepEightBytes = 8;
        /// <summary>
        /// Sizes the header buffer in GetDataAlt_01 so it can hold the second and third words of a
        /// set at once.
        /// </summary>
        private const int ReadTwoFloats = 2;

        #region private fields

        /// <summary>
        /// Not readonly because it is passed by ref to the data group table array, so that call may
        /// replace the stream this instance reads from.
        /// </summary>
        private System.IO.Stream _sinFileStream;
#endregion



        public SequentialBlockRead(System.IO.Stream sinFileStream)
        {
            this._sinFileStream = sinFileStream;
        }

        /// <param name="globalToLocalIndexMap">The pair contains localIndex (index in the exchange table raw)  and global index. <see cref="globalToLocalIndexMap"/></param>
        /// <returns>key - global index (when using Gene/Ser decoders), the global index is 1-based. Value array - index [0] - length of the data set, index [2] - global index</returns>
        // ReSharper disable once FunctionComplexityOverflow
        public SortedDictionary<int, KeyValuePair<int, double[]>> GetSetOfDataOnDataGroupTableForASuperElement(IDataGroupTable dataGroupTable,
                                                                                                      IDataGroupTableArray dataGroupTableArray,
                                                                                                      SortedDictionary<int, KeyValuePair<int, int>> globalToLocalIndexMap,
                                                                                                      int numberOfDataSetsToRead
                                                                                                      )
        {

            // GetDataAlt_01 skips any position of zero or below, so such entries in this list are
            // harmless.
            List<long> setInsertionOrderOfNonZeroPositions = dataGroupTableArray.CreateSetInsertionOrderOfNonZeroPositions(ref this._sinFileStream,
                                                                                          dataGroupTable,
                                                                                          numberOfDataSetsToRead,
                                                                                          true
                                                                                          );

            // No positions means nothing to read; an empty dictionary is returned rather than
            // null.
            if (0 < setInsertionOrderOfNonZeroPositions.Count)
            {
                var getDataSet = GetDataAlt_01(globalToLocalIndexMap, setInsertionOrderOfNonZeroPositions);
                return getDataSet;
            }
            return new SortedDictionary<int, KeyValuePair<int, double[]>>();
        }

        /// <param name="globalToLocalIndexMap">The pair contains localIndex (index in the exchange table raw)  and global index. <see cref="globalToLocalIndexMap"/></param>
        /// <returns>key - global index (when using Gene/Ser decoders), the global index is 1-based. Value array - index [0] - length of the data set, index [2] - global index</returns>
        public SortedDictionary<int, KeyValuePair<int, double[]>> GetAllDataOnDataGroupTableForASuperElement(IDataGroupTable dataGroupTable,
                                                                                                      SortedDictionary<int, KeyValuePair<int, int>> globalToLocalIndexMap
                                                                                                      )
        {
            IDataGroupTableArray dataGroupTableArray = new DataGroupTableArray();

            // The words-to-read count is derived from the table's three assigned dimensions
            // instead of a number given by the caller.
            List<long> setInsertionOrderOfNonZeroPositions = dataGroupTableArray.CreateSetInsertionOrderOfNonZeroPositions(ref this._sinFileStream,
                                                                                          dataGroupTable,
                                                                                          DataGroupTableDimensionHelpers.GetWordsToRead(dataGroupTable.AssignedDimension.First,
                                                                                                                                        dataGroupTable.AssignedDimension.Second,
                                                                                                                                        dataGroupTable.AssignedDimension.Third),
                                                                                          true
                                                                                          );

            if (0 < setInsertionOrderOfNonZeroPositions.Count)
            {
                var getDataSet = GetDataAlt_01(globalToLocalIndexMap, setInsertionOrderOfNonZeroPositions);
                return getDataSet;
            }
            return new SortedDictionary<int, KeyValuePair<int, double[]>>();
        }

        /// <param name="globalToLocalIndexMap">The pair contains global index and localIndex (index in the exchange table raw)  <see cref="globalToLocalIndexMap"/> </param>
        /// <returns>key - global index (when using Gene/Ser decoders), value array - index [0] - length of the data set, index [2] - global index</returns>
        private SortedDictionary<int, KeyValuePair<int, double[]>> GetData(SortedDictionary<int, KeyValuePair<int, double[]>> globalToLocalIndexMap,
                                                                     IReadOnlyCollection<long> listOfPositions
                                                                     )
        {

            // first index is where the data set starts
            long first = listOfPositions.First();

            // last index is the last index in the index array,
            // the actual data set is stored earlier on.
            long last = listOfPositions.Last();

            // The word at the last position is the word count of the last set, which is needed to
            // know where the span ends.
            this._sinFileStream.Seek(last, System.IO.SeekOrigin.Begin);
            byte[] bytesToRead = new byte[NumberOfBytesInAFloat];
            this._sinFileStream.Read(bytesToRead, 0, bytesToRead.Length);
            int lengthToRead = this.GetLengthToRead(first, last, BitConverter.ToSingle(bytesToRead, 0));

            bytesToRead = new byte[lengthToRead];

            SortedDictionary<int, KeyValuePair<int, double[]>> data = new SortedDictionary<int, KeyValuePair<int, double[]>>();
            this._sinFileStream.Seek(first, System.IO.SeekOrigin.Begin);
            var numberOfBytesRead = this._sinFileStream.Read(bytesToRead, ZeroOffset, lengthToRead);
            // A short read leaves the result empty instead of decoding partial data.
            if (lengthToRead == numberOfBytesRead)
            {
                foreach (long index in listOfPositions)
                {
                    // A set must have at least its count word inside the buffer before that word
                    // is read.
                    EnsureWordsWithinBuffer(index - first, 1, lengthToRead);
                    int localIndex = (int)(index - first);
                    float numberOfDoubles_1 = BitConverter.ToSingle(bytesToRead, localIndex);

                    if (0 < numberOfDoubles_1)
                    {
                        // At least three words are required because the reference comes from the
                        // third word; a fractional count is rounded up, so 4.5 needs 5 words.
                        EnsureWordsWithinBuffer(localIndex, Math.Max(3, Math.Ceiling(numberOfDoubles_1)), lengthToRead);

                        // The third word, eight bytes after the count word, is the reference
                        // looked up in the map.
                        int localRawReference = (int)BitConverter.ToSingle(bytesToRead, localIndex + StepEightBytes);

                        if (globalToLocalIndexMap.TryGetValue(localRawReference, out var localRawGlobalIndexPair))
                        {
                            // The array length truncates the count, so 4.5 gives 4 entries: the
                            // count itself followed by the next three words.
                            double[] dataArray = new double[(int)numberOfDoubles_1];
                            dataArray[ZeroStartIndex] = numberOfDoubles_1;

                            for (int dataIndex = 1; dataIndex < dataArray.Length; dataIndex++)
                            {
                                localIndex += NumberOfBytesInAFloat;

                                float temp = BitConverter.ToSingle(bytesToRead, localIndex);
                                dataArray[dataIndex] = temp;
                            }
                            // The result is keyed by the Key of the map entry found; a second set
                            // with the same key makes Add throw ArgumentException.
                            data.Add(localRawGlobalIndexPair.Key, new KeyValuePair<int, double[]>(localRawReference, dataArray));
                        }

                    }
                }
            }

            return data;
        }

        // ReSharper disable once FunctionComplexityOverflow
        private SortedDictionary<int, KeyValuePair<int, double[]>> GetDataAlt_01(SortedDictionary<int, KeyValuePair<int, int>> globalToLocalIndexMap,
                                                                 IEnumerable<long> listOfPositions
                                                                 )
        {
            // Scratch buffer for the words after the third, reused across sets and grown only when
            // a larger set appears.
            byte[] dataArray = new byte[0];
            int usableSizeOfDataArray = 0;

            // Holds the count word first, then is overwritten by the second and third words.
            byte[] localIndexBuff = new byte[NumberOfBytesInAFloat * ReadTwoFloats];

            SortedDictionary<int, KeyValuePair<int, double[]>> readData = new SortedDictionary<int, KeyValuePair<int, double[]>>();
            foreach (long position in listOfPositions)
            {
                // Positions of zero or below do not refer to a set and are skipped.
                if (0 < position)
                {
                    this._sinFileStream.Seek(position, System.IO.SeekOrigin.Begin);
                    this._sinFileStream.Read(localIndexBuff, ZeroOffset, NumberOfBytesInAFloat);

                    float numberOfWords = BitConverter.ToSingle(localIndexBuff, ZeroStartIndex);
                    if (0 < numberOfWords)
                    {
                        // Continues right after the count word; offset 0 of the buffer is now the
                        // second word and offset 4 the third, which is the global index.
                        this._sinFileStream.Read(localIndexBuff, ZeroOffset, StepEightBytes);
                        float globalIndex = BitConverter.ToSingle(localIndexBuff, NumberOfBytesInAFloat);

                        // Sets whose global index is not in the map are skipped without reading
                        // their body.
                        if (globalToLocalIndexMap.TryGetValue((int)globalIndex, out var localRawGlobalIndexPair))
                        {
                            // Validation happens only after a map hit: a set needs the three
                            // header words, and its words must not pass the end of the stream;
                            // with a 1000-byte stream, position 960 allows at most 10 words.
                            if (numberOfWords < 3 || numberOfWords > (this._sinFileStream.Length - position) / (double)NumberOfBytesInAFloat)
                            {
                                throw new System.IO.InvalidDataException("The word count of the data set does not fit in the file.");
                            }

                            // Layout of the result: [0] word count, [1] second word, [2] global
                            // index, [3] onward the remaining words.
                            double[] sifDoubleCard = new double[(int)numberOfWords];
                            // array start with the number of words to read
                            sifDoubleCard[0] = numberOfWords;
                            sifDoubleCard[1] = BitConverter.ToSingle(localIndexBuff, 0);
                            sifDoubleCard[2] = globalIndex;

                            // Bytes after the three header words; for a count of 5 this is (5 - 3)
                            // * 4 = 8.
                            int bytesToRead = ((int)numberOfWords - 3) * NumberOfBytesInAFloat;

                            if (usableSizeOfDataArray < bytesToRead)
                            {
                                Array.Resize(ref dataArray, bytesToRead);
                                usableSizeOfDataArray = bytesToRead;
                            }
                            // The stream already sits right after the third word, so no seek is
                            // needed before reading the body.
                            this._sinFileStream.Read(dataArray, ZeroOffset, bytesToRead);

                            int bytesToReadCounter = 0;

                            for (int i = 3; i < sifDoubleCard.Length; i++)
                            {

                                sifDoubleCard[i] = BitConverter.ToSingle(dataArray, bytesToReadCounter);
                                bytesToReadCounter += NumberOfBytesInAFloat;
                            }
                            // Keyed by the Key of the map entry found, with the value pairing the
                            // global index and the set; a duplicate key makes Add throw
                            // ArgumentException.
                            readData.Add(localRawGlobalIndexPair.Key, new KeyValuePair<int, double[]>( (int)globalIndex,sifDoubleCard));
                        }
                    }
                }
            }
            return readData;
        }

        /// <summary>
        /// Bytes from the start of the first set to the end of the last set: the gap between the
        /// two positions plus the words of the last set. For example, first 100, last 140 and
        /// length 6 give 40 + 24 = 64. It throws when last precedes first, when the length is
        /// negative or NaN (the negated comparison also catches NaN), or when the last set runs
        /// past the end of the stream.
        /// </summary>
        private int GetLengthToRead(long first, long last, float lengthOfLastSet)
        {
            if (last < first || !(0 <= lengthOfLastSet) || lengthOfLastSet > (this._sinFileStream.Length - last) / (double)NumberOfBytesInAFloat)
            {
                throw new System.IO.InvalidDataException("The length of the last data set does not fit in the file.");
            }

            // The cast truncates a fractional length before it is scaled to bytes.
            long lengthToRead = (last - first) + ((long)lengthOfLastSet * NumberOfBytesInAFloat);
            // The result sizes a single byte array and the count of one Stream.Read call, both
            // limited to int.
            if (int.MaxValue < lengthToRead)
            {
                throw new System.IO.InvalidDataException("The data sets of the data group table are too large to be read at once.");
            }

            return (int)lengthToRead;
        }

        /// <summary>
        /// Throws for a negative offset or when numberOfWords words from offset would pass the
        /// buffer end; a NaN word count also fails because the test is negated. For example, offset
        /// 56 with 2 words in a 64-byte buffer passes, since 8 &lt;= 8.
        /// </summary>
        private static void EnsureWordsWithinBuffer(long offset, double numberOfWords, int bufferLength)
        {
            if (offset < 0 || !(numberOfWords * NumberOfBytesInAFloat <= bufferLength - offset))
            {
                throw new System.IO.InvalidDataException("A data set extends beyond the data read from the file.");
            }
        }
      
        /// <summary>
        /// read all sets at data group table
        /// order - ascending by the position at file on which the sets are store in. 
        /// </summary>
        public List<ISifCard> GetAllDataOnDataGroupTable(IDataGroupTable dataGroupTable)
        {
            const int intSizeInBytes = sizeof(int);

            List<ISifCard> generatedSets = new List<ISifCard>();

            IDataGroupTableArray dataGroupTableArray = new DataGroupTableArray();

            // Fills DataGroupAddresses from the table; the stream goes by ref, so this call may
            // replace it.
            dataGroupTableArray.Create(ref this._sinFileStream, dataGroupTable);

            List<long> positions = dataGroupTableArray.DataGroupAddresses;

            // The bulk read starts at the first positive address; First throws
            // InvalidOperationException when there is none.
            long first = positions.First(p => 0 < p);

            // The final address is taken as the start of the last set; if it lies before the first
            // positive address, GetLengthToRead throws.
            long last = positions.Last();

            this._sinFileStream.Seek(last, System.IO.SeekOrigin.Begin);
            // Four bytes, the size of the float count word.
            byte[] bytesToRead = new byte[intSizeInBytes];
            this._sinFileStream.Read(bytesToRead, 0, bytesToRead.Length);
            int lengthToRead = this.GetLengthToRead(first, last, BitConverter.ToSingle(bytesToRead, 0));

            bytesToRead = new byte[lengthToRead];

            this._sinFileStream.Seek(first, System.IO.SeekOrigin.Begin);
            int numberOfBytesRead = this._sinFileStream.Read(bytesToRead, ZeroOffset, lengthToRead);
            // A read that returns zero bytes yields an empty list.
            if (0 < numberOfBytesRead)
            {
                foreach (long index in positions)
                {
                    List<float> generatedSet = new List<float>();

                    // Addresses of zero or below do not refer to a set.
                    if (index <= 0)
                    {
                        continue;
                    }

                    EnsureWordsWithinBuffer(index - first, 1, bytesToRead.Length);
                    int localIndex = (int)(index - first);
                    float numberOfDoubles = BitConverter.ToSingle(bytesToRead, localIndex);
                    if (0 < numberOfDoubles)
                    {
                        // Rounding up matches the loop below, which runs while the index is below
                        // the fractional count: a count of 5.5 collects 6 words, the count plus
                        // indices 1 to 5.
                        EnsureWordsWithinBuffer(localIndex, Math.Ceiling(numberOfDoubles), bytesToRead.Length);
                        generatedSet.Add(numberOfDoubles);
                        for (int dataIndex = 1; dataIndex < numberOfDoubles; dataIndex++)
                        {
                            localIndex += NumberOfBytesInAFloat;

                            generatedSet.Add(BitConverter.ToSingle(bytesToRead, localIndex));
                        }
                        // Each set becomes a card named after the table, in the order of the
                        // addresses.
                        generatedSets.Add(SifCardFactory.Create(dataGroupTable.DataGroupName, generatedSet));
                    }
                }
            }

            return generatedSets;
        }
    }
}
