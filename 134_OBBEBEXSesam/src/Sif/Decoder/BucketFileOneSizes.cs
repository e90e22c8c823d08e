/*
 * Byte sizes of bucket entries for SifIndexOne, SifIndexTwo and SifIndexThree keys.
 */
using System.Text;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public static class BucketFileOneSizes
    {
        public const long SizeBucketInt = 3 * 4;
        public const long SizeBucketPair = 4 * 4;
        public const long SizeBucketTriple = 5 * 4;
    }
}
