/*
 * Pairs an index scratch file with a backing storage built from a stream the caller supplies, and
 * reads grouped data through an IDataGroupTable. Records are added complete, with an index and a
 * position the caller already knows, so nothing is written to the backing storage here. Reads take
 * one position, a list of positions, or every record of a bucket; a bucket is scanned from its
 * start offset and each record is then resolved through the storage with chained data. Positions
 * come from the base class lookups, and their -1 for no match becomes an empty result here.
 */
using OBBEBEX.Sesam.SifApi.Core;
using System;
using System.Collections.Generic;
using System.IO;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// BucketFile One for SIN
    /// </summary>
    public class BucketFileOneSin : BucketFileOneBase, IBucketFile
    {
        /// <summary>
        /// Built once in the constructor from the supplied stream; unlike BucketFileOne, this class
        /// neither closes nor disposes it.
        /// </summary>
        private readonly IBackingStorage _backingStorage;

        /// <summary>
        /// BucketFileOneSin constructor
        /// </summary>
        /// <param name="fileNameBucket">Bucket filename</param>
        /// <param name="sinBackingStorage">BackingStorage stream</param>
        public BucketFileOneSin(string fileNameBucket, Stream sinBackingStorage) : base(fileNameBucket)
        {
            // The stream passed in goes to the factory unchanged.
            _backingStorage = BackingStorageFactory.CreateSin(sinBackingStorage);
        }

        ///<summary>FlushBuffer is not supported for this file -- used by SIF/SIU</summary>
        public void FlushBuffer()
        {
            throw new NotImplementedException("NotImplementedException -- BucketFileOneSin.FlushBuffer - only for SIF/SIU.");
        }

        /// <summary>
        ///  First time read
        /// </summary>
        public bool FirstTimeRead { get; set; }

        ///<summary>Add data only NonStruct</summary> 
        public long AddDataOnlyNonStruct(double[] data, long numberOfSetsLeft, long positionToPreviousSet)
        {
            throw new NotImplementedException("NotImplementedException -- BucketFileOneSin.AddDataOnlyNonStruct");
        }

        ///<summary>Get data only nonStruct</summary> 
        public double[] GetNonStruct(long position)
        {
            throw new NotImplementedException("NotImplementedException -- BucketFileOneSin.GetNonStruct");
        }

        ///<summary>CreateSetInsertionOrderOfNonZeroPositions</summary>
        public List<long> CreateSetInsertionOrderOfNonZeroPositions(SifIndexType sifIndexType, long numberOfEntriesInBucketStructure, long nextPosition,
                long numberOfDataSetsToRead, bool onFirstDim = true)
        {
            throw new NotImplementedException("NotImplementedException -- BucketFileOneSin.CreateSetInsertionOrderOfNonZeroPositions");
        }

        public List<ISifCard> GetAllFromListOfPositions(string name, IEnumerable<long> listOfPositions, long sizeToRead, bool addChainedData = false)
        {
            throw new NotImplementedException("NotImplementedException -- BucketFileOneSin.GetAllFromListOfPositions");
        }

        /// <summary>Get data</summary>
        public List<ISifCard> Get(string name, long position, bool addChainedData)
        {
            throw new NotImplementedException("NotImplementedException -- BucketFileOneSin.Get -- long position, For SupLRes SIF/SIU");
        }

        /// <summary>Get data</summary>
        public List<ISifCard> Get(string name, List<long> positions, bool addChainedData)
        {
            throw new NotImplementedException("NotImplementedException -- BucketFileOneSin.Get -- List<long> positions, For SupLRes SIF/SIU");
        }

        /// <summary>GetDataInBucket
        /// </summary>
        public List<ISifCard> GetAllDataCardInBucket(string name, long startPositionAtFile, int numberOfEntriesInBucket, SifIndexType sifIndexType)
        {
            List<long> retLongList = new List<long>();
            // Records are read from the offset given, not from wherever the stream stood; the
            // layout matches BucketFileOne, with one to three 4-byte indices and an 8-byte
            // position.
            BucketStream.Seek(startPositionAtFile, SeekOrigin.Begin);
            switch (sifIndexType)
            {
                case SifIndexType.OneIndex:
                    {
                        for (int ii1 = 0; ii1 < numberOfEntriesInBucket; ii1++)
                        {
                            // Read only to advance past the index.
                            int int32 = BinaryBucketReader.ReadInt32(); //int

                            long pos64 = BinaryBucketReader.ReadInt64();//long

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

                            long pos64 = BinaryBucketReader.ReadInt64();//long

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

                            long pos64 = BinaryBucketReader.ReadInt64();//long

                            retLongList.Add(pos64);
                        }
                        break;
                    }
                default:
                    // Other index types have no known record size, so reading stops before the
                    // stream is read with the wrong record size.
                    throw new ApplicationException("BucketFileOne.GetDataInBucket -- Illegal index type for this operation.");
            }

            List<ISifCard> sifCardsList = new List<ISifCard>();
            foreach (long positionAtFile in retLongList)
            {
                // Each bucket record may expand to several cards because chained data is
                // requested.
                sifCardsList.AddRange(_backingStorage.GetDataOnPosition(name, positionAtFile, true));
            }

            return sifCardsList;
        }

        ///<summary>GetNumberOfSetsLeft</summary>
        public long GetNumberOfSetsLeft(long positionToPreviousSet)
        {
            throw new NotImplementedException("NotImplementedException -- BucketFileOneSin.GetNumberOfSetsLeft");
        }

        ///<summary>GetNextForWhichRepeatedIndexIsLegal</summary>
        public List<double[]> GetNextForWhichRepeatedIndexIsLegal(long positionToStartOfLinkedList)
        {
            throw new NotImplementedException("NotImplementedException -- BucketFileOneSin.GetNextForWhichRepeatedIndexIsLegal");
        }

        ///<summary>AddLinkedDataWithRepeatedIndex</summary>
        public long AddLinkedDataWithRepeatedIndex(double[] data, long numberOfSetsLeft, long positionToPreviousDataSet)
        {
            throw new NotImplementedException("NotImplementedException -- BucketFileOneSin.AddLinkedDataWithRepeatedIndex");
        }

        /// <summary>Add data</summary>
        public void Add(ISifIndex id, double[] data, long numberOfSetsLeft, long positionToPreviousSet)
        {
            throw new NotImplementedException("NotImplementedException -- BucketFileOneSin.Add");
        }

        /// <summary>Get data for SIF/SIN using dataGroupTable</summary>
        public List<ISifCard> Get(IDataGroupTable dataGroupTable, long position, bool addChainedData)
        {
            // A negative position, such as the -1 that GetPosition returns on a miss, gives an
            // empty list without touching the storage.
            if (position < 0)
            {
                return new List<ISifCard>();
            }

            return _backingStorage.GetDataOnPosition(dataGroupTable, position, addChainedData);
        }

        /// <summary>Get data for SIF/SIN using dataGroupTable</summary>
        public List<ISifCard> Get(IDataGroupTable dataGroupTable, List<long> positions, bool addChainedData)
        {
            // Negative entries in the list are not filtered here; the storage receives the list as
            // given.
            return _backingStorage.GetDataListOfPositions(dataGroupTable, positions, addChainedData);
        }

        /// <summary>Add index and position -- single</summary>
        public void Add(ISifIndex id, long position)
        {
            // Writes the index and then the position at the current stream position, so records
            // are appended in call order as long as nothing else moves the stream.
            WriteId(id, position);
        }
    }
}
