/*
 * Offers read operations by card name, like ISifModelFileAdapter, but most of them also take a
 * SifIndexType, and the model is built from an ISifModelReader.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISifModelFileAdministrator {
        int CreateModel(ISifModelReader reader);
        double[] ReadExt(string cardName, long[] id, SifIndexType indexType);
        double[] ReadAllRange(string cardName, SifIndexType indexType);
        bool ReadText(string cardName, long[] id, SifIndexType indexType, out string text);
        //Helper methods
        List<ISifCard> ReadText(string cardName, long[] id);
        void SetFirstTimeReadAll(string cardName);
        List<ISifCard> ReadAll(string cardName, SifIndexType indexType, int blockSize = 0);
        List<ISifCard> ReadCard(string cardName, long[] id, SifIndexType indexType);
        void Close();
    }
}
