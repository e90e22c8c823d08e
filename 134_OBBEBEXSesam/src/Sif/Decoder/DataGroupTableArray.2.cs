/*
 * Reads the address words of one data group table from a SIN stream and turns them into lists of
 * data group positions. Each 8-byte word is read as a long; only positive words are converted with
 * StaticHelper.GetConvertedAddress3, and the result is kept only if that address plus 8 bytes lies
 * inside the file. Create reads the whole allocated table in one pass into DataGroupAddresses. The
 * other public methods read it in chunks and share a cursor (NextPosition, DataSizeRead), which is
 * set from the table's address on the first call while FirstTimeRead is true and advanced after
 * each chunk. Reads stop at the word count derived from the allocated dimension and at the end of
 * the file. The table-index variants keep a 0 placeholder for null or rejected words, so each
 * result slot matches its table slot; the other variants drop those words.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using OBBEBEX.Sesam.SifApi.Core;

#endregion

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class DataGroupTableArray : IDataGroupTableArray
    {
        #region Constructor

        /// <summary>
        /// Leaves FirstTimeRead true, so the first chunked read takes its start offset and file
        /// length from the table and stream rather than from these zeroed counters.
        /// </summary>
        public DataGroupTableArray()
        {
            DataSizeRead = 0;
            NextPosition = 0;
            MaxNumberOfWordsToRead = 0;
            FirstTimeRead = true;
        }

        #endregion Constructor

        #region IDataGroupTableArray methods

        public List<long> CreateSetInsertionOrderOfNonZeroPositions(ref Stream sinFileStream, IDataGroupTable dataGroupTable, long numberOfAddressesToRead, bool onFirstDim = true)
        {
            if (FirstTimeRead)
            {
                DataSizeRead = 0;
                NextPosition = dataGroupTable.DataGroupTableAddress;
                FileLength = sinFileStream.Length;
                // The cap is the smaller of the words implied by the allocated dimension and the
                // whole words left in the file, and never below zero. For example, a table at byte
                // 4000 in a 4040-byte file allows 5 words even if the dimension implies 10.
                MaxNumberOfWordsToRead = Math.Max(0, Math.Min(DataGroupTableDimensionHelpers.GetWordsToRead(dataGroupTable.AllocatedDimension.First,
                    dataGroupTable.AllocatedDimension.Second,
                    dataGroupTable.AllocatedDimension.Third), GetWordsAvailable(NextPosition)));

                FirstTimeRead = false;
            }

            // Later calls skip the setup above and continue from where the previous call stopped,
            // returning at most numberOfAddressesToRead valid addresses.
            return GetDataGroupAddresses(sinFileStream, numberOfAddressesToRead);
        }

        public List<long> DataGroupAddresses { get; private set; }

        /// <summary>
        /// Setting this back to true makes the next chunked read restart at the table's first word.
        /// </summary>
        public bool FirstTimeRead { private get; set; }

        /// <summary>
        /// Reads the whole table in one pass and replaces DataGroupAddresses; this path neither
        /// uses nor moves the chunk cursor.
        /// </summary>
        public void Create(ref Stream sinFileStream, IDataGroupTable dataGroupTable)
        {
            var buffer = ReadDataToBuffer(ref sinFileStream, dataGroupTable, out var sizeToReady);
            StoreData(sizeToReady, ref buffer);
        }

        /// <summary>
        /// Fills listOfAddresses slot by slot, with 0 for null or out-of-file words, so the array
        /// needs at least sizeToRead entries. When no word could be read, every slot is cleared
        /// instead.
        /// </summary>
        public void CreateSetOfAddresses(long[] listOfAddresses, ref Stream sinFileStream, IDataGroupTable dataGroupTable, long numberOfAddressesToRead, out long sizeToRead, bool onFirstDim = true)
        {
            var buffer = ReadDataToBufferNext(ref sinFileStream, dataGroupTable, numberOfAddressesToRead, out sizeToRead);
            if (sizeToRead > 0)
            {
                StoreDataSetOfAddressesTableIndex(listOfAddresses, sizeToRead, ref buffer);
            }
            else
            {
                for (var ix = 0; ix < listOfAddresses.Length; ix++)
                {
                    listOfAddresses[ix] = 0;
                }
            }
        }

        /// <summary>
        /// Valid addresses are packed at the front of listOfAddresses, and sizeToRead is
        /// overwritten with their count. Slots past that count keep their earlier contents unless
        /// nothing was read, in which case all slots are zeroed.
        /// </summary>
        public void CreateSetOfNonzeroAddresses(long[] listOfAddresses, ref Stream sinFileStream, IDataGroupTable dataGroupTable, long numberOfAddressesToRead, out long sizeToRead,
            bool onFirstDim = true)
        {
            var buffer = ReadDataToBufferNext(ref sinFileStream, dataGroupTable, numberOfAddressesToRead, out sizeToRead);
            if (sizeToRead > 0)
            {
                StoreDataSetOfAddresses(listOfAddresses, sizeToRead, ref buffer, out sizeToRead);
            }
            else
            {
                for (var ix = 0; ix < listOfAddresses.Length; ix++)
                {
                    listOfAddresses[ix] = 0;
                }
            }
        }

        public List<long> CreateSetOfAddresses(ref Stream sinFileStream, IDataGroupTable dataGroupTable, long numberOfAddressesToRead, bool onFirstDim = true)
        {
            var buffer = ReadDataToBufferNext(ref sinFileStream, dataGroupTable, numberOfAddressesToRead, out var sizeToRead);

            // Table-data index pairs keep 0 placeholders so positions stay aligned with table
            // slots; other names get only the valid addresses.
            return CoreDefinitions.IsTableDataIndexPair(dataGroupTable.DataGroupName)
                ? StoreDataSetOfAddressesTableIndex(sizeToRead, ref buffer)
                : StoreDataSetOfAddresses(sizeToRead, ref buffer);
        }

        public List<long> CreateFullIndexSetOfAddresses(ref Stream sinFileStream, IDataGroupTable dataGroupTable, long numberOfAddressesToRead)
        {
            var buffer = ReadDataToBufferNext(ref sinFileStream, dataGroupTable, numberOfAddressesToRead, out var sizeToRead);
            // Always uses the placeholder-keeping decode, whatever the table name.
            return StoreDataSetOfAddressesTableIndex(sizeToRead, ref buffer);
        }

        #endregion IDataGroupTableArray methods

        #region Private methods

        /// <summary>
        /// Adds up across the Store methods, except StoreData, which resets it.
        /// </summary>
        private int NumberOfBytesDecoded { get; set; }
        private long FileLength { get; set; }

        /// <summary>
        /// Count of table words already consumed by chunked reads; it is compared against the
        /// table's word count to stop reading.
        /// </summary>
        private long DataSizeRead { get; set; }
        /// <summary>
        /// Byte offset in the stream of the next unread table word.
        /// </summary>
        private long NextPosition { get; set; }
        /// <summary>
        /// Used only by GetDataGroupAddresses; the other chunked reads recompute their limit on
        /// each call.
        /// </summary>
        private long MaxNumberOfWordsToRead { get; set; }

        /// <summary>Gets the next data group from the file.</summary>
        /// <param name="sinFileStream">the file stream</param>
        /// <param name="numberOfAddressesToRead">the number of addresses that will be read</param>
        /// <returns>a list of positions</returns>
        private List<long> GetDataGroupAddresses(Stream sinFileStream, long numberOfAddressesToRead)
        {
            var dataGroupAddresses = new List<long>();
            // Sized for the request; each pass reads into the start of this buffer, so countToRead
            // never exceeds its capacity.
            var buffer = new byte[numberOfAddressesToRead * 8];
            sinFileStream.Seek(NextPosition, SeekOrigin.Begin);

            long countRead = 0;

            // Read in buffer until f(dimesnions) wrds have been read, past dimesnions is not an error but must contain a non null first address
            do
            {
                // Reads no more words than the valid addresses still wanted or the words left
                // under the cap. Example: wanting 3 with a cap of 10 reads 3 words; if one is
                // null, only 2 count, and the next pass reads 1 more word.
                var countToRead = Math.Min(numberOfAddressesToRead - countRead, MaxNumberOfWordsToRead - DataSizeRead);

                Debug.Assert(sinFileStream != null, "sinFileStream != null");
                sinFileStream.Read(buffer, 0, (int)countToRead * 8);
                var start = 0;

                for (var ix = 0; ix < countToRead; ix++)
                {
                    var rawAddress = BitConverter.ToInt64(buffer, start);
                    // Zero and negative words are skipped but still use up a table word and
                    // advance the cursor.
                    if (rawAddress > 0)
                    {
                        var address = StaticHelper.GetConvertedAddress3(rawAddress);
                        if (AddressIn8BytesIsOk(address))
                        {
                            dataGroupAddresses.Add(address);
                            countRead++;
                        }
                    }

                    start += 8;
                }

                DataSizeRead += countToRead;
                NextPosition += 8 * countToRead;
            } while (countRead < numberOfAddressesToRead && DataSizeRead < MaxNumberOfWordsToRead);

            return dataGroupAddresses;
        }

        private byte[] ReadDataToBuffer(ref Stream sinFileStream, IDataGroupTable dataGroupTable, out long sizeToRead)
        {
            FileLength = sinFileStream.Length;
            var position = dataGroupTable.DataGroupTableAddress;
            var i = dataGroupTable.AllocatedDimension;
            // The table's word count is clamped to the whole words left in the file and floored at
            // zero; an address outside the file yields an empty buffer.
            sizeToRead = Math.Max(0, Math.Min(DataGroupTableDimensionHelpers.GetWordsToRead(i.First, i.Second, i.Third), GetWordsAvailable(position)));
            var buffer = new byte[sizeToRead * 8];

            Debug.Assert(sinFileStream != null, "sinFileStream != null");
            sinFileStream.Seek(position, SeekOrigin.Begin);
            sinFileStream.Read(buffer, 0, (int)sizeToRead * 8);
            return buffer;
        }

        private byte[] ReadDataToBufferNext(ref Stream sinFileStream, IDataGroupTable dataGroupTable, long numberOfAddressesToRead, out long sizeToRead)
        {
            if (FirstTimeRead)
            {
                DataSizeRead = 0;
                NextPosition = dataGroupTable.DataGroupTableAddress;
                FirstTimeRead = false;
                FileLength = sinFileStream.Length;
            }

            var i = dataGroupTable.AllocatedDimension;
            var maxNumberOfWordsToRead = DataGroupTableDimensionHelpers.GetWordsToRead(i.First, i.Second, i.Third);
            // The chunk size is the smallest of the request, the words left in the table and the
            // words left in the file, floored at zero. Example: a 10-word table with 8 already
            // read and a request of 5 gives 2 words.
            sizeToRead = Math.Max(0, Math.Min(Math.Min(numberOfAddressesToRead, maxNumberOfWordsToRead - DataSizeRead), GetWordsAvailable(NextPosition)));
            var buffer = new byte[sizeToRead * 8];

            Debug.Assert(sinFileStream != null, "sinFileStream != null");
            sinFileStream.Seek(NextPosition, SeekOrigin.Begin);
            sinFileStream.Read(buffer, 0, (int)sizeToRead * 8);
            // Advances the shared cursor by the words actually requested, 8 bytes each, so the
            // next call starts right after this chunk.
            DataSizeRead += sizeToRead;
            NextPosition += 8 * sizeToRead;
            return buffer;
        }

        /// <summary>Stores the given data set. </summary>
        /// <param name="dimension">the total dimension.</param>
        /// <param name="buffer">the buffer which is used</param>
        private List<long> StoreDataSetOfAddresses(long dimension, ref byte[] buffer)
        {
            var setOfAddresses = new List<long>();
            var start = 0;

            // the condition is added because it is not sure that there a list.
            if (dimension > 0)
            {
                start = 0;

                // Decode and store the dimensions of the data in dataGroupAddresses
                for (long counter = 0; counter < dimension; counter++)
                {
                    var rawAddress = BitConverter.ToInt64(buffer, start);
                    if (rawAddress > 0)
                    {
                        var address = StaticHelper.GetConvertedAddress3(rawAddress);
                        if (AddressIn8BytesIsOk(address))
                        {
                            setOfAddresses.Add(address);
                        }
                    }

                    start += 8;
                }
            }

            // start now equals 8 times the number of words examined, whether or not they were
            // kept.
            NumberOfBytesDecoded += start;

            return setOfAddresses;
        }

        private List<long> StoreDataSetOfAddressesTableIndex(long dimension, ref byte[] buffer)
        {
            var setOfAddresses = new List<long>();
            var start = 0;

            // the condition is added because it is not sure that there a list.
            if (dimension > 0)
            {
                start = 0;

                // Decode and store the dimensions of the data in dataGroupAddresses
                for (long counter = 0; counter < dimension; counter++)
                {
                    var rawAddress = BitConverter.ToInt64(buffer, start);
                    if (rawAddress > 0)
                    {
                        var address = StaticHelper.GetConvertedAddress3(rawAddress);
                        if (AddressIn8BytesIsOk(address))
                        {
                            setOfAddresses.Add(address);
                        }
                        else
                        {
                            // Rejected addresses become 0 as well, so the list length always
                            // equals dimension.
                            setOfAddresses.Add(0);
                        }
                    }
                    else
                    {
                        // Handles the following rule in the Data_group_table doc `1: if d is ``, 0 and null pointers are allowed`` 
                        setOfAddresses.Add(0);
                    }

                    start += 8;
                }
            }

            NumberOfBytesDecoded += start;

            return setOfAddresses;
        }

        /// <summary>
        /// Writes directly into slot counter, so dataGroupAddresses must hold at least dimension
        /// entries.
        /// </summary>
        private void StoreDataSetOfAddressesTableIndex(long[] dataGroupAddresses, long dimension, ref byte[] buffer)
        {
            var start = 0;

            // the condition is added because it is not sure that there a list.
            if (dimension > 0)
            {
                start = 0;

                // Decode and store the dimensions of the data in dataGroupAddresses
                for (long counter = 0; counter < dimension; counter++)
                {
                    var rawAddress = BitConverter.ToInt64(buffer, start);
                    if (rawAddress > 0)
                    {
                        var address = StaticHelper.GetConvertedAddress3(rawAddress);
                        if (AddressIn8BytesIsOk(address))
                        {
                            dataGroupAddresses[counter] = address;
                        }
                        else
                        {
                            // An address outside the file zeroes this slot.
                            dataGroupAddresses[counter] = 0;
                        }
                    }
                    else
                    {
                        // Handles the following rule in the Data_group_table doc `1: if d is ``, 0 and null pointers are allowed`` 
                        dataGroupAddresses[counter] = 0;
                    }

                    start += 8;
                }
            }

            NumberOfBytesDecoded += start;
        }

        /// <summary>
        /// sizeRead counts only kept addresses and is also the next write slot, which compacts
        /// valid addresses to the front.
        /// </summary>
        private void StoreDataSetOfAddresses(long[] dataGroupAddresses, long dimension, ref byte[] buffer, out long sizeRead)
        {
            var start = 0;
            sizeRead = 0;

            // the condition is added because it is not sure that there a list.
            if (dimension > 0)
            {
                start = 0;

                // Decode and store the dimensions of the data in dataGroupAddresses
                for (long counter = 0; counter < dimension; counter++)
                {
                    var rawAddress = BitConverter.ToInt64(buffer, start);
                    if (rawAddress > 0)
                    {
                        var address = StaticHelper.GetConvertedAddress3(rawAddress);
                        if (AddressIn8BytesIsOk(address))
                        {
                            dataGroupAddresses[sizeRead++] = address;
                        }
                    }

                    start += 8;
                }
            }

            NumberOfBytesDecoded += start;
        }

        /// <summary>
        /// Counts whole 8-byte words from position to FileLength; a negative position or one at or
        /// past the end gives 0. Example: FileLength 100 and position 60 give 40 / 8 = 5.
        /// FileLength must already be set by a read path.
        /// </summary>
        private long GetWordsAvailable(long position)
        {
            return position >= 0 && position < FileLength ? (FileLength - position) / 8 : 0;
        }

        /// <summary>
        /// Example with FileLength 100: address 92 passes because bytes 92 to 99 exist, while 93 is
        /// rejected.
        /// </summary>
        private bool AddressIn8BytesIsOk(long address)
        {
            if (address < 0)
            {
                return false;
            }

            // Need to have size of (address + 8 bytes) bytes inside file
            return FileLength - 8 >= address;
        }

        /// <summary>Stores the given data set. </summary>
        /// <param name="dimension">the total dimension.</param>
        /// <param name="buffer">the buffer which is used</param>
        private void StoreData(long dimension, ref byte[] buffer)
        {
            // Each call replaces the previous list, and NumberOfBytesDecoded is reset at the end
            // instead of added to.
            DataGroupAddresses = new List<long>();
            var start = 0;

            // the condition is added because it is not sure that there a list.
            if (dimension > 0)
            {
                start = 0;

                // Decode and store the dimensions of the data in dataGroupAddresses
                for (long counter = 0; counter < dimension; counter++)
                {
                    var rawAddress = BitConverter.ToInt64(buffer, start);
                    if (rawAddress > 0)
                    {
                        var address = StaticHelper.GetConvertedAddress3(rawAddress);
                        if (AddressIn8BytesIsOk(address))
                        {
                            DataGroupAddresses.Add(address);
                        }
                    }

                    start += 8;
                }
            }

            NumberOfBytesDecoded = start;
        }

        #endregion Private methods
    }
}
