/*
 * Writes a GeniE JavaScript file that builds a cargo-hold finite-element model by sweeping a 2D
 * cross section along the ship's length, between the aft and forward model ends. CanExecute checks
 * the settings first. Execute then loads the selected cross-section part through a helper that
 * later calls CsPartLoadedCallback, while ExecuteSync loads it directly. Both paths reach
 * GenerateJs_ExtrudeCrosstion, which writes the header, profile sections and thicknesses, then
 * calls ExtrudeCrossSection to write plates, stiffener beams, seams and properties. The inherited
 * stream, file name and model-end fields are shared by all of these steps, and the knuckled-panel
 * list filled while plates are written is only used at the very end of the script.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Commands;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.FEAPlugin.Controls;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    /// <summary>
    /// Command that exports the selected cross section as an extruded GeniE model. Its stream, file
    /// name and model-end positions are inherited fields, set up by the base class before writing
    /// starts.
    /// </summary>
    public class ExportCargoHoldCrossSection: ExportFeaModelBase
    {
        #region Constructors

        public ExportCargoHoldCrossSection(FEAnalysis feAnalysis, Dispatcher dispatcher)
            : base(feAnalysis, dispatcher)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true only when no check sets an error message. Every failing check is logged
        /// with a dialog.
        /// </summary>
        public override bool CanExecute()
        {
            var canExecute = false;
            var errorMsg = "";
            if (_feAnalysis != null)
            {
                // The model ends are stored as strings in General Settings. An empty aft or
                // forward end stops all further checks.
                if(string.IsNullOrEmpty(_feAnalysis.GeneralSettings.ModelExtent.aft) || string.IsNullOrEmpty(_feAnalysis.GeneralSettings.ModelExtent.fwd))
                {
                    errorMsg = "Error: Model end positions are not properly defined in General Settings.";
                }
                else 
                {
                    if (string.IsNullOrEmpty(_feAnalysis.Extrude.GeniEWorkspaceName))
                    {
                        errorMsg = "Workspace name was empty, export is stopped";
                    }
                
                    // This check runs after the workspace check. When both fail, only this message
                    // is logged, because it overwrites the earlier one.
                    if (_aftModelExtInmm >= _fwdModelExtInmm)
                    {
                        errorMsg = "Error: Forward end frame no shall be LARGER than aft end.";
                    }
                }
            }
            else
            {
                errorMsg = "Error: FE Manager is not loaded properly.";
            }

            if (!string.IsNullOrEmpty(errorMsg))
            {
                LogService.ErrorMessage(
                    Constants.LogServiceFEManagerCategory,
                    errorMsg, true);
            }
            else
            {
                canExecute = true;
            }
            
            return canExecute;
        }

        /// <summary>
        /// Asynchronous path: after the workspace path is set and the base validation passes, the
        /// part is loaded by a helper that reports back through CsPartLoadedCallback, where the
        /// script is actually written.
        /// </summary>
        public override void Execute()
        {
            SetGenieWorkspacePath(_feAnalysis.Extrude.GeniEWorkspaceName);
            if(!ValidateData()) return;

            try
            {
                var extrude = _feAnalysis.Extrude;

                //Get CrossSectionPart by name
                CrossSectionPart csPart = GetCsPartByName(extrude.SelectedCrossSection);
                //Get the CrossSection in Workspace from version which could deserialize.
                if (csPart == null)
                {
                    LogService.ErrorMessage(
                        Constants.LogServiceFEManagerCategory,
                        "No Cross section part was selected", true);
                    return;
                }
                // The callback passed here is the only place that continues the export on this
                // path. This method returns before the script is written.
                CrossSectionSerializingHelper _csHelper = new CrossSectionSerializingHelper(CsPartLoadedCallback);
                _csHelper.GetCsPartFromWorkSpace(csPart);
            }
            catch (Exception e)
            {
                LogService.ErrorMessage(
                    Constants.LogServiceFEManagerCategory, e.Message, e, true);
            }
        }

        /// <summary>
        /// Synchronous-load variant: it loads the part in place and awaits script generation
        /// directly. Unlike the callback path, it does not open GeniE afterwards.
        /// </summary>
        public async void ExecuteSync()
        {
            SetGenieWorkspacePath(_feAnalysis.Extrude.GeniEWorkspaceName);
            if(!ValidateData()) return;
            
            try
            {
                var extrude = _feAnalysis.Extrude;

                //Get CrossSectionPart by name
                CrossSectionPart csPart = GetCsPartByName(extrude.SelectedCrossSection);
                //Get the CrossSection in Workspace from version which could deserialize.
                if (csPart == null)
                {
                    LogService.ErrorMessage(
                        Constants.LogServiceFEManagerCategory,
                        "No Cross section part was selected", true);
                    return;
                }
                CrossSectionSerializingHelper _csHelper = new CrossSectionSerializingHelper(null);
                CrossSectionPart csPartLoaded = _csHelper.LoadCsPartSync(csPart);
                await GenerateJs_ExtrudeCrosstion(csPartLoaded);
            }
            catch (Exception e)
            {
                LogService.ErrorMessage(
                    Constants.LogServiceFEManagerCategory, e.Message, true);
            }
        }

        /// <summary>
        /// Adapter with the signature the loading helper expects. The part to delete is ignored,
        /// and the loaded part is passed on as a CrossSectionPart (or null if it is another type).
        /// </summary>
        public void CsPartLoadedCallback(GALDALOR.Commons.Plugin.Interfaces.ICrossSectionPart partLoaded, GALDALOR.Commons.Plugin.Interfaces.ICrossSectionPart partToDelete)
        {
            ExtrudeCrossSectionCallBack(partLoaded as CrossSectionPart);
        }


        /// <summary>
        /// Writes the script on the dispatcher thread and awaits the task that the async lambda
        /// returns. The inherited file stream is disposed when the using block ends, and GeniE is
        /// only opened when generation reports success.
        /// </summary>
        public async void ExtrudeCrossSectionCallBack(CrossSectionPart csPart)
        {
            try
            {
                var isJsFileWritten = false;
                using (_jsFileStream)
                {
                    await _dispatcher.Invoke(async () =>
                    {
                        isJsFileWritten = await GenerateJs_ExtrudeCrosstion(csPart);
                    });
                }
                if (isJsFileWritten)
                {
                    OpenGeniE();
                }
            }
            catch (Exception e)
            {
                LogService.ErrorMessage(
                    Constants.LogServiceFEManagerCategory, "Model Exporting Error: " + e.Message,
                    true);
            }

        }

        /// <summary>
        /// Writes the whole script to the inherited text stream. The order matters: general
        /// information, profile sections, then thicknesses must come before the geometry that
        /// refers to their names. The stream is flushed and disposed here after extrusion, whether
        /// it succeeded or not, so it cannot be written to again after this call returns normally.
        /// </summary>
        public async Task<bool> GenerateJs_ExtrudeCrosstion(CrossSectionPart csPart)
        {
            try
            { 
                
                // Sets a process-wide separator on LogHelper, so this also affects any later use
                // of LogHelper.
                LogHelper.Separator = ",";

                var csPartAbstract = csPart as CrossSectionPart;
                
                // The header is written before the null check, so a null part still leaves the
                // general information in the file.
                WriteJsGeneralGenieInformation(_aftModelExtInM, _fwdModelExtInM, true);

                if (csPartAbstract == null)
                {
                    var msg = "Cross section is not loaded properly.";
                    LogService.ErrorMessage(info: msg, category: Constants.LogServiceFEManagerCategory,
                        showMessageDialog: true);
                    return false;
                }
                // Collects the profile sections used by the part's stiffeners.
                // WriteJsProfileSections then writes them out.
                SetFeaSectionList(csPartAbstract);
                WriteJsProfileSections();

                GenieModel.SetUpThicknessList(csPartAbstract);
                WriteJsThickness();

                // The model ends are passed in millimetres. ExtrudeCrossSection converts them to
                // metres itself.
                var success = await ExtrudeCrossSection(_txtStream, _feAnalysis, csPartAbstract, _jsFileName, _aftModelExtInmm,
                    _fwdModelExtInmm);

                _txtStream.Flush();
                _txtStream.Dispose();
                if (success)
                {
                    var message = _jsFileName + " was successfully exported";
                    LogService.InfoMessage(info: message, category: Constants.LogServiceFEManagerCategory,
                        showMessageDialog: true);
                    return true;
                }
                else
                {
                    var message = "Error";
                    LogService.WarningMessage(Constants.LogServiceFEManagerCategory, message, true, false);
                    return false;
                }
                    
            }
            catch (Exception ex)
            {
                var message = "Error: "; 
                LogService.ErrorMessage(info: message + ex.Message, category: Constants.LogServiceFEManagerCategory,
                    showMessageDialog: true);
                return false;
            }
        

        }

        /// <summary>
        /// Writes plates, stiffeners, boundary conditions, wet surface, seams and properties for
        /// every longitudinal panel. It returns false when the part has no longitudinal panels or
        /// when anything throws (the error is logged). extrudeStart and extrudeEnd arrive in
        /// millimetres.
        /// </summary>
        public async Task<bool> ExtrudeCrossSection(StreamWriter txtStream, FEAnalysis FeAnalysis, CrossSectionPart csPart, string fileName, double extrudeStart, double extrudeEnd)
        {
            try
            {
                //Convert to meter
                extrudeStart = extrudeStart / 1000.0f;
                // After this step both values are in metres. For example, 12000 mm becomes 12 m.
                // These converted values are also what IncludeSeamsAndAssignThicknessMaterial
                // receives.
                extrudeEnd = extrudeEnd / 1000.0f;
               

                var longPanels = csPart?.GetLongitudinalPanels();
                if (longPanels == null || !longPanels.Any()) return false;
                //********************************JS for extruding and making plates starts here**************************************//
               
                var allIntersectedNodes = GetAllIntersectedNodes(longPanels);
                //Dictionary to store vertically corrugated bulkheads to export the way we want
                Dictionary<string, VerticallyCorrugatedLongitudinalBulkhead3D> verticallyCorrugatedBulkements = new Dictionary<string, VerticallyCorrugatedLongitudinalBulkhead3D>();
                // Maps each corrugation panel's scriptable name to the bulkhead that owns it, so
                // ExportSurfaces can recognise those panels and export the whole bulkhead in one
                // call. If two bulkheads share a panel name, the first one found is kept.
                foreach (var verticallyCorrugatedBulkhead in csPart.VerticallyCorrugatedLongitudinalBulkheads)
                {
                    foreach(var vcLGp in verticallyCorrugatedBulkhead.Panels)
                    {
                        if (vcLGp.FunctionType == EnumSurfaceFunctionType.VerticallyCorrugatedBhd_LongitudinalBhd_CorrugationPanel &&
                            !verticallyCorrugatedBulkements.ContainsKey(vcLGp.ScriptableName))
                            verticallyCorrugatedBulkements.Add(vcLGp.ScriptableName, verticallyCorrugatedBulkhead);
                    }


                }

                var exportCmd = new ExportToGenieCommand();
                // Filled by ExportNonCurvedPanelCrossSectionToGeniE and consumed last, when
                // ExplodeKnuckledPanel calls are written after the seam handling.
                var knuckledPanels = new List<GeneralPanel3DBase>();          //Knuckled panels to be exploded together with stiffeners

                // The general boundary-condition and wet-surface information is written before any
                // plate, because the per-panel calls made inside ExportSurfaces write entries that
                // depend on it.
                if (FeAnalysis.Extrude.IncludeBoundaryCondition)
                {
                    WriteJsBoundaryConditionsGeneralInfo_2d(csPart);
                }

                // Include wet surface should be included in FE-model.
                if (FeAnalysis.Extrude.IncludeWetSurface)
                {
                    WriteJsWetSurfaceGeneralInfo_2d();
                }
                  

                ExportSurfaces(txtStream, FeAnalysis, longPanels, verticallyCorrugatedBulkements, exportCmd, extrudeStart, extrudeEnd, csPart, fileName, allIntersectedNodes, knuckledPanels);
                IncludeSeamsAndAssignThicknessMaterial(FeAnalysis,txtStream, csPart, extrudeStart, extrudeEnd, knuckledPanels);
                // Runs after seam handling, because the dummy plates and curves used there must
                // still exist while their script is written.
                GenieJs.CleanDummyObjects(txtStream);
                
                return true;

            }
            catch (Exception ex)
            {
                LogService.ErrorMessage(info: "Error exporting model: " + ex.Message, category: Constants.LogServiceFEManagerCategory,
                    showMessageDialog: true);
                return false;
            }
        }

        /// <summary>
        /// Writes the geometry for each longitudinal panel in turn. Corrugation panels are exported
        /// as a whole bulkhead; other panels are swept either with the curved exporter or with the
        /// polyline method below. Per-panel boundary conditions, wet surface and stiffeners follow
        /// each panel, and every panel block ends with a "//" line.
        /// </summary>
        private void ExportSurfaces(StreamWriter txtStream, FEAnalysis FeAnalysis, List<GeneralPanel3DBase> generalPanels,
            Dictionary<string,VerticallyCorrugatedLongitudinalBulkhead3D> verticallyCorrugatedBulkheads,
            ExportToGenieCommand exportCmd, double extrudeStart, double extrudeEnd, CrossSectionPart csPart,
            string fileName, List<UVNode> AllIntersectedNodes, List<GeneralPanel3DBase> knuckledPanels)
        {
            var scantlings = csPart.GetPanels();
         
            // These are the names of the panels that need support curves. They are checked later
            // only when boundary conditions are included.
            var panelsNameWithSupportCurves = generalPanels.Where(x => ShouldSupportingCurveApply(x)).Select(x => x.ScriptableName).ToList();
           
            
            foreach (var genPan in generalPanels)
            {
                 
              
                // A panel that belongs to a vertically corrugated bulkhead skips everything else
                // in this loop, including stiffeners and boundary conditions, because the bulkhead
                // command writes it on its own.
                if (verticallyCorrugatedBulkheads.ContainsKey(genPan.ScriptableName))
                {
                    
                    VerticallyCorrugatedLongitudinalBulkhead3D vcBulkheadPart =
                        verticallyCorrugatedBulkheads[genPan.ScriptableName];
                    exportCmd.ExportLongitudinalVerticallyCorrugatedBulkheadToGeniE(vcBulkheadPart.ScriptableName,
                        extrudeStart, extrudeEnd,
                        vcBulkheadPart.BulkheadParameters.YPosition.ValueInMeter,
                        vcBulkheadPart.BulkheadParameters.VerticalCorrugation.Height.ValueInMeter,
                        vcBulkheadPart.BulkheadParameters.VerticalCorrugation.FlangeWidth.ValueInMeter,
                        vcBulkheadPart.BulkheadParameters.VerticalCorrugation.WidthProj.ValueInMeter,
                        vcBulkheadPart.CorrugationPanel.Value.SurfaceObject.CurveReferences,
                        txtStream
                    );
                    continue;
                }

                //For panels with segments that are not straight, use the old way of exporting until issue with export of Surfaces is fixed
                var panelWithSegmentsNotStraight = genPan.GeneralPanels[0].UVSegments.Any(s=> !s.IsStraight.Value);

                Dictionary<UVSegment,string> uvNodeNames = new Dictionary<UVSegment, string>();
                // The sample count grows with the number of UV nodes. For example, 5 nodes give 50
                // points if any segment is curved and 20 if all segments are straight.
                int pointCount = genPan.GeneralPanels[0].UVNodes.Count;
                
                //If there are segments not straight use 10 points else use less
                if (panelWithSegmentsNotStraight)
                {
                    pointCount = genPan.GeneralPanels[0].UVNodes.Count * 10;
                }
                else
                {
                    pointCount = genPan.GeneralPanels[0].UVNodes.Count * 4;
                }
                   
                
                var pointOnShipLine = new List<Surface>();
                foreach (var partSurface in csPart.Surfaces)
                {
                    pointOnShipLine.Add(partSurface.Surface);
                }

                
                
                if (panelWithSegmentsNotStraight)
                {
                    List<double>
                        extrdeFrames = new List<double> { csPart.XEnd.ValueInMeter, csPart.XStart.ValueInMeter };
                    // Curved panels go through the shared curved-section exporter. It is given the
                    // part's end frame first and its start frame second, together with the shared
                    // intersection nodes, so that shared points line up with neighbouring panels.
                    exportCmd.ExportCurvedCrossSectionToGeniE(new List<Surface> {genPan.Surface}, extrdeFrames,
                        extrudeStart,
                        extrudeEnd, genPan, pointCount,
                        new GridOptions()
                        {
                            CutType = EnumCutType.SegmentPlaneCut,
                            ContinuityCriterion = EnumContinuityType.Absolute,
                            Mirror = false,
                            PointGridType = EnumPointGridType.Orthogonal
                        }, txtStream, AllIntersectedNodes);
                }
                else
                {
                    // Straight panels are written as a polyline swept along X. This call may add
                    // the panel to knuckledPanels.
                    ExportNonCurvedPanelCrossSectionToGeniE(fileName, extrudeStart, extrudeEnd, pointCount, genPan,
                        new GridOptions()
                        {
                            CutType = EnumCutType.SegmentPlaneCut,
                            ContinuityCriterion = EnumContinuityType.Absolute,
                            Mirror = false,
                            PointGridType = EnumPointGridType.Orthogonal
                        }, uvNodeNames, txtStream, generalPanels, AllIntersectedNodes, knuckledPanels);
                }

                if (FeAnalysis.Extrude.IncludeBoundaryCondition)
                {
                    var panelName = GetPanelName(genPan);
                    
                    WriteJsEndBeams_2d(panelName);

                    // Matching is by substring, so any support-curve panel name that contains this
                    // panel's scriptable name counts.
                    if (panelsNameWithSupportCurves.Any(x => x.Contains(genPan.ScriptableName)))
                    {
                        WriteJsSupportCurves_2d(panelName);
                    }
                }

                // Include wet surface should be included in FE-model.
                if (FeAnalysis.Extrude.IncludeWetSurface)
                {
                    WriteJsWetSurface_2d(genPan, GetPanelName(genPan));
                }


                var scantlingsPanel = genPan.GetScantlingsPanel();
                // A panel without a scantlings panel keeps its plate in the script but gets no
                // stiffeners. The error is logged with a dialog.
                if (scantlingsPanel == null)
                {
                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory,
                        "Panel not found: " + genPan.ScriptableName, true);
                    continue;
                }

                var zSliceValue = (csPart.BoundingBox.MinPoint.Z + csPart.BoundingBox.MaxPoint.Z) / 2;

                //Include Stiffeners
                IncludeStiffeners(txtStream, genPan, scantlingsPanel);

                txtStream.WriteLine("//");

            }
        }

        /// <summary>
        /// Writes one point per node of the panel's cross-section polyline at the aft X position.
        /// It joins them into a temporary polyline, sweeps it by the model length to form the
        /// plate, deletes the polyline and orients the plate normal. It returns false after logging
        /// a warning if anything throws.
        /// </summary>
        private bool ExportNonCurvedPanelCrossSectionToGeniE(string fileName, double extrudeMinX, double extrudeMaxX,
            int pointCount, GeneralPanel3DBase gp, GridOptions gridOptions, Dictionary<UVSegment, string> dictionary,
            StreamWriter txtStream, List<GeneralPanel3DBase> generalPanels, List<UVNode> AllIntersectedNodes,
            List<GeneralPanel3DBase> knuckledPanels)
        {
            try
            {
                //Fill final 
                var intersectedPoints = InclInterstectedNodes(gp, AllIntersectedNodes);
                // A node counts as kinked when the angle between its incoming and outgoing
                // directions is undefined (NaN) or larger than the vertex-insertion tolerance.
                var kinkedIntersectedNodes = intersectedPoints.Where(x =>
                        double.IsNaN(Vector3D.AngleBetween(x.CurvePoint.DirectionIn, x.CurvePoint.DirectionOut)) ||
                        Vector3D.AngleBetween(x.CurvePoint.DirectionIn, x.CurvePoint.DirectionOut) >
                        Tolerance.AngleInsertVertex).ToList();
                // Panels with more than two such nodes are treated as knuckled and exploded into
                // separate walls later.
                if (kinkedIntersectedNodes.Count > 2)
                {
                    knuckledPanels.Add(gp);
                }

                string plateName = GetPanelName(gp);
                string tmpSplineName = "tempSplCurve";
                txtStream.WriteLine("// Create non-curved piecewise plates");
                string tmpSplineString = tmpSplineName + " = CreatePolylineFromASetOfPoints(Array(";
                for (int j = 0; j < intersectedPoints.Count; j++)
                {
                    // Point names combine the panel name, the node index and the names of every
                    // panel meeting at the node, so the same location gets a distinct name per
                    // panel. For example, the node with index 2 on panel P shared with Q becomes
                    // Node_P_2_Q.
                    var currentPointName = "Node_" + gp.ScriptableName + "_" + j;

                    foreach (var t in intersectedPoints[j].GetIntersectingPanelsAndSegments())
                    {
                        currentPointName = currentPointName + "_" + t.Item1.ScriptableName;
                    }

                    // The first, last and kinked nodes get the "Intersect" prefix, which marks
                    // them in the script as end or corner points of the plate.
                    if (j == 0 || j == intersectedPoints.Count - 1 || kinkedIntersectedNodes.Contains(intersectedPoints[j])) currentPointName = "Intersect" + currentPointName;

                    // The 2D node X becomes global Y and the 2D node Y becomes global Z, both
                    // rounded to millimetres with invariant culture. For example, a node at
                    // (1.23456, 2.0) with extrudeMinX 10 is written as Point(10m,1.235m,2m).
                    var pntXString = Math.Round(intersectedPoints[j].X, 3, MidpointRounding.AwayFromZero)
                        .ToString(CultureInfo.InvariantCulture);
                    var pntYString = Math.Round(intersectedPoints[j].Y, 3, MidpointRounding.AwayFromZero)
                        .ToString(CultureInfo.InvariantCulture);
                    txtStream.WriteLine(
                        $"{currentPointName} = Point({extrudeMinX.ToString(CultureInfo.InvariantCulture)}m,{pntXString}m,{pntYString}m);");

                    tmpSplineString += currentPointName;
                    if (j == intersectedPoints.Count - 1)
                    {
                        tmpSplineString += "));";
                    }
                    else
                    {
                        tmpSplineString += ",";
                    }
                }

                txtStream.WriteLine(tmpSplineString);

                // The plate is the polyline swept along global X by the model length, from the aft
                // end to the forward end.
                txtStream.WriteLine(plateName + " = SweepCurve(" + tmpSplineName + ", Vector3d(" +
                                    (extrudeMaxX - extrudeMinX).ToString() + " m,0,0));");

                txtStream.WriteLine("Delete(" + tmpSplineName + ");");
                //fix winfold
                var pointToSplitAt = intersectedPoints.First();
                var surfaceOutsideLocation = gp.Surface.Outside;

                // The target point is the first node shifted by the surface's Outside Y/Z offset.
                // Flipping the normal towards it makes the plate face the panel's outside side.
                string normalLocationPoint = "Point(" + extrudeMinX.ToString() + "m, " +
                                             (surfaceOutsideLocation.Y + pointToSplitAt.X).ToString() +
                                             "m, " + (surfaceOutsideLocation.Z + pointToSplitAt.Y) + "m)";

                txtStream.WriteLine(plateName +
                                    ".flipNormalTowardsPoint(" + normalLocationPoint + ");\n");

                return true;
            }
            catch (Exception ex)
            {
                LogService.WarningMessage(Constants.LogServiceFEManagerCategory,
                    "Error exporting panel: " + ex.Message, true, false);
                return false;
            }
        }

        /// <summary>
        /// Returns the panel's own UV nodes in order, with shared intersection nodes from other
        /// panels inserted where they lie between two consecutive nodes. This lets the plate
        /// polyline pass through every point where another panel meets it.
        /// </summary>
        public List<UVNode> InclInterstectedNodes(GeneralPanel3DBase gp, List<UVNode> AllIntersectedNodes)
        {
            var intersectedPoints = gp
                .GeneralPanels[0]
                .UVNodes.ToList();
            var midIntersectedPoints = new List<UVNode>();
            // Only nodes that list this panel among their intersecting panels, and are not already
            // one of its own nodes, are added as mid nodes. Each such node is added once thanks to
            // the break.
            foreach (var uvNode in AllIntersectedNodes)
            {
                foreach (var panelAndSegments in uvNode.GetIntersectingPanelsAndSegments())
                {
                    if (panelAndSegments.Item1 != gp) continue;
                    if (intersectedPoints.Contains(uvNode)) continue;
                    midIntersectedPoints.Add(uvNode);
                    break;

                }
            }

            //Make sure that mid points lays on a straight line
            foreach (var midUvNode in midIntersectedPoints)
            {
                var tmpUVPointList = new List<UVNode>();
                for (var pI = 0; pI < intersectedPoints.Count - 1; pI++)
                {
                    // A mid node within snap distance of an existing node replaces that node,
                    // unless it is the first node, which is always kept.
                    if (midUvNode.DistanceToSquared(intersectedPoints[pI]) < Tolerance.SnapSquared)
                    {
                        if (pI == 0)
                        {
                            tmpUVPointList.Add(intersectedPoints[pI]);
                        }
                        else
                        {
                            tmpUVPointList.Add(midUvNode);
                        }

                    }
                    else
                    {
                        tmpUVPointList.Add(intersectedPoints[pI]);
                        if (midUvNode.DistanceToSquared(intersectedPoints[pI + 1]) > Tolerance.SnapSquared)
                        {
                            var v1 = new Vector3D(0, midUvNode.X - intersectedPoints[pI].X,
                                midUvNode.Y - intersectedPoints[pI].Y);
                            var v2 = new Vector3D(0, midUvNode.X - intersectedPoints[pI + 1].X,
                                midUvNode.Y - intersectedPoints[pI + 1].Y);
                            var angle = Vector3D.AngleBetween(v1, v2);
                            // The mid node is inserted after node pI only when it sits between pI
                            // and the next node, that is, when the vectors from those nodes to it
                            // point in widely opposed directions. For example, A(0,0), B(10,0) and
                            // M(4,0) give (4,0) and (-6,0), the widest possible angle, so the list
                            // becomes A, M, B. M(4,8) gives a much narrower angle and is not
                            // inserted.
                            if (angle > 120)
                            {
                                tmpUVPointList.Add(midUvNode);
                            }
                        }

                    }


                }
                // The loop stops one node before the end, so the last node is added here and
                // always stays at the end.
                tmpUVPointList.Add(intersectedPoints.Last());
                intersectedPoints = tmpUVPointList.ToList();


            }
            return intersectedPoints;
        }
        
        /// <summary>
        /// Collects, without duplicates, every UV node that more than one panel/segment pair meets.
        /// These are the shared points that InclInterstectedNodes and the curved exporter use to
        /// line up neighbouring plates.
        /// </summary>
        public List<UVNode> GetAllIntersectedNodes(List<GeneralPanel3DBase> generalPanels)
        {
            var allIntersectedNodes = new List<UVNode>();
            foreach (var gp in generalPanels)
            {
                foreach (var UVNode in gp.GeneralPanels[0].UVNodes.ToList())
                {
                    if (allIntersectedNodes.Contains(UVNode) || UVNode.GetIntersectingPanelsAndSegments().Count <= 1)
                        continue;
                    allIntersectedNodes.Add(UVNode);
                }
            }

            return allIntersectedNodes;
        }

        /// <summary>
        /// Writes one GeniE beam for each longitudinal stiffener that starts on a segment of this
        /// panel. The beam curve is found by cutting the already written plate with a Z or Y plane
        /// through the stiffener start and picking the edge whose first end lies within 0.01 m of
        /// that start in both y and z.
        /// </summary>
        private void IncludeStiffeners(StreamWriter txtStream, GeneralPanel3DBase genPan, Panel scantlings)
        {
            txtStream.WriteLine("");
            var intersectedPointsAsString = new List<string>();
            foreach (var it in genPan.GeneralPanels[0].UVNodes)
            {
                // These are the rounded coordinate strings of the panel's own nodes. They decide
                // below whether a stiffener start may keep its exact coordinate.
                intersectedPointsAsString.Add(GetPointCoordiantesString(it.CurvePoint.Point3D));
            }

            int beamGenieCount = 0;
            var handledStiffStartPoints = new List<Point3D>();
            foreach (var lngStiff in scantlings.StiffenerGroups.SelectMany(gp => gp.LongitudinalStiffeners))
            {
                var startPoint = lngStiff.Path.StartPoint;

                // A stiffener whose start point was already seen on this panel is skipped with a
                // warning. Only the first one is exported.
                if(IsStiffenerHandled(startPoint, handledStiffStartPoints)) continue;

                FeaModelHelper.GetLongibudinalStiffenerLocalSystem(lngStiff, out var localX, out var localZ);

                string jsMaterialName = "";
                // The material name stays empty when the stiffener's material id is not in the
                // selection list. The material assignment is then left out.
                if (Materials.MaterialSelectionList.Any(it => it.Key == lngStiff.MaterialId))
                {
                    var material = Materials.MaterialSelectionList.Single(it => it.Key == lngStiff.MaterialId);
                    jsMaterialName = FeaModelHelper.GetGenieMaterialJsName(material.Value);
                }

                foreach (var uvSegment in genPan.GeneralPanels[0].UVSegments)
                {
                    if (genPan.GeneralPanels[0].Curve.IsCurvePointOnCurve(new CurvePoint(startPoint),
                        uvSegment.StartNode.Value.CurvePoint, uvSegment.EndNode.Value.CurvePoint))
                    {
                        var fePanelName = GetPanelName(genPan);
                        var stiffenerProfile = GetProfileOfStiffener(lngStiff);

     
                        //Find end points.
                        string strGetLineCmd = "";
                        Vector3DS dir = genPan.GeneralPanels[0].Curve.GetDirectionVector(startPoint);
                        // On a mainly vertical panel (|Z| > |Y| at the start point) a horizontal Z
                        // plane is used, otherwise a Y plane. The cut is therefore made across the
                        // panel, not along it.
                        if (Math.Abs(dir.Z) > Math.Abs(dir.Y))
                        {
                            var startZ = startPoint.Z;
                            // The plane position is rounded to millimetres unless the start point
                            // coincides with a panel node, in which case the exact coordinate is
                            // kept.
                            if (!intersectedPointsAsString.Contains(GetPointCoordiantesString(startPoint)))
                            {
                                startZ = Math.Round(startZ, 3, MidpointRounding.AwayFromZero);
                            }
                            strGetLineCmd = "tmpArrayOfEdges = IntersectSurfacesWithPlane(Array(" + fePanelName + "), ZPlane3d(" +  startZ.ToString() + "m));";
                        }
                        else
                        {
                            var startY = startPoint.Y;
                            if (!intersectedPointsAsString.Contains(GetPointCoordiantesString(startPoint)))
                            {
                                startY = Math.Round(startY, 3, MidpointRounding.AwayFromZero);
                            }
                            strGetLineCmd = "tmpArrayOfEdges = IntersectSurfacesWithPlane(Array(" + fePanelName + "), YPlane3d(" + startY.ToString() + "m));";
                        }

                        // The beam name combines the panel name and a counter that only increases
                        // for exported beams. For example, Bm_P_0 and Bm_P_1 for panel P give
                        // distinct names.
                        var stiffenerMemberName = "Bm" + genPan.ScriptableName + "_" + beamGenieCount.ToString();
                        txtStream.WriteLine(strGetLineCmd);
                        txtStream.WriteLine("for(i=0; i<tmpArrayOfEdges.Length; i++)");
                        txtStream.WriteLine("{");
                        txtStream.WriteLine("    dy = " + startPoint.Y + "m - tmpArrayOfEdges[i].end1.y;");
                        txtStream.WriteLine("    if(dy < 0m) dy = dy*-1;");
                        txtStream.WriteLine("    dz = " + startPoint.Z + "m - tmpArrayOfEdges[i].end1.z;");
                        txtStream.WriteLine("    if(dz < 0m) dz = dz*-1;");
                        // The matching edge is renamed to the fixed name Curve1, and the beam is
                        // built from whatever currently holds that name.
                        txtStream.WriteLine("    if(dy < 0.01m && dz < 0.01m) Rename(tmpArrayOfEdges[i], \"Curve1\");");
                        txtStream.WriteLine("}");

                        txtStream.WriteLine(stiffenerMemberName + " = Beam(Curve1);");

                        // Without a profile the beam is created with no section, local system,
                        // offset or material.
                        if (stiffenerProfile != null)
                        {
                            txtStream.WriteLine(stiffenerMemberName + ".section =" +
                                                FeaModelHelper.GetFeaSectionJsName(stiffenerProfile) + ";");
                            txtStream.WriteLine(stiffenerMemberName +
                                                ".localSystem(LocalSystem(Vector3d(" +
                                                localX.X + " m, " + localX.Y + " m, " + localX.Z + " m), Vector3d(" +
                                                localZ.X + " m, " + localZ.Y + " m, " + localZ.Z + " m)));");
                            txtStream.WriteLine(stiffenerMemberName +
                                                ".CurveOffset = AlignedCurveOffset(frFlushTop, 0 mm);");
                            
                            if (!string.IsNullOrEmpty(jsMaterialName))
                            {
                                txtStream.WriteLine(stiffenerMemberName +
                                                    ".material = " +
                                                    jsMaterialName + ";");
                            }
                        }

                        // The temporary edges are deleted after every beam, so the next stiffener
                        // starts from a fresh cut.
                        txtStream.WriteLine("for(i=0; i<tmpArrayOfEdges.Length; i++) {Delete(tmpArrayOfEdges[i]);}");
                        beamGenieCount += 1;
                        // A stiffener is written at most once, for the first segment that contains
                        // its start point.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true and logs a warning when the point is already in the list, using
        /// List.Contains and therefore Point3D's equality. Otherwise it records the point and
        /// returns false. The list is owned by the caller and kept for one panel.
        /// </summary>
        private bool IsStiffenerHandled(Point3D point, List<Point3D> handledStiffStartPnts)
        {
            if (handledStiffStartPnts.Count > 0 && handledStiffStartPnts.Contains(point))
            {
                string warnMsg = "Duplicated stiffeners are found at (y="
                + point.Y.ToString() + " m, z=" + point.Z.ToString()
                    +" m). Only one stiffener is exported.";
                        
                LogService.WarningMessage(Constants.LogServiceFEManagerCategory, warnMsg, true, true);
                return true;
            }

            handledStiffStartPnts.Add(point);
                return false;
        }

        /// <summary>
        /// Writes the second script pass: it resets plates to dummy properties, injects the GeniE
        /// helper functions, then splits plates at seams and assigns thickness, material,
        /// watertightness and structural flags per plate strake. Without ship data in the current
        /// workspace, nothing is written.
        /// </summary>
        private void IncludeSeamsAndAssignThicknessMaterial(FEAnalysis fea, StreamWriter txtStream, CrossSectionPart csPart, double aftPositionInm, double fwdPositionInm, List<GeneralPanel3DBase> knuckledPanels)
        {
            
            // Ship data supplies the material list. The workspace service is resolved from the
            // global service container.
            var shipData = ((PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace).Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            if (shipData == null) return;
            try
            {

                txtStream.WriteLine("//\n// Export seams, assign thickness & materia, assign NonStr & NonWT\n//");

                //Start 
                GenieJs.SetDummyPropertiesToAllPlates(txtStream, false);


                //Inject dummy curve - To be used for splitting plates at seams location
                var dummyCurveLength = fwdPositionInm - aftPositionInm;
                GenieJs.CreateDummyCurveAtPlatesIntersection(txtStream, dummyCurveLength);

                //Function to get the dummy plate closest to the Cog
                GenieJs.InjectFunction_GetDummyPlateByNameAndCog(txtStream);
                
                //Function to get the closest beam to a cog.
                GenieJs.InjectFunction_GetClosestBeamByNameAndCog(txtStream);

                //Function which retrieve beams lying on the a given surface
                GenieJs.InjectFunction_GetBeamsOnPlate(txtStream);

                //Function which explode knuckled panel into separate panel walls and the beams that lays on it.
                GenieJs.InjectFunction_ExplodeKnuckledPanel(txtStream);

                //Function which divides plate by the beam closest to the seam
                GenieJs.InjectFunction_DividePlateByBeamClosestToSeam(txtStream);
                
                // Function which tries to find a unique plate (using COG and BB), divides it in case there is LH at divide seam position or at its closest longitudinal beam, and then assign properties to the plate (mat&Thk, non wt, non str)
                GenieJs.InjectFunction_FindPlateAndAssignProperties(txtStream);
                
                 
                var longPanels = csPart?.GetLongitudinalPanels();
                if (longPanels == null || !longPanels.Any()) return;

                foreach (var genPan in longPanels)
                {
                    var isWaterTight = genPan.Surface.IsWaterTight;
                    var isNonStrType =  FeaModelHelper.IsPannelNonStrType(genPan);

                    //for each plate on each panel
                    var scantlings = genPan.GetScantlingsPanel();
                    if (scantlings == null) continue;
                    // The counter restarts at zero for each panel, so the "_NH_plate" suffixes are
                    // unique only within one panel.
                    var platesCount = 0;
                    foreach (var pStrake in scantlings.GetAllPlateStrakes())
                    {
                        // The plate is located in GeniE by its area-weighted centre of gravity.
                        // Properties are taken from the first plate of the strake.
                        var plateNhCog = GetPlateNHCog(pStrake);
                        var plateName = pStrake.Plates[0].Name;
                        var plateThickness = pStrake.Plates[0].T.ValueInMillimeter;
                        var plateMatId = pStrake.Plates[0].MaterialId;
                        var plateMaterial = shipData.Materials.MaterialList.Where(x => x.mId == plateMatId).FirstOrDefault();

                        
                        // A plate with no matching material gets the dummy material name, and a
                        // zero thickness gets the dummy unit thickness name.
                        string platesMaterialName = plateMaterial == null ? ExportConstants.DummyMaterialName : FeaModelHelper.GetGenieMaterialJsName(plateMaterial.Name);
                        string plateThicknessName = plateThickness == 0.0f ? ExportConstants.DummyUnitThicknessName : FeaModelHelper.GetGeniEThicknessJsName(plateThickness);
                        string currentPanel = genPan.ScriptableName;
                        //Set Material and Thickness 
                        //If the seam is at the end of a panel, it is only necessary to set material and thickness and assign non str and non wt.

                        if (pStrake.IsAtPanelEnd)
                        {
                            GenieJs.AssignPropertiesToPlate(txtStream, plateNhCog, plateThicknessName, platesMaterialName, currentPanel, "_NH_plate" + platesCount, isWaterTight, isNonStrType);
                        }
                        else
                        {
                            // If the seam is in the middle of the panel, Use the Geni.e functions to divide the plate at the seam location,
                            // and then set the thickness and material of the two new plates that was created... 
                            var seamMidPoint = pStrake.SeamEnd.StartPoint;                                                       

                            // A strake whose seam lies inside the panel first splits the GeniE
                            // plate at the beam closest to the seam start point, and only then
                            // gets its properties.
                            GenieJs.DividePlateByBeamClosestToSeam(txtStream, plateNhCog, 
                              seamMidPoint, currentPanel, platesCount, aftPositionInm);


                            GenieJs.AssignPropertiesToPlate(txtStream, plateNhCog, plateThicknessName, platesMaterialName, currentPanel, "_NH_plate" + platesCount, isWaterTight, isNonStrType);
                        }
                        platesCount += 1;


                    }


                }

                 //Ecplicitly breaking plates, only the ones the script above didn't handle
                
                Genie_ExplodeKnuckledPanels(txtStream, knuckledPanels, aftPositionInm);


            }
            catch (Exception ex)
            {
                LogService.WarningMessage(Constants.LogServiceFEManagerCategory, "Error exporting seams, thickness and material: "+ ex.Message, true, false);
            }
        }

        /// <summary>
        /// Writes one call per knuckled panel to the injected ExplodeKnuckledPanel script function,
        /// giving the aft position in metres.
        /// </summary>
        private void Genie_ExplodeKnuckledPanels(StreamWriter txtStream, List<GeneralPanel3DBase> knuckledPanels, double aftPositionInm)
        {
            foreach (var knuckledPanel in knuckledPanels)
            {
                txtStream.WriteLine(" ExplodeKnuckledPanel('" + knuckledPanel.ScriptableName + "', " + aftPositionInm + " m); ");

            }
        }



        #endregion

        #region Private Methods

        /// <summary>
        /// Area-weighted centroid of the strake's first plate. For example, faces of area 2 at x=1
        /// and area 1 at x=4 give x = (2·1 + 1·4)/3 = 2. With no faces the sums are zero and the
        /// coordinates are NaN.
        /// </summary>
        private Point3D GetPlateNHCog(PlateStrake plate)
        {
            double sumX = 0.0f;
            double sumY = 0.0f;
            double sumZ = 0.0f;
            double sumTotal = 0.0f;
            
            foreach (var face in plate.Plates[0].Faces)
            {
                var cog = face.Geometry.Mesh.GetCog();
                var meshArea = face.Geometry.Mesh.GetArea();

                sumX = sumX + meshArea * cog.X;
                sumY = sumY + meshArea * cog.Y;
                sumZ = sumZ + meshArea * cog.Z;
                sumTotal = sumTotal + meshArea;

            }
            return new Point3D((sumX / sumTotal), (sumY / sumTotal), (sumZ / sumTotal));
        }

        /// <summary>
        /// Builds an X;Y;Z key rounded to millimetres. IncludeStiffeners uses it to test whether a
        /// stiffener start coincides with a panel node.
        /// </summary>
        private string GetPointCoordiantesString(Point3D point)
        {
            return Math.Round(point.X, 3, MidpointRounding.AwayFromZero).ToString() + ";" +
                        Math.Round(point.Y, 3, MidpointRounding.AwayFromZero).ToString() + ";" + Math.Round(point.Z, 3, MidpointRounding.AwayFromZero).ToString();
        }


        /// <summary>
        /// This plate name has to match in every part of the script that refers to a panel: plate
        /// creation, normal flipping, stiffener cuts, end beams, support curves and wet surface.
        /// </summary>
        private string GetPanelName(GeneralPanel3DBase genPanel)
        {
            return ExportConstants.PlateNamePrefix + genPanel.ScriptableName;
        }

        #endregion
    }
}
