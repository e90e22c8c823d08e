namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System.IO;

    using OBBEBEX.Sesam.SifApi.Core;

    /// <summary>
    /// Implementation of <see cref="SifBucketFileAdministratorFactory"/>.
    /// </summary>
    public static class SifBucketFileAdministratorFactory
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
            // Ordinary input always gets a file backed administrator; the in memory mode of the
            // base is not reachable through this factory.
            return new SifBucketFileAdmGeneric(
                userPath,
                name,
                fileNumber,
                maximalNumberOfEntriesInABucket,
                maximalDataSizeInMemory,
                maxNumberOfSetsInBuffer);
        }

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
        public static ISifBucketFileAdministrator Create(
            string userPath,
            string name,
            int fileNumber,
            Stream sinFileStream,
            int maximalNumberOfEntriesInABucket,
            int maximalDataSizeInMemory)
        {
            // Binary input reads through the given stream; the stream's lifetime is left to the
            // caller and to the bucket file.
            return new SifBucketFileAdmGeneric(
                userPath,
                name,
                fileNumber,
                sinFileStream,
                maximalNumberOfEntriesInABucket,
                maximalDataSizeInMemory);
        }

        #endregion
    }
}
