/*
 * Finds the transverse bulkhead results of a workspace item. The item must be a structural part
 * model, and its single structural object of type TransverseBulkhead or
 * SingleBottomLongitudinalBulkhead is picked. The results of that object's calculated transverse
 * bulkhead analyses are returned.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.RuleInprocService.Services
{
    public class TransverseBulkheadResultsProvider : ITransverseBulkheadResultsProvider
    {
        public IEnumerable<TransverseBulkheadResult> GetTransverseBulkheadResultsFor(IWorkspaceItem item)
        {
            return
                GetTransverseBulkheadResultsFor(GetTransverseBulkheadStructuralObject(item));
        }

        public IEnumerable<TransverseBulkheadResult> GetTransverseBulkheadResultsFor(StructuralObject structuralObject)
        {
            var analyses = structuralObject?.Analyses;
            // A null object or null analyses give an empty array. Otherwise only analyses flagged
            // Calculated whose result is a TransverseBulkheadResult are returned, evaluated
            // lazily.
            if (analyses == null) return new TransverseBulkheadResult[0];
            return
                analyses.OfType<TransverseBulkheadAnalyses>().Where(a => a.Calculated).Select(a => a.AnalysisResult).OfType<TransverseBulkheadResult>();
        }

        public StructuralObject GetTransverseBulkheadStructuralObject(IWorkspaceItem item)
        {
            var structuralPartModel = item as StructuralPartModel;
            // Any item that is not a StructuralPartModel, null included, yields null.
            if (!(item is StructuralPartModel)) return null;
            var so = structuralPartModel.StructuralObjects;
            if (so == null) return null;
            // SingleOrDefault returns null when no object matches and throws
            // InvalidOperationException when two or more do.
            return so.SingleOrDefault(structuralObject =>
                structuralObject.Type == StructuralType.TransverseBulkhead ||
                structuralObject.Type == StructuralType.SingleBottomLongitudinalBulkhead);
        }
    }
}
