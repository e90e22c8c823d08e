/*
 * Records the allowable VCG curve as not supported, because its analysis type is not supported,
 * and returns no script.
 */
namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class WindHeelingMomentCurveAllowableVCG : H4ConceptBase
    {
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            AddNotSupportedInfo("WindHeelingMomentCurveAllowableVCG", "Used by the unsupported feature: AllowableVCGAnalysis");
            return string.Empty;
        }
    }
}
