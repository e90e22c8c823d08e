namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    using System;
    using System.Text;

    #region MassModel

    /// <summary>
    /// Class of MassModel
    /// </summary>
    public class MassModel : H4ConceptBase
    {
        /// <summary>
        /// Prepare the Method translator
        /// </summary>
        public MassModel()
        {
            // Each key is the method name as it appears in the old script; Dictionary.Add throws
            // if a name is registered twice, so every key here must be unique.
            LineTranslators.Add("setCOG", TranslateMethod_setCOG);
            LineTranslators.Add("setRadiusGyration", TranslateMethod_setRadiusGyration);
            LineTranslators.Add("setSpecificProductInertia", TranslateMethod_setSpecificProductInertia);
            LineTranslators.Add("setModelTranslation", TranslateMethod_setModelTranslation);
            LineTranslators.Add("setTotalMass", TranslateMethod_setTotalMass);
            LineTranslators.Add("setUserMassCoordinateSystem", TranslateMethod_setUserMassCoordinateSystem);
            LineTranslators.Add("setTranslationalTerm", TranslateMethod_setTranslationalTerm);
            LineTranslators.Add("setCoupledTerm", TranslateMethod_setCoupledTerm);
            LineTranslators.Add("setRotationalTerm", TranslateMethod_setRotationalTerm);
            LineTranslators.Add("addTankMass", TranslateMethod_addTankMass);
            LineTranslators.Add("internalDynamics", TranslateMethod_internalDynamics);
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

            #region Hydromodel and MassCoordinateSystem determination

            // The first argument names the loading condition this model belongs to and the second
            // selects the mass model kind; at least two arguments are required or the indexing
            // below throws.
            string[] strings = GetParameters(dataInfo);
            string delegatedHydroModel = strings[0].Trim();
            string massCoodinateSystem = strings[1].Trim();
            string elementModelCreateScriptsPath = string.Empty;
            bool isPerformingMassMatrixTableTranslation = false;
            
            // check whether the delegated HydroModel is for mass-only element model creation
            if (massCoodinateSystem.Equals("ElementEnumsFEMFile"))
            {
                // Only the element FEM file variant carries a third argument, the FEM path, so
                // strings[2] is read only in this branch.
                isPerformingMassMatrixTableTranslation = true;
                string femFilePath = strings[2].Trim();
                // The element model scripts are written before the MassModel itself so that the
                // model exists when the ElementModel assignment at the end refers to it.
                elementModelCreateScriptsPath = AppendElementModelCreateScripts(scriptBuilder, conceptName, femFilePath, cleanJsFilePath, workspaceFolderPath);
            }

            // Indexer assignment, so a repeated mass model name overwrites the earlier loading
            // condition instead of throwing.
            Translator.Workspace.MassModelToLoadingConditionDict[conceptName] = delegatedHydroModel;

            // Throws KeyNotFoundException unless the loading condition was registered with its
            // hydro model earlier in the translation.
            string delegatedHydroModelName = Translator.Workspace.LoadingConditionToHydroModelDictionary[delegatedHydroModel];

            // The new script reaches the loading condition through its parent hydro model, as in
            // "/Workspace/HydroModels/H1/LC1".
            scriptBuilder.AppendLine($"{delegatedHydroModel} = Reference(\"/Workspace/HydroModels/{delegatedHydroModelName}/{delegatedHydroModel}\");");

            // create a massmodel
            scriptBuilder.AppendLine(@conceptName + " = new MassModel(" + delegatedHydroModel + ", \"" + conceptName + "\");");

            // rembember the massmodel and its massCoordinateSystem. Also related info need to be prepared
            Translator.Workspace.MassModelToMassCoordinateSystemDictionary.Add(conceptName, massCoodinateSystem);

            #endregion

            // Only the three recognised kinds set MassModelType; the Morison and mass file kinds
            // emit just a comment, and any other value emits nothing.
            if (massCoodinateSystem.Equals("ElementEnumsFEMFile"))
            {
                scriptBuilder.AppendLine(@conceptName + ".MassModelType = MassModelType.FromElementModel;");
            }
            else if (massCoodinateSystem.Equals("MassModelSpecified"))
            {
                scriptBuilder.AppendLine(@conceptName + ".MassModelType = MassModelType.UserSpecified;");
            }
            else if (massCoodinateSystem.Equals("MassModelMatrix"))
            {
                scriptBuilder.AppendLine(@conceptName + ".MassModelType = MassModelType.MassMatrixTable;");
            }
            else if (massCoodinateSystem.Equals("MassModelMorison"))
            {
                // The not-supported note says the model falls back to "User specified" with no
                // mass data, because no MassModelType line is written here.
                AddNotSupportedInfo("MassModel->setMassModelType = MassModelMorison", "Mass model is set to \"User specified\", but without any mass information");
                scriptBuilder.AppendLine(@"// Mass model defined by the Morison model has not been supported yet.");
            }
            else if(massCoodinateSystem.Equals("ElementEnumsMassFile"))
            {
                AddNotSupportedInfo("MassModel->setFileType = ElementEnumsMassFile", "Mass model is set to \"User specified\", but without any mass information");
                scriptBuilder.AppendLine(@"// Mass model defined by the Wasim mass file has not been supported yet.");
            }

            // Emitted last, after MassModelType, so that the element model link is applied once
            // the model type is FromElementModel.
            if (isPerformingMassMatrixTableTranslation)
            {
                scriptBuilder.AppendLine(@conceptName + ".ElementModel = " + elementModelCreateScriptsPath + ";");
            }

            return scriptBuilder.ToString();
        }

        /// <summary>
        /// Translate Method: setModelTranslation
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setModelTranslation(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // scripts to be returned
            var scriptBuilder = new StringBuilder();

            // The Vector3d constructor call becomes a Direction3D one, for example
            // "Vector3d(1,0,0)" becomes "new Direction3D(1,0,0)".
            string classTranslation = dataInfo.Replace("Vector3d", "Direction3D");
            scriptBuilder.AppendLine(@conceptName + ".Translation = new " + classTranslation +";");

            return scriptBuilder.ToString();
        }

        /// <summary>
        /// Translate Method: setUserMassCoordinateSystem
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setUserMassCoordinateSystem(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // scripts to be returned
            var scriptBuilder = new StringBuilder();

            bool isMassMatrixTable = false;
            // Reads the kind stored by the constructor; if the constructor has not run for this
            // name, the non-table branches are used.
            if (Translator.Workspace.MassModelToMassCoordinateSystemDictionary.ContainsKey(conceptName) && Translator.Workspace.MassModelToMassCoordinateSystemDictionary[conceptName].Equals("MassModelMatrix"))
            {
                isMassMatrixTable = true;
            }

            // A mass matrix table takes a single coordinate system, while the other kinds need
            // both the mass and the inertia systems set.
            if (dataInfo.Equals("GlobalCoordinateSystem"))
            {
                if (isMassMatrixTable)
                {
                    scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedMassMatrixTableCoordinateSystemType = MassModelMassMatrixTableCoordinateSystemType.Global;");
                }
                else
                {
                    scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedMassCoordinateSystemType = MassModelMassCoordinateSystemType.Global;");
                    scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedInertiaCoordinateSystemType = MassModelInertiaCoordinateSystemType.Global;");
                }
            }
            else if (dataInfo.Equals("InputCoordinateSystem"))
            {
                if (isMassMatrixTable)
                {
                    scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedMassMatrixTableCoordinateSystemType = MassModelMassMatrixTableCoordinateSystemType.Input;");
                }
                else
                {
                    scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedMassCoordinateSystemType = MassModelMassCoordinateSystemType.Input;");
                    scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedInertiaCoordinateSystemType = MassModelInertiaCoordinateSystemType.Input;");
                }
            }
            else if (dataInfo.Equals("COGCenteredCoordinateSystem"))
            {
                // has only mass model matrix settings
                scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedMassCoordinateSystemType = MassModelMassCoordinateSystemType.Input;");
                // No table variant exists here, so a mass matrix table model still gets the
                // per-component settings.
                scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedInertiaCoordinateSystemType = MassModelInertiaCoordinateSystemType.CogCentered;");
            }
            else if (dataInfo.Equals("MixedCoordinateSystem"))
            {
                // has only mass model settings, not related with mass matrix table
                scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedMassCoordinateSystemType = MassModelMassCoordinateSystemType.Input;");
                // Mixed means mass in the input system but inertia in the global system.
                scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedInertiaCoordinateSystemType = MassModelInertiaCoordinateSystemType.Global;");
            }

            return scriptBuilder.ToString();
        }

        /// <summary>
        /// Translate Method: setTotalMass
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setTotalMass(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // scripts to be returned
            var scriptBuilder = new StringBuilder();

            // The value may carry an old-style unit, so it is converted before it is copied into
            // the script.
            dataInfo = UnitTranslator.Translate(dataInfo);
            scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedMass = " + dataInfo +";");

            return scriptBuilder.ToString();
        }
        
        /// <summary>
        /// Translate Method: addTankMass
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_addTankMass(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Only the false case is reported; true matches what the new version always does, so
            // nothing is emitted.
            if (dataInfo.Equals("false"))
            {
                AddNotSupportedInfo("MassModel->addTankMass = false", "Mass of compartment content is always included in new version of HydroD");
            }
            return string.Empty;
        }

        /// <summary>
        /// Translate Method: internalDynamics
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_internalDynamics(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Stays empty if the mass model was never constructed, and then no flag is recorded.
            string loadingCondition = string.Empty;
            
            if (Translator.Workspace.MassModelToLoadingConditionDict.TryGetValue(conceptName, out loadingCondition))
            {
                // The flag is stored against the loading condition rather than the mass model,
                // because the setting belongs to the loading condition in the new script.
                Translator.Workspace.LoadingConditionToTankDynamicsDict[loadingCondition] = dataInfo.Equals("true");
            }

            return string.Empty;
        }

        /// <summary>
        /// Translate Method: setCOG
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setCOG(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // scripts to be returned
            var scriptBuilder = new StringBuilder();

            // Point(0.000,0.000, 2.00E+1)
            dataInfo = dataInfo.Replace("Point(", "");
            // Stripping "Point(" and ")" leaves a list of coordinates, for example
            // "Point(0.000,0.000, 2.00E+1)" becomes "0.000,0.000, 2.00E+1".
            dataInfo = dataInfo.Replace(")", "");      // 0.000,0.000, 2.00E+1

            // RemoveEmptyEntries drops empty items such as those from ",,"; fewer than three
            // values makes the indexing below throw.
            string[] strings = dataInfo.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            string xValue = strings[0].Trim();
            string yValue = strings[1].Trim();
            string zValue = strings[2].Trim();

            scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedCenterOfGravityX = " + xValue + ";");
            scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedCenterOfGravityY = " + yValue + ";");
            scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedCenterOfGravityZ = " + zValue + ";");

            return scriptBuilder.ToString();
        }

        /// <summary>
        /// Translate Method: setRadiusGyration
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setRadiusGyration(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var scriptBuilder = new StringBuilder();

            // The radii arrive wrapped in a Vector3d constructor; only the three components are
            // kept.
            dataInfo = dataInfo.Replace("Vector3d(", "");
            dataInfo = dataInfo.Replace(")", "");

            string[] strings = GetParameters(dataInfo);
            string xValue = strings[0].Trim();
            string yValue = strings[1].Trim();
            string zValue = strings[2].Trim();

            scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedRadiusOfGyrationX = " + xValue + ";");
            scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedRadiusOfGyrationY = " + yValue + ";");
            scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedRadiusOfGyrationZ = " + zValue + ";");

            return scriptBuilder.ToString();
        }

        /// <summary>
        /// Translate Method: setSpecificProductInertia
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setSpecificProductInertia(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var scriptBuilder = new StringBuilder();

            // The old argument order is xy, zx, yz, so the second value goes to the XZ property.
            string[] strings = GetParameters(dataInfo);
            string xyValue = strings[0].Trim();
            string zxValue = strings[1].Trim();
            string yzValue = strings[2].Trim();

            scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedSpecificProductOfInertiaXY = " + xyValue + ";");
            scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedSpecificProductOfInertiaXZ = " + zxValue + ";");
            scriptBuilder.AppendLine(@conceptName + ".UserSpecifiedSpecificProductOfInertiaYZ = " + yzValue + ";");

            return scriptBuilder.ToString();
        }

        /// <summary>
        /// Shared by the translational, coupled and rotational terms, which differ only in which
        /// block of the same table their indices address.
        /// </summary>
        private string TranslateMassMatrixConponent(string conceptName, string dataInfo)
        {
            var scriptBuilder = new StringBuilder();

            // Unit conversion runs on the whole argument string before it is split, so each part
            // must survive the conversion intact.
            dataInfo = UnitTranslator.Translate(dataInfo);
            string[] args = GetParameters(dataInfo);
            string iIndex = args[0].Trim();
            string jIndex = args[1].Trim();
            string value = args[2].Trim();

            // The old indices start at 1 and the table starts at 0, so (1,1) is written as [0,0];
            // int.Parse throws on text that is not a number.
            int iIndex1 = int.Parse(iIndex);
            int jIndex1 = int.Parse(jIndex);
            scriptBuilder.AppendLine($"{conceptName}.MassMatrixTable[{iIndex1-1},{jIndex1-1}] = {value};");

            return scriptBuilder.ToString();
        }

        /// <summary>
        /// Translate Method: setTranslationalTerm
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setTranslationalTerm(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {

            return TranslateMassMatrixConponent(conceptName, dataInfo);
        }

        /// <summary>
        /// Translate Method: setCoupledTerm
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setCoupledTerm(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            return TranslateMassMatrixConponent(conceptName, dataInfo);
        }

        /// <summary>
        /// Translate Method: setRotationalTerm
        /// </summary>
        /// <param name="conceptName">name of the concept for constructor</param>
        /// <param name="dataInfo">the constructor arguments</param>
        /// <param name="cleanJsFilePath">the file path of JS that received translation</param>
        /// <param name="workspaceFolderPath">the folder path of the js file</param>
        /// <returns>scripts</returns>
        public string TranslateMethod_setRotationalTerm(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            return TranslateMassMatrixConponent(conceptName, dataInfo);
        }
    }
    #endregion
}
