/*
 * Holds the working state for building one named bucket: a batch of data group addresses with
 * counters for those read and used, the first and last index in the current bucket, and the
 * largest first, second and third indices seen.
 */
namespace OBBEBEX.Sesam.SifApi.Core
{
    public interface ICreateBucketIndexData
    {
        string Name { get; }
        ISifBucketFileAdministrator BucketFileAdm { get; }
        IDataGroupTableArray DataGroupTableArray { get; }
        long[] SetOfAddresses { get; }
        int NumberOfAddressesRead { get; set; }
        int NumberOfAddressesUsed { get; set; }
        int Idx { get; set; }
        ISifIndex FirstIndexInBucket { get; set; }
        ISifIndex LastIndexInBucket { get; set; }
        int NumberOfEntriesInCurrentBucket { get; set; }
        int Count { get; set; }
        int MaxFirstIndex { get; set; }
        int MaxSecndIndex { get; set; }
        int MaxThirdIndex { get; set; }
    }
}
