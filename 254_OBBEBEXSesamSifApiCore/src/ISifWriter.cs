/*
 * Writes cards from a card object or from an id with double or float sequences or arrays, and also
 * writes matrices, text cards and SIN cards, with Flush, Close and WriteIend.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISifWriter {
        void Flush();
        void Close();
        /// <summary>
        /// skipFirstEntry defaults to false in every WriteCard overload and in WriteTextCard.
        /// </summary>
        void WriteCard(ISifCard card, bool skipFirstEntry = false);
        void WriteCard(string id, IEnumerable<double> values, bool skipFirstEntry = false);
        void WriteCard(string id, IEnumerable<float> values, bool skipFirstEntry = false);
        void WriteCard(string id, double[] values, bool skipFirstEntry = false);
        void WriteCard(string id, float[] values, bool skipFirstEntry = false);
        /// <summary>
        /// The values are a params array, so they can be passed inline after the row and column
        /// counts.
        /// </summary>
        void WriteMatrix(int nRows, int nCols, params double[] values);
        void WriteTextCard(string id, List<string> text, double[] values, bool skipFirstEntry = false);
        /// <summary>
        /// Both SIN card overloads take float lists, not doubles, and writeFirst defaults to true.
        /// </summary>
        void WriteSinCard(string id, List<string> textData, List<float> data, bool writeFirst = true);
        void WriteSinCard(string id, List<float> data, bool writeFirst = true);
        void WriteIend(int continuation = 0);
    }
}
