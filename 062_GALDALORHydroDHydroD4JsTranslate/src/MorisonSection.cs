using System;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    #region MorisonSection

    /// <summary>
    /// Class of MorisonSection
    /// </summary>
    public class MorisonSection : H4ConceptBase
    {
        /// <summary>
        /// Prepare the Method translator
        /// </summary>
        public MorisonSection()
        {
            // Each key is the old method name; several only add notes or record lookups and emit
            // no script.
            LineTranslators.Add("drySection", TranslateMethod_drySection);
            LineTranslators.Add("setSectionName", TranslateMethod_setSectionName);
            LineTranslators.Add("setSectionNo", TranslateMethod_setSectionNo);
            LineTranslators.Add("retainedDiameter", TranslateMethod_retainedDiameter);
            LineTranslators.Add("setDiameter", TranslateMethod_setDiameter);
            LineTranslators.Add("partOfDualModel", TranslateMethod_partOfDualModel);
            LineTranslators.Add("retainedMass", TranslateMethod_retainedMass);
            LineTranslators.Add("setNoSubElements", TranslateMethod_setNoSubElements);

            // Because in HydroD Python: Morison2DLineSection doesn't contains any property to specifiy X.
            // so leve it NOT implementated

            LineTranslators.Add("setDragCoefficientY", TranslateMethod_setDragCoefficientY);
            // Only Y and Z are registered; X calls have no translator.
            LineTranslators.Add("setDragCoefficientZ", TranslateMethod_setDragCoefficientZ);
            LineTranslators.Add("setAddedMassCoefficientY", TranslateMethod_setAddedMassCoefficientY);
            LineTranslators.Add("setAddedMassCoefficientZ", TranslateMethod_setAddedMassCoefficientZ);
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

            // create a Morison2DPropertiesFolder if not there
            Translator.Workspace.AppendCreateScripts_Morison2DPropertiesFolder(scriptBuilder);

            // The folder creation must come before this line, because the new property is created
            // inside that folder.
            scriptBuilder.AppendLine(@conceptName + " = new Morison2DProperty(" + Translator.Workspace.Morison2DPropertiesFolder + ", \"" + conceptName + "\");");

            // Added for every section, whether or not a name is set later, since the constructor
            // cannot know this yet.
            AddLimitationInfo("MorisonSection->setSectionName()", "If no section names are set, then names will be generated");

            return scriptBuilder.ToString();
        }

        /// <summary>
        /// Translate Method: drySection
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_drySection(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Keyed by the section variable name, which is what MorisonModel looks up after name
            // or number matching; Convert.ToBoolean throws on text other than true or false.
            Translator.HydroModel.SectionNameToDrySection[conceptName] = Convert.ToBoolean(dataInfo);
            return string.Empty;
        }

        /// <summary>
        /// Translate Method: setSectionName
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setSectionName(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Quotes are removed so the key matches the bare section name read from the FEM file.
            Translator.HydroModel.SectionNameToMorisonSectionDict[dataInfo.Replace("\"", "")] = conceptName;
            return string.Empty;
        }

        /// <summary>
        /// Translate Method: setSectionNo
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setSectionNo(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // The number is kept as text, so it must match the section number's ToString form, for
            // example "12".
            Translator.HydroModel.SectionNumberToMorisonSectionDict[dataInfo] = conceptName;
            return string.Empty;
        }

        /// <summary>
        /// Translate Method: retainedDiameter
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_retainedDiameter(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // The old value is dropped because the new version reads the diameter from the FEM
            // file.
            AddLimitationInfo("MorisonSection->retainedDiameter()", "Morison section diameter is taken from the T*.FEM file");
            return string.Empty;
        }

        /// <summary>
        /// Translate Method: setDiameter
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setDiameter(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            AddLimitationInfo("MorisonSection->setDiameter()", "Morison section diameter will be taken from the T*.FEM file");
            return string.Empty;
        }

        /// <summary>
        /// Translate Method: partOfDualModel
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_partOfDualModel(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Accepted so the call is recognised, but it produces no output and no note.
            return string.Empty;
        }

        /// <summary>
        /// Translate Method: setNoSubElements
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setNoSubElements(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Any old sub-element count is ignored, and a note is recorded instead.
            AddLimitationInfo("MorisonSection->setNoSubElements()", "The sub element number is hardcoded as 1 in HydroD");
            return string.Empty;
        }

        /// <summary>
        /// Translate Method: retainedMass
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_retainedMass(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            AddLimitationInfo("MorisonSection->retainedMass()", "The section mass data is taken from the T*.FEM file");
            return string.Empty;
        }

        /// <summary>
        /// Translate Method: setDragCoefficientY
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setDragCoefficientY(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // scripts to be returned
            var scriptBuilder = new StringBuilder();

            // The coefficient text is copied unchanged onto the Morison2DProperty created by the
            // constructor.
            scriptBuilder.AppendLine(@conceptName + ".Cdy = " + dataInfo + ";");

            return scriptBuilder.ToString();
        }

        /// <summary>
        /// Translate Method: setDragCoefficientZ
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setDragCoefficientZ(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // scripts to be returned
            var scriptBuilder = new StringBuilder();

            scriptBuilder.AppendLine(@conceptName + ".Cdz = " + dataInfo + ";");

            return scriptBuilder.ToString();
        }

        /// <summary>
        /// Translate Method: setAddedMassCoefficientY
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setAddedMassCoefficientY(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // scripts to be returned
            var scriptBuilder = new StringBuilder();

            scriptBuilder.AppendLine(@conceptName + ".Cay = " + dataInfo + ";");

            return scriptBuilder.ToString();
        }

        /// <summary>
        /// Translate Method: setAddedMassCoefficientZ
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setAddedMassCoefficientZ(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // scripts to be returned
            var scriptBuilder = new StringBuilder();

            scriptBuilder.AppendLine(@conceptName + ".Caz = " + dataInfo + ";");

            return scriptBuilder.ToString();
        }
    }
    #endregion
}
