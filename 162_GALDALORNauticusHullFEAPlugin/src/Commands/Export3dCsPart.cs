/*
 * Generates a JS model script for one loaded cross-section part. In cross-section mode the part's
 * faces are extruded to the model extent. In bulkhead mode the longitudinal faces are split at a
 * transverse bulkhead and the bulkhead plates are copied to other bulkhead positions. Execute or
 * ExecuteSync loads the part into _csPart, then GenerateJs_Cspart builds GeoModel, maps panels to
 * FeaPlates and writes the script in a fixed order. The instance lists carry state between these
 * steps: _longFaces, filled while faces are split or extended, decides which plates go to
 * _longPlates (boundary conditions) and which go to _platesToBeCopied (bulkhead copies), so face
 * processing must finish before ResetShortFaceOnLongPanel runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Threading;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using Panel = GALDALOR.Commons.StructuralModel.Model.Panel;
using FeaHelpers = GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    /// <summary>
    /// Export command for a single cross-section part; the lists below are filled in sequence by
    /// GenerateJs_Cspart and its helpers and read by the later writing steps.
    /// </summary>
    public class Export3dCsPart : ExportMain
    {
        /// <summary>
        /// Loaded part read by every later step; it is null until Execute or ExecuteSync loads it,
        /// and WriteJsFile stops with an error while it is null.
        /// </summary>
        private CrossSectionPart _csPart;
        /// <summary>
        /// Scantling panels of the part's general 3D panels; InitializePlatelist maps these first,
        /// so they claim faces before transverse panels do.
        /// </summary>
        private List<Panel> _longPanels = new List<Panel>();
        /// <summary>
        /// Transverse bulkhead panels; filled only by SetupGenieModelForTrvsBhd, so this list stays
        /// empty in cross-section mode.
        /// </summary>
        private List<Panel> _trvsPanels = new List<Panel>();
        /// <summary>
        /// Union of longitudinal and transverse panels, used for the section list and for the
        /// highest outer-shell panel top that caps the swept hull.
        /// </summary>
        private List<Panel> _allPanels = new List<Panel>();
        /// <summary>
        /// Faces whose X ends were moved or split at the part boundary; a plate owning any of them
        /// is treated as longitudinal by ResetShortFaceOnLongPanel.
        /// </summary>
        private List<FeaFace> _longFaces = new List<FeaFace>();
        /// <summary>
        /// Longitudinal plates that receive end beams and support curves in
        /// WriteJsBoundaryCondition_InnerLongFaces.
        /// </summary>
        private List<FeaPlate> _longPlates = new List<FeaPlate>();
        /// <summary>
        /// Vertically corrugated longitudinal bulkheads, assigned only in cross-section mode; their
        /// faces are kept out of the reference faces and added to the inner faces later by
        /// SetupVerticalCorrugatedBhd.
        /// </summary>
        private List<VerticallyCorrugatedLongitudinalBulkhead3D> _verticalCorrBhds = new List<VerticallyCorrugatedLongitudinalBulkhead3D>();
        /// <summary>
        /// Distances in metres along X from the part to each bulkhead position it is copied to,
        /// filled by SetTrvBhdCopyOffsets.
        /// </summary>
        private List<double> _bhdCopyOffsets = new List<double>();
        /// <summary>
        /// Transverse bulkhead plates that WriteJsCopyTrvBhd translates by every offset in
        /// _bhdCopyOffsets.
        /// </summary>
        private List<FeaPlate> _platesToBeCopied = new List<FeaPlate>();
        /// <summary>
        /// Panels with no reference surface or no matching face; listed in the summary at the end
        /// of the script.
        /// </summary>
        private List<Panel> _notMappedPanels = new List<Panel>();
        /// <summary>
        /// Stiffeners outside their panel's bounding box or overlapping one already mapped; listed
        /// in the summary.
        /// </summary>
        private List<Stiffener> _notMappedStiffeners = new List<Stiffener>();
        /// <summary>
        /// First stiffener seen for each X plane; a later stiffener projecting to the same X is
        /// skipped through GetNhStiffenerOffsectX.
        /// </summary>
        private List<Stiffener> _trvSapcingStiffeners = new List<Stiffener>();
        public Export3dCsPart(FEAnalysis feAnalysis, Dispatcher dispatcher) : base(feAnalysis, dispatcher)
        {
        }
        /// <summary>
        /// No condition is checked here; Execute and ExecuteSync run the actual validations.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }
        /// <summary>
        /// UI entry point: it validates the workspace, the data, the plate segment properties and
        /// the model extent, loads the selected part, then writes the script on the dispatcher
        /// thread. Because the method is async void, an exception thrown out of it would not reach
        /// a caller, so exceptions are logged in the catch instead.
        /// </summary>
        public override async void Execute()
        {
            if (!CanExecute())
                return;
            if (!ValidateWorkspacePath())
                return;
            if (!ValidateData() || !IsPlateSegmentPropertiesSupported(true) || !ValidateModelExtent())
            {
                this.TxtStreamFinishCleaning();
                return;
            }
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The name is the selected cross section in cross-section mode and the selected
                // transverse bulkhead otherwise; a null lookup is reported as no selection.
                CrossSectionPart cp = GetCsPartByName(GetCsPartName());
                if (cp == null)
                {
                    string msg = "No Cross section part was selected";
                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, msg, true);
                    this.TxtStreamFinishCleaning();
                    return;
                }
                CrossSectionSerializingHelper helper = new CrossSectionSerializingHelper(null);
                // All later steps use this loaded part, not the looked-up one; a null load is
                // reported by WriteJsFile.
                _csPart = helper.LoadCsPartSync(cp);
                     
                // WriteJsFile and OpenGeniE run on the dispatcher's thread, and the viewer is
                // opened only when WriteJsFile returns true.
                await _dispatcher.Invoke(async () =>
                {
                    if (WriteJsFile())
                        OpenGeniE();
                });
                // Reset only after the dispatcher work completes, so the wait cursor covers the
                // whole script writing.
                Cursor.Current = Cursors.Default;
                this.TxtStreamFinishCleaning();
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, ex.Message, true);
                this.TxtStreamFinishCleaning();
            }
        }
        /// <summary>
        /// Shows a progress bar while GenerateJs_Cspart runs and hides it on each return path
        /// inside the try; exceptions are logged there and turned into false.
        /// </summary>
        public override bool WriteJsFile()
        {
            using var s = new InitializationScope(true);
            IStatusBarService _statusBarService = ServiceContainer.Current?.Resolve<IStatusBarService>();
            string progressTitle = "Writing JS codes";
            _statusBarService.ShowProgressBar(progressTitle, 5);
            try
            {
                if (_csPart == null)
                {
                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, "The selected transverse bulkhead is not found", true);
                    _statusBarService.HideProgressBar(progressTitle);
                    return false;
                }
                bool res = GenerateJs_Cspart();
                _statusBarService.HideProgressBar(progressTitle);
                return res;
            }
            catch (Exception ex)
            {
                _statusBarService.HideProgressBar(progressTitle);
                LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, ex.Message, ex, true);
                return false;
            }
        }
        /// <summary>
        /// Non-interactive variant with the same loading and generation as Execute, but without
        /// cursor, dispatcher, viewer, plate segment or model extent checks. It flushes and
        /// disposes _txtStream itself after generating and returns the generation result.
        /// </summary>
        public bool ExecuteSync()
        {
            if (!ValidateWorkspacePath())
                return false;
            if (!ValidateData())
                return false;
            try
            {
                CrossSectionPart cp = GetCsPartByName(GetCsPartName());
                if (cp == null)
                {
                    string msg = "No Cross section part was selected";
                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, msg, true);
                    _txtStream.Flush();
                    _txtStream.Dispose();
                    return false;
                }
                CrossSectionSerializingHelper helper = new CrossSectionSerializingHelper(null);
                _csPart = helper.LoadCsPartSync(cp);
                // A null load is caught here, before generation starts.
                if (_csPart == null)
                {
                    string msg = "TrvsBhd is not loaded properly.";
                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, msg, true);
                    return false;
                }

                bool res = GenerateJs_Cspart();
                _txtStream.Flush();
                _txtStream.Dispose();
                return res;
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, ex.Message, true);
                return false;
            }
        }
        /// <summary>
        /// The part's position counts as outside the model extent only when extruding in bulkhead
        /// mode. For example, with limits of 100 and 150 m and the part at 160 m, the result is
        /// false in bulkhead mode and true otherwise.
        /// </summary>
        private bool ValidateCspartPosition(CrossSectionPart csPart, double aftLimit, double fwdLimit)
        {
            double pos = csPart.XPositionInMeter;
            if (pos < aftLimit || pos > fwdLimit)
            {
                if (_feAnalysis.Extrude.IsExtrudingModeTrvBhd)
                {
                    string msg = "Selected bulkhead is not located in model extent defined in General Settings.";
                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, msg, true);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Builds the model and writes the script. Geometry and plates come first. Face extension
        /// must come before ResetShortFaceOnLongPanel, because that method reads _longFaces to sort
        /// the plates. The JS output is written last.
        /// </summary>
        private bool GenerateJs_Cspart()
        {
            if (_feAnalysis.Extrude.IsExtrudingModeCrossSection)
                SetupGenieModelForCrossSection();
            else
            {
                if (!SetupGenieModelForTrvsBhd())
                    return false;
            }
            SetFeaSets();
            // This returns false only for a strength deck modelled together with the outer shell
            // as one panel.
            if (!InitializePlatelist())
                return false;
            WriteJsGeneralGenieInformation(_aftModelExtInM, _fwdModelExtInM, true);
            WriteCsPartExportingJsGeneralInformation();

            // Runs after the plates exist; it edits the face objects held in GlobalInnerFaces in
            // place and adds the edited ones to _longFaces.
            ExtendCsPartFeaFaces(GeoModel.GlobalInnerFaces);
            // Needs _longFaces complete, so it follows both the splitting and the extension; it
            // fills _longPlates and _platesToBeCopied, which the boundary-condition and copy steps
            // read.
            ResetShortFaceOnLongPanel();
            
            // Corrugated bulkhead faces join the inner faces only now, after plates were mapped,
            // and the inner faces are set up again before GlobalInnerFacesJsCode is written.
            SetupVerticalCorrugatedBhd();
            GeoModel.SetupGlobalInnerFaces(true, false);
            // The hull form sweep is written first, then its boundary conditions, then the inner
            // faces.
            WriteJsGeneral(GetTrvBhdHullFromCode());
            WriteJsBoundaryCondition_hullForm();
            WriteJsGeneral(GeoModel.GlobalInnerFacesJsCode);

            // Add Structure types
            SetFeaStructureTypes();
            // Each ForEach pass covers all items, so every structure type and set is created
            // before faces are added to any of them.
            FeaStructureTypes.ForEach(fst =>
            {
                WriteJsGeneral(fst.GetJsCode_CreateStructureType());
            });
            FeaStructureTypes.ForEach(fst => { WriteJsGeneral(fst.GetJsCode_AddFeaFaces()); });

            FeaSets.ForEach(fs => { WriteJsGeneral(fs.GetJsCode_CreateSet()); });
            FeaSets.ForEach(fs => { WriteJsGeneral(fs.GetJsCode_AddFeaFaces()); });


            // Plates are written after the faces and sets they refer to.
            FeaPlates.ForEach(x => { WriteJsGeneral(x.JsCode); });
            var stiffenerSets = SetupStiffenerSnapping();
            WriteJsSnappedStiffener(stiffenerSets);

            WriteJsBoundaryCondition_InnerLongFaces();
            // Bulkhead copies are made only in bulkhead mode, after the original plates and their
            // boundary conditions are written.
            if (_feAnalysis.Extrude.IsExtrudingModeTrvBhd)
                WriteJsCopyTrvBhd();
            WriteJsIncludeCopiesInSet();

            WriteJsWetSurfaces();

            WriteJsMeshOption();
            WriteJsExportFinishing();
            // The summary goes in as JS comment lines at the end of the script.
            WriteJsCsPartExportingSummary();

            return true;
        }
        /// <summary>
        /// Adds, for each corrugated bulkhead, the faces built for it between the aft and forward
        /// model extents; the list is empty in bulkhead mode.
        /// </summary>
        private void SetupVerticalCorrugatedBhd()
        {
            if (_verticalCorrBhds.Count > 0)
            {
                foreach (var bhd in _verticalCorrBhds)
                {
                    GeoModel.GlobalInnerFaces.AddRange(FeaModelHelper.GetVerticalCorrBhdFaces(bhd, _aftModelExtInM, _fwdModelExtInM));
                }
            }
        }
        /// <summary>
        /// Bulkhead-mode setup. It fails if the part lies outside the model extent. Otherwise it
        /// collects panels and copy offsets, chooses which side to model, and builds GeoModel from
        /// the reference faces and the hull form. It then stretches the hull form to the model
        /// extent and splits longitudinal faces at the bulkhead X.
        /// </summary>
        private bool SetupGenieModelForTrvsBhd()
        {
            if (!ValidateCspartPosition(_csPart, _aftModelExtInM, _fwdModelExtInM))
                return false;

            // The part's own X range; faces and hull form are first built over this range and
            // stretched afterwards.
            double aftXPos = _csPart.GetBoundingBox().MinPoint.X;
            double fwdXPos = _csPart.GetBoundingBox().MaxPoint.X;

            // This mode works on a TransverseBulkheadPart, which supplies both longitudinal and
            // transverse panels.
            var trvsBhd = _csPart as TransverseBulkheadPart;

            // OfType<Panel> drops general panels whose scantling panel is null or not a Panel.
            _longPanels = trvsBhd.GetDescendantsOfTypeGeneralPanel3DBase().Select(gp3D => gp3D.ScantlingsPanel).OfType<Panel>().ToList();
            _trvsPanels = trvsBhd.TransverseBulkheadPanels.ToList();
            _allPanels.AddRange(_longPanels);
            _allPanels.AddRange(_trvsPanels);

            SetTrvBhdCopyOffsets();

            _hullFormSurfaces = GetHullFormSurfaces(_csPart);
            // Mirroring applies when IsSurfacesPsOnly is false for the hull surfaces and the model
            // is not local.
            _isModelMirrored = !IsSurfacesPsOnly(_hullFormSurfaces) && !_isLocalModel;
            var refFaces = GetRefFacesFromCrossSectionPart(trvsBhd);

            if (!_isModelMirrored)
            {
                // Without mirroring, only hull surfaces with minimum Y above -Snap and reference
                // faces with minimum Y at or above -Snap are kept, i.e. the Y ≥ 0 side.
                _hullFormSurfaces = _hullFormSurfaces.Where(x => x.BoundingBox.MinPoint.Y > -Tolerance.Snap).ToList();
                refFaces = refFaces.Where(x => x.GetBoundingBox().MinPoint.Y >= -Tolerance.Snap).ToList();
            }

            // Hull form face spanning the part's X range, passed to GetFeaModel together with the
            // reference faces.
            var feaFaceHullForm = GetMiddleHullFormFeaFace(aftXPos, fwdXPos);
            GeoModel = GetFeaModel(refFaces, aftXPos, fwdXPos,
                feaFaceHullForm, _hullFormSurfaces);

            // Moves the hull form out to the model extent, and rebuilds its mirror when mirrored,
            // before the inner faces are split.
            ResetHullformFeaFaceByModelLimits();

            // Replaces the inner faces: each face crossing the bulkhead X becomes two, and both
            // halves are recorded in _longFaces.
            GeoModel.GlobalInnerFaces = SplitLongFaceAtCspartXPos(aftXPos, fwdXPos);
            SetUpThicknessList(trvsBhd);
            SetFeaSectionList(_allPanels);
            return true;
        }
        /// <summary>
        /// Cross-section setup. It matches the bulkhead setup but has no transverse panels or copy
        /// offsets. Corrugated bulkhead faces are kept out of GeoModel here, and the inner faces
        /// are set up using the mirror flag.
        /// </summary>
        private void SetupGenieModelForCrossSection()
        {
            double aftXPos = _csPart.GetBoundingBox().MinPoint.X;
            double fwdXPos = _csPart.GetBoundingBox().MaxPoint.X;
            _verticalCorrBhds = _csPart.VerticallyCorrugatedLongitudinalBulkheads;
            // Names of every face on the corrugated bulkhead panels, used to filter the reference
            // faces below.
            List<string> verSurfaces = new List<string>();
            foreach (var bhd in _verticalCorrBhds)
            {
                foreach (var gp in bhd.Panels)
                {
                    verSurfaces.AddRange(gp.Surface.Faces.Select(x => x.Name));
                }
            }
            _longPanels = _csPart.GetDescendantsOfTypeGeneralPanel3DBase().Select(gp3D => gp3D.ScantlingsPanel).OfType<Panel>().ToList();

            _allPanels.AddRange(_longPanels);

            _hullFormSurfaces = GetHullFormSurfaces(_csPart);
            _isModelMirrored = !IsSurfacesPsOnly(_hullFormSurfaces) && !_isLocalModel;
            // Here the hull surfaces are reduced to Y above -Snap in every case; a mirrored hull
            // form, when needed, is produced from the kept side.
            _hullFormSurfaces = _hullFormSurfaces.Where(x => x.BoundingBox.MinPoint.Y > -Tolerance.Snap).ToList();
            // A reference face is dropped if any of its faces shares a name with a corrugated
            // bulkhead face.
            var refFaces = GetRefFacesFromCrossSectionPart(_csPart).Where(x => !x.Faces.Any(y=>verSurfaces.Contains(y.Name))).ToList();
            if (!_isModelMirrored)
            {
                if (_hullFormSurfaces.Count > 0)
                    _hullFormSurfaces = _hullFormSurfaces.Where(x => x.BoundingBox.MinPoint.Y > -Tolerance.Snap).ToList();
                refFaces = refFaces.Where(x => x.GetBoundingBox().MinPoint.Y >= -Tolerance.Snap).ToList();
            }

            var feaFaceHullForm = GetMiddleHullFormFeaFace(aftXPos, fwdXPos);
            GeoModel = GetFeaModel(refFaces, aftXPos, fwdXPos,
                feaFaceHullForm, _hullFormSurfaces);
            if (_isModelMirrored)
                SetSbHullformFeaFace();
            ResetHullformFeaFaceByModelLimits();
            // Every inner face is replaced by a copy stretched to the model extent.
            GeoModel.GlobalInnerFaces = SplitLongFaceAtCspartXPos(aftXPos, fwdXPos);
            GeoModel.SetupGlobalInnerFaces(_isModelMirrored, true);
            SetUpThicknessList(_csPart);
            SetFeaSectionList(_allPanels);
        }
        /// <summary>
        /// Replaces the hull form's V curves with two straight curves that take the first curve's Y
        /// and Z at the forward and aft model extents, so the hull form spans the extent whatever
        /// the part's length. For example, with extents of 100 and 150 m, a point (120, 10, 5)
        /// gives (150, 10, 5) and (100, 10, 5). The hull form needs at least one V curve.
        /// </summary>
        private void ResetHullformFeaFaceByModelLimits()
        {
            var hullCurve = GeoModel.MiddleHullForm.VCurves.First();
            List<FeaPoint> pFwd = new List<FeaPoint>();
            List<FeaPoint> pAft = new List<FeaPoint>();
            foreach (var topPnt in hullCurve.FeaPoints)
            {
                pFwd.Add(new FeaPoint(_fwdModelExtInM, topPnt.Y, topPnt.Z));
                pAft.Add(new FeaPoint(_aftModelExtInM, topPnt.Y, topPnt.Z));
            }
            var curveAft = new FeaCurve(pAft, EnumFeaCurveType.TwoPointsLine);
            var curveFwd = new FeaCurve(pFwd, EnumFeaCurveType.TwoPointsLine);
            // The forward curve is added before the aft one.
            GeoModel.MiddleHullForm.VCurves.Clear();
            GeoModel.MiddleHullForm.VCurves.Add(curveFwd);
            GeoModel.MiddleHullForm.VCurves.Add(curveAft);
            GeoModel.MiddleHullForm.ResetBoundingBox();
            // The mirrored face is rebuilt from the new curves so both sides span the same extent.
            if (_isModelMirrored)
                SetSbHullformFeaFace();
        }
        /// <summary>
        /// Builds the other-side hull form by negating Y of every V curve point, so (150, 10, 5)
        /// becomes (150, -10, 5). It names the face with the mirror affix used by the
        /// boundary-condition and plate code, stores it as MiddleHullForm_Mirrored and appends it
        /// to MiddleHullFormFaces.
        /// </summary>
        internal void SetSbHullformFeaFace()
        {
            List<FeaCurve> mirrorVCurves = new List<FeaCurve>();
            foreach (var curve in GeoModel.MiddleHullForm.VCurves)
            {
                List<FeaPoint> pnts = new List<FeaPoint>();
                foreach (var pnt in curve.FeaPoints)
                {
                    pnts.Add(new FeaPoint(pnt.X, -pnt.Y, pnt.Z));
                }
                FeaCurve mirrorCurve = new FeaCurve(pnts, EnumFeaCurveType.TwoPointsLine);
                mirrorVCurves.Add(mirrorCurve);
            }
            FeaFace fface = new FeaFace(
                FeaConstants.HullFormName + FeaConstants.MirrorNameAffix,
                mirrorVCurves, true, EnumFeaFaceType.InterpolateCurveNet);
            GeoModel.MiddleHullForm_Mirrored = fface;
            GeoModel.MiddleHullFormFaces.Add(fface);
        }
        /// <summary>
        /// In cross-section mode every face is replaced by a renamed copy whose part-end points
        /// move to the model extent. In bulkhead mode only faces that straddle the part's X
        /// position by more than Snap are split there. Each changed face is recorded in _longFaces.
        /// </summary>
        private List<FeaFace> SplitLongFaceAtCspartXPos(double csMinX, double csMaxX)
        {
            List<FeaFace> lst = new List<FeaFace>();
            double xPos = _csPart.XPositionInMeter;
            foreach (var feaface in GeoModel.GlobalInnerFaces)
            {
                // Bounds are recomputed from the current edges before the X tests.
                feaface.ResetBoundingBox();
                var minX = feaface.BoundingBox.MinPoint.X;
                var maxX = feaface.BoundingBox.MaxPoint.X;
                if (_feAnalysis.Extrude.IsExtrudingModeCrossSection)
                {
                    var nFace = feaface.CopyByOffset(feaface.JsName + "_n", Vector3D.Zero);
                    foreach (FeaEdge fEdge in nFace.FeaEdges)
                    {
                        foreach (FeaPoint pnt in fEdge.FeaPoints)
                        {
                            // For example, with the part from 100 to 104 m and an extent of 90 to
                            // 120 m, a point at 100 goes to 90, a point at 104 goes to 120, and a
                            // point at 102 stays.
                            if (Math.Abs(pnt.X - csMinX) < Tolerance.Snap)
                            {
                                pnt.SetPoint3D(EnumCoordinate.X, _aftModelExtInM);
                            }
                            else if (Math.Abs(pnt.X - csMaxX) < Tolerance.Snap)
                            {
                                pnt.SetPoint3D(EnumCoordinate.X, _fwdModelExtInM);
                            }
                            else if (_fwdModelExtInM < csMinX || _aftModelExtInM > csMaxX)
                                pnt.SetPoint3D(EnumCoordinate.X, pnt.X - csMaxX + _fwdModelExtInM);
                        }
                        // The edge's name, code and bounds are regenerated from the moved points.
                        fEdge.ResetNameAndCode();
                        fEdge.ResetBoundingBox();
                    }
                    nFace.ResetJsCode(true);
                    nFace.ResetBoundingBox();
                    lst.Add(nFace);
                    _longFaces.Add(nFace);
                }
                else if ((xPos - minX) > Tolerance.Snap && (maxX - xPos) > Tolerance.Snap)
                {
                    var nFace = feaface.CopyByOffset(feaface.JsName + "_n", Vector3D.Zero);
                    feaface.TrimFaceByXLimits(minX, xPos);
                    nFace.TrimFaceByXLimits(xPos, maxX);
                    lst.Add(feaface);
                    lst.Add(nFace);
                    _longFaces.Add(feaface);
                    _longFaces.Add(nFace);
                }
                else
                    lst.Add(feaface);
            }
            return lst;
        }
        private void SplitFaceAtPlateBoundary(List<FeaFace> globalInnerFaces)
        {
            List<FeaFace> lst = new List<FeaFace>();
            List<FeaPoint> plateBndryPnts = new List<FeaPoint>();
            foreach (var pnl in _longPanels)
            {
                if (FeaHelpers.FeaGeometryHelper.IsFaceOnOuterShell(pnl.GetSurfaces().First()))
                    continue;
                var gp3lst = pnl.GetGeneralPanelConceptsOnPanel().ToList();
                foreach (var gp in gp3lst)
                {
                    foreach (var gp2d in gp.GeneralPanels)
                    {
                        var curvePntsLst = gp2d.Curve.CurvePoints;
                        if (Math.Abs(gp2d.Curve.BoundingBox.MinPoint.X - _csPart.XPositionInMeter) <
                            Tolerance.Snap && curvePntsLst.Count > 1)
                        {
                            FeaPoint pnt1 = new FeaPoint(curvePntsLst.First());
                            FeaPoint pnt2 = new FeaPoint(curvePntsLst.Last());
                            if (!plateBndryPnts.Any(x => x.IsSameFeaPoint(pnt1)))
                                plateBndryPnts.Add(pnt1);
                            if (!plateBndryPnts.Any(x => x.IsSameFeaPoint(pnt2)))
                                plateBndryPnts.Add(pnt2);
                        }
                    }
                }
            }
            // split feaface
            foreach (var fFace in globalInnerFaces)
            {
                if (Math.Abs((fFace.BoundingBox.MinPoint.X - fFace.BoundingBox.MaxPoint.X)) > Tolerance.Snap)
                {
                    List<FeaPoint> pnts = new List<FeaPoint>();
                    // Add line for splitting
                    foreach (var edge in fFace.FeaEdges.Where(x =>
                                 Math.Abs(x.BoundingBox.MinPoint.X - _csPart.XPositionInMeter) < Tolerance.Snap &&
                                 Math.Abs(x.BoundingBox.MaxPoint.X - _csPart.XPositionInMeter) < Tolerance.Snap)
                            .ToList())
                    {
                        pnts.Add(edge.FeaPoints.First());
                        pnts.Add(edge.FeaPoints.Last());
                    }
                    // Determine addition line
                    List<FeaPoint> endPnts = new List<FeaPoint>();
                    foreach (var pnt in pnts)
                    {
                        if (pnts.Where(x => x.IsSameFeaPoint(pnt)).Count() == 1)
                        {
                            endPnts.Add(pnt);
                        }
                    }
                    if (endPnts.Count == 2)
                    {
                        FeaCurve newFeaCurve = new FeaCurve(endPnts, EnumFeaCurveType.Undefined);
                        var xtraPnts = plateBndryPnts.Where(x => FeaHelpers.FeaGeometryHelper.IsPointOnStraightSegment(newFeaCurve, x, false)).ToList();
                        if (xtraPnts.Count > 0)
                        {
                            xtraPnts = xtraPnts.OrderBy(x => x.DistanceToSquared(endPnts.First())).ToList();
                            List<FeaPoint> outerList = new List<FeaPoint>();
                            outerList.Add(endPnts.First());
                            outerList.AddRange(xtraPnts);
                            outerList.Add(endPnts.Last());
                            double newPanelXPos = fFace.BoundingBox.MinPoint.X;
                            if (Math.Abs(fFace.BoundingBox.MinPoint.X - _csPart.XPositionInMeter) < Tolerance.Snap)
                            {
                                newPanelXPos = fFace.BoundingBox.MaxPoint.X;
                            }
                            for (int i = 0; i < outerList.Count - 1; i++)
                            {
                                List<FeaEdge> listEdge = new List<FeaEdge>();
                                var pstart = outerList[i];
                                var pend = outerList[i + 1];
                                var pstart2 = new FeaPoint(newPanelXPos, pstart.Y, pstart.Z);
                                var pend2 = new FeaPoint(newPanelXPos, pend.Y, pend.Z);
                                listEdge.Add(new FeaEdge(pstart, pend, EnumFeaCurveType.Undefined));
                                listEdge.Add(new FeaEdge(pstart2, pend2, EnumFeaCurveType.Undefined));
                                listEdge.Add(new FeaEdge(pstart, pstart2, EnumFeaCurveType.Undefined));
                                listEdge.Add(new FeaEdge(pend, pend2, EnumFeaCurveType.Undefined));
                                lst.Add(new FeaFace(fFace.JsName + "_st_" + i, listEdge, fFace.RefFaces,
                                    EnumFeaFaceType.CoverCurves, false, fFace.IsWaterTight, fFace.AllowCurveEdge));
                            }

                            continue;
                        }
                    }
                }
                lst.Add(fFace);
            }
            globalInnerFaces = lst;
        }
        private void WriteJsWetSurfaces()
        {
            // With wet surfaces enabled, one wet-surface entry is written per plate in FeaPlates,
            // using its panel and JS name.
            if (_feAnalysis.Extrude.IncludeWetSurface)
            {

                foreach (FeaPlate nhPlt in FeaPlates)
                {
                    WriteJsWetSurface_2d(nhPlt.NhPanel,nhPlt.JsName);
                }
            }
        }
        /// <summary>
        /// Boundary conditions go only on _longPlates: each one gets end beams, and gets support
        /// curves only where ShouldSupportingCurveApply allows.
        /// </summary>
        private void WriteJsBoundaryCondition_InnerLongFaces()
        {
            if (_feAnalysis.Extrude.IncludeBoundaryCondition)
            {
                foreach (FeaPlate nhPlt in _longPlates)
                {
                    WriteJsEndBeams_2d(nhPlt.JsName);
                    if (ShouldSupportingCurveApply(nhPlt.NhPanel))
                        WriteJsSupportCurves_2d(nhPlt.JsName);
                }
                
            }
        }
        /// <summary>
        /// Skipped when GeoModel has no hull form surfaces; otherwise it applies end beams and
        /// support curves to the hull form and, when mirrored, to its mirrored copy under the
        /// affixed name.
        /// </summary>
        private void WriteJsBoundaryCondition_hullForm()
        {
            if (GeoModel.HullformSurfaces.Count == 0)
                return;
            if (_feAnalysis.Extrude.IncludeBoundaryCondition)
            {
                WriteJsEndBeams_2d(FeaConstants.HullFormName);
                WriteJsSupportCurves_2d(FeaConstants.HullFormName);
                if (_isModelMirrored)
                {
                    WriteJsEndBeams_2d(FeaConstants.HullFormName + FeaConstants.MirrorNameAffix);
                    WriteJsSupportCurves_2d(FeaConstants.HullFormName + FeaConstants.MirrorNameAffix);
                }
            }
        }
        /// <summary>
        /// For each copy offset, it creates TBHD and transverse bulkhead sets at the shifted
        /// position and copies, with one translate call, the plates that still fit inside the model
        /// extent. It then adds the copies to their sets and copies the X-plane stiffeners the same
        /// way. The sets at the original position are prepared first by InitializeTrvsBhdSets.
        /// </summary>
        private void WriteJsCopyTrvBhd()
        {
            InitializeTrvsBhdSets();
            List<Tuple<string, List<FeaSet>>> list = new List<Tuple<string, List<FeaSet>>>();
            foreach (var offset in _bhdCopyOffsets)
            {
                // Position of the copy; for example, a part at 100 m with an offset of -20 m gives
                // sets named for 80 m.
                double pos = _csPart.Position.ValueInMeter + offset;
                var tbhdSet = SetThenGetTbhdSet(pos);
                var trvSet = SetThenGetTransverseBulkheadSet(pos);
                // Copy FeaPlates
                FeaVector offsetVector = new FeaVector(offset, 0, 0);
                // The affix comes from the frame number at the copy position, which keeps copied
                // names distinct between offsets.
                var nameAffix = GetFrameNoJsNameAffixByOffset(offset);
                WriteJs_TryCatch_Start();
                List<string> newPlates = new List<string>();
                // A new name map is started per offset; each Add pairs an existing plate with its
                // new name.
                WriteJsGeneral("MyModelTransformerMap = ObjectNameMap();");
                if (_platesToBeCopied.Count == 0)
                    return;
                foreach (var plt in _platesToBeCopied)
                {
                    // The copy keeps the plate's own sets other than the position-bound ones and
                    // joins the TBHD set at the new position; transverse bulkhead plates also join
                    // the transverse set.
                    var setLstForAddingPlt = GetSetsContainingPlate(plt);
                    setLstForAddingPlt.Add(tbhdSet);
                    if (plt.NhPanel.FunctionTypes.Contains(EnumSurfaceFunctionType.Bulkhead) && plt.NhPanel.FunctionTypesLevel2.Contains(EnumSurfaceFunctionTypeLevel2.Transverse))
                        setLstForAddingPlt.Add(trvSet);

                    // Copies whose shifted X range leaves the model extent, with Snap tolerance,
                    // are not made. For example, with an extent of 90–150 m and a plate at
                    // 99.9–100.1 m, offset 30 gives 129.9–130.1 and is copied, while offset 60
                    // gives 159.9–160.1 and is skipped.
                    double fwdXPos = plt.NhPanel.BoundingBox.MinPoint.X + offset;
                    double aftXPos = plt.NhPanel.BoundingBox.MaxPoint.X + offset;
                    if (fwdXPos > (_aftModelExtInM - Tolerance.Snap) && aftXPos < (_fwdModelExtInM + Tolerance.Snap))
                    {
                        string tmpPltName = plt.JsName + nameAffix;
                        newPlates.Add(tmpPltName);
                        WriteJsGeneral("MyModelTransformerMap.Add(" + plt.JsName + ", '" + tmpPltName + "');");
                        list.Add(new Tuple<string, List<FeaSet>>(tmpPltName, setLstForAddingPlt));
                    }
                }

                // One copyTranslate moves every mapped plate; set membership is written after it,
                // so the new names exist.
                WriteJsGeneral("ModelTransformer(MyModelTransformerMap).copyTranslate(" + offsetVector.JsCode + ");");
                foreach (var item in list)
                {
                    foreach (var fset in item.Item2)
                    {
                        WriteJsGeneral(fset.JsName + ".Add(" + item.Item1 + ");");
                    }
                }
                WriteJs_TryCatch_End();

                // No stiffener copy block is written when no plate has stiffeners.
                if (FeaPlates.All(fp => fp.FeaStiffeners.Count == 0))
                    continue;
                // Transverse bulkhead stiffeners
                WriteJs_TryCatch_Start();
                WriteJsGeneral("MyModelTransformerMap = ObjectNameMap();");
                WriteJsGeneral("StiffenerSetArray = new Array();");
                
                // These are stiffeners lying in an X plane; at an offset that lands on a model
                // extent end, those with a non-zero X offset are left out.
                foreach (var st in GetTrvsStiffeners(offset))
                {
                    var fsLstForAddingSt = GetSetsContainingStiffener(st);
                    fsLstForAddingSt.Add(tbhdSet);
                    if (st.NhStiffener.Panel.FunctionTypes.Contains(EnumSurfaceFunctionType.Bulkhead))
                        fsLstForAddingSt.Add(trvSet);
                    // The JS looks up every stiffener whose name starts with this stiffener's
                    // name, maps each to a 'Copied_' name with the frame affix, and queues set and
                    // name pairs in StiffenerSetArray for AddStiffenerToSet.
                    WriteJsGeneral("tmpStiffenerArray = GetStiffenersByNamePrefix('" + st.JsName + "');");
                    WriteJsGeneral("for(var ts in tmpStiffenerArray)\n{");
                    WriteJsGeneral("    var newStName = 'Copied_' + ts.Name + '" + nameAffix + "';");
                    WriteJsGeneral("    MyModelTransformerMap.Add(ts, newStName);");
                    foreach (var fset in fsLstForAddingSt)
                    {
                        WriteJsGeneral("    StiffenerSetArray.Add(" + fset.JsName + ");" + "\n    StiffenerSetArray.Add(newStName);");
                    }
                    WriteJsGeneral("}");
                }
                WriteJsGeneral("ModelTransformer(MyModelTransformerMap).copyTranslate(" + offsetVector.JsCode + ");");
                WriteJsGeneral("AddStiffenerToSet(StiffenerSetArray);");
                WriteJs_TryCatch_End();
            }
        }
        /// <summary>
        /// Creates the TBHD and transverse bulkhead sets at the part's own position and fills them
        /// with the plates to be copied; the transverse set gets only the transverse bulkhead
        /// plates. It then writes code adding those plates, and every X-plane stiffener from
        /// GetTrvsStiffeners(0), to both sets. _platesToBeCopied must be non-empty, since First
        /// throws on an empty list.
        /// </summary>
        private List<FeaSet> InitializeTrvsBhdSets()
        {
            List<FeaSet> sets = new List<FeaSet>();
            var bb = _platesToBeCopied.First().BoundingBox.CreateCopy();
            _platesToBeCopied.ForEach(x => bb.Update(x.BoundingBox));

            FeaSet feaSetTbhd = SetThenGetTbhdSet(_csPart.Position.ValueInMeter);
            feaSetTbhd.FeaPlates = _platesToBeCopied;
            sets.Add(feaSetTbhd);
            FeaSet feaSetTrvs = SetThenGetTransverseBulkheadSet(_csPart.Position.ValueInMeter);
            feaSetTrvs.FeaPlates = _platesToBeCopied.Where(x =>
                x.NhPanel.FunctionTypes.Contains(EnumSurfaceFunctionType.Bulkhead) &&
                x.NhPanel.FunctionTypesLevel2.Contains(EnumSurfaceFunctionTypeLevel2.Transverse)).ToList();
            sets.Add(feaSetTrvs);
            foreach (FeaSet fs in sets)
            {
                WriteJsGeneral(fs.GetJsCode_AddFeaPlates());
                WriteJs_TryCatch_Start();
                WriteJsGeneral("StiffenerSetArray = new Array();");
                foreach (FeaStiffener st in GetTrvsStiffeners(0d))
                {
                    WriteJsGeneral("StiffenerSetArray.Add(" + fs.JsName + "); StiffenerSetArray.Add('" + st.JsName +
                                   "');");
                }
                WriteJsGeneral("AddStiffenerToSet(StiffenerSetArray);");
                WriteJs_TryCatch_End();
            }

            return sets;
        }

        /// <summary>
        /// Creates the transverse bulkhead set at the given position, writes its creation code and returns it
        /// </summary>
        private FeaSet SetThenGetTransverseBulkheadSet(double pos)
        {
            // The set name is the set prefix plus the position string; each call adds a new set to
            // FeaSets, where the set lookups below exclude it by that prefix.
            FeaSet feaSetTrvs = new FeaSet(
                FeaConstants.FeaSetName_TransverseBulkhead + GetStringFromLongigudinalPosition(pos),
                EnumFeaSetGroupBy.None);
            FeaSets.Add(feaSetTrvs);
            WriteJs_TryCatch_Start();
            WriteJsGeneral(feaSetTrvs.GetJsCode_CreateSet(true));
            WriteJs_TryCatch_End();
            return feaSetTrvs;
        }
        /// <summary>
        /// Creates the TBHD set at the given position, writes its creation code and returns it
        /// </summary>
        private FeaSet SetThenGetTbhdSet(double pos)
        {
            // Same pattern as the transverse bulkhead set, with the TBHD prefix; the set lookups
            // below exclude it by that prefix.
            FeaSet feaSetTbhd = new FeaSet(
                FeaConstants.FeaSetName_TBHD + GetStringFromLongigudinalPosition(pos),
                EnumFeaSetGroupBy.None);
            FeaSets.Add(feaSetTbhd);
            WriteJs_TryCatch_Start();
            WriteJsGeneral(feaSetTbhd.GetJsCode_CreateSet(true));
            WriteJs_TryCatch_End();
            return feaSetTbhd;
        }
        /// <summary>
        /// Returns the sets sharing at least one face with the plate, minus those whose name starts
        /// with the transverse bulkhead, TBHD, FeaSetName_Hgla_Hgbe or FeaSetName_Hgla_Hgse prefix,
        /// so a copy does not inherit the position-bound sets of the original.
        /// </summary>
        private List<FeaSet> GetSetsContainingPlate(FeaPlate plate)
        {
            var list = new List<FeaSet>();
            foreach (var fs in FeaSets.Where(x => x.FeaFaces.Any(f => plate.FeaFaces.Contains(f))).ToList())
            {
                // IndexOf(...) != 0 means the name does not start with the prefix; a prefix
                // appearing later in the name does not exclude the set.
                if ((fs.JsName.IndexOf(FeaConstants.FeaSetName_TransverseBulkhead) != 0) && (fs.JsName.IndexOf(FeaConstants.FeaSetName_TBHD) != 0) &&
                    (fs.JsName.IndexOf(FeaConstants.FeaSetName_Hgla_Hgbe) != 0)&& (fs.JsName.IndexOf(FeaConstants.FeaSetName_Hgla_Hgse) != 0))
                {
                    list.Add(fs);
                };
            }
            return list;
        }
        /// <summary>
        /// Applies the same prefix filter as GetSetsContainingPlate to the sets holding any face of
        /// the stiffener's parent plate.
        /// </summary>
        private List<FeaSet> GetSetsContainingStiffener(FeaStiffener stiffener)
        {
            var list = new List<FeaSet>();
            var faces = stiffener.ParentPlate.FeaFaces;
            foreach (var fs in FeaSets.Where(x => faces.Any(f => x.FeaFaces.Contains(f))).ToList())
            {
                if ((fs.JsName.IndexOf(FeaConstants.FeaSetName_TransverseBulkhead) != 0) &&
                    (fs.JsName.IndexOf(FeaConstants.FeaSetName_TBHD) != 0)&& (fs.JsName.IndexOf(FeaConstants.FeaSetName_Hgla_Hgbe) != 0)&& (fs.JsName.IndexOf(FeaConstants.FeaSetName_Hgla_Hgse) != 0))
                    list.Add(fs);
            }
            return list;
        }
        /// <summary>
        /// Collects, from every plate, the stiffeners whose bounding box lies in an X plane.
        /// isAftBhd is true when the copy lands on a model extent end: a part at 100 m, an aft
        /// extent of 80 m and an offset of -20 m give |-20 - 80 + 100| = 0. In that case stiffeners
        /// with a non-zero NhStiffenerOffsectX are dropped.
        /// </summary>
        private List<FeaStiffener> GetTrvsStiffeners(double offset)
        {
            bool isAftBhd = Math.Abs(offset - _aftModelExtInM + _csPart.XPositionInMeter) < Tolerance.Snap ||
                            Math.Abs(offset - _fwdModelExtInM + _csPart.XPositionInMeter) < Tolerance.Snap;
            List<FeaStiffener> stiffeners = new List<FeaStiffener>();
            foreach (var feaplt in FeaPlates)
            {
                foreach (var feast in feaplt.FeaStiffeners)
                {
                    if (FeaModelHelper.IsBoundBoxOnXPlane(feast.BoundingBox))
                    {
                        if (Math.Abs(feast.NhStiffenerOffsectX) > Tolerance.Snap && isAftBhd)
                            continue;
                        stiffeners.Add(feast);
                    }
                }
            }
            return stiffeners;
        }
        /// <summary>
        /// Sorts the plates: any plate holding a _longFaces face goes to _longPlates. Outside
        /// cross-section mode, the other plates that are not hull form are queued for copying.
        /// Before that, their faces' points at the part's X ends are moved to the nearest girder
        /// positions aft and forward.
        /// </summary>
        private void ResetShortFaceOnLongPanel()
        {
            double aftXPos = _csPart.GetBoundingBox().MinPoint.X;
            double fwdXPos = _csPart.GetBoundingBox().MaxPoint.X;
            var girderPositionList = GetGirderAndBhds()?.GirderPositions?.Locations;
            // Girders within 0.1 m of the part position are ignored; the ±1,000,000 sentinel marks
            // that no girder was found on that side.
            const double csTol = 0.1;
            const double defaultVal = 1000000;
            double aftGirderXInM = -defaultVal;
            double fwdGirderXInM = defaultVal;

            if (girderPositionList != null)
            {
                // For example, a part at 100 m with girders at 96, 99.95 and 104 m gives aft 96
                // and forward 104; 99.95 is within 0.1 m and is ignored.
                foreach (GirderPosition gp in girderPositionList)
                {
                    if (gp.Meter < _csPart.XPositionInMeter - csTol && gp.Meter > aftGirderXInM)
                    {
                        aftGirderXInM = gp.Meter;
                    }

                    if (gp.Meter > _csPart.XPositionInMeter + csTol && gp.Meter < fwdGirderXInM)
                    {
                        fwdGirderXInM = gp.Meter;
                    }
                }
            }

            // True only when the search replaced the sentinel.
            bool hasAftGirder = !(Math.Abs(aftGirderXInM + defaultVal) < Tolerance.Snap);
            bool hasFwdGirder = !(Math.Abs(fwdGirderXInM - defaultVal) < Tolerance.Snap);

            foreach (FeaPlate fp in FeaPlates)
            {
                // if it is a longitudinal member on the cs boundary, add to long plate and do not alter boundaries
                if (fp.FeaFaces.Any(x => _longFaces.Contains(x)))
                {
                    _longPlates.Add(fp);
                }
                // otherwise it is a plate of the transverse bhd; move its short faces to the neighbouring girder positions
                else if (!_feAnalysis.Extrude.IsExtrudingModeCrossSection && fp.JsName != FeaConstants.HullFormName && fp.JsName != FeaConstants.HullFormName + FeaConstants.MirrorNameAffix)
                {
                    foreach (FeaFace ff in fp.FeaFaces)
                    {
                        // Faces lying in an X plane keep their points; only faces running along X
                        // are moved out to the girders.
                        if (!FeaModelHelper.IsBoundBoxOnXPlane(ff.BoundingBox))
                        {
                            bool isCounted = false;
                            foreach (FeaEdge curve in ff.FeaEdges)
                            {
                                foreach (FeaPoint pnt in curve.FeaPoints)
                                {
                                    // A point at the part's aft X moves to the aft girder, and a
                                    // point at its forward X moves to the forward girder.
                                    if (hasAftGirder && IsSameX(pnt.Point3D, aftXPos))
                                    {
                                        pnt.SetPoint3D(new Point3D(aftGirderXInM, pnt.Y, pnt.Z), false);
                                        isCounted = true;
                                    }
                                    else if (hasFwdGirder && IsSameX(pnt.Point3D, fwdXPos))
                                    {
                                        pnt.SetPoint3D(new Point3D(fwdGirderXInM, pnt.Y, pnt.Z), false);
                                        isCounted = true;
                                    }
                                }

                                if (isCounted)
                                    curve.ResetNameAndCode();
                            }

                            // Bounds and JS code are rebuilt only for faces whose points moved.
                            if (isCounted)
                            {
                                ff.ResetBoundingBox();
                                ff.ResetJsCode(true);
                            }   
                        }
                    }

                    // If it is transverse bhd, remove stiffener info
                    if (!FeaModelHelper.IsBoundBoxOnXPlane(fp.NhPanel.BoundingBox))
                    {
                        fp.FeaStiffeners.Clear();
                        // The JS code is regenerated so the cleared stiffeners are no longer
                        // written.
                        fp.SetJsCode();
                    }
                    _platesToBeCopied.Add(fp);
                }
            }
        }
        /// <summary>
        /// Converts the copy position to millimetres for the frame number helper; for example, a
        /// part at 100 m with an offset of 20 m gives 120000 mm, and the result is '_FR' plus that
        /// frame number's string.
        /// </summary>
        private string GetFrameNoJsNameAffixByOffset(double offset)
        {
            XPositionStringHelper helper = new XPositionStringHelper();
            var xpos = (_csPart.XPositionInMeter + offset) * 1000;
            return "_FR" + FeaModelHelper.GetFrameNoJsString(helper.ConvertFromDoubleToFrameNumber(xpos));
        }
        /// <summary>
        /// Maps panels to plates, longitudinal panels first and then transverse ones, each taking
        /// only faces not already claimed and stiffeners not already counted. Panels without
        /// reference surfaces, and transverse panels with no matching face, go to _notMappedPanels.
        /// </summary>
        private bool InitializePlatelist()
        {
            List<FeaFace> countedFeaFaces = new List<FeaFace>();
            List<Stiffener> countedStiffeners = new List<Stiffener>();
            foreach (var pnl in _longPanels)
            {
                // Only a panel with more than one function type can combine a deck with the outer
                // shell.
                if (pnl.FunctionTypes.Count > 1)
                {
                    var sfs = pnl.GetSurfaces();
                    if (sfs.Any(x => FeaHelpers.FeaGeometryHelper.IsFaceOnOuterShell(x)))
                    {
                        if (pnl.FunctionTypes.Any(x => x == EnumSurfaceFunctionType.Deck))
                        {
                            string msg = "Strength deck is built with outershell as one panel, which is not supported by GeniE exporting.";
                            LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, msg, true);
                            return false;
                        }
                    }
                }
                if (pnl.RefSurfaces.Count == 0)
                {
                    _notMappedPanels.Add(pnl);
                    continue;
                }
                // Faulty faces and faces already taken by earlier panels are not offered, so
                // each face goes to one plate only.
                var lstFeaFace = GeoModel.GlobalInnerFaces.Where(x => x.FeaFaceType != EnumFeaFaceType.Faulty).Where(x => !countedFeaFaces.Contains(x)).ToList();
                List<FeaPlate> feaPlates = GetFeaPlatesFromLongitudinalPanel(pnl,
                    lstFeaFace, countedStiffeners);
                feaPlates.ForEach(x => countedFeaFaces.AddRange(x.FeaFaces));
                FeaPlates.AddRange(feaPlates);
            }

            // Transverse panels exist only in bulkhead mode; each one becomes at most one plate.
            foreach (var pnl in _trvsPanels)
            {
                if (pnl.RefSurfaces.Count == 0)
                {
                    _notMappedPanels.Add(pnl);
                    continue;
                }
                var feaFaces = FeaModelHelper.GetFeaFacesFromSurfaces(
                    GeoModel.GlobalInnerFaces.Where(x => !countedFeaFaces.Contains(x)).ToList(), pnl.RefSurfaces);
                if (feaFaces.Count == 0)
                {
                    _notMappedPanels.Add(pnl);
                    continue;
                }
                FeaPlate feaPlate = GetFeaPlateFromTrvsPanel(pnl, feaFaces, countedStiffeners);
                countedFeaFaces.AddRange(feaPlate.FeaFaces);
                FeaPlates.Add(feaPlate);
            }

            return true;
        }
        /// <summary>
        /// Builds one plate from a transverse panel. The plate is named after the panel's first
        /// reference surface and gets every valid plate seam as a spline. It also gets one segment
        /// per plate, carrying the mapped material, thickness and centre point, plus the panel's
        /// stiffeners not yet counted, which are then marked as counted.
        /// </summary>
        private FeaPlate GetFeaPlateFromTrvsPanel(Panel panel, List<FeaFace> feaFaces, List<Stiffener> countedStiffeners)
        {
            string name = panel.RefSurfaces.First().SurfaceName;
            List<FeaCurve> bndryPlateSeams = new List<FeaCurve>();
            foreach (var plateSeam in panel.GetAllValidPlateSeams())
            {
                FeaCurve curve = new FeaCurve(plateSeam.GetCurve()?.CreateCopy(), EnumFeaCurveType.ShapePreservingCubicSpline);
                bndryPlateSeams.Add(curve);
            }

            List<FeaSegment> plateSegments = new List<FeaSegment>();
            foreach (var plateGroup in panel.PlateGroups)
            {
                foreach (var plate in plateGroup.Plates)
                {
                    FeaMaterial material = MapFeaMaterial(plate.MaterialId);
                    FeaThickness thickness = MapFeaThickness(plate.T.ValueInMillimeter);
                    FeaPoint pnt = new FeaPoint(plate.GetBoundingBox().GetCentre());
                    FeaSegment segment = new FeaSegment(plate, pnt, material, thickness);
                    plateSegments.Add(segment);
                }
            }

            var stiffeners = GetStiffenersFromPanel(panel);
            stiffeners = stiffeners.Where(x => !countedStiffeners.Contains(x.NhStiffener)).ToList();
            var feaSets = GetFeaSetListForFeaFaces(feaFaces, panel);
            FeaPlate p1 = new FeaPlate(panel, name, feaFaces, panel.RefSurfaces, bndryPlateSeams,
                stiffeners, plateSegments, feaSets);
            p1.FeaStiffeners.ForEach(x => countedStiffeners.Add(x.NhStiffener));
            return p1;
        }
        /// <summary>
        /// Create feaplate objects from a longitudinal panel in Nh model.
        /// </summary>
        private List<FeaPlate> GetFeaPlatesFromLongitudinalPanel(Panel panel, List<FeaFace> feaFaceCandidates, List<Stiffener> countedStiffeners)
        {
            List<FeaPlate> lst = new List<FeaPlate>();
            // The panel's aft end; only UV segments that start there are grouped below.
            double aftXPos = panel.BoundingBox.MinPoint.X;
            List<PlateStrake> plateStrakes = panel.GetAllValidPlateStrakes();
            List<FeaSegment> plateSegments = new List<FeaSegment>();
            foreach (var strake in plateStrakes)
            {
                foreach (var plate in strake.Plates)
                {
                    FeaMaterial material = MapFeaMaterial(plate.MaterialId);
                    FeaThickness thickness = MapFeaThickness(plate.T.ValueInMillimeter);
                    FeaPoint pnt = new FeaPoint(plate.GetBoundingBox().GetCentre());
                    FeaSegment segment = new FeaSegment(plate, pnt, material, thickness);
                    plateSegments.Add(segment);
                }
            }

            // Strake seams stretched to run from the aft to the forward model extent.
            var plateSeams = GetLongitudinalSeams(plateStrakes);
            var stiffeners = GetStiffenersFromPanel(panel);
            // In cross-section mode, stiffeners lying in an X plane are dropped.
            if (_feAnalysis.Extrude.IsExtrudingModeCrossSection)
            {
                stiffeners = stiffeners.Where(x => !FeaModelHelper.IsBoundBoxOnXPlane(x.BoundingBox)).ToList();
            }

            // Middle hull form surface
            if (FeaHelpers.FeaGeometryHelper.IsFaceOnOuterShell(panel.GetSurfaces().First()))
            {
                string hullFormName = "";
                List<FeaFace> feaFaces = new List<FeaFace>();
                if (panel.BoundingBox.MaxPoint.Y < Tolerance.Snap)
                {
                    hullFormName = FeaConstants.HullFormName + FeaConstants.MirrorNameAffix;
                    feaFaces = new List<FeaFace>() { GeoModel.MiddleHullForm_Mirrored };
                }
                else
                {
                    hullFormName = FeaConstants.HullFormName;
                    feaFaces = new List<FeaFace>() { GeoModel.MiddleHullForm };
                }
                var feaSets = GetFeaSetListForFeaFaces(feaFaces, panel);
                var plate = new FeaPlate(panel, hullFormName, feaFaces, panel.RefSurfaces, plateSeams,
                    stiffeners, plateSegments, feaSets);
                lst.Add(plate);
            }
            else
            {
                var pg3lst = panel.GetGeneralPanelConceptsOnPanel().ToList();
                List<List<UVSegment>> uvSegmentGroups = new List<List<UVSegment>>();
                List<UVSegment> uvsegments = new List<UVSegment>();
                foreach (var pg3 in pg3lst)
                {
                    foreach (var pg in pg3.GeneralPanels)
                    {
                        foreach (var uvSegment in pg.UVSegments)
                        {
                            // Consecutive aft-end segments stay in one group while watertightness,
                            // both function types and the line match; a mismatch closes the group.
                            // For example, segments A and B on one line followed by C on another
                            // give the groups [A, B] and [C]. IsWaterTight must have a value.
                            if (Math.Abs(uvSegment.BoundingBox.MinPoint.X - aftXPos) <= Tolerance.Snap)
                            {
                                if (uvsegments.Count == 0)
                                {
                                    uvsegments.Add(uvSegment);
                                }
                                else
                                {
                                    UVSegment preSegment = uvsegments.Last();
                                    if (uvSegment.IsWaterTight.Value == preSegment.IsWaterTight.Value &&
                                        uvSegment.FunctionTypeLevel2 == preSegment.FunctionTypeLevel2 &&
                                        uvSegment.FunctionType == preSegment.FunctionType &&
                                        FeaModelHelper.TwoUVsegmentOnSameLine(uvSegment, preSegment))
                                    {
                                        uvsegments.Add(uvSegment);
                                    }
                                    else
                                    {
                                        uvSegmentGroups.Add(new List<UVSegment>());
                                        uvsegments.ForEach(x => uvSegmentGroups.Last().Add(x));
                                        uvsegments.Clear();
                                        uvsegments.Add(uvSegment);
                                    }
                                }
                            }
                        }
                    }
                }

                // The last open group is added after the loop.
                if (uvsegments.Count > 0)
                {
                    uvSegmentGroups.Add(uvsegments);
                }
                var panelName = panel.RefSurfaces.First().SurfaceName;
                // i advances only for groups that found faces, so the names run panelName_0,
                // panelName_1 and so on without gaps.
                int i = 0;
                foreach (var uvSegmentGroup in uvSegmentGroups)
                {
                    List<FeaFace> feaFaces = FeaModelHelper.GetFeaFacesByUvSegment(feaFaceCandidates, uvSegmentGroup);

                    if (feaFaces.Count > 0)
                    {
                        // remove these already counted feaFaces from candidates
                        feaFaceCandidates = feaFaceCandidates.Where(x => !feaFaces.Any(y => y == x)).ToList();                     
                        // Seams must overlap the bounding box of the group's faces within 0.001,
                        // while plate segments and stiffeners may also just touch it.
                        double bbOverlappingTol = 0.001;
                        var segGroupBb = feaFaces.GetBoundingBox();
                        List<FeaCurve> bndryPlateSeams = plateSeams
                            .Where(x => x.BoundingBox.IsOverlapping(segGroupBb, bbOverlappingTol)).ToList();
                        List<FeaSegment> platSegs = plateSegments
                            .Where(x => x.BoundingBox.IsOverlappingOrTouching(segGroupBb, bbOverlappingTol)).ToList();

                        var tmpFeaStiffners = stiffeners
                            .Where(x => FeaModelHelper.IsUVBoundingBoxTouchingOrOverlapping(x.BoundingBox, segGroupBb, bbOverlappingTol))
                            .ToList();
                        var feaSets = GetFeaSetListForFeaFaces(feaFaces, panel);
                        // Stiffeners already held by another plate are left out, and the new
                        // plate's stiffeners are then marked as counted.
                        var tmpFeaStiffeners = tmpFeaStiffners.Where(x => !countedStiffeners.Contains(x.NhStiffener)).ToList();
                        FeaPlate t = new FeaPlate(panel, uvSegmentGroup, panel.RefSurfaces, 
                            panelName + "_" + i, feaFaces, bndryPlateSeams, tmpFeaStiffeners, 
                            platSegs, feaSets);
                        lst.Add(t);
                        t.FeaStiffeners.ForEach(x => countedStiffeners.Add(x.NhStiffener));
                        i++;
                    }
                }
            }

            return lst;
        }
        /// <summary>
        /// Gives the X offset from the part to a stiffener lying in an X plane. The first stiffener
        /// found at a given X returns part X minus its maximum X; a part at 100 m and a stiffener
        /// at 99.2 m give 0.8. A later stiffener at the same X sets isCounted and is skipped by the
        /// caller. Stiffeners not in an X plane return 0 with isCounted false.
        /// </summary>
        private double GetNhStiffenerOffsectX(Stiffener stiffener, out bool isCounted)
        {
            isCounted = false;
            BoundingBox bb = stiffener.GetBoundingBox() as BoundingBox;
            if (FeaModelHelper.IsBoundBoxOnXPlane(bb))
            {
                if (!_trvSapcingStiffeners.Any(x => FeaModelHelper.IsProjectOnXTheSame(bb, x.GetBoundingBox())))
                {
                    _trvSapcingStiffeners.Add(stiffener);
                    return _csPart.XPositionInMeter - bb.MaxPoint.X;
                }
                else
                    isCounted = true;
            }
            return 0d;
        }
        /// <summary>
        /// Turns each strake's end seam into a straight two-point curve from the aft to the forward
        /// model extent, keeping its direction and end Y and Z; intermediate points are dropped.
        /// </summary>
        private List<FeaCurve> GetLongitudinalSeams(List<PlateStrake> plateStrakes)
        {
            List<FeaCurve> lst = new List<FeaCurve>();
            foreach (var strake in plateStrakes)
            {
                var curve = strake.SeamEnd.GetCurve()?.CreateCopy();
                // plate seam of a plate strake is not valid always 
                if (curve == null)
                    continue;
                CurvePoint curvePntA = curve.CurvePoints.First();
                CurvePoint curvePntB = curve.CurvePoints.Last();
                CurvePoint nCurvePntA, nCurvePntB;
                // For example, a seam running from X 104 to 100 m becomes forward extent to aft
                // extent, and one from 100 to 104 m becomes aft extent to forward extent.
                if (curvePntA.X > curvePntB.X)
                {
                    nCurvePntA = new CurvePoint(_fwdModelExtInM, curvePntA.Y, curvePntA.Z);
                    nCurvePntB = new CurvePoint(_aftModelExtInM, curvePntB.Y, curvePntB.Z);
                }
                else
                {
                    nCurvePntA = new CurvePoint(_aftModelExtInM, curvePntA.Y, curvePntA.Z);
                    nCurvePntB = new CurvePoint(_fwdModelExtInM, curvePntB.Y, curvePntB.Z);
                }

                curve.CurvePoints.Clear();
                curve.CurvePoints.Add(nCurvePntA);
                curve.CurvePoints.Add(nCurvePntB);
                // Segments are rebuilt from the two new points before the curve is wrapped as an
                // FeaCurve.
                curve.CreateCurveSegments();
                lst.Add(new FeaCurve(curve, EnumFeaCurveType.ShapePreservingCubicSpline));
            }

            return lst;
        }
        /// <summary>
        /// Builds FeaStiffeners for a panel and skips single-purpose stiffeners. Stiffeners outside
        /// the panel's bounds, or overlapping one already on a plate or added earlier in this call,
        /// go to _notMappedStiffeners. X-plane stiffeners at an X already seen are dropped
        /// silently. Each kept stiffener gets its section, material and X offset.
        /// </summary>
        private List<FeaStiffener> GetStiffenersFromPanel(Panel panel)
        {
            List<FeaStiffener> lst = new List<FeaStiffener>();
            List<Stiffener> existingStiffeners = new List<Stiffener>();
            FeaPlates.ForEach(x => x.FeaStiffeners.ForEach(y => existingStiffeners.Add(y.NhStiffener)));
            foreach (var grp in panel.StiffenerGroups)
            {
                foreach (var st in grp.Stiffeners)
                {
                    if (st.Purpose == StiffenerPurpose.Single)
                        continue;
                    if (!panel.BoundingBox.IsOverlappingOrTouching(st.GetBoundingBox() as BoundingBox, Tolerance.Snap)|| 
                        existingStiffeners.Any(x => AreStraightStiffenersOverLapping(x, st)))
                    {
                        _notMappedStiffeners.Add(st);
                        continue;
                    }
                    double offsetX = GetNhStiffenerOffsectX(st, out var isCounted);
                    if (isCounted)
                        continue;
                    FeaCurve feaCurve = new FeaCurve(st.Path.GetCurve()?.CreateCopy(), EnumFeaCurveType.ShapePreservingCubicSpline);
                    string name = st.ScriptableName;
                    FeaSection sec = MapFeaSection(st);
                    FeaMaterial ma = MapFeaMaterial(st.MaterialId);
                    FeaStiffener fst = new FeaStiffener(name, st, feaCurve, sec, ma, false, offsetX);

                    lst.Add(fst);
                    existingStiffeners.Add(fst.NhStiffener);
                }
            }

            return lst;
        }
        /// <summary>
        /// Uses the existing room arrangement if it has faces and otherwise generates one. For a
        /// model that is not global and not in cross-section mode, it keeps the generated faces
        /// whose first face has SIDE type or whose X range overlaps the model extent within Snap.
        /// An empty result throws SystemException.
        /// </summary>
        protected List<RefFace> GetRefFacesFromCrossSectionPart(CrossSectionPart csp)
        {
            var rca = csp.GetGeometryPart().RoomArrangement;
            // Generate room arrangment
            if (rca == null || rca.Faces.Count == 0)
            {
                var gm = csp.GetGeometryPart();
                gm.GenerateRoomArrangement(false, false);
                var lst = gm.RoomArrangement.Faces.ToList();
                if (!_isGlobalModel && !_feAnalysis.Extrude.IsExtrudingModeCrossSection)
                    lst = lst.Where(f =>
                                                f.Faces.First().Surface.FunctionType == EnumSurfaceFunctionType.SIDE ||
                       ((f.GetBoundingBox().MaxPoint.X > _aftModelExtInM - Tolerance.Snap) &&
                        (f.GetBoundingBox().MinPoint.X < _fwdModelExtInM + Tolerance.Snap))).ToList();
                if (lst.Count > 0)
                    return lst;
                else
                    throw new SystemException("Generating cell topology failed.");
            }
            else
            {
                return rca.Faces.ToList();
            }
        }
        /// <summary>
        /// Writes the shared definitions (WriteJsHgla, thicknesses, profile sections) before any
        /// plate code, plus the boundary-condition and wet-surface general info when those options
        /// are on.
        /// </summary>
        private void WriteCsPartExportingJsGeneralInformation()
        {
            WriteJsHgla();
            WriteJsThickness();
            WriteJsProfileSections();
            if (_feAnalysis.Extrude.IncludeBoundaryCondition)
            {
                WriteJsBoundaryConditionsGeneralInfo_2d(_csPart);
            }

            if (_feAnalysis.Extrude.IncludeWetSurface)
            {
                WriteJsWetSurfaceGeneralInfo_2d();
            }
        }
        
        /// <summary>
        /// Offsets to the aft-most, aft target, forward target and forward-most bulkhead positions,
        /// in that order; NaN positions and those within Snap of the part are skipped. For example,
        /// a part at 100 m with positions 80, NaN, 100 and 130 m gives [-20, 30].
        /// </summary>
        private void SetTrvBhdCopyOffsets()
        {
            double x = _csPart.XPositionInMeter;
            _bhdCopyOffsets.Clear();
            if (!double.IsNaN(_aftMostBhdXInM) && (Math.Abs((_aftMostBhdXInM - x)) > Tolerance.Snap))
                _bhdCopyOffsets.Add(_aftMostBhdXInM - x);
            if (!double.IsNaN(_aftTargetBhdXInM) && (Math.Abs((_aftTargetBhdXInM - x)) > Tolerance.Snap))
                _bhdCopyOffsets.Add(_aftTargetBhdXInM - x);
            if (!double.IsNaN(_fwdTargetBhdXInM) && (Math.Abs((_fwdTargetBhdXInM - x)) > Tolerance.Snap))
                _bhdCopyOffsets.Add(_fwdTargetBhdXInM - x);
            if (!double.IsNaN(_fwdMostBhdXInM) && (Math.Abs((_fwdMostBhdXInM - x)) > Tolerance.Snap))
                _bhdCopyOffsets.Add(_fwdMostBhdXInM - x);
        }
        private string GetCsPartName()
        {
            return _feAnalysis.Extrude.IsExtrudingModeCrossSection ? _feAnalysis.Extrude.SelectedCrossSection : _feAnalysis.Extrude.SelectedTrvBhd;
        }
        /// <summary>
        /// Returns JS that sweeps the hull form's first V curve, set to a two-point line, along a
        /// guide line on the X axis from the aft to the forward extent. It returns an empty string
        /// when there is no middle hull form. It needs at least one outer-shell panel in _allPanels
        /// to find the cap height.
        /// </summary>
        private string GetTrvBhdHullFromCode()
        {
            string jsCommand = string.Empty;
            FeaFace feaFaceHullForm = GeoModel.MiddleHullForm;
            if (feaFaceHullForm == null)
                return jsCommand;
            WriteJs_TryCatch_Start();
            jsCommand += "tmpGuideCurve = CreateLineTwoPoints(Point(" + _aftExtInmmStr + ", 0 mm, 0 mm), Point(" +
                         _fwdExtInmmStr + ", 0 mm, 0 mm));\n";
            var lst = feaFaceHullForm.VCurves;
            var curve = lst.First();
            double maxZ = curve.FeaPoints.Max(x => x.Z);
            curve.SetFeaCurveType(EnumFeaCurveType.TwoPointsLine);
            curve.ResetNameAndCode();
            curve.FeaPoints.ForEach(x =>
            {
                jsCommand += x.FullJsCodeInclName + "\n";
            });
            jsCommand += curve.JsCode;
            jsCommand += FeaConstants.HullFormName + " = SweepCurve(" + curve.JsName + ", " + "tmpGuideCurve" +
                         ");\n";
            var maxNhHeight = _allPanels.Where(p => p.IsOuterShell).ToList().Max(x => x.BoundingBox.MaxPoint.Z);
            // If the curve rises more than 0.001 above the highest outer-shell panel top, the hull
            // is divided at that height and the piece returned by divide is deleted. For example,
            // a curve top of 25.0 and a panel top of 24.5 give 25.0 > 24.501, so the hull is cut
            // at 24.5 m.
            if (maxZ > maxNhHeight + 0.001)
            {
                jsCommand += "tmpHull = Hull.divide(ZPlane3d(" + maxNhHeight + " m));\n";
                jsCommand += "Delete(tmpHull);\n";
            }

            // The mirrored hull form is made in the script by mirroring about the Y = 0 plane
            // under the affixed name.
            if (_isModelMirrored)
                jsCommand += _genieJs.GetJsMirrorPlaneY0(FeaConstants.HullFormName,
                    FeaConstants.HullFormName + FeaConstants.MirrorNameAffix);
            WriteJs_TryCatch_End();
            return jsCommand;
        }
        /// <summary>
        /// For faces whose edges at one part end have counterparts at the other end, moves end
        /// points out to the model extent. A point at the part's minimum X goes to the aft extent
        /// when the matching point at maximum X lies on an end curve, and vice versa to the forward
        /// extent. For example, with the part at 100–104 m and an extent of 90–120 m, (100, 5, 3)
        /// becomes (90, 5, 3) when (104, 5, 3) lies on an end curve.
        /// </summary>
        private void ExtendCsPartFeaFaces(List<FeaFace> faces)
        {
            // Get the curves that are on min and max x of the cross section part
            var minX = _csPart.GetBoundingBox().MinPoint.X;
            var maxX = _csPart.GetBoundingBox().MaxPoint.X;
            List<FeaCurve> aftCurves = FeaHelpers.FeaGeometryHelper.GetFeaCurvesFromFaces(faces, false, true);
            // fwdCurves collects the curves lying wholly at minimum X and then those wholly at
            // maximum X; aftCurves holds every curve returned for the faces.
            List<FeaCurve> fwdCurves = aftCurves.Where(x => IsSameX(x.FeaPoints.First().Point3D, minX) && IsSameX(x.FeaPoints.Last().Point3D, minX)).ToList();
            fwdCurves.AddRange(aftCurves.Where(x => IsSameX(x.FeaPoints.First().Point3D, maxX) && IsSameX(x.FeaPoints.Last().Point3D, maxX)));

            List<FeaCurve> lst = new List<FeaCurve>();
            foreach (var f in fwdCurves)
            {
                var feaCrvCopy = new FeaCurve();
                feaCrvCopy.CopyFrom(f, Vector3D.Zero);
                lst.Add(feaCrvCopy);
            }
            foreach (var face in faces)
            {
                if (IsAnyFaceEdgeLongitudinalContinious(face, lst, minX, maxX))
                {
                    bool isEdited = false;
                    List<FeaEdge> edgeLst = new List<FeaEdge>();
                    foreach (var edge in face.FeaEdges)
                    {
                        FeaEdge edgex = new FeaEdge();
                        edgex.CopyFrom(edge, Vector3D.Zero);
                        edgeLst.Add(edgex);
                        foreach (var pnt in edgex.FeaPoints)
                        {
                            if (IsSameX(pnt.Point3D, minX))
                            {
                                var maxPnt = new FeaPoint(maxX, pnt.Y, pnt.Z);
                                if (lst.Any(x=>x.FeaPoints.Any(y=>y.IsSameFeaPoint(maxPnt)) || FeaHelpers.FeaGeometryHelper.IsPointOnStraightSegment(x,maxPnt, true)))
                                {
                                    pnt.SetPoint3D(new Point3D(_aftModelExtInM, pnt.Y, pnt.Z), false);
                                    isEdited = true;
                                }
                            }
                            else if (IsSameX(pnt.Point3D, maxX))
                            {
                                var minPnt = new FeaPoint(minX, pnt.Y, pnt.Z);
                                if (lst.Any(x=>x.FeaPoints.Any(y=>y.IsSameFeaPoint(minPnt)) || FeaHelpers.FeaGeometryHelper.IsPointOnStraightSegment(x,minPnt, true)))
                                {
                                    pnt.SetPoint3D(new Point3D(_fwdModelExtInM, pnt.Y, pnt.Z), false);
                                    isEdited = true;
                                }
                            }
                        }

                        if (isEdited)
                        {
                            edgex.ResetBoundingBox();
                            edgex.ResetNameAndCode();
                        }
                    }

                    // Edited faces take the copied edge list and are recorded in _longFaces.
                    if (isEdited)
                    {
                        face.SetFeaEdges(edgeLst);
                        _longFaces.Add(face);
                    }
                }
            }
        }
        /// <summary>
        /// Decides from the first edge lying wholly at minimum or maximum X. For an edge with more
        /// than two points, its end points moved to the opposite end must be points of the end
        /// curves. For a two-point edge, both moved end points and the moved midpoint must lie on
        /// straight segments of the end curves. Later edges are not checked, and the result is
        /// false when no edge lies at either end.
        /// </summary>
        private bool IsAnyFaceEdgeLongitudinalContinious(FeaFace face, List<FeaCurve> minmaxCurves, double minX, double maxX)
        {
            foreach (var edge in face.FeaEdges)
            {
                FeaPoint firstPnt = edge.FeaPoints.First();
                FeaPoint lastPnt = edge.FeaPoints.Last();
                if (IsSameX(firstPnt.Point3D, minX) && IsSameX(lastPnt.Point3D, minX))
                {
                    var maxPntFirst = new FeaPoint(maxX, firstPnt.Y, firstPnt.Z);
                    var maxPntLast = new FeaPoint(maxX, lastPnt.Y, lastPnt.Z);
                    var midPnt = new FeaPoint(maxX, (firstPnt.Y + lastPnt.Y) / 2, (firstPnt.Z + lastPnt.Z) / 2);
                    if (edge.FeaPoints.Count > 2)
                    {
                        return minmaxCurves.Any(x =>
                                x.FeaPoints.Any(y => y.IsSameFeaPoint(maxPntFirst))) &&
                               minmaxCurves.Any(x =>
                                   x.FeaPoints.Any(y => y.IsSameFeaPoint(maxPntLast)));
                    }
                    
                    return minmaxCurves.Any(x => FeaHelpers.FeaGeometryHelper.IsPointOnStraightSegment(x, maxPntFirst, true)) &&
                        minmaxCurves.Any(x => FeaHelpers.FeaGeometryHelper.IsPointOnStraightSegment(x, maxPntLast, true)) &&
                        minmaxCurves.Any(x => FeaHelpers.FeaGeometryHelper.IsPointOnStraightSegment(x, midPnt, true));
                        
                }
                else if (IsSameX(firstPnt.Point3D, maxX) && IsSameX(lastPnt.Point3D, maxX))
                {
                    var minPntFirst = new FeaPoint(minX, firstPnt.Y, firstPnt.Z);
                    var minPntLast = new FeaPoint(minX, lastPnt.Y, lastPnt.Z);
                    var midPnt = new FeaPoint(minX, (firstPnt.Y + lastPnt.Y) / 2, (firstPnt.Z + lastPnt.Z) / 2);
                    if (edge.FeaPoints.Count > 2)
                    {
                        return minmaxCurves.Any(x =>
                                   x.FeaPoints.Any(y => y.IsSameFeaPoint(minPntFirst))) &&
                               minmaxCurves.Any(x =>
                                   x.FeaPoints.Any(y => y.IsSameFeaPoint(minPntLast)));
                    }

                    return minmaxCurves.Any(x => FeaHelpers.FeaGeometryHelper.IsPointOnStraightSegment(x, minPntFirst, true)) &&
                           minmaxCurves.Any(x => FeaHelpers.FeaGeometryHelper.IsPointOnStraightSegment(x, minPntLast, true)) &&
                           minmaxCurves.Any(x => FeaHelpers.FeaGeometryHelper.IsPointOnStraightSegment(x, midPnt, true));
                }
            }
            return false;
        }
        bool IsSameX(Point3D pnt, double refX)
        {
            // Equality of X within Snap tolerance.
            return (Math.Abs(pnt.X - refX) < Tolerance.Snap);
        }
        /// <summary>
        /// Appends the summary as JS comment lines: the exported panel count, faulty faces from
        /// OriginalFeaFaces with bounding box and reason, unmapped panels and unmapped stiffeners,
        /// then the error-array printout.
        /// </summary>
        private void WriteJsCsPartExportingSummary()
        {
            WriteJsGeneral("// Summary of exporting: ");
            WriteJsGeneral("// No. of panels successfully exported: " + (FeaPlates.Count - _notMappedPanels.Count));
            var nonExportableFeaFaces = GeoModel.OriginalFeaFaces
                .Where(x => x.FeaFaceType == EnumFeaFaceType.Faulty).ToList();
            if (nonExportableFeaFaces.Count > 0)
            {
                WriteJsGeneral("// Surface not able to be exported: " + nonExportableFeaFaces.Count);
                foreach (var f in nonExportableFeaFaces)
                    WriteJsGeneral("//     " + f.JsName + ", with bounding box: " + f.BoundingBox +
                                   ". Reason: " + f.Note);
            }

            if (_notMappedPanels.Count > 0)
            {
                WriteJsGeneral("// Structure not able to be exported: " + _notMappedPanels.Count);
                foreach (var p in _notMappedPanels)
                    WriteJsGeneral("//     " + p.ScriptableName + ", with bounding box: " + p.BoundingBox);
            }
            if (_notMappedStiffeners.Count > 0)
            {
                WriteJsGeneral("// Structure not able to be exported: " + _notMappedStiffeners.Count);
                foreach (var p in _notMappedStiffeners)
                    WriteJsGeneral("//     " + p.Name + ", with bounding box: " + p.GetBoundingBox());
            }
            WriteJsPrintGeniETryCatchErrorArray();
        }
    }
}
