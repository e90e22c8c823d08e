/*
 * Exposes a card by its identifier, its double values and a settable list of text lines.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISifCardBase {
        string Ident { get; }
        double[] Data { get; }
        List<string> TextList { get; set; }
    }
}
