using OBBEBEX.Sesam.SuperElementResultApi;

namespace OBBEBEX.Sesam.SuperElementResultLib {
    /// <summary>
    /// Use this class to create an <see cref="IResultDataAdministrator"/> instance
    /// </summary>
    public static class ResultDataAdministratorFactory {
        /// <summary>
        /// Create an <see cref="IResultDataAdministrator"/> instance from a result file
        /// </summary>
        /// <param name="resultFileName">The result file path</param>
        /// <param name="userFolder">The user folder</param>
        public static IResultDataAdministrator Create(string resultFileName, string userFolder) {
            // The user folder is passed through unchanged. Both arguments are used only by
            // ResultFileAdm; this method does not check them.
            return new ResultFileAdm(resultFileName, userFolder);
        }
    }
}
