/*
 * Builds a JavaScript command file that sweeps each longitudinal panel of a selected cross-section
 * part along X between the aft and forward model ends, then adds stiffener beams, seams,
 * thicknesses and materials. Execute loads the part through a callback: CsPartLoadedCallback
 * passes it to ExtrudeCrossSectionCallBack, which runs generation on the dispatcher and opens the
 * external tool once the file is written. ExecuteAsync instead loads the part synchronously and
 * awaits the same generation. Both end in GenerateJs_ExtrudeCrossSection. That method writes
 * header, section and thickness definitions, calls ExtrudeCrossSection for geometry, then flushes
 * and disposes the inherited _txtStream. ExportNonCurvedPanelCrossSectionToGeniE fills a list of
 * knuckled panels, and IncludeSeamsAndAssignThicknessMaterial uses it last; failures are logged
 * rather than thrown.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    public class Export2d : ExportMain
    {
        #region Public Functions
        public Export2d(FEAnalysis feAnalysis, Dispatcher dispatcher) : base(feAnalysis, dispatcher) { }

        /// <summary>
        /// Runs the checks in order and keeps only the last error assigned, so with an empty
        /// workspace name and bad extents only the extent message is logged; returns true only when
        /// no error was set.
        /// </summary>
        public override bool CanExecute()
        {
            bool canExecute = false;
            string error = "";
            if (_feAnalysis != null)
            {
                if (string.IsNullOrEmpty(_feAnalysis.GeneralSettings.ModelExtent.aft) ||
                    string.IsNullOrEmpty(_feAnalysis.GeneralSettings.ModelExtent.fwd))
                {
                    error = "Error: Model end positions are not properly defined in General Settings.";
                }
                else
                {
                    if (string.IsNullOrEmpty(_feAnalysis.Extrude.GeniEWorkspaceName))
                    {
                        error = "Workspace name was empty, export is stopped";
                    }
                    // Compares the millimetre extents, so equal ends (a zero-length extrusion) are
                    // rejected as well as reversed ones.
                    if (_aftModelExtInmm >= _fwdModelExtInmm)
                    {
                        error = "Error: Forward end frame no shall be LARGER than aft end.";
                    }
                }
            }
            else
            {
                error = "Error: GeniE export is not loaded properly.";
            }

            if (!string.IsNullOrEmpty(error))
            {
                LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, error, true);
            }
            else
            {
                canExecute = true;
            }

            return canExecute;
        }

        /// <summary>
        /// Returns as soon as loading starts; the script is written later in CsPartLoadedCallback,
        /// so the caller gets no result and cannot tell when the file is finished.
        /// </summary>
        public override void Execute()
        {
            if (!ValidateWorkspacePath())
            {
                return;
            }
            if (!ValidateData())
            {
                return;
            }
            
            try
            {
                Extrude extrude = _feAnalysis.Extrude;
                
                CrossSectionPart csPart = GetCsPartByName(extrude.SelectedCrossSection); 
                if (csPart == null)
                {
                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, "No Cross section part was selected", true);
                    return;
                }

                // The helper is given CsPartLoadedCallback, which it calls with the loaded part
                // once the part has been fetched from the workspace.
                var csSerializing =
                        new CrossSectionSerializingHelper(new ModelLoadedAndDeserializedCallback(CsPartLoadedCallback));
                csSerializing.GetCsPartFromWorkSpace(csPart);
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, ex.Message, ex, true);
                return;
            }
        }
        /// <summary>
        /// Runs the same validation as Execute but loads the part synchronously, with no callback,
        /// and awaits generation. It returns true only if the script was written and the extrusion
        /// succeeded, and unlike the callback path it does not open the external tool.
        /// </summary>
        public async Task<bool> ExecuteAsync()
        {
            if (!ValidateWorkspacePath())
            {
                return false;
            }
            if (!ValidateData())
            {
                return false;
            }
            
            try
            {
                Extrude extrude = _feAnalysis.Extrude;
                
                CrossSectionPart csPart = GetCsPartByName(extrude.SelectedCrossSection); 
                if (csPart == null)
                {
                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, "No Cross section part was selected", true);
                    return false;
                }

                var csSerializing =
                        new CrossSectionSerializingHelper(null);
                
                var csPartToGenerate = csSerializing.LoadCsPartSync(csPart);
                if (csPartToGenerate == null)
                {
                    var msg = "Cross section is not loaded properly.";
                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, msg, true);
                    return false;
                }

                return await GenerateJs_ExtrudeCrossSection(csPartToGenerate);
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, ex.Message, true);
                return false;
            }
        }

        /// <summary>
        /// partToDelete is ignored; if partLoaded is not a CrossSectionPart the cast gives null,
        /// which GenerateJs_ExtrudeCrossSection logs and rejects.
        /// </summary>
        public void CsPartLoadedCallback(ICrossSectionPart partLoaded, ICrossSectionPart partToDelete)
        {
            ExtrudeCrossSectionCallBack(partLoaded as CrossSectionPart);
        }

        /// <summary>
        /// Declared async void, so nothing can await it and exceptions cannot reach a caller; the
        /// catch below is the only place errors end up. The using block disposes the inherited
        /// _jsFileStream once generation has finished.
        /// </summary>
        public async void ExtrudeCrossSectionCallBack(CrossSectionPart csPart)
        {
            try
            {
                bool isJsFileWritten = false;
                using (_jsFileStream)
                {
                    // Dispatcher.Invoke returns the Task produced by the async lambda; awaiting it
                    // makes sure isJsFileWritten is set before it is read below.
                    await _dispatcher.Invoke(async () => { isJsFileWritten = await GenerateJs_ExtrudeCrossSection(csPart); });
                }
                if (isJsFileWritten)
                {
                    OpenGeniE();
                }
            }
            catch (Exception e)
            {
                LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, "Model Exporting Error: " + e.Message, true);
            }
        }
        #endregion Public Functions

        #region Private Functions
        /// <summary>
        /// Writes in a fixed order: header with the extents in metres, profile section definitions,
        /// thickness definitions, then geometry, so names defined in the first parts exist before
        /// beams and plates refer to them.
        /// </summary>
        private async Task<bool> GenerateJs_ExtrudeCrossSection(CrossSectionPart csPart)
        {   
            try
            {
                if (csPart == null)
                {
                    var noCscpart = "Cross section is not loaded properly.";
                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, noCscpart, true);
                    return false;
                }

                WriteJsGeneralGenieInformation(_aftModelExtInM, _fwdModelExtInM, true);
                SetFeaSectionList(csPart);
                WriteJsProfileSections();
                SetUpThicknessList(csPart);
                WriteJsThickness();

                bool isExtruded = await ExtrudeCrossSection(_txtStream, _feAnalysis, csPart, _jsFileName,
                    _aftModelExtInmm, _fwdModelExtInmm);
                // Runs whether or not extrusion succeeded, so the script always ends with the
                // error-print block and the writer is always closed on this path; generation
                // cannot be repeated on the same writer.
                WriteJsPrintGeniETryCatchErrorArray();
                _txtStream.Flush();
                _txtStream.Dispose();
                
                if (isExtruded)
                {
                    var message = _jsFileName + " was successfully exported";
                    LogService.InfoMessage(Constants.LogServiceFEManagerCategory, message, true, false);
                    return true;
                }
                else
                {
                    var message = "Error";
                    LogService.WarningMessage(Constants.LogServiceFEManagerCategory, message, true);
                    return false;
                }
            }
            catch (Exception ex)
            {
                var error = "Error: ";
                LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, error + ex.Message, true);
                return false;
            }
        }

        /// <summary>
        /// Returns false when the part has no longitudinal panels or when any step throws;
        /// otherwise it writes all panel geometry, stiffeners, seams and properties, then a cleanup
        /// of helper points and curves.
        /// </summary>
        private async Task<bool> ExtrudeCrossSection(StreamWriter txtStream, FEAnalysis FeAnalysis, CrossSectionPart csPart, string fileName, double extrudeStart, double extrudeEnd)
        {
            try
            {
                // convert to meter for the exported file
                extrudeStart = extrudeStart / 1000;
                extrudeEnd = extrudeEnd / 1000;

                // The null-conditional makes a null csPart give a null list, which is treated like
                // an empty one.
                var wetLongitudinalSurfaceList = csPart?.GetLongitudinalPanels();
                if (wetLongitudinalSurfaceList == null || !wetLongitudinalSurfaceList.Any())
                {
                    return false;
                }

                // Computed once for all panels, so each panel can later splice in the junction
                // nodes it shares with the others.
                var allIntersectedNodes = GetAllIntersectedNodes(wetLongitudinalSurfaceList);

                // Maps each vertical watertight wall panel name to its owning corrugated bulkhead.
                // Those panels are exported as a whole bulkhead rather than as plain plates, and
                // if two bulkheads share a panel name only the first is kept.
                Dictionary<string, VerticallyCorrugatedLongitudinalBulkhead3D> verticallyCorrugatedBulkheads = new Dictionary<string, VerticallyCorrugatedLongitudinalBulkhead3D>();
                foreach (var vCorr in csPart.VerticallyCorrugatedLongitudinalBulkheads)
                {
                    foreach (GeneralPanel3DBase member in vCorr.Panels)
                    {
                        if(member.FunctionType == EnumSurfaceFunctionType.VCorrugatedLBHVerticalWT &&
                            !verticallyCorrugatedBulkheads.ContainsKey(member.ScriptableName))
                            verticallyCorrugatedBulkheads.Add(member.ScriptableName, vCorr);
                    }
                }
                NeoGeometryHelper exportCmd = new NeoGeometryHelper();

                // Filled by ExportNonCurvedPanelCrossSectionToGeniE for panels with more than two
                // corner nodes, and read at the end of IncludeSeamsAndAssignThicknessMaterial.
                List<GeneralPanel3DBase> knuckledPanels = new List<GeneralPanel3DBase>();

                // These general blocks are written once, before the per-panel end-beam,
                // support-curve and wet-surface lines that ExportSurfaces adds.
                if(FeAnalysis.Extrude.IncludeBoundaryCondition)
                    WriteJsBoundaryConditionsGeneralInfo_2d(csPart);

                if (FeAnalysis.Extrude.IncludeWetSurface)
                {
                    WriteJsWetSurfaceGeneralInfo_2d();
                }

                ExportSurfaces(txtStream, FeAnalysis, wetLongitudinalSurfaceList,
                    verticallyCorrugatedBulkheads, exportCmd, extrudeStart, extrudeEnd,
                    csPart, fileName, allIntersectedNodes, knuckledPanels);

                // Seams and properties come after all surfaces, because plates are located by
                // position in the script and must already exist.
                IncludeSeamsAndAssignThicknessMaterial(txtStream, csPart, extrudeStart, extrudeEnd, knuckledPanels);
                
                _genieJs.CleanPointsAndCurves(txtStream);
                
                return true;
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage(Constants.LogServiceFEManagerCategory,
                    "Error exporting model: " + ex.Message, true);
                return false;
            }
        }

        /// <summary>
        /// Handles one panel at a time. A corrugated bulkhead panel gets a single bulkhead command.
        /// Any other panel is swept as a curved or piecewise-straight plate, then optionally given
        /// end beams, support curves and wet-surface lines, and finally its stiffeners.
        /// </summary>
        private void ExportSurfaces(StreamWriter txtStream, FEAnalysis FeAnalysis,
            List<GeneralPanel3DBase> generalPanels,
            Dictionary<string, VerticallyCorrugatedLongitudinalBulkhead3D> 
                verticallyCorrugatedBulkheads, NeoGeometryHelper exportCmd, double extrudeStart, double extrudeEnd,
            CrossSectionPart csPart, string fileName, List<UVNode> AllIntersectedNodes, List<GeneralPanel3DBase> knuckledPanels)
        {
            // The support-curve test is evaluated once for the whole list up front, and only the
            // names are kept for the per-panel lookup.
            List<string> surfacesWithFixingCurves = generalPanels.Where(ShouldSupportingCurveApply).Select(x => x.ScriptableName).ToList();
            foreach (GeneralPanel3DBase genPan in generalPanels)
            {
                // This branch writes only the bulkhead geometry; boundary, wet-surface and
                // stiffener lines are not written for these panels.
                if (verticallyCorrugatedBulkheads.ContainsKey(genPan.ScriptableName))
                {
                    var vert = verticallyCorrugatedBulkheads[genPan.ScriptableName];
                    exportCmd.ExportLongitudinalVerticallyCorrugatedBulkheadToGeniE(
                        vert.ScriptableName, extrudeStart, extrudeEnd, vert.BulkheadParameters.YPosition.ValueInMeter, 
                            vert.BulkheadParameters.VerticalCorrugation.Height.ValueInMeter,
                            vert.BulkheadParameters.VerticalCorrugation.FlangeWidth.ValueInMeter, 
                            vert.BulkheadParameters.VerticalCorrugation.WidthProj.ValueInMeter, vert.CorrugationPanel.Value.SurfaceObject.CurveReferences, txtStream);
                }
                else
                {
                    // Only the first sub-panel is inspected; a single non-straight segment is
                    // enough to send the panel down the curved path.
                    bool isCurved =
                        genPan.GeneralPanels[0].UVSegments.Any(s => !s.IsStraight.Value);
                    
                    // Used only by the curved export. Example: a panel with 5 nodes gets 50 curve
                    // points if curved, or 20 otherwise.
                    int numOfCurvePoints = isCurved ? genPan.GeneralPanels[0].UVNodes.Count * 10 : genPan.GeneralPanels[0].UVNodes.Count * 4;
                    if (isCurved)
                    {
                        // Passes the part's X end and X start, in that order and in metres, as
                        // limits to the curved export.
                        List<double> YZLimits = new List<double> {csPart.XEnd.ValueInMeter, csPart.XStart.ValueInMeter};
                        exportCmd.ExportCurvedCrossSectionToGeniE(new List<Surface> { genPan.Surface}, YZLimits, extrudeStart, extrudeEnd,
                            genPan, numOfCurvePoints, new GridOptions
                            {
                                CutType = EnumCutType.VStaggered,
                                ContinuityCriterion = EnumContinuityType.C1,
                                Mirror = false,
                                PointGridType = EnumPointGridType.TableInput
                            },txtStream, AllIntersectedNodes);
                    }
                    else
                    {
                        ExportNonCurvedPanelCrossSectionToGeniE( extrudeStart,extrudeEnd,genPan, txtStream, AllIntersectedNodes,knuckledPanels);
                    }

                    if (FeAnalysis.Extrude.IncludeBoundaryCondition)
                    {
                        string name = GetPanelName(genPan);
                        WriteJsEndBeams_2d(name);

                        // Matches when any listed name contains this panel's name as a substring,
                        // not only when the names are equal.
                        if (surfacesWithFixingCurves.Any(x => x.Contains(genPan.ScriptableName)))
                            WriteJsSupportCurves_2d(name);
                    }
                    
                    if (FeAnalysis.Extrude.IncludeWetSurface)
                    {
                        WriteJsWetSurface_2d(genPan, GetPanelName(genPan));
                    }
                    
                    // A panel without scantlings stops the whole loop, so panels after it are not
                    // exported at all.
                    var scantlings = genPan.GetScantlingsPanel();
                    if (scantlings == null)
                    {
                        LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, "Panel not found: " + genPan.ScriptableName, true);
                        break;
                    };
                    IncludeStiffeners(txtStream, genPan, scantlings);

                    // Writes a separator line into the script between panels.
                    txtStream.WriteLine("//");
                }
            }
        }

        /// <summary>
        /// Turns a straight-segment panel into a polyline of points in the plane x = extrudeMinX.
        /// The polyline is swept along +X by the extrusion length, the temporary curve is deleted,
        /// and the plate normal is flipped towards a point offset from the first node.
        /// </summary>
        private void ExportNonCurvedPanelCrossSectionToGeniE(double extrudeMinX, double extrudeMaxX, GeneralPanel3DBase gp, StreamWriter txtStream, List<UVNode> AllIntersectedNodes, List<GeneralPanel3DBase> knuckledPanels)
        {
            try
            {
                var genUvList = InclInterstectedNodes(gp, AllIntersectedNodes);
                // A node counts as a corner when the angle between its incoming and outgoing
                // directions exceeds the insert tolerance, or is NaN, as happens when a direction
                // cannot be measured.
                var nonCollinearList = genUvList.Where(x =>
                        Double.IsNaN(Vector3D.AngleBetween((Vector3D)x.CurvePoint.DirectionIn, (Vector3D)x.CurvePoint.DirectionOut)) ||
                        Vector3D.AngleBetween((Vector3D)x.CurvePoint.DirectionIn, (Vector3D)x.CurvePoint.DirectionOut) >
                        Tolerance.AngleInsertVertex)
                    .ToList();

                // Example: a panel with three corner nodes is recorded as knuckled and later
                // exploded; with two or fewer it is left as one plate.
                if (nonCollinearList.Count > 2)
                {
                    knuckledPanels.Add(gp);
                }

                string panelName = GetPanelName(gp);
                
                string curvedTempSplCurveName = "tempSplCurve";
                txtStream.WriteLine("// Create non-curved piecewise plates");
                string listOfPoints = curvedTempSplCurveName + " = CreatePolylineFromASetOfPoints(Array(";

                for (int i = 0; i < genUvList.Count; i++)
                {
                    // The point name joins the panel name, the node index and the names of every
                    // panel meeting at the node, so points from different panels get distinct
                    // names.
                    string nodePoint = "Node_" + gp.ScriptableName + "_" + i.ToString();
                    foreach (Tuple<SurfaceConceptBase, List<UVSegment>> rel in genUvList[i].GetIntersectingPanelsAndSegments())
                    {
                        nodePoint += "_" + rel.Item1.ScriptableName;
                    }

                    // End nodes and corner nodes are prefixed with "Intersect", which
                    // distinguishes them from the points in between.
                    if (i == 0 || i == genUvList.Count-1 || nonCollinearList.Contains(genUvList[i]))
                    {
                        nodePoint = "Intersect" + nodePoint;
                    }

                    // The node's X and Y are written as the script's second and third coordinates,
                    // rounded to 3 decimals (millimetres in metres), while the first coordinate is
                    // the aft extrusion end.
                    string pointFwdEnd = Math.Round(genUvList[i].X, 3, MidpointRounding.AwayFromZero).ToString();
                    string pointAftEnd = Math.Round(genUvList[i].Y, 3, MidpointRounding.AwayFromZero).ToString();
                    txtStream.WriteLine(nodePoint + " = Point(" + extrudeMinX.ToString() + "m," + pointFwdEnd + "m," + pointAftEnd +
                                        "m);");

                    listOfPoints += nodePoint;
                    if (i == genUvList.Count - 1)
                    {
                        listOfPoints += "));";
                    }
                    else
                    {
                        listOfPoints += ",";
                    }
                }

                txtStream.WriteLine(listOfPoints);
                // Example: extents 8 m and 12 m give a sweep vector of 4 m along X.
                txtStream.WriteLine(panelName + " = SweepCurve(" + curvedTempSplCurveName + ", Vector3d(" +
                                    (extrudeMaxX - extrudeMinX).ToString() + " m,0,0));");
                txtStream.WriteLine("Delete(" + curvedTempSplCurveName + ");");

                var uvNode = genUvList.First();
                var csPartPosition = gp.Surface.Outside;
                // Unlike the polyline points, the flip point is offset by the surface's Outside
                // position and is not rounded.
                var flipPoint = "Point(" + extrudeMinX.ToString() + "m, " + (csPartPosition.Y + uvNode.X).ToString() +
                                "m, " + (csPartPosition.Z + uvNode.Y).ToString() + "m)";
                txtStream.WriteLine(panelName + ".flipNormalTowardsPoint(" + flipPoint + ");\n");
            }
            catch(Exception ex)
            {
                // Only this panel is skipped; lines already written for it stay in the script and
                // the other panels are still exported.
                LogService.WarningMessage(Constants.LogServiceFEManagerCategory, "Error exporting panel: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Returns the panel's first sub-panel nodes with extra junction nodes spliced in. It first
        /// collects nodes that belong to AllIntersectedNodes, reference this panel and are missing
        /// from its own list. It then rebuilds the list once per collected node.
        /// </summary>
        private List<UVNode> InclInterstectedNodes(GeneralPanel3DBase gp, List<UVNode> AllIntersectedNodes)
        {
            var genUvList = gp.GeneralPanels[0].UVNodes.ToList();

            List<UVNode> checkList = new List<UVNode>();
            foreach (UVNode interNode in AllIntersectedNodes)
            {
                foreach (var rel in interNode.GetIntersectingPanelsAndSegments())
                {
                    if (rel.Item1 == gp)
                    {
                        if (!genUvList.Contains(interNode))
                        {
                            checkList.Add(interNode);
                            break;
                        }
                    }
                }
            }

            foreach (var uvNode in checkList)
            {
                List<UVNode> tmpNodeList = new List<UVNode>();
                for (int i = 0; i < genUvList.Count - 1; i++)
                {
                    var distSq_1 = uvNode.DistanceToSquared(genUvList[i]);
                    // A junction within snap distance of node i takes that node's place, except at
                    // index 0, where the original start node is kept.
                    if (distSq_1 < Tolerance.SnapSquared)
                    {
                        if (i == 0)
                        {
                            tmpNodeList.Add(genUvList[i]);
                        }
                        else
                            tmpNodeList.Add(uvNode);
                    }
                    else
                    {
                        tmpNodeList.Add(genUvList[i]);
                        // Insertion needs the junction node to be farther than snap distance from
                        // both ends of segment i.
                        if(uvNode.DistanceToSquared(genUvList[i+1]) > Tolerance.SnapSquared)
                        {
                            Vector3D dirOne = new Vector3D(0, uvNode.X - genUvList[i].X, uvNode.Y - genUvList[i].Y);
                            Vector3D dirTwo = new Vector3D(0, uvNode.X - genUvList[i + 1].X, uvNode.Y - genUvList[i + 1].Y);
                            var angle = Vector3D.AngleBetween(dirOne, dirTwo);
                            // A node lying on the segment between nodes i and i+1 sees the two
                            // ends in opposite directions, the widest possible angle; nodes off to
                            // one side give smaller angles and are not inserted.
                            if (angle > 120)
                            {
                                tmpNodeList.Add(uvNode);
                            }
                        }
                    }
                }
                // The loop stops before the last node, so the last node is always appended
                // unchanged; a junction snapping to it does not replace it.
                tmpNodeList.Add(genUvList.Last());

                genUvList = tmpNodeList.ToList();
            }

            return genUvList;
        }

        /// <summary>
        /// Collects every node of every panel's first sub-panel that reports more than one
        /// intersecting panel relation, keeping each node only once even when several panels share
        /// it.
        /// </summary>
        public List<UVNode> GetAllIntersectedNodes(List<GeneralPanel3DBase> generalPanels)
        {
            List<UVNode> allIntersectedNodes = new List<UVNode>();
            foreach (GeneralPanel3DBase genPan in generalPanels)
            {
                foreach (UVNode uvNode in genPan.GeneralPanels[0].UVNodes.ToList())
                {
                    if (!allIntersectedNodes.Contains(uvNode) && uvNode.GetIntersectingPanelsAndSegments().Count > 1)
                    {
                        allIntersectedNodes.Add(uvNode);
                    }
                }
            }

            return allIntersectedNodes;
        }
        
        /// <summary>
        /// For each longitudinal stiffener, finds the segment holding its start point and cuts the
        /// panel with a Z plane when that segment is steeper than it is wide, or with a Y plane
        /// otherwise. A script loop renames the cut edge whose end1 lies within 0.01 m of the start
        /// point to Curve1, a beam is built on it, and the temporary edges are deleted.
        /// </summary>
        private void IncludeStiffeners(StreamWriter txtStream, GeneralPanel3DBase genPan, Panel scantlings)
        {
            txtStream.WriteLine("");

            // Node coordinates are kept as rounded strings, so stiffener start points can be
            // matched to nodes despite tiny floating-point differences.
            List<string> uvNodesPointsList = new List<string>();
            foreach (var uvNode in genPan.GeneralPanels[0].UVNodes)
            {
                uvNodesPointsList.Add(GetPointCoordiantesString(uvNode.CurvePoint.Point3D));
            }

            // Counts beams per panel and rises only when a beam is written, giving names like
            // Bm<panel>_0 and Bm<panel>_1.
            int no = 0;
            List<Point3D> handledStiffStartPnts = new List<Point3D>();
            foreach (StiffenerGroup group in scantlings.StiffenerGroups)
            {
                foreach(Stiffener lngStiff in group.LongitudinalStiffeners)
                {
                    Point3D stiffenerStartPoint = lngStiff.Path.StartPoint;
                    // Duplicates are found by exact Point3D equality across all stiffener groups
                    // of the panel; the first stiffener at a point wins.
                    if (IsStiffenerHandled(stiffenerStartPoint, handledStiffStartPnts))
                    {
                        continue;
                    }

                    FeaModelHelper.GetLongibudinalStiffenerLocalSystem(lngStiff, out Vector3DS lmPrimeX, out Vector3DS lmPrimeY);

                    var matName = "";
                    // Single requires exactly one entry with this id; when none exists the beam
                    // gets no material line.
                    if(Materials.MaterialSelectionList.Any(it => it.Key == lngStiff.MaterialId))
                    {
                        matName = FeaModelHelper.GetGenieMaterialJsName(Materials.MaterialSelectionList.Single(it => it.Key == lngStiff.MaterialId).Value);
                    }

                    foreach (UVSegment uvSeg in genPan.GeneralPanels[0].UVSegments)
                    {
                        if (genPan.GeneralPanels[0].Curve.IsCurvePointOnCurve(new CurvePoint(stiffenerStartPoint), uvSeg.StartNode.Value.CurvePoint, uvSeg.EndNode.Value.CurvePoint))
                        {
                            string panName = GetPanelName(genPan);
                            var profile = GetProfileOfStiffener(lngStiff);
                            string cutEdgeCommand;
                            Vector3DS direction = genPan.GeneralPanels[0].Curve.GetDirectionVector(stiffenerStartPoint);
                            // Example: direction (0, 0.2, 0.9) has |Z| > |Y|, so the cut is a Z
                            // plane at the stiffener's z.
                            if (Math.Abs(direction.Z) > Math.Abs(direction.Y))
                            {
                                var zLoc = stiffenerStartPoint.Z;
                                // A start point that coincides with a panel node keeps its exact
                                // coordinate; any other is rounded to 3 decimals.
                                if (!uvNodesPointsList.Contains(GetPointCoordiantesString(stiffenerStartPoint)))
                                {
                                    zLoc = Math.Round(zLoc, 3, MidpointRounding.AwayFromZero);
                                }

                                cutEdgeCommand = "tmpArrayOfEdges = IntersectSurfacesWithPlane(Array(" + panName +
                                                 "), ZPlane3d(" + zLoc + "m));";
                            }
                            else
                            {
                                var yLoc = stiffenerStartPoint.Y;
                                if (!uvNodesPointsList.Contains(GetPointCoordiantesString(stiffenerStartPoint)))
                                {
                                    yLoc = Math.Round(yLoc, 3, MidpointRounding.AwayFromZero);
                                }

                                cutEdgeCommand = "tmpArrayOfEdges = IntersectSurfacesWithPlane(Array(" + panName +
                                                 "), YPlane3d(" + yLoc + "m));";
                            }

                            var beamName = "Bm" + genPan.ScriptableName + "_" + no.ToString();
                            
                            txtStream.WriteLine(cutEdgeCommand);
                            txtStream.WriteLine("for(i=0; i<tmpArrayOfEdges.Length; i++)");
                            txtStream.WriteLine("{");
                            txtStream.WriteLine("    dy = " + stiffenerStartPoint.Y.ToString() + "m - tmpArrayOfEdges[i].end1.y;");
                            txtStream.WriteLine("    if(dy < 0m) dy = dy*-1;");
                            txtStream.WriteLine("    dz = " + stiffenerStartPoint.Z.ToString() + "m - tmpArrayOfEdges[i].end1.z;");
                            txtStream.WriteLine("    if(dz < 0m) dz = dz*-1;");
                            // The 0.01 m tolerance is applied to y and z separately, using
                            // absolute differences computed in the script.
                            txtStream.WriteLine("    if(dy < 0.01m && dz < 0.01m) Rename(tmpArrayOfEdges[i], \"Curve1\");");
                            txtStream.WriteLine("}");
                            txtStream.WriteLine(beamName + " = Beam(Curve1);");

                            // Without a profile the beam is still created, but with no section,
                            // local system, offset or material.
                            if (profile != null)
                            {
                                txtStream.WriteLine(beamName + ".section =" + FeaModelHelper.GetFeaSectionJsName(profile) + ";");
                                txtStream.WriteLine(beamName + ".localSystem(LocalSystem(Vector3d(" + lmPrimeX.X.ToString() + " m, " + lmPrimeX.Y.ToString() + " m, " + lmPrimeX.Z.ToString() + 
                                    " m), Vector3d(" + lmPrimeY.X.ToString() + " m, " + lmPrimeY.Y.ToString() + " m, " + lmPrimeY.Z.ToString() + " m)));");
                                txtStream.WriteLine(beamName + ".CurveOffset = AlignedCurveOffset(frFlushTop, 0 mm);");
                                if (!string.IsNullOrEmpty(matName))
                                {
                                    txtStream.WriteLine(beamName + ".material = " + matName + ";");
                                }
                            }
                            txtStream.WriteLine("for(i=0; i<tmpArrayOfEdges.Length; i++) {Delete(tmpArrayOfEdges[i]);}");
                            no = no + 1;
                            // Stops at the first matching segment, so a start point on a shared
                            // node between two segments produces only one beam.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records a start point the first time it is seen and returns false. On any repeat it logs
        /// a warning and returns true. Both branches of the count check add the point, so the
        /// result depends only on whether the point is already in the list.
        /// </summary>
        private bool IsStiffenerHandled(Point3D point, List<Point3D> handledStiffStartPnts) 
        {
            if (handledStiffStartPnts.Count > 0)
            {
                if (handledStiffStartPnts.Contains(point))
                {
                    string error = "Duplicated stiffeners are found at (y=" + point.Y.ToString() + " m, z=" + point.Z.ToString() + 
                                   " m). Only one stiffener is exported.";
                    LogService.WarningMessage(Constants.LogServiceFEManagerCategory, error, true, true);
                    return true;
                }
                else
                {
                    handledStiffStartPnts.Add(point);
                }
            }
            else
            {
                handledStiffStartPnts.Add(point);
            }

            return false;
        }

        /// <summary>
        /// Needs a ShipData child in the current workspace and returns silently without one, in
        /// which case no seams, properties or knuckle explosions are written. Otherwise it sets
        /// dummy properties on all plates, adds dummy curves at plate intersections, splits strakes
        /// at their seams, assigns thickness and material, and finally explodes knuckled panels.
        /// </summary>
        private void IncludeSeamsAndAssignThicknessMaterial(StreamWriter txtStream, CrossSectionPart csPart, double aftPositionInm, double fwdPositionInm, List<GeneralPanel3DBase> knuckledPanels)
        {
            var ShipData = ((GALDALOR.Commons.Plugin.Model.PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace)
                .Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            if(ShipData is null)
            {
                return;
            }

            try
            {
                txtStream.WriteLine("//\n// Export seams, assign thickness & materia, assign NonStr & NonWT\n//");

                _genieJs.SetDummyPropertiesToAllPlates(txtStream, false);

                // The caller passes metres, so extents of 8 m and 12 m give 4.
                double extrudeThickness = fwdPositionInm - aftPositionInm;

                _genieJs.CreateDummyCurveAtPlatesIntersection(txtStream, extrudeThickness);

                var wetLongitudinalSurfaceList = csPart?.GetLongitudinalPanels();
                if (wetLongitudinalSurfaceList == null || !wetLongitudinalSurfaceList.Any())
                {
                    return;
                }

                foreach (var wetSurface in wetLongitudinalSurfaceList)
                {
                    bool isWaterTight = wetSurface.Surface.IsWaterTight;

                    bool isNonStrType = FeaModelHelper.IsPannelNonStrType(wetSurface);

                    Panel scantlings = wetSurface.GetScantlingsPanel();

                    var objectIndex = 0;
                    foreach (PlateStrake plateStrake in scantlings.GetAllPlateStrakes())
                    {
                        Point3D platePosition = GetPlateNHCog(plateStrake);

                        // The first plate of a strake provides the thickness and material for the
                        // whole strake.
                        var thickness = (plateStrake.Plates[0].T.ValueInMillimeter);
                        var materialId = plateStrake.Plates[0].MaterialId;
                        var material = ShipData.Materials.MaterialList.Where(x => x.mId == materialId).FirstOrDefault();
                        // A material id missing from the ship data falls back to a dummy material,
                        // and a thickness of 0 falls back to the dummy 10 mm thickness name.
                        var materialName = material == null ? FeaConstants.DummyMaterialName_NS : FeaModelHelper.GetGenieMaterialJsName(material.Name);
                        var plateThicknessName = thickness == 0
                            ? FeaConstants.Dummy10mmThicknessName
                            : FeaModelHelper.GetGeniEThicknessJsName(thickness);
                        var jsGenieName = wetSurface.ScriptableName;

                        // Strakes at the panel end are assigned directly; any other strake is
                        // first divided at the beam closest to its seam start point.
                        if (plateStrake.IsAtPanelEnd)
                        {
                            // objectIndex counts strakes within the current panel, giving suffixes
                            // _NH_plate0, _NH_plate1 and so on.
                            _genieJs.AssignPropertiesToPlate(txtStream, platePosition, plateThicknessName, materialName, jsGenieName, "_NH_plate" + objectIndex, isWaterTight, isNonStrType);
                        }
                        else
                        {
                            Point3D seamPosition = plateStrake.SeamEnd.StartPoint;
                            _genieJs.DividePlateByBeamClosestToSeam(txtStream, platePosition, seamPosition, jsGenieName, objectIndex, aftPositionInm);
                            _genieJs.AssignPropertiesToPlate(txtStream, platePosition, plateThicknessName, materialName, jsGenieName, "_NH_plate" + objectIndex, isWaterTight, isNonStrType);
                        }
                        objectIndex++;
                    }
                }

                Genie_ExplodeKnuckledPanels(txtStream, knuckledPanels, aftPositionInm);
            }
            catch (Exception ex)
            {
                LogService.WarningMessage(Constants.LogServiceFEManagerCategory, "Error exporting seams, thickness and material: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Writes one call per knuckled panel, passing the aft position in metres.
        /// </summary>
        private void Genie_ExplodeKnuckledPanels(StreamWriter txtStream, List<GeneralPanel3DBase> knuckledPanels, double aftPositionInm)
        {
            foreach (var plate in knuckledPanels)
            {
                txtStream.WriteLine(" ExplodeKnuckledPanel('" + plate.ScriptableName + "', " + aftPositionInm.ToString() + " m); ");
            }
        }

        /// <summary>
        /// Returns the area-weighted centroid of the first plate's faces. Example: faces of area 1
        /// at x = 0 and area 3 at x = 4 give x = (0 + 12) / 4 = 3. With no faces or zero total
        /// area, every coordinate is NaN.
        /// </summary>
        private Point3D GetPlateNHCog(PlateStrake plate)
        {
            double xPosSum = 0;
            double yPosSum = 0;
            double zPosSum = 0;
            double areaSum = 0;

            foreach (var refFace in plate.Plates[0].Faces)
            {
                var facePosition = refFace.Geometry.Mesh.GetCog();
                var faceArea = refFace.Geometry.Mesh.GetArea();
                xPosSum += faceArea * facePosition.X;
                yPosSum += faceArea * facePosition.Y;
                zPosSum += faceArea * facePosition.Z;
                areaSum += faceArea;
            }

            return new Point3D(xPosSum / areaSum, yPosSum / areaSum, zPosSum / areaSum);
        }

        /// <summary>
        /// Builds a comparison key from the rounded coordinates. Example: (1.23449, 2, 3.0005)
        /// becomes "1.234;2;3.001" with away-from-zero rounding.
        /// </summary>
        private string GetPointCoordiantesString(Point3D point)
        {
            var pointString = Math.Round(point.X, 3, MidpointRounding.AwayFromZero).ToString()
                              + ";" + Math.Round(point.Y, 3, MidpointRounding.AwayFromZero).ToString()
                              + ";" + Math.Round(point.Z, 3, MidpointRounding.AwayFromZero).ToString();
            return pointString;
        }

        private string GetPanelName(GeneralPanel3DBase genPanel) =>
            FeaConstants.PlateNamePrefix + genPanel.ScriptableName;
        #endregion Private Functions
    }
}
