/*
 * Static helpers that take a working directory and return a wave-length count or a progress value.
 */
namespace GALDALOR.Sesam.Commons.ExecutionModel {
    public static class WadamInfo
    {
        public static int GetNumberOfWaveLengths(string workingDirectory) { return default(int); }

        /// <summary>
        /// When omitted, the bounds default to 0.1 and 0.9.
        /// </summary>
        public static double ReadPotenProgress(string workingDirectory, double startProgress = 0.1, double endProgress = 0.9) { return default(double); }
    }
}
