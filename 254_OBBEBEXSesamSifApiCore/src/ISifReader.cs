/*
 * Reads cards one at a time, in an extended form or all at once, with a settable Format and
 * separate end-of-stream and end-of-file flags.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISifReader {
        ISifCard ReadCard();
        List<ISifCard> ReadAllCards();
        bool EndOfStream { get; }
        bool EndOfFile { get; }
        ISifCard ReadCardExtended();
        string Format { get; set; }
        void Close();
    }
}
