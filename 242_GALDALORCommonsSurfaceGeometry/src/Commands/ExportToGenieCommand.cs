/*
 * Turns hull surfaces and panel outlines into GeniE script text. For hull grids, the surfaces are
 * intersected with X planes (and fan planes when enabled) to get curves. Those curves are trimmed
 * or extended to a deck Z and sampled into rows of points. The rows are optionally mirrored across
 * Y = 0, checked for equal length, and passed to GenieJSExporter. The piecewise-plane
 * cross-section and corrugated-bulkhead methods instead extrude 2D outlines along X and write
 * Point and Plate statements to the given StreamWriter themselves. The grid steps must run in the
 * order build, mirror, validate, export.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.SurfaceGeometry.Commands
{
    /// <summary>
    /// Holds no per-export state apart from the plate name prefix and a public name field, so the
    /// grid helpers are static and several exports can reuse one instance.
    /// </summary>
    public class ExportToGenieCommand
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Prefix for every Plate name written by the piecewise cross-section and corrugated
        /// bulkhead writers, for example NhPl_ followed by the panel's scriptable name and an
        /// index.
        /// </summary>
        private readonly string _plateNamePrefix = "NhPl_";

        public string CurvedPlateName;
        #region Point Grid Creation
        /// <summary>
        /// Builds the hull point grid and exports it on a thread-pool task. Every exception from
        /// grid building, validation or export is logged and swallowed inside the task, so the
        /// returned true does not mean the file was written.
        /// </summary>
        public async Task<bool> ExportToGeniE(List<Surface> surfaces, string fileName,
            bool fanAft, double fanPosAft, List<double> listFanAnglesAft, bool fanFwd, double fanPosFwd, 
            List<double> listFanAnglesFwd,
            List<double> positionList, int pointCount, string prefix, GridOptions gridOptions,
            StreamWriter txtStream = null)
        {
            await Task.Run(() =>
            {
                List<List<CurvePoint>> pointGrid = new List<List<CurvePoint>>();
                GeometryPart part = new GeometryPart { Name = "HULL" };
                try
                {
                    // Sorts and deduplicates positionList in place, so the caller's list changes.
                    // It also fills part.Curves and adds one row per surviving curve to pointGrid.
                    CreatePointGrid(part, surfaces, pointGrid, positionList, pointCount, gridOptions);
                    // Mirroring comes before validation; each row of n points becomes 2n-1 points,
                    // so rows that were equal in length stay equal.
                    if (gridOptions.Mirror)
                        MirrorPointGrid(pointGrid);
                    ValidatePointGrid(pointGrid);
                    GenieJSExporter.ExportJS(fileName, prefix, pointGrid, gridOptions.ContinuityCriterion, gridOptions.GuideCurve, txtStream);
                }
                catch (Exception e)
                {
                    // Failures from CreatePointGrid and ValidatePointGrid arrive here as plain
                    // Exceptions carrying a descriptive message.
                    LogService.Error(e);
                }
            });
            return true;
        }
        #endregion

        // This method exports the surfaces that are selected
        public bool ExportPiecewisePlaneCrossSectionToGeniE(string fileName, double extrudeMinX, double extrudeMaxX, int pointCount, GeneralPanel3DBase gp, GridOptions gridOptions, Dictionary<UVSegment, string> neighborPlate ,StreamWriter txtStream)
        {
            // Only the first general panel of gp is used; its UV nodes give the cross-section
            // outline in the YZ plane.
            var allNodes = (gp.GeneralPanels[0].UVNodes);
            var GeneralPanelNodes = allNodes.Select(n => n.CurvePoint.Point3D).ToList();
            // Kept index-aligned with GeneralPanelNodes so the same removals apply to both; the
            // UVNode list is later matched against segment end nodes.
            var GeneralPanelNodesUnfiltered = gp.GeneralPanels[0].UVNodes.ToList();
            var GeneralPanelSegments = gp.GeneralPanels[0].UVSegments.ToList();

            // Drops interior nodes where the outline barely turns and the incoming step is nearly
            // horizontal or vertical. For example, (y,z) nodes (0,0),(1,0),(2,0) give V1 = V2 =
            // (0,1,0), angle 0 and dZ = 0, so (1,0) is removed.
            for (int n = 1; n < GeneralPanelNodes.Count - 1; n++)
            {
                var P1 = GeneralPanelNodes[n - 1];
                var P2 = GeneralPanelNodes[n];
                var P3 = GeneralPanelNodes[n + 1];

                // X is zeroed so only the YZ shape of the outline affects the angle test.
                var V1 = new Vector3D(0, P2.Y - P1.Y, P2.Z - P1.Z);
                var V2 = new Vector3D(0, P3.Y - P2.Y, P3.Z - P2.Z);
                var angle = OBBEBEX.One.Geometry.Vector3D.AngleBetween(V1, V2);

                var dY = Math.Abs(P1.Y - P2.Y);
                var dZ = Math.Abs(P1.Z - P2.Z);

                if(angle < Tolerance.AngleInsertVertex)
                {
                    if(dY < Tolerance.Snap || dZ < Tolerance.Snap)
                    {
                        GeneralPanelNodes.RemoveAt(n);
                        GeneralPanelNodesUnfiltered.RemoveAt(n);
                        // Stepping back re-checks the node that moved into index n, still paired
                        // with the same P1, so runs of collinear nodes collapse to their end
                        // points.
                        n--;

                    }

                }

            }

            // Groups consecutive segments into edges, closing a group at each segment whose end
            // node survived filtering. Group i then covers the span between kept nodes i and i+1,
            // provided the segments follow the node order.
            var Edge = new List<List<UVSegment>>();
            var ed = new List<UVSegment>();
            for(int i = 0; i < GeneralPanelSegments.Count; i++)
            {
                var segment = GeneralPanelSegments[i];
                if (GeneralPanelNodesUnfiltered.Contains(segment.EndNode)){
                    ed.Add(segment);
                    Edge.Add(ed);
                    ed = new List<UVSegment>();
                }
                else
                {
                    // Segments that end on a removed node accumulate until a kept end node closes
                    // the group; any left after the last kept end node are not added to Edge.
                    ed.Add(segment);
                }

            }

            // The start and end outlines share Y and Z with the filtered nodes and differ only in
            // X, which extrudes the section between extrudeMinX and extrudeMaxX.
            var startCurve = new List<Point3D>();
            foreach (var point3d in GeneralPanelNodes)
            {
                startCurve.Add(new Point3D(extrudeMinX, point3d.Y, point3d.Z));
            }

            var endCurve = new List<Point3D>();
            foreach (var point3d in GeneralPanelNodes)
            {
                endCurve.Add(new Point3D(extrudeMaxX, point3d.Y, point3d.Z));
            }

            var Point1List = new List<string>();
            var Point2List = new List<string>();

            // txtStream must be non-null here; the statements are appended to whatever the caller
            // has already written.
            txtStream.WriteLine("");
            txtStream.WriteLine("// Points");
            // Accumulates Y of every start and end point, which is twice the Y sum of the outline.
            // Its sign decides at the plate step whether normals are flipped.
            double sum = 0;

            for (int i = 0; i < GeneralPanelNodes.Count; i++)
            {


                var p1  = startCurve[i];
                var p2 = endCurve[i];

                sum += p1.Y;
                sum += p2.Y;

                // Point names use the index in the filtered list, so removed nodes leave no gaps;
                // ScriptableName "A" and i = 3 gives Point_sA3 and Point_eA3.
                var p1Name = "Point_s" + gp.ScriptableName + i.ToString();
                var p2Name = "Point_e" + gp.ScriptableName + i.ToString();

                // Y and Z are rounded to 3 decimals, rounding away from zero, for example 1.2345
                // becomes 1.235. X is written unrounded. ToString uses the invariant culture.
                txtStream.WriteLine(p1Name + " = Point(" + p1.X.ToString(CultureInfo.InvariantCulture) + " m, " + Math.Round(p1.Y, 3, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture) + " m," + Math.Round(p1.Z, 3, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture) + " m);");
                txtStream.WriteLine(p2Name + " = Point(" + p2.X.ToString(CultureInfo.InvariantCulture) + " m, " + Math.Round(p2.Y, 3, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture) + " m," + Math.Round(p2.Z, 3, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture) + " m);");
                Point1List.Add(p1Name);
                Point2List.Add(p2Name);
            }


            txtStream.WriteLine("");
            txtStream.WriteLine("// Plates from Points");
            // Writes one quadrilateral plate per pair of neighbouring nodes, so n kept nodes give
            // n-1 plates.
            for (int i = 0; i < GeneralPanelNodes.Count - 1; i++)
            {

                string PlateName2 = _plateNamePrefix + gp.ScriptableName + i.ToString();
                // Panels whose name contains "Dummy Panel" get Dummy_ inserted after the prefix,
                // keeping their plate names apart from real panels with the same scriptable name.
                if (gp.Name.Contains("Dummy Panel"))
                {
                    PlateName2 = _plateNamePrefix + "Dummy_" + gp.ScriptableName + i.ToString();
                }
                

                if (i < GeneralPanelNodes.Count)
                {
                    // Corner order is end i, end i+1, start i+1, start i, which walks around the
                    // quad. The resulting normal direction is what the flip below corrects for a
                    // negative Y sum.
                    txtStream.WriteLine(PlateName2 + " = Plate(" + Point2List[i] + "," + Point2List[i + 1] + "," + Point1List[i + 1] + "," +  Point1List[i] + ");");
                    // For example, outline Y values -2 and -1 give sum -6, so every plate of this
                    // panel gets flipNormal.
                    if (sum < 0)
                    { // If crosssection is in Aft, genie crashes because its not right handed.
                        txtStream.WriteLine(PlateName2 + ".flipNormal();");
                    }

                   
                }

                // Edge must hold at least one group per plate. Each segment in group i is mapped
                // to this plate name; neighborPlate comes from the caller, so a segment registered
                // by an earlier call keeps its first plate.
                foreach (var uvSegment in Edge[i])
                {
                    if (!neighborPlate.ContainsKey(uvSegment))
                    {
                            neighborPlate.Add(uvSegment, PlateName2);
                    }
                }


            }
            
            // The result is false on every path, so callers cannot use it as a success flag.
            return false;
        }

        /// <summary>
        /// Builds the grid from csPosList and, when exactly two curves and rows came out, inserts
        /// the panel's interior outline nodes into both rows before exporting. Exceptions are
        /// logged, not rethrown.
        /// </summary>
        public bool ExportCurvedCrossSectionToGeniE(List<Surface> surfaces, List<double> csPosList, double extrudeMinX, double extrudeMaxX, GeneralPanel3DBase gp, int pointCount, GridOptions gridOptions, StreamWriter txtStream, List<UVNode> AllIntersectedNodes)
        {
            List<List<CurvePoint>> pointGrid = new List<List<CurvePoint>>();
            GeometryPart part = new GeometryPart { Name = "HULL" };

            try
            {

                CreatePointGrid(part, surfaces, pointGrid, csPosList, pointCount, gridOptions);

                // The check on part.Curves.Count keeps part.Curves[i] paired with pointGrid[i],
                // since the extraction step adds one row per curve in order.
                if (part.Curves.Count == 2 && pointGrid.Count == 2 && gp.GeneralPanels.Count > 0)
                {
                    for (int i = 0; i < pointGrid.Count; i++)
                    {
                        List<CurvePoint> points = pointGrid[i];
                        if (points.Count > 1)
                        {
                            // Every inserted point takes the X of the row's first point; UV X and
                            // Y become world Y and Z.
                            double x = points[0].Point3D.X;
                            List<Point3D> newPoints = new List<Point3D>();
                            // Starts at 1 and stops before the last node, so the first and last UV
                            // nodes are never inserted.
                            for (int j = 1; j < gp.GeneralPanels[0].UVNodes.Count - 1; j++)
                                newPoints.Add(new Point3D(x, gp.GeneralPanels[0].UVNodes[j].X,
                                    gp.GeneralPanels[0].UVNodes[j].Y));
                            AddCurvePoints(part.Curves[i], points, newPoints);
                        }
                    }
                }

                if (gridOptions.Mirror)
                {
                    MirrorPointGrid(pointGrid);
                }
                ValidatePointGrid(pointGrid);
                GenieJSExporter.ExportJSForCurved(gp.ScriptableName, pointGrid, gridOptions.ContinuityCriterion, gridOptions.GuideCurve, extrudeMinX, extrudeMaxX, gp, AllIntersectedNodes, txtStream);
            }
            catch (Exception e)
            {
                LogService.Error(e);
            }

            return false;
        }

        private static void AddCurvePoints(Curve curve, List<CurvePoint> existingPoints, List<Point3D> addPoints)
        {
            foreach (var point3D in addPoints)
            {
                AddCurvePoint(curve, existingPoints, point3D);
            }
        }

        /// <summary>
        /// Inserts addPoint between the first pair of existing points whose arc lengths strictly
        /// bracket it, which assumes existingPoints is ordered by rising arc length. Points beyond
        /// either end, or at an existing arc length, are dropped.
        /// </summary>
        private static void AddCurvePoint(Curve curve, List<CurvePoint> existingPoints, Point3D addPoint)
        {
            double arcLengthAtPoint = curve.GetArcLengthAtPoint(addPoint);
            bool pointInserted = false;
            for (int i = 0; i < existingPoints.Count - 1 && pointInserted == false; i++)
            {
                double arcLengthAtPoint1 = curve.GetArcLengthAtPoint(existingPoints[i].Point3D);
                double arcLengthAtPoint2 = curve.GetArcLengthAtPoint(existingPoints[i + 1].Point3D);
                if (arcLengthAtPoint > arcLengthAtPoint1 && arcLengthAtPoint < arcLengthAtPoint2)
                {
                    pointInserted = true;
                    // For example, with arc lengths 0, 2 and 5, a point at 3 is inserted at index
                    // 2. A point at 2.00005 is bracketed by 2 and 5 but lies within 1E-04 of 2, so
                    // it is skipped and the search still ends.
                    if (arcLengthAtPoint - arcLengthAtPoint1 > 1E-04 && arcLengthAtPoint2 - arcLengthAtPoint > 1E-04)
                        existingPoints.Insert(i + 1, new CurvePoint(addPoint));
                }
            }
        }

        /// <summary>
        /// Writes a longitudinal corrugated bulkhead as a strip of plates extruded along X. The
        /// plates zigzag between Y = yc - corrHeight/2 and Y = yc + corrHeight/2, and each side's Z
        /// range is read from the given curves.
        /// </summary>
        public bool ExportLongitudinalVerticallyCorrugatedBulkheadToGeniE(string name, double extrudeMinX, double extrudeMaxX, double yc, double corrHeight, double flangeWidth, double projWidth, List<CurveReference> curves, StreamWriter txtStream)
        {
            // The minima start very large and the maxima at 0. Each side's Z range comes from
            // curve points whose Y lies within 0.001 of that side, for example yl = 9 and yu = 11
            // when yc = 10 and corrHeight = 2.
            double zMinLower = 999.9e97;
            double zMaxLower = 0;
            double zMinUpper = 999.9e97;
            double zMaxUpper = 0;
            double yl = yc - (corrHeight / 2.0);
            double yu = yc + (corrHeight / 2.0);
            foreach (CurveReference curveReference in curves)
            {
                foreach (CurvePoint curvePoint in curveReference.Curve.CurvePoints)
                {
                    if (Math.Abs(curvePoint.Y - yl) < 0.001)
                    {
                        zMinLower = Math.Min(zMinLower, curvePoint.Z);
                        zMaxLower = Math.Max(zMaxLower, curvePoint.Z);
                    }
                    if (Math.Abs(curvePoint.Y - yu) < 0.001)
                    {
                        zMinUpper = Math.Min(zMinUpper, curvePoint.Z);
                        zMaxUpper = Math.Max(zMaxUpper, curvePoint.Z);
                    }
                }
            }
            // Nothing is written unless both sides found a Z range of positive height.
            if (zMaxLower > zMinLower && zMaxUpper > zMinUpper)
            {
                // Over one full four-step cycle currX grows by 2*(flangeWidth + projWidth), so
                // this guard is what lets the while loop end.
                if (flangeWidth + projWidth > 0)
                {
                    // Starts one projection width early so the first step, which adds projWidth,
                    // lands exactly on extrudeMinX.
                    double currX = extrudeMinX - projWidth;
                    int currStep = 0;
                    List<List<Point3D>> bhdPoints = new List<List<Point3D>>();
                    // For example, min 0, max 3, proj 1 and flange 0.5 give X = 0 and 0.5 at the
                    // upper Y, then 1.5 and 2 at the lower Y, then 3 at the upper Y. The last step
                    // may overshoot extrudeMaxX.
                    while (currX < extrudeMaxX)
                    {
                        // The argument order feeds the upper-side Z range into the minZPo and
                        // maxZPo parameters and the lower-side range into minZSb and maxZSb.
                        bhdPoints.Add(GetNextCorrBhdPoints(yc, corrHeight, flangeWidth, projWidth, zMinLower, zMinUpper, zMaxLower, zMaxUpper, ref currX, ref currStep));
                    }

                    txtStream.WriteLine("");
                    txtStream.WriteLine("// Points");
                    List<List<string>> points = new List<List<string>>();
                    int n = 0;
                    for (int i = 0; i < bhdPoints.Count; i++)
                    {
                        // Each step gives a vertical line from the lower Z (index 0) to the upper
                        // Z (index 1), written as a start and end point sharing index n.
                        string p1Name = "Point_s_" + name + n.ToString();
                        string p2Name = "Point_e_" + name + n.ToString();

                        txtStream.WriteLine(p1Name + " = Point(" + bhdPoints[i][0].X.ToString(CultureInfo.InvariantCulture) + " m, " + Math.Round(bhdPoints[i][0].Y, 3, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture) + " m," + Math.Round(bhdPoints[i][0].Z, 3, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture) + " m);");
                        txtStream.WriteLine(p2Name + " = Point(" + bhdPoints[i][1].X.ToString(CultureInfo.InvariantCulture) + " m, " + Math.Round(bhdPoints[i][1].Y, 3, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture) + " m," + Math.Round(bhdPoints[i][1].Z, 3, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture) + " m);");
                        List<string> list = new List<string>();
                        list.Add(p1Name);
                        list.Add(p2Name);
                        points.Add(list);
                        n++;
                    }
                    int l = 0;
                    // Joins each pair of neighbouring lines into one plate with corners start j,
                    // end j, end j+1, start j+1, so k lines give k-1 plates named with index j.
                    for (int j = 0; j < points.Count - 1; j++)
                    {
                        List<string> list1 = points[j];
                        List<string> list2 = points[j + 1];
                        string PlateName2 = _plateNamePrefix + name + l.ToString();
                        txtStream.WriteLine(PlateName2 + " = Plate(" + list1[0] + "," + list1[1] + "," + list2[1] + "," + list2[0] + ");");
                        l++;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Advances currX by one step of a four-step cycle. Steps 1 and 2 sit at the upper Y,
        /// yc+corrHeight/2. Steps 3 and 4 sit at the lower Y. Projection and flange widths
        /// alternate. Steps 1 and 2 take their Z range from minZPo and maxZPo, steps 3 and 4
        /// from minZSb and maxZSb.
        /// </summary>
        private static List<Point3D> GetNextCorrBhdPoints(double yc, double corrHeight, double flangeWidth, double projWidth, double minZSb, double minZPo, double maxZSb, double maxZPo, ref double currX, ref int step)
        {
            List<Point3D> pointList = new List<Point3D>();
            // The step counter wraps from 4 back to 1, so repeated calls cycle upper-projection,
            // upper-flange, lower-projection, lower-flange.
            step += 1;
            if (step > 4)
                step = 1;
            double yu = yc + (corrHeight / 2.0);
            double yl = yc - (corrHeight / 2.0);
            switch (step)
            {
                case 1:
                    currX = currX + projWidth;
                    pointList.Add(new Point3D(currX, yu, minZPo));
                    pointList.Add(new Point3D(currX, yu, maxZPo));
                    break;
                case 2:
                    currX = currX + flangeWidth;
                    pointList.Add(new Point3D(currX, yu, minZPo));
                    pointList.Add(new Point3D(currX, yu, maxZPo));
                    break;
                case 3:
                    currX = currX + projWidth;
                    pointList.Add(new Point3D(currX, yl, minZSb));
                    pointList.Add(new Point3D(currX, yl, maxZSb));
                    break;
                case 4:
                    currX = currX + flangeWidth;
                    pointList.Add(new Point3D(currX, yl, minZSb));
                    pointList.Add(new Point3D(currX, yl, maxZSb));
                    break;
            }
            return pointList;
        }

        #region Private methods

        /// <summary>
        /// Requires at least two rows, equal row lengths and no null points. It throws a plain
        /// Exception naming the first rule broken.
        /// </summary>
        public static void ValidatePointGrid(List<List<CurvePoint>> pointGrid)
        {
            if (pointGrid.Count < 2)
                throw new Exception("Point grid invalid - Need at least two unique grid rows");
            // All columns the same length
            for (int i = 1; i < pointGrid.Count; i++)
                if (pointGrid[i].Count != pointGrid[i - 1].Count)
                    throw new Exception("Point grid invalid - All rows must have the same number of elements");
            foreach (var row in pointGrid)
                foreach (var point in row)
                    if (point == null)
                        throw new Exception("Point grid invalid - Not all points defined");
        }

        public static void CreatePointGrid(GeometryPart part, List<Surface> surfaces, List<List<CurvePoint>> pointGrid, 
            List<double> positionList, int pointCount, GridOptions gridOptions)
        {
            // Positions within 0.001 of their lower neighbour are dropped after sorting. Because
            // each one is compared to the neighbour before removal, 1.0000, 1.0008 and 1.0016
            // collapse to 1.0000.
            positionList.Sort();
            // Remove duplicates
            for (int n = positionList.Count - 1; n > 0; n--)
                if (Math.Abs(positionList[n] - positionList[n - 1]) < 0.001)
                    positionList.RemoveAt(n);
            if (positionList.Count < 2)
                throw new Exception("Point grid invalid - Need at least two unique grid rows");
            // No fan planes are requested here, so only X cross sections are cut.
            // CreateIntersectionCurves logs and swallows its own errors, so the count check below
            // is what reports a failed intersection.
            CreateIntersectionCurves(part, surfaces, false, 0, null, false, 0, null, positionList);
            // Cut at the deck
            if (part.Curves.Count < 2)
                throw new Exception("Error in point generation - Less than two intersections succeeded.");

            // The deck cut must come before extraction so every row ends at the same Z.
            CutCurvesAtZ(part.Curves, gridOptions);
            ExtractPointsFromCurves(part.Curves, pointGrid, pointCount, gridOptions.PointGridType);
        }

        /// <summary>
        /// Moves every curve's end point to one Z: the lowest end Z for DeckMin, the highest for
        /// DeckMax, or the given value for AtValue. None or an empty list leaves the curves
        /// unchanged.
        /// </summary>
        public static void CutCurvesAtZ(List<Curve> curves, GridOptions cutOptions)
        {
            if (cutOptions.CutType == EnumCutType.None)
                return;
            if (curves.Count <= 0)
                return;
            if (cutOptions.CutType == EnumCutType.DeckMin)
            { // Fint min of all the
                // The end Z of each curve is read at parameter 1, so the deck level comes from the
                // curve end points and not from any interior point.
                double minZ = curves[0].CreateCurvePointAtT(1d).Z;
                for (int i = 1; i < curves.Count; i++)
                {
                    CurvePoint cp = curves[i].CreateCurvePointAtT(1d, false);
                    if (cp.Z < minZ)
                        minZ = cp.Z;
                }
                TrimOrExtendCurves(curves, minZ);
            }
            else if (cutOptions.CutType == EnumCutType.DeckMax)
            {
                double maxZ = curves[0].CreateCurvePointAtT(1d).Z;
                for (int i = 1; i < curves.Count; i++)
                {
                    CurvePoint cp = curves[i].CreateCurvePointAtT(1d, false);
                    if (cp.Z > maxZ)
                        maxZ = cp.Z;
                }
                TrimOrExtendCurves(curves, maxZ);
            }
            else if (cutOptions.CutType == EnumCutType.AtValue)
            {
                TrimOrExtendCurves(curves, cutOptions.CutValue.ValueInMeter);
            }
        }

        /// <summary>
        /// Curves ending above the target are trimmed and curves ending below get an extra end
        /// point at the target Z; a curve ending exactly at the target is untouched.
        /// </summary>
        private static void TrimOrExtendCurves(List<Curve> curves, double interesectVale)
        {
            foreach (Curve curve in curves)
            {
                CurvePoint cp = curve.CreateCurvePointAtT(1d, false);
                if (cp.Z > interesectVale)
                {
                    // We are above decck. Trim curve.
                    curve.Trim(EnumIntersectPlane.Z, interesectVale, KeepSide(curve, EnumIntersectPlane.Z, interesectVale, true));
                    // Curve lenghts might be diffrent at the keel than at the sides. In which case the curve will not actually
                    //  be cut at the dect as above. Here we force it to be cut at the deck by changing the lenth of the
                    //  actual vector (End cP).
                    if (Math.Abs(curve.CurvePoints[curve.CurvePoints.Count - 1].Z - interesectVale) < 0.0001)
                        curve.CurvePoints[curve.CurvePoints.Count - 1].Z = interesectVale;
                }
                else if (cp.Z < interesectVale)
                {
                    // The added point keeps the old end's X and Y, so the extension is a vertical
                    // rise to the target Z.
                    CurvePoint projPoint = new CurvePoint
                    {
                        X = cp.X,
                        Y = cp.Y,
                        Z = interesectVale,
                    };
                    // Cross-section curves are built with XZ projection and YZ curve plane, so
                    // they get a fixed 90 in-angle. Other curves get an upward direction vector
                    // instead.
                    if (curve.ProjectionPlane == EnumProjection.XZ && curve.CurvePlane == EnumProjection.YZ)
                    {
                        projPoint.AngleInCode = EnumAngleCode.Fixed;
                        projPoint.AngleIn = 90;
                    }
                    else
                    {
                        projPoint.AngleInCode = EnumAngleCode.VectorGiven;
                        projPoint.DirectionIn = (Vector3DS)new Vector3D(0, 0, 1);
                    }
                    curve.AddCurvePoint(projPoint);
                    // Segments are rebuilt so the new end point takes part in later evaluation at
                    // parameter 1.
                    curve.CreateCurveSegments();
                }
            }
        }

        /// <summary>
        /// The side of the plane to keep so that the part of the curve holding its first point (keepBegin) or its
        /// last point stays.
        /// </summary>
        private static GeometryRestrictions KeepSide(Curve curve, EnumIntersectPlane axis, double value, bool keepBegin)
        {
            // A first-point coordinate below value gives LessThan; equal or above gives
            // GreaterThan.
            var point = keepBegin ? curve.CurvePoints[0] : curve.CurvePoints[curve.CurvePoints.Count - 1];
            var coordinate = axis == EnumIntersectPlane.X ? point.X : axis == EnumIntersectPlane.Y ? point.Y : point.Z;
            return coordinate < value ? GeometryRestrictions.LessThan : GeometryRestrictions.GreaterThan;
        }

        /// <summary>
        /// Mirrors each row across Y = 0 by prepending copies of points from the last down to index
        /// 1 with Y negated. Index 0 is left out so the keel point is not duplicated, turning
        /// [a,b,c] into [c',b',a,b,c].
        /// </summary>
        public void MirrorPointGrid(List<List<CurvePoint>> pointGrid)
        {
            foreach (var row in pointGrid)
            {
                var newPoints = new List<CurvePoint>();
                for (int i = row.Count - 1; i > 0; i--)
                {
                    var p3 = new CurvePoint { Point3D = row[i].Point3D };
                    p3.Y *= -1;
                    newPoints.Add(p3);
                }
                row.InsertRange(0, newPoints);
            }
        }

        /// <summary>
        /// Extracts grid points by uniform or knuckle-preserving method
        /// </summary>
        /// <param name="curves">The intersection curves from the surfaces</param>
        /// <param name="gridType">Uniform or KnucklePreserving</param>
        private static void ExtractPointsFromCurves(List<Curve> curves, List<List<CurvePoint>> pointGrid, int pointCount, EnumPointGridType gridType)
        {
            // A pointCount below 2 or no curves adds no rows, so ValidatePointGrid later throws
            // for too few rows.
            if (pointCount < 2)
                return;
            if (curves.Count <= 0)
                return;
            // Ensure length >= 2
            double distance = 1d / (pointCount - 1);

            foreach (Curve curve in curves)
            {
                // One row is added per curve in curve order, so row i belongs to curves[i].
                pointGrid.Add(new List<CurvePoint>());
                List<Point3D> curvePoints = new List<Point3D>();
                if (gridType ==  EnumPointGridType.KnucklePreserving)
                {
                    // The knuckle-preserving list must hold at least pointCount points, otherwise
                    // extraction stops with an exception naming the curve.
                    curve.GetPointList3D(curvePoints, pointCount, true, 0.2);
                    if (curvePoints.Count < pointCount)
                        throw new Exception($"Not able to extract points from {curve.Name} - Increase point count or try uniform grid spacing");
                    foreach (var point3D in curvePoints)
                    {
                        pointGrid[pointGrid.Count - 1].Add(new CurvePoint(point3D));
                    }
                }
                else if (gridType == EnumPointGridType.Uniform)
                {
                    // Skip the last point and then calculate it manually according to the surface knuckle convention
                    for (int i = 0; i < pointCount - 1; i++)
                    {
                        double paramFactor = distance * i;
                        CurvePoint ncp = curve.CreateCurvePointAtT(paramFactor, false);
                        pointGrid[pointGrid.Count - 1].Add(ncp);
                    }
                    // The end point is taken separately at parameter 1 so the row ends exactly on
                    // the curve end, which the deck cut has placed at the common Z.
                    CurvePoint ecp = curve.CreateCurvePointAtT(1d, false);
                    pointGrid[pointGrid.Count - 1].Add(ecp);
                }

                // Some extra manual snapping for the grid
                if (pointGrid[pointGrid.Count - 1].Count > 1)
                {
                    // Strange, but needed due to how keel nodes are made. This become a bit difficult...
                    var keelNode = pointGrid[pointGrid.Count - 1][0];
                    // A first-point Y within Tolerance.Snap1D of zero is set to 0 so the keel
                    // point lies on the centre line, which the mirror step relies on to avoid a
                    // near-duplicate.
                    if (Math.Abs(keelNode.Y) < Tolerance.Snap1D)
                        keelNode.Y = 0;
                }
                foreach (var tmp in pointGrid[pointGrid.Count - 1])
                {
                    // Z values within Tolerance.Snap of zero are snapped to 0 on every point of
                    // the row.
                    if (Math.Abs(tmp.Z) < Tolerance.Snap)
                        tmp.Z = 0;
                }
            }
        }

        /// <summary>
        /// Creates one curve per plane in the order aft fans, cross sections, forward fans, then
        /// intersects them in parallel. The pairing of planeList[i] with part.Curves[i] relies on
        /// each plane being added in step with its curve.
        /// </summary>
        private static void CreateIntersectionCurves(GeometryPart part, List<Surface> surfaces, bool fanAft, double fanPosAft, List<double> listFanAnglesAft, bool fanFwd, double fanPosFwd, List<double> listFanAnglesFwd, List<double> positionList)
        {



            #region FAN aft
            try
            {

                var planeList = new List<PlaneObject>();
                if (fanAft)
                {
                    // Aft fan angles are used from largest to smallest; forward fan angles below
                    // are also walked from largest to smallest.
                    listFanAnglesAft.Sort();
                    listFanAnglesAft.Reverse();
                    for (int i = 0; i <= listFanAnglesAft.Count - 1; i++)
                    {
                        var po = new PlaneObject
                        {
                            PlaneType = EnumPlaneType.ParallelAxisPointAngle,
                            Axis = EnumIntersectPlane.Z,
                            Value = listFanAnglesAft[i],
                        };
                        po.SetPoint3D(0, new List<double>() { fanPosAft, 0, 0 });
                        planeList.Add(po);

                        // Split and recombine, replace decimal point with p, if not int is written
                        var sVal = po.Value.ToString(CultureInfo.InvariantCulture).Split('.');
                        var sName = "vCurAftAngle";
                        if (sVal.Length == 1)
                            sName += sVal[0];
                        else if (sVal.Length == 2)
                            sName += sVal[0] + "p" + sVal[1];
                        else // should never happen, but...
                            sName += ((int)po.Value).ToString(CultureInfo.InvariantCulture);

                        var curve = part.CreateCurve(sName);
                        curve.DoSortCurvePoints = false;
                        curve.ProjectionPlane = EnumProjection.XY;
                        curve.CurvePlane = EnumProjection.XY;
                        curve.SplineType = EnumSplineType.Cubic;
                    }
                }
                #endregion
                #region Cross sections
                // Cross sections
                foreach (double csPos in positionList)
                {
                    PlaneObject po = new PlaneObject
                    {
                        PlaneType = EnumPlaneType.IntersectAxis,
                        Axis = EnumIntersectPlane.X,
                        Value = csPos,
                    };
                    planeList.Add(po);

                    // The name uses the truncated integer position, so 12.7 gives vCurPos12, -3.2
                    // gives vCurPos_Minus_3, and positions with the same integer part share a
                    // name.
                    int intPos = (int)csPos;
                    string sName;
                    if (intPos >= 0)
                        sName = intPos.ToString(CultureInfo.InvariantCulture);
                    else
                        sName = "_Minus_" + Math.Abs(intPos).ToString(CultureInfo.InvariantCulture);
                    String curveName = "vCurPos" + sName;

                    Curve curve = part.CreateCurve(curveName);
                    curve.SplineType = EnumSplineType.Cubic;
                    curve.ProjectionPlane = EnumProjection.XZ;
                    curve.CurvePlane = EnumProjection.YZ;
                    curve.CreateProjectionPoint(new List<double>() { csPos });
                    curve.DoSortCurvePoints = false;
                    curve.CreateProjectionSegments();
                }
                #endregion
                #region FAN fwd
                if (fanFwd)
                {
                    listFanAnglesFwd.Sort();
                    for (int i = listFanAnglesFwd.Count - 1; i >= 0; i--)
                    {
                        var po = new PlaneObject
                        {
                            PlaneType = EnumPlaneType.ParallelAxisPointAngle,
                            Axis = EnumIntersectPlane.Z,
                            Value = listFanAnglesFwd[i],
                        };
                        po.SetPoint3D(0, new List<double>() { fanPosFwd, 0, 0 });
                        planeList.Add(po);

                        // Split and recombine, replace decimal point with p, if not int is written
                        string[] sVal = po.Value.ToString(CultureInfo.InvariantCulture).Split('.');
                        string sName = "vCurFwdAngle";
                        if (sVal.Length == 1)
                            sName += sVal[0];
                        else if (sVal.Length == 2)
                            sName += sVal[0] + "p" + sVal[1];
                        else // should never happen, but...
                            sName += ((int)po.Value).ToString(CultureInfo.InvariantCulture);

                        var curve = part.CreateCurve(sName);
                        curve.DoSortCurvePoints = false;
                        curve.ProjectionPlane = EnumProjection.XY;
                        curve.CurvePlane = EnumProjection.XY;
                        curve.SplineType = EnumSplineType.Cubic;
                    }
                }
                #endregion

                // Not awaitable since the parallel loop scares up the other threads.
                System.Threading.Tasks.Parallel.For(0, part.Curves.Count, (int i) =>
                {
                    var curve = part.Curves[i];
                    var po = planeList[i];
                    EnumSortCriterion sortingCriterion = EnumSortCriterion.IncreasingZ;
                    if (po.PlaneType == EnumPlaneType.ParallelAxisPointAngle && Math.Abs(po.Value) < Tolerance.Default)
                    {
                        sortingCriterion = EnumSortCriterion.IncreasingX;
                    }
                    else if (po.PlaneType == EnumPlaneType.ParallelAxisPointAngle && Math.Abs(po.Value - 180) < Tolerance.Default)
                    {
                        sortingCriterion = EnumSortCriterion.DecreasingZ;
                    }
                    CreateCurveVDir(curve, surfaces, po, sortingCriterion);
                });
                // Clean up the end or beginngs. They are desibed by the inersection of 
                for (int i = 0; i < part.Curves.Count; i += part.Curves.Count - 1)
                {
                    var curve = part.Curves[i];
                    var po = planeList[i];
                    if (po.PlaneType == EnumPlaneType.ParallelAxisPointAngle && Math.Abs(po.Value - 180) < Tolerance.Default)
                    {
                        // A 180 degree fan is trimmed at the fan point's X, keeping the side of
                        // its first point; a 0 degree fan below keeps the side of its last point.
                        curve.Trim(EnumIntersectPlane.X, po.P1.X, KeepSide(curve, EnumIntersectPlane.X, po.P1.X, true));
                    }
                    else if (po.PlaneType == EnumPlaneType.ParallelAxisPointAngle && Math.Abs(po.Value) < Tolerance.Default)
                    {
                        curve.Trim(EnumIntersectPlane.X, po.P1.X, KeepSide(curve, EnumIntersectPlane.X, po.P1.X, false));
                    }
                }
                // Walks backwards so removing a curve does not shift indices still to be visited.
                // Curves with fewer than two points or any segment without a spline are dropped
                // from the grid.
                for (int i = part.Curves.Count - 1; i >= 0; i--)
                {
                    var curve = part.Curves[i];
                    if (curve.CurvePoints.Count < 2)
                        part.Curves.Remove(curve);
                    else
                        foreach (var segment in curve.Segments)
                            if (segment.Spline3D == null)
                            {
                                part.Curves.Remove(curve);
                                Console.WriteLine("Intersection at x = {0} removed from point grid due to intersection failure.", planeList[i].Value.ToString(CultureInfo.InvariantCulture));
                            }
                }
            }
            catch (Exception e)
            {
                // Errors go to the console and the log but are not rethrown, so callers see only
                // the curves that remain.
                Console.WriteLine(e.Message + " CreateIntersectionCurves error");
                Log.Error(e);
            }
        }
        #endregion

        /// <summary>
        /// Intersects the surfaces with the plane Y = 0 and returns the curve with points ordered
        /// by increasing X. A failed intersection is reported on the console and the curve is still
        /// returned.
        /// </summary>
        public static Curve GetCenterLineCurve(List<Surface> surfaces)
        {
            var scurve = new Curve();
            var plane = new PlaneObject { PlaneType = EnumPlaneType.IntersectAxis, Axis = EnumIntersectPlane.Y, Value = 0 };
            CreateCurveVDir(scurve, surfaces, plane, EnumSortCriterion.IncreasingX);
            return scurve;
        }

        /// <summary>
        /// Fills scurve with the plane-surface intersection and projects every point onto the
        /// curve's plane so numeric drift does not leave points off it. Segments are then rebuilt,
        /// and too few points or missing splines are reported on the console instead of thrown.
        /// </summary>
        private static void CreateCurveVDir(Curve scurve, List<Surface> surfaces, PlaneObject planeObject, EnumSortCriterion sortBy)
        {
            // Intersect
            IntersectHelper.IntersectPlaneSurfaces(scurve, planeObject, surfaces, sortBy);
            // Ensure curvepoints lie in plane
            foreach (CurvePoint cp in scurve.CurvePoints)
            {
                PointObject po = cp;
                // The point goes through Point3DS because ProjectPoint takes that type by ref; the
                // projected value is written back through the PointObject view of the curve point.
                Point3DS tmp = (Point3DS)po.Point3D;
                scurve.ProjectPoint(ref tmp);
                po.Point3D = (Point3D)tmp;
            }
            scurve.CreateCurveSegments();
            if (scurve.CurvePoints.Count < 2)
                Console.WriteLine("Intersection at x = " + planeObject.Value + " failed - Less than 2 curve points");
            foreach (var segment in scurve.Segments)
                if (segment.Spline3D == null)
                    Console.WriteLine("Intersection at x = " + planeObject.Value + " failed - No spline generated");
        }
    }
}
