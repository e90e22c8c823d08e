/*
 * Immutable warning carrying a primary message, a second message string and a category, all stored
 * unchanged by the constructor.
 */
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class GeneralWarningTwoStrings : IImportWarning
    {
        public string Message { get; }
        public string Message2 { get; }
        public EnumImportWarningCategory Category { get; }

        public GeneralWarningTwoStrings(string message, string message2, EnumImportWarningCategory category)
        {
            Message = message;
            this.Message2 = message2;
            Category = category;
        }
    }
}
