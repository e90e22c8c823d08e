/*
 * Balances a load case by running a hydrostatic solver on its analysis load case and logging
 * progress and the outcome to a lis file. It first solves for the waterline at fixed heel and
 * trim, then solves all three together, and copies the resulting heel, trim and waterline into the
 * context.
 */
#region Using Directives


using GALDALOR.BRIX.TaskExecution.ExecutionModel;

using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.IO;

#endregion

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Task used to balance a load case
    /// </summary>
    public class LoadCaseBalancingTask : ExecutableTaskBase<LoadCaseBalancingContext>
    {
        #region Execute

        /// <summary>
        /// Executes the task.
        /// </summary>
        /// <param name="scope">The scope of the task.</param>
        /// <param name="context">The context.</param>
        protected override void ExecuteTask(IScope scope, LoadCaseBalancingContext context)
        {
            var loadCase = context.LoadCase;
            // The using block disposes the writer even if initialization or the solver throws.
            using (var lis = new LisWriter(context.LisFilePath) { AutoFlush = true })
            {
                lis.WriteLine(context.StartupString);
                // An already initialized load case is reused as it stands.
                if (loadCase.AnalysisLoadCase == null)
                    loadCase.Initialize();

                var analysisLoadCase = loadCase.AnalysisLoadCase;
                // A tolerance of zero or below keeps the analysis load case's own tolerances; a
                // positive one replaces both.
                if (context.EquilibriumTolerance > 0)
                    analysisLoadCase.MassBalanceTolerance = analysisLoadCase.AlignmentTolerance = context.EquilibriumTolerance;

                var solver = new DynamicHydrostaticSolver
                {
                    PostStepCallback = r =>
                    {
                        // Placeholders {0}, {1} and {2} receive the name, heel and trim of each
                        // step.
                        lis.WriteLine(string.Format(context.ProgressFormatString, context.Name, r.Heel, r.Trim));
                        return true;
                    }
                };

                // The waterline is found for the given heel and trim first, then heel, trim and waterline together.
                var massBalanced = solver.FindEquilibrium(analysisLoadCase, true);
                // The short-circuit skips the second solve when mass balance failed.
                context.EquilibriumFound = massBalanced && solver.FindEquilibrium(analysisLoadCase, false);
                // Results are read even when no equilibrium was found.
                var results = loadCase.GetResults();
                context.HeelAngle = results.Heel;
                context.TrimAngle = results.Trim;
                context.WaterlineZ = results.WaterlineZ;
                // Found gives the found message, mass-balanced only gives the
                // equilibrium-not-found message, otherwise mass-balance-not-found.
                lis.WriteLine(context.EquilibriumFound ? context.EquilibriumFoundString
                    : massBalanced ? context.EquilibriumNotFoundString : context.MassBalanceNotFoundString);
                if (!context.EquilibriumFound)
                    lis.WriteLine(context.FaultedString);
            }
        }

        #endregion
    }
}
