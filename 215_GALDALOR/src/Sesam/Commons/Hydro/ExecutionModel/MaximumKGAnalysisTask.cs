/*
 * Finds the highest vertical centre of gravity above the keel (KG) at which each stability
 * criterion, or a whole rule, still passes for one load case. The main task first returns with an
 * error message if the rule does not apply to the load case. It runs the stability analysis only
 * when the context holds no results yet. It then copies the equilibrium record into a
 * MaximumKgAnalysisResults and adds one CriterionResult per criterion. Both tasks use
 * FindMaximumKg, which re-evaluates the rule context for each trial KG, offset from the load
 * case's own KG, and they leave their results on the shared context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.AVCG;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;


namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// A flat record of one load case's equilibrium state and its per-criterion KG limits; the
    /// Boolean properties hold true until they are assigned.
    /// </summary>
    public class MaximumKgAnalysisResults
    {
        public string DamageCaseName { get; set; }
        public string ResultId { get; set; }
        public Boolean IsFloating { get; set; } = true;
        public Boolean IsInEquilibrium { get; set; } = true;
        public Boolean FreeTrim { get; set; } = true;
        public Angle Heel { get; set; }
        public Angle Trim { get; set; }
        public Length WaterlineZ { get; set; }
        public Angle AzimuthAngle { get; set; }
        public Volume DisplacementVolume { get; set; }
        public Position3D CenterOfBuoyancy { get; set; }
        public Mass Mass { get; set; }
        public Position3D CenterOfGravity { get; set; }
        public Area WaterlineArea { get; set; }
        public Position3D CenterOfFlotation { get; set; }
        public Length MetacentricHeight { get; set; }
        public Position3D MetaCenter { get; set; }
        public Boolean HasSubmergedOpening { get; set; } = true;

        public string RuleId { get; set; }
        public List<CriterionResult> CriterionResults { get; set; }

        /// <summary>
        /// One row per criterion: its check at the load case's own KG (required, computed,
        /// fulfilled) next to the KG limit found for it and the GM that limit leaves.
        /// </summary>
        public class CriterionResult
        {
            public string DamageCaseName { get; set; }
            public string CriterionId { get; set; }
            public string CriterionDescription { get; set; }
            public Angle Azimuth { get; set; }
            public Length MaximumKg { get; set; }
            public double? RequiredValue { get; set; }
            public double? ComputedValue { get; set; }
            public string Unit { get; set; }
            public Length MinimumMetacentricHeight { get; set; }
            public Length IntactMetacentricHeight { get; set; }
            public Boolean IsFulfilled { get; set; } = true;
            public Boolean IsSystemLimit { get; set; } = true;
        }
    }

    [RequiredLicense("HydroD__STAB", false)]
    public class MaximumKgAnalysisTask : ExecutableTaskBase<MaximumKgAnalysisContext>
    {
        /// <summary>
        /// The highest KG at which the whole rule still passes, for the context's load case (none when no KG passes).
        /// </summary>
        class AvcgCalculationTask : ExecutableTaskBase<MaximumKgAnalysisContext>
        {
            protected override void ExecuteTask(IScope scope, MaximumKgAnalysisContext context)
            {
                // The predicate fails as soon as any criterion of the rule is Bad, so the search
                // stops at the first trial KG where any one of them fails.
                var avcg = FindMaximumKg(context, c => context.Rule.EvaluateCriteria(c).All(r => r.CriterionResult != ComparisonResult.Bad));
                // A new list on each run: it stays empty when even the minimum KG fails, and
                // otherwise holds one value, which is positive infinity when no trial KG failed.
                context.AvcgMax = new List<double>();
                if (!double.IsNegativeInfinity(avcg))
                    context.AvcgMax.Add(avcg);
                scope.Progress = 1;
            }
        }

        /// <summary>
        /// Runs the stability analysis of the context's load case when it has no righting arms yet, and then, for each
        /// criterion of the rule, finds the highest KG at which it still passes on those righting arms raised to that KG.
        /// </summary>
        protected override void ExecuteTask(IScope scope, MaximumKgAnalysisContext context)
        {
            // Cleared first so that an error message from an earlier run does not remain after a
            // run that succeeds.
            context.ErrorMessage = null;
            if (!context.IsValidToRule(context.Rule))
            {
                context.ErrorMessage = $"The rule {context.Rule?.RuleId} does not apply to the load case {context.LoadCase?.Name}.";
                return;
            }
            var stability = context.StabilityAnalysisContext;
            // Existing stability results are reused; the analysis runs only when there are none,
            // in a scope nested under this task's scope.
            if (stability.Results.Count == 0)
            {
                var stabilityTask = new StabilityAnalysisTask();
                stabilityTask.Execute(scope.NestScope(stabilityTask, stability), stability);
            }

            var record = context.LoadCase.GetResults();
            var input = (IAvcgInput)context;
            // The intact GM comes from the separate intact load case when one is set and differs
            // from this load case; otherwise this load case's metacentric height is used, in
            // metres.
            var intactMetacentricHeight = context.IntactLoadCase != null && context.IntactLoadCase != context.LoadCase
                ? context.IntactLoadCase.GetResults().TransverseMetacentricHeight
                : input.MetacentricHeight * Length.Metre;
            // The result with the smallest absolute rotation angle stands for the upright
            // position; First throws if the analysis produced no results.
            var upright = stability.Results.OrderBy(r => Math.Abs(r.RotationAngle.ConvertTo(Angle.Degree))).First();
            var analysisResult = new MaximumKgAnalysisResults
            {
                DamageCaseName = context.DamageCaseName,
                ResultId = context.Name,
                Heel = record.Heel,
                Trim = record.Trim,
                WaterlineZ = record.WaterlineZ,
                AzimuthAngle = context.AzimuthAngle,
                DisplacementVolume = record.DisplacementVolume,
                CenterOfBuoyancy = record.CenterOfBuoyancy,
                Mass = record.Mass,
                CenterOfGravity = record.CenterOfGravity,
                WaterlineArea = record.WaterlineArea,
                CenterOfFlotation = record.CenterOfFlotation,
                MetacentricHeight = record.TransverseMetacentricHeight,
                MetaCenter = record.TransverseMetacenter,
                HasSubmergedOpening = upright.MinimumOpeningHeight?.ConvertTo(Length.Metre) < 0,
                IsInEquilibrium = record.IsInEquilibrium,
                IsFloating = Math.Abs(record.RelativeMassBalanceError) <= context.LoadCase.MassBalanceTolerance.Value,
                FreeTrim = context.FreeTrim,
                RuleId = context.Rule.RuleId,
                CriterionResults = new List<MaximumKgAnalysisResults.CriterionResult>()
            };

            var criteria = context.Rule.StabilityCriteria.ToList();
            foreach (var criterion in criteria)
            {
                // The criterion at the load case's own KG, then its limit: below it the criterion is not failed.
                var result = criterion.Evaluate(input.GetStabilityAnalysis(0));
                var maximumKg = FindMaximumKg(context, c => criterion.Evaluate(c).CriterionResult != ComparisonResult.Bad);
                // The load case's own KG above the keel, the reference from which the search
                // offsets the centre of gravity.
                var kg = input.VerticalCenterOfGravity - input.KeelZ;
                var maxKgResult = new MaximumKgAnalysisResults.CriterionResult();
                maxKgResult.DamageCaseName = context.DamageCaseName;
                maxKgResult.CriterionId = criterion.CriterionId;
                maxKgResult.CriterionDescription = criterion.Description;
                maxKgResult.Unit = result.QuantityType;
                maxKgResult.IsFulfilled = result.CriterionResult != ComparisonResult.Bad;
                maxKgResult.RequiredValue = result.RequiredValue?.Value;
                maxKgResult.ComputedValue = result.ComputedValue?.Value;
                maxKgResult.Azimuth = context.AzimuthAngle;
                maxKgResult.MaximumKg = maximumKg * Length.Metre;
                // Raising the centre of gravity by the gap between the limit and the current KG
                // lowers GM by the same amount. For example, GM 2.0 m, KG 10 m and a limit of 11.5
                // m give 0.5 m. An infinite limit gives an infinite GM of the opposite sign.
                maxKgResult.MinimumMetacentricHeight = (input.MetacentricHeight - (maximumKg - kg)) * Length.Metre;
                maxKgResult.IntactMetacentricHeight = intactMetacentricHeight;
                analysisResult.CriterionResults.Add(maxKgResult);
                // Progress is the fraction of criteria already searched and reaches 1 after the
                // last criterion.
                scope.Progress = (double)analysisResult.CriterionResults.Count / criteria.Count;
            }

            // Results is set only after every criterion has been searched; the early return for an
            // inapplicable rule does not touch it.
            context.Results = analysisResult;
        }

        /// <summary>
        /// The highest KG (metres above the keel, within the context's KG tolerance, 1 mm when none is given) from the
        /// context's minimum KG up at which passes holds for the rule context of the load case with its centre of gravity
        /// raised to it: positive infinity when it holds at any KG, negative infinity when it fails already at the minimum.
        /// </summary>
        private static double FindMaximumKg(MaximumKgAnalysisContext context, Func<IStabilityRuleContext, bool> passes)
        {
            var input = (IAvcgInput)context;
            var kg = input.VerticalCenterOfGravity - input.KeelZ;
            // Each trial is evaluated on the analysis shifted by the trial KG minus the current
            // KG, so a trial equal to the current KG uses offset zero.
            bool Passes(double trialKg) => passes(input.GetStabilityAnalysis(trialKg - kg));
            var low = input.MinimumKg;
            // If the minimum KG already fails, no KG passes and there is no limit.
            if (!Passes(low))
                return double.NegativeInfinity;
            // Steps up, doubling, until the criterion fails; then halves the interval down to the tolerance.
            var step = 1.0;
            var high = low + step;
            // From here on, low has passed and high is the next KG to test. With MinimumKg 5 the
            // trials are 6, 8, 12, 20 and so on; if 12 fails, the bisection works between 8 and
            // 12.
            while (Passes(high))
            {
                // Once the step has doubled past a million metres and the predicate still passes,
                // the search stops and reports no upper limit.
                if (step > 1e6)
                    return double.PositiveInfinity;
                low = high;
                step *= 2;
                high = low + step;
            }
            // A zero or negative tolerance falls back to 1 mm.
            var tolerance = context.AvcgTolerance.ConvertTo(Length.Metre) > 0 ? context.AvcgTolerance.ConvertTo(Length.Metre) : 1e-3;
            // Low still passes and high still fails throughout. A 4 m bracket with 1 mm tolerance
            // narrows in 12 halvings, to about 0.98 mm.
            while (high - low > tolerance)
            {
                var middle = (low + high) / 2;
                if (Passes(middle))
                    low = middle;
                else
                    high = middle;
            }
            // Returns low, a KG that was actually tested as passing and lies within one tolerance
            // below the failing high.
            return low;
        }
    }
}
