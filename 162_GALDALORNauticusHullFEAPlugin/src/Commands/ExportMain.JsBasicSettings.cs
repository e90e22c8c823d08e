/*
 * Produces the text of a script for an external FE modelling tool, line by line, through
 * WriteJsGeneral into the shared _txtStream, and prepares the geometry that later parts of the
 * script describe. The writer methods emit analysis settings, helper function definitions,
 * property types, materials, thicknesses and finishing commands, several of them between paired
 * WriteJs_TryCatch_Start/End calls that emit text only when _isTryCatchSupportedInGeniE is set.
 * GetRefFacesFromStructuralPart obtains and caches a cell topology, rebuilding it when
 * NeedToCreateCompartments says so, and GetFeaModel turns those faces into a FeaGeometryModel. The
 * mapping methods look entries up in the shared FeaMaterials and FeaThicknesses lists, and
 * MapFeaThickness writes missing thicknesses as soon as they are first requested, so the order of
 * lines in the script follows the order of calls.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.GlobalGeometryAndRoomsService;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    public partial class ExportMain
    {
        #region Write js code into created txt file

        /// <summary>
        /// Writes the opening block of the script: the error array, unit and meshing settings, the
        /// analysis with its activity steps, and the rule-dependent scantling mode.
        /// </summary>
        public void WriteJsBasicSettings(bool includeHgla)
        {
            // Only the first ShipData child of the workspace is used; any further ones are
            // ignored.
            var sd = GetPluginWorkspace().Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();

            // Without ship data nothing at all is written, not even the error array, so the try
            // block opened below is never left unbalanced by this early return.
            if (sd == null)
            {
                return;
            }

            WriteJsGeneral("// Create array storing error messages");
            WriteJsGeneral("var errorMsgArray = new Array();");
            // Must be paired with the WriteJs_TryCatch_End call at the end of this method.
            WriteJs_TryCatch_Start();

            if (IsDualAssemblySupported())
            {
                WriteJsGeneral("// Switch on Dual Assembly");
                WriteJsGeneral("GenieRules.Geometry.AssemblyType = DualAssembly;");
                WriteJsGeneral("GenieRules.Compatibility.enable(CurveSnapping, false);");
            }

            // When the startup block below is also written, it sets useTolerantModelling back to
            // true later in the script, and the later line is the one that takes effect.
            if (IsPlateSegmentPropertiesSupported(true))  //because this setting can introduce deformed topoloty from time to time, so it only for extrude
            {
                WriteJsGeneral("GenieRules.Tolerances.useTolerantModelling = false;");
            }

            if (!IsShipModeArgumentSupported()) //Sestra 10 model uses Sestra 10 settings, so no need to re-set below settings.
            {
                WriteJsGeneral("// General GeniE startup information");
                // Database units stay in metres, while the input length unit set here is switched
                // to mm a few lines further down.
                WriteJsGeneral("GenieRules.Units.setDatabaseUnits(\"m\", \"N\", \"delC\");");
                WriteJsGeneral("GenieRules.Units.setInputUnit(Length, \"m\");");
                WriteJsGeneral("GenieRules.Units.setInputUnit(Force, \"N\");");
                WriteJsGeneral("GenieRules.Units.setInputUnit(TempDiff, \"delC\");");
                WriteJsGeneral("GenieRules.Tolerances.useTolerantModelling = true;");
                WriteJsGeneral("GenieRules.Tolerances.angleTolerance = 2 deg;");
                WriteJsGeneral("GenieRules.Tolerances.pointTolerance = 1mm;");
                WriteJsGeneral("GenieRules.Meshing.autoSimplifyTopology = true;");
                WriteJsGeneral("GenieRules.Meshing.eliminateInternalEdges = true;");
                WriteJsGeneral("GenieRules.Units.setInputUnit(Length, \"mm\");");
                WriteJsGeneral("GenieRules.Units.setDisplayFormat(Length, 3, mcGeneral);");
                WriteJsGeneral("");
                WriteJsGeneral("// Meshing information");
                WriteJsGeneral("GenieRules.Meshing.preference(mpMeshDensityRounded, true);");
                WriteJsGeneral("GenieRules.Meshing.preference(mpPreferRectangularMesh, true);");
                WriteJsGeneral("GenieRules.Meshing.activate(mpMinEdgeByLength, true);");
                WriteJsGeneral("GenieRules.Meshing.setLimit(mpMinEdgeByLength, 10 mm);");
                WriteJsGeneral("");
            }

            // Written in every branch, so all lengths given after this point in the script are
            // read as millimetres.
            WriteJsGeneral("GenieRules.Units.setInputUnit(Length, 'mm');");

            // CreateAnalysis
            WriteJsGeneral("//\n// Analysis\n//");
            // MeshActivity is the first activity added, so it is the one that step(1) refers to
            // below.
            WriteJsGeneral($"{FeaConstants.GenieAnalysisName} = Analysis(true);");
            WriteJsGeneral($"{FeaConstants.GenieAnalysisName}.add(MeshActivity());");
            // Holds the step number used for the linear-analysis settings: 2 with neither option,
            // 3 with HGLA or a local model, and 4 with both.
            var indexOfLinAna = 2;
            if (includeHgla)
            {
                WriteJsGeneral($"{FeaConstants.GenieAnalysisName}.add(HGLA());");
                ++indexOfLinAna;
            }
            WriteJsGeneral($"{FeaConstants.GenieAnalysisName}.add(LinearAnalysis());");
            WriteJsGeneral($"{FeaConstants.GenieAnalysisName}.add(LoadResultsActivity());");
            WriteJsGeneral($"{FeaConstants.GenieAnalysisName}.step(1).regenerateMeshOption = anConditionalRegenerateMesh;");
            WriteJsGeneral($"{FeaConstants.GenieAnalysisName}.step(1).SetSifModelUnits(\"mm\", \"N\", \"delC\");");

            // The analysis is made active before the optional LocalAnalysis activity is appended.
            WriteJsGeneral($"{FeaConstants.GenieAnalysisName}.setActive();");
            if (_isLocalModel)
            {
                WriteJsGeneral($"{FeaConstants.GenieAnalysisName}.add(LocalAnalysis());");
                ++indexOfLinAna;
            }
            var stepStr = $"{FeaConstants.GenieAnalysisName}.step({indexOfLinAna})";
            if (IsShipModeArgumentSupported())
            {
                WriteJsGeneral(stepStr + ".useSestra10(true);");
            }
            
            WriteJsGeneral("");
            // The load case collection starts as an empty array, and errors in this step do not
            // stop the run.
            WriteJsGeneral(stepStr + ".LoadCaseCollection = LoadCaseSubset(Analysis1, Array());");
            WriteJsGeneral(stepStr + ".continueOnError = true;");
            WriteJsGeneral(stepStr + ".useMultifrontSolverLDL = true;");

            // Rule categories not listed here leave the meshing scantlings at the tool default; JA
            // shares the OBBEBEX net scantlings.
            switch(sd.ApplicableRules.RuleCategory)
            {
                case RuleCategory.CSR_H:
                    WriteJsGeneral("GenieRules.Meshing.scantlings = msNetCSR_BC_OT;");
                    break;
                case RuleCategory.DNVmax:
                    // IsEsp is read only for the DNVmax category.
                    if (sd.ApplicableRules.IsEsp)
                    {
                        WriteJsGeneral("GenieRules.Meshing.scantlings = msNetOBBEBEX_ESP;");
                    }
                    else
                    {
                        WriteJsGeneral("GenieRules.Meshing.scantlings = msNetOBBEBEX;");
                    }                    
                    break;
                case RuleCategory.JA:
                    WriteJsGeneral("GenieRules.Meshing.scantlings = msNetOBBEBEX;");
                    break;
            }

            // The flag is written only when the target tool version reaches the minimum held in
            // FeaConstants.
            if (IsGenieVersionLaterOrEqual(FeaConstants.MinGenieVersion_NodeLoadsFromDisconnectedPointLoads))
            {
                WriteJsGeneral("GenieRules.Meshing.NodeLoadsFromDisconnectedPointLoads = true;");
            }

            // Closes the block opened after the error array was created.
            WriteJs_TryCatch_End();
        }

        /// <summary>
        /// Writes the definitions of the script helper functions into the stream, in a fixed order,
        /// so that code written afterwards can call them.
        /// </summary>
        private void InjectGenieJsFunctions()
        {
            WriteJsGeneral("// Create functions for model exporting");

            // Evaluated once and passed on to every injector that has a variant depending on
            // toolkit support.
            var isJsToolkitSupported = IsGenieVersionLaterOrEqual(FeaConstants.MinGenieVersion_JsToolkit);

            _genieJs.InjectFunction_ExceptionHandling(_txtStream);
            _genieJs.InjectFunction_UVLocatePlateObject(_txtStream);
            _genieJs.InjectFunction_AssignScantlingPropertiesToUVObject(_txtStream);
            _genieJs.InjectFunction_IntersectCurvedShell(_txtStream);
            _genieJs.InjectFunction_TwoPointsDistanceSquare(_txtStream);
            _genieJs.InjectFunction_FindCloserPntToPnt(_txtStream);
            _genieJs.InjectFunction_JoinTmpArrayOfEdges(_txtStream);
            _genieJs.InjectFunction_GetPlateEdgeCurveByX(_txtStream);
            _genieJs.InjectFunction_CreateEndBeamByPlateX(_txtStream);
            _genieJs.InjectFunction_CleanGuideGeometry(_txtStream);
            _genieJs.InjectFunction_RenameCurveWithNamePrefix(_txtStream);
            _genieJs.InjectFunction_AddStiffenerToSet(_txtStream);
            _genieJs.InjectFunction_AddSeamsByProjection(_txtStream);

            //required for shell plates tagging matching by web/face plate matching
            _genieJs.InjectFunction_GetPlateByNameKeyword(_txtStream, isJsToolkitSupported); 

            _genieJs.InjectFunction_3DLocatePlateObject(_txtStream);
            _genieJs.InjectFunction_AssignScantlingPropertiesTo3DObject(_txtStream);
            _genieJs.InjectFunction_ProjectCurve(_txtStream);
            _genieJs.InjectFunction_CreateStiffenerByProjectingCurve(_txtStream);
            _genieJs.InjectFunction_CreateStiffenerByPlatePlaneIntersction(_txtStream);
            _genieJs.InjectFunction_SelectCurveCloserToPoint(_txtStream);
            _genieJs.InjectFunction_RemoveExtendedPartFromStiffener(_txtStream);
            _genieJs.InjectFunction_IsPointInPointsLoop(_txtStream);
            // This helper receives the try/catch support flag, so its generated body can differ
            // with the tool version.
            _genieJs.InjectFunction_AddSeamsToSurface(_txtStream, _isTryCatchSupportedInGeniE);
            _genieJs.InjectFunction_SnapStiffenerFunctions(_txtStream, isJsToolkitSupported);
            _genieJs.InjectFunction_AddStiffenerToSetByNamePrefix(_txtStream);
            _genieJs.InjectFunction_TrimHullSideBeam(_txtStream);
            _genieJs.InjectFunction_GetDummyPlateByNameAndCog(_txtStream);
            _genieJs.InjectFunction_GetClosestBeamByNameAndCog(_txtStream);
            _genieJs.InjectFunction_GetBeamsOnPlate(_txtStream);
            _genieJs.InjectFunction_ExplodeKnuckledPanel(_txtStream);
            _genieJs.InjectFunction_DividePlateByBeamClosestToSeam(_txtStream);
            _genieJs.InjectFunction_FindPlateAndAssignProperties(_txtStream);
            // The boundary-condition helper is needed only for local models, so global exports
            // leave it out.
            if (_isLocalModel)
            {
                _genieJs.InjectFunction_CreateLocalModelBoundaryCondition(_txtStream);
            }
            _genieJs.InjectFunction_SplitExtendedFace(_txtStream, isJsToolkitSupported);
        }

        /// <summary>
        /// Defines the NonWT permeable property, inside its own try block when that is supported.
        /// </summary>
        private void WriteJsNonWtType()
        {
            WriteJsGeneral("// Create NonWT permeable property");
            WriteJs_TryCatch_Start();

            WriteJsGeneral("NonWT = Permeable(true);");
            WriteJs_TryCatch_End();
        }

        /// <summary>
        /// Defines the non-structural plate type under the name held in
        /// FeaConstants.NonStrTypeName.
        /// </summary>
        private void WriteJsNonStructureType()
        {
            WriteJsGeneral("// Create Non-Structural property");
            WriteJs_TryCatch_Start();

            WriteJsGeneral($"{FeaConstants.NonStrTypeName} = PlateTypeNonstruct();");
            WriteJs_TryCatch_End();
        }

        #endregion

        #region FE model generating from RefGeometry model

        /// <summary>
        /// Generate fe model.
        /// </summary>
        /// <returns>The generated fe geometry model.</returns>
        protected FeaGeometryModel GetFeaModel(List<RefFace> refFaces, double aftLimit, double fwdLimit,
            FeaFace midshipHullForm = null, List<GALDALOR.Commons.SurfaceGeometry.Surface> hullformSurfaces = null,
            double minY = -1e9, double maxY = 1e9, double minZ = -1e9, double maxZ = 1e9)
        {
            // Any failure while building the model is rethrown as a general Exception with a fixed
            // message, and the original exception is kept as the inner exception.
            try
            {
                var statusBarService = ServiceContainer.Current?.Resolve<IStatusBarService>();
                var statusMessage = "Creating FEA topology";
                // The null-forgiving operator does not guard anything: if no service is resolved,
                // this call throws, and the catch below wraps that exception.
                statusBarService!.ShowProgressBar(statusMessage, 5);

                // Topology is treated as good quality only when plate segment properties are not
                // supported.
                var isTopologyGoodQuality = !IsPlateSegmentPropertiesSupported(false);

                // In debug mode 3 only faces on the outer shell are kept, so the resulting model
                // contains the shell alone.
                if (_debugMode == 3)
                {
                    refFaces = refFaces.Where(rf => FeaGeometryHelper.IsFaceOnOuterShell(rf)).ToList();
                }

                // The default limits of plus or minus 1e9 leave Y and Z effectively unbounded
                // unless a caller narrows them.
                var geoModel = new FeaGeometryModel(refFaces, midshipHullForm, aftLimit, fwdLimit, minY, maxY, minZ, maxZ,
                    _isExtruding, hullformSurfaces, isTopologyGoodQuality, _isTryCatchSupportedInGeniE);

                statusBarService!.HideProgressBar(statusMessage);

                return geoModel;
            }

            catch (Exception e)
            {
                throw new Exception("Generating of FEA model failed. Please contact Contoso software support for assistance.", e);
            }
        }

        /// <summary>
        /// Get ref faces from structure part.
        /// </summary>
        /// <returns>List of ref faces.</returns>
        public List<RefFace> GetRefFacesFromStructuralPart()
        {
            // Once _testRoomArrangement is set, later calls reuse it and NeedToCreateCompartments
            // is not consulted again.
            var roomArrangement = _testRoomArrangement ?? GetGlobalModelCellTopology();

            if (roomArrangement == null)
            {
                throw new Exception("Geometry model is not generated sucessfully. Please contact Contoso software support for help.");
            }

            // The arrangement is cached before its face count is checked, so an arrangement with
            // no faces makes this call and every later call throw.
            _testRoomArrangement = roomArrangement;

            if (roomArrangement.Faces.Count == 0)
            {
                throw new Exception("Geometry model no surfaces.");
            }

            // ToList returns a new list, so callers can change it without affecting the
            // arrangement's own face collection.
            return roomArrangement.Faces.ToList();
        }

        /// <summary>
        /// Retrieves the refcelltopology associated with the global model.
        /// </summary>
        /// <returns>The refcelltopology associated with the global model.</returns>
        private RefCellTopology GetGlobalModelCellTopology()
        {
            // Unlike in GetFeaModel, a missing status bar service is tolerated here by the null
            // checks around the progress bar.
            var statusBarService = ServiceContainer.Current?.Resolve<IStatusBarService>();
            var workspacePart = GetWorkSpaceStructuralPart();

            // new room arrangement must be created?
            if (NeedToCreateCompartments(workspacePart))
            {
                // Start the progress bar
                if (statusBarService != null)
                {
                    statusBarService.ShowProgressBar("Creating 3d topology", 15);
                }

                // The freshly built topology is returned directly; this method does not store it
                // on the workspace part.
                var comps = GlobalGeometryAndRoomsService.GlobalGeometryAndRoomsService.Service.CreateIndependentCellTopology(workspacePart, _modelExtent);

                // Stop the progress bar
                if (statusBarService != null)
                {
                    statusBarService.HideProgressBar("Creating 3d topology");
                }
                return comps;
            }
            // When no rebuild is needed, the arrangement already attached to the geometry part is
            // returned.
            return workspacePart.GetGeometryPart().RoomArrangement;
        }

        /// <summary>
        /// Check if there is a need to create compartments.
        /// </summary>
        /// <returns>Returns true if the structural part has been modified since the rooms were last updated,
        /// if no room arrangement exists, or if non-watertight surfaces are missing from the room arrangement; false otherwise.</returns>
        private bool NeedToCreateCompartments(GeometryPartConceptModel structuralPart)
        {
            // The clauses are evaluated left to right and stop at the first true one, so the null
            // check on RoomArrangement runs before the last clause reads it. Example: if the part
            // has a surface whose IsWaterTight is false but every surface in the arrangement is
            // watertight, the arrangement is rebuilt. IsWaterTight.Value throws if a part surface
            // has no value set.
            return structuralPart.LastModified > structuralPart.RoomUpdated ||
                   structuralPart.GetGeometryPart().RoomArrangement == null ||
                   (structuralPart.Surfaces.Any(s => !s.IsWaterTight.Value) &&
                    structuralPart.GetGeometryPart().RoomArrangement.GeometryPart.Surfaces.All(s => s.IsWaterTight));
        }

        #endregion

        #region Write js code functions with parameters

        /// <summary>
        /// Writes the JsCode of every entry in FeaMaterials, in list order, inside one try block.
        /// </summary>
        public void WriteJsMaterials()
        {
            WriteJsGeneral("// Create material types");
            WriteJs_TryCatch_Start();

            foreach (var material in FeaMaterials)
            {
                WriteJsGeneral(material.JsCode);
            }
            WriteJs_TryCatch_End();
        }

        internal FeaMaterial MapFeaMaterial(ShipData.Plugin.Model.Material nhMaterial)
        {
            // Matches on the script name derived from the material name, and returns null when no
            // FeaMaterial has that name.
            var materialJsName = FeaModelHelper.GetGenieMaterialJsName(nhMaterial.Name);
            return FeaMaterials.Where(x => x.JsName == materialJsName).FirstOrDefault();
        }

        internal FeaMaterial MapFeaMaterial(int mId)
        {
            // An unknown id falls back to the dummy non-structural material, and the result is
            // null only if that dummy entry is also missing from the list.
            var result =  FeaMaterials.Where(x => x.NhId == mId).FirstOrDefault();
            return result ?? FeaMaterials.Where(x => x.JsName == FeaConstants.DummyMaterialName_NS).FirstOrDefault(); //mapping to this non-existing material will make the panel below the zero-thickness panel to be non-structural.
        }

        /// <summary>
        /// Writes the thicknesses already collected; MapFeaThickness writes any thickness added
        /// later at the point where it is first requested.
        /// </summary>
        internal void WriteJsThickness()
        {
            WriteJsGeneral("//");
            WriteJsGeneral("// Thickness used:");
            WriteJs_TryCatch_Start();
            foreach (var thickness in FeaThicknesses)
            {
                WriteJsGeneral(thickness.JsCode);
            }
            WriteJs_TryCatch_End();
        }

        internal FeaThickness MapFeaThickness(double thValueInMm)
        {
            // A negative value maps to the dummy 10 mm thickness entry, while zero goes through
            // the normal lookup below.
            if (thValueInMm < 0)
            {
                return FeaThicknesses.Where(x => x.JsName == FeaConstants.Dummy10mmThicknessName).FirstOrDefault();
            }

            // Thicknesses are identified by their script name, so two values that produce the same
            // name share one entry.
            var jsName = FeaModelHelper.GetGeniEThicknessJsName(thValueInMm);
            var fth = FeaThicknesses.Where(x => x.JsName == jsName).FirstOrDefault();
            if (fth == null)
            {
                // The new thickness definition is written at the current position in the script
                // and cached, so it comes before its first use and is written only once.
                fth = new FeaThickness(thValueInMm, jsName);
                WriteJsGeneral(fth.JsCode);
                FeaThicknesses.Add(fth);
            }
            return fth;
        }
        #endregion

        #region Other functions

        /// <summary>
        /// Write general js code into text file.
        /// </summary>
        /// <param name="code"></param>
        public void WriteJsGeneral(string code)
        {
            // Every generated line passes through here with one WriteLine per call, so a string
            // containing \n, such as the Analysis header, comes out as several lines.
            _txtStream.WriteLine(code);
        }

        internal void WriteJsFeaModelExportingSummary()
        {
            // The model's summary text is followed by the code that prints the collected try/catch
            // errors.
            WriteJsGeneral(GeoModel.ExportingSummary);
            WriteJsPrintGeniETryCatchErrorArray();
        }
        internal void WriteJsExportFinishing()
        {
            // Removes guide geometry and the dummy zero-thickness object, and writes Save only for
            // tool versions that support it.
            WriteJs_TryCatch_Start();
            WriteJsGeneral("CleanGuideGeometry();");
            WriteJsGeneral("Delete(" + FeaConstants.DummyZeroThicknessName + ");");
            if (IsGenieVersionLaterOrEqual(FeaConstants.MinGenieVersion_Saving))
            {
                WriteJsGeneral("Save();");
            }
            WriteJs_TryCatch_End();
        }

        internal void WriteJs_TryCatch_Start()
        {
            // When try/catch is not supported, nothing is written and the code between a Start/End
            // pair runs unwrapped.
            if (_isTryCatchSupportedInGeniE)
            {
                WriteJsGeneral(FeaGeoModelConstants.GenieTryCatchStart);
            }
        }

        internal void WriteJs_TryCatch_End()
        {
            if (_isTryCatchSupportedInGeniE)
            {
                WriteJsGeneral(FeaGeoModelConstants.GenieTryCatchEnd);
            }
        }

        /// <summary>
        /// Validates the boundary condition inputs when boundary conditions are to be exported for a global model.
        /// </summary>
        /// <returns>Returns true if the validations are true, false otherwise</returns>
        private bool DataValidation_ExportBoundaryCondition()
        {
            // Validation is skipped, and succeeds, when boundary conditions are not included or
            // the model is local.
            if ((!_feAnalysis.Extrude.IncludeBoundaryCondition) || _isLocalModel)
            {
                return true;
            }

            string errorMessages = string.Empty;
            // Each input counts as missing only when both the value and its default are empty.
            // Example: with no MoI and no area, the logged message is "Boundary condition is not
            // exported due to missing inputs: B.C./End beam MOI; B.C./End beam area; ".
            if (string.IsNullOrEmpty(_feAnalysis.BoundaryConditions.EndBeamProperty.MoI) && string.IsNullOrEmpty(_feAnalysis.BoundaryConditions.EndBeamProperty.MoIDefault))
            {
                errorMessages += "B.C./End beam MOI; ";
            }
            if (string.IsNullOrEmpty(_feAnalysis.BoundaryConditions.EndBeamProperty.Area) && string.IsNullOrEmpty(_feAnalysis.BoundaryConditions.EndBeamProperty.AreaDefault))
            {
                errorMessages += "B.C./End beam area; ";
            }
            if (string.IsNullOrEmpty(_feAnalysis.BoundaryConditions.NeutralAxis.y) && string.IsNullOrEmpty(_feAnalysis.BoundaryConditions.NeutralAxis.yDefault))
            {
                errorMessages += "B.C./Neutral Axis y; ";
            }
            if (string.IsNullOrEmpty(_feAnalysis.BoundaryConditions.NeutralAxis.z) && string.IsNullOrEmpty(_feAnalysis.BoundaryConditions.NeutralAxis.zDefault))
            {
                errorMessages += "B.C./Neutral Axis z; ";
            }

            if (!string.IsNullOrEmpty(errorMessages))
            {
                errorMessages = "Boundary condition is not exported due to missing inputs: " + errorMessages;
                LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, errorMessages, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Both checks run independently and their messages are joined into a single log entry; the
        /// result is true only when neither check added text.
        /// </summary>
        internal bool ValidateModelExtent()
        {
            string msg = string.Empty;

            if (string.IsNullOrEmpty(_feAnalysis.GeneralSettings.ModelExtent.aft) || string.IsNullOrEmpty(_feAnalysis.GeneralSettings.ModelExtent.fwd))
            {
                msg += "Model extent under 'General Settings' tab is not properly defined. ";
            }

            // Equal ends also fail: aft 1000 mm with fwd 1000 mm gives a model of zero length and
            // is rejected.
            if (_aftModelExtInmm >= _fwdModelExtInmm)
            {
                msg += "Model aft end x position value is larger than fwd end.";
            }

            if (!string.IsNullOrEmpty(msg))
            {
                LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, msg, true);
            }

            return string.IsNullOrEmpty(msg);
        }

        /// <summary>
        /// Get Cs part by name.
        /// </summary>
        /// <param name="csPartName">Cs part name, looks like "WithBottom-Cross Section 0".</param>
        /// <returns>Found Cs part, or null if cannot be found.</returns>
        public CrossSectionPart GetCsPartByName(string csPartName)
        {
            // Returns the first child whose name matches exactly, with case-sensitive string
            // equality, or null when none matches.
            var pluginContainer = GetPluginWorkspace();
            CrossSectionPart retCsPart = null;
            foreach (var concept in pluginContainer.Children)
            {
                var csPart = concept as CrossSectionPart;
                if ((csPart != null) && (csPart.Name == csPartName))
                {
                    retCsPart = concept as CrossSectionPart;
                    break;
                }
            }
            return retCsPart;
        }

        /// <summary>
        /// Rebuilds FeaPlates from the structural panels: faces are assigned to panels that are not
        /// on the outer shell as the loop goes, and outer-shell panels are handled afterwards in
        /// one batch.
        /// </summary>
        internal void SetUpFeaPlateList(List<FeaFace> feaFaceCandis, bool mirror = true, bool skipHullSeams = false)
        {
            if (!IsPlateSegmentPropertiesSupported(false))
            {
                // This early return leaves FeaPlates as it was, because the list is cleared only
                // below.
                return; //if "plate segment properties" not supported, no need to set up plate property: everything are dummy plate received by oldest Genie.
            }

            var stPanels = GetPanels(); //2022-10-16: refactored to  solve the double panel issue occurs due to knuckle radius.
            var panelHasNoRefFace = new List<Panel>();
            // Collects every FeaFace already given to a plate, so that each face goes to at most
            // one plate among the panels that are not on the outer shell.
            var countedFeaFaces = new List<FeaFace>();

            FeaPlates.Clear();
            // The sections found are written to the script here, before any plate that uses them.
            SetFeaSectionList(stPanels);

            //write beam sections found to the js file.
            FeaSections.ForEach(x => WriteJsGeneral(x.JsCode));

            //divide panels to with/without ref faces
            var outershellPanels = new List<Panel>();
            // Sorting by a bool in descending order puts panels that have scantling objects first,
            // so they claim shared faces before the other panels.
            stPanels = stPanels.OrderByDescending(p => p.HasScantlingsObjects).ToList();            
            foreach (var stPanel in stPanels)
            {
                if (stPanel.RefSurfaces.Count == 0)
                {
                    panelHasNoRefFace.Add(stPanel);
                }
                else
                {
                    // A panel counts as outer shell when any one of its reference surfaces lies on
                    // the outer shell.
                    var isNotOutershellPanel = !stPanel.RefSurfaces.Any(x => FeaGeometryHelper.IsFaceOnOuterShell(x.Surface, _isExtruding));

                    if (isNotOutershellPanel)
                    {
                        //this panel is either between web and girder or across bulkheads
                        var feaFacesOnPanel = feaFaceCandis.Where(x => !countedFeaFaces.Contains(x) &&
                            x.FeaFaceType !=EnumFeaFaceType.Extended //Extended faces are not usually on a panel
                        ).ToList();

                        //2022: When using midshipsection surface, curved web attached to the 1st deck is off with a tiny
                        // but visible extent cirmferencially away from the shell..The hullform thickness offset only cannot solve this.
                        //To solve this issue, will check the SS coordinates of the feaface that can be aligned to this surface.
                        var planePanelGroups = GetPlanePanelGroups(feaFacesOnPanel, stPanel.RefSurfaces);

                        // A panel that no candidate face aligns with is handled as a panel without
                        // reference faces.
                        if (planePanelGroups.Count == 0)
                        {
                            panelHasNoRefFace.Add(stPanel);
                            continue;
                        }

                        //create multiple fea plates for this panel according to the number of planes.
                        var idx = 0;
                        foreach (var planePanelGroup in planePanelGroups)
                        {
                            //below fea plate search follows the original logic
                            var fp = GetFeaPlateFromPanel(stPanel, planePanelGroup, idx, false);
                            ++idx;
                            // The faces are recorded straight away, so panels later in the loop
                            // cannot take them again.
                            countedFeaFaces.AddRange(fp.FeaFaces);
                            FeaPlates.Add(fp);
                        }
                    }
                    else
                    {
                        outershellPanels.Add(stPanel);
                    }
                }

            } //end of panel for loop.

            // Outer-shell panels are processed only after all other panels, and the mirror flag is
            // passed on to that step.
            if (outershellPanels.Count > 0)
            {
                AddFeaPlatesFromOutershellPanelToPlatelist(outershellPanels, mirror);
            }
        }
        #endregion
    }
}
