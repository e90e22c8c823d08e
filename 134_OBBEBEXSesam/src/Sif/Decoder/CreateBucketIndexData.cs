/*
 * Holds the working state for building a bucket index over one sin file stream. The constructor
 * creates the bucket file administrator through SifBucketFileFactory.CreateSin, passing every
 * stream and sizing argument, along with an empty data group table array and an address buffer of
 * sizeOfBuckets entries. The counters and the first and last index start at zero, and the three
 * maximum indices start at -1. Name, BucketFileAdm, DataGroupTableArray and SetOfAddresses are
 * fixed after construction; every other property has a public setter.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System.IO;
    using SifApi.Core;

    public class CreateBucketIndexData : ICreateBucketIndexData
    {
        public string Name
        {
            get;
        }

        public ISifBucketFileAdministrator BucketFileAdm
        {
            get;
        }

        public IDataGroupTableArray DataGroupTableArray
        {
            get;
        }

        /// <summary>
        /// The array reference cannot be replaced, but its elements stay writable. Its length is
        /// the sizeOfBuckets given to the constructor.
        /// </summary>
        public long[] SetOfAddresses
        {
            get;
        }

        public int NumberOfAddressesRead
        {
            get; set;
        }

        public int NumberOfAddressesUsed
        {
            get; set;
        }

        public int Idx
        {
            get; set;
        }

        public ISifIndex FirstIndexInBucket
        {
            get; set;
        }

        public ISifIndex LastIndexInBucket
        {
            get; set;
        }

        public int NumberOfEntriesInCurrentBucket
        {
            get; set;
        }

        public int Count
        {
            get; set;
        }

        public int MaxFirstIndex
        {
            get; set;
        }

        public int MaxSecndIndex
        {
            get; set;
        }

        public int MaxThirdIndex
        {
            get; set;
        }

        public CreateBucketIndexData(string userFolder, string name, int ihref, Stream sinFileStream, int sizeOfBuckets,
            int numberOfDataInMemory)
        {
            this.Name = name;
            this.BucketFileAdm = SifBucketFileFactory.CreateSin(userFolder, name, ihref, sinFileStream, sizeOfBuckets, numberOfDataInMemory);
            this.DataGroupTableArray = DataGroupTableArrayFactory.Create();
            // A negative sizeOfBuckets makes this allocation throw, after the bucket administrator
            // on the line above has already been created.
            this.SetOfAddresses = new long[sizeOfBuckets];
            this.NumberOfAddressesRead = 0;  // NumberOfAddress listed in file
            this.NumberOfAddressesUsed = 0; // Number of address actually used
            this.Idx = 0;  // count addresses 
            this.FirstIndexInBucket = SifIndexFactory.Create(0);  // Small index
            this.LastIndexInBucket = SifIndexFactory.Create(0); // Large index
            this.NumberOfEntriesInCurrentBucket = 0;
            this.Count = 0; // File counter set at 0
            this.MaxFirstIndex = -1; //  max first index
            this.MaxSecndIndex = -1; //  max second index
            this.MaxThirdIndex = -1; //  max third index
        }
    }
}
