/*
 * Writes bytes at a long address from several shapes: a byte list, a list of byte lists, a list of
 * byte arrays, a single array, or a sequence of pairs that each carry their own address.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISinDataTypeWriter {
        void Write(long address, List<byte> data);
        void Write(IEnumerable<KeyValuePair<long, List<byte[]>>> addressList);
        void Write(long address, List<List<byte>> listOfData);
        void Write(long address, List<byte[]> listOfData);
        void Write(long address, byte[] data);
        /// <summary>
        /// This overload also returns a byte array through an out parameter.
        /// </summary>
        void Write(long address, byte[] data, out byte[] prevAddress);
    }
}
