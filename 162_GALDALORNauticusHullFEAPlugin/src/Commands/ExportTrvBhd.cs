/*
 * Builds a JS modelling script for a transverse bulkhead, or for a chosen cross-section part, and
 * writes it to the inherited export stream. Execute runs the full path and ExecuteSync runs a
 * shorter one; both load the part, and Execute then calls OpenGeniE. GenerateJs_TrvBhd drives the
 * export: a setup method fills the panel lists and GenieModel, two reset steps reshape faces
 * around the bulkhead, and a chain of write steps emits hull form, inner faces, plates, stiffener
 * snaps, boundary conditions, bulkhead copies, wet surfaces and a summary. The private lists are
 * shared state that earlier steps fill and later steps read, so the order of calls inside
 * GenerateJs_TrvBhd matters.
 */
#region Using directives

using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheadsPlugin.Model;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology.FeaStructure;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Nauticus.ShipDataPlugin.Model;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Threading;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology.FeaProperties;
using Panel = GALDALOR.Commons.StructuralModel.Model.Panel;

#endregion

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    /// <summary>
    /// Export command for one bulkhead or cross-section part. The model extents (_aftModelExtInM,
    /// _fwdModelExtInM), the bulkhead limits, _txtStream and GenieModel are inherited from
    /// ExportFeaModelBase, and every write step appends to that same stream.
    /// </summary>
    public class ExportTrvBhd : ExportFeaModelBase
    {
        #region Constructor
        /// <summary>
        /// Part loaded by CrossSectionSerializingHelper in Execute or ExecuteSync. Most geometry
        /// steps read its XPositionInMeter, and WriteJsFile stops with an error while it is null.
        /// </summary>
        CrossSectionPart _csPart;
        
        public ExportTrvBhd(FEAnalysis feAnalysis, Dispatcher dispatcher)
            : base(feAnalysis, dispatcher)
        {
        }

        /// <summary>
        /// Panels gathered from the part's general panel descendants. Both setup methods replace
        /// this list, and InitializePlatelist maps it to plates before the transverse panels.
        /// </summary>
        List<Panel> _longPanels = new List<Panel>();
        /// <summary>
        /// Transverse bulkhead panels. This list is filled only in bulkhead mode and stays empty
        /// when a cross-section part is extruded.
        /// </summary>
        List<Panel> _trvsPanels = new List<Panel>();
        /// <summary>
        /// Union of the longitudinal and transverse panels, handed to SetFeaSectionList. The setup
        /// methods add to it without clearing it first.
        /// </summary>
        List<Panel> _allPanels = new List<Panel>();
        /// <summary>
        /// Faces that ResetTrvBhdPFeaFaces stretched to the model extents.
        /// ResetShortFaceInLongPanel uses this list to sort plates into long and copyable.
        /// </summary>
        List<FeaFace> _longFaces = new List<FeaFace>();
        /// <summary>
        /// Plates that own at least one stretched long face. Only these plates get end beams and
        /// support curves in WriteJsBoundaryCondition.
        /// </summary>
        List<FeaPlate> _longPlates = new List<FeaPlate>();
        /// <summary>
        /// X offsets from the part's position to each bulkhead copy target, filled by
        /// SetTrvBhdCopyOffsets and read by WriteJsCopyTrvBhd.
        /// </summary>
        List<double> _bhdCopyOffsets = new List<double>();
        /// <summary>
        /// True when a cross-section part is exported instead of a transverse bulkhead. It selects
        /// the part name, the setup branch and the stiffener filtering, and it disables the
        /// bulkhead copies.
        /// </summary>
        bool _extrudeCrossSectionPart;
        /// <summary>
        /// True when all relevant panels lie at Y &gt;= -Tolerance.Snap. In that case no mirrored
        /// hull form or hull boundary condition is written.
        /// </summary>
        private bool _onlyPortsideMode;
        /// <summary>
        /// Non-hull plates that are not long plates. WriteJsCopyTrvBhd translates these plates to
        /// each copy offset.
        /// </summary>
        private List<FeaPlate> _platesToBeCopied = new List<FeaPlate>();
        /// <summary>
        /// Panels that could not be turned into plates, either because they have no reference
        /// surfaces or because no face matched them. They are listed in the summary.
        /// </summary>
        private List<Panel> _notMappedPanels = new List<Panel>();
        /// <summary>
        /// Stiffeners rejected by GetStiffenersFromPanel because they lie outside the panel box or
        /// overlap a stiffener that is already mapped. They are reported in the summary.
        /// </summary>
        private List<Stiffener> _notMappedStiffeners = new List<Stiffener>();
        /// <summary>
        /// The first stiffener seen for each distinct X projection. GetNhStiffenerOffsectX uses it
        /// to skip later stiffeners that lie on the same transverse plane.
        /// </summary>
        private List<Stiffener> _trvSapcingStiffeners = new List<Stiffener>();
        #endregion

        #region ICommand Implementation
        
        
        
        /// <summary>
        /// Unconditionally true, so Execute goes straight to validation.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Entry point for the interactive export. It validates, loads the part, writes the script
        /// on the dispatcher, opens the result and cleans up the text stream on every exit path.
        /// </summary>
        public override async void Execute()
        {
            if (this.CanExecute())
            {
                this.SetGenieWorkspacePath(_feAnalysis.Extrude.GeniEWorkspaceName);
                // The checks short-circuit in order: data, then Hgla positions, then plate segment
                // properties. Any failure cleans the stream and returns without writing.
                if (!this.ValidateData() || !this.ValidateHglaPositions() || !IsPlateSegmentPropertiesSupported(true))
                {
                    TxtStreamFinishCleaning();
                    return;
                }
                try
                {
                    Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                    // Get the CrossSectionPart
                    var csPart = GetCsPartByName(GetCsPartName());
                    // A null result means no part matched the name chosen by GetCsPartName.
                    // Possible causes are that no selection was made or that the wrong mode flag
                    // is set.
                    if (csPart == null)
                    {
                        LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, "No Cross section part was selected", true);
                        TxtStreamFinishCleaning();
                        return;
                    }
                    else
                    {
                        CrossSectionSerializingHelper csHelper = new CrossSectionSerializingHelper();
                        // Every later step works on this loaded part rather than on the lookup
                        // result.
                        _csPart = csHelper.LoadCsPartSync(csPart);
                    }
                    // WriteJsFile is routed through _dispatcher so that it runs on the
                    // dispatcher's thread. OpenGeniE is called only when the script was written
                    // successfully.
                    await _dispatcher.Invoke(async () =>
                    {
                        if (this.WriteJsFile())
                        {
                            this.OpenGeniE();
                        }
                    });
                    // The cursor is reset and the stream cleaned even when WriteJsFile returned
                    // false.
                    Cursor.Current = System.Windows.Forms.Cursors.Default;
                    TxtStreamFinishCleaning();
                }
                catch (Exception ex)
                {
                    // Any exception thrown during loading or writing ends up here. It is logged as
                    // an error, and the cursor and stream are restored.
                    Cursor.Current = System.Windows.Forms.Cursors.Default;
                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, ex.Message, true);
                    TxtStreamFinishCleaning();
                    return;
                }
            }
        }
        /// <summary>
        /// Must be called before Execute or ExecuteSync. The flag decides which selected name is
        /// looked up and which setup branch GenerateJs_TrvBhd takes.
        /// </summary>
        public void SetExportCrossSectionPart(bool exportCrossSectionPart)
        {
            _extrudeCrossSectionPart = exportCrossSectionPart;
        }

        /// <summary>
        /// Calculate the offests the at location to new transverse bulkheads to be copied at
        /// </summary>
        private void SetTrvBhdCopyOffsets()
        {
            var cenBhdX = _csPart.XPositionInMeter;
            _bhdCopyOffsets.Clear();
            // An offset is kept only if the target differs from the part's X by more than
            // Tolerance.Snap. For example, with the part at 50 and aft-most, aft target, forward
            // target and forward-most at 30, 40, 60 and 70, the offsets are -20, -10, 10 and 20.
            // If the aft target were 50, it would be dropped.
            if (Math.Abs(_aftMostBhdXInM - cenBhdX) > Tolerance.Snap)
            {
                _bhdCopyOffsets.Add(_aftMostBhdXInM - cenBhdX);
            }
            if (Math.Abs(_aftTargetBhdXInM - cenBhdX) > Tolerance.Snap)
            {
                _bhdCopyOffsets.Add(_aftTargetBhdXInM - cenBhdX);
            }
            if (Math.Abs(_fwdTargetBhdXInM - cenBhdX) > Tolerance.Snap)
            {
                _bhdCopyOffsets.Add(_fwdTargetBhdXInM - cenBhdX);
            }
            if (Math.Abs(_fwdMostBhdXInM - cenBhdX) > Tolerance.Snap)
            {
                _bhdCopyOffsets.Add(_fwdMostBhdXInM - cenBhdX);
            }
        }

        /// <summary>
        /// Warns and returns false when the part's X is outside [aftLimit, fwdLimit]. For example,
        /// X = 75 with limits 30 and 70 fails. The limits themselves are accepted.
        /// </summary>
        private bool ValidateCspartPosition(CrossSectionPart csPart, double aftLimit, double fwdLimit)
        {
            var xPos = csPart.XPositionInMeter;
            if (xPos < aftLimit || xPos > fwdLimit)
            {
                string warningMessage = "Selected bulkhead is not located in model extent defined in General Settings.";
                LogService.WarningMessage(Constants.LogServiceFEManagerCategory, warningMessage, true);
                return false;
            }
            return true;
        }
        #endregion

        #region Public Methods
        //This should be called within the STA thread
        public override bool WriteJsFile()
        {
            // The progress bar is hidden on each return path, including the null-part path and the
            // exception path, so it does not stay visible after a failure.
            using (var scope = new InitializationScope(true))
            {
                // Start the progress bar
                var statusBarService = ServiceContainer.Current?.Resolve<IStatusBarService>();
                string progressMessage = "Write JS codes";
                statusBarService.ShowProgressBar(progressMessage, 5);
                
                try
                {
                    // Guards against WriteJsFile being called before Execute or ExecuteSync has
                    // loaded the part.
                    if (_csPart == null)
                    {
                        string strErr = "The selected transverse bulkhead is not found";
                        LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, strErr, true);
                        // finish the progress bar
                        statusBarService.HideProgressBar(progressMessage);
                        return false;
                    }

                    // The result of GenerateJs_TrvBhd is returned as is. A false result means the
                    // part position check failed inside setup.
                    bool res = GenerateJs_TrvBhd();
                    // finish the progress bar
                    statusBarService.HideProgressBar(progressMessage);
                    return res;
                }
                catch (System.Exception ex)
                {
                    // Exceptions from any generation step are logged with the exception object and
                    // turned into a false return.
                    statusBarService.HideProgressBar(progressMessage);
                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, ex.Message, ex, true);
                    return false;
                }
            }
        }

        /// <summary>
        /// Non-interactive variant. It runs only ValidateData, writes the script on the calling
        /// thread, does not open the result, and flushes and disposes _txtStream directly instead
        /// of calling TxtStreamFinishCleaning.
        /// </summary>
        public void ExecuteSync()
        {
            this.SetGenieWorkspacePath(_feAnalysis.Extrude.GeniEWorkspaceName);
            if (!this.ValidateData())
            {
                return;
            }
            try
            {
                //Bounding box of the cross section part will provide us the Path
                //to extrude. 
                var csPart = GetCsPartByName(GetCsPartName());
                if (csPart == null)
                {
                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, "No Cross section part was selected", true);
                    _txtStream.Flush();
                    _txtStream.Dispose();
                    return;
                }
                else
                {
                    CrossSectionSerializingHelper csHelper = new CrossSectionSerializingHelper();
                    _csPart = csHelper.LoadCsPartSync(csPart);
                }
                // The return value is ignored here, so a failed position check still flushes and
                // disposes the stream.
                this.GenerateJs_TrvBhd();
                _txtStream.Flush();
                _txtStream.Dispose();
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, ex.Message, true);
            }
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Returns the selected cross-section name in cross-section mode and the selected
        /// transverse bulkhead name otherwise, both taken from the Extrude settings.
        /// </summary>
        private string GetCsPartName()
        {
            var extrude = _feAnalysis.Extrude;
            var csPartName = _extrudeCrossSectionPart ? extrude.SelectedCrossSection : extrude.SelectedTrvBhd;
            return csPartName;
        }

        /// <summary>
        /// Sequencing rules: setup must fill GenieModel and the panel lists first.
        /// ResetTrvBhdPFeaFaces fills _longFaces, which ResetShortFaceInLongPanel needs in order to
        /// fill _longPlates and _platesToBeCopied, and those two lists drive
        /// WriteJsBoundaryCondition and WriteJsCopyTrvBhd. Returns false only when a setup method
        /// rejects the part position.
        /// </summary>
        private bool GenerateJs_TrvBhd()
        {

            // The bulkhead's X extent becomes the minX and maxX that the face-reset steps compare
            // point coordinates against.
            double bhdMinX = _csPart.GetBoundingBox().MinPoint.X;
            double bhdMaxX = _csPart.GetBoundingBox().MaxPoint.X;

            WriteJsGeneralGenieInformation(_aftModelExtInM, _fwdModelExtInM);

            // Helper function definitions are written before any code that calls them. For
            // example, GetStiffersByNamePrefix is called by the copy code further down.
            InjectNecessaryGenieJsFunctions();
            if (_extrudeCrossSectionPart)
            {
                // setup the feaModel for whole vessel
                if (!this.SetupGenieModelForCrossSectionPart(_csPart, bhdMinX, bhdMaxX))
                {
                    return false;
                }
            }
            else
            {
                if (!this.SetupGenieModelForTrvsBhd(bhdMinX, bhdMaxX))
                {
                    return false;
                }
            }

            this.WriteJsGeneralInformation();
            // Stretches faces that run continuously across the bulkhead width out to the model
            // extents, and records them in _longFaces.
            ResetTrvBhdPFeaFaces(bhdMinX, bhdMaxX, GenieModel.GeoModel.GlobalInnerFaces);
            // Pulls edges of the remaining plates' faces from the bulkhead ends to the nearest
            // girder positions, and sorts plates into long and copyable.
            this.ResetShortFaceInLongPanel(bhdMinX, bhdMaxX);
            // Runs again after the two reset steps have moved points, before the inner face code
            // is written below.
            GenieModel.GeoModel.SetupGlobalInnerFaces();

            // The hull form script is built from the middle hull form face.
            WriteJsGeneral(GetTrvBhdHullFromCode(GenieModel.GeoModel.MiddleHullForm));
            WriteJsBoundaryCondition_hullForm();
            // The inner faces are written before the plates, because the plate code in the next
            // line follows.
            WriteJsGeneral(GenieModel.GeoModel.GlobalInnerFacesJsCode);
            GenieModel.PlateList.ForEach(x => WriteJsGeneral(x.JsCode));

            // Stiffener snaps can be set up only after all plates exist, because a stiffener can
            // snap to one on another plate.
            var snappedStiffeners = SetupStiffenerSnapping(GenieModel.PlateList);
            WriteJsSnappedStiffener(snappedStiffeners);

            this.WriteJsBoundaryCondition();

            // Does nothing in cross-section mode.
            this.WriteJsCopyTrvBhd();

            this.WriteJsWetSurfaces();

            this.WriteJsCleanDummyMembers();

            // Curves are cleaned after all geometry and copies have been written. The summary is
            // appended last as script comments.
            ExportFeaModelBase.Genie_CleanAllCurves(_txtStream);
            WriteJsTrvBhdExportingSummary();
            return true;
        }


        /// <summary>
        /// For example, a face from X = 40 to 60 with the part at 50 becomes the original trimmed
        /// to 40..50 and a copy named with "_n" trimmed to 50..60. A face that merely touches 50
        /// within Tolerance.Snap is kept unchanged.
        /// </summary>
        private List<FeaFace> SplitLongFaceAtCspartXPos()
        {
            var res = new List<FeaFace>();
            var faceXPosition = _csPart.XPositionInMeter;
            foreach (var face in GenieModel.GeoModel.GlobalInnerFaces)
            {
                // The bounding box is refreshed before reading, because earlier steps may have
                // changed the face's geometry.
                face.ResetBoundingBox();
                var facemin = face.BoundingBox.MinPoint.X;
                var facemax = face.BoundingBox.MaxPoint.X;
                if (faceXPosition - facemin > Tolerance.Snap && facemax - faceXPosition > Tolerance.Snap)
                {
                    // The copy is placed with a zero offset vector, so it starts on the same
                    // geometry and only the trims below separate the two pieces.
                    var newFace = face.CopyByOffset(face.JsName + "_n", new OBBEBEX.One.Geometry.Vector3D(0, 0, 0));
                    // Split Faces
                    // Trim the curve first
                    face.TrimFaceByXLimits(facemin, faceXPosition);
                    newFace.TrimFaceByXLimits(faceXPosition, facemax);
                    res.Add(face);
                    res.Add(newFace);
                }
                else
                {
                    res.Add(face);
                }
            }
            return res;
        }

        /// <summary>
        /// Splits faces that have an edge chain at the part's X into strips wherever a longitudinal
        /// general panel's end points fall on that chain. The first loop collects those points, and
        /// the second loop rebuilds the faces.
        /// </summary>
        private void SplitFaceAtPlateBoundary(List<FeaFace> globalInnerFaces)
        {
            var newGlobalInnerFaces = new List<FeaFace>();
            var nhPanelPnts = new List<FeaPoint>();
            foreach (var panel in _longPanels)
            {
                // Panels on the outer shell are skipped, so hull plating contributes no split
                // points.
                if (!FeaGeometryHelper.IsFaceOnOuterShell(panel.GetSurfaces().First()))
                {
                    var genPanel3ds = panel.GetGeneralPanelConceptsOnPanel().ToList();
                    foreach (var gp3d in genPanel3ds)
                    {
                        foreach (var gp in gp3d.GeneralPanels)
                        {
                            var pnts = gp.Curve.CurvePoints;
                            // Only curves that start at the part's X within Tolerance.Snap and
                            // have at least two points contribute their first and last points.
                            // Points within 1e-3 of a point already collected are discarded as
                            // duplicates.
                            if (Math.Abs(gp.Curve.BoundingBox.MinPoint.X - _csPart.XPositionInMeter) < Tolerance.Snap && pnts.Count > 1)
                            {
                                // add new X
                                var feaPnt1 = new FeaPoint(pnts.First());
                                var feaPnt2 = new FeaPoint(pnts.Last());
                                if (!nhPanelPnts.Any(x => x.IsSameFeaPoint(feaPnt1, 1e-3)))
                                {
                                    nhPanelPnts.Add(feaPnt1);
                                }
                                if (!nhPanelPnts.Any(x => x.IsSameFeaPoint(feaPnt2, 1e-3)))
                                {
                                    nhPanelPnts.Add(feaPnt2);
                                }
                            }
                        }
                    }
                }
            }
            foreach (var face in globalInnerFaces)
            {
                // Faces with no X extent lie in a transverse plane. They have no edges to split
                // along X and are kept as they are.
                if (Math.Abs(face.BoundingBox.MinPoint.X - face.BoundingBox.MaxPoint.X) > Tolerance.Snap)
                {
                    List<FeaPoint> nhPnts = new List<FeaPoint>();
                    // Gathers the edges lying wholly at the part's X. Their end points form a
                    // chain along the face's edge at that station.
                    foreach (var pp in face.FeaEdges.Where(x => Math.Abs(x.BoundingBox.MinPoint.X - _csPart.XPositionInMeter) < Tolerance.Snap && Math.Abs(x.BoundingBox.MaxPoint.X - _csPart.XPositionInMeter) < Tolerance.Snap).ToList())
                    {
                        nhPnts.Add(pp.FeaPoints.First());
                        nhPnts.Add(pp.FeaPoints.Last());
                    }
                    List<FeaPoint> capPnts = new List<FeaPoint>();

                    foreach (var pnt in nhPnts)
                    {
                        // A point that appears once in the list is an end of the chain. For
                        // example, edges A-B and B-C give the list A, B, B, C, and only A and C
                        // are ends.
                        if (nhPnts.Where(x => x.IsSameFeaPoint(pnt, 1e-3)).Count() == 1)
                        {
                            capPnts.Add(pnt);
                        }
                    }
                    // Only a single open chain with exactly two ends is split. Any other case
                    // leaves the face as it is.
                    if (capPnts.Count == 2)
                    {

                        var newFeaCurve = new FeaCurve(capPnts, EnumFeaCurveType.StraightLine);
                        var n = nhPanelPnts.Where(x => FeaGeometryHelper.IsPointOnStraightSegment(newFeaCurve, x)).ToList();
                        if (n.Count > 0)
                        {
                            // Split points are ordered by distance from the first end. For
                            // example, ends at Y = 0 and Y = 6 with points at Y = 4 and Y = 2 give
                            // the order 0, 2, 4, 6, which makes three strips.
                            n = n.OrderBy(x => x.DistanceToSquared(capPnts.First())).ToList();
                            List<FeaPoint> allPnts = new List<FeaPoint>();
                            allPnts.Add(capPnts.First());
                            allPnts.AddRange(n);
                            allPnts.Add(capPnts.Last());

                            // The strip's far side is taken at whichever X extreme of the face is
                            // not the part's X.
                            double newX = face.BoundingBox.MinPoint.X;
                            if (Math.Abs(face.BoundingBox.MinPoint.X - _csPart.XPositionInMeter) < Tolerance.Snap)
                            {
                                newX = face.BoundingBox.MaxPoint.X;
                            }

                            // Each strip is a four-edge quad between consecutive chain points and
                            // their copies at newX, named with "_st_" plus its index. It keeps the
                            // original face's reference faces and watertightness.
                            for (var i = 0; i < allPnts.Count - 1; i++)
                            {
                                var feaEdges = new List<FeaEdge>();
                                var p1 = allPnts[i];
                                var p2 = allPnts[i + 1];
                                var p3 = new FeaPoint(newX, p1.Y, p1.Z);
                                var p4 = new FeaPoint(newX, p2.Y, p2.Z);
                                feaEdges.Add(new FeaEdge(p1, p2, EnumFeaCurveType.StraightLine));
                                feaEdges.Add(new FeaEdge(p3, p4, EnumFeaCurveType.StraightLine));
                                feaEdges.Add(new FeaEdge(p1, p3, EnumFeaCurveType.StraightLine));
                                feaEdges.Add(new FeaEdge(p2, p4, EnumFeaCurveType.StraightLine));
                                newGlobalInnerFaces.Add(new FeaFace(face.JsName + "_st_" + i, feaEdges, face.RefFaces, EnumFeaFaceType.HorizonZPlane, isWaterTight: face.IsWaterTight));
                            }
                            continue;
                        }
                    }
                }
                newGlobalInnerFaces.Add(face);
            }
            globalInnerFaces = newGlobalInnerFaces;
        }

        private void WriteJsWetSurfaces()
        {
            // Emits wet-surface code for each plate when the Extrude settings request it.
            if (_feAnalysis.Extrude.IncludeWetSurface)
            {
                foreach (var plate in GenieModel.PlateList)
                {
                    WriteJsWetSurface_2d(plate.NhPanel, plate.JsName);
                }
            }
        }

        /// <summary>
        /// Writes end beams for each long plate, and writes support curves only where
        /// ShouldSupportingCurveApply accepts the plate's panel.
        /// </summary>
        private void WriteJsBoundaryCondition()
        {
            if (_feAnalysis.Extrude.IncludeBoundaryCondition)
            {
                foreach (FeaPlate plate in _longPlates)
                {
                    WriteJsEndBeams_2d(plate.JsName);
                    if (ShouldSupportingCurveApply(plate.NhPanel))
                    {
                        WriteJsSupportCurves_2d(plate.JsName);
                    }
                }
            }
        }

        private void WriteJsBoundaryCondition_hullForm()
        {
            if (_feAnalysis.Extrude.IncludeBoundaryCondition)
            {
                this.WriteJsEndBeams_2d(ExportFeaModelBase.ExportConstants.HullFormName);
                this.WriteJsSupportCurves_2d(ExportFeaModelBase.ExportConstants.HullFormName);
                // The mirrored hull form exists only when the model is not portside-only, so its
                // boundary conditions are written only in that case.
                if (!_onlyPortsideMode)
                {
                    this.WriteJsEndBeams_2d(ExportFeaModelBase.ExportConstants.HullFormName + ExportFeaModelBase.ExportConstants.MirrorNameAffix);
                    this.WriteJsSupportCurves_2d(ExportFeaModelBase.ExportConstants.HullFormName + ExportFeaModelBase.ExportConstants.MirrorNameAffix);
                }
            }
        }

        /// <summary>
        /// For each copy offset, writes a name map of plates and stiffeners and a copyTranslate
        /// call. Each copy is renamed with an affix derived from its target X.
        /// </summary>
        private void WriteJsCopyTrvBhd()
        {
            if (_extrudeCrossSectionPart)
            {
                return;
            }
            foreach (var bhdOffset in _bhdCopyOffsets)
            {
                // True when the copy lands on the aft or forward model extent, that is, when part
                // X + offset equals the extent within Tolerance.Snap. For example, with the part
                // at 50, an offset of -20 and an aft extent of 30, the result is true.
                bool isEnd = Math.Abs(bhdOffset - _aftModelExtInM + _csPart.XPositionInMeter) < Tolerance.Snap || Math.Abs(bhdOffset - _fwdModelExtInM + _csPart.XPositionInMeter) < Tolerance.Snap;
                string frameJsAffix = GetFrameNoJsNameAffixByOffset(bhdOffset);
                _txtStream.WriteLine("MyModelTransformerMap = ObjectNameMap();");
                foreach (var plate in _platesToBeCopied)
                {
                    var minX = plate.NhPanel.BoundingBox.MinPoint.X + bhdOffset;
                    var maxX = plate.NhPanel.BoundingBox.MaxPoint.X + bhdOffset;
                    // A plate is copied only when its shifted X range stays inside the model
                    // extents, allowing Tolerance.Snap. For example, a plate spanning 49..51 with
                    // an offset of 20 and a forward extent of 70 would reach 71 and is skipped.
                    if (minX > _aftModelExtInM - Tolerance.Snap && maxX < _fwdModelExtInM + Tolerance.Snap)
                    {
                        string plateName = plate.JsName + frameJsAffix;
                        _txtStream.WriteLine("MyModelTransformerMap.Add(" + plate.JsName + ", '" + plateName + "');");
                    }
                }
                foreach (var p in GenieModel.PlateList)
                {
                    foreach (var s in p.FeaStiffeners)
                    {
                        // Stiffeners lying in an X plane are copied through a name-prefix lookup
                        // in the script. When the copy lands on a model end, stiffeners with a
                        // nonzero NhStiffenerOffsectX are left out.
                        if (FeaModelHelper.IsBoundBoxOnXPlane(s.BoundingBox) && !(Math.Abs(s.NhStiffenerOffsectX) > Tolerance.Snap && isEnd))
                        {
                            _txtStream.WriteLine("tmpStiffenerArray = GetStiffersByNamePrefix('" + s.JsName + "');");
                            _txtStream.WriteLine("   for(var ts in tmpStiffenerArray){");
                            _txtStream.WriteLine("      MyModelTransformerMap.Add(ts, 'Copied_' + ts.Name + '" + frameJsAffix + "');}");
                        }
                    }
                }

                var offsetVec = new FeaVector(bhdOffset, 0, 0);
                _txtStream.WriteLine("ModelTransformer(MyModelTransformerMap).copyTranslate(" + offsetVec.JsCode + ");");
            }
        }

        /// <summary>
        /// Finds the girder positions nearest to the part on each side and moves the bulkhead-end
        /// points of the non-long plates' faces onto them. It also fills _longPlates and
        /// _platesToBeCopied.
        /// </summary>
        private void ResetShortFaceInLongPanel(double minX, double maxX)
        {
            var girderCols = _girdersAndBulkheads?.GirderPositions?.Locations;
            // Girders within minGap of the part's X are ignored on both sides. The ±defaultMinMax
            // values mark that no girder was found on a side.
            var minGap = 0.1;
            var defaultMinMax = 1e+6;
            var minNextX = -defaultMinMax;
            var maxNextX = defaultMinMax;
            if (girderCols != null)
            {
                foreach (var girder in girderCols)
                {
                    // For example, with the part at 50 and girders at 46, 49.95 and 54, the girder
                    // at 49.95 lies within 0.1 and is ignored, giving minNextX = 46 and maxNextX =
                    // 54.
                    if (girder.Meter < _csPart.XPositionInMeter - minGap && girder.Meter > minNextX)
                    {
                        minNextX = girder.Meter;
                    }
                    if (girder.Meter > _csPart.XPositionInMeter + minGap && girder.Meter < maxNextX)
                    {
                        maxNextX = girder.Meter;
                    }
                }
            }

            // A side with no girder keeps its sentinel value, and its points are left unmoved.
            bool changeMinX = minNextX != -defaultMinMax;
            bool changeMaxX = maxNextX != defaultMinMax;

            foreach (var plate in GenieModel.PlateList)
            {
                // A plate that owns any stretched long face counts as a long plate, and none of
                // its faces are moved.
                if (plate.FeaFaces.Any(x => _longFaces.Contains(x)))
                {
                    _longPlates.Add(plate);
                }
                else
                {
                    // In cross-section mode, and for both hull form plates, nothing is moved and
                    // nothing is queued for copying.
                    if (!_extrudeCrossSectionPart
                        && plate.JsName != ExportFeaModelBase.ExportConstants.HullFormName
                        && plate.JsName != ExportFeaModelBase.ExportConstants.HullFormName + ExportFeaModelBase.ExportConstants.MirrorNameAffix)
                    {
                        foreach (var f in plate.FeaFaces)
                        {
                            // Faces lying in an X plane are skipped. Only faces with an X extent
                            // have end points at minX or maxX.
                            if (!FeaModelHelper.IsBoundBoxOnXPlane(f.BoundingBox))
                            {
                                bool isChanged = false;
                                foreach (var z in f.FeaEdges)
                                {
                                    foreach (var p in ((FeaCurve)z).FeaPoints)
                                    {
                                        // Points at the bulkhead's min X move to the aft girder
                                        // and points at its max X move to the forward girder. Y
                                        // and Z are kept.
                                        if (changeMinX && IsSameX(p.Point3D, minX))
                                        {
                                            p.SetPoint3D(new OBBEBEX.One.Geometry.Point3D(minNextX, p.Y, p.Z), false);
                                            isChanged = true;
                                        }
                                        else if (changeMaxX && IsSameX(p.Point3D, maxX))
                                        {
                                            p.SetPoint3D(new OBBEBEX.One.Geometry.Point3D(maxNextX, p.Y, p.Z), false);
                                            isChanged = true;
                                        }
                                    }
                                    // A curve whose points moved gets its name and code
                                    // regenerated so that the script reflects the new geometry.
                                    if (isChanged)
                                    {
                                        ((FeaCurve)z).ResetNameAndCode();
                                    }
                                }
                                // The face's bounding box and code are rebuilt only when at least
                                // one of its points moved.
                                if (isChanged)
                                {
                                    f.ResetBoundingBox();
                                    f.ResetJsCode();
                                }
                            }
                        }

                        // A plate whose panel is not in an X plane loses its stiffeners, and its
                        // code is rebuilt without them before it is copied.
                        if (!FeaModelHelper.IsBoundBoxOnXPlane(plate.NhPanel.BoundingBox))
                        {
                            plate.FeaStiffeners.Clear();
                            plate.SetJsCode();
                        }
                        _platesToBeCopied.Add(plate);
                    }
                }
            }
        }
        /// <summary>
        /// The affix is "_FR" followed by the string FeaModelHelper produces from
        /// ConvertFromDoubleToFrameNumber at the absolute X, part X + offset.
        /// </summary>
        private string GetFrameNoJsNameAffixByOffset(double offset)
        {
            var xStrHelper = new XPositionStringHelper();
            var x = _csPart.XPositionInMeter + offset;
            return "_FR" + FeaModelHelper.GetFrameNoJsString(xStrHelper.ConvertFromDoubleToFrameNumber(x));
        }

        /// <summary>
        /// Longitudinal panels are mapped first and transverse panels receive the leftover faces.
        /// countedFeaFaces keeps a face from going to two plates, and countedStiffeners keeps a
        /// stiffener from going to two plates.
        /// </summary>
        private void InitializePlatelist()
        {
            // for long structure
            List<FeaFace> countedFeaFaces = new List<FeaFace>();
            List<Stiffener> countedStiffeners = new List<Stiffener>();
            foreach (var panel in _longPanels)
            {
                // A panel without reference surfaces cannot be matched to faces, so it is recorded
                // as not mapped.
                if (panel.RefSurfaces.Count == 0)
                {
                    _notMappedPanels.Add(panel);
                    continue;
                }
                // Faces of type PointingDown are never offered to longitudinal panels. The summary
                // lists them as not exported.
                var feaFaces = GenieModel.GeoModel.GlobalInnerFaces.Where(x => x.FeaFaceType != EnumFeaFaceType.PointingDown).Where(x => !countedFeaFaces.Contains(x)).ToList();
                var newPlate = GetFeaPlatesFromLongitudinalPanel(panel, feaFaces, countedStiffeners);
                newPlate.ForEach(x => countedFeaFaces.AddRange(x.FeaFaces));
                GenieModel.PlateList.AddRange(newPlate);
            }
            // for transverse structure
            foreach (var panel in _trvsPanels)
            {
                if (panel.RefSurfaces.Count == 0)
                {
                    _notMappedPanels.Add(panel);
                    continue;
                }
                var feaFaces = FeaModelHelper.GetFeaFacesFromSurfaces(GenieModel.GeoModel.GlobalInnerFaces.Where(x => !countedFeaFaces.Contains(x)).ToList(), panel.RefSurfaces);
                // A transverse panel whose surfaces match no remaining face is reported as not
                // mapped rather than exported as an empty plate.
                if (feaFaces.Count == 0)
                {
                    _notMappedPanels.Add(panel);
                    continue;
                }
                var newPlate = GetFeaPlateFromTrvsPanel(panel, feaFaces, countedStiffeners);
                countedFeaFaces.AddRange(newPlate.FeaFaces);
                GenieModel.PlateList.Add(newPlate);
            }
        }

        /// <summary>
        /// Writes each helper function definition into the stream so that later script lines can
        /// call them.
        /// </summary>
        private void InjectNecessaryGenieJsFunctions()
        {
            GenieJs.InjectFunction_AddSeamsToPlatePanel(_txtStream);
            GenieJs.InjectFunction_GetPlateByNameKeyword(_txtStream);
            GenieJs.InjectFunction_UVLocatePlateObject(_txtStream);
            GenieJs.InjectFunction_AssignScantlingPropertiesToUVObject(_txtStream);
            GenieJs.InjectFunction_ProjectCurve(_txtStream);
            GenieJs.InjectFunction_CreateStiffenerByProjectingCurve(_txtStream);
            GenieJs.InjectFunction_IntersectCurvedShell(_txtStream);
            GenieJs.InjectFunction_TwoPointsDistanceSquare(_txtStream);
            GenieJs.InjectFunction_FindCloserPntToPnt(_txtStream);
            GenieJs.InjectFunction_JoinTmpArrayOfEdges(_txtStream);
            GenieJs.InjectFunction_GetStiffersByNamePrefix(_txtStream);
        }

        /// <summary>
        /// Builds one plate from a transverse panel. Its edges come from the valid seams, one
        /// segment is made per plate with mapped material, thickness and centre point, and its
        /// stiffeners are those not yet counted.
        /// </summary>
        private FeaPlate GetFeaPlateFromTrvsPanel(Panel panel, List<FeaFace> feaFaces, List<Stiffener> countedStiffeners)
        {
            var surfaceName = panel.RefSurfaces.First().SurfaceName;
            List<FeaCurve> seamFeaCurves = new List<FeaCurve>();
            foreach (var seam in panel.GetAllValidPlateSeams())
            {
                var feaCurve = new FeaCurve(seam.GetCurve(), EnumFeaCurveType.PlateEdge);
                seamFeaCurves.Add(feaCurve);
            }

            List<FeaSegment> feaSegment = new List<FeaSegment>();
            foreach (var group in panel.PlateGroups)
            {
                foreach (var plate in group.Plates)
                {

                    FeaMaterial feaMaterial = MapFeaMaterial(plate.MaterialId);
                    FeaThickness feaThickness = MapFeaThickness(plate.T.ValueInMillimeter);



                    var feaPnt = new FeaPoint(plate.GetBoundingBox().GetCentre());
                    var feaSeg = new FeaSegment(plate, feaPnt, feaMaterial, feaThickness);
                    feaSegment.Add(feaSeg);
                }
            }

            List<FeaStiffener> stiffeners = GetStiffenersFromPanel(panel);
            stiffeners = stiffeners.Where(x => !countedStiffeners.Contains(x.NhStiffener)).ToList();

            var feaPlate = new FeaPlate(panel, surfaceName, feaFaces, panel.RefSurfaces, seamFeaCurves, stiffeners, feaSegment);
            // Each stiffener taken by this plate is added to countedStiffeners, so later plates
            // skip it.
            feaPlate.FeaStiffeners.ForEach(x => countedStiffeners.Add(x.NhStiffener));
            return feaPlate;
        }

        /// <summary>
        /// Turns a longitudinal panel into plates. An outer-shell panel becomes a single hull form
        /// plate. Any other panel is split into runs of collinear UV segments at its aft end, and
        /// each run that matches faces becomes its own plate.
        /// </summary>
        private List<FeaPlate> GetFeaPlatesFromLongitudinalPanel(Panel panel, List<FeaFace> feaFaceCandidates, List<Stiffener> countedStiffeners)
        {
            List<FeaPlate> result = new List<FeaPlate>();
            // Only UV segments starting at the panel's minimum X are used to group the panel into
            // runs.
            var xMin = panel.BoundingBox.MinPoint.X;

            // Structure Representation
            var plateStrakes = panel.GetAllValidPlateStrakes();
            List<FeaSegment> segments = new List<FeaSegment>();
            foreach (var plateStrake in plateStrakes)
            {
                foreach (var plate in plateStrake.Plates)
                {
                    FeaMaterial feaMaterial = MapFeaMaterial(plate.MaterialId);
                    FeaThickness feaThickness = MapFeaThickness(plate.T.ValueInMillimeter);



                    var feaPnt = new FeaPoint(plate.GetBoundingBox().GetCentre());
                    var feaSegment = new FeaSegment(plate, feaPnt, feaMaterial, feaThickness);
                    segments.Add(feaSegment);
                }
            }
            var longitudinalSeams = GetLongitudinalSeams(plateStrakes);
            List<FeaStiffener> stiffeners = GetStiffenersFromPanel(panel);
            // In cross-section mode, stiffeners lying in an X plane are dropped from longitudinal
            // panels.
            if (_extrudeCrossSectionPart)
            {
                stiffeners = stiffeners.Where(x => !FeaModelHelper.IsBoundBoxOnXPlane(x.BoundingBox)).ToList();
            }

            // Support both multi faces and single face hull structures
            if (FeaGeometryHelper.IsFaceOnOuterShell(panel.GetSurfaces().First()))
            {
                var jsName = ExportConstants.HullFormName;
                // A hull panel whose maximum Y is below Tolerance.Snap lies on the negative-Y side
                // and takes the mirrored hull form name.
                if (panel.BoundingBox.MaxPoint.Y < Tolerance.Snap)
                {
                    jsName = jsName + ExportConstants.MirrorNameAffix;
                }
                var newPlate = new FeaPlate(panel, jsName, new List<FeaFace>(), panel.RefSurfaces, longitudinalSeams, stiffeners, segments);
                result.Add(newPlate);
            }
            else
            {
                var genPanel3ds = panel.GetGeneralPanelConceptsOnPanel().ToList();
                List<List<UVSegment>> uvSegmentGroups = new List<List<UVSegment>>();
                List<UVSegment> uvSegments = new List<UVSegment>();
                foreach (var gp3d in genPanel3ds)
                {
                    foreach (var gp in gp3d.GeneralPanels)
                    {
                        foreach (var seg in ((GeneralPanel)gp).UVSegments)
                        {
                            // Skips segments that do not start at the panel's minimum X within
                            // Tolerance.Snap.
                            if (Math.Abs(seg.BoundingBox.MinPoint.X - xMin) > Tolerance.Snap)
                            {
                                continue;
                            }
                            if (uvSegments.Count == 0)
                            {
                                uvSegments.Add(seg);
                            }
                            else
                            {
                                var uvLast = uvSegments.Last();
                                // A segment extends the current run while it is on the same line
                                // as the run's last segment. Otherwise the run is closed as a
                                // group and a new run starts with this segment.
                                if (FeaModelHelper.TwoUVsegmentOnSameLine(seg, uvLast))
                                {
                                    uvSegments.Add(seg);
                                }
                                else
                                {
                                    uvSegmentGroups.Add(new List<UVSegment>());
                                    uvSegments.ForEach(x => uvSegmentGroups.Last().Add(x));
                                    uvSegments.Clear();
                                    uvSegments.Add(seg);
                                }
                            }

                        }
                    }
                }
                // The last open run is closed here, because the loop closes a run only when a
                // non-collinear segment arrives.
                if (uvSegments.Count > 0)
                {
                    uvSegmentGroups.Add(uvSegments);
                }

                string surfaceName = panel.RefSurfaces.First().SurfaceName;
                int i = 0;

                // For each sub-segment, keep searching the faces
                foreach (var segGroup in uvSegmentGroups)
                {
                    var feaFaces = FeaModelHelper.GetFeaFacesByUvSegment(feaFaceCandidates, segGroup);
                    // A group that matches no remaining candidate face produces no plate and does
                    // not advance the name index.
                    if (feaFaces.Count == 0)
                    {
                        continue;
                    }
                    else
                    {
                        // Count out what have been counted
                        feaFaceCandidates = feaFaceCandidates.Where(x => !feaFaces.Any(y => y == x)).ToList();
                        // keep counting until the number get to the stiffener width range
                        var segGroupBb = feaFaces.First().BoundingBox;
                        // The group box is grown to cover all matched faces. Seams, segments and
                        // stiffeners are then picked by overlap with this box.
                        feaFaces.ForEach(x => segGroupBb.Update(x.BoundingBox));

                        // Seams must overlap the box, while segments and stiffeners may also just
                        // touch it, all within 0.001.
                        var bbOverlappingTol = 0.001;
                        var subSeamCandidates = longitudinalSeams.Where(x => x.BoundingBox.IsOverlapping(segGroupBb, bbOverlappingTol)).ToList();
                        var subSegmentCandidates = segments.Where(x => x.BoundingBox.IsOverlappingOrTouching(segGroupBb, bbOverlappingTol)).ToList();
                        var subStiffenerCandidates = stiffeners.Where(x => FeaModelHelper.IsUVBoundingBoxTouchingOrOverlapping(x.BoundingBox, segGroupBb, bbOverlappingTol)).ToList();
                        subStiffenerCandidates = subStiffenerCandidates.Where(x => !countedStiffeners.Contains(x.NhStiffener)).ToList();
                        // Plates are named after the panel's first reference surface plus a
                        // running index, for example name_0 and name_1.
                        var newPlate = new FeaPlate(panel, segGroup, panel.RefSurfaces, surfaceName + "_" + i, feaFaces, subSeamCandidates, subStiffenerCandidates, subSegmentCandidates);
                        result.Add(newPlate);
                        newPlate.FeaStiffeners.ForEach(x => countedStiffeners.Add(x.NhStiffener));
                        i++;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// For a stiffener in an X plane, returns the distance from the part's X to the stiffener's
        /// max X. For example, with the part at 50 and a stiffener at 49.3, it returns 0.7. A later
        /// stiffener with the same projection, as judged by IsProjectOnXTheSame, sets isCounted
        /// instead. Other stiffeners return 0.
        /// </summary>
        private double GetNhStiffenerOffsectX(Stiffener stiffener, out bool isCounted)
        {
            isCounted = false;
            var bb = stiffener.GetBoundingBox() as BoundingBox;
            if (FeaModelHelper.IsBoundBoxOnXPlane(bb))
            {
                if (!_trvSapcingStiffeners.Any(x => FeaModelHelper.IsProjectOnXTheSame(bb, x.GetBoundingBox())))
                {
                    _trvSapcingStiffeners.Add(stiffener);
                    return _csPart.XPositionInMeter - bb.MaxPoint.X;
                }
                isCounted = true;
            }
            return 0;
        }

        /// <summary>
        /// Replaces each strake's end seam curve with a two-point straight line spanning the full
        /// model extent. Each point keeps its original Y and Z, and the line keeps its direction
        /// along X.
        /// </summary>
        private List<FeaCurve> GetLongitudinalSeams(List<PlateStrake> plateStrakes)
        {
            List<FeaCurve> res = new List<FeaCurve>();
            foreach (var plateStrake in plateStrakes)
            {
                var curve = plateStrake.SeamEnd.GetCurve() as Curve;
                if (curve != null)
                {
                    // make sure the curve has bow to stern orientation
                    var pnt1 = curve.CurvePoints.First();
                    var pnt2 = curve.CurvePoints.Last();
                    CurvePoint newPnt1;
                    CurvePoint newPnt2;
                    // For example, a seam from X = 55 to X = 45 becomes a line from the forward
                    // extent to the aft extent, so it still runs from larger to smaller X.
                    if (pnt1.X > pnt2.X)
                    {
                        newPnt1 = new CurvePoint(_fwdModelExtInM, pnt1.Y, pnt1.Z);
                        newPnt2 = new CurvePoint(_aftModelExtInM, pnt2.Y, pnt2.Z);
                    }
                    else
                    {
                        newPnt1 = new CurvePoint(_aftModelExtInM, pnt1.Y, pnt1.Z);
                        newPnt2 = new CurvePoint(_fwdModelExtInM, pnt2.Y, pnt2.Z);
                    }

                    // The curve's points are replaced in place and its segments rebuilt before it
                    // is wrapped as a plate edge.
                    curve.CurvePoints.Clear();
                    curve.CurvePoints.Add(newPnt1);
                    curve.CurvePoints.Add(newPnt2);
                    curve.CreateCurveSegments();

                    res.Add(new FeaCurve(curve, EnumFeaCurveType.PlateEdge));
                }
            }
            return res;
        }

        /// <summary>
        /// Collects the panel's stiffeners that touch the panel box and do not overlap any
        /// stiffener already on a plate or already taken in this call. It also skips repeated
        /// transverse-plane stiffeners through GetNhStiffenerOffsectX.
        /// </summary>
        private List<FeaStiffener> GetStiffenersFromPanel(Panel panel)
        {
            List<FeaStiffener> stiffeners = new List<FeaStiffener>();
            List<Stiffener> existingStiffeners = new List<Stiffener>();
            // Stiffeners already held by plates are seeded here. Newly accepted stiffeners are
            // appended below, so duplicates within one panel are caught as well.
            GenieModel.PlateList.ForEach(x => x.FeaStiffeners.ForEach(y => existingStiffeners.Add(y.NhStiffener)));
            foreach (var stiffenerGroup in panel.StiffenerGroups)
            {
                foreach (var s in stiffenerGroup.Stiffeners)
                {
                    if (!panel.BoundingBox.IsOverlappingOrTouching(s.GetBoundingBox() as BoundingBox, Tolerance.Snap) ||
                        existingStiffeners.Any(x => AreStraightStiffenersOverLapping(x, s)))
                    {
                        _notMappedStiffeners.Add(s);
                        continue;
                    }
                    bool isCounted;
                    // Called only after the stiffener has passed the box and overlap checks, so a
                    // stiffener that will be rejected never claims an X projection.
                    var nhOF = GetNhStiffenerOffsectX(s, out isCounted);
                    if (isCounted)
                    {
                        continue;
                    }
                    var stiffenerCurve = new FeaCurve(s.Path.GetCurve(), EnumFeaCurveType.PlateEdge);
                    string refName = s.ScriptableName;
                    FeaSection feaSection = MapFeaSection(s);
                    FeaMaterial feaMaterial = MapFeaMaterial(s.MaterialId);
                    var newStiffener = new FeaStiffener(refName, s, stiffenerCurve, feaSection, feaMaterial, nhOF);
                    stiffeners.Add(newStiffener);
                    existingStiffeners.Add(newStiffener.NhStiffener);

                }
            }
            return stiffeners;
        }

        /// <summary>
        /// Compares the two stiffeners as straight chords from the first to the last path point,
        /// ignoring any curvature between those points.
        /// </summary>
        private bool AreStraightStiffenersOverLapping(Stiffener stiff1, Stiffener stiff2)
        {
            //get pnts
            List<CurvePoint> stiff1Pnts = stiff1.Path.GetCurve().CurvePoints;
            FeaPoint stiff1P1 = new FeaPoint(stiff1Pnts.First());
            FeaPoint stiff1P2 = new FeaPoint(stiff1Pnts.Last());
            FeaCurve c1 = new FeaCurve(stiff1P1, stiff1P2, EnumFeaCurveType.StraightLine);

            //get pnts
            List<CurvePoint> stiff2Pnts = stiff2.Path.GetCurve().CurvePoints;
            FeaPoint stiff2P1 = new FeaPoint(stiff2Pnts.First());
            FeaPoint stiff2P2 = new FeaPoint(stiff2Pnts.Last());
            FeaCurve c2 = new FeaCurve(stiff2P1, stiff2P2, EnumFeaCurveType.StraightLine);

            return FeaGeometryHelper.AreTwoStraightFeaCurvesOverlapping(c1, c2);
        }

        /// <summary>
        /// Bulkhead branch of setup. It checks the position against the outermost bulkheads,
        /// gathers longitudinal and transverse panels, decides portside-only mode, computes copy
        /// offsets, builds the face model split at the part's X, and then maps panels to plates.
        /// </summary>
        private bool SetupGenieModelForTrvsBhd(double minX, double maxX)
        {
            //assignment to _csPart is done in Execute!
            if (!ValidateCspartPosition(_csPart, _aftMostBhdXInM, _fwdMostBhdXInM))
            {
                return false;
            }

            // The as-cast yields null for a part that is not a TransverseBulkheadPart.
            TransverseBulkheadPart transBulkhead = _csPart as TransverseBulkheadPart;
            _longPanels = transBulkhead.GetDescendantsOfTypeGeneralPanel3DBase().Select(gp3D => gp3D.ScantlingsPanel).OfType<Panel>().ToList();

            // Get the trvs Panels
            _trvsPanels = transBulkhead.TransverseBulkheadPanels.ToList();
            _allPanels.AddRange(_longPanels);
            _allPanels.AddRange(_trvsPanels);
            // Portside-only is decided from the transverse panels alone. The surfaces and
            // reference faces below are then filtered to non-negative Y.
            _onlyPortsideMode = _trvsPanels.All(x => x.BoundingBox.MinPoint.Y >= -Tolerance.Snap);
            // Uses _csPart and the bulkhead positions, so it can run before any geometry is built.
            SetTrvBhdCopyOffsets();

            // the geometry to build the model
            List<Surface> surfaces = GetHullFormSurfaces(_csPart);
            var refFaces = GetRefFacesFromCrossSectionPart(transBulkhead);
            if (_onlyPortsideMode)
            {
                surfaces = surfaces.Where(x => x.BoundingBox.MinPoint.Y > -Tolerance.Snap).ToList();
                refFaces = refFaces.Where(x => x.GetBoundingBox().MinPoint.Y >= -Tolerance.Snap).ToList();
            }
            FeaFace hullForm = GetMiddleHullFormFeaFace(minX, maxX, surfaces);

            GenieModel.GeoModel = GetFeaModel(refFaces, hullForm, surfaces);
            // Splitting needs GeoModel set in the previous line. SetupGlobalInnerFaces then runs
            // on the split list.
            GenieModel.GeoModel.GlobalInnerFaces = SplitLongFaceAtCspartXPos();
            GenieModel.GeoModel.SetupGlobalInnerFaces();


            GenieModel.SetUpThicknessList(transBulkhead);
            // The thickness and section lists are set up before InitializePlatelist, whose
            // stiffener mapping calls MapFeaSection.
            SetFeaSectionList(_allPanels);

            //Get all panels
            InitializePlatelist();

            return true;
        }


        /// <summary>
        /// Cross-section branch. It follows the bulkhead setup, but it checks the position against
        /// the model extents, has no transverse panels, decides portside-only from all panels, and
        /// computes no copy offsets.
        /// </summary>
        private bool SetupGenieModelForCrossSectionPart(CrossSectionPart csPart, double minX, double maxX)
        {
            //assignment to _csPart is done in Execute!
            if (!ValidateCspartPosition(_csPart, _aftModelExtInM, _fwdModelExtInM))
            {
                return false;
            }

            // The part is cast to GeometryPartConceptModel to reach its general panel descendants.
            _longPanels = ((GeometryPartConceptModel)csPart).GetDescendantsOfTypeGeneralPanel3DBase().Select(gp3D => gp3D.ScantlingsPanel).OfType<Panel>().ToList();
            _allPanels.AddRange(_longPanels);
            _onlyPortsideMode = _allPanels.All(x => x.BoundingBox.MinPoint.Y >= -Tolerance.Snap);
            // the geometry to build the model
            List<Surface> surfaces = GetHullFormSurfaces(csPart);
            var refFaces = GetRefFacesFromCrossSectionPart(csPart);
            if (_onlyPortsideMode)
            {
                surfaces = surfaces.Where(x => x.BoundingBox.MinPoint.Y > - Tolerance.Snap).ToList();
                refFaces = refFaces.Where(x => x.GetBoundingBox().MinPoint.Y >= -Tolerance.Snap).ToList();
            }
            FeaFace hullForm = GetMiddleHullFormFeaFace(minX, maxX, surfaces);
            GenieModel.GeoModel = GetFeaModel(refFaces, hullForm, surfaces);

            GenieModel.GeoModel.GlobalInnerFaces = SplitLongFaceAtCspartXPos();
            GenieModel.GeoModel.SetupGlobalInnerFaces();

            GenieModel.SetUpThicknessList(csPart);
            SetFeaSectionList(_allPanels);

            //Get all panels
            InitializePlatelist();

            return true;
        }

        /// <summary>
        /// Writes the shared definitions (Hgla, thicknesses, profile sections) that plate code
        /// refers to. Boundary-condition and wet-surface definitions are written only when the
        /// Extrude settings include them.
        /// </summary>
        private void WriteJsGeneralInformation()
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
        /// Links stiffeners whose path names another stiffener as a source. The first pass records
        /// the relationship and its direction, and the second pass installs snap objects on both
        /// stiffeners and returns each stiffener that was changed.
        /// </summary>
        private List<FeaStiffener> SetupStiffenerSnapping(List<FeaPlate> feaPlates)
        {
            List<Tuple<FeaStiffener, Stiffener, bool>> nhStiffeners = new List<Tuple<FeaStiffener, Stiffener, bool>>();
            List<FeaStiffener> modifiedStiffeners = new List<FeaStiffener>();
            // first, get all the stiffeners that has snap
            foreach (var plate in feaPlates)
            {
                foreach (var f in plate.FeaStiffeners)
                {
                    // Stiffeners without path sources cannot snap and are skipped.
                    if (f.NhStiffener.Path.GetSources().ToList().Count() > 0)
                    {
                        var sources = f.NhStiffener.Path.GetSources().ToList();
                        // At most the first two sources are considered, and only those that are
                        // Stiffener instances.
                        for (int i = 0; i < sources.Count && i < 2; i++)
                        {
                            if (sources[i] is Stiffener refStiffener)
                            {
                                bool isSameDir = true;
                                var curveNhcRef = refStiffener.GetCurve();
                                var curveNhsf = f.FeaCurve.NHCurve;
                                // The reference curve's endpoints are viewed from this stiffener's
                                // start and from its end, and the angle they subtend is compared.
                                var vecRef = curveNhcRef.CurvePoints.First().Point3D - curveNhsf.CurvePoints.First().Point3D;
                                var vecCurrent = curveNhcRef.CurvePoints.Last().Point3D - curveNhsf.CurvePoints.First().Point3D;
                                var maxAngle = OBBEBEX.One.Geometry.Vector3D.AngleBetween(vecRef, vecCurrent);
                                var vecRefEnd = curveNhcRef.CurvePoints.First().Point3D - curveNhsf.CurvePoints.Last().Point3D;
                                var vecCurrentEnd = curveNhcRef.CurvePoints.Last().Point3D - curveNhsf.CurvePoints.Last().Point3D;

                                // If the angle seen from this stiffener's end is larger, isSameDir
                                // becomes false. The second pass then takes the stiffener's last
                                // point as the contact point.
                                if (OBBEBEX.One.Geometry.Vector3D.AngleBetween(vecRefEnd, vecCurrentEnd) > maxAngle)
                                {
                                    isSameDir = false;
                                }
                                nhStiffeners.Add(new Tuple<FeaStiffener, Stiffener, bool>(f, refStiffener, isSameDir));
                            }
                        }
                    }
                }
            }
           
            // setup stiffener
            foreach (var plate in feaPlates)
            {
                foreach (var stiff in plate.FeaStiffeners)
                {
                    // Matches the current stiffener against recorded references by LongName. Only
                    // the first matching tuple is used.
                    var nhStiffTars = nhStiffeners.Where(x => x.Item2.LongName == stiff.NhStiffener.LongName);
                    if (nhStiffTars.Count() > 0)
                    {
                        var nhStiffTar = nhStiffTars.First();
                        var tar = nhStiffTar.Item1;
                        var cur = stiff;
                        // The contact point is the snapping stiffener's first point, or its last
                        // point when isSameDir is false.
                        var contactPnt = tar.FeaCurve.FeaPoints.First();
                        if (!nhStiffTar.Item3)
                        {
                            contactPnt = tar.FeaCurve.FeaPoints.Last();
                        }

                        // The same snap object is registered on both the snapping stiffener and
                        // the referenced one. Each of the two is added once to the returned list.
                        var snap = new FeaStiffenerSnap(tar, cur, nhStiffTar.Item3, contactPnt);
                        tar.SetupSnapToStiffener(snap, contactPnt);
                        cur.SetupSnapFromStiffener(snap, contactPnt);
                        if (!modifiedStiffeners.Contains(tar))
                        {
                            modifiedStiffeners.Add(tar);
                        }
                        if (!modifiedStiffeners.Contains(cur))
                        {
                            modifiedStiffeners.Add(cur);
                        }
                    }
                }
            }
            return modifiedStiffeners;
        }

        private string GetTrvBhdHullFromCode(FeaFace hullForm)
        {
            // The sweep guide is a straight line along X at Y = 0 and Z = 0, running from the aft
            // extent to the forward extent.
            var res = "tmpGuideCurve = CreateLineTwoPoints(Point(" + _aftExtInmmStr + ", 0 mm, 0 mm), Point(" + _fwdExtInmmStr + ", 0 mm, 0 mm));\n";

            // Create hull form curve out of middle hull form
            var vCurve = hullForm.VCurves.First();
            // The first V curve of the middle hull form is turned into a spline, and its points
            // and code are written before the sweep that creates the hull form.
            double z1 = vCurve.FeaPoints.Max(x => x.Z);
            vCurve.SetFeaCurveType(EnumFeaCurveType.Spline);
            vCurve.ResetNameAndCode();
            vCurve.FeaPoints.ForEach(x => res += x.FullJsCodeInclName);
            res += vCurve.JsCode;

            res = res + ExportFeaModelBase.ExportConstants.HullFormName + " = SweepCurve(" + vCurve.JsName + ", tmpGuideCurve);\n";
            // z0 is the highest top of any hull form plate's panel. If no plate carries the hull
            // form name, Max throws, and WriteJsFile's catch logs the exception.
            double z0 = GenieModel.PlateList.Where(x => x.JsName == ExportFeaModelBase.ExportConstants.HullFormName).Max(x => x.NhPanel.BoundingBox.MaxPoint.Z);
            // When the section curve rises more than 1e-3 above z0, the script divides the hull at
            // that Z level and deletes the returned piece. For example, z1 = 25.0 and z0 = 22.5
            // give a cut at 22.5 m.
            if (z1 > z0 + 1e-3)
            {
                res = res + "tmpHull = Hull.divide(ZPlane3d(" + z0.ToString(System.Globalization.CultureInfo.InvariantCulture) + " m));\n";
                res += "Delete(tmpHull);\n";
            }

            // The mirror across Y = 0 is written only when the model is not portside-only.
            if (!_onlyPortsideMode)
            {
                res += GenieJs.GetJsMirrorPlaneY0(ExportFeaModelBase.ExportConstants.HullFormName, ExportFeaModelBase.ExportConstants.HullFormName + ExportFeaModelBase.ExportConstants.MirrorNameAffix);
            }
            return res;
        }

        /// <summary>
        /// Finds faces that continue across the bulkhead width and moves their bulkhead-end points
        /// out to the model extents. Faces that changed get new edge lists and are recorded in
        /// _longFaces.
        /// </summary>
        private void ResetTrvBhdPFeaFaces(double minX, double maxX, List<FeaFace> faces)
        {
            _longFaces.Clear();
            List<FeaCurve> allEdges = FeaGeometryHelper.GetFeaCurvesFromFaces(faces);
            // Gathers edges lying wholly at min X or wholly at max X. These describe the
            // bulkhead's end outlines that continuity is tested against.
            List<FeaCurve> minmaxCurves = allEdges.Where(x => IsSameX(x.FeaPoints.First().Point3D, minX) && IsSameX(x.FeaPoints.Last().Point3D, minX)).ToList();
            minmaxCurves.AddRange(allEdges.Where(x => IsSameX(x.FeaPoints.First().Point3D, maxX) && IsSameX(x.FeaPoints.Last().Point3D, maxX)).ToList());

            // The test curves are built before any face point is moved. Each is made with CopyFrom
            // and a zero vector.
            List<FeaCurve> newMinMaxCurves = new List<FeaCurve>();
            foreach (var c in minmaxCurves)
            {
                var newCurve = new FeaCurve();
                newCurve.CopyFrom(c, new OBBEBEX.One.Geometry.Vector3D(0, 0, 0));
                newMinMaxCurves.Add(newCurve);
            }

            foreach (var f in faces)
            {
                // Only faces with an edge that matches the outline at the opposite end are
                // stretched.
                if (IsAnyFaceEdgeLongitudinalContinious(f, newMinMaxCurves, minX, maxX))
                {
                    bool isChanged = false;
                    List<FeaEdge> newEdges = new List<FeaEdge>();
                    foreach (var z in f.FeaEdges)
                    {
                        FeaEdge newEdge = new FeaEdge();
                        newEdge.CopyFrom(z, new OBBEBEX.One.Geometry.Vector3D(0, 0, 0));
                        newEdges.Add(newEdge);
                        foreach (var p in ((FeaCurve)newEdge).FeaPoints)
                        {

                            if (IsSameX(p.Point3D, minX))
                            {
                                // A min-X point moves to the aft extent only if the same Y and Z
                                // at max X lies on an end outline, so the face continues on the
                                // other side at that point.
                                var maxPnt = new FeaPoint(maxX, p.Y, p.Z);
                                if (newMinMaxCurves.Any(x => FeaGeometryHelper.IsPointOnStraightSegment(x, maxPnt, true)))
                                {
                                    p.SetPoint3D(new OBBEBEX.One.Geometry.Point3D(_aftModelExtInM, p.Y, p.Z), false);
                                    isChanged = true;
                                }
                            }
                            else if (IsSameX(p.Point3D, maxX))
                            {
                                // A max-X point moves to the forward extent under the mirrored
                                // condition, checked at min X.
                                var minPnt = new FeaPoint(minX, p.Y, p.Z);
                                if (newMinMaxCurves.Any(x => FeaGeometryHelper.IsPointOnStraightSegment(x, minPnt, true)))
                                {
                                    p.SetPoint3D(new OBBEBEX.One.Geometry.Point3D(_fwdModelExtInM, p.Y, p.Z), false);
                                    isChanged = true;
                                }
                            }
                        }
                        if (isChanged)
                        {
                            ((FeaCurve)newEdge).ResetBoundingBox();
                            ((FeaCurve)newEdge).ResetNameAndCode();
                        }
                    }
                    // The face's edges are replaced and the face recorded only when at least one
                    // point moved.
                    if (isChanged)
                    {
                        f.SetFeaEdges(newEdges);
                        _longFaces.Add(f);
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Decided by the first edge lying wholly at min X or wholly at max X. Its two endpoints
        /// and its midpoint, projected to the other end, must each lie on an end curve. For
        /// example, an edge from (minX, 1, 2) to (minX, 3, 2) checks (maxX, 1, 2), (maxX, 3, 2) and
        /// (maxX, 2, 2).
        /// </summary>
        private bool IsAnyFaceEdgeLongitudinalContinious(FeaFace face, List<FeaCurve> minmaxCurves, double minX, double maxX)
        {
            // taking advantage on edges are in sequence
            foreach (var edge in face.FeaEdges)
            {
                FeaCurve c = (FeaCurve)edge;
                var pnt0 = c.FeaPoints.First();
                var pnt1 = c.FeaPoints.Last();

                if (IsSameX(pnt0.Point3D, minX) && IsSameX(pnt1.Point3D, minX))
                {
                    var maxPnt0 = new FeaPoint(maxX, pnt0.Y, pnt0.Z);
                    var maxPnt1 = new FeaPoint(maxX, pnt1.Y, pnt1.Z);
                    var midPnt = new FeaPoint(maxX, (pnt0.Y + pnt1.Y) / 2, (pnt0.Z + pnt1.Z) / 2);
                    return minmaxCurves.Any(x => FeaGeometryHelper.IsPointOnStraightSegment(x, maxPnt0, true)) && minmaxCurves.Any(x => FeaGeometryHelper.IsPointOnStraightSegment(x, maxPnt1, true)) && minmaxCurves.Any(x => FeaGeometryHelper.IsPointOnStraightSegment(x, midPnt, true));
                }
                if (IsSameX(pnt0.Point3D, maxX) && IsSameX(pnt1.Point3D, maxX))
                {
                    var minPnt0 = new FeaPoint(minX, pnt0.Y, pnt0.Z);
                    var minPnt1 = new FeaPoint(minX, pnt1.Y, pnt1.Z);
                    var midPnt = new FeaPoint(minX, (pnt0.Y + pnt1.Y) / 2, (pnt0.Z + pnt1.Z) / 2);

                    return minmaxCurves.Any(x => FeaGeometryHelper.IsPointOnStraightSegment(x, minPnt0, true)) && minmaxCurves.Any(x => FeaGeometryHelper.IsPointOnStraightSegment(x, minPnt1, true)) && minmaxCurves.Any(x => FeaGeometryHelper.IsPointOnStraightSegment(x, midPnt, true));
                }
            }
            return false;
        }
        /// <summary>
        /// Compares only the X coordinate within Tolerance.Snap.
        /// </summary>
        private bool IsSameX(OBBEBEX.One.Geometry.Point3D pnt, double refX)
        {
            return Math.Abs(pnt.X - refX) < Tolerance.Snap;
        }


        /// <summary>
        /// Writes snap code only for stiffeners with a snap-to link between stiffeners on different
        /// planes. Those without any snap-from link are written first, followed by those that also
        /// have a snap-from link.
        /// </summary>
        public void WriteJsSnappedStiffener(List<FeaStiffener> snappedStiffeners)
        {
            var onilySnapTOStiffener = snappedStiffeners.Where(x => (x.SnapTo1 != null && !x.SnapTo1.AreStiffenersOnSamePlane) || (x.SnapTo2 != null && !x.SnapTo2.AreStiffenersOnSamePlane));
            var noSnapFromTo = onilySnapTOStiffener.Where(x => x.SnapFrom1 == null && x.SnapFrom2 == null);
            var hasSnapFromOrTo = onilySnapTOStiffener.Where(x => x.SnapFrom1 != null || x.SnapFrom2 != null);
            foreach (var s in noSnapFromTo)
            {
                _txtStream.WriteLine(s.GetSnapJsCode());
            }

            foreach (var s in hasSnapFromOrTo)
            {
                _txtStream.WriteLine(s.GetSnapJsCode());
            }
        }

        private void WriteJsTrvBhdExportingSummary()
        {
            _txtStream.WriteLine("// Summary of exporting: ");
            _txtStream.WriteLine("// No. of panels successfully exported: " + (GenieModel.PlateList.Count - _notMappedPanels.Count).ToString());
            // Faces of type PointingDown were withheld from longitudinal plates, so each one is
            // listed with its bounding box and its Note as the reason.
            var notMappedFeaFaces = GenieModel.GeoModel.FeaFaces.Where(x => x.FeaFaceType == EnumFeaFaceType.PointingDown).ToList();
            if (notMappedFeaFaces.Count > 0)
            {
                _txtStream.WriteLine("// Surface not able to be exported: " + notMappedFeaFaces.Count.ToString());
                foreach (var nf in notMappedFeaFaces)
                {
                    _txtStream.WriteLine("//     " + nf.JsName + ", with bounding box: " + nf.BoundingBox + ". Reason " + nf.Note);
                }
            }
            if (_notMappedPanels.Count > 0)
            {
                _txtStream.WriteLine("// Structure not able to be exported: " + _notMappedPanels.Count.ToString());
                foreach (var s in _notMappedPanels)
                {
                    _txtStream.WriteLine("//     " + s.ScriptableName + ", with bounding box: " + s.BoundingBox);
                }
            }
            // Rejected stiffeners are listed under the same heading as the unmapped panels, each
            // with its name and bounding box.
            if (_notMappedStiffeners.Count > 0)
            {
                _txtStream.WriteLine("// Structure not able to be exported: " + _notMappedStiffeners.Count.ToString());
                foreach (var s in _notMappedStiffeners)
                {
                    _txtStream.WriteLine("//     " + s.Name + ", with bounding box: " + s.GetBoundingBox());
                }
            }
        }
        #endregion
    }
}
