namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System.IO;

    using OBBEBEX.Sesam.SifApi.Core;

    /// <summary>
    /// The bucket file factory.
    /// </summary>
    public static class SifBucketFileFactory
    {
        #region Public Methods and Operators

        /// <summary>
        /// The create.
        /// </summary>
        /// <param name="userPath">
        /// The user path.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="fileNumber">
        /// The file number.
        /// </param>
        /// <param name="maximalNumberOfEntriesInABucket">
        /// The maximal number of entries in a bucket.
        /// </param>
        /// <param name="maximalDataSizeInMemory">
        /// The maximal data size in memory.
        /// </param>
        /// <param name="maxNumberOfSetsInBuffer">
        /// The max number of sets in buffer.
        /// </param>
        /// <returns>
        /// The <see cref="ISifBucketFileAdministrator"/>.
        /// </returns>
        public static ISifBucketFileAdministrator Create(
            string userPath,
            string name,
            int fileNumber,
            int maximalNumberOfEntriesInABucket,
            int maximalDataSizeInMemory,
            int maxNumberOfSetsInBuffer)
        {
            // Forwards to SifBucketFileAdministratorFactory, so both entry points give the same
            // administrator type.
            return SifBucketFileAdministratorFactory.Create(
                userPath,
                name,
                fileNumber,
                maximalNumberOfEntriesInABucket,
                maximalDataSizeInMemory,
                maxNumberOfSetsInBuffer);
        }

        /// <summary>
        /// The create sin.
        /// </summary>
        /// <param name="userPath">
        /// The user path.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="fileNumber">
        /// The file number.
        /// </param>
        /// <param name="sinFileStream">
        /// The sin file stream.
        /// </param>
        /// <param name="maximalNumberOfEntriesInABucket">
        /// The maximal number of entries in a bucket.
        /// </param>
        /// <param name="maximalDataSizeInMemory">
        /// The maximal data size in memory.
        /// </param>
        /// <returns>
        /// The <see cref="ISifBucketFileAdministrator"/>.
        /// </returns>
        public static ISifBucketFileAdministrator CreateSin(
            string userPath,
            string name,
            int fileNumber,
            Stream sinFileStream,
            int maximalNumberOfEntriesInABucket,
            int maximalDataSizeInMemory)
        {
            // The binary input variant; it takes no buffer size because the base constructor
            // creates a BucketFileOneSin with no buffer argument.
            return SifBucketFileAdministratorFactory.Create(userPath, name, fileNumber, sinFileStream, maximalNumberOfEntriesInABucket, maximalDataSizeInMemory);
        }

        #endregion
    }
}
