/*
 * Returns two maps: one from int pairs to double arrays, and one from ints to lists of text lines.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface IWindExtensionCore {
        Dictionary<ComparablePair<int>, double[]> GetRvfatdam();
        Dictionary<int, List<string>> GetTdfatdam();
    }
}
