/*
 * Declares the bucket file contract keyed by ComparablePair<int>, joining creation, adding,
 * completion and lookup, with reads by ISifIndex or by pair.
 */
namespace OBBEBEX.Sesam.SifApi.Core
{
    public interface IBucketFileAdmPair : IBucketFileAdm, IBucketFileAdmPairSupLRes, IBucketFileAdmSupLRes
    {
        /// <summary>
        /// These overloads default alwaysThrowWhenIndexIsMissing to false.
        /// </summary>
        double[] GetNonStructuredData(ISifIndex id, bool alwaysThrowWhenIndexIsMissing = false);
        double[] GetNonStructuredData(ISifIndex id, IDataGroupTable dataGroupTable, bool fillDataInMemory, bool alwaysThrowWhenIndexIsMissing = false);

        double[] GetNonStructuredData(ComparablePair<int> id, bool alwaysThrowWhenIndexIsMissing = false);
        double[] GetNonStructuredData(ComparablePair<int> id, IDataGroupTable dataGroupTable, bool fillDataInMemory, bool alwaysThrowWhenIndexIsMissing = false);
    }

}
