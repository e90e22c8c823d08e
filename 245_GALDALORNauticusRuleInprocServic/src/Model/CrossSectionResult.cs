/*
 * Receives a finished cross-section analysis task through the data-flow PerformAction hook. It
 * copies the task's analyses, ship, structural object, positions and results into this result
 * object. It then builds the ConceptMap that links structural concepts to result script ids.
 * PerformAction must run before CreateAndMappEpps, which reads CrossSection, StructuralObject,
 * XPositionInmm and ConceptMap to create and map EPPs from the prescriptive calculation.
 */
using System;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using static GALDALOR.Nauticus.Hull.Basis.ResultsStorageService;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.RuleInprocService.Calculations;

namespace GALDALOR.Nauticus.RuleInprocService.Model
{
    public sealed class CrossSectionResult : CalculationResult
    {
        public CrossSectionAnalyses Analyses { get; private set; }
        public MCrossSection CrossSection { get; private set; }

        public CrossSectionResult(RuleCategories ruleCategory)
        {
            RuleCategory = ruleCategory;
        }

        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
            // Only the first source is used and it must be a CrossSectionAnalysesTask; an empty
            // array fails on the index before this check.
            var calcCrossSection = sourceArray[0] as CrossSectionAnalysesTask;
            if (calcCrossSection == null)
            {
                throw new ApplicationException(
                    "CrossectionResult have no assosiated CrossSectionAnalysesTask");
            }

            Analyses = calcCrossSection.CrossSectionAnalyses;
            TaskModelRunner = calcCrossSection.TaskModelRunner;
            Ship = calcCrossSection.Ship;

            // Checks run in order, so a failure throws after Analyses, TaskModelRunner and Ship
            // have already been assigned, leaving a partly filled object.
            if (calcCrossSection.CrossSectionWrapper.CrossSectionPart == null)
            {
                throw new ApplicationException(
                    "CrossectionResult have no assosiated CrossSectionPart");
            }
            CrossSection = calcCrossSection.CrossSectionWrapper.CrossSection;
            if (CrossSection == null)
            {
                throw new ApplicationException(
                    "CrossectionResult have no assosiated MCrossSection");
            }

            FramePos = calcCrossSection.CrossSectionWrapper.FramePos;
            XPositionInmm = calcCrossSection.CrossSectionWrapper.XPositionInmm;

            Name = CrossSection.Name;

            StructuralObject = calcCrossSection.StructuralObject;

            Results = calcCrossSection.Results;
            if (Results == null)
            {
                throw new ApplicationException(
                    "CrossSectionResluts have no associated Results");
            }

            // Calculated is set only after every check has passed.
            calcCrossSection.CrossSectionAnalyses.Calculated = true;

            // Concept-mapping warnings go to the data flow's message log rather than the console.
            ExtractScantlingsResults(calcCrossSection, DataFlowEntry.MessageLog);
        }

        private void ExtractScantlingsResults(CrossSectionAnalysesTask calcCrossSection, GALDALOR.Common.MessageLog messageLog)
        {
            var crossSectionPart = calcCrossSection.StructuralObject;
            if (crossSectionPart == null)
                {
                    throw new ApplicationException("CrossectionResult have no Assosiated StructuralObject.");
                }
            // The map is rebuilt on every PerformAction and is the one CreateAndMappEpps passes
            // on.
            ConceptMap = ConceptMapper.Map(calcCrossSection.CrossSectionWrapper, messageLog);

            // The analyses get a new, empty ProfilePlot each time, replacing any earlier one.
            var scantlings = new ProfilePlot();

            calcCrossSection.CrossSectionAnalyses.ProfilePlot = scantlings;
        }

        public override bool HasValidResult
        {
            // Results is assigned before PerformAction checks it, so a task with null Results
            // leaves this false.
            get { return Results != null; }
        }

        public bool CreateAndMappEpps()
        {
            // Returns false with only a debug log when there is no cross section yet, for example
            // before PerformAction, or when there is no prescriptive analysis object.
            var prCrossSection = CrossSection?.GetAnalysisObject(MEnumAnalysisObjectType.PrescriptiveCalc) as PrCrossSection;
            if (prCrossSection == null)
            {
                LogService.Debug("CrossectionResult have no assosiated PrCrossSection");
                return false;
            }

            foreach (var message in prCrossSection.Messages)
            {
                // Prescriptive messages are appended on every call, so repeated calls add them
                // again.
                DataFlowEntry.MessageLog.Add(message);
            }


            using (new InitializationScope(false, false))
            {
                // Wait blocks until EPP creation finishes, and any failure surfaces as an
                // AggregateException. The InitializationScope is disposed once the call returns or
                // throws.
                CapacityModelManager.CreateAndMapEpps(StructuralObject, prCrossSection, XPositionInmm, ConceptMap, new WorkspaceFacade()).Wait();
            }

            return true;
        }
    }
}
