/*
 * Wraps a CountSummary as an import diagnosis item that yields one warning record holding the
 * summary text and a single object count. The constructor copies the summary values into read-only
 * properties and builds the record straight away. CreateWarningRecordsWithConceptInfo then returns
 * that same instance on every call, inside a new one-element list.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class CountResourceSummaryDiagnosisItem : IImportDiagnosisItem
    {
        public string ObjectSummary { get; }
        public int Count1 { get; }
        public int Count2 { get; }
        public int Count3 { get; }
        public EnumImportWarningCategory Category { get; }

        private CountResourceSummaryRecord WarningRecord { get; }

        public CountResourceSummaryDiagnosisItem(CountSummary countSummary)
        {
            ObjectSummary = countSummary.ObjectSummary;
            Count1 = countSummary.Count1;
            Count2 = countSummary.Count2;
            Count3 = countSummary.Count3;
            Category = countSummary.Category;

            // The record takes Count3, which the three-argument CountSummary constructor fills;
            // Count1 and Count2 are not carried over.
            WarningRecord = new CountResourceSummaryRecord()
            {
                ObjectSummary = ObjectSummary,
                ObjectCount = Count3,
            };
        }

        public List<Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>> CreateWarningRecordsWithConceptInfo()
        {
            // Concept info is left empty: a null reference, two empty strings and the None
            // category.
            return new List<Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>>
            {
                new Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(WarningRecord, new Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(null, "", "", EnumImportWarningCategoryLevel2.None))
            };
        }
    }
}
