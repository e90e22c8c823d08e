/*
 * Reads cards one at a time from an exposed stream, with an end-of-file flag and Close.
 */
using System.IO;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISifModelReader {
        Stream SinFileStream { get; }
        ISifCard ReadCard();
        bool EndOfFile { get; }
        void Close();
    }
}
