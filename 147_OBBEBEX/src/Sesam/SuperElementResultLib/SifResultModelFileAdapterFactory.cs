using OBBEBEX.Sesam.SuperElementResultApi;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    /// <summary>
    /// Factory for a SIF result model file adapter.
    /// </summary>
    public static class SifResultModelFileAdapterFactory
    {
        /// <summary>
        /// Create.
        /// </summary>
        /// <param name="userFolder">User folder</param>
        /// <returns>SIF result model file adapter</returns>
        public static ISifResultModelFileAdapter Create(string userFolder)
        {
            // Each call returns a new adapter for the given folder, and nothing is cached.
            return new ModelFileAdapter(userFolder);
        }
    }
}
