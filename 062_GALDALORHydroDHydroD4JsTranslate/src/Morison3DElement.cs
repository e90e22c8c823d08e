using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    #region Morison3DElement

    /// <summary>
    /// Class of Morison3DElement
    /// </summary>
    public class Morison3DElement : H4ConceptBase
    {
        /// <summary>
        /// Prepare the Method translator
        /// </summary>
        public Morison3DElement()
        {
            // Each key is the old method name; every key must be unique because Add throws on
            // duplicates.
            LineTranslators.Add("setNodeNumber", TranslateMethod_setNodeNumber);
            LineTranslators.Add("specifyLocalCoordinateSystem", TranslateMethod_specifyLocalCoordinateSystem);
            LineTranslators.Add("setGuideNodeNumber", TranslateMethod_setGuideNodeNumber);
            LineTranslators.Add("morison3DSection", TranslateProperty_morison3DSection);
        }

        /// <summary>
        /// Translate Construtor into scripts
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // scripts to be returned
            var scriptBuilder = new StringBuilder();

            // The constructor arguments are passed through unchanged, and the concept name is
            // added as the object name.
            scriptBuilder.AppendLine(@conceptName + " = new Morison3DElement(" + dataInfo + ", \"" + conceptName + "\");");

            return scriptBuilder.ToString();
        }

        /// <summary>
        /// Translate Method: specifyLocalCoordinateSystem
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_specifyLocalCoordinateSystem(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // scripts to be returned
            var scriptBuilder = new StringBuilder();

            // The old call to specify a local coordinate system becomes the flag that turns on the
            // guide node; the value is copied unchanged.
            scriptBuilder.AppendLine(@conceptName + ".UseGuideNode = " + dataInfo + ";");

            return scriptBuilder.ToString();

        }

        /// <summary>
        /// Translate Property: morison3DSection
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateProperty_morison3DSection(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // scripts to be returned
            var scriptBuilder = new StringBuilder();

            // The argument is the name of a Morison3DSection variable, which becomes a
            // Morison3DProperty in the new script, so this line assumes that section was
            // translated before it.
            scriptBuilder.AppendLine(@conceptName + ".Morison3DProperty = " + dataInfo + ";");

            return scriptBuilder.ToString();
        }

        /// <summary>
        /// Translate Method: setNodeNumber
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setNodeNumber(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // scripts to be returned
            var scriptBuilder = new StringBuilder();

            scriptBuilder.AppendLine(@conceptName + ".NodeNumber = " + dataInfo + ";");

            return scriptBuilder.ToString();
        }

        /// <summary>
        /// Translate Method: setGuideNodeNumber
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setGuideNodeNumber(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // scripts to be returned
            var scriptBuilder = new StringBuilder();

            scriptBuilder.AppendLine(@conceptName + ".GuideNodeNumber = " + dataInfo + ";");

            return scriptBuilder.ToString();
        }
    }
    #endregion
}
