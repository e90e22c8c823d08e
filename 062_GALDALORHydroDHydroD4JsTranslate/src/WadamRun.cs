/*
 * Turns the WadamRun calls of a source script into script text that creates a WadamAnalysis under
 * the concept's name and sets its properties. The constructor maps each call name to a handler.
 * Each handler gets the concept name and the call's argument text (dataInfo) and returns the lines
 * to emit, or an empty string. Handlers pass state to one another only through
 * Translator.Workspace, so call order matters: useSeaState before setSeaState, setHydroModel or
 * setMultiBodyModel before setAnalysisType, and setModelFileType before structuralLoadStatic,
 * structuralLoadInertia and includeStaticGravity. Options with no counterpart are reported through
 * AddNotSupportedInfo and produce no output.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Linq;
using GALDALOR.HydroD.Analysis.Wadam;
using GALDALOR.HydroD.HydroModeling;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /// <summary>
    /// The class keeps no fields of its own. Anything one handler leaves for a later one is stored
    /// in Translator.Workspace dictionaries keyed by the concept name, so several WadamRun
    /// instances in one script keep separate settings. Most handlers splice dataInfo into the
    /// output unchanged. For example, setEnvironmentData with concept "Run1" and argument "Env1"
    /// yields "Run1.EnvironmentCondition = Env1;". The output is only correct if the argument text
    /// is already valid on the right-hand side of the generated assignment.
    /// </summary>
    public class WadamRun : H4ConceptBase 
    {
        /// <summary>
        /// Each entry pairs a call name with the handler that translates it. A call whose name is
        /// missing here has no handler in this class. Every handler has the same four-string
        /// signature as TranslateConstructor, so all of them fit one delegate type.
        /// </summary>
        public WadamRun()
        {
            // These calls point the run at other concepts. setHydroModel and setMultiBodyModel
            // also record which hydro model the run uses, and setAnalysisType depends on that
            // record later.
            LineTranslators.Add("setHydroModel", TranslateMethod_setHydroModel);
            LineTranslators.Add("setMultiBodyModel", TranslateMethod_setMultiBodyModel);
            LineTranslators.Add("setLoadingCondition", TranslateMethod_setLoadingCondition);
            LineTranslators.Add("setEnvironmentData", TranslateMethod_setEnvironmentData);

            // useSeaState only stores a flag. setSeaState reads that flag to decide whether to
            // emit anything, so the two must arrive in that order.
            LineTranslators.Add("useSeaState", TranslateMethod_useSeaState);
            LineTranslators.Add("useFreeSurfaceIntegral", TranslateMethod_useFreeSurfaceIntegral);
            LineTranslators.Add("useThreeLayerFreeSurfaceModel", TranslateMethod_useThreeLayerFreeSurfaceModel);
            LineTranslators.Add("setFreeSurfaceAnnulusSize", TranslateMethod_setFreeSurfaceAnnulusSize);
            LineTranslators.Add("setSeaState", TranslateMethod_setSeaState);

            // Some calls below write the same generated property.
            // setDragRotationalConvergenceCriteria and setRollConvergenceCriteria both write
            // RotationalConvergenceCriteria, and setDragMaxNoIterations and setRollMaxNoIterations
            // both write MaxLinearizationIterations. Whichever of each pair appears last in the
            // source sets the value.
            LineTranslators.Add("dataCheck", TranslateMethod_dataCheck);
            LineTranslators.Add("wadamLite", TranslateMethod_wadamLite);
            LineTranslators.Add("setAnalysisType", TranslateMethod_setAnalysisType);
            LineTranslators.Add("setDragType", TranslateMethod_setDragType);
            LineTranslators.Add("setDragTranslationalConvergenceCriteria", TranslateMethod_setDragTranslationalConvergenceCriteria);
            LineTranslators.Add("setDragRotationalConvergenceCriteria", TranslateMethod_setDragRotationalConvergenceCriteria);
            LineTranslators.Add("setDragMaxNoIterations", TranslateMethod_setDragMaxNoIterations);
            LineTranslators.Add("setWaveType", TranslateMethod_setWaveType);
            LineTranslators.Add("calculateDrift", TranslateMethod_calculateDrift);
            LineTranslators.Add("setDriftForceType", TranslateMethod_setDriftForceType);
            LineTranslators.Add("driftByFarFieldIntegration", TranslateMethod_driftByFarFieldIntegration);
            LineTranslators.Add("waveDriftDamping", TranslateMethod_waveDriftDamping);
            LineTranslators.Add("setSolverType", TranslateMethod_setSolverType);
            LineTranslators.Add("setLoadTransferFileType", TranslateMethod_setLoadTransferFileType);
            LineTranslators.Add("setMaxMatrixDimension", TranslateMethod_setMaxMatrixDimension);
            LineTranslators.Add("setSingularityType", TranslateMethod_setSingularityType);
            LineTranslators.Add("setIntegrationType", TranslateMethod_setIntegrationType);
            LineTranslators.Add("setPanelDimensionType", TranslateMethod_setPanelDimensionType);
            LineTranslators.Add("removeIrrFrequencies", TranslateMethod_removeIrrFrequencies);
            LineTranslators.Add("setForwardSpeedX", TranslateMethod_setForwardSpeedX);
            LineTranslators.Add("setForwardSpeedY", TranslateMethod_setForwardSpeedY);
            LineTranslators.Add("saveTempWamitFiles", TranslateMethod_saveTempWamitFiles);
            LineTranslators.Add("stopBeforePotenExecution", TranslateMethod_stopBeforePotenExecution);
            LineTranslators.Add("bypassPotenExecution", TranslateMethod_bypassPotenExecution);
            LineTranslators.Add("stopBeforeFirstForceExecution", TranslateMethod_stopBeforeFirstForceExecution);
            LineTranslators.Add("bypassFirstForceExecution", TranslateMethod_bypassFirstForceExecution);
            LineTranslators.Add("useWadamMassCalculation", TranslateMethod_useWadamMassCalculation);
            LineTranslators.Add("stopBeforeSecondForceExecution", TranslateMethod_stopBeforeSecondForceExecution);
            LineTranslators.Add("bypassSecondForceExecution", TranslateMethod_bypassSecondForceExecution);
            LineTranslators.Add("useSaveRestart", TranslateMethod_useSaveRestart);
            LineTranslators.Add("setPrintType", TranslateMethod_setPrintType);
            LineTranslators.Add("setResponseFileType", TranslateMethod_setResponseFileType);
            LineTranslators.Add("calculateEigenvalues", TranslateMethod_calculateEigenvalues);
            LineTranslators.Add("defineGlobalResponseReferencePoint", TranslateMethod_defineGlobalResponseReferencePoint);
            LineTranslators.Add("setGlobalResponseReferencePoint", TranslateMethod_setGlobalResponseReferencePoint);
            LineTranslators.Add("setWaterlinePanelMethod", TranslateMethod_setWaterlinePanelMethod);
            LineTranslators.Add("setLoadTransferLinearInterpolationXmin", TranslateMethod_setLoadTransferLinearInterpolationXmin);
            LineTranslators.Add("setLoadTransferLinearInterpolationXmax", TranslateMethod_setLoadTransferLinearInterpolationXmax);
            LineTranslators.Add("sumFrequencyResults", TranslateMethod_sumFrequencyResults);
            LineTranslators.Add("differenceFrequencyResults", TranslateMethod_differenceFrequencyResults);
            LineTranslators.Add("setToleranceWaterLine", TranslateMethod_setToleranceWaterLine);
            LineTranslators.Add("setToleranceCOG", TranslateMethod_setToleranceCOG);
            LineTranslators.Add("setCharacteristicLength", TranslateMethod_setCharacteristicLength);
            LineTranslators.Add("calculateRollDamping", TranslateMethod_calculateRollDamping);
            LineTranslators.Add("specifyOutputDirectory", TranslateMethod_specifyOutputDirectory);
            LineTranslators.Add("setOutputDirectory", TranslateMethod_setOutputDirectory);
            LineTranslators.Add("setOutputPrefix", TranslateMethod_setOutputPrefix);
            LineTranslators.Add("moveResultFiles", TranslateMethod_moveResultFiles);
            LineTranslators.Add("useRunNameAsPrefix", TranslateMethod_useRunNameAsPrefix);
            LineTranslators.Add("setModelFileType", TranslateMethod_setModelFileType);
            // structuralLoadStatic may force LoadTransferIncludeStaticGravity and
            // LoadTransferIncludeInertia and mark them as auto-set. structuralLoadInertia and
            // includeStaticGravity then emit nothing for this run, because the auto-set value
            // stays in force.
            LineTranslators.Add("structuralLoadStatic", TranslateMethod_structuralLoadStatic);
            LineTranslators.Add("structuralLoadHydroDynamic", TranslateMethod_structuralLoadHydroDynamic);
            LineTranslators.Add("structuralLoadInertia", TranslateMethod_structuralLoadInertia);
            LineTranslators.Add("includeStaticGravity", TranslateMethod_includeStaticGravity);
            LineTranslators.Add("includeFluctuatingGravity", TranslateMethod_includeFluctuatingGravity);
            LineTranslators.Add("structuralLoadDynamicRestoring", TranslateMethod_structuralLoadDynamicRestoring);
            LineTranslators.Add("specifyLoadcaseOffset", TranslateMethod_specifyLoadcaseOffset);
            LineTranslators.Add("setLoadCaseNumberOffset", TranslateMethod_setLoadCaseNumberOffset);
            LineTranslators.Add("setLoadTransferLinearInterpolationLimit", TranslateMethod_setLoadTransferLinearInterpolationLimit);
            LineTranslators.Add("setDragVelocity", TranslateMethod_setDragVelocity);
            LineTranslators.Add("setFlowType", TranslateMethod_setFlowType);
            LineTranslators.Add("useStochasticMethodRollDamping", TranslateMethod_useStochasticMethodRollDamping);
            LineTranslators.Add("setMaxRollAngleCurve", TranslateMethod_setMaxRollAngleCurve);
            LineTranslators.Add("useStochasticRollDampingGlobalQuadraticCoefficient", TranslateMethod_useStochasticRollDampingGlobalQuadraticCoefficient);
            LineTranslators.Add("setRollConvergenceCriteria", TranslateMethod_setRollConvergenceCriteria);
            LineTranslators.Add("setRollMaxNoIterations", TranslateMethod_setRollMaxNoIterations);
            LineTranslators.Add("setSecondOrderForceCalculationMethod", TranslateMethod_setSecondOrderForceCalculationMethod);
            LineTranslators.Add("computeSecondOrderPressureOnBody", TranslateMethod_computeSecondOrderPressureOnBody);
            LineTranslators.Add("computeSecondOrderPressureInFluid", TranslateMethod_computeSecondOrderPressureInFluid);
            LineTranslators.Add("computeSecondOrderWaveElevation", TranslateMethod_computeSecondOrderWaveElevation);
            LineTranslators.Add("setAddedMassType", TranslateMethod_setAddedMassType);
            LineTranslators.Add("structuralLoadMooring", TranslateMethod_structuralLoadMooring);
            LineTranslators.Add("structuralLoadWaveStretching", TranslateMethod_structuralLoadWaveStretching);
            LineTranslators.Add("setAllSecondOrderSumCombinations", TranslateMethod_setAllSecondOrderSumCombinations);
            LineTranslators.Add("setAllSecondOrderDiffCombinations", TranslateMethod_setAllSecondOrderDiffCombinations);
            LineTranslators.Add("setPanelPlateDistance", TranslateMethod_setPanelPlateDistance);
            LineTranslators.Add("setPanelPlateAngle", TranslateMethod_setPanelPlateAngle);
            LineTranslators.Add("setSaveRestartType", TranslateMethod_setSaveRestartType);
            LineTranslators.Add("setSurfaceType", TranslateMethod_setSurfaceType);
            LineTranslators.Add("setSaveRestartFileName", TranslateMethod_setSaveRestartFileName);
            LineTranslators.Add("setSecondOrderSumCombination", TranslateMethod_setSecondOrderSumCombination);
            LineTranslators.Add("setSecondOrderDiffCombination", TranslateMethod_setSecondOrderDiffCombination);
            LineTranslators.Add("computeSecondOrderForce", TranslateMethod_computeSecondOrderForce);
            LineTranslators.Add("setIncludeForwardSpeedEffect", TranslateMethod_setIncludeForwardSpeedEffect);
            LineTranslators.Add("setLoadTransferLinearInterpolation", TranslateMethod_setLoadTransferLinearInterpolation);
            LineTranslators.Add("setLoadTransferLinearInterpolationRange", TranslateMethod_setLoadTransferLinearInterpolationRange);
            LineTranslators.Add("driftByPressureIntegration", TranslateMethod_driftByPressureIntegration);

        }
        
        /// <summary>
        /// Emits the creation line followed by four flags that are always set to true. For concept
        /// "Run1" the first line is Run1 = new WadamAnalysis(Analyses, "Run1"); and the concept
        /// name appears both as the variable and as the quoted analysis name. Every later handler
        /// assigns properties on that same variable, so this output has to come before theirs in
        /// the script.
        /// </summary>
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + " = new WadamAnalysis(Analyses, \"" + conceptName + "\");");
            script.AppendLine(conceptName + ".DataPreparation = true;");
            script.AppendLine(conceptName + ".ExecuteAnalysis = true;");
            script.AppendLine(conceptName + ".LoadTransferStaticShowDetailedOptions = true;");
            script.AppendLine(conceptName + ".LoadTransferDynamicShowDetailedOptions = true;");
            return script.ToString();
        }

        /// <summary>
        /// Assigns the hydro model and copies settings known for that hydro model onto the run:
        /// boundary type, roll damping velocity, bilge keel method and whether a Morison model
        /// exists. Each setting comes from a workspace dictionary keyed by the hydro model name,
        /// which dataInfo gives verbatim. The handler also records the run's hydro model, which
        /// setAnalysisType needs to find the structural model.
        /// </summary>
        public string TranslateMethod_setHydroModel(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            string hydroModelName = dataInfo;
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".HydroModel = " + hydroModelName + ";");
            // The indexer overwrites any earlier entry, so a repeated setHydroModel call leaves
            // the last model as the one setAnalysisType resolves.
            Translator.Workspace.WadamRunToHydroModelDict[conceptName] = hydroModelName;

            bool isFixedStructure = false;
            // The return value is ignored. When the hydro model has no entry, isFixedStructure
            // stays false and the run is written as Floating. A model is written as Fixed only if
            // an entry exists and is true.
            Translator.Workspace.HydroModelToIsFixedStructureDict.TryGetValue(hydroModelName, out isFixedStructure);
            if (isFixedStructure)
            {
                script.AppendLine(conceptName + ".HydroModelBoundaryType = BoundaryType.Fixed;");
            }
            else
            {
                script.AppendLine(conceptName + ".HydroModelBoundaryType = BoundaryType.Floating;");
            }

            string rollVelocity = string.Empty;
            // The velocity text is copied verbatim and the line is emitted only when an entry
            // exists. Otherwise the generated analysis keeps whatever default
            // VelocityForRollDamping has.
            if (Translator.Workspace.HydroModelToRollDampingVelocityDict.TryGetValue(hydroModelName, out rollVelocity))
            {
                script.AppendLine(conceptName + ".VelocityForRollDamping = " + rollVelocity + ";");
            }

            string bilgeKeelMethod = string.Empty;
            if (Translator.Workspace.HydroModelToBilgeKeelMethodDict.TryGetValue(hydroModelName, out bilgeKeelMethod))
            {
                // The comparison is exact and case-sensitive. Only "SimplifiedMethod" gives
                // Simplified. Any other stored text gives IntegrationAlongHull, including an empty
                // string or a different casing. With no entry at all, no BilgeKeelMethod line is
                // emitted.
                if (bilgeKeelMethod.Equals("SimplifiedMethod"))
                {
                    script.AppendLine(conceptName + ".BilgeKeelMethod = BilgeKeelMethod.Simplified;");
                }
                else
                {
                    script.AppendLine(conceptName + ".BilgeKeelMethod = BilgeKeelMethod.IntegrationAlongHull;");
                }
            }

            // Only the presence of the key is tested; the stored Morison model is not read.
            // UseMorisonModel is always written, either true or false.
            if (Translator.Workspace.HydroModelToMorisonModelDictionary.ContainsKey(hydroModelName))
            {
                script.AppendLine(conceptName + ".UseMorisonModel = true;");
            }
            else
            {
                script.AppendLine(conceptName + ".UseMorisonModel = false;");
            }

            return script.ToString();
        }

        /// <summary>
        /// Handles a multibody model in two ways, depending on the workspace body count. With
        /// exactly one body, the run is treated like a single-body run. The multibody's hydro model
        /// and that model's loading condition are assigned, and the hydro model is recorded as with
        /// setHydroModel. With any other count, the multibody model itself is assigned as
        /// HydroModel and recorded in WadamRunToMultibodyModelDict. setAnalysisType follows that
        /// entry to reach a hydro model.
        /// </summary>
        public string TranslateMethod_setMultiBodyModel(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            if (Translator.Workspace.NumberOfMultiBodyBodies == 1)
            {
                string MBhydroModelName;
                // If the one-body multibody model has no hydro model entry, nothing at all is
                // emitted or recorded for this call. setAnalysisType will then find no hydro model
                // for the run.
                if (Translator.Workspace.MultiBodyModelToHydroModelDict.TryGetValue(dataInfo, out MBhydroModelName))
                {
                    script.AppendLine(conceptName + ".HydroModel = " + MBhydroModelName + ";");
                    Translator.Workspace.WadamRunToHydroModelDict[conceptName] = MBhydroModelName;

                    string loadingCondition;
                    // The loading condition lookup is keyed by the hydro model name, not the
                    // multibody name. The LoadingCondition line is added only when that entry
                    // exists.
                    if (Translator.Workspace.MultiBodyModelHydroModelToLoadingConditionDict.TryGetValue(MBhydroModelName, out loadingCondition))
                    {
                        script.AppendLine(conceptName + ".LoadingCondition = " + loadingCondition + ";");
                    }
                }
            }
            else
            {
                // dataInfo is the multibody model name here. The generated HydroModel property
                // receives that name directly.
                script.AppendLine(conceptName + ".HydroModel = " + dataInfo + ";");
                Translator.Workspace.WadamRunToMultibodyModelDict.Add(conceptName, dataInfo);
            }
            return script.ToString();
        }
        /// <summary>
        /// Writes the loading condition, then copies two flags stored for that loading condition.
        /// IncludeDynamicsOfInternalFluid is emitted only when an entry exists, and then matches
        /// its stored true or false. UseRollGZCurve is only ever set to true here. If the loading
        /// condition is not in LoadingConditionWithGzCurveSet, the line is omitted rather than
        /// written as false.
        /// </summary>
        public string TranslateMethod_setLoadingCondition(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".LoadingCondition = " + dataInfo + ";");
            bool isTankDynamicsCalculated = false;
            if (Translator.Workspace.LoadingConditionToTankDynamicsDict.TryGetValue(dataInfo, out isTankDynamicsCalculated))
            {
                if (isTankDynamicsCalculated)
                {
                    script.AppendLine(conceptName + ".IncludeDynamicsOfInternalFluid = true;");
                }
                else
                {
                    script.AppendLine(conceptName + ".IncludeDynamicsOfInternalFluid = false;");
                }
            }
            if (Translator.Workspace.LoadingConditionWithGzCurveSet.Contains(dataInfo))
            {
                script.AppendLine(conceptName + ".UseRollGZCurve = true;");
            }
            return script.ToString();
        }
        public string TranslateMethod_setEnvironmentData(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".EnvironmentCondition = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// Emits nothing and only records the flag for setSeaState. Only the exact text "true"
        /// counts as true; "True", "1" or anything else stores false. The indexer lets a later call
        /// replace an earlier one.
        /// </summary>
        public string TranslateMethod_useSeaState(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            Translator.Workspace.WadamRunToUseSeaStateDict[conceptName] = dataInfo.Equals("true");
            return string.Empty;
        }

        public string TranslateMethod_useFreeSurfaceIntegral(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".UseFreeSurfaceIntegral = " + dataInfo + ";");
            return script.ToString();
        }

        public string TranslateMethod_useThreeLayerFreeSurfaceModel(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".UseThreeLayerFreeSurface = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// The annulus size goes through UnitTranslator.Translate, like the other dimensioned
        /// values in this class, instead of being spliced in verbatim.
        /// </summary>
        public string TranslateMethod_setFreeSurfaceAnnulusSize(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".AnnulusSize = " + UnitTranslator.Translate(dataInfo) + ";");
            return script.ToString();
        }

        /// <summary>
        /// SeaState is emitted only if useSeaState stored true for this same concept earlier. With
        /// no stored flag, TryGetValue leaves useSeaState false. For example, useSeaState("true")
        /// followed by setSeaState(x) emits a SeaState line. setSeaState with no earlier
        /// useSeaState, or after useSeaState("false"), emits nothing.
        /// </summary>
        public string TranslateMethod_setSeaState(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            bool useSeaState = false;
            Translator.Workspace.WadamRunToUseSeaStateDict.TryGetValue(conceptName, out useSeaState);
            StringBuilder script = new StringBuilder();
            if (useSeaState)
            {
                script.AppendLine(conceptName + ".SeaState = " + UnitTranslator.Translate(dataInfo) + ";");
            }
            return script.ToString();
        }

        /// <summary>
        /// Never produces script text. An argument of exactly "true" records a not-supported
        /// message through AddNotSupportedInfo. Any other argument is silently accepted.
        /// </summary>
        public string TranslateMethod_dataCheck(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            if (dataInfo.Equals("true"))
            {
                AddNotSupportedInfo("WadamRun->dataCheck(false)", "HydroD has not supported data check in Wadam yet");
            }
            return script.ToString();
        }

        /// <summary>
        /// Like dataCheck, this emits no script. Only the exact argument "true" adds a
        /// not-supported message.
        /// </summary>
        public string TranslateMethod_wadamLite(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            if (dataInfo.Equals("true"))
            {
                AddNotSupportedInfo("WadamRun->wadamLite(true)", "HydroD has not supported Wadam Lite license yet");
            }
            return script.ToString();
        }

        /// <summary>
        /// "WadamRunGlobalResponse" turns load transfer off and stops there. Any other argument
        /// turns it on and then tries to set StructureModel. The chain is run, then hydro model,
        /// then structure model, then element model. If the structure model has a translation, a
        /// combined element model is used in place of the plain element model. If any step of the
        /// chain has no entry, only LoadTransfer = true is emitted.
        /// </summary>
        public string TranslateMethod_setAnalysisType(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            if (dataInfo.Equals("WadamRunGlobalResponse"))
            {
                script.AppendLine(conceptName + ".LoadTransfer = false;");
            }
            else
            {
                script.AppendLine(conceptName + ".LoadTransfer = true;");

                string hydroModelName = string.Empty;
                string multibodyModelName = string.Empty;
                // For a run without a multibody entry, multibodyModelName ends up null or empty.
                // The IsNullOrEmpty test below then skips both the multibody route and the
                // multibody-only repointing.
                Translator.Workspace.WadamRunToMultibodyModelDict.TryGetValue(conceptName, out multibodyModelName);
                // The direct entry from setHydroModel or a one-body setMultiBodyModel is tried
                // first. Only if it is missing is the hydro model looked up through the run's
                // multibody model. Either route leaves the result in hydroModelName.
                if (Translator.Workspace.WadamRunToHydroModelDict.TryGetValue(conceptName, out hydroModelName) ||
                         (!string.IsNullOrEmpty(multibodyModelName) && Translator.Workspace.MultiBodyModelToHydroModelDict.TryGetValue(multibodyModelName, out hydroModelName)))
                {
                    string structureModelName = string.Empty;
                    if (Translator.Workspace.HydroModelToStructureModelDict.TryGetValue(hydroModelName, out structureModelName))
                    {
                        string elementModelName = string.Empty;
                        if (Translator.Workspace.StructureModelToElementModelDict.TryGetValue(structureModelName, out elementModelName))
                        {
                            string translationName = string.Empty;
                            // A structure model with a translation needs the combined element
                            // model. Without one, the plain element model is used in the else
                            // branch further down.
                            if (Translator.Workspace.StructureModelToItsTranslationDictionary.TryGetValue(structureModelName, out translationName))
                            {
                                Dictionary<string, string> combinedElementModelDict = Translator.Workspace.StructureModelToCombinedElementModelDict;
                                // The combined model is created once per structure model across
                                // all runs. A second run on the same structure model finds the
                                // cached name. It skips the creation and repointing scripts and
                                // only sets its own StructureModel.
                                if (!combinedElementModelDict.ContainsKey(structureModelName))
                                {
                                    // The helper appends the lines that create the combined model
                                    // to script and returns that model's name. The name is cached
                                    // right away so that later runs reuse it.
                                    string combinedElementModelName = AppendCombinedElementModelCreateScripts(script, conceptName, elementModelName, translationName);
                                    combinedElementModelDict[structureModelName] = combinedElementModelName;
                                    
                                    string compartmentModelName;
                                    // The compartment model on the original element model is
                                    // switched to the combined model by its workspace path. Its
                                    // Translation is cleared, and the same two-line pattern is
                                    // applied to panel and mass models below.
                                    if (Translator.Workspace.ElementModelToCompartmentModelDict.TryGetValue(elementModelName, out compartmentModelName))
                                    {
                                        script.AppendLine(compartmentModelName + ".ElementModel = DeferredReference(\"/Workspace/Models/" + combinedElementModelName + "\");");
                                        script.AppendLine(compartmentModelName + ".Translation = null;");
                                    }

                                    // Panel and mass models are repointed only for runs reached
                                    // through a multibody model. Single-body runs repoint just the
                                    // compartment model.
                                    if (!string.IsNullOrEmpty(multibodyModelName))
                                    {
                                        if (Translator.HydroModel.PanelModelToHydroModelDict.ContainsValue(hydroModelName))
                                        {
                                            // First picks only the first panel model mapped to
                                            // this hydro model. Any other panel model with the
                                            // same hydro model keeps its original element model.
                                            // The ContainsValue check just before ensures First
                                            // finds a match.
                                            var panelModel = Translator.HydroModel.PanelModelToHydroModelDict.First(x => x.Value == hydroModelName).Key;
                                            script.AppendLine(panelModel + ".ElementModel = DeferredReference(\"/Workspace/Models/" + combinedElementModelName + "\");");
                                            script.AppendLine(panelModel + ".Translation = null;");
                                        }
                                        if (Translator.Workspace.LoadingConditionToHydroModelDictionary.ContainsValue(hydroModelName))
                                        {
                                            // Every loading condition of the hydro model is
                                            // visited. For each one, every mass model assigned to
                                            // that loading condition is repointed. For example,
                                            // two loading conditions with one mass model each give
                                            // four emitted lines.
                                            foreach (var lc in Translator.Workspace.LoadingConditionToHydroModelDictionary.Where(x => x.Value == hydroModelName))
                                            {
                                                if (Translator.Workspace.MassModelToLoadingConditionDict.ContainsValue(lc.Key))
                                                {
                                                    foreach (var mm in Translator.Workspace.MassModelToLoadingConditionDict.Where(x => x.Value == lc.Key))
                                                    {
                                                        script.AppendLine(mm.Key + ".ElementModel = DeferredReference(\"/Workspace/Models/" + combinedElementModelName + "\");");
                                                        script.AppendLine(mm.Key + ".Translation = null;");
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // The name is read back from the cache, so this line serves both a
                                // combined model created just above and one created for an earlier
                                // run.
                                script.AppendLine(conceptName + ".StructureModel = " + combinedElementModelDict[structureModelName] + ";");
                            }
                            else
                            {
                                // With no translation for the structure model, the run uses the
                                // element model directly and no combined model is created or
                                // cached.
                                script.AppendLine(conceptName + ".StructureModel = " + elementModelName + ";");
                            }
                        }
                    }
                }
            }
            return script.ToString();
        }

        /// <summary>
        /// The lookup table is rebuilt on every call. A recognized argument maps to a DragMethod
        /// member. For example, "WadamRunStochasticDrag" gives Run1.DragMethod =
        /// DragMethod.Stochastic;. An unrecognized argument leaves dragMethod null or empty and
        /// nothing is emitted.
        /// </summary>
        public string TranslateMethod_setDragType(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            Dictionary<string, string> dragTypeDictionary = new Dictionary<string, string>();
            dragTypeDictionary.Add("WadamRunNonLinearDrag", "NonLinearDrag");
            dragTypeDictionary.Add("WadamRunSpecifiedVelocityDrag", "DragVelocity");
            dragTypeDictionary.Add("WadamRunStochasticDrag", "Stochastic");
            dragTypeDictionary.Add("WadamRunWaveHeigtsDrag", "WaveHeight");

            StringBuilder script = new StringBuilder();
            string dragMethod = string.Empty;
            dragTypeDictionary.TryGetValue(dataInfo, out dragMethod);
            if (!string.IsNullOrEmpty(dragMethod))
            {
                script.AppendLine(conceptName + ".DragMethod = DragMethod." + dragMethod + ";");
            }

            return script.ToString();
        }

        /// <summary>
        /// TranslatePercentage converts the argument before it is written. setToleranceWaterLine,
        /// setToleranceCOG and setPanelPlateDistance use the same conversion.
        /// </summary>
        public string TranslateMethod_setDragTranslationalConvergenceCriteria(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".TranslationalConvergenceCriteria = " + TranslatePercentage(dataInfo) + ";");
            return script.ToString();
        }

        /// <summary>
        /// The same generated property is written by setRollConvergenceCriteria, so the later of
        /// the two calls wins.
        /// </summary>
        public string TranslateMethod_setDragRotationalConvergenceCriteria(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".RotationalConvergenceCriteria = " + TranslatePercentage(dataInfo) + ";");
            return script.ToString();
        }

        /// <summary>
        /// Shares MaxLinearizationIterations with setRollMaxNoIterations. The argument is written
        /// verbatim as the iteration count.
        /// </summary>
        public string TranslateMethod_setDragMaxNoIterations(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".MaxLinearizationIterations = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// Only the exact text "WadamRunIncidentWave" selects IncidentWave. Every other value,
        /// including an unexpected one, falls through to DiffractedWave, so a line is always
        /// emitted.
        /// </summary>
        public string TranslateMethod_setWaveType(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            if (dataInfo.Equals("WadamRunIncidentWave"))
            {
                script.AppendLine(conceptName + ".WaveType = WaveType.IncidentWave;");
            }
            else
            {
                script.AppendLine(conceptName + ".WaveType = WaveType.DiffractedWave;");
            }
            return script.ToString();
        }

        public string TranslateMethod_calculateDrift(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".CalculateDriftForces = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// The two checks are independent and at most one can match. An argument that is neither
        /// option emits nothing. In that case the property keeps its value, unlike the binary
        /// handlers that fall back to a default member.
        /// </summary>
        public string TranslateMethod_setDriftForceType(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            if (dataInfo.Equals("WadamRunAllWaveDirectionCombinations"))
            {
                script.AppendLine(conceptName + ".IncludeBiDirectionalWaves = true;");
            }
            if (dataInfo.Equals("WadamRunUnidirectionalWaves"))
            {
                script.AppendLine(conceptName + ".IncludeBiDirectionalWaves = false;");
            }
            return script.ToString();
        }

        public string TranslateMethod_driftByFarFieldIntegration(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".FarFieldIntegration = " + dataInfo + ";");
            return script.ToString();
        }

        public string TranslateMethod_driftByPressureIntegration(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".PressureOrControlSurfaceIntegration = " + dataInfo + ";");
            return script.ToString();
        }

        public string TranslateMethod_waveDriftDamping(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".WaveDriftDamping = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// Exact "WadamRunDirectSolver" gives the direct solver. Any other text gives the iterative
        /// solver.
        /// </summary>
        public string TranslateMethod_setSolverType(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            if (dataInfo.Equals("WadamRunDirectSolver"))
            {
                script.AppendLine(conceptName + ".SolverType = SolverType.DirectMatrixSolver;");
            }
            else
            {
                script.AppendLine(conceptName + ".SolverType = SolverType.IterativeMatrixSolver;");
            }
            return script.ToString();
        }

        public string TranslateMethod_setMaxMatrixDimension(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".MaxMatrixSize = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// Exact "WadamRunNumericalSingularity" selects Numerical. Anything else, including an
        /// unknown option, selects Analytical.
        /// </summary>
        public string TranslateMethod_setSingularityType(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            if (dataInfo.Equals("WadamRunNumericalSingularity"))
            {
                script.AppendLine(conceptName + ".LogarithmSingularityType = LogarithmSingularityType.Numerical;");
            }
            else
            {
                script.AppendLine(conceptName + ".LogarithmSingularityType = LogarithmSingularityType.Analytical;");
            }
            return script.ToString();
        }

        /// <summary>
        /// Exact "WadamRunOneNodeGauss" selects one-node Gauss. Every other value selects four-node
        /// Gauss.
        /// </summary>
        public string TranslateMethod_setIntegrationType(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            if (dataInfo.Equals("WadamRunOneNodeGauss"))
            {
                script.AppendLine(conceptName + ".NumericalIntegrationType = NumericalIntegrationType.OneNodeGauss;");
            }
            else
            {
                script.AppendLine(conceptName + ".NumericalIntegrationType = NumericalIntegrationType.FourNodeGauss;");
            }
            return script.ToString();
        }

        /// <summary>
        /// Exact "WadamRunAreaPanelDimension" selects Area. Anything else selects MaximumDiagonal.
        /// </summary>
        public string TranslateMethod_setPanelDimensionType(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            if (dataInfo.Equals("WadamRunAreaPanelDimension"))
            {
                script.AppendLine(conceptName + ".PanelDimensionType = PanelDimensionType.Area;");
            }
            else
            {
                script.AppendLine(conceptName + ".PanelDimensionType = PanelDimensionType.MaximumDiagonal;");
            }
            return script.ToString();
        }

        public string TranslateMethod_removeIrrFrequencies(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".RemoveIrregularFrequencies = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// The X and Y forward speeds are translated separately, and each goes through
        /// UnitTranslator.Translate.
        /// </summary>
        public string TranslateMethod_setForwardSpeedX(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".Vx = " + UnitTranslator.Translate(dataInfo) + ";");
            return script.ToString();
        }

        public string TranslateMethod_setForwardSpeedY(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".Vy = " + UnitTranslator.Translate(dataInfo) + ";");
            return script.ToString();
        }

        public string TranslateMethod_saveTempWamitFiles(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".SaveWamitFiles = " + dataInfo + ";");
            return script.ToString();
        }

        public string TranslateMethod_stopBeforePotenExecution(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".StopBeforePoten = " + dataInfo + ";");
            return script.ToString();
        }

        public string TranslateMethod_bypassPotenExecution(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".BypassPoten = " + dataInfo + ";");
            return script.ToString();
        }

        public string TranslateMethod_stopBeforeFirstForceExecution(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".StopBeforeFirstForce = " + dataInfo + ";");
            return script.ToString();
        }

        public string TranslateMethod_bypassFirstForceExecution(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".BypassFirstForce = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// No script is emitted either way. Only "true" records a not-supported message, which says
        /// that mass matrices are calculated on the target side.
        /// </summary>
        public string TranslateMethod_useWadamMassCalculation(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            if (dataInfo.Equals("true"))
            {
                AddNotSupportedInfo("WadamRun->useWadamMassCalculation(true)", "Calculating mass matrices in Wadam is not supported. Calculation of mass matrices will be done in HydroD.");
            }
            return script.ToString();
        }

        public string TranslateMethod_stopBeforeSecondForceExecution(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".StopBeforeSecondForce = " + dataInfo + ";");
            return script.ToString();
        }

        public string TranslateMethod_bypassSecondForceExecution(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".BypassSecondForce = " + dataInfo + ";");
            return script.ToString();
        }

        public string TranslateMethod_useSaveRestart(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".UseSaveRestart = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// Each of the six recognized print options maps to a PrintType member. Any other argument
        /// produces no output, because the line is written only when TryGetValue succeeds.
        /// </summary>
        public string TranslateMethod_setPrintType(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            Dictionary<string, string> PrintTypeDictionary = new Dictionary<string, string>();
            PrintTypeDictionary.Add("WadamRunMinPrint", "MinPrint");
            PrintTypeDictionary.Add("WadamRunNormalPrint", "NormalPrint");
            PrintTypeDictionary.Add("WadamRunModelDataPrint", "ModelData");
            PrintTypeDictionary.Add("WadamRunLoadDistributionPrint", "LoadDistribution");
            PrintTypeDictionary.Add("WadamRunLoadTransferPrint", "LoadTransfer");
            PrintTypeDictionary.Add("WadamRunMaxPrint", "MaxPrint");

            StringBuilder script = new StringBuilder();
            string printType = string.Empty;
            if (PrintTypeDictionary.TryGetValue(dataInfo, out printType))
            {
                script.AppendLine(conceptName + ".PrintType = PrintType." + printType + ";");
            }
            return script.ToString();
        }

        /// <summary>
        /// Three recognized response file formats map to GlobalResponseFileType members. An
        /// unrecognized argument emits nothing.
        /// </summary>
        public string TranslateMethod_setResponseFileType(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            Dictionary<string, string> responseFileTypeDictionary = new Dictionary<string, string>();
            responseFileTypeDictionary.Add("WadamRunSIFFormatted", "SIF");
            responseFileTypeDictionary.Add("WadamRunSIUFormatted", "SIU");
            responseFileTypeDictionary.Add("WadamRunSINFormatted", "SIN");

            StringBuilder script = new StringBuilder();
            string responseFileType = string.Empty;
            if (responseFileTypeDictionary.TryGetValue(dataInfo, out responseFileType))
            {
                script.AppendLine(conceptName + ".GlobalResponseFileType = GlobalResponseFileType." + responseFileType + ";");
            }
            return script.ToString();
        }

        public string TranslateMethod_calculateEigenvalues(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".CalculateEigenvalues = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// Here the default runs the other way from most boolean handlers. Only the exact text
        /// "false" selects the global origin, and "true" or any other text selects input system
        /// coordinates.
        /// </summary>
        public string TranslateMethod_defineGlobalResponseReferencePoint(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            if (dataInfo.Equals("false"))
            {
                script.AppendLine(conceptName + ".MotionReferencePointType = MotionReferencePointType.UseGlobalOrigin;");
            }
            else
            {
                script.AppendLine(conceptName + ".MotionReferencePointType = MotionReferencePointType.InputSystemCoordinates;");
            }
            return script.ToString();
        }

        /// <summary>
        /// Strips "Point(" and every ")" from the argument, then reads the first three parameters
        /// as x, y and z, each translated for units. For example, Point(1, 2, 3) becomes 1, 2, 3
        /// before GetParameters runs. Fewer than three parameters makes the indexing throw
        /// IndexOutOfRangeException.
        /// </summary>
        public string TranslateMethod_setGlobalResponseReferencePoint(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            dataInfo = dataInfo.Replace("Point(", "").Replace(")", "");
            var p = GetParameters(dataInfo);
            string x = UnitTranslator.Translate(p[0]);
            string y = UnitTranslator.Translate(p[1]);
            string z = UnitTranslator.Translate(p[2]);
            script.AppendLine(conceptName + ".MotionReferencePoint = new Position3D(" + x + ", " + y + ", " + z + ");");
            return script.ToString();
        }

        /// <summary>
        /// Binary maps to Unformatted and ASCII maps to Formatted. Any other argument emits
        /// nothing.
        /// </summary>
        public string TranslateMethod_setLoadTransferFileType(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            Dictionary<string, string> loadTransferFileTypeDictionary = new Dictionary<string, string>();
            loadTransferFileTypeDictionary.Add("WadamRunBinaryLoadFile", "Unformatted");
            loadTransferFileTypeDictionary.Add("WadamRunAsciiLoadFile", "Formatted");

            StringBuilder script = new StringBuilder();
            string loadTransferFileType = string.Empty;
            if (loadTransferFileTypeDictionary.TryGetValue(dataInfo, out loadTransferFileType))
            {
                script.AppendLine(conceptName + ".LoadTransferFileType = LoadTransferFileType." + loadTransferFileType + ";");
            }
            return script.ToString();
        }

        /// <summary>
        /// Marks a property as already set automatically for this run. structuralLoadInertia and
        /// includeStaticGravity check this mark and skip their explicit assignment. The set for a
        /// run is created on first use, and adding a property twice has no extra effect.
        /// </summary>
        private static void AddAutoSetPropertyDict(string conceptName, string propertyName)
        {
            if (!Translator.Workspace.WadamRunToAutoSetPropertiesDict.ContainsKey(conceptName))
            {
                Translator.Workspace.WadamRunToAutoSetPropertiesDict.Add(conceptName, new HashSet<string>());
            }
            Translator.Workspace.WadamRunToAutoSetPropertiesDict[conceptName].Add(propertyName);
        }

        /// <summary>
        /// Maps the argument to a LoadTransferStructuralModelType and records it for
        /// structuralLoadStatic. The type is written by its enum member name. For Beam and
        /// Composite, but not ShellSolid, inertia is forced on and marked as auto-set. An
        /// unrecognized argument emits nothing and records no type.
        /// </summary>
        public string TranslateMethod_setModelFileType(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            Dictionary<string, LoadTransferStructuralModelType> modelFileTypeDictionary = new Dictionary<string, LoadTransferStructuralModelType>();
            modelFileTypeDictionary.Add("WadamRunBeamStructuralModel", LoadTransferStructuralModelType.Beam);
            modelFileTypeDictionary.Add("WadamRunCompositeStructuralModel", LoadTransferStructuralModelType.Composite);
            modelFileTypeDictionary.Add("WadamRunShellSolidStructuralModel", LoadTransferStructuralModelType.ShellSolid);

            StringBuilder script = new StringBuilder();
            LoadTransferStructuralModelType modelFileType;
            if (modelFileTypeDictionary.TryGetValue(dataInfo, out modelFileType))
            {
                Translator.Workspace.WadamRunToStructuralModelTypeDict[conceptName] = modelFileType;
                script.AppendLine(conceptName + ".LoadTransferStructuralModelType = LoadTransferStructuralModelType." + Enum.GetName(typeof(LoadTransferStructuralModelType), modelFileType) + ";");
                // Because inertia is marked auto-set here, a later structuralLoadInertia("false")
                // for this run emits nothing and inertia stays true. An earlier
                // structuralLoadInertia call is not undone, but this line overrides it in the
                // script because it comes later.
                if (modelFileType != LoadTransferStructuralModelType.ShellSolid)
                {
                    script.AppendLine(conceptName + ".LoadTransferIncludeInertia = true;");
                    AddAutoSetPropertyDict(conceptName, "LoadTransferIncludeInertia");
                }
            }
            return script.ToString();
        }

        /// <summary>
        /// The static load flag is always written verbatim. Static gravity and inertia are also
        /// forced on and marked auto-set only if three things hold: setModelFileType already
        /// recorded a type for this run, the argument is exactly "true", and the type is not
        /// ShellSolid. For example, a Beam run with structuralLoadStatic("true") emits three lines.
        /// </summary>
        public string TranslateMethod_structuralLoadStatic(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".LoadTransferIncludeStaticLoad = " + dataInfo + ";");

            LoadTransferStructuralModelType structuralModelType;
            if (Translator.Workspace.WadamRunToStructuralModelTypeDict.TryGetValue(conceptName, out structuralModelType)
                && dataInfo.Equals("true") && structuralModelType != LoadTransferStructuralModelType.ShellSolid)
            {
                script.AppendLine(conceptName + ".LoadTransferIncludeStaticGravity = true;");
                script.AppendLine(conceptName + ".LoadTransferIncludeInertia = true;");
                AddAutoSetPropertyDict(conceptName, "LoadTransferIncludeStaticGravity");
                AddAutoSetPropertyDict(conceptName, "LoadTransferIncludeInertia");
            }
            return script.ToString();
        }

        /// <summary>
        /// Nothing is ever emitted. "false" is reported as not supported, and any other argument is
        /// accepted silently.
        /// </summary>
        public string TranslateMethod_structuralLoadHydroDynamic(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            if (dataInfo.Equals("false"))
            {
                AddNotSupportedInfo("WadamRun->structuralLoadHydroDynamic(false)", "Hydrodynamic load is always included");
            }
            return string.Empty;
        }

        /// <summary>
        /// If setModelFileType or structuralLoadStatic already forced inertia for this run, the
        /// explicit value is dropped and nothing is emitted. Otherwise the argument is written
        /// verbatim.
        /// </summary>
        public string TranslateMethod_structuralLoadInertia(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            string propertyName = "LoadTransferIncludeInertia";
            HashSet<string> propertySet;
            if (Translator.Workspace.WadamRunToAutoSetPropertiesDict.TryGetValue(conceptName, out propertySet) && propertySet.Contains(propertyName))
            {
                return string.Empty;
            }
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + "." + propertyName + " = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// The same skip rule applies as in structuralLoadInertia, but for static gravity, which
        /// only structuralLoadStatic marks as auto-set.
        /// </summary>
        public string TranslateMethod_includeStaticGravity(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            string propertyName = "LoadTransferIncludeStaticGravity";
            HashSet<string> propertySet;
            if (Translator.Workspace.WadamRunToAutoSetPropertiesDict.TryGetValue(conceptName, out propertySet) && propertySet.Contains(propertyName))
            {
                return string.Empty;
            }
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + "." + propertyName + " = " + dataInfo + ";");
            return script.ToString();
        }

        public string TranslateMethod_includeFluctuatingGravity(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".LoadTransferIncludeFluctuatingGravity = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// The call name maps to LoadTransferIncludeFluctuatingPressure, a property whose name does
        /// not match the call's.
        /// </summary>
        public string TranslateMethod_structuralLoadDynamicRestoring(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".LoadTransferIncludeFluctuatingPressure = " + dataInfo + ";");
            return script.ToString();
        }

        public string TranslateMethod_specifyLoadcaseOffset(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".LoadTransferSpecifyFirstLoadCase = " + dataInfo + ";");
            return script.ToString();
        }

        public string TranslateMethod_setLoadCaseNumberOffset(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".LoadTransferFirstLoadCase = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// Exact "WadamRunPanelPressureAreaAdjustment" selects area adjustment. Anything else
        /// selects no adjustment.
        /// </summary>
        public string TranslateMethod_setWaterlinePanelMethod(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            if (dataInfo.Equals("WadamRunPanelPressureAreaAdjustment"))
            {
                script.AppendLine(conceptName + ".PanelInWaterlineMethod = PanelInWaterlineMethod.PanelPressureAreaAdjustment;");
            }
            else
            {
                script.AppendLine(conceptName + ".PanelInWaterlineMethod = PanelInWaterlineMethod.NoPanelPressureAdjustment;");
            }
            return script.ToString();
        }

        /// <summary>
        /// Unlike the handlers that use UnitTranslator, this one appends the unit " m" literally. A
        /// plain number such as 5 is written as 5 m. The Xmin and Xmax handlers below do the same.
        /// </summary>
        public string TranslateMethod_setLoadTransferLinearInterpolationLimit(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".LoadTransferPressureReductionZoneExtension = " + dataInfo + " m;");
            return script.ToString();
        }

        public string TranslateMethod_setLoadTransferLinearInterpolationXmin(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".LoadTransferPressureReductionXmin = " + dataInfo + " m;");
            return script.ToString();
        }

        public string TranslateMethod_setLoadTransferLinearInterpolationXmax(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".LoadTransferPressureReductionXmax = " + dataInfo + " m;");
            return script.ToString();
        }

        public string TranslateMethod_sumFrequencyResults(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".SumFrequencies = " + dataInfo + ";");
            return script.ToString();
        }

        public string TranslateMethod_differenceFrequencyResults(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".DifferenceFrequencies = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// Both tolerances go through TranslatePercentage, the same conversion used for the
        /// convergence criteria.
        /// </summary>
        public string TranslateMethod_setToleranceWaterLine(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".ToleranceWaterline = " + TranslatePercentage(dataInfo) + ";");
            return script.ToString();
        }

        public string TranslateMethod_setToleranceCOG(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".ToleranceCOG = " + TranslatePercentage(dataInfo) + ";");
            return script.ToString();
        }

        /// <summary>
        /// The characteristic length is a dimensioned value and goes through
        /// UnitTranslator.Translate.
        /// </summary>
        public string TranslateMethod_setCharacteristicLength(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".CharacteristicLength = " + UnitTranslator.Translate(dataInfo) + ";");
            return script.ToString();
        }

        public string TranslateMethod_calculateRollDamping(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".UseRollDamping = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// With one parameter, the same value is used for both the global response files and the
        /// load transfer files. With two, the first goes to global response and the second to load
        /// transfer. Any other count emits nothing.
        /// </summary>
        public string TranslateMethod_specifyOutputDirectory(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var para = GetParameters(dataInfo);
            StringBuilder script = new StringBuilder();
            if (para.Length == 1)
            {
                script.AppendLine(conceptName + ".GlobalResponseFiles = " + para[0] + ";");
                script.AppendLine(conceptName + ".LoadTransferFiles = " + para[0] + ";");
            }
            else if (para.Length == 2)
            {
                script.AppendLine(conceptName + ".GlobalResponseFiles = " + para[0] + ";");
                script.AppendLine(conceptName + ".LoadTransferFiles = " + para[1] + ";");
            }
            return script.ToString();
        }

        /// <summary>
        /// Each forward slash in the argument is replaced by two backslash characters, because the
        /// verbatim string @"\\" holds two. For example, a/b is written as a\\b.
        /// </summary>
        public string TranslateMethod_setOutputDirectory(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".Directory = " + dataInfo.Replace("/", @"\\") + ";");
            return script.ToString();
        }

        public string TranslateMethod_setOutputPrefix(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".Prefix = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// Only exact "true" selects Move. Any other text selects Copy, so a line is always
        /// emitted.
        /// </summary>
        public string TranslateMethod_moveResultFiles(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            if (dataInfo.Equals("true"))
            {
                script.AppendLine(conceptName + ".OutputFileOperationType = OutputFileOperationType.Move;");
            }
            else
            {
                script.AppendLine(conceptName + ".OutputFileOperationType = OutputFileOperationType.Copy;");
            }
            return script.ToString();
        }

        public string TranslateMethod_useRunNameAsPrefix(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".UseAnalysisNameAsPrefix = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// The drag velocity is translated for units. It matters for the DragVelocity drag method
        /// chosen in setDragType.
        /// </summary>
        public string TranslateMethod_setDragVelocity(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".DragVelocity = " + UnitTranslator.Translate(dataInfo) + ";");
            return script.ToString();
        }

        /// <summary>
        /// Exact "WadamRunTurbulentFlow" selects Turbulent. Anything else selects Laminar.
        /// </summary>
        public string TranslateMethod_setFlowType(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            if (dataInfo.Equals("WadamRunTurbulentFlow"))
            {
                script.AppendLine(conceptName + ".FlowType = FlowType.Turbulent;");
            }
            else
            {
                script.AppendLine(conceptName + ".FlowType = FlowType.Laminar;");
            }
            return script.ToString();
        }

        public string TranslateMethod_useStochasticMethodRollDamping(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".UseStochasticLinearization = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// Strips "Array(" and every ")" and clears any existing items. It then reads the
        /// parameters as alternating heading and maximum roll angle pairs, both unit-translated.
        /// Integer division drops an odd trailing parameter. For example, four parameters h0, a0,
        /// h1, a1 give items 0 and 1, and five parameters still give two items.
        /// </summary>
        public string TranslateMethod_setMaxRollAngleCurve(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            dataInfo = dataInfo.Replace("Array(", "").Replace(")", "");
            string[] p = GetParameters(dataInfo);
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + "." + "MaximumRollAngleItems.Clear();");
            // Each item is added first and then addressed by index i. This relies on the Clear
            // above, so that new items start at index 0.
            for (int i = 0; i < p.Length / 2; i++)
            {
                script.AppendLine(conceptName + "." + "MaximumRollAngleItems.Add(new MaximumRollAngleItem());");
                script.AppendLine(string.Format("{0}.{1}[{2}].{3} = {4};", conceptName, "MaximumRollAngleItems", i, "Heading", UnitTranslator.Translate(p[2 * i])));
                script.AppendLine(string.Format("{0}.{1}[{2}].{3} = {4};", conceptName, "MaximumRollAngleItems", i, "MaxRollAngle", UnitTranslator.Translate(p[2 * i + 1])));
            }
            return script.ToString();
        }

        public string TranslateMethod_useStochasticRollDampingGlobalQuadraticCoefficient(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".UseGlobalQuadraticCoefficients = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// Writes the same RotationalConvergenceCriteria as setDragRotationalConvergenceCriteria,
        /// so the later call in the source decides the value.
        /// </summary>
        public string TranslateMethod_setRollConvergenceCriteria(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".RotationalConvergenceCriteria = " + TranslatePercentage(dataInfo) + ";");
            return script.ToString();
        }

        /// <summary>
        /// Writes the same MaxLinearizationIterations as setDragMaxNoIterations, so the later call
        /// decides the value.
        /// </summary>
        public string TranslateMethod_setRollMaxNoIterations(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".MaxLinearizationIterations = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// No script is emitted for any argument. Only the indirect option is reported as not
        /// supported. Any other argument is accepted silently.
        /// </summary>
        public string TranslateMethod_setSecondOrderForceCalculationMethod(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            if (dataInfo.Equals("WadamRunInDirectSecondOrderForce"))
            {
                AddNotSupportedInfo("WadamRun->setSecondOrderForceCalculationMethod(WadamRunInDirectSecondOrderForce)",
                    "The second order force is calculated with the direct method always");
            }
            return script.ToString();
        }

        public string TranslateMethod_computeSecondOrderPressureOnBody(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".SecondOrderPressureOnBody = " + dataInfo + ";");
            return script.ToString();
        }

        public string TranslateMethod_computeSecondOrderPressureInFluid(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".SecondOrderPressureInFluid = " + dataInfo + ";");
            return script.ToString();
        }

        public string TranslateMethod_computeSecondOrderWaveElevation(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".SecondOrderWaveElevation = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// Nothing is emitted. Only "WadamRunMass" is reported as not supported, and other options
        /// are accepted silently.
        /// </summary>
        public string TranslateMethod_setAddedMassType(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            if (dataInfo.Equals("WadamRunMass"))
            {
                AddNotSupportedInfo("WadamRun->setAddedMassType(WadamRunMass)",
                    "HydroD only support the option to include added mass as distributed beam loads for beam structural models");
            }
            return script.ToString();
        }

        public string TranslateMethod_structuralLoadMooring(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".LoadTransferIncludeMooringLoad = " + dataInfo + ";");
            return script.ToString();
        }

        public string TranslateMethod_structuralLoadWaveStretching(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".LoadTransferIncludeWaveStretching = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// The argument is ignored and CombiSumType is set to All. A later
        /// setSecondOrderSumCombination switches it to Selected, since the last assignment wins.
        /// </summary>
        public string TranslateMethod_setAllSecondOrderSumCombinations(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".CombiSumType = CombinationSumType.All;");
            return script.ToString();
        }

        /// <summary>
        /// The argument is ignored and CombiDiffType is set to All. A later
        /// setSecondOrderDiffCombination switches it to Selected.
        /// </summary>
        public string TranslateMethod_setAllSecondOrderDiffCombinations(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".CombiDiffType = CombinationDiffType.All;");
            return script.ToString();
        }

        /// <summary>
        /// The out-of-plane distance tolerance uses TranslatePercentage, while the angle below uses
        /// UnitTranslator.
        /// </summary>
        public string TranslateMethod_setPanelPlateDistance(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".PanelPlateOutOfPlaneTolerance = " + TranslatePercentage(dataInfo) + ";");
            return script.ToString();
        }

        public string TranslateMethod_setPanelPlateAngle(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".PanelToPlateAngularDifference = " + UnitTranslator.Translate(dataInfo) + ";");
            return script.ToString();
        }

        /// <summary>
        /// Three recognized options map to Automatic, RestoreSolution and SaveSolution. An
        /// unrecognized argument emits nothing.
        /// </summary>
        public string TranslateMethod_setSaveRestartType(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            Dictionary<string, string> SaveRestartTypeDictionary = new Dictionary<string, string>();
            SaveRestartTypeDictionary.Add("WadamRunAutoSaveRestart", "Automatic");
            SaveRestartTypeDictionary.Add("WadamRunRestorePotential", "RestoreSolution");
            SaveRestartTypeDictionary.Add("WadamRunSavePotential", "SaveSolution");
            string saveRestartType = string.Empty;
            if (SaveRestartTypeDictionary.TryGetValue(dataInfo, out saveRestartType))
            {
                script.AppendLine(conceptName + ".SaveRestartType = SaveRestartType." + saveRestartType + ";");
            }
            return script.ToString();
        }

        public string TranslateMethod_setSurfaceType(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            if (dataInfo.Equals("WadamRunStillWaterDrag"))
            {
                // The enum value is formatted by its name through string.Format, so it produces
                // the member name ToStillWater.
                script.AppendLine(string.Format("{0}.{1} = {2}.{3};", conceptName, "NonlinearDragMethod", "NonlinearDragMethod", NonlinearDragMethod.ToStillWater));
            }
            else
            {
                script.AppendLine(conceptName + ".NonlinearDragMethod = NonlinearDragMethod.ToLinearizedSurface;");
            }
            return script.ToString();
        }

        /// <summary>
        /// The file name is written verbatim, so any quoting must already be in the argument.
        /// </summary>
        public string TranslateMethod_setSaveRestartFileName(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".SaveRestartFileName = " + dataInfo + ";");
            return script.ToString();
        }

        public string TranslateMethod_computeSecondOrderForce(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".SecondOrderQuadraticForce = " + dataInfo + ";");
            return script.ToString();
        }

        public string TranslateMethod_setIncludeForwardSpeedEffect(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".IncludeForwardSpeed = " + dataInfo + ";");
            return script.ToString();
        }
        /// <summary>
        /// Both interpolation handlers write the argument verbatim, with no unit handling. This
        /// differs from the Xmin, Xmax and limit handlers, which append " m".
        /// </summary>
        public string TranslateMethod_setLoadTransferLinearInterpolation(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".PressureReductionZone = " + dataInfo + ";");
            return script.ToString();
        }
        public string TranslateMethod_setLoadTransferLinearInterpolationRange(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".LoadTransferPressureReduction = " + dataInfo + ";");
            return script.ToString();
        }

        /// <summary>
        /// Always switches to Selected. It then looks up keys built from the argument: for argument
        /// "C1", it looks up "C1.waveFrequencySum" for MinFreqSum and "C1.waveDirectionDifference"
        /// for MaxDirSum. A missing key just skips its line, so Selected may be emitted with no
        /// limits.
        /// </summary>
        public string TranslateMethod_setSecondOrderSumCombination(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".CombiSumType = CombinationSumType.Selected;");
            string waveFrequencySum = string.Empty;
            if (Translator.Workspace.SecondOrderCombinationsDictionary.TryGetValue(dataInfo + ".waveFrequencySum", out waveFrequencySum))
            {
                script.AppendLine(conceptName + ".MinFreqSum = " + waveFrequencySum + ";");
            }
            string waveDirectionDifference = string.Empty;
            if (Translator.Workspace.SecondOrderCombinationsDictionary.TryGetValue(dataInfo + ".waveDirectionDifference", out waveDirectionDifference))
            {
                script.AppendLine(conceptName + ".MaxDirSum = " + waveDirectionDifference + ";");
            }
            return script.ToString();
        }
        /// <summary>
        /// Mirrors the sum handler for difference combinations, reading
        /// "&lt;arg&gt;.waveFrequencyDifference" for MaxFreqDiff and
        /// "&lt;arg&gt;.waveDirectionDifference" for MaxDirDiff. Both handlers read the same
        /// direction key for a given argument.
        /// </summary>
        public string TranslateMethod_setSecondOrderDiffCombination(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine(conceptName + ".CombiDiffType = CombinationDiffType.Selected;");
            string waveFrequencyDifference = string.Empty;
            if (Translator.Workspace.SecondOrderCombinationsDictionary.TryGetValue(dataInfo + ".waveFrequencyDifference", out waveFrequencyDifference))
            {
                script.AppendLine(conceptName + ".MaxFreqDiff = " + waveFrequencyDifference + ";");
            }
            string waveDirectionDifference = string.Empty;
            if (Translator.Workspace.SecondOrderCombinationsDictionary.TryGetValue(dataInfo + ".waveDirectionDifference", out waveDirectionDifference))
            {
                script.AppendLine(conceptName + ".MaxDirDiff = " + waveDirectionDifference + ";");
            }
            return script.ToString();
        }
    }
}
