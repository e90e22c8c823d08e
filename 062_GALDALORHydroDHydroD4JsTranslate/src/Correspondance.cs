/*
 * Accepts correspondence concepts without producing any script. The constructor records a
 * not-supported message, and the three registered method handlers return empty strings, so their
 * lines are dropped.
 */
using System;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class Correspondance : H4ConceptBase
    {
        #region Constructor

        /// <summary>
        /// Early version only
        /// </summary>
        public Correspondance()
        {
            // Each registered handler ignores its arguments and emits nothing; only the
            // constructor records a message, so method calls add no further notices.
            LineTranslators.Add("elementToPlate",TranslateMethod_elementToPlate);
            LineTranslators.Add("conceptToPlate", TranslateMethod_conceptToPlate);
            LineTranslators.Add("emptyConcept", TranslateMethod_emptyConcept);
        }
        #endregion

        private string TranslateMethod_emptyConcept(string conceptName, String dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            return string.Empty;
        }

        private string TranslateMethod_conceptToPlate(string conceptName, String dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            return string.Empty;
        }

        private string TranslateMethod_elementToPlate(string conceptName, String dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            return string.Empty;
        }

        //Translate the body part
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // The message is recorded once per constructor call, not once per method call.
            this.AddNotSupportedInfo("Correspondance", "Dual model is no longer supported in HydroD. The MorisonSection property \"partOfDualModel\" is not relevant and is omitted.");
            return string.Empty;
        }

    }
}
