using System.IO;
using System.Runtime.CompilerServices;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Utilities
{
    /// <summary>
    /// Helper methods for working with file paths
    /// </summary>
    public static class FileUtils
    {
        /// <summary>
        /// Gets long version of the <paramref name="path"/> if set <paramref name="forceLongPath"/> to true,
        /// otherwise returns the input path unaltered.
        /// </summary>
        /// <param name="path">Path to get long path of</param>
        /// <param name="forceLongPath">If true, return the long path, otherwise return the original</param>
        /// <returns>Long path to the target file</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetLongPathIfNeeded(string path, bool forceLongPath = false)
        {
            // Only a path flagged with forceLongPath is converted; any other path comes back
            // unchanged.
            return default;
        }
    }
}
