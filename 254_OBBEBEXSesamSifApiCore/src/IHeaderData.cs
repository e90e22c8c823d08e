using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    /// <summary>
    /// A block of header bytes along with where it lives in the file and how many bytes were
    /// written.
    /// </summary>
    public interface IHeaderData {
        /// <summary>
        /// Return all relevant data in one big byte list that this reader has read
        /// from the SIN file.
        /// </summary>
        /// <returns>Byte list</returns>
        List<byte> GetHeaderData();

        /// <summary>
        /// Address is a long so positions beyond the 32-bit range can be addressed.
        /// </summary>
        int SizeOfWrittenData { get; }
        long Address { get; }
    }
}
