/*
 * Declares the members shared by the int-keyed and pair-keyed bucket files.
 */
namespace OBBEBEX.Sesam.SifApi.Core
{
    public interface IBucketFileAdmSupLRes
    {
        void Complete();

        int TotalNumberOfEntriesInBucketStructure { get; }
    }

}
