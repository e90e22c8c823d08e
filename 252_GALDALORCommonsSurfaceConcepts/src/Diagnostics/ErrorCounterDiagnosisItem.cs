/*
 * Wraps an ErrorCounter for the report. The constructor copies its summary, count and category and
 * builds a single ErrorCountRecord. CreateWarningRecordsWithConceptInfo hands that record back as
 * the only entry.
 */
using System;
using GALDALOR.Commons.Plugin.Interfaces;
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class ErrorCounterDiagnosisItem: IImportDiagnosisItem
    {
        public string CountSummary { get; }
        public int Counter { get; }

        public EnumImportWarningCategory Category { get; }

        private ErrorCountRecord WarningRecord { get; }

        public ErrorCounterDiagnosisItem(ErrorCounter countSummary)
        {
            this.CountSummary = countSummary.CountSummary;
            Counter = countSummary.Counter;
            Category = countSummary.Category;
            WarningRecord = new ErrorCountRecord() { CountSummary = this.CountSummary, Counter = this.Counter };
        }

        public List<Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>> CreateWarningRecordsWithConceptInfo()
        {
            // The list has exactly one tuple, with a null referenced object, empty ID strings and
            // a None level-2 category, because nothing in this item points at a model element.
            return new List<Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>>() { new Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(WarningRecord, new Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(null, "", "", EnumImportWarningCategoryLevel2.None)) };
        }
    }
}
