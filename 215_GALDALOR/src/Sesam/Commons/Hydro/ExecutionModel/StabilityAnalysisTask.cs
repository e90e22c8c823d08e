using System.Runtime.CompilerServices;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Runs a stability analysis for the given <see cref="StabilityAnalysisContext"/>.
    /// </summary>
    [RequiredLicense("HydroD__STAB", false)]
    public class StabilityAnalysisTask : ExecutableTaskBase<StabilityAnalysisContext>
    {
        /// <summary>
        /// Locates super element models by name. The constructor makes this optional with a null
        /// default, so code that uses it has to allow for it being absent.
        /// </summary>
        private readonly IResourceLocator superElementModelLocator;

        /// <summary>
        /// Creates a new <see cref="StabilityAnalysisTask"/> instance.
        /// </summary>
        /// <param name="superElementModelLocator">Locates a given super element model by name.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StabilityAnalysisTask(IResourceLocator superElementModelLocator = null)
        {
        }

        /// <summary>
        /// The implementation of the task's body.
        /// </summary>
        /// <param name="scope"></param>
        /// <param name="context">The stability analysis context.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ExecuteTask(IScope scope, StabilityAnalysisContext context)
        {
        }
    }
}
