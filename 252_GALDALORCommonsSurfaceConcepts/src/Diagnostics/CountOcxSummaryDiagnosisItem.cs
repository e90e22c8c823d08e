/*
 * Wraps a CountSummary as an import diagnosis item that yields exactly one warning record carrying
 * the summary text and the first two counts. The constructor copies the summary values into
 * read-only properties and builds the record at once. Each call to
 * CreateWarningRecordsWithConceptInfo then returns that same record instance inside a new list.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class CountOcxSummaryDiagnosisItem : IImportDiagnosisItem
    {
        public string ObjectSummary { get; }
        public int Count1 { get; }
        public int Count2 { get; }
        public int Count3 { get; }
        public EnumImportWarningCategory Category { get; }

        private CountOcxSummaryRecord WarningRecord { get; }

        public CountOcxSummaryDiagnosisItem(CountSummary countSummary)
        {
            ObjectSummary = countSummary.ObjectSummary;
            Count1 = countSummary.Count1;
            Count2 = countSummary.Count2;
            Count3 = countSummary.Count3;
            Category = countSummary.Category;

            // The record receives only ObjectSummary, Count1 and Count2; Count3 and Category stay
            // on this item.
            WarningRecord = new CountOcxSummaryRecord()
            {
                ObjectSummary = ObjectSummary,
                Count1 = Count1,
                Count2 = Count2,
            };
        }

        public List<Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>> CreateWarningRecordsWithConceptInfo()
        {
            // The single entry pairs the record with empty concept info: no referenced object, two
            // empty strings and the None level-2 category.
            return new List<Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>>
            {
                new Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(WarningRecord, new Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(null, "", "", EnumImportWarningCategoryLevel2.None))
            };
        }
    }
}
