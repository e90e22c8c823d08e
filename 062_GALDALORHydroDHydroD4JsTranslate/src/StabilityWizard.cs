/*
 * Reports the stability wizard concept as not supported and emits no script.
 */
namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class StabilityWizard : H4ConceptBase
    {
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath,
            string workspaceFolderPath)
        {
            AddNotSupportedInfo("StabilityWizard",
                ""
                ); 
            // Empty output contributes no lines.
            return string.Empty;
        }
    }
}
