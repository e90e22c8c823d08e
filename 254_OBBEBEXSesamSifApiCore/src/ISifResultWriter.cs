/*
 * Writes cards, either from a card object or from an id with double or float values, writes an
 * Iend card whose continuation defaults to 0, and ends with FlushAndClose.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISifResultWriter {
        void FlushAndClose();
        void WriteCard(ISifCard sifCard);
        void WriteCard(string id, IEnumerable<double> values);
        void WriteCard(string id, IEnumerable<float> values);
        void WriteIend(int continuation = 0);
    }
}
