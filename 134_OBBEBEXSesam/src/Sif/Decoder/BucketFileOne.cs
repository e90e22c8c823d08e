/*
 * Keeps an index file of fixed-layout records, each holding one to three 32-bit index values
 * followed by a 64-bit position, and pairs it with a backing storage created from a second file
 * name that holds the numeric data. Add writes the index through the base class, then the backing
 * storage's next position, then hands the data to that storage, so each record points at its data
 * set. Readers either walk all of a bucket's records and fetch each data set, or page through
 * records across repeated CreateSetInsertionOrderOfNonZeroPositions calls that share the stream
 * position and the read counters. Data without an index record goes straight to the backing
 * storage, and the caller keeps the returned position.
 */
using OBBEBEX.Sesam.SifApi.Core;
using System;
using System.Collections.Generic;
using System.IO;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// BucketFile One
    /// </summary>
    public class BucketFileOne : BucketFileOneBase, IBucketFile
    {
        /// <summary>
        /// Created in the constructor and owned by this object: Close and Dispose shut it down
        /// after the bucket stream.
        /// </summary>
        private readonly IBackingStorage _backingStorage;

        public BucketFileOne(string fileNameBucket, string fileNameBackingStorage, int maxNumberOfSetsInBuffer) : base(fileNameBucket)
        {
            // Starts true so the first paged read seeks to the caller's start position and resets
            // its counters.
            FirstTimeRead = true;
            // maxNumberOfSetsInBuffer is passed to the factory unchanged; FlushBuffer forwards to
            // this storage.
            _backingStorage = BackingStorageFactory.Create(fileNameBackingStorage, maxNumberOfSetsInBuffer);
        }

        public void FlushBuffer()
        {
            _backingStorage.FlushBuffer();
        }

        /// <summary>
        /// Only settable from outside; a caller sets it back to true to restart paged reading from
        /// a new start position.
        /// </summary>
        public bool FirstTimeRead { private get; set; }

        /// <summary>
        /// Counts records consumed by paged reads since the last restart, so paging stops at the
        /// bucket's entry count.
        /// </summary>
        private long DataSizeRead { get; set; }
        /// <summary>
        /// Byte offset just past the last record read; it is advanced by the record size, and a
        /// restart overwrites it with the caller's nextPosition.
        /// </summary>
        private long NextPosition { get; set; }

        public void Add(ISifIndex id, double[] data, long numberOfSetsLeft, long positionToPreviousSet)
        {
            // Seeks to the position the shared stream already has, so the record goes wherever the
            // last read or write left the stream.
            SeekPosition();
            // Index fields first, then WriteData adds the 64-bit position, giving one complete
            // record.
            WriteId(id);
            WriteData(data, numberOfSetsLeft, positionToPreviousSet);
        }

        public List<ISifCard> Get(string name, long position, bool addChainedData)
        {
            // Returns whatever the backing storage yields for that position, with chained data
            // when requested.
            return _backingStorage.GetDataOnPosition(name, position, addChainedData);
        }

        public List<ISifCard> Get(string name, List<long> positions, bool addChainedData)
        {
            throw new NotImplementedException("NotImplementedException -- BucketFileOne.Get -- List<long> positions, For SupLRes SIF/SIU");
        }

        public List<ISifCard> Get(IDataGroupTable dataGroupTable, long position, bool addChainedData)
        {
            throw new NotImplementedException("NotImplementedException -- BucketFileOne.Get -- long position, For SupLRes SIN");
        }

        public List<ISifCard> Get(IDataGroupTable dataGroupTable, List<long> positions, bool addChainedData)
        {
            throw new NotImplementedException("NotImplementedException -- BucketFileOne.Get -- List<long> positions, For SupLRes SIN");
        }

        public List<long> CreateSetInsertionOrderOfNonZeroPositions(SifIndexType sifIndexType, long numberOfEntriesInBucketStructure,
                long nextPosition, long numberOfDataSetsToRead, bool onFirstDim = true)
        {
            List<long> retLongList = new List<long>();
            int int32 = 0;
            long pos64 = 0;
            int int32b = 0;
            int int32c = 0;
            // On restart the counters are reset and the stream moves to nextPosition; later calls
            // rely on the stream still standing after the last record they read, so no other read
            // or write may move BucketStream between calls.
            if (FirstTimeRead == true)
            {
                DataSizeRead = 0;
                NextPosition = nextPosition;

                BucketStream.Seek(NextPosition, SeekOrigin.Begin);
                FirstTimeRead = false;
            }

            // Caps the page at what remains: with 10 entries and pages of 4, the calls return 4, 4
            // and 2 positions, then an empty list because 10 - 10 is 0.
            long numberOfRecordsToRead = Math.Min(numberOfDataSetsToRead, numberOfEntriesInBucketStructure - DataSizeRead);
            switch (sifIndexType)
            {
                case SifIndexType.OneIndex:
                    {
                        for (int ii1 = 0; ii1 < numberOfRecordsToRead; ii1++)
                        {
                            // The index value is read only to step over it; only the position is
                            // kept.
                            int32 = BinaryBucketReader.ReadInt32();

                            pos64 = BinaryBucketReader.ReadInt64(); //long 

                            // One 4-byte index plus an 8-byte position gives 12 bytes per record.
                            NextPosition += (4 + 8);//1*4 + 8
                            DataSizeRead++;


                            retLongList.Add(pos64);
                        }
                        break;
                    }
                case SifIndexType.TwoIndex:
                    {
                        for (int ii2 = 0; ii2 < numberOfRecordsToRead; ii2++)
                        {
                            int32 = BinaryBucketReader.ReadInt32();

                            int32b = BinaryBucketReader.ReadInt32();

                            pos64 = BinaryBucketReader.ReadInt64(); //long 

                            // Two 4-byte indices plus the position give 16 bytes.
                            NextPosition += (8 + 8);//2*4 + 8
                            DataSizeRead++;

                            retLongList.Add(pos64);
                        }
                        break;
                    }
                case SifIndexType.ThreeIndex:
                    {
                        for (int ii3 = 0; ii3 < numberOfRecordsToRead; ii3++)
                        {
                            int32 = BinaryBucketReader.ReadInt32();

                            int32b = BinaryBucketReader.ReadInt32();

                            int32c = BinaryBucketReader.ReadInt32();

                            pos64 = BinaryBucketReader.ReadInt64(); //long 

                            // Three 4-byte indices plus the position give 20 bytes.
                            NextPosition += (12 + 8);//3*4 + 8
                            DataSizeRead++;

                            retLongList.Add(pos64);
                        }
                        break;
                    }
                default:
                    // NoIndex and any other type have no record layout here, so the call throws
                    // instead of reading the stream with the wrong record size.
                    throw new ApplicationException("BucketFileOne.CreateSetInsertionOrderOfNonZeroPositions -- Illegal index type for this operation.");
            }

            return retLongList;
        }

        public List<ISifCard> GetAllFromListOfPositions(string name, IEnumerable<long> listOfPositions, long sizeToRead, bool addChainedData = false)
        {
            // Positions are fetched in the order given; an empty sequence gives an empty list, and
            // sizeToRead plays no part.
            List<ISifCard> sifCards = new List<ISifCard>();
            foreach (long position in listOfPositions)
            {
                sifCards.AddRange(_backingStorage.GetDataOnPosition(name, position, addChainedData));
            }

            return sifCards;
        }

        /// <summary>
        /// Hides rather than overrides the base method, so a call through a BucketFileOneBase
        /// reference closes only the bucket stream.
        /// </summary>
        public new void Close()
        {
            base.Close();
            _backingStorage.Close();
        }

        public new void Dispose()
        {
            // Base disposal is guarded and runs once; the storage is disposed only if it
            // implements IDisposable.
            base.Dispose();

            (_backingStorage as IDisposable)?.Dispose();
        }

        #region non struct support

        public double[] GetNonStruct(long position)
        {
            return _backingStorage.GetDataNonStruct(position);
        }

        public long AddDataOnlyNonStruct(double[] data, long numberOfSetsLeft, long positionToPreviousSet)
        {
            // No index record is written; the caller must keep the returned position to read the
            // set back with GetNonStruct.
            long position = WriteDataWithRepeatedIndex(data, numberOfSetsLeft, positionToPreviousSet);
            return position;
        }

        #endregion non struct support

        public List<ISifCard> GetAllDataCardInBucket(string name, long startPositionAtFile, int numberOfEntriesInBucket, SifIndexType sifIndexType)
        {
            List<long> retLongList = new List<long>();
            // All record positions are read first and the data is fetched afterwards, so the
            // bucket stream is not touched during the storage reads.
            BucketStream.Seek(startPositionAtFile, SeekOrigin.Begin);

            switch (sifIndexType)
            {
                case SifIndexType.OneIndex:
                    {
                        for (int ii1 = 0; ii1 < numberOfEntriesInBucket; ii1++)
                        {
                            int int32 = BinaryBucketReader.ReadInt32(); //int

                            long pos64 = BinaryBucketReader.ReadInt64(); //long 

                            retLongList.Add(pos64);
                        }
                        break;
                    }
                case SifIndexType.TwoIndex:
                    {
                        for (int ii2 = 0; ii2 < numberOfEntriesInBucket; ii2++)
                        {
                            int int32 = BinaryBucketReader.ReadInt32(); //int

                            int int32b = BinaryBucketReader.ReadInt32();//int

                            long pos64 = BinaryBucketReader.ReadInt64(); //long 

                            retLongList.Add(pos64);
                        }
                        break;
                    }
                case SifIndexType.ThreeIndex:
                    {
                        for (int ii3 = 0; ii3 < numberOfEntriesInBucket; ii3++)
                        {
                            int int32 = BinaryBucketReader.ReadInt32(); //int

                            int int32b = BinaryBucketReader.ReadInt32();//int

                            int int32c = BinaryBucketReader.ReadInt32();//int

                            long pos64 = BinaryBucketReader.ReadInt64(); //long 

                            retLongList.Add(pos64);
                        }
                        break;
                    }
                default:
                    throw new ApplicationException("BucketFileOne.GetDataInBucket -- Illegal index type for this operation.");
            }

            List<ISifCard> sifCardsList = new List<ISifCard>();
            foreach (long positionAtFile in retLongList)
            {
                // Chained data is always requested here, so one position may contribute several
                // cards.
                sifCardsList.AddRange(_backingStorage.GetDataOnPosition(name, positionAtFile, true));
            }

            return sifCardsList;
        }

        public long GetNumberOfSetsLeft(long positionToPreviousSet)
        {
            return _backingStorage.GetNumberOfSetsLeft(positionToPreviousSet);
        }

        public List<double[]> GetNextForWhichRepeatedIndexIsLegal(long positionToStartOfLinkedList)
        {
            throw new NotImplementedException("NotImplementedException -- BucketFileOne.GetNextForWhichRepeatedIndexIsLegal -- Don't use with SupLRes");
        }

        [Obsolete]
        public double[] Get(long position)
        {
            throw new NotImplementedException("NotImplementedException -- BucketFileOne.Get -- Don't use with SupLRes");
        }

        public long AddLinkedDataWithRepeatedIndex(double[] data, long numberOfSetsLeft, long positionToPreviousDataSet)
        {
            // Same storage write as AddDataOnlyNonStruct; the previous-set position passed in
            // links the new set to an earlier one.
            long position = WriteDataWithRepeatedIndex(data, numberOfSetsLeft, positionToPreviousDataSet);
            return position;
        }

        private long WriteDataWithRepeatedIndex(double[] data, long numberOfSetsLeft, long positionToPreviousSet)
        {
            // Taken before AddData, so the value is the position the storage reported before this
            // set was added.
            long returnPosition = _backingStorage.NextPosition;
            _backingStorage.AddData(data, numberOfSetsLeft, positionToPreviousSet);

            return returnPosition;
        }

        private void WriteData(double[] data, long numberOfSetsLeft, long positionToPreviousSet)
        {
            // Written right after the index fields by Add, completing the record with the storage
            // position read before AddData.
            BinaryBucketWriter.Write(_backingStorage.NextPosition);

            _backingStorage.AddData(data, numberOfSetsLeft, positionToPreviousSet);
        }
    }
}
