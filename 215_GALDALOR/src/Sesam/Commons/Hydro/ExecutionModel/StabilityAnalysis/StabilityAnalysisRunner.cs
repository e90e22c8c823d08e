using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using OBBEBEX.One.TaskDescription.StabilityAnalysis.TypeSystem;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.Analysis.GzSampler;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.CriteriaEvaluation;

using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.Quantities.Constants;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.StabilityAnalysis
{
    using OBBEBEX.One.Geometry;
    using Quantities;
    using Sigma.Common.Utilities.Extensions;
    using DamageStabilityAnalysis;
    using DeckEdge;
    using Hydro.Analysis.Hydrostatics;
    using Hydro.Analysis.Properties;
    using HeelingForce;
    using GALDALOR.Sesam.Commons.Hydro.Analysis.MassModel;
    using GALDALOR.Sesam.Commons.Quantities.Units;
    using GALDALOR.Sesam.Commons.Hydro.Agent.Utilities;

    internal static class StabilityAnalysisRunner
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RunStabilityAnalysis(IScope scope, StabilityAnalysisContext context)
        {
            var lis = new LisWriter(context.WorkingDirectory.With(x => x.MakeStepSubDir()), context.StabilityAnalysis.Task.Action.AnalysisName, 
                0, Path.GetFileName(context.HullModel.FileName));
            try
            {
                RunStabilityAnalysis(scope, context, lis);
            }
            finally
            {
                lis.Save();
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RunStabilityAnalysis(IScope scope, StabilityAnalysisContext context, LisWriter lis)
        {
            WriteLoadCaseInformation(context, lis);
            WriteMassModelInfo(context, lis);
            var lc = context.HullAgent.LoadCase;
            SetInitialCondition(context.StabilityAnalysis.InitialCondition, lc);
            var resultSet = CalculateGz(scope, context, 0.1, 0.9);
            var heelingMomentResults = CalculateHeelingMoments(scope, context, resultSet, 0.9, 1);

            context.Result = new Result
            {
                LoadCaseResults = new StabilityAnalysisLoadCaseResults
                {
                    Angles = resultSet.Results.Select(x => x.RightLeverCase.HeelAngle).ToArray(),
                    HeelingMoments = heelingMomentResults,
                    LoadCaseResults = resultSet.Results.Select(x=>new StabilityAnalysisHeelResults(x.RightLeverCase)).ToArray(),
                    StatusFlags = null
                },
                Equilibrium = new StabilityAnalysisEquilibrium
                {
                    HeelAngle = resultSet.RightEquilibrium.HeelAngle,
                    TrimAngle = resultSet.RightEquilibrium.TrimAngle,
                    Draught = resultSet.RightEquilibrium.Draught,
                    LoadCaseResults = new StabilityAnalysisHeelResults(resultSet.RightEquilibrium.Case),
                    RightHeelingMomentResult = heelingMomentResults.
                        Where(x => x.RotationAngle.ConvertedTo(AngleUnit.rad) < 
                                   resultSet.RightEquilibrium.HeelAngle.ConvertedTo(AngleUnit.rad) + 90.ToDegrees().ConvertedTo(AngleUnit.rad))
                        .OrderByDescending(x => x.HeelingMoment).FirstOrDefault(),   
                    LeftHeelingMomentResult = heelingMomentResults.
                        Where(x => x.RotationAngle.ConvertedTo(AngleUnit.rad) > -(90.ToDegrees()+resultSet.RightEquilibrium.HeelAngle).ConvertedTo(AngleUnit.rad))
                        .OrderByDescending(x=>x.HeelingMoment).FirstOrDefault(),
                    Side = HeelSide.Right,
                },
                MassInfo = context.HullAgent.LoadCase.Model.TotalMaximumMass
            };
            var mass = context.HullAgent.LoadCase.Model.MassSets[0].MassSets.Where(x => x.InitialConditionWeightModel != null).SelectMany(x => x.Source.Containers)
                .Select(x => context.MassInfo[x.Name]).Aggregate((current, massInfo) => current + massInfo);
            context.Result.MassInfoVertical = mass;
            context.Result.LightweightResultsVertical = new StabilityAnalysisDmgInput
            {
                CentreOfGravityHeight = mass.CenterOfGravity.Z,
                CentreOfGravityX = mass.CenterOfGravity.X,
                CentreOfGravityY = mass.CenterOfGravity.Y,
                CollapsedFunctionFailureLevel = DamageFunctionFailureLevels.Medium,
                CollapsedFunctionFailureLevelSpecified = true,
                Displacement = mass.Weight.TotalForce,
                GmCorrection = new StabilityAnalysisCorrection
                {
                    CorrectionHeight = 0
                },
                GMShiftSpecified = true,
                HorizontalEquilibriumHeelAngle = new StabilityAnalysisHeelResults(resultSet.VerticalEquilibrium.Case),
                RadiusOfInertiaCorrectionX = 0,
                RadiusOfInertiaCorrectionY = 0,
                RadiusOfInertiaCorrectionZ = 0,
                RadiusOfInertiaX = 0,
                RadiusOfInertiaY = 0,
                RadiusOfInertiaZ = 0,
                StandardFunctionFailureLevel = DamageFunctionFailureLevels.Light,
                StandardFunctionFailureLevelSpecified = true
            };

             context.Result.HorizontalHeelingMoments = new StabilityAnalysisHeelingMoment
             {
                 LoadCase = resultSet.RightHorizontal.Case,
                 PermeabilityLoss = 0,
                 RecalculateCompartment = SesamBool3.NO,
             };
             context.Result.MassPosition = context.HullModel.Model.GetHierarchyNodes().First().TransformationToParent.Translation;

             /// tags
             context.Result.StabilityAnalysisTags = context.StabilityAnalysis.AnalysisTags;

             {

                 heelingMomentResults = heelingMomentResults.OrderBy(x => x.RotationAngle.ConvertedTo(AngleUnit.rad)).ToArray();
                 var minv = heelingMomentResults.Select(r => r.HeelingMoment.ConvertedTo(MomentUnit.MNm)).Min();
                 var maxv = heelingMomentResults.Select(r => r.HeelingMoment.ConvertedTo(MomentUnit.MNm)).Max();

                 var sb = new System.Text.StringBuilder();
                 sb.AppendLine("HeelingMoments:");
                 foreach (var o in heelingMomentResults) sb.AppendLine(string.Format("   {0:F3} deg  {1:F3} MNm  KN {2:F3} m", 
                     o.RotationAngle.ConvertedTo(AngleUnit.deg),o.HeelingMoment.ConvertedTo(MomentUnit.MNm),o.KnValue.ConvertedTo(UnitSystem.SI.LengthUnit)));
                 lis.DrawDesignHeeling(scope, minv, maxv);
                 lis.WriteText(scope, sb.ToString());
             }

             {
                 var results = context.Result.LoadCaseResults.LoadCaseResults[0];
                var res = context.Result.LoadCaseResults.LoadCaseResults.Where(x => x.RotationAngle.ConvertedTo(AngleUnit.deg) >= 0).ToArray();

                var rinv = results.RecalculatedInitialValuesWeight ?? results.ForceInitialValuesWeight;
                var minv = rinv[0].HeelingForce.ConvertedTo(ForceUnit.MegaNewtons);
                var maxv = rinv.Last().HeelingForce.ConvertedTo(ForceUnit.MegaNewtons);
                foreach (var r in res)
                {
                    rinv = r.RecalculatedInitialValuesWeight ?? r.ForceInitialValuesWeight;
                    
                    minv = Math.Min(minv, rinv[0].HeelingForce.ConvertedTo(ForceUnit.MegaNewtons));
                    maxv = Math.Max(maxv, rinv.Last().HeelingForce.ConvertedTo(ForceUnit.MegaNewtons));
                }

                var sb = new System.Text.StringBuilder();
                sb.AppendLine("Heeling Forces:");
                lis.DrawVerticalShiftedGZ(0, minv, maxv,"weight");
                foreach (var r in res)
                {
                    var a = r.RotationAngle;
                    sb.AppendLine(string.Format("   {0:F3} deg HF {1:F3} forces {2:F3} from centroid {3:F3}  CorrectionsRotation {4:F3}", 
                        a.ConvertedTo(AngleUnit.deg), r.HeelingForceNotCorrected.ConvertedTo(ForceUnit.MegaNewtons),
                        r.HeelingForceOriginalValuesWeight.ConvertedTo(ForceUnit.MegaNewtons),r.HeelingForceOriginalValuesBuoyancy.ConvertedTo(ForceUnit.MegaNewtons),
                        r.ShiftCorrection.RotationCorrection.ConvertedTo(AngleUnit.deg)));
                }

                lis.WriteText(scope,sb.ToString());
            }

            {
                WriteDeckEdgeInfo(context, resultSet,lis);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void WriteLoadCaseInformation(StabilityAnalysisContext context, LisWriter lis)
        {
            var sb = new System.Text.StringBuilder();
            var sw = new System.IO.StringWriter(sb);
            foreach (var dmgLc in context.HullAgent.LoadCase.GetLoaded())
            {
                sw.WriteLine(context.HullAgent.LoadCase.GetLoadCaseInfo(dmgLc,2));
                sw.WriteLine();
            }
            sw.Flush();
            lis.WriteText(null, sb.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void WriteMassModelInfo(StabilityAnalysisContext context, LisWriter lisWriter)
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine("Mass model:");
            foreach (var mz in context.HullAgent.LoadCase.Model.MassSets)
            {
                if (mz.IsLoaded)
                {
                    var t = mz.Source!=null?mz.Source.Type: (mz.InitialConditionWeightModel != null?"InitialConditionWeight":"<none>");
                    
                    var mass = mz.MassSets.SelectMany(x => x.Source.Containers)
                    .Select(x =>context.MassInfo[x.Name]).Aggregate((current, massInfo) => current + massInfo);

                    sb.AppendLine(string.Format("   {5,-15} {0,-20} {4:F4}° {1:F4}°  W {2:F3}t   K {3:F3}cm {6},{7}", mz.Name, mass.Centroid.X.DegreesValue,
                        mass.Centroid.Y.DegreesValue,
                        mass.Weight.Force.TonnesForceValue, mass.RGy.MetresValue*100,t, mass.CenterOfGravity.Z,mass.BoundingBox.Dimensions.Z));
                }
            }
            lisWriter.WriteText(null,sb.ToString());
            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ResultSet CalculateGz(IScope scope, StabilityAnalysisContext context, double progressStart, double progressEnd)
        {
            var heel = context.Result.LoadCaseResults.Angles.ToArray();
            int from = 0, to = heel.Length;

            var damageCases = context.HullAgent.LoadCase.GetLoaded().Where(x=>!x.IsZeroCase).Select(x => GzSampler.GetDamageCase(x)).ToArray();
            int n = to - from;
            var numberOfCompletedSamples = 0;
            var watch = new System.Diagnostics.Stopwatch();
            watch.Start();
            var numberOfSamples = n;
            void UpdateProgress(GzSampler.Result res)
            {
                var n = Interlocked.Increment(ref numberOfCompletedSamples);
                if (scope != null)
                {
                    scope.Progress(progressStart +(double)n* (progressEnd - progressStart) / numberOfSamples);
                    RunningContext.Instance.KeepTaskRunning(scope.TimevaluedScope.Key);
                    if (scope.TimevaluedScope.ExecutionStatus == OBBEBEX.One.TaskExecution.ExecutionModel.ExecutionStatus.CancellationRequested
#if DEBUG
                        && !System.Diagnostics.Debugger.IsAttached
#endif
                        )
                    {
                        context.StopThread = true;
                        scope.Log("Cancelling execution on user request");
                        scope.Complete();
                    }
                }
            }

            ResultSet resultSet = null;
            scope?.Log("computing samples " + n);
            HeelingForceContext loadcase = null;
            {
                using (GzSampler.SetProperties(t =>
                       {
                           var res = (context._SelectedSampler ?? GzSampler.Properties.SelectSampler(t)).DoOneRightSide(t);
                           UpdateProgress(res);
                           return res;
                       }))
                {
                    context.NumberOfDegreesOfFreedom = context.HullAgent.HeelingForce.Equilibrium.HeelingForceContext.MassModel.AccelerationParameters.NumberOfDegreesOfFreedom;
                    loadcase = context.HullAgent.ManageModifiedWeights();
                    context.HeelingForceContext = loadcase;
                    context.InitialStabilityScopeResult = loadcase.InitialStability;
                    context.ForceInitialValueEquilibrium = loadcase.EquilibriumBeforeRecalculate;
                    context.RecalculatedWeightEquilibrium = loadcase.Equilibrium;
                    foreach (var c in loadcase.WeightInitialValue.GetContainers())
                    {
                        context.WeightInitialValues.Add(c.Value.From(c.Key));
                    }
                    foreach (var c in loadcase.BuoyancyInitialValue.GetContainers())
                    {
                        context.BuoyancyInitialValues.Add(c.Value.From(c.Key));
                    }
                    context.StabilityEquilibriumInfo = GzSampler.AlternativeEquilibriumFinder_Internal.CalculateEquilibriumInfo(loadcase);
                    context._SelectedSampler = GzSampler.Properties.SelectSampler(c => loadcase.Compute(c.Trim.ToRadians()));
                    
                    using (var sampler = GzSampler.Create(context.HullAgent.StabilityEquilibriumFinder,
                               context.FloodPlaneListSettings.HeelingAxis))
                    {

                        context.StabilitySampler = sampler;

                        sampler.PreSample();
                        resultSet = sampler.DoComplete(damageCases.FirstOrDefault(x => x.Cases.Exists(c => c.Case.IsDefault)), heel
                                .Select(deg => deg.ConvertedTo(AngleUnit.deg)));
                    }
                }
            }
            UpdateProgress(null);

            scope?.Log("elapsed " + watch.Elapsed);

            return resultSet;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetInitialCondition(StabilityAnalysisInitialCondition choiceOfInitialCondition, LoadCase loadCase)
        {
            switch (choiceOfInitialCondition)
            {
                case StabilityAnalysisInitialCondition.WDeadWeight:
                    loadCase.SelectInitialCondition(loadCase.Model.DeadweightMaximumMass);
                    loadCase.StabilityEquilibriumInitialMassIndex = 0;
                    break;
                case StabilityAnalysisInitialCondition.WTotalMass:
                    loadCase.SelectInitialCondition(loadCase.Model.TotalMaximumMass);
                    loadCase.StabilityEquilibriumInitialMassIndex = 0;
                    break;
                case StabilityAnalysisInitialCondition.WRefTravel:
                    loadCase.SelectInitialCondition(loadCase.Model.MassSets[0]);
                    loadCase.StabilityEquilibriumInitialMassIndex = 0;
                    break;
                default:
                    throw new Exception("Choice of initial condition has no implementation yet: " + choiceOfInitialCondition);
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CoerceEquilibrium(ILoadCase loadCase)
        {
            using (var e = loadCase.EquilibriumFinder())
            {
                var seaState = new GALDALOR.Sesam.Commons.Hydro.Analysis.SeaState(loadCase);

                seaState.SetFullStaticEquilibrium();
                e.FindEquilibrium(TrimSeaLockType.FullStaticEquilibrium);
                e.Coerce();
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static HeelingMomentResult[] CalculateHeelingMoments(IScope scope, StabilityAnalysisContext context, ResultSet resultSet, double progressStart, double progressEnd)
        {
            int numberOfCompletedSamples = 0;
            var watch = new System.Diagnostics.Stopwatch();
            var results = new List<HeelingMomentResult>();
            var angles = resultSet.Results.Select(d => d.RightLeverCase.HeelAngle).ToArray();
            HeelingForceContext loadcase = context.HeelingForceContext;
            var numberOfSamples = angles.Length;
            void UpdateDone(HeelingMomentResult res)
            {
                var n = Interlocked.Increment(ref numberOfCompletedSamples);
                if (scope != null)
                {
                    scope.Progress(progressStart + (double)n * (progressEnd - progressStart) / numberOfSamples);
                    RunningContext.Instance.KeepTaskRunning(scope.TimevaluedScope.Key);
                    if (scope.TimevaluedScope.ExecutionStatus == OBBEBEX.One.TaskExecution.ExecutionModel.ExecutionStatus.CancellationRequested
#if DEBUG
                        && !System.Diagnostics.Debugger.IsAttached
#endif
                        )
                    {
                        context.StopThread = true;
                        scope.Log("Cancelling execution on user request");
                        scope.Complete();
                    }
                }
            }
            using (loadcase)
            {
                HeelingMomentResult Evaluate(QuantityTypes.Angle angle)
                {
                    var hm = context.HeelingForceContext.GetHeelingMomentResult(angle);
                    results.Add(hm);
                    return hm;

                }

                try
                {
                    if (angles.Any() && angles.Max(a=>a.ConvertedTo(AngleUnit.deg))==0)
                    {
                        // effectively no heeling moments computed, regular case.
                        angles = new []{ 0.1.ToDegrees(),-0.1.ToDegrees() };
                    }
                    var result = new HeelingMomentResult[angles.Length];
                    for (var i = 0; i < angles.Length; i++)
                    {
                        result[i] = Evaluate(angles[i]);
                        UpdateDone(result[i]);
                    }
                    return result;
                }
                finally
                {
                    if (context.StopThread) context.HullAgent.Err(HullAgent.ecCancelledProcessing, "Requested by the user", 1);

                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void WriteDeckEdgeInfo(StabilityAnalysisContext context, ResultSet resultSet, LisWriter lisWriter)
        {
            const string ts = "Deck edge info:";
            lisWriter.WriteText(null,ts);
            context.Result.DeckEdgeInfo = new List<StabilityAnalysisDeckEdgeInfo>();
            var k = 0;
            foreach (var r in resultSet.Results.Where(x => x.Damage == null).OrderBy(x=>x.ExtraInfo.RightLeverCase.HeelAngle.ConvertedTo(AngleUnit.deg)).ToArray())
            {
                ++k;
                lisWriter.Progress(15 + 75 * k / resultSet.Results.Count);
                foreach (var residuals in r.ExtraInfo.RightLeverCase.Residuals)
                {
                    var info = residuals.DeckEdgeInfo.OrderByDescending(f => f.DistanceXYPlane)
                        .ThenByDescending(f => f.DecrementalHeelHorizontalEquilibrium.ConvertedTo(AngleUnit.deg))
                        .Select(f => new StabilityAnalysisDeckEdgeInfo(f)).ToArray();
                    context.Result.DeckEdgeInfo.AddRange(info);
                    lisWriter.WriteTable(null, info);
                }
            }
            lisWriter.Progress(95);
        }
    }
}
