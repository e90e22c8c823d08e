/*
 * Collects data type addresses and raw data blocks in memory, and hands them to an
 * ISinDataTypeWriter in batches. A batch is written once an estimated size reaches the limit, or
 * on Dispose. AddAddress and AddByteList check the limit before they buffer anything. Flush writes
 * the addresses sorted by file address, then the data blocks from the batch's start address, then
 * moves the per-name maximum indices forward. Named entries share one List<byte[]> between
 * _nameList and _addressList, so a repeated name and index in a batch rewrites the queued address
 * instead of adding a new entry. Dispose does a last flush that also clears the index history.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class SinWriterBuffer : ISinWriterBuffer, IDisposable
    {
        #region private fileds

        private readonly SifApi.Core.ISinDataTypeWriter _sinDataTypeWriter;
        /// <summary>
        /// Data blocks queued since the last flush, passed to the writer as one list after
        /// FirstDataAddress.
        /// </summary>
        private readonly List<byte[]> _listOfByteLists;
        private readonly long _maxDataBufferSizeInBytes;
        /// <summary>
        /// Maps a file address to a one-element list holding the data type address to write there.
        /// </summary>
        private readonly Dictionary<long, List<byte[]>> _addressList;
        /// <summary>
        /// Maps name, then index, to the same list object stored in _addressList, so both maps see
        /// an in-place rewrite.
        /// </summary>
        private readonly SifApi.Core.CachedKeyValueSortedDictionary<string, SifApi.Core.CachedKeyValueSortedDictionary<SifApi.Core.ISifIndex, List<byte[]>>> _nameList;
        private bool _isNotClosed;
        private bool _firstDataAddressIsNotSet;
        private long _firstDataAddress;
        private long _currentAddressListSizeInBytes;
        private long _currentByteListSizeInBytes;

        /// <summary>
        /// Largest index per name recorded in batches that were already flushed.
        /// </summary>
        private readonly SifApi.Core.CachedKeyValueSortedDictionary<string, SifApi.Core.ISifIndex> _maxIndexPrevious;
        /// <summary>
        /// Largest index per name recorded since the last flush; it only moves into
        /// _maxIndexPrevious on Flush.
        /// </summary>
        private readonly SifApi.Core.CachedKeyValueSortedDictionary<string, SifApi.Core.ISifIndex> _maxIndexCurrent;

        #endregion

        #region public methods

        public SinWriterBuffer(SifApi.Core.ISinDataTypeWriter sinDataTypeWriter, int maxDataBufferSize)
        {
            _isNotClosed = true;
            _firstDataAddressIsNotSet = true;
            _sinDataTypeWriter = sinDataTypeWriter;
            // The size is given in millions of bytes, so 5 becomes 5,000,000; the long
            // multiplication keeps large sizes from overflowing int.
            _maxDataBufferSizeInBytes = maxDataBufferSize * 1000000L;
            _currentAddressListSizeInBytes = 0;
            _currentByteListSizeInBytes = 0;

            _listOfByteLists = new List<byte[]>();
            _addressList = new Dictionary<long, List<byte[]>>();
            _nameList = new SifApi.Core.CachedKeyValueSortedDictionary<string, SifApi.Core.CachedKeyValueSortedDictionary<SifApi.Core.ISifIndex, List<byte[]>>>();

            _maxIndexPrevious = new SifApi.Core.CachedKeyValueSortedDictionary<string, SifApi.Core.ISifIndex>();
            _maxIndexCurrent = new SifApi.Core.CachedKeyValueSortedDictionary<string, SifApi.Core.ISifIndex>();
        }

        public void AddAddress(long dgTabArrayAddress, byte[] dataTypeAddress)
        {
            // 16 is the size charged for an unnamed entry; the check runs before adding, so the
            // entry lands in the new batch.
            if (IsItTimeToFlushData(16))
            {
                Flush();
            }

            // Dictionary.Add throws if this file address is already queued in the current batch.
            _addressList.Add(dgTabArrayAddress, new List<byte[]> { dataTypeAddress });
            _currentAddressListSizeInBytes += 16;
        }

        public void AddAddress(string name, SifApi.Core.ISifIndex iSifIndex, long dgTabArrayAddress, byte[] dataTypeAddress, out byte[] previousAddress)
        {
            // 48 covers the larger of the two new-entry charges: 48 for a new name, 40 for a new
            // index under a known name.
            if (IsItTimeToFlushData(48))
            {
                Flush();
            }

            // When the stored maximum reports iSifIndex as bigger, or the name has no flushed
            // history, no previous address is read from the writer; otherwise a read is requested.
            if (_maxIndexPrevious.TryGetValue(name, out var valueMaximum))
            {
                if (valueMaximum.CompareIndexAndReturnTrueIfOtherIsBigger(iSifIndex, false))
                {
                    AddAddressAndReadWriteIfNeeded(name, iSifIndex, dgTabArrayAddress, dataTypeAddress, out previousAddress, false);
                }
                else
                {
                    AddAddressAndReadWriteIfNeeded(name, iSifIndex, dgTabArrayAddress, dataTypeAddress, out previousAddress, true);
                }
            }
            else
            {
                AddAddressAndReadWriteIfNeeded(name, iSifIndex, dgTabArrayAddress, dataTypeAddress, out previousAddress, false);
            }

            // The index is recorded after the decision, so it only affects comparisons after the
            // next flush.
            UpdateCurrentIndex(name, iSifIndex);
        }

        public void AddByteList(long address, byte[] byteList)
        {
            if (IsItTimeToFlushData(byteList.Length))
            {
                Flush();
                // The block that caused the flush opens the next batch, so its address becomes the
                // batch start.
                FirstDataAddress = address;
            }

            // Only the first block in a batch sets the start address; the addresses of later
            // blocks in the same batch are not used.
            if (_firstDataAddressIsNotSet)
            {
                FirstDataAddress = address;
            }

            _listOfByteLists.Add(byteList);
            _currentByteListSizeInBytes += byteList.Length;
        }

        public void Flush(bool isNotLastFlush = true)
        {
            // Addresses are written before data blocks, and the index history moves forward last;
            // Dispose passes false here.
            FlushTheAddressList();
            FlushTheListOfByteLists();
            UpdateMaxCurrentAndPreviousIndex(isNotLastFlush);
        }

        public void Close()
        {
            Dispose();
        }

        #endregion

        #region private methods

        private long FirstDataAddress
        {
            get => _firstDataAddress;
            set
            {
               _firstDataAddressIsNotSet = false;
               _firstDataAddress = value;
            }
        }

        private void UpdateMaxCurrentAndPreviousIndex(bool isNotLastFlush)
        {
            // Merges the maxima recorded since the last flush into _maxIndexPrevious and empties
            // _maxIndexCurrent; if nothing was recorded, both stay unchanged.
            if (isNotLastFlush)
            {
                if (_maxIndexPrevious.Count > 0 && _maxIndexCurrent.Count > 0)
                {
                    foreach (var item in _maxIndexCurrent)
                    {
                        if (_maxIndexPrevious.TryGetValue(item.Key, out var value))
                        {
                            value.CompareIndicesAndUpdateThisIfOtherIsBigger(item.Value, false);
                        }
                        else
                        {
                            _maxIndexPrevious.Add(item.Key, SifApi.Core.SifIndexFactory.Create(item.Value.FirstIndex, item.Value.SecndIndex, item.Value.ThirdIndex));
                        }
                    }

                    _maxIndexCurrent.Clear();
                }
                else if (_maxIndexPrevious.Count == 0 && _maxIndexCurrent.Count > 0)
                {
                    foreach (var item in _maxIndexCurrent)
                    {
                        _maxIndexPrevious.Add(item.Key, SifApi.Core.SifIndexFactory.Create(item.Value.FirstIndex, item.Value.SecndIndex, item.Value.ThirdIndex));
                    }

                    _maxIndexCurrent.Clear();
                }
            }
            else
            {
                // The last flush drops all history for both maps.
                if (_maxIndexPrevious.Count > 0)
                {
                    _maxIndexPrevious.Clear();
                }

                if (_maxIndexCurrent.Count > 0)
                {
                    _maxIndexCurrent.Clear();
                }
            }
        }

        private void UpdateCurrentIndex(string name, SifApi.Core.ISifIndex iSifIndex)
        {
            // An existing entry is updated through the call. A new name gets an index built from
            // the three components, so the caller's object is not stored.
            if (_maxIndexCurrent.TryGetValue(name, out var value))
            {
                value.CompareIndicesAndUpdateThisIfOtherIsBigger(iSifIndex, false);
            }
            else
            {
                _maxIndexCurrent.Add(name, SifApi.Core.SifIndexFactory.Create(iSifIndex.FirstIndex, iSifIndex.SecndIndex, iSifIndex.ThirdIndex));
            }
        }

        private void AddAddressAndReadWriteIfNeeded(string name, SifApi.Core.ISifIndex iSifIndex, long dgTabArrayAddress, byte[] dataTypeAddress, out byte[] previousAddress, bool mustReadPreviousAddress)
        {
            // If the name and index are already queued in this batch, the queued address is
            // returned and then replaced in the shared list, which stays under its original file
            // address. No writer call and no size charge happen.
            if (_nameList.TryGetValue(name, out var value))
            {
                if (value.TryGetValue(iSifIndex, out var returnByteList))
                {
                    previousAddress = returnByteList.First();
                    returnByteList.Clear();
                    returnByteList.Add(dataTypeAddress);
                }
                else
                {
                    AddAddressStep2(value, iSifIndex, dgTabArrayAddress, dataTypeAddress, out previousAddress, mustReadPreviousAddress);
                }
            }
            else
            {
                AddAddressStep1(name, iSifIndex, dgTabArrayAddress, dataTypeAddress, out previousAddress, mustReadPreviousAddress);
            }
        }

        private void AddAddressStep1(string name, SifApi.Core.ISifIndex iSifIndex, long dgTabArrayAddress, byte[] dataTypeAddress, out byte[] previousAddress, bool mustReadPreviousAddress = true)
        {
            // The writer call receives the file address and the new data type address and supplies
            // previousAddress; otherwise previousAddress is a new 8-byte array.
            if (mustReadPreviousAddress)
            {
                _sinDataTypeWriter.Write(dgTabArrayAddress, dataTypeAddress, out previousAddress);
            }
            else
            {
                previousAddress = new byte[8];
            }


            var indexList = new SifApi.Core.CachedKeyValueSortedDictionary<SifApi.Core.ISifIndex, List<byte[]>>();
            _nameList.Add(name, indexList);
            var byteList = new List<byte[]>();

            byteList.Add(dataTypeAddress);

            indexList.Add(iSifIndex, byteList);
            // The same list object goes into both maps, so later in-batch rewrites reach the
            // address flush.
            _addressList.Add(dgTabArrayAddress, byteList);

            // A name's first entry is charged 48, against 40 in AddAddressStep2 for a further
            // index.
            _currentAddressListSizeInBytes += 48;
        }

        private void AddAddressStep2(SifApi.Core.CachedKeyValueSortedDictionary<SifApi.Core.ISifIndex, List<byte[]>> indexList, SifApi.Core.ISifIndex iSifIndex, long dgTabArrayAddress, byte[] dataTypeAddress, out byte[] previousAddress, bool mustReadPreviousAddress = true)
        {
            if (mustReadPreviousAddress)
            {
                _sinDataTypeWriter.Write(dgTabArrayAddress, dataTypeAddress, out previousAddress);
            }
            else
            {
                previousAddress = new byte[8];
            }

            var byteList = new List<byte[]>();

            byteList.Add(dataTypeAddress);

            indexList.Add(iSifIndex, byteList);
            _addressList.Add(dgTabArrayAddress, byteList);

            _currentAddressListSizeInBytes += 40;
        }

        private bool IsItTimeToFlushData(long toAdd)
        {
            // Example: with a limit of 1,000,000 and 999,990 bytes counted, adding 16 gives
            // 1,000,006, which reaches the limit, so the caller flushes first. An item larger than
            // the limit is still added after that flush.
            return (_currentAddressListSizeInBytes + _currentByteListSizeInBytes + toAdd >= _maxDataBufferSizeInBytes);
        }

        private void FlushTheAddressList()
        {
            // _nameList is cleared along with the addresses, so a repeated name and index in a
            // later batch is judged only by the max index history.
            if (_addressList.Count > 0 || _nameList.Count > 0)
            {
                if (_addressList.Count > 0)
                {
                    // SortedList orders the entries by file address before they go to the writer.
                    var s = new SortedList<long, List<byte[]>>(_addressList);
                    _sinDataTypeWriter.Write(s);
                    _addressList.Clear();
                }

                if (_nameList.Count > 0)
                {
                    _nameList.Clear();
                }

                _currentAddressListSizeInBytes = 0;
            }
        }

        private void FlushTheListOfByteLists()
        {
            if (_listOfByteLists.Count > 0)
            {
                if (!_firstDataAddressIsNotSet)
                {
                    _sinDataTypeWriter.Write(FirstDataAddress, _listOfByteLists);
                    _listOfByteLists.Clear();
                    // Resetting the flag lets the next AddByteList call set a new batch start.
                    _firstDataAddressIsNotSet = true;
                    _currentByteListSizeInBytes = 0;
                }
                else
                {
                    throw new ApplicationException("SinWriterBuffer.FlushTheListOfByteLists -- Address to file is not set.");
                }
            }
        }
        #endregion

        public static void ExtendTheByteList(List<byte> byteList)
        {
            var tentative8BytesAddress = byteList.Count;

            // Pads with new bytes until Count equals the address StaticHelper returns; a Count
            // already divisible by 8 is left unchanged.
            if (tentative8BytesAddress % 8 != 0)
            {
                var valid8BytesAddress = StaticHelper.GetValid8BytesAddressGivenTentativeAddress(tentative8BytesAddress);
                var additionalBytes = valid8BytesAddress - tentative8BytesAddress;
                byteList.AddRange(new byte[additionalBytes]);
            }
        }

        public void Dispose()
        {
            // The flag turns repeated Dispose or Close calls into no-ops after the first final
            // flush.
            lock (this)
            {
                if (_isNotClosed)
                {
                    Flush(false);
                    _isNotClosed = false;
                }
            }

        }
    }
}
