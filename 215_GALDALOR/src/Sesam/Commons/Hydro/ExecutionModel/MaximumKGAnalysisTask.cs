using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;


namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Result of one damage case under one analysis profile. The Boolean flags start as true and
    /// are overwritten only once a criterion has been evaluated without throwing.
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
        /// One row per evaluated criterion. MaximumKg is filled only when Unit is "m" or "deg", and
        /// stays at its default for any other unit.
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
        /// Builds a flat list of allowable-gravity values across all damage cases, in damage-case
        /// order, so values from different cases are not separated inside AvcgMax.
        /// </summary>
        class AvcgCalculationTask : ExecutableTaskBase<MaximumKgAnalysisContext>
        {
            protected override void ExecuteTask(IScope scope, MaximumKgAnalysisContext context)
            {
                context.AvcgMax = new List<double>();
                var updateEvents = new List<EventArgs>();
                foreach (DamageCaseBase damageCase in context.StabilityAnalysis.GetDamageCases())
                {
                    // The azimuth list is replaced for each damage case, so every case is
                    // evaluated at the single azimuth 0.5 and nothing carries over from the
                    // previous case.
                    context.CriterionParameterValues.Azimuths = new List<double>();
                    context.CriterionParameterValues.Azimuths.Add(0.5);

                    var crEvaluator1 = context.CreateCriterionEvaluatorForDamageCase("MKG/AvcgCalc");
                    var result1 = crEvaluator1.Evaluate(context, damageCase);
                    var AvcgCurve = context.RetrieveRecordedValues<double>("AvcgCurve");

                    // One progress event is produced per curve point. Step runs from 1 to
                    // StepCount so that the last event reports completion.
                    for (int i = 0; i < AvcgCurve.Count; i++)
                    {
                        var updateEventEqm = new EventArgs();
                        updateEventEqm.ResultId = MessageTopics.CalculationProgress;
                        updateEventEqm.DamageCaseName = damageCase.Name;
                        updateEventEqm.Step = i + 1;
                        updateEventEqm.StepCount = AvcgCurve.Count;
                        updateEventEqm.Message = "AVCG Calculation";
                        updateEvents.Add(updateEventEqm);
                        double Avcg = AvcgCurve.ElementAt(i);
                        context.AvcgMax.Add(Avcg);

                    }

                }
                context.ComputeStatus = true;
                // Events are collected first and sent in one batch after all damage cases finish,
                // so listeners see no progress until the whole loop has run.
                context.UpdateEventNotifier.Notify(updateEvents);
            }
        }

        /// <summary>
        /// Runs every queued damage case against every profile. Each pair stores at most one result
        /// object, built from the last criterion that evaluated without an exception.
        /// </summary>
        protected override void ExecuteTask(IScope scope, MaximumKgAnalysisContext context)
        {
            foreach (var damageCase in context.DamageCasesToEnqQueue)
            {
                foreach (MaximumKgAnalysisProfile md in context.MaximumKgAnalysisSettings)
                {
                    LoadCase equilibriumLoadCase = damageCase.GetLoadCaseByName(md.LoadCaseName);
                    LoadCase intactLoadCase = damageCase.GetLoadCaseByName(md.IntactLoadCaseName);

                    // Masses must be brought in line with the intact load case before the
                    // equilibrium info is built, because that info reads from equilibriumLoadCase.
                    UpdateLoadCaseMass(equilibriumLoadCase, intactLoadCase);

                    var equilibriumAnalysis = new SimpleLoadCaseInfo(damageCase, equilibriumLoadCase);

                    var eval = new StabilityRuleCheckContext(damageCase.Stability, equilibriumAnalysis);
                    eval.CriterionParameterValues.Azimuths.Add(0);
                    eval.CriterionParameterValues.UserAzimuthAngles.Add(0);
                    // The true quantity is the absolute metacentre Z. The approximation subtracts
                    // the keel Z, giving a height above the keel. For example, a metacentre at 12
                    // m with the keel at 2 m gives 10 m.
                    eval.CriterionParameterValues.IntactTransverseMetacentricHeight.SetTrueQuantity(
                        Length.FromMeters(md.MetaCenter.Z));
                    eval.CriterionParameterValues.IntactTransverseMetacentricHeight.SetApproximation(
                        Length.FromMeters(md.MetaCenter.Z - damageCase.BaseElement.KeelPosition.Z));

                    var manuevering = context.Evaluator.Evaluate(eval, "SUBCH 2.3 Wheelhouse Position");
                    var criteriaResult = new List<MaximumKgAnalysisResults.CriterionResult>();
                    MaximumKgAnalysisResults analysisResult = null;


                    foreach (var r in eval.GetCriteria())
                    {
                        try
                        {
                            var result = r as ICriterionResult;
                            // With free trim the azimuth comes from the criterion result.
                            // Otherwise the profile's fixed heel is used as the azimuth.
                            var azimuth = context.StabilityAnalysis.EquilibriumCalculation.HasFreeTrim
                                ? result.AzimuthAngle.InDegrees
                                : md.Heel.InDegrees;

                            var record = context.StabilityAnalysis.EquilibriumCalculation.ResultRecord;
                            // A new result object is created for every criterion, so only the last
                            // successful iteration's object reaches AddStabilityAnalysisResult.
                            // The criteriaResult list is shared, so that object still holds every
                            // criterion row added so far.
                            analysisResult = new MaximumKgAnalysisResults
                            {
                                DamageCaseName = damageCase.Name,
                                Heel = Angle.FromDegrees(result.AzimuthAngle.InDegrees),
                                Trim = Angle.FromDegrees(record.Trim),
                                WaterlineZ = Length.FromMeters(record.WaterlineZ),
                                AzimuthAngle = Angle.FromDegrees(azimuth),
                                DisplacementVolume = Volume.FromCubicMeters(record.DisplacementVolume),
                                CenterOfBuoyancy = record.GetCenterOfBuoyancy(),
                                Mass = Mass.FromKilograms(record.Mass),
                                CenterOfGravity = record.GetCenterOfGravity(),
                                WaterlineArea = Area.FromSquareMeters(record.WaterlineArea),
                                CenterOfFlotation = record.GetCenterOfFlotation(),
                                MetacentricHeight = Length.FromMeters(record.MetacentricHeight),
                                HasSubmergedOpening = damageCase.Openings.Any(o => !o.IsIntact),
                                MetaCenter = record.GetMetaCenter()
                            };

                            // A failure anywhere in this block, including a failed cast of r,
                            // skips only this criterion. Rows added before the failure are kept.
                            var maxKgResult = new MaximumKgAnalysisResults.CriterionResult();
                            maxKgResult.CriterionId = r.CriterionDefinition.Id;
                            maxKgResult.CriterionDescription = r.CriterionDefinition.OfficialReference;
                            maxKgResult.Unit = result.Unit;
                            maxKgResult.IsFulfilled = result.Satisfied;
                            maxKgResult.RequiredValue = result.RequiredValue;
                            maxKgResult.ComputedValue = result.Value;
                            maxKgResult.Azimuth = analysisResult.AzimuthAngle;
                            maxKgResult.MinimumMetacentricHeight = Length.FromMeters(result.MinimumMetacentricHeight);
                            maxKgResult.IntactMetacentricHeight = Length.FromMeters(result.IntactMetacentricHeight);
                            switch (result.Unit)
                            {
                                case "m":
                                    maxKgResult.MaximumKg = Length.FromMeters(result.RequiredHeelAngle);
                                    break;
                                case "deg":
                                    maxKgResult.MaximumKg = Length.FromMeters(result.Value);
                                    break;
                            }
                            criteriaResult.Add(maxKgResult);

                            analysisResult.RuleId = manuevering.RuleId;
                            analysisResult.IsInEquilibrium =
                                context.StabilityAnalysis.EquilibriumCalculation.Equilibrium;
                            analysisResult.IsFloating = context.StabilityAnalysis.EquilibriumCalculation.IsFloating;
                            analysisResult.FreeTrim = context.StabilityAnalysis.EquilibriumCalculation.HasFreeTrim;
                            analysisResult.CriterionResults = criteriaResult;
                        }
                        catch (Exception e)
                        {
                            // ignored
                        }
                    }

                    // If no criterion succeeds, analysisResult is null and null is what gets
                    // stored for this profile and damage case.
                    context.AddStabilityAnalysisResult(md.MaximumKgResultId, damageCase.Name, analysisResult);
                }
            }
            context.ComputeStatus = true;
        }

        private void UpdateLoadCaseMass(LoadCase loadCase, LoadCase intactLoadCase)
        {
            Util.UpdateLoadCaseMass(loadCase, intactLoadCase);
        }
    }
}
