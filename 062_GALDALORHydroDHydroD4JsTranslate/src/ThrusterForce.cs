
/*
 * Thruster forces have no translation: the constructor only records a not-supported notice tied to
 * the unsupported thruster feature and emits no script.
 */
namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /**
     * Translation of class ThrusterForce
    */
    public class ThrusterForce : H4ConceptBase
    {
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            AddNotSupportedInfo("ThrusterForce", "Used by the unsupported feature: Thruster");

            return string.Empty;
        }
    }
}
