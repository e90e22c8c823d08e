/*
 * Aggregates the results of the cross-section analyses of one structural object into a results
 * storage and then writes metadata for them. PerformAction scans the object's analyses. It
 * collects the x positions of each cross section that has a CrossSectionWrapper capacity model,
 * and notes which fatigue and prescriptive options are in use. AggregateCrossSection hands these
 * to the task-model runner, and both runner calls receive Results.Path as the storage location. A
 * failure surfaces as an ApplicationException rather than as an analysis status.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.TaskModel;
using System;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.RuleInprocService.Calculations
{
    public sealed class CrossSectionAggregationTask : AnalysisTask
    {
        public GALDALOR.Commons.StructuralModel.StructuralObject StructuralObject { get; }

        public GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces.IResultsStorage Results { get; }

        public GALDALOR.Nauticus.RuleInprocService.TaskModel.ITaskModelRunner TaskModelRunner { get; }

        public GALDALOR.Nauticus.Hull.Model.Ship Ship { get; }

        public CrossSectionAggregationTask(
            GALDALOR.Nauticus.Hull.Model.Ship ship,
            GALDALOR.Commons.StructuralModel.StructuralObject structuralObject,
            GALDALOR.Nauticus.RuleInprocService.TaskModel.ITaskModelRunner runner,
            IResultsStorage results)
        {
            this.StructuralObject = structuralObject;
            this.TaskModelRunner = runner;
            this.Ship = ship;
            this.Results = results;
        }

        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
            // Stays null until the first cross section with a CrossSectionWrapper is met; that
            // first wrapper's cross section is the one passed on, so at least one such analysis is
            // needed.
            CrossSectionWrapper crossSectionWrapper = null;
            // Every wrapped cross section goes into xPositions, and prescriptive ones also into
            // prescriptiveXpositions. For example, sections at 10000, 20000 and 30000 mm, with
            // prescriptive selected only on the middle one, give [10000, 20000, 30000] and
            // [20000].
            var xPositions = new List<double>();
            var prescriptiveXpositions = new List<double>();

            // Each flag turns true once any cross-section analysis has the matching option
            // selected, and never turns back.
            var isAnyFatigueResults = false;
            var isAnyPrescriptiveRes = false;
            // Set when any cross-section analyses with fatigue selected requests the factors.
            var calcKaKbFactors = false;
            foreach (var analyses in this.StructuralObject.Analyses)
            {
                // Analyses of other kinds are ignored.
                if (analyses is GALDALOR.Commons.StructuralModel.Analyses.CrossSectionAnalyses)
                {
                    var csAnalyses = (GALDALOR.Commons.StructuralModel.Analyses.CrossSectionAnalyses)analyses;
                    if (csAnalyses.FatigueAnalysis.IsSelected)
                    {
                        // The flag is read only when present; a missing key leaves it as it is, and a
                        // non-bool value throws on the cast.
                        if (csAnalyses.FatigueAnalysis.Properties.ContainsKey("Calculate_Ka_Kb_Factors"))
                            calcKaKbFactors |= (bool)csAnalyses.FatigueAnalysis.Properties["Calculate_Ka_Kb_Factors"];
                        isAnyFatigueResults = true;
                    }
                    if (csAnalyses.PrescriptiveAnalysis.IsSelected)
                    {
                        isAnyPrescriptiveRes = true;
                    }
                    var csWrapper = analyses.CapacityModel as CrossSectionWrapper;
                    if (csWrapper != null)
                    {
                        if (crossSectionWrapper == null)
                        {
                            crossSectionWrapper = csWrapper;
                        }
                        // Positions are in millimetres and come from the wrapper, not from the
                        // analysis.
                        var xPosInMm = csWrapper.XPositionInmm;
                        xPositions.Add(xPosInMm);

                        if (csAnalyses.PrescriptiveAnalysis.IsSelected)
                        {
                            prescriptiveXpositions.Add(xPosInMm);
                        }
                    }
                }
            }
            // Messages from the runner go into this task's own data-flow message log.
            AggregateCrossSection(
                Ship,
                crossSectionWrapper.CrossSection,
                xPositions,
                prescriptiveXpositions,
                isAnyFatigueResults,
                isAnyPrescriptiveRes,
                calcKaKbFactors,
                this.DataFlowEntry.MessageLog);
        }

        public override void PerformActionOnException(IDataFlowSource[] sourceArray)
        {
        }
              
        /// <summary>
        /// Runs the scantling aggregation first and writes metadata only if that succeeded. If
        /// either step returns false, an ApplicationException is thrown, and after a failed
        /// aggregation the metadata step is not attempted.
        /// </summary>
        private void AggregateCrossSection(GALDALOR.Nauticus.Hull.Model.Ship ship,
            MCrossSection crossSection,
            List<double> xPositionsInmm,
            List<double> prescriptiveXpositionsInmm,
            bool anyFatigueResults,
            bool anyPrescriptiveResults,
            bool calcKaKbFactors,
            GALDALOR.Common.MessageLog messageLog)
        {
            var success = false;

            if (this.TaskModelRunner.TryInvokeAggregateScantlingsTaskModel(
                crossSection,
                xPositionsInmm,
                this.Results.Path,
                prescriptiveXpositionsInmm,
                ship,
                messageLog))
            {
                success = this.TaskModelRunner.TryInvokeWriteMetaDataTaskModel(
                    ship,
                    this.Results.Path,
                    anyFatigueResults,
                    anyPrescriptiveResults,
                    calcKaKbFactors,
                    messageLog);
            }

            if (!success)
            {
                throw new System.ApplicationException("Aggregation of results failed.");
            }
        }        

        private AnalysisStatusEnum GetStatus(bool isSuccessful)
        {
            if (isSuccessful)
            {
                return AnalysisStatusEnum.Successful;
            }

            return AnalysisStatusEnum.Failed;
        }

        /// <summary>
        /// Empties the results storage passed in at construction.
        /// </summary>
        public override void Clear()
        {
            this.Results.Clear();
        }
    }
}
