namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Sizes in bytes of an index package (index and position) in a bucket file.
    /// </summary>
    public static class BucketFileOneSizes
    {
        /// <summary>
        /// Each size is four bytes per index part plus eight bytes for the position. These values
        /// must match what the index types read and write.
        /// </summary>
        public const long SizeBucketInt = 12L;
        public const long SizeBucketPair = 16L;
        public const long SizeBucketTriple = 20L;
    }
}
