/*
 * Static helper returning a progress value as a double for a working directory.
 */
using GALDALOR.Sesam.Commons.IO.NET;

namespace GALDALOR.Sesam.Commons.ExecutionModel {
    public static class WasimInfo
    {
        public static double ReadSolveProgress(string workingDirectory) { return default(double); }
    }
}
