/*
 * Contract for objects that save themselves inside a transaction the caller supplies.
 */
using System.Data.Common;

namespace GALDALOR.BRIX.BRUM {
    public interface IActiveRecord {
        void Save(DbTransaction transaction);
    }
}
