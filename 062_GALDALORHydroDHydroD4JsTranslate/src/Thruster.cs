
/*
 * Thrusters have no translation: each constructor call only records a not-supported notice with
 * empty detail text and returns no script.
 */
namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /**
     * Translation of class Thruster
    */
    public class Thruster : H4ConceptBase
    {
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            AddNotSupportedInfo("Thruster", "");

            return string.Empty;
        }
    }
}
