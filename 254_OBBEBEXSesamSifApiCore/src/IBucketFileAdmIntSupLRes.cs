/*
 * Declares int-keyed adding and reading for a bucket file, with a separate pair of calls for ids
 * that may repeat, which read back as lists of arrays.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Methods used to populate data into bucket file.
    /// </summary>
    public interface IBucketFileAdmIntSupLRes : IBucketFileAdmSupLRes
    {
        void Add(int id, double[] data);
        void AddForOneBucketOnly(int id, double[] data);
        void AddDataForWhichRepeatedIndexIsLegal(int id, double[] data, bool firstTime);

        /// <summary>
        /// alwaysThrowWhenIndexIsMissing defaults to true here and on
        /// GetForWhichRepeatedIndexIsLegal.
        /// </summary>
        double[] Get(int id, bool alwaysThrowWhenIndexIsMissing = true);
        List<ISifCard> Get(int id, IDataGroupTable dataGroupTable, bool fillDataInMemory, out bool dataFound);
        List<double[]> GetForWhichRepeatedIndexIsLegal(int id, bool alwaysThrowWhenIndexIsMissing = true);
        List<double[]> GetNextForWhichRepeatedIndexIsLegal();
    }
}
