/*
 * Declares a bucket file that stores data sets as arrays of doubles at file positions and finds
 * those positions by ISifIndex. Data goes in with Add under an index, with AddDataOnlyNonStruct,
 * or as linked data whose sets carry a count of sets left and the position of the previous set, so
 * repeated indices form a chain. Reads either return raw arrays by position or turn positions into
 * ISifCard lists by card name or by IDataGroupTable.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    public interface IBucketFile
    {
        void FlushBuffer();
        void Close();
        void WriteId(ISifIndex id, long position);
        long AddDataOnlyNonStruct(double[] data, long numberOfSetsLeft, long positionToPreviousSet);
        long GetPosition(long startPositionAtFile, int numberOfEntriesInBucket, ISifIndex iSifIndex);
        long GetNextPositionInBucket(long startPositionAtFile, SifIndexType sifIndexType);
        /// <summary>
        /// The out storagePositionForNewPosition is the value
        /// UpdatePositionForLinkedDataWithRepeatedIndex takes later, once the new data set has its
        /// own position.
        /// </summary>
        long GetPositionForLinkedDataWithRepeatedIndex(long startPositionAtFile, int numberOfEntriesInBucket, ISifIndex iSifIndex, out long storagePositionForNewPosition);
        long GetNextFilePosition();
        long GetNumberOfSetsLeft(long positionToPreviousSet);
        List<double[]> GetNextForWhichRepeatedIndexIsLegal(long positionToStartOfLinkedList);
        void UpdatePositionForLinkedDataWithRepeatedIndex(long storagePositionForNewPosition, long positionToThisDataSet);
        long AddLinkedDataWithRepeatedIndex(double[] data, long numberOfSetsLeft, long positionToPreviousDataSet);
        void Add(ISifIndex id, double[] data, long numberOfSetsLeft, long positionToPreviousSet);
        double[] GetNonStruct(long position);

        /// <summary>
        /// Setter only; nothing declared here reads it back.
        /// </summary>
        bool FirstTimeRead { set; }

        // used when you want all positions in a tabular structure.
        List<long> CreateSetInsertionOrderOfNonZeroPositions(SifIndexType sifIndexType,
                                                             long numberOfEntriesInBucketStructure, 
                                                             long nextPosition, 
                                                             long numberOfDataSetsToRead, 
                                                             bool onFirstDim = true);

        // used if you want to list the data easily -- use this....
        List<ISifCard> GetAllFromListOfPositions(string name, IEnumerable<long> listOfPositions, long sizeToRead, bool addChainedData = false);
        // if you want to list a bucket -- but this one is a bit tedious. You can also use the other one.
        List<ISifCard> GetAllDataCardInBucket(string name, long startPositionAtFile, int numberOfEntriesInBucket, SifIndexType sifIndexType);

        /// <summary>
        /// Same parameter shapes as GetDataOnPosition and GetDataListOfPositions in
        /// IBackingStorage.
        /// </summary>
        List<ISifCard> Get(string name, long position, bool addChainedData);
        List<ISifCard> Get(string name, List<long> positions, bool addChainedData);
        List<ISifCard> Get(IDataGroupTable dataGroupTable, long position, bool addChainedData);
        List<ISifCard> Get(IDataGroupTable dataGroupTable, List<long> positions, bool addChainedData);
    }
}
