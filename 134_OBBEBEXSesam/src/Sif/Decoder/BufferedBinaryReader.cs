using System;
using System.IO;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// BufferedBinaryReader coded to as a file <see cref="BinaryReader"/>
    /// </summary>
    internal class BufferedBinaryReader : BinaryReader
    {
        /// <summary>
        /// Buffers a window of the stream in memory: up to the backward size before the requested
        /// position and the forward size from the window start.
        /// </summary>
        private int _forwardBufferBytes;
        private int _backwardBufferBytes;

        private long _bufferStartPositionInStream;
        private bool _hasBuffered;
        private MemoryStream _memoryStream;
        private Stream _underlyingStream;


        public BufferedBinaryReader(Stream stream, int backwardBufferKb, int forwardBufferKb) : base(stream)
        {
            _forwardBufferBytes = 1024 * forwardBufferKb;
            _backwardBufferBytes = 1024 * backwardBufferKb;
            _underlyingStream = stream;
            _hasBuffered = false;
        }

        /// <summary>
        /// Reads the specified number of bytes from the buffered stream.
        /// </summary>
        /// <param name="numBytesToRead">Number of bytes to read.</param>
        /// <returns>The byte array,</returns>
        public override byte[] ReadBytes(int numBytesToRead)
        {
            // The first read always buffers from offset 0, whatever the underlying stream
            // position.
            if (!_hasBuffered)
            {
                FillInternalBuffer(0);
            }
            else
            {
                // Refills when the read would pass the forward size; e.g. with 64 KB forward,
                // position 65530 and 8 bytes needed, the window is rebuilt at the current absolute
                // position.
                if (_memoryStream.Position + numBytesToRead > _forwardBufferBytes)
                {
                    FillInternalBuffer(_bufferStartPositionInStream + _memoryStream.Position);
                }
            }

            var bytes = new byte[numBytesToRead];
            // Read from memory stream
            _memoryStream.Read(bytes, 0, numBytesToRead);
            return bytes;
        }

        /// <summary>
        /// Read a double
        /// </summary>
        /// <returns></returns>
        public override double ReadDouble()
        {
            return BitConverter.ToDouble(ReadBytes(8), 0);
        }

        /// <summary>
        /// Read a long
        /// </summary>
        /// <returns></returns>
        public override long ReadInt64()
        {
            return BitConverter.ToInt64(ReadBytes(8), 0);
        }

        /// <summary>
        /// Implements a position seek for files.
        /// </summary>
        /// <param name="position">The desired position</param>
        /// <returns></returns>
        public bool Seek(long position)
        {
            if (_memoryStream == null)
            {
                FillInternalBuffer(position);
            }
            else
            {
                long ms_pos = position - _bufferStartPositionInStream;

                // Positions before the window or beyond its length trigger a refill; positions
                // inside only move the memory stream.
                if (ms_pos < 0)
                {
                    FillInternalBuffer(position);
                }
                else if (ms_pos > _memoryStream.Length)
                {
                    FillInternalBuffer(position);
                }
                else if (ms_pos != _memoryStream.Position)
                {
                    _memoryStream.Seek(ms_pos, SeekOrigin.Begin);
                }
            }
            return true;
        }


        /// <summary>
        /// Actual position 
        /// </summary>
        public long Position()
        {
            if (_memoryStream == null)
                return 0L;

            return _bufferStartPositionInStream + _memoryStream.Position;
        }

        private void FillInternalBuffer(long startPos)
        {
            // Keeps up to the backward size before startPos, never before 0; e.g. startPos 1000
            // with 4 KB back gives a window starting at 0 and memory position 1000.
            long bufferSizeBefore = Math.Min(startPos, _backwardBufferBytes);
            _bufferStartPositionInStream = startPos - bufferSizeBefore;
            if (_bufferStartPositionInStream != _underlyingStream.Position)
            {
                _underlyingStream.Seek(_bufferStartPositionInStream, SeekOrigin.Begin);
            }

            // Limits the window to the bytes left in the stream; the minimum never exceeds the
            // forward size, so it fits in an int.
            int bufferSizeAfter = (int)Math.Min(_forwardBufferBytes, _underlyingStream.Length - _bufferStartPositionInStream);
            var buffer = base.ReadBytes(bufferSizeAfter);
            _memoryStream = new MemoryStream(buffer)
            {
                Position = bufferSizeBefore
            };

            _hasBuffered = true;
        }
    }
}
