namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    using System.Text;

    #region Morison3DSection

    /// <summary>
    /// Class of Morison3DSection
    /// </summary>
    public class Morison3DSection : H4ConceptBase
    {
        /// <summary>
        /// Prepare the Method translator
        /// </summary>
        public Morison3DSection()
        {
            // The methods registered here map onto Morison3DProperty, which is what this class
            // creates in the new script.
            LineTranslators.Add("useBuoyancyForce", TranslateMethod_useBuoyancyForce);
            LineTranslators.Add("useDynamicForce", TranslateMethod_useDynamicForce);
            LineTranslators.Add("setRadius", TranslateMethod_setRadius);
            LineTranslators.Add("setMass", TranslateMethod_setMass);
            LineTranslators.Add("setDragCoefficientX", TranslateMethod_setDragCoefficientX);
            LineTranslators.Add("setDragCoefficientY", TranslateMethod_setDragCoefficientY);
            LineTranslators.Add("setDragCoefficientZ", TranslateMethod_setDragCoefficientZ);
            LineTranslators.Add("setAddedMassCoefficientX", TranslateMethod_setAddedMassCoefficientX);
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

            // create a Morison3DPropertiesFolder if not there
            Translator.Workspace.AppendCreateScripts_Morison3DPropertiesFolder(scriptBuilder);

            // The properties folder script is emitted first so that the folder variable exists
            // before the property is created in it.
            scriptBuilder.AppendLine(@conceptName + " = new Morison3DProperty(" + Translator.Workspace.Morison3DPropertiesFolder + ", \"" + conceptName + "\");");

            return scriptBuilder.ToString();
        }

        /// <summary>
        /// Translate Method: useBuoyancyForce
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_useBuoyancyForce(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Only the false case is reported, since the new version cannot turn off buoyancy
            // alone; true needs no output.
            if (dataInfo.Equals("false"))
            {
                AddNotSupportedInfo("Morison3DSection->useBuoyancyForce(false)", "Excluding buoyancy force is not supported in HydroD. A Morison 3D element can either have all the forces or only the drag force");
            }

            return string.Empty;
        }

        /// <summary>
        /// Translate Method: useDynamicForce
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_useDynamicForce(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Same rule as buoyancy: the dynamic force can only be kept, so only false is
            // reported.
            if (dataInfo.Equals("false"))
            {
                AddNotSupportedInfo("Morison3DSection->useDynamicForce(false)", "Excluding hydrodynamic force is not supported in HydroD. A Morison 3D element can either have all the forces or only the drag force");
            }

            return string.Empty;
        }


        /// <summary>
        /// Translate Method: setRadius
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setRadius(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // scripts to be returned
            var scriptBuilder = new StringBuilder();

            // The unit "m" is added to the value, so the value must be a bare number in metres.
            scriptBuilder.AppendLine(@conceptName + ".Radius = " + dataInfo + " m;");

            return scriptBuilder.ToString();
        }

        /// <summary>
        /// Translate Method: setMass
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setMass(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Nothing is emitted here; the mass is stored by section name for later use, and the
            // last call wins.
            Translator.Workspace.Morison3DSection_setMass_Dict[conceptName] = dataInfo;

            return string.Empty;
        }

        /// <summary>
        /// Translate Method: setDragCoefficientX
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setDragCoefficientX(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // scripts to be returned
            var scriptBuilder = new StringBuilder();

            scriptBuilder.AppendLine(@conceptName + ".Cdx = " + dataInfo + ";");

            return scriptBuilder.ToString();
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
        /// Translate Method: setAddedMassCoefficientX
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setAddedMassCoefficientX(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // scripts to be returned
            var scriptBuilder = new StringBuilder();

            scriptBuilder.AppendLine(@conceptName + ".Cax = " + dataInfo + ";");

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
