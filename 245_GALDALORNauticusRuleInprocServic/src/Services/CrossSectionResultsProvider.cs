/*
 * Collects the calculated cross-section results for a workspace item. The item is cast to
 * StructuralPartModel and its cross-section structural object is fetched. That object's analyses
 * are then filtered down to the calculated CrossSectionAnalyses whose result is a
 * CrossSectionResult. An item of any other type yields a null object and so an empty sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.RuleInprocService.Services
{
    public class CrossSectionResultsProvider : ICrossSectionResultsProvider
    {
        public IEnumerable<CrossSectionResult> GetCrossSectionResultsFor(IWorkspaceItem item)
        {
            return GetCrossSectionResultsFor(GetCrossSectionStructuralObject(item));
        }

        public static IEnumerable<CrossSectionResult> GetCrossSectionResultsFor(StructuralObject structuralObject)
        {
            var analyses = structuralObject?.Analyses;

            // A null object or null analyses gives an empty array, never null.
            if (analyses == null) return Array.Empty<CrossSectionResult>();

            // The query is lazy, and an analysis whose result is not a CrossSectionResult is
            // silently dropped by the last OfType.
            return analyses
                .OfType<CrossSectionAnalyses>()
                .Where(a => a.Calculated)
                .Select(a => a.AnalysisResult)
                .OfType<CrossSectionResult>();
        }

        public static StructuralObject GetCrossSectionStructuralObject(IWorkspaceItem item)
        {
            return (item as StructuralPartModel)?.GetCrossSectionStructuralObject();
        }
    }
}
