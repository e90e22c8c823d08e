/*
 * Wraps a caller-supplied stream as read-only SIF storage. The overloads that take an
 * IDataGroupTable pass the stream by ref to DataGroupContents under a lock on the instance, while
 * every other IBackingStorage member throws NotImplementedException. The instance owns the stream
 * and disposes it once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class BackingStorageSin : IBackingStorage
    {
        /// <summary>
        /// Passed by ref to DataGroupContents, so the field holds whatever stream that call leaves
        /// in it.
        /// </summary>
        private Stream? _backingStorageStream;
        private bool _isNotClosed = true;

        /// <summary>
        /// Ownership passes to this instance, and Dispose or Close disposes this stream.
        /// </summary>
        public BackingStorageSin(Stream sinBackingStorage)
        {
            lock (this)
            {
                _backingStorageStream = sinBackingStorage;
            }
        }

        public void FlushBuffer()
        {
            throw new NotImplementedException("BackingStorageSin.FlushBuffer -- For SIF/SIU files.");
        }

        public void Close()
        {
            Dispose();
        }

        public List<ISifCard> GetDataOnPosition(string name, long position, bool addChainedData)
        {
            throw new NotImplementedException("BackingStorageSin.GetDataOnPosition -- For SIF/SIU files.");
        }

        public List<ISifCard> GetDataListOfPositions(string name, List<long> positions, bool addChainedData)
        {
            throw new NotImplementedException("BackingStorageSin.GetDataListOfPositions -- For SIF/SIU files.");
        }
 
        public List<ISifCard> GetDataOnPosition(IDataGroupTable dataGroupTable, long position, bool addChainedData)
        {
            lock (this)
            {
                // The lock serialises calls, so reads through the one shared stream do not
                // interleave.
                return DataGroupContents.GetAllFromPosition(ref _backingStorageStream!, dataGroupTable, position, addChainedData);
            }
        }

        /// <summary>
        /// The array overload also passes sizeToRead through to DataGroupContents.
        /// </summary>
        public List<ISifCard> GetDataListOfPositions(IDataGroupTable dataGroupTable, long[] positions, long sizeToRead, bool addChainedData)
        {
            lock (this)
            {
                return DataGroupContents.GetAllFromListOfPositions(ref _backingStorageStream!, dataGroupTable, positions, sizeToRead, addChainedData);
            }
        }
 
        public List<ISifCard> GetDataListOfPositions(IDataGroupTable dataGroupTable, List<long> positions, bool addChainedData)
        {
            lock (this)
            {
                return DataGroupContents.GetAllFromListOfPositions(ref _backingStorageStream!, dataGroupTable, positions, addChainedData);
            }
        }

        public double[] GetDataNonStruct(long position)
        {
            throw new NotImplementedException("BackingStorageSin.GetDataNonStruct -- For SIF/SIU files.");
        }

        public long GetNumberOfSetsLeft(long positionToPreviousSet)
        {
            throw new NotImplementedException("BackingStorageSin.GetNumberOfSetsLeft -- For SIF/SIU files.");
        }

        public void AddData(double[] data, long numberOfSetsLeft, long positionToPreviousSet)
        {
            throw new NotImplementedException("BackingStorageSin.AddData -- For SIF/SIU files.");
        }

        public double[] GetData(long position, out long numberOfSetsLeft, out long positionToPreviousSet)
        {
            throw new NotImplementedException("BackingStorageSin.GetData -- For SIF/SIU files.");
        }

        /// <summary>
        /// Always 0; this storage does not track a write position.
        /// </summary>
        public long NextPosition => 0;
        /// <summary>
        /// The flag check runs inside the lock, so concurrent or repeated calls, including Close,
        /// dispose the stream only once.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                if (_isNotClosed)
                {
                    _isNotClosed = false;
                    _backingStorageStream?.Dispose();
                }
            }
        }
    }
}
