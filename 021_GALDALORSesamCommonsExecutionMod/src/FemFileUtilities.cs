using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.Commons.ExecutionModel {
    /// <summary>
    /// Helpers for the number and name of a finite element file (prefix + "T" + number + ".FEM").
    /// </summary>
    public static class FemFileUtilities
    {
        /// <summary>
        /// The number after the T of the file name, e.g. 5 for C:\jobs\ModelT5.FEM; 0 if the name has none.
        /// </summary>
        public static int FindSesamFileNumber(string femFileName) {
            string directory, prefix;
            int number;
            return FemHelper.SplitFemPath(femFileName, out directory, out prefix, out number) ? number : 0;
        }

        /// <summary>
        /// The name Sesam programs read the file under, without prefix and folder, e.g. T5.FEM.
        /// </summary>
        public static string GetSesamFemFileName(string femFileName) {
            return "T" + FindSesamFileNumber(femFileName) + ".FEM";
        }
    }
}
