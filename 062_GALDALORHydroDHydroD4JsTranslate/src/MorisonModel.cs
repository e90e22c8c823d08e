namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using GALDALOR.Sesam.Commons.ElementModel;

    #region MorisonModel

    /// <summary>
    /// Class of MorisonModel
    /// </summary>
    public class MorisonModel : H4ConceptBase
    {
        /// <summary>
        /// Prepare the Method translator
        /// </summary>
        public MorisonModel()
        {
            // Only the model translation is translated for a Morison model; other calls have no
            // registered translator here.
            LineTranslators.Add("setModelTranslation", TranslatePropertySetModelTranslation);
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

            #region delegatedHydroModel
            // Three arguments are required: the hydro model, the analysis type and the quoted FEM
            // path.
            string[] strings = GetParameters(dataInfo);
            string delegatedHydroModel = strings[0].Trim();
            string analysisType = strings[1].Trim();
            string femFilePath = strings[2].Trim();

            // The element model is created before the MorisonModel so that the later
            // DeferredReference points at an existing path.
            string elementModelCreateScriptsPath = AppendElementModelCreateScripts(scriptBuilder, conceptName, femFilePath, cleanJsFilePath, workspaceFolderPath);

            // mark MorisonModel to ElementModel for later use in HydroModel
            Translator.HydroModel.MorisonModelToElementModelDictionary.Add(conceptName, elementModelCreateScriptsPath);

            // mark HydroModelName to related MorisonModel. This is used to decide the DefaultPrimaryModel in HydroModel
            Translator.Workspace.HydroModelToMorisonModelDictionary.Add(delegatedHydroModel, conceptName);

            // Unlike the mass model, the hydro model is reached directly under HydroModels by its
            // own name.
            scriptBuilder.AppendLine($"{delegatedHydroModel} = Reference(\"/Workspace/HydroModels/{delegatedHydroModel}\");");
            #endregion

            // create MorisonModel
            scriptBuilder.AppendLine($"{conceptName} = new MorisonModel({delegatedHydroModel}, \"{conceptName}\");");

            scriptBuilder.AppendLine($"{conceptName}.ElementModel = DeferredReference(\"/Workspace/Models/{elementModelCreateScriptsPath}\");");

            // The FEM path arrives wrapped in quotes, so its first and last characters are
            // dropped, for example "\"T1.FEM\"" becomes T1.FEM.
            SuperElementModel superElementModel = Translator.GetModel(femFilePath.Substring(1, femFilePath.Length - 2), cleanJsFilePath);
            if (superElementModel == null)
            {
                // The warning is written only when some Morison section was registered, so it only
                // appears when there were sections to lose.
                if (Translator.HydroModel.SectionNumberToMorisonSectionDict.Count + Translator.HydroModel.SectionNameToMorisonSectionDict.Count > 0)
                {
                    scriptBuilder.AppendLine("// " + femFilePath + " cannot be loaded. MorisonSection cannot be translated.");
                }
            }
            else
            {
                // Emitted sections are addressed by index, so the list is cleared first to make
                // index i match the i-th FEM section.
                scriptBuilder.AppendLine($"{conceptName}.Sections.Clear();");
                scriptBuilder.AppendLine("//");
                // create MorisonSectionsProperties: text in Morison section depends on
                // 1) Section name - The section name in the *.FEM file
                // 2) Section number, used when the section has no name
                List<GALDALOR.HydroD.HydroModeling.MorisonSectionProperties> properties = GALDALOR.HydroD.HydroModeling.MorisonModel.GetSectionPropertiesList(superElementModel, false);
                for (int index = 0; index < properties.Count; index++)
                {
                    GALDALOR.HydroD.HydroModeling.MorisonSectionProperties propertiy = properties[index];
                    scriptBuilder.AppendLine($"{conceptName}.Sections.Add(new MorisonSectionProperties());");
                    string morisonSectionName;

                    // determine the 2D Morison2DLineSection
                    if (string.IsNullOrEmpty(propertiy.SectionName))
                    {
                        // A section with no name is matched by its number; sections registered by
                        // setSectionNo must be translated before this point for the match to work.
                        Translator.HydroModel.SectionNumberToMorisonSectionDict.TryGetValue(propertiy.SectionNumber.ToString(), out morisonSectionName);
                    }
                    else
                    {
                        Translator.HydroModel.SectionNameToMorisonSectionDict.TryGetValue(propertiy.SectionName, out morisonSectionName);
                    }
                    
                    scriptBuilder.AppendLine(string.Format("{0}.Sections[{1}].Visible = true;", conceptName, index));
                    // A FEM section with no matching old section is made drag only, with no 2D
                    // property.
                    if (string.IsNullOrEmpty(morisonSectionName))
                    {
                        scriptBuilder.AppendLine(string.Format("{0}.Sections[{1}].DragOnly = true;", conceptName, index));
                        scriptBuilder.AppendLine(string.Format("{0}.Sections[{1}].Morison2DProperty = null;", conceptName, index));
                    }
                    else
                    {
                        // determine whether it is a DrySection
                        bool isDrySection;
                        // A missing entry leaves isDrySection false, so a section without a
                        // drySection call is treated as wet.
                        Translator.HydroModel.SectionNameToDrySection.TryGetValue(morisonSectionName, out isDrySection);
                        if (isDrySection)
                        {
                            scriptBuilder.AppendLine(string.Format("{0}.Sections[{1}].DragOnly = true;", conceptName, index));
                            scriptBuilder.AppendLine(string.Format("{0}.Sections[{1}].Morison2DProperty = null;", conceptName, index));
                        }
                        else
                        {
                            scriptBuilder.AppendLine(string.Format("{0}.Sections[{1}].DragOnly = false;", conceptName, index));
                            // DeferredReference is used because the property may be created later
                            // in the script than this line.
                            scriptBuilder.AppendLine(string.Format("{0}.Sections[{1}].Morison2DProperty = DeferredReference(\"/Workspace/Properties/{2}/{3}\");", conceptName, index, Translator.Workspace.Morison2DPropertiesFolder, morisonSectionName));
                        }                   
                    }
                }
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
        public string TranslatePropertySetModelTranslation(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // scripts to be returned
            var scriptBuilder = new StringBuilder();

            // Unlike MassModel, "new" is inserted here, because the result is also stored for
            // later use and must be a full expression.
            string classTranslation = dataInfo.Replace("Vector3d", "new Direction3D");

            // Add throws if one Morison model sets its translation twice.
            Translator.Workspace.MorisonModelToItsTranslationDictionary.Add(conceptName, classTranslation);
            scriptBuilder.AppendLine($"{conceptName}.Translation = {classTranslation};");

            return scriptBuilder.ToString();
        }
    }
    #endregion
}
