/*
 * Immutable warning with only a message and a category, the input that GeneralDiagnosisItem turns
 * into a report row.
 */
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class GeneralWarning : IImportWarning
    {
        public string Message { get; }
        public EnumImportWarningCategory Category { get; }

        public GeneralWarning(string message, EnumImportWarningCategory category)
        {
            Message = message;
            Category = category;
        }
    }
}
