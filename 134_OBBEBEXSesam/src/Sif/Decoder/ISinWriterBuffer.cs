/*
 * Declares a writer contract that collects address entries and byte lists keyed by long addresses,
 * then flushes them and closes.
 */
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public interface ISinWriterBuffer
    {
        void AddAddress(long dgTableAddress, byte[] dataTypeAddress);
        void AddAddress(string name, ISifIndex iSifIndex, long dgTableAddress, byte[] dataTypeAddress, out byte[] previousAddress);
        void AddByteList(long address, byte[] byteList);
        void Flush(bool isNotLastFlush = true);
        void Close();
    }
}
