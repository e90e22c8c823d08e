/*
 * Replaces each source allowable-VCG analysis with an empty MaximumKgAnalysis under
 * /Workspace/Analyses, named by prefixing MaximumKgAnalysis_ to the concept name, and records a
 * not-supported note telling the user to fill in its properties.
 */
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class AllowableVCGAnalysis : H4ConceptBase
    {
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            AddNotSupportedInfo("AllowableVCGAnalysis", "One empty MaximumKGAnalysis is created for each HydroD4 AVCG analysis. Properties must be specified manually by the user.");
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(@"Analyses = Reference(""/Workspace/Analyses"");");
            sb.AppendLine(string.Format(@"{0} = new MaximumKgAnalysis(Analyses, ""{0}"");", @"MaximumKgAnalysis_" + conceptName));
            return sb.ToString();
        }
    }
}
