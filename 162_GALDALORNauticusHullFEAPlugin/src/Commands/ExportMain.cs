/*
 * Turns one FE analysis setup and the current plugin workspace into a GeniE JavaScript model
 * script plus a plain-text geometry listing. The constructor reads the analysis settings once into
 * flags and model extents; the validators are chained before exporting.
 * WriteJsGeneralGenieInformation and WriteJs_3dModel then emit script sections in a fixed order.
 * Set-up methods fill the shared Fea lists (materials, sets, structure types, plates) that later
 * write calls read back. The text streams are fields that the write methods close when they
 * finish, so each stream serves one export pass.
 */
namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Windows.Media;
    using OBBEBEX.One.Geometry;
    using OBBEBEX.Sigma.ApplicationCore;
    using OBBEBEX.Sigma.ModelCore;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.RefGeometry;
    using GALDALOR.Commons.StructuralModel.Model;
    using GALDALOR.Commons.SurfaceConcepts;
    using GALDALOR.Commons.SurfaceGeometry;
    using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
    using GALDALOR.Commons.StructuralModelConcept;
    using GALDALOR.Nauticus.FrameTable.Plugin.Model;
    using GALDALOR.Nauticus.Hull.CsisModel;
    using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology;
    using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
    using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
    using GALDALOR.Nauticus.Hull.Model;
    using GALDALOR.Nauticus.ShipData.Plugin.Model;
    using YZGrid = GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.YZGrid;
    using System.Drawing;
    using System.Windows.Media.Media3D;
    using System.Windows.Forms;
    using Point = OBBEBEX.One.Geometry.Point3D;
    using System.Windows.Threading;

    public partial class ExportMain
    {
        #region Protected Fields
        /// <summary>
        /// Optional; stays null when the constructor is called without a dispatcher.
        /// </summary>
        protected Dispatcher _dispatcher;
        protected FEAnalyses _feAnalyses;
        protected FEAnalysis _feAnalysis;
        /// <summary>
        /// WriteJs_3dModel flushes and disposes this stream as its last step, so it must be open
        /// before that call and cannot be written to afterwards.
        /// </summary>
        protected StreamWriter _txtStream = null;
        protected GenieJsHelper _genieJs;
        /// <summary>
        /// Used only by WriteGeometryToTxt, whose using block disposes it when writing ends,
        /// whether or not an exception occurs.
        /// </summary>
        protected StreamWriter _txt_nh_stream = null;
        protected RefCellTopology _testRoomArrangement = new RefCellTopology();
        protected string _jsFileName;
        protected string _txt_nh_FileName = null;
        protected string _gnxFilePath;
        protected string _workspaceRelativePath;
        protected string _workspacePath;
        protected Stream _jsFileStream = null;
        protected Stream _txt_nh_FileStream = null;
        /// <summary>
        /// Fixed in the constructor by comparing the GeniE version with
        /// FeaConstants.MinGenieVersion_TryCatch.
        /// </summary>
        protected bool _isTryCatchSupportedInGeniE;
        protected List<Surface> _hullFormSurfaces { get; set; } = new List<Surface>();

        /// <summary>
        /// Aft/fwd model limits along X, kept in both millimetres and metres. SetModelExtent starts
        /// them at ±1e9 and overwrites them only when both aft and fwd settings are given.
        /// </summary>
        protected double _aftModelExtInmm;
        protected double _fwdModelExtInmm;
        protected double _aftModelExtInM;
        protected double _fwdModelExtInM;
        /// <summary>
        /// Bulkhead X positions in metres, read from the BHDPosition frame strings.
        /// </summary>
        protected double _aftMostBhdXInM;
        protected double _aftTargetBhdXInM;
        protected double _fwdTargetBhdXInM;
        protected double _fwdMostBhdXInM;
        /// <summary>
        /// Display strings such as "12345.679 mm"; they stay null unless both aft and fwd extents
        /// are set.
        /// </summary>
        protected string _aftExtInmmStr, _fwdExtInmmStr;
        /// <summary>
        /// Y/Z limits in metres. A setting that does not parse leaves the side unbounded at ±1e9.
        /// </summary>
        protected double _modelExtMinY_InM;
        protected double _modelExtMaxY_InM;
        protected double _modelExtMinZ_InM;
        protected double _modelExtMaxZ_InM;
        protected int _hullFormCurvePointsNo;
        protected double _hullFormCurveDistance;

        protected int _debugMode;
        /// <summary>
        /// Worked out from the model-type setting. A type matching neither option leaves both
        /// false, and WriteJs_3dModel then takes the cargo-hold boundary-condition branch.
        /// </summary>
        protected bool _isGlobalModel, _isLocalModel;
        protected bool _isModelMirrored;
        protected string _genieWorkspaceName;

        /// <summary>
        /// Box in metres built by SetModelExtent. For a global model it spans all X; otherwise it
        /// spans the aft/fwd extents.
        /// </summary>
        protected BoundingBox _modelExtent = new BoundingBox();
        #endregion
        public string JsFileFullPath { get; set; }
        public string TxtNhFileFullPath { get; set; }
        public Process GenieProcess { get; set; }
        public FeaGeometryModel GeoModel { get; set; }
        /// <summary>
        /// The Fea lists are shared between Set* methods that fill them and WriteJs* methods that
        /// turn their entries into script. FeaMaterials also gains the dummy material in
        /// WriteJsCreateDummyProperties.
        /// </summary>
        public List<FeaMaterial> FeaMaterials { get; set; } = new List<FeaMaterial>();
        public List<FeaSection> FeaSections { get; set; } = new List<FeaSection>();
        public List<FeaOpeningTemplate> FeaOpeningTemplates { get; set; } = new List<FeaOpeningTemplate>();
        public List<FeaThickness> FeaThicknesses { get; set; } = new List<FeaThickness>();
        public List<FeaPlate> FeaPlates { get; set; } = new List<FeaPlate>();
        public List<FeaSet> FeaSets { get; set; } = new List<FeaSet>();
        public List<FeaStructureType> FeaStructureTypes { get; set; } = new List<FeaStructureType>();
        /// <summary>
        /// True when the extrude settings select either the cross-section or the
        /// transverse-bulkhead mode.
        /// </summary>
        protected bool _isExtruding = false;

        /// <summary>
        /// The model-type flags must be set before SetModelExtent runs, because it reads
        /// _isGlobalModel to decide the X range of _modelExtent.
        /// </summary>
        public ExportMain(FEAnalysis feAnalysis, Dispatcher dispatcher = null)
        {
            _dispatcher = dispatcher;
            _feAnalysis = feAnalysis;
            _isExtruding = (_feAnalysis.Extrude.IsExtrudingModeCrossSection || feAnalysis.Extrude.IsExtrudingModeTrvBhd);
            _debugMode = _feAnalysis.GeneralSettings.DebugMode;
            // Both sides are upper-cased, so the match ignores case; index 1 is the global type
            // and index 2 the local type.
            _isGlobalModel = (feAnalysis.GeneralSettings.TypeOfModel.ToUpper() == FeaConstants.ModelTypeOptions[1].ToUpper());
            _isLocalModel = (feAnalysis.GeneralSettings.TypeOfModel.ToUpper() == FeaConstants.ModelTypeOptions[2].ToUpper());
            _isTryCatchSupportedInGeniE = IsGenieVersionLaterOrEqual(FeaConstants.MinGenieVersion_TryCatch);
            _genieJs = new GenieJsHelper();

            // These steps fill the extents, curve control and material list that validation and
            // script writing read later.
            SetGenieGnxName();
            SetModelExtent();
            SetHullFormCurveControl();
            SetFeaMaterialList();
        }

        public GALDALOR.Commons.Plugin.Storage.Interfaces.IPluginStorageService GetPluginStorageService()
        {
            return ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Storage.Interfaces.IPluginStorageService>();
        }

        /// <summary>
        /// The `as` cast yields null when the current workspace is not a PluginWorkspace.
        /// </summary>
        public PluginWorkspace GetPluginWorkspace()
        {
            return ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>()
                .CurrentWorkspace as PluginWorkspace;
        }

        /// <summary>
        /// Returns the first ShipData child, or null if the workspace has none.
        /// </summary>
        public ShipData GetShipModel()
        {
            return GetPluginWorkspace().Children.OfType<ShipData>().FirstOrDefault();
        }

        public GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads GetGirderAndBhds()
        {
            return GetPluginWorkspace().Children.OfType<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();
        }

        internal bool Validate3dExporting()
        {
            // The && chain stops at the first failing check. For example, a missing 3D model means
            // the workspace path, peak bulkheads and data are not checked, and their messages are
            // not logged.
            return (Validate3dModel() && ValidateWorkspacePath() && ValidatePeakBhdPostions() && ValidateData());
        }

        internal bool ValidateData()
        {
            // An already opened GeniE workspace makes validation fail before the
            // boundary-condition data check runs.
            if (IsGenieWorkspaceOpened())
                return false;

            return DataValidation_ExportBoundaryCondition();
        }

        /// <summary>
        /// A missing structural part or one without surfaces is an error. Having no outer-shell
        /// surface is an error only for a global model; any other model type only gets a warning
        /// and still passes.
        /// </summary>
        internal bool Validate3dModel()
        {
            var noIssues = true;

            var workspaceStructurePart = GetWorkSpaceStructuralPart();

            // GetWorkSpaceStructuralPart returns null when the workspace has no StructuralPart, so
            // both cases are caught here.
            if (workspaceStructurePart == null || workspaceStructurePart.Surfaces.Count == 0)
            {
                string message = "3d model is not found.";
                GALDALOR.Commons.Plugin.Service.LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, message, true);
                noIssues = false;
                return noIssues;
            }

            List<Surface> surfaces = workspaceStructurePart.Surfaces.Select(x => x.Surface).ToList();

            var outerShellSurfaceCount = surfaces.Where(x => x.FunctionType == EnumSurfaceFunctionType.OUTERSHELL).Count();

            if (outerShellSurfaceCount == 0)
            {
                if (_isGlobalModel)
                {
                    string message = "Global model is not exported as no surface is defined as 'Outer shell' in 3d model.";
                    GALDALOR.Commons.Plugin.Service.LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, message, true);
                    noIssues = false;
                    return noIssues;
                }
                else
                {
                    string message = "No surface is defined as 'Outer shell' in 3d model. This may lead to errors in exporting.";
                    GALDALOR.Commons.Plugin.Service.LogService.WarningMessage(Constants.LogServiceFEManagerCategory, message, true);
                }
            }

            return noIssues;
        }

        internal bool ValidatePeakBhdPostions()
        {
            double hullFormAft = 0;
            double hullFormFwd = 0;
            bool validated = true;

            // Only a model that is global and not local is checked; every other case passes
            // unchanged.
            if (!_isGlobalModel || _isLocalModel)
                return validated;

            var hullFormSurfaces = GetHullFormSurfaces();
            // The hull-form limits come back in metres and are scaled by 1000 below to compare
            // with the millimetre extents, using Tolerance.Snap as slack. Example: a hull aft end
            // at 5.0 m gives 5000 mm, and an aft extent of 4990 mm fails if the snap tolerance is
            // below 10.
            GetMidHullFormLimits(ref hullFormAft, ref hullFormFwd, hullFormSurfaces, false); // in metre

            if (hullFormAft * 1000 > _aftModelExtInmm + Tolerance.Snap)
            {
                GALDALOR.Commons.Plugin.Service.LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, "Aft end position is not valid. Please try another value closer to midship.", true);
                validated = false;
            }
            // Both ends are checked independently, so both error messages can appear in one call.
            if (hullFormFwd * 1000 < _fwdModelExtInmm - Tolerance.Snap)
            {
                GALDALOR.Commons.Plugin.Service.LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, "Forward end position is not valid. Please try another value closer to midship.", true);
                validated = false;
            }
            return validated;
        }

        /// <summary>
        /// Runs after the general GeniE information has been written. Structure types and sets are
        /// created before the inner faces are written, and faces are assigned to them only after
        /// that code exists. Plate-based set membership comes after the plate scantlings.
        /// </summary>
        internal  void WriteJs_3dModel()
        {
            // The hull-form V curves are reset before the hull form is written so that it does not
            // pick up inner structure.
            GeoModel.ResetHullformVCurvesToAvoidInnerStructure();

            WriteJsHullform();
            SetFeaStructureTypes();
            FeaStructureTypes.ForEach(fst => WriteJsGeneral(fst.GetJsCode_CreateStructureType()));
            SetFeaSets();
            FeaSets.ForEach(fs => WriteJsGeneral(fs.GetJsCode_CreateSet(false)));
            // Fills FeaPlates from the middle inner faces. WriteJsScantling_InnerPlates and the
            // set plate assignments depend on this list.
            SetUpFeaPlateList(GeoModel.MiddleInnerFaces, _isModelMirrored, false);
            WriteJsHoleProfiles();
            WriteJsScantling_OuterShells();
            // A global model writes the global inner-face code; every other model writes only the
            // middle part.
            if (_isGlobalModel)
                WriteJsGeneral(GeoModel.GlobalInnerFacesJsCode);
            else
                WriteJsGeneral(GeoModel.MiddleInnerFacesJsCode);

            FeaStructureTypes.ForEach(fst => WriteJsGeneral(fst.GetJsCode_AddFeaFaces()));
            FeaSets.ForEach(fs => WriteJsGeneral(fs.GetJsCode_AddFeaFaces()));

            if (_isLocalModel)
                WriteJsBoundaryConditions_LocalModel();
            else
                WriteJsBoundaryConditions_CargoHold();

            WriteJsWetSurface_3d();
            WriteJsHgla();
            WriteJsScantling_InnerPlates();
            FeaSets.ForEach(fs => WriteJsGeneral(fs.GetJsCode_AddFeaPlates()));

            WriteJsHullSideBeamLimitedBySlantedInnerPlate();

            // The snapping set-up is computed first and then passed in, so the stiffener script
            // matches the snapped positions.
            var snappedStiffeners = SetupStiffenerSnapping();
            WriteJsSnappedStiffener(snappedStiffeners);
            WriteJsDivideStiffenerByWeatherDecks();

            // Only export face joining code if plate segment properties are not supported
            if (!IsPlateSegmentPropertiesSupported(false))
                WriteJsGeneral(GeoModel.GetFaceJoiningCode());

            WriteJsIncludeCopiesInSet();
            WriteJsMeshOption();

            WriteJsExportFinishing();
            WriteJsFeaModelExportingSummary();

            // Closing the stream here ends the export pass; any later write to _txtStream would
            // fail.
            _txtStream.Flush();
            _txtStream.Dispose();
        }
        
        /// <summary>
        /// Wraps each ShipData material in a FeaMaterial, in list order. Without ShipData the list
        /// stays empty except for the dummy material added later.
        /// </summary>
        private void SetFeaMaterialList()
        {
            var shipData = ((PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>()
                .CurrentWorkspace).Children.OfType<ShipData>().FirstOrDefault();

            if (shipData == null)
                return;

            var materials = shipData.Materials.MaterialList;

            for (int i = 0; i < materials.Count; i++)
                FeaMaterials.Add(new FeaMaterial(materials[i]));
        }

        /// <summary>
        /// Set the model aft/fwd extents (in mm) from the general settings, together with the bulkhead positions
        /// and the Y/Z extents of the model
        /// </summary>
        private void SetModelExtent()
        {
            // ±1e9 stands for an unbounded side and is used for every extent that is not given.
            var frameConverter = new XPositionStringHelper();
            var largeNumber = 1e9;
            _aftModelExtInmm = -largeNumber;
            _fwdModelExtInmm = largeNumber;
            _aftModelExtInM = -largeNumber;
            _fwdModelExtInM = largeNumber;

            var generalSettings = _feAnalysis.GeneralSettings;

            // Both strings must be non-empty; if either is empty, neither end is taken and the X
            // extents stay at ±1e9.
            if (!string.IsNullOrEmpty(generalSettings.ModelExtent.aft) && !string.IsNullOrEmpty(generalSettings.ModelExtent.fwd))
            {
                var aftValInmmX = frameConverter.ConvertFromFrameNoToDoubleInmm(generalSettings.ModelExtent.aft);
                var fwdValInmmX = frameConverter.ConvertFromFrameNoToDoubleInmm(generalSettings.ModelExtent.fwd);
                SetModelExtent_AftFwd(aftValInmmX, fwdValInmmX);
            }

            // Frame strings are converted to millimetres and divided by 1000. Unlike the extents,
            // these are read without an empty check.
            _aftMostBhdXInM = frameConverter.ConvertFromFrameNoToDoubleInmm(generalSettings.BHDPosition.aftMost) / 1000;
            _aftTargetBhdXInM = frameConverter.ConvertFromFrameNoToDoubleInmm(generalSettings.BHDPosition.aftTarget) / 1000;
            _fwdTargetBhdXInM = frameConverter.ConvertFromFrameNoToDoubleInmm(generalSettings.BHDPosition.fwdTarget) / 1000;
            _fwdMostBhdXInM = frameConverter.ConvertFromFrameNoToDoubleInmm(generalSettings.BHDPosition.fwdMost) / 1000;

            // Y-extent
            if (double.TryParse(generalSettings.ModelExtent.minY, out double y1))
                _modelExtMinY_InM = y1 / 1000;
            else
                _modelExtMinY_InM = -largeNumber;

            if (double.TryParse(generalSettings.ModelExtent.maxY, out double y2))
                _modelExtMaxY_InM = y2 / 1000;
            else
                _modelExtMaxY_InM = largeNumber;

            // Z-extent
            if (double.TryParse(generalSettings.ModelExtent.minZ, out double z1))
                _modelExtMinZ_InM = z1 / 1000;
            else
                _modelExtMinZ_InM = -largeNumber;

            if (double.TryParse(generalSettings.ModelExtent.maxZ, out double z2))
                _modelExtMaxZ_InM = z2 / 1000;
            else
                _modelExtMaxZ_InM = largeNumber;

            // Get the aft and fwd

            double minAft, maxFwd;

            // A global model keeps the whole hull length in the box regardless of the aft/fwd
            // settings.
            if (_isGlobalModel)
            {
                minAft = -largeNumber;
                maxFwd = largeNumber;
            }
            else
            {
                // For a non-global model the box uses _aftModelExtInM/_fwdModelExtInM. These keep
                // the unbounded defaults when the aft or fwd string is empty, because
                // SetModelExtent_AftFwd was never called.
                minAft = _aftModelExtInM;
                maxFwd = _fwdModelExtInM;
            }

            // The two points are the min and max corners. Y and Z always use the parsed or
            // unbounded limits.
            _modelExtent = new BoundingBox(new List<Point>
                {
                    new Point(minAft, _modelExtMinY_InM, _modelExtMinZ_InM),
                    new Point(maxFwd, _modelExtMaxY_InM, _modelExtMaxZ_InM)
                });
        }

        /// <summary>
        /// Stores both units and the display strings. Example: 12345.6789 mm gives "12345.679 mm"
        /// and 12.3456789 m.
        /// </summary>
        private void SetModelExtent_AftFwd(double aftValInmm, double fwdValInmm)
        {
            _aftModelExtInmm = aftValInmm;
            _fwdModelExtInmm = fwdValInmm;
            _aftExtInmmStr = _aftModelExtInmm.ToString("0.###") + " mm";
            _fwdExtInmmStr = _fwdModelExtInmm.ToString("0.###") + " mm";
            _aftModelExtInM = _aftModelExtInmm / 1000;
            _fwdModelExtInM = _fwdModelExtInmm / 1000;
        }

        /// <summary>
        /// Base versions are no-ops that report success; derived exporters are expected to override
        /// them.
        /// </summary>
        public virtual bool WriteJsFile()
        {
            return true;
        }

        /// <summary>
        /// _txt_nh_stream must already be assigned. It lists, for each panel, its surfaces with
        /// curve point counts and end points, the faces and edges, the plate areas, and then the
        /// seams, followed by the reference faces. Coordinates use up to six decimals.
        /// </summary>
        public virtual bool WriteGeometryToTxt()
        {
            using (_txt_nh_stream)
            {
                using (new InitializationScope(true))
                {
                    var statusBarService = ServiceContainer.Current?.Resolve<IStatusBarService>();
                    string caption = "Writing NH geometry statistics";
                    // The progress bar is hidden on both the success and the failure path, so it
                    // is not left on screen.
                    statusBarService.ShowProgressBar(caption, 5);

                    try
                    {
                        // Panel membership
                        var panels = GetPanels();

                        foreach (var panel in panels)
                        {
                            _txt_nh_stream.WriteLine("Panel: " + panel.Name);

                            foreach (var refSurface in panel.RefSurfaces)
                            {
                                _txt_nh_stream.WriteLine("Surface: " + refSurface.Surface.Name);
                                
                                foreach (var cRef in refSurface.Surface.CurveReferences)
                                {
                                    // Only the first and last curve points are written, as the
                                    // curve's ends.
                                    _txt_nh_stream.WriteLine("Curve: " + cRef.CurveName + " NrPts: " + cRef.Curve.CurvePoints.Count + " Ends: "
                                        + cRef.Curve.CurvePoints[0].Point3D.ToString("0.######") + " -> " + cRef.Curve.CurvePoints[cRef.Curve.CurvePoints.Count-1].Point3D.ToString("0.######"));
                                }

                                foreach (var face in refSurface.Surface.Faces)
                                {
                                    _txt_nh_stream.WriteLine("Face: " + face.Name);

                                    foreach (var edge in face.Edges)
                                    {
                                        _txt_nh_stream.WriteLine("Edge: " + edge.Name + " " + edge.Start.Point.Point3D.ToString("0.######") + " -> "
                                            + edge.End.Point.Point3D.ToString("0.######"));
                                    }
                                }

                            }

                            foreach (var plateGroup in panel.PlateGroups)
                            {
                                foreach (var plate in plateGroup.Plates)
                                {
                                    _txt_nh_stream.WriteLine("Plate: " + plate.Name + " Area: " + plate.GetArea().ToString("0.####"));
                                }
                            }

                            // Seams
                            foreach (var plateGroup in panel.PlateGroups)
                            {
                                // Only GeneralPlateGroup plate groups contribute seams; other
                                // plate-group kinds are skipped.
                                if (plateGroup is GeneralPlateGroup pg)
                                {
                                    foreach (var p in pg.Seams)
                                    {
                                        _txt_nh_stream.WriteLine("Seam: " + p.Name + " " + p.StartPoint.ToString("0.######") + " -> " + p.EndPoint.ToString("0.######"));
                                    }
                                }
                            }
                        }

                        // RefFaces
                        var refFaces = GetRefFacesFromStructuralPart();

                        foreach (var refFace in refFaces)
                        {
                            foreach (var face in refFace.Faces)
                            {
                                _txt_nh_stream.WriteLine("RefFace: " + face.Name);

                                foreach (var edge in face.Edges)
                                {
                                    _txt_nh_stream.WriteLine("Edge: " + edge.Name + " " + edge.Start.Point.Point3D.ToString("0.######") + " -> "
                                        + edge.End.Point.Point3D.ToString("0.######"));
                                }
                            }
                        }

                        statusBarService.HideProgressBar(caption);
                        return true;
                    }
                    catch (Exception e)
                    {
                        statusBarService.HideProgressBar(caption);
                        LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, e.Message, true);
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Default hooks for derived commands: always executable, and nothing happens on execute.
        /// </summary>
        public virtual bool CanExecute()
        {
            return true;
        }

        public virtual void Execute() { }

        /// <summary>
        /// Builds a CsisShip from three workspace concepts, checked in order: ShipData, FrameTable,
        /// CompAndLoads. The first missing one throws a NullReferenceException naming it.
        /// </summary>
        internal GALDALOR.Nauticus.Hull.CsisModel.CsisShip GetCsisShip()
        {
            var ws = (CompositeConcept)GetPluginWorkspace();
            var shipData = ws.Children.OfType<ShipData>().FirstOrDefault();
            if (shipData == null)
            {
                throw (new NullReferenceException("Ship Data not found in Workspace"));
            }

            var frConcept = ws.Children.OfType<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            if (frConcept == null)
            {
                throw (new NullReferenceException("Frame Table not found in Workspace"));
            }

            var compsVcgs = ws.Children.OfType<GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model.CompAndLoads>().FirstOrDefault();
            if (compsVcgs == null)
            {
                throw (new NullReferenceException("Compartment and Loads not found in Workspace"));
            }

            // The ship is keyed by the vessel id from the ShipData, then filled with ship data,
            // frame table and compartments.
            var ship = new CsisShip(shipData.CsisShipData.VesselId);

            ship.SetShipData(shipData.CsisShipData);
            ship.SetFrameTable(frConcept.CsisFrameTable);
            ship.SetCompAndLoads(compsVcgs.CsisShip.CompAndLoads);

            return ship;
        }

        /// <summary>
        /// Throws when there is no workspace, but returns null when there is a workspace without a
        /// StructuralPart.
        /// </summary>
        internal StructuralPart GetWorkSpaceStructuralPart()
        {
            var ws = (CompositeConcept)GetPluginWorkspace();

            if (ws == null)
            {
                throw (new NullReferenceException("Workspace not found."));
            }

            // This returns null when the workspace has no StructuralPart.
            var structuralPart = ws.Children.OfType<StructuralPart>().FirstOrDefault();

            return structuralPart;
        }

        /// <summary>
        /// Writes the script preamble in a dependency order: helper functions first, then settings,
        /// mesh control and properties, then frame table and grid data, and finally the special
        /// structure types.
        /// </summary>
        public void WriteJsGeneralGenieInformation(double aftEnd, double fwdEnd, bool includeHgla)
        {
            InjectGenieJsFunctions();
            WriteJsBasicSettings(includeHgla); // write after TryCatch functions have been inserted (WriteJsBasicSettings introduces function) 
            WriteJsMeshControl();
            WriteJsMaterials();
            WriteJsCreateDummyProperties();
            WriteJsShearConnections();
            // The aft/fwd ends passed in limit the frame-table output.
            WriteJsFrameTable(aftEnd, fwdEnd);
            WriteJsYZGrid();
            WriteJsNonWtType();
            WriteJsNonStructureType();
        }

        /// <summary>
        /// Writes one dummy material and zero and 10 mm dummy thicknesses inside a try/catch block.
        /// They are then registered in the shared lists so later steps can refer to them by name.
        /// </summary>
        private void WriteJsCreateDummyProperties()
        {
            var dummyMaterial = new FeaMaterial(FeaConstants.DummyMaterialName_NS, 355, 0, -1, false);
            var dummyZeroThickness = new FeaThickness(0, FeaConstants.DummyZeroThicknessName);
            var dummy10mmThickness = new FeaThickness(10, FeaConstants.Dummy10mmThicknessName);
            WriteJsGeneral("// Dummy material and thickness properties");
            WriteJs_TryCatch_Start();

            WriteJsGeneral(dummyMaterial.JsCode);
            WriteJsGeneral(dummyZeroThickness.JsCode);
            WriteJsGeneral(dummy10mmThickness.JsCode);

            // Added only after their script has been written, so the lists match what the script
            // defines.
            FeaMaterials.Add(dummyMaterial);
            FeaThicknesses.Add(dummyZeroThickness);
            FeaThicknesses.Add(dummy10mmThickness);

            WriteJs_TryCatch_End();
        }
    }
}
