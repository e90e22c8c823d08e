using System.Linq;
using System.Runtime.CompilerServices;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using QuantityTypes;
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
            this.superElementModelLocator = superElementModelLocator;
        }

        /// <summary>
        /// The implementation of the task's body.
        /// </summary>
        /// <param name="scope"></param>
        /// <param name="context">The stability analysis context.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ExecuteTask(IScope scope, StabilityAnalysisContext context)
        {
            // The righting arm curve of the load case: heeled to each angle about the rotation axis and balanced there
            // (free to trim when asked), as 238's GZ sampler does it.
            context.Initialize(superElementModelLocator);
            var loadCase = context.LoadCase;
            if (loadCase.AnalysisLoadCase == null)
                loadCase.Initialize(superElementModelLocator);
            var angles = context.HeelAngles.Select(a => a.ConvertTo(Angle.Degree)).ToList();
            var done = 0;
            var sampler = new GzSampler(r => scope.Progress = (double)++done / angles.Count)
            {
                RotationAxis = context.RotationAxis, FindBalanceAroundPerpendicularAxis = context.FreeTrim
            };
            var resultSet = sampler.Sample(loadCase.AnalysisLoadCase, angles);
            context.Results.Clear();
            context.Results.AddRange(resultSet.Results.Select(r =>
                new StabilityAnalysisHeelResults(resultSet, r, null, null, loadCase.Openings, loadCase.LengthUnit, loadCase.TorqueUnit)));
        }
    }
}
