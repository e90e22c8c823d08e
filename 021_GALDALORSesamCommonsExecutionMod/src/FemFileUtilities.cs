using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.Commons.ExecutionModel {
    /// <summary>
    /// Helpers for the number and name of a finite element file; both return their type's default.
    /// </summary>
    public static class FemFileUtilities
    {
        /// <summary>
        /// Currently always returns 0, whatever the name.
        /// </summary>
        public static int FindSesamFileNumber(string femFileName) { return default(int); }

        public static string GetSesamFemFileName(string femFileName) { return default(string); }
    }
}
