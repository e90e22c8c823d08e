namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Utilities
{
    using System.IO;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Info reading methods for Wadam output
    /// </summary>
    public static class WadamInfo
    {
        /// <summary>
        /// Calculates the wave length (and or frequency) accounted for by Wadam
        /// </summary>
        /// <param name="workingDirectory">Directory where the Wadam output lies</param>
        /// <returns>Number of wave lengths for a vessel</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetNumberOfWaveLengths(string workingDirectory)
        {
            return default;
        }

        /// <summary>
        /// Reads which progress Wadam has made.
        /// </summary>
        /// <param name="workingDirectory">Current working directory</param>
        /// <param name="startProgress">Global progress at start of Wadam</param>
        /// <param name="endProgress">Global progress at end of Wadam</param>
        /// <returns>The calculated progress</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double ReadPotenProgress(string workingDirectory, double startProgress = 0.1, double endProgress = 0.9)
        {
            // Wadam's own progress is placed inside the band from startProgress to endProgress of
            // the global progress, which is 0.1 to 0.9 by default.
            return default;
        }
    }
}
