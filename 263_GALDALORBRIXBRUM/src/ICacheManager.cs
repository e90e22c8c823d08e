/*
 * Hands out a default cache or one chosen by name, and declares Reset.
 */
using System.Data.OleDb;

namespace GALDALOR.BRIX.BRUM {
    public interface ICacheManager {
        ICache GetCache();
        ICache GetCache(string cachename);
        void Reset();
    }
}
