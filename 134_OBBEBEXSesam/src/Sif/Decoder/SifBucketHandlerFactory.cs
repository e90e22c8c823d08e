using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Invoke factory to make an instance
    /// </summary>
    public static class SifBucketHandlerFactory
    {
        /// <summary>
        /// Make new SifBucketHandler
        /// </summary>
        public static ISifBucketHandler Create(string userFolder, int indexCodeDivisor, bool isUsingBs = true)
        {
            // Backing storage is on unless the caller passes false.
            return new SifBucketHandler(userFolder,indexCodeDivisor,isUsingBs);
        }
    }
}
