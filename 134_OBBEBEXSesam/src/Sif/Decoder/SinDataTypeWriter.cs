/*
 * Writes raw bytes into a seekable SIN stream at absolute offsets. Most overloads seek to the
 * address and write one block, or a list of blocks back to back. The batch overload seeks only
 * when the stream is not already positioned at the address. The out overload first reads the bytes
 * it is about to replace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{

    public class SinDataTypeWriter : ISinDataTypeWriter
    {
        private readonly Stream _sinStream;
        /// <summary>
        /// Eight-byte scratch area reused by every call of the out overload.
        /// </summary>
        private readonly byte[] _buffer;

        public SinDataTypeWriter(Stream sinStream)
        {
            _sinStream = sinStream;
            _buffer = new byte[8];
        }

        public void Write(long address, List<byte> data)
        {
            _sinStream.Seek(address, SeekOrigin.Begin);

            _sinStream.Write(data.ToArray(), 0, data.Count);
        }

        public void Write(IEnumerable<KeyValuePair<long, List<byte[]>>> addressList)
        {
            foreach (var kvp in addressList)
            {
                // Skipping the seek when the stream is already in place lets entries at
                // consecutive addresses be written without repositioning.
                if (_sinStream.Position != kvp.Key)
                {
                    _sinStream.Seek(kvp.Key, SeekOrigin.Begin);
                }
                // Only the first array in each entry's list is written.
                _sinStream.Write(kvp.Value.First(), 0, kvp.Value.First().Length);
            }
        }

        public void Write(long address, List<List<byte>> listOfData)
        {
            _sinStream.Seek(address, SeekOrigin.Begin);

            foreach (var newData in listOfData)
            {
                _sinStream.Write(newData.ToArray(), 0, newData.Count);
            }
        }

        public void Write(long address, List<byte[]> listOfData)
        {
            _sinStream.Seek(address, SeekOrigin.Begin);

            foreach (var newData in listOfData)
            {
                _sinStream.Write(newData, 0, newData.Length);
            }
        }

        public void Write(long address, byte[] data)
        {
            _sinStream.Seek(address, SeekOrigin.Begin);

            _sinStream.Write(data, 0, data.Length);
        }

        public void Write(long address, byte[] data, out byte[] prevAddress)
        {
            if (_sinStream.Position != address)
            {
                _sinStream.Seek(address, SeekOrigin.Begin);
            }
            
            // Reads up to eight old bytes. Near the end of the stream fewer bytes arrive, and the
            // rest are zeroed so nothing from an earlier call remains.
            var read = _sinStream.Read(_buffer, 0, _buffer.Length);
            Array.Clear(_buffer, read, _buffer.Length - read);
            // The read moved the position forward, so it is reset before the overwrite.
            _sinStream.Position = address;
            _sinStream.Write(data, 0, data.Length);
            // Hands out the shared buffer itself; its contents change on the next call, so callers
            // that need them longer must copy them.
            prevAddress = _buffer;
        }
    }
}
