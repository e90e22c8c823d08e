/*
 * Turns the output of a transverse bulkhead analysis task into a calculation result. PerformAction
 * takes the first data-flow source, which must be a TransverseBulkheadAnalysesTask, and copies its
 * analyses, runner, ship, position, structural object and results onto this object. It then marks
 * the analyses as calculated, builds a concept map from the bulkhead part given to the
 * constructor, and gives the analyses a new profile plot. HasValidResult depends only on Results
 * having been set.
 */
using System;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.RuleInprocService.Calculations;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels;

namespace GALDALOR.Nauticus.RuleInprocService.Model
{
    public sealed class TransverseBulkheadResult : CalculationResult
    {
        public TransverseBulkheadAnalyses Analyses { get; private set; }

        public IPcStructurePart TransverseBulkheadPart { get; private set; }

        /// <summary>
        /// Only the category and the part are stored here. Everything else stays unset until
        /// PerformAction runs.
        /// </summary>
        public TransverseBulkheadResult(RuleCategories ruleCategory, IPcStructurePart transverseBulkheadPart)
        {
            RuleCategory = ruleCategory;
            TransverseBulkheadPart = transverseBulkheadPart;
        }

        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
            // Only index 0 is examined. A null or different source type there throws
            // ApplicationException, and an empty array throws IndexOutOfRangeException.
            var calcTrvBhd = sourceArray[0] as TransverseBulkheadAnalysesTask;
            if (calcTrvBhd == null) throw new ApplicationException("TransverseBulkheadResult have no assosiated TransverseBulkheadAnalysesTask");

            Analyses = calcTrvBhd.TransverseBulkheadAnalyses;
            TaskModelRunner = calcTrvBhd.TaskModelRunner;
            Ship = calcTrvBhd.Ship;
            FramePos = calcTrvBhd.TransverseBulkheadAnalyses.PositionString;
            XPositionInmm = calcTrvBhd.TransverseBulkheadAnalyses.XPositionInmm;
            // The name comes from the part passed to the constructor, not from the task.
            base.Name = TransverseBulkheadPart.Name;
            StructuralObject = calcTrvBhd.StructuralObject;
            Results = calcTrvBhd.Results;

            // This check runs after all the assignments, so when it throws, the other properties
            // have already been overwritten.
            if (Results == null) throw new ApplicationException("TransverseBulkheadResults have no associated Results");

            // The analyses are marked calculated before ExtractScantlingsResults runs, so the flag
            // stays set even if that method throws.
            calcTrvBhd.TransverseBulkheadAnalyses.Calculated = true;

            ExtractScantlingsResults(calcTrvBhd, base.DataFlowEntry.MessageLog);
        }

        private void ExtractScantlingsResults(TransverseBulkheadAnalysesTask calcTrvBhd, GALDALOR.Common.MessageLog messageLog)
        {
            if (calcTrvBhd.StructuralObject == null) throw new ApplicationException("TransverseBulkheadResult have no Assosiated StructuralObject.");
            
            // Each call builds a new concept map and replaces the profile plot with a new empty
            // one.
            this.ConceptMap = GetConceptMap(this.TransverseBulkheadPart);
            calcTrvBhd.TransverseBulkheadAnalyses.ProfilePlot = new ProfilePlot();
        }

        /// <summary>
        /// Walks each panel's plates, their rectangular panels, and each panel's stiffeners with
        /// their spans and connections. Every entry is mapped under the ScriptId of the panel that
        /// owns it.
        /// </summary>
        private static ConceptMap GetConceptMap(IPcStructurePart transverseBulkheadPart)
        {
            ConceptMap conceptMap = new ConceptMap(transverseBulkheadPart.Name);
            foreach (var pcPanel in transverseBulkheadPart.PcPanels)
            {
                foreach (var pcPlate in pcPanel.PcPlates)
                {
                    // Transverse bulkhead plates map their real plate and their rectangular panel
                    // intersections. Any other plate type gets a new empty Plate, so its script ID
                    // still appears in the map.
                    if (pcPlate is TrvBhdPcPlate)
                    {
                        var trvBhdPcPlate = (TrvBhdPcPlate)pcPlate;
                        conceptMap.Map(trvBhdPcPlate.Plate, pcPlate.ScriptId, pcPanel.ScriptId);
                        foreach (var pcRectPanel in pcPlate.RectPanels)
                        {
                            if (pcRectPanel is TrvBhdPcRectPanel)
                            {
                                var trvBhdPcRectPanel = (TrvBhdPcRectPanel)pcRectPanel;
                                conceptMap.Map(trvBhdPcRectPanel.EppPlateIntersection, trvBhdPcRectPanel.Id, pcPanel.ScriptId);
                            }
                        }
                    }
                    else
                    {
                        conceptMap.Map(new GALDALOR.Commons.StructuralModel.Model.Plate(), pcPlate.ScriptId, pcPanel.ScriptId);
                    }
                }
                foreach (var pcStiffener in pcPanel.PcStiffeners)
                {
                    // Stiffeners of any other type are skipped entirely, unlike plates, which
                    // always get an entry.
                    if (pcStiffener is TrvBhdPcStiffener)
                    {
                        var trvBhdPcStiffener = (TrvBhdPcStiffener)pcStiffener;
                        conceptMap.Map(trvBhdPcStiffener.Stiffener, pcStiffener.ScriptId, pcPanel.ScriptId);
                        foreach (var stiffenerSpan in pcStiffener.StiffenerSpans)
                        {
                            if (stiffenerSpan is TrvBhdPcStiffenerSpan)
                            {
                                var trvBhdPcStiffenerSpan = (TrvBhdPcStiffenerSpan)stiffenerSpan;
                                conceptMap.Map(trvBhdPcStiffenerSpan.StiffenerSpanPlateIntersection, trvBhdPcStiffenerSpan.SpanId, pcPanel.ScriptId);
                            }
                        }
                        foreach (var stiffenerConnection in pcStiffener.PcStiffenerConnections)
                        {
                            if (stiffenerConnection is TrvBhdPcStiffenerConnection)
                            {
                                var trvBhdPcStiffenerConnection = (TrvBhdPcStiffenerConnection)stiffenerConnection;
                                conceptMap.Map(trvBhdPcStiffenerConnection.StiffenerConnectionConcept, trvBhdPcStiffenerConnection.ConnectionId, pcPanel.ScriptId);
                            }
                        }
                    }
                }
            }
            return conceptMap;
        }

        /// <summary>
        /// This only checks that Results is present. It does not look at what Results contains.
        /// </summary>
        public override bool HasValidResult
        {
            get { return Results != null; }
        }
    }
}
