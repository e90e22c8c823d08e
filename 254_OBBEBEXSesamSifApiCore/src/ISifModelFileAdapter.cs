/*
 * Creates a model and answers queries by card name, giving counts, table dimensions, single
 * records by a long id array, whole ranges, text and card lists. It also exposes a sorted lookup
 * table per name and writes a table of contents to a log writer.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISifModelFileAdapter : System.IDisposable {
        int CreateModel(bool processSelectedDataTypes);
        long GetCount(string cardName);
        double[] ReadExt(string cardName, long[] id);
        long[] GetTabDimensions(string cardName);
        double[] ReadAllRange(string cardName);
        /// <summary>
        /// ReadText has two forms: this one returns success with the text through an out string,
        /// while the helper below returns cards.
        /// </summary>
        bool ReadText(string cardName, long[] id, out string text);
        //Helper methods
        List<ISifCard> ReadText(string cardName, long[] id);
        void SetFirstTimeReadAll(string cardName);
        /// <summary>
        /// blockSize defaults to 0.
        /// </summary>
        List<ISifCard> ReadAll(string cardName, int blockSize = 0);
        List<ISifCard> ReadCard(string cardName, long[] id);
        SortedDictionary<string, IDataTypeTableLookUp<int>> TableLookUp { get; }
        void WriteToc(System.IO.StreamWriter logFile);
        void Close();
    }
}
