using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Utilities
{
    /// <summary>
    /// A collection of various general routines used in many of the calculation tasks
    /// </summary>
    public static class TaskUtilities
    {
        /// <summary>
        /// Copy FEM files to given working directory
        /// </summary>
        /// <param name="femModels">A list of FemModel - contains information about whether
        /// models should be WADAMized</param>
        /// <param name="femConcepts">A list of valid concepts to copy</param>
        /// <param name="femFiles">Resulting list of copied direct matrix files</param>
        /// <param name="workDir">Work directory</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CopyFemFiles(IReadOnlyList<FemModel> femModels,
            IReadOnlyList<string> femConcepts, List<string> femFiles, string workDir)
        {
        }
    }
}
