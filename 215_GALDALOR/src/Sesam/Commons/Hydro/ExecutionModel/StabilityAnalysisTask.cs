using System.Linq;
using System.Runtime.CompilerServices;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules;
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
                RotationAxis = context.RotationAxis, FindBalanceAroundPerpendicularAxis = context.FreeTrim, DeckEdgePoints = context.DeckEdgePoints
            };
            var resultSet = sampler.Sample(loadCase.AnalysisLoadCase, angles);

            // The heeling moments of the heeling force (its wind, less its thrusters; the model makes one per wind model, each with the
            // thrusters, so the first is taken) over the wind heel angles, the wind square to the rotation axis unless an azimuth is given.
            var axis = context.RotationAxis;
            var azimuth = context.HeelingForceAzimuth ?? System.Math.Atan2(axis.Y, axis.X) * 180 / System.Math.PI * Angle.Degree;
            var heeling = context.HeelingForces?.FirstOrDefault(h => h.WindHeelingMomentsContext != null)?
                .Calculate(context.WindHeelAngles ?? context.HeelAngles, azimuth, resultSet, loadCase.LengthUnit, loadCase.TorqueUnit, context.Parallelize, null);
            IAngularCurve heelingMomentCurve = null, heelingArmCurve = null;
            context.WindHeelingResults.Clear();
            if (heeling != null)
            {
                context.WindHeelingResults.AddRange(heeling);
                var upright = heeling.OrderBy(h => System.Math.Abs(h.AngleOfRotation.ConvertTo(Angle.Degree))).First();
                context.VerticalDistanceToLateralCenterOfResistance = upright.VerticalDistanceToLateralCenterOfResistance;
                context.ProjectedAreaAbove = upright.ProjectedAreaAbove;
                heelingMomentCurve = new AngularCurve<HeelingMomentResult>(heeling, h => h.AngleOfRotation.ConvertTo(Angle.Degree), h => h.HeelingMoment.ConvertTo(loadCase.TorqueUnit));
                heelingArmCurve = new AngularCurve<HeelingMomentResult>(heeling, h => h.AngleOfRotation.ConvertTo(Angle.Degree), h => h.HeelingArm.ConvertTo(loadCase.LengthUnit));
            }

            context.Results.Clear();
            context.Results.AddRange(resultSet.Results.Select(r =>
                new StabilityAnalysisHeelResults(resultSet, r, heelingMomentCurve, heelingArmCurve, loadCase.Openings, loadCase.LengthUnit, loadCase.TorqueUnit)));

            // The angles where the righting arm (restoring a positive heel) meets the heeling arm: the first is the equilibrium heel.
            if (heeling != null)
            {
                var balance = GALDALOR.Commons.Mathematics.Interpolation.Create(context.Results, r => r.RotationAngle.ConvertTo(Angle.Degree),
                    r => -r.RightingArm.ConvertTo(loadCase.LengthUnit) - r.HeelingArm.ConvertTo(loadCase.LengthUnit));
                context.RightingHeelingMomentIntercepts = balance.FindIntersections(a => 0, angles.Min(), angles.Max()).Select(a => a * Angle.Degree).ToList();
            }
        }
    }
}
