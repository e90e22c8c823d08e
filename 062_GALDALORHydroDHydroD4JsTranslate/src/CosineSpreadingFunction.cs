/*
 * A discretized spreading function constructor produces no script and only records a not-supported
 * message, so the concept name is never assigned in the output.
 */
namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class CosineSpreadingFunction : H4ConceptBase
    {
        #region Constructor
        #endregion

        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            AddNotSupportedInfo("CosineSpreadingFunction()", "Discretized spreading function is not supported.");
            return string.Empty;
        }
    }

}
