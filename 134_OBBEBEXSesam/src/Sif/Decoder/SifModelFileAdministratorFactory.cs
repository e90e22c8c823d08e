using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary> Factory for a file adm
    /// </summary>
    public static class SifModelFileAdministratorFactory
    {
        /// <summary>
        /// Create a SifModelFileAdministrator object
        /// </summary>
        /// <param name="userFolder">File path.</param>
        /// <param name="userDataTypes">On which user data type to filter.</param>
        /// <param name="bucketIndexAdministration">Bucket index administration.</param>
        /// <param name="ihref">Fixed Ihref data.</param>
        /// <param name="modelFileType">The model file type</param>
        /// <param name="maxNumberOfSetsInBuffer">Maximal number of data sets in CacheForInitEntireFile.</param>
        /// <returns>SifModelFileAdministrator object.</returns>
        public static ISifModelFileAdministrator CreateNew
            (
            string userFolder,
            IUserDataTypes userDataTypes,
            IBucketIndexAdministrator bucketIndexAdministration,
            int ihref,
            SifFileType modelFileType,
            int maxNumberOfSetsInBuffer
            )
        {
            // Sin files get a buffer size of 0 whatever the caller asks for. All other types use
            // the sequential administrator, which takes no bucket index administration.
            return modelFileType switch
            {
                SifFileType.SinType => new SinModelFileAdministrator(userFolder, userDataTypes, bucketIndexAdministration, ihref, 0),
                _ => new SifSequentialModelFileAdministrator(userFolder, userDataTypes, ihref, maxNumberOfSetsInBuffer),
            };
        }
        
        /// <summary>
        /// Create a SifModelFileAdministrator object
        /// </summary>
        /// <param name="userFolder">File path.</param>
        /// <param name="userDataTypes">On which user data type to filter.</param>
        /// <param name="bucketIndexAdministration">Bucket index administration.</param>
        /// <param name="ihref">Fixed Ihref data.</param>
        /// <param name="modelFileType">The model file type</param>
        /// <param name="maxNumberOfSetsInBuffer">Maximal number of data sets in CacheForInitEntireFile.</param>
        /// <returns>SifModelFileAdministrator object.</returns>
        public static ISifModelFileAdministrator Create
            (
            string userFolder,
            IUserDataTypes userDataTypes,
            IBucketIndexAdministrator bucketIndexAdministration,
            int ihref,
            SifFileType modelFileType,
            int maxNumberOfSetsInBuffer
            )
        {
            // This matches CreateNew, except that types other than Sin use
            // SifModelFileAdministrator with the bucket index administration and the requested
            // buffer size.
            return modelFileType switch
            {
                SifFileType.SinType => new SinModelFileAdministrator(userFolder, userDataTypes, bucketIndexAdministration, ihref, 0),
                _ => new SifModelFileAdministrator(userFolder, userDataTypes, bucketIndexAdministration, ihref, maxNumberOfSetsInBuffer),
            };
        }
    }
}
