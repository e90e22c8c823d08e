/*
 * Declares adding and reading of double arrays keyed by ComparablePair<int>, either as a raw array
 * or as a list of ISifCard with a found flag.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    public interface IBucketFileAdmPairSupLRes : IBucketFileAdmSupLRes
    {
        void Add(ComparablePair<int> id, double[] data);

        double[] Get(ComparablePair<int> id, bool alwaysThrowWhenIndexIsMissing = true);
        List<ISifCard> Get(ComparablePair<int> id, IDataGroupTable dataGroupTable, bool fillDataInMemory, out bool dataFound);
    }

}
