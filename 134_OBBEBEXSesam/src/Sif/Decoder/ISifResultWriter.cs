/*
 * Contract for writing SIF result cards: either a whole card object, or an identifier with a
 * sequence of double or float values; FlushAndClose ends the output.
 */
#region Using directives

using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.Core;

#endregion

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Provides methods to write SIF result cards.
    /// </summary>
    public interface ISifResultWriter
    {
        void FlushAndClose();

        void WriteCard(ISifCard sifCard);

        void WriteCard(string id, IEnumerable<double> values);

        void WriteCard(string id, IEnumerable<float> values);

        void WriteIend(int continuation = 0);
    }
}
