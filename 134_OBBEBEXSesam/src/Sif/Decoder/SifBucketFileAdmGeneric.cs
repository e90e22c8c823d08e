namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System.IO;

    using OBBEBEX.Sesam.SifApi.Core;

    /// <summary>
    /// The bucket file adm int.
    /// </summary>
    public class SifBucketFileAdmGeneric : SifBucketFileAdmBase, ISifBucketFileAdministrator
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SifBucketFileAdmGeneric"/> class.
        /// </summary>
        /// <param name="userPath">
        /// The user Path.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="fileNumber">
        /// The file Number.
        /// </param>
        /// <param name="maximalNumberOfEntriesInABucket">
        /// The maximal Number Of Entries In A Bucket.
        /// </param>
        /// <param name="maximalDataSizeInMemory">
        /// The maximal Data Size In Memory.
        /// </param>
        /// <param name="maxNumberOfSetsInBuffer">
        /// The max Number Of Sets In Buffer.
        /// </param>
        public SifBucketFileAdmGeneric(
            string userPath,
            string name,
            int fileNumber,
            int maximalNumberOfEntriesInABucket,
            int maximalDataSizeInMemory,
            int maxNumberOfSetsInBuffer)
            : base(userPath, name, fileNumber, maximalNumberOfEntriesInABucket, maximalDataSizeInMemory, maxNumberOfSetsInBuffer)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SifBucketFileAdmGeneric"/> class.
        /// </summary>
        /// <param name="userPath">
        /// The user Path.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="fileNumber">
        /// The file Number.
        /// </param>
        /// <param name="sinFileStream">
        /// The sin File Stream.
        /// </param>
        /// <param name="maximalNumberOfEntriesInABucket">
        /// The maximal Number Of Entries In A Bucket.
        /// </param>
        /// <param name="maximalDataSizeInMemory">
        /// The maximal Data Size In Memory.
        /// </param>
        public SifBucketFileAdmGeneric(
            string userPath,
            string name,
            int fileNumber,
            Stream sinFileStream,
            int maximalNumberOfEntriesInABucket,
            int maximalDataSizeInMemory)
            : base(userPath, name, fileNumber, sinFileStream, maximalNumberOfEntriesInABucket, maximalDataSizeInMemory)
        {
        }

        #endregion
    }
}
