/*
 * Emits nothing for a compartment point constructor and records a not-supported message through
 * the base class instead.
 */
namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class CompartmentPoint : H4ConceptBase
    {

        #region Methods

        //Translate the body part
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // The message text is fixed and does not include the concept name.
            this.AddNotSupportedInfo("CompartmentPoint", "User defined compartment point is not supported. This is in most cases no longer needed since the complete compartment model can always be used");
            return string.Empty;
        }

        #endregion
    }
}
