using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Contract for building bucket files. Bucket sizes are declared up front, keyed by sorted
    /// index pairs, before any data is added.
    /// </summary>
    public interface IBucketFileAdm
    {
        /// <param name="list"> Dictionary containing SesamIndex (key) and the size of the dataCard (value). </param>
        void CreateBuckets(SortedDictionary<ComparablePair<int>, long[]> list);

        /// <param name="data"> Data to add.</param>
        /// <param name="numberOfSetsLeft"> Given the index for the last one.</param>
        /// <param name="positionToPreviousSet"> Jump backward to the last datacard in the chain.</param>
        long AddNonStructuredData(double[] data, long numberOfSetsLeft, long positionToPreviousSet);
    }

}
