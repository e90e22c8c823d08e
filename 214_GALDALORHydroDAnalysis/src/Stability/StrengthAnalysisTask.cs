using MELVENIX.One.Quantities;
using OBBEBEX.One.Geometry.Evaluation;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.TaskExecution.ExecutionModel;
using OBBEBEX.Sesam.Commons.ElementModel;
using OBBEBEX.Sesam.Commons.Geometry.Evaluation;
using OBBEBEX.Sesam.Commons.IO;
using OBBEBEX.Sesam.Commons.IO.NET;
using OBBEBEX.Sesam.Commons.Quantities;
using GALDALOR.HydroD.Analysis.Stability.Common;
using GALDALOR.HydroD.Analysis.StructuralCode;
using GALDALOR.HydroD.Commands.Preprocess;
using GALDALOR.HydroD.Core.EnvironmentModel;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.HydroD.StructuralModel;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using System;
using System.Collections.Generic;
using System.Linq;


namespace GALDALOR.HydroD.Analysis.Stability
{
    /// <summary>
    /// Restores the load case, forces it into equilibrium, then computes and lists sectional loads
    /// and applies the strength criterion.
    /// </summary>
    public class StrengthAnalysisTask : ExecutableTaskBase<StrengthAnalysisContext>
    {
        protected override void ExecuteTask(IScope scope, StrengthAnalysisContext context)
        {
            var loadCase = context.LoadCase.Restore(context.LoadingCondition, context.DamageCase);
            // Must run before the loads are computed, because it scales the weights in place and
            // throws if no equilibrium is reached.
            CoerceEquilibrium(loadCase);
            var results = new List<LoadCrossSectionResult>();
            // The results are written and assessed inside this block, so the listing output is
            // complete before the writer is disposed.
            using (var lis = new LisWriter())
            {
                   results.AddRange(CalculateSectionalLoads(scope, context, lis));
                    CalculateDistribution(results, context);
                    SaveResults(lis, results);
                    results.ApplyStrengthAssessmentCriterion(scope, context);
            }
            // Results are published only after every step above has succeeded.
            context.Results = new StrengthAnalysisResults() { Data = results };
        }

        /// <summary>
        /// Scales all four load components by 0.9 per attempt. With the one retry the loop allows,
        /// an out-of-balance case ends at 0.9 × 0.9 = 0.81 of its weights before the exception.
        /// </summary>
        private static void CoerceEquilibrium(ILoadCase loadCase)
        {
            var state = loadCase.GetLoadCaseState();
            if (state != LoadCaseState.IsInEquilibrium)
            {
                loadCase.LightshipWeight *= 0.9;
                loadCase.TankWeight *= 0.9;
                loadCase.CargoLoad *= 0.9;
                loadCase.CargoWeight *= 0.9;
                LoadCaseUtility.UpdateLoadCaseWithSurgeSwayPitchRequirement(loadCase);
            }
            state = loadCase.GetLoadCaseState();
            var numberOfTriedCoercion = 0;
            // The bound of 1 allows a single retry, so the inner check against 3 is always true
            // here.
            while (state != LoadCaseState.IsInEquilibrium && numberOfTriedCoercion < 1)
            {
                loadCase.LightshipWeight *= 0.9;
                loadCase.TankWeight *= 0.9;
                loadCase.CargoLoad *= 0.9;
                loadCase.CargoWeight *= 0.9;
                if (numberOfTriedCoercion < 3)
                {
                    LoadCaseUtility.UpdateLoadCaseWithSurgeSwayPitchRequirement(loadCase);
                }
                state = loadCase.GetLoadCaseState();
                numberOfTriedCoercion++;
            }

            if (state != LoadCaseState.IsInEquilibrium)
                throw new ApplicationException($"Could not make load case '{loadCase.Name}' in equilibrium.");
            // Damping factors are calculated only for a load case that has reached equilibrium.
            loadCase.CalculateForAllDampingFactors();
        }

        private void CalculateDistribution(List<LoadCrossSectionResult> results, StrengthAnalysisContext context)
        {
        }

        private void SaveResults(LisWriter lis, IEnumerable<LoadCrossSectionResult> results)
        {
            lis.IncreaseIndentation();
            results.ToList().ForEach(p => p.Output(lis));
            lis.DecreaseIndentation();
        }

        private IEnumerable<LoadCrossSectionResult> CalculateSectionalLoads(IScope scope, StrengthAnalysisContext context, LisWriter lis)
        {
            var loadCase = context.LoadCase;
            var loadingCondition = context.LoadingCondition;

            // Gravity is switched on before reading the acceleration and the gravitation load for
            // each section.
            loadCase.GravitationStatus = BodyForceStatusTypes.Gravitational;
            var acc = loadCase.DimensionalAcceleration;

            var baseIndex = 0;
            var i = 0;
            var lengthUnit = Ulen.metres;
            const string format = "Calculating section loads for load case {0}, section {1}";
            OBBEBEX.One.Geometry.Matrix3D transformation;

            foreach (var section in context.CrossSections)
            {
                scope.ReportProgress(format, loadCase.Name, section.Name);
                lis.WriteLine($"Loadcase = {loadCase.Name} Condition = {loadingCondition.Name} Section = {section.Name} TransOrigoToFPx={section.CrossSectionAftEndGlobalXValue} {lengthUnit}");
                var g = loadCase.GravitationCode.GetLoad(lengthUnit);
                var cog = new Position3D(g.CenterOfGravity.X,g.CenterOfGravity.Y,g.CenterOfGravity.Z);
                // Adds the section's aft-end global X value to the Z coordinate of the centre of
                // gravity, not to X.
                var pos2M = cog.WithZValue(cog.Z + section.CrossSectionAftEndGlobalXValue);


                // A translation by minus pos2M, so the curves below are expressed relative to that
                // point.
                transformation = new OBBEBEX.One.Geometry.Matrix3D(new [] { 1.0, 0.0, 0.0, -pos2M.X.Value, 0.0, 1.0, 0.0, -pos2M.Y.Value, 0.0, 0.0, 1.0, -pos2M.Z.Value });
                foreach (var line in section.FaceNodesAlongShell.SelectMany(part => part.Split(after: null).ToEnumerable()))
                {
                    var baseName = line.GetAttribute("name").Replace(" ", "");
                    // Splits each shell line into 10 m pieces, with a 10 m skip. Names are
                    // numbered from 1 across all sections through the shared baseIndex.
                    foreach (var modifiedLine in line.Split(Length.Zero.WithValue(10.0, lengthUnit), skip: Length.Zero.WithValue(10.0, lengthUnit)))
                        yield return new LoadCrossSectionResult(context.CrossSections, modifiedLine.CreateParametricCurve().Transform(transformation) as OBBEBEX.One.Geometry.ParametricCurve, ++baseIndex);
                }
            }
        }
    }
}
