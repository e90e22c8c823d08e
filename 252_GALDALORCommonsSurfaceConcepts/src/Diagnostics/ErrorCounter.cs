/*
 * Immutable warning that carries a summary text, a category and a count; ErrorCounterDiagnosisItem
 * turns it into an ErrorCountRecord row.
 */
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class ErrorCounter : IImportWarning
    {
        public string CountSummary { get; }
        public int Counter { get; }
        public EnumImportWarningCategory Category { get; }

        public ErrorCounter(string countSummary, EnumImportWarningCategory category, int counter)
        {
            this.CountSummary = countSummary;
            this.Counter = counter;
            this.Category = category;
        }
    }
}
