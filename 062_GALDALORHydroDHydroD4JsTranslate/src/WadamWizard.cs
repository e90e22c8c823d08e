/*
 * Records the WadamWizard concept as not supported and produces no translated script for it.
 */
namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class WadamWizard : H4ConceptBase
    {
        public override string TranslateConstructor(string conceptName, string dataInfo,string cleanJsFilePath, string workspaceFolderPath)
        {
            AddNotSupportedInfo("WadamWizard", "");
            return string.Empty;
        }
    }
}
