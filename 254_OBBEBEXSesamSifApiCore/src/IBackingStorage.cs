using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Interface for a backing storage of debug information - for now we can for instance put the indices created for the
    /// sin file into an SQLite dictionary, and compare it to what we write to the sin file.
    /// </summary>
    public interface IBackingStorage
    {
        void FlushBuffer();
        void Close();
        double[] GetDataNonStruct(long position);
        /// <summary>
        /// Sets are chained through the position of the previous set.
        /// </summary>
        long GetNumberOfSetsLeft(long positionToPreviousSet);
        /// <summary>
        /// Each set records how many sets are left and where the previous set is, forming a
        /// backward chain.
        /// </summary>
        void AddData(double[] data, long numberOfSetsLeft, long positionToPreviousSet);
        /// <summary>
        /// Returns the data and, through out parameters, the chain links that AddData stored.
        /// </summary>
        double[] GetData(long position, out long numberOfSetsLeft, out long positionToPreviousSet);

        long NextPosition {get; }

        /// <summary>
        /// With addChainedData, the sets linked to the one at this position are included as well.
        /// </summary>
        List<ISifCard> GetDataOnPosition(string name, long position, bool addChainedData);
        List<ISifCard> GetDataListOfPositions(string name, List<long> positions, bool addChainedData);
        List<ISifCard> GetDataOnPosition(IDataGroupTable dataGroupTable, long position, bool addChainedData);
        List<ISifCard> GetDataListOfPositions(IDataGroupTable dataGroupTable, long[] positions, long sizeToRead, bool addChainedData);
        List<ISifCard> GetDataListOfPositions(IDataGroupTable dataGroupTable, List<long> positions, bool addChainedData);
    }
}
