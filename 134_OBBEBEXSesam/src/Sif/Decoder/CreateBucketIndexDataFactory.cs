/*
 * Builds a CreateBucketIndexData behind the ICreateBucketIndexData interface, passing every
 * argument unchanged to its constructor.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System.IO;
    using SifApi.Core;

    public static class CreateBucketIndexDataFactory
    {
        public static ICreateBucketIndexData Create(string userFolder, string name, int ihref, Stream sinFileStream, int sizeOfBuckets, int numberOfDataInMemory)
        {
            return new CreateBucketIndexData(userFolder, name, ihref, sinFileStream, sizeOfBuckets, numberOfDataInMemory);
        }
    }
}
