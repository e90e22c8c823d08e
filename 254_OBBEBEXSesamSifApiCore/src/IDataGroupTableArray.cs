/*
 * Reads data group addresses for one IDataGroupTable from a SIN file stream, either all at once
 * into DataGroupAddresses or in batches of numberOfAddressesToRead. The array overloads fill a
 * caller-supplied array and report sizeToRead through an out parameter, while the list overloads
 * return new lists; onFirstDim defaults to true.
 */
using System.Collections.Generic;
using System.IO;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// This interface is used to read one or more card addresses into
    /// </summary>
    public interface IDataGroupTableArray
    {
        List<long> DataGroupAddresses { get; }
        bool FirstTimeRead { set; }
        void Create(ref Stream sinFileStream, IDataGroupTable dataGroupTable);
        void CreateSetOfAddresses(long[] listOfAddresses, ref Stream sinFileStream, IDataGroupTable dataGroupTable, long numberOfAddressesToRead, out long sizeToRead, bool onFirstDim = true);
        void CreateSetOfNonzeroAddresses(long[] listOfAddresses, ref Stream sinFileStream, IDataGroupTable dataGroupTable, long numberOfAddressesToRead, out long sizeToRead, bool onFirstDim = true);
        List<long> CreateSetOfAddresses(ref Stream sinFileStream, IDataGroupTable dataGroupTable, long numberOfAddressesToRead, bool onFirstDim = true);
        List<long> CreateSetInsertionOrderOfNonZeroPositions(ref Stream sinFileStream, IDataGroupTable dataGroupTable, long numberOfAddressesToRead, bool onFirstDim = true);
        List<long> CreateFullIndexSetOfAddresses(ref Stream sinFileStream, IDataGroupTable dataGroupTable, long numberOfAddressesToRead);
    }
}
