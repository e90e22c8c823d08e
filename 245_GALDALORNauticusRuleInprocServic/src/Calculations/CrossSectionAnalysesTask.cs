/*
 * Runs the selected rule analyses for a single cross section and records a Successful or Failed
 * status on each one. PerformAction takes the cross section from the analyses' capacity model and
 * builds its compartment cells. It then calls the task-model runner for ultimate strength, fatigue
 * and prescriptive checks in that order, each writing to Results.Path. Message writing to the same
 * storage runs last, whichever analyses were selected. Clear resets both the analyses' calculation
 * state and the results storage.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using static GALDALOR.Nauticus.Hull.Basis.ResultsStorageService;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.TaskModel;
using GALDALOR.Nauticus.RuleCalculations;
using System;
using System.Linq;

namespace GALDALOR.Nauticus.RuleInprocService.Calculations
{
    public sealed class CrossSectionAnalysesTask : AnalysisTask
    {
        /// <summary>
        /// Passed to the fatigue, prescriptive and message-writing runner calls; the ultimate
        /// strength call always gets false instead.
        /// </summary>
        private readonly bool _writeExtendedOutput;

        public StructuralObject StructuralObject { get; }

        public CrossSectionAnalyses CrossSectionAnalyses { get; }

        /// <summary>
        /// Set on each PerformAction from the capacity model; null before the first run.
        /// </summary>
        public CrossSectionWrapper CrossSectionWrapper { get; private set; }

        public IResultsStorage Results { get; private set; }

        public ITaskModelRunner TaskModelRunner { get; }

        public Ship Ship { get; }
              

        public CrossSectionAnalysesTask(
            Ship ship,
            StructuralObject structuralObject,
            CrossSectionAnalyses csAnalyses,
            ITaskModelRunner runner,
            IResultsStorage results,
            bool writeExtendedOutput)
        {
            this.StructuralObject = structuralObject;
            this.CrossSectionAnalyses = csAnalyses;
            this.TaskModelRunner = runner;
            this.Ship = ship;
            this.Results = results;
            _writeExtendedOutput = writeExtendedOutput;
        }

        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
            // A capacity model of any other type stops the task before any cells are built or
            // analyses run.
            this.CrossSectionWrapper = this.CrossSectionAnalyses.CapacityModel as CrossSectionWrapper;
            if (this.CrossSectionWrapper == null)
            {
                throw new NullReferenceException("CapacityModel is not instance of CrossSectionWrapper.");
            }

            // Cells are built on the cross section before any calculation step reads it.
            CreateCellsOnMCrossection();

            CalculateCrossSection(
                this.Ship,
                this.CrossSectionWrapper.CrossSection,
                this.CrossSectionWrapper.FramePos,
                this.DataFlowEntry.MessageLog);
        }

        public override void PerformActionOnException(IDataFlowSource[] sourceArray)
        {
        }

        private void CreateCellsOnMCrossection()
        {
            // The component is pointed at this wrapper's cross section before the cells are
            // created, and is disposed once CreateCSCellsFromNEO returns.
            using (var cs = new CrossSectionComponent())
            {
                cs.Commands.CurrentCrossSection = this.CrossSectionWrapper.CrossSection;
                new CreateCompartments()
                {
                    Ship = Ship.CsisShip,
                    CsComponent = cs,
                    TankplanComp = false
                }.CreateCSCellsFromNEO();
            }
        }
             

        private void CalculateCrossSection(
            GALDALOR.Nauticus.Hull.Model.Ship ship,
            MCrossSection crossSection,
            string framePos,
            GALDALOR.Common.MessageLog messageLog)
        {
            var xPosInMm = crossSection.XPos;

            // isIteration is true only when exactly one PrCrossSection analysis object exists and
            // it reports IsIteration; with none or several, it stays false.
            bool isIteration = false;
            if (crossSection.AnalysisObjects.Where(a => a is GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.PrCrossSection).Count() == 1)
            {
                isIteration = (crossSection.AnalysisObjects.Where(a => a is GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.PrCrossSection).First() as GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.PrCrossSection).IsIteration;
            }

            // In an iteration run, ultimate strength and fatigue are skipped and keep whatever
            // status they had, while prescriptive still runs.
            if (this.CrossSectionAnalyses.UltimateStrengthAnalysis.IsSelected && isIteration == false)
            {

                // Each selected analysis gets its own status from the runner's boolean, so one
                // failure does not stop the later calls.
                this.CrossSectionAnalyses.UltimateStrengthAnalysis.AnalysisStatus = GetStatus(
                this.TaskModelRunner.TryInvokeHullGirderUltimateStrength(
                    ship,
                    crossSection,
                    framePos,
                    this.Results.Path,
                    false,
                    this.CrossSectionAnalyses.UltimateStrengthAnalysis.Properties.AsEnumerable(),
                    messageLog));
            }

            if (this.CrossSectionAnalyses.FatigueAnalysis.IsSelected  && isIteration == false)
            {
                this.CrossSectionAnalyses.FatigueAnalysis.AnalysisStatus = GetStatus(this.TaskModelRunner.TryInvokeFatigueTaskModel(
                    ship,
                    crossSection,
                    framePos,
                    this.Results.Path,
                    _writeExtendedOutput,
                    this.CrossSectionAnalyses.FatigueAnalysis.Properties.AsEnumerable(),
                    messageLog));
            }

            if (this.CrossSectionAnalyses.PrescriptiveAnalysis.IsSelected)
            {
                this.CrossSectionAnalyses.PrescriptiveAnalysis.AnalysisStatus = GetStatus(this.TaskModelRunner.TryInvokePrescriptiveTaskModel(
                    ship,
                    crossSection,
                    framePos,
                    this.Results.Path,
                    _writeExtendedOutput,
                    this.CrossSectionAnalyses.PrescriptiveAnalysis.Properties.AsEnumerable(),
                    messageLog));
            }

            // Runs whether or not any analysis was selected; it reuses the prescriptive analysis's
            // properties, and its return value is not checked.
            this.TaskModelRunner.TryInvokeWriteMessagesToHDF5TaskModel(
                ship,
                crossSection,
                framePos,
                this.Results.Path,
                _writeExtendedOutput,
                this.CrossSectionAnalyses.PrescriptiveAnalysis.Properties.AsEnumerable(),
                messageLog);
        }

        /// <summary>
        /// Maps true to Successful and false to Failed.
        /// </summary>
        private AnalysisStatusEnum GetStatus(bool isSuccessful)
        {
            if (isSuccessful)
            {
                return AnalysisStatusEnum.Successful;
            }

            return AnalysisStatusEnum.Failed;
        }

        public override void Clear()
        {
            this.CrossSectionAnalyses.ClearCalculation(true);
            this.Results.Clear();
        }
    }
}
