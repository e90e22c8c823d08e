/*
 * Extends ISifCardBase with setters for double or float sequences, a separate SetNewData, and a
 * read-write indexer over double values.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISifCard: ISifCardBase {
        void SetData(IEnumerable<double> data);
        void SetData(IEnumerable<float> data);
        void SetNewData(IEnumerable<double> data);
        string ToString();
        double this[int i] {
            get;
            set;
        }
    }
}
