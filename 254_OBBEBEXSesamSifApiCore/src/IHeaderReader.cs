/*
 * Decodes a SIN header from a stream passed by reference and exposes its bytes, text and results
 * list.
 */
using System.IO;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface IHeaderReader: IHeaderAdmin {
        int DecodeSinHeader(ref Stream sinFileStream);
        bool ResultsFound { get; }
        byte[] HeaderAreaBytes { get; }
        string HeaderAreaString { get; }
        int NSPI { get; }
    }
}
