/*
 * Builds hull cross-section curves by cutting surfaces with planes at sorted X positions, trims or
 * extends them to a common Z, samples them into a grid of point rows, and can mirror the rows in Y
 * before validating them and passing them to ExportPointGridHelper for script output. It also
 * writes the points and plates of a corrugated bulkhead straight into a script stream. The
 * GeometryPart's curve list and the point-grid list are shared state that each step changes in
 * place. The order is: intersect, cut at Z, optionally cut at Y, extract points, mirror, validate.
 * The private intersection routine prints failures and drops curves, the public grid checks throw
 * plain Exception, and the export methods always return false.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.SurfaceGeometry;
using System.Linq;
using OBBEBEX.One.Geometry;
using JetBrains.Annotations;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using System.IO;
using System.Globalization;
using System.Threading.Tasks;
using GALDALOR.Commons.Plugin.Service;


namespace GALDALOR.Nauticus.Hull.FEAPlugin.Helpers
{
    public class NeoGeometryHelper
    {
        /// <summary>
        /// Exceptions from grid creation, validation or export are logged, not rethrown, so the
        /// false return says nothing about success. pointCount and the options decide how each
        /// section curve is sampled before the rows reach ExportPointGridHelper.ExportJSForCurved.
        /// </summary>
        public bool ExportCurvedCrossSectionToGeniE(List<Surface> surfaces, List<double> csPosList, double extrudeMinX, double extrudeMaxX, GeneralPanel3DBase gp,
            int pointCount, GridOptions gridOptions, StreamWriter txtStream, List<UVNode> AllIntersectedNodes)
        {
            List<List<CurvePoint>> pointGrid = new List<List<CurvePoint>>();
            GeometryPart part1 = new GeometryPart { Name = "HULL" };
            try
            {
                // Each curve left in part1 adds one row to pointGrid in the same order, so row i
                // belongs to part1.Curves[i] in the loop below.
                CreatePointGrid(part1, surfaces, pointGrid, csPosList, pointCount, gridOptions);

                // Only a grid of exactly two sections gets extra points. These come from the first
                // general panel and are placed on both section curves.
                if (part1.Curves.Count == 2 && pointGrid.Count == 2 && gp.GeneralPanels.Count > 0)
                {
                    for (int i = 0; i < pointGrid.Count; i++)
                    {
                        var row = pointGrid[i];

                        if (row.Count > 1)
                        {
                            var xpos = row[0].Point3D.X;
                            var intersectedPoints = new List<Point3D>();
                            // j runs from 1 to Count-2, so the first and last UV nodes are
                            // skipped. For example, 5 nodes give 3 points. UV X becomes Y and UV Y
                            // becomes Z, at the X of the row's first point.
                            for (int j = 1; j < gp.GeneralPanels[0].UVNodes.Count - 1; j++)
                            {
                                var point = new Point3D(xpos, gp.GeneralPanels[0].UVNodes[j].X, gp.GeneralPanels[0].UVNodes[j].Y);
                                intersectedPoints.Add(point);
                            }
                            // The points are inserted into the grid row itself, so later steps see
                            // the longer row. ValidatePointGrid fails if the two rows end up with
                            // different lengths.
                            AddCurvePoints(part1.Curves[i], row, intersectedPoints);
                        }
                    }
                }

                if (gridOptions.Mirror)
                {
                    // Mirroring runs before validation, so the checks apply to the final rows that
                    // are exported.
                    MirrorPointGrid(pointGrid);
                }

                ValidatePointGrid(pointGrid);

                ExportPointGridHelper.ExportJSForCurved(gp.ScriptableName, pointGrid, gridOptions.ContinuityCriterion, gridOptions.GuideCurve,
                    extrudeMinX, extrudeMaxX, gp, AllIntersectedNodes, txtStream);
            }
            catch (Exception ex)
            {
                // Thrown errors stop here, including the invalid-grid and no-hullform errors from
                // the helpers below. The method then returns false.
                LogService.Error(ex);
            }



            // Reached on success too.
            return false;
        }


        /// <summary>
        /// Each point is placed on its own, so every arc-length lookup sees the points added before
        /// it.
        /// </summary>
        private static void AddCurvePoints(Curve curve, List<CurvePoint> existingPoints, List<Point3D> addPoints)
        {
            foreach (var point in addPoints)
            {
                AddCurvePoint(curve, existingPoints, point);
            }
        }

        /// <summary>
        /// Finds where addPoint falls by comparing its arc length along the curve with the arc
        /// lengths of neighbouring existing points. Only an interval with z1 &lt; z &lt; z2 counts.
        /// A point outside every such interval, or exactly at an existing point, is not added.
        /// </summary>
        private static void AddCurvePoint(Curve curve, List<CurvePoint> existingPoints, Point3D addPoint)
        {
            double z = curve.GetArcLengthAtPoint(addPoint);
            bool found = false;
            // found ends the loop after the first interval that contains the point. The insert
            // shifts later items, but they are not visited again.
            for (int i = 0; i < existingPoints.Count - 1 && !found; i++)
            {
                double z1 = curve.GetArcLengthAtPoint(existingPoints[i].Point3D);
                double z2 = curve.GetArcLengthAtPoint(existingPoints[i+1].Point3D);   
                if (z > z1 && z < z2)
                {
                    found = true;
                    // The point is placed only if it lies more than 0.0001 from both neighbours.
                    // For z1=2.0, z2=3.0 and z=2.00005 it falls inside the interval but is dropped
                    // as too close.
                    if (z - z1 > 0.0001 && z2 - z > 0.0001)
                    {
                        existingPoints.Insert(i + 1, new CurvePoint(addPoint));
                    }
                }
            }            
        }


        /// <summary>
        /// Finds the Z range of curve points lying at the two flange Y levels. It then walks along
        /// X in four-step corrugation cycles and writes one vertical pair of points per X station,
        /// and one quadrilateral plate between each two neighbouring stations. Nothing is written
        /// when the Z range check fails. Returns false in every case.
        /// </summary>
        public bool ExportLongitudinalVerticallyCorrugatedBulkheadToGeniE([NotNull] string name, double extrudeMinX, double extrudeMaxX,
            double yc, double corrHeight, double flangeWidth, double projWidth, List<CurveReference> curves, StreamWriter txtStream)
        {

            // get end points for bulkhead
            double maxZSBFlange = 9.999E100;
            // Despite the names, maxZ... ends up holding the smallest matching Z and minZ... the
            // largest. minZ... starts at 0, so it never holds a value below zero.
            double minZSBFlange = 0;
            double maxZPOFlange = 9.999E100;
            double minZPOFlange = 0;

            // A point belongs to a level when its Y lies within 0.001 of it. portY feeds the SB
            // trackers and stbY feeds the PO trackers.
            double portY = yc - corrHeight / 2 ;
            double stbY = yc + corrHeight / 2 ;
            foreach (var cv in curves)
            {
                foreach (var p in cv.Curve.CurvePoints)
                {
                    if (Math.Abs(p.Y - portY) < 0.001)
                    {
                        maxZSBFlange = Math.Min(maxZSBFlange, p.Z);
                        minZSBFlange = Math.Max(minZSBFlange, p.Z);
                    }

                    if (Math.Abs(p.Y - stbY) < 0.001)
                    {
                        maxZPOFlange = Math.Min(maxZPOFlange, p.Z);
                        minZPOFlange = Math.Max(minZPOFlange, p.Z);
                    }
                }
            }

            // Because of the start values, a level with no matching point fails this test, and so
            // does a level whose points all share one non-negative Z. A positive flangeWidth +
            // projWidth means each four-step cycle moves currX forward, so the while loop below
            // ends.
            if (minZSBFlange > maxZSBFlange && minZPOFlange > maxZPOFlange && flangeWidth + projWidth > 0)
            {
                // The first call adds projWidth back, so the first station sits exactly at
                // extrudeMinX.
                var currX = extrudeMinX - projWidth;
                int step = 0;
                var points = new List<List<Point3D>>();
                // Example: extrudeMinX=10, projWidth=0.2 and flangeWidth=0.5 give stations at
                // 10.0, 10.5, 10.7, 11.2, 11.4 and so on. The last station written is the first
                // one at or beyond extrudeMaxX.
                while (currX < extrudeMaxX)
                {
                    // The trackers are passed in the order smallest SB, smallest PO, largest SB,
                    // largest PO. GetNextCorrBhdPoints only reads the PO pair, so every station
                    // spans the Z range found at stbY.
                    points.Add(GetNextCorrBhdPoints(yc, corrHeight, flangeWidth, projWidth, maxZSBFlange, maxZPOFlange, minZSBFlange, minZPOFlange, ref currX, ref step));
                }

                txtStream.WriteLine("");
                txtStream.WriteLine(@"// Points");
                var pointList = new List<List<string>>();
                int i = 0;
                for (int p = 0; p< points.Count;p ++)
                {
                    // The same counter i numbers the start (lower Z) and end (upper Z) point of a
                    // station, for example Point_s_<name>3 and Point_e_<name>3.
                    var ss = "Point_s_" + name + i.ToString();
                    var se = "Point_e_" + name + i.ToString();
                    // Y and Z are rounded to 3 decimals with midpoints away from zero. X is
                    // written unrounded. All values use the invariant number format.
                    txtStream.WriteLine(ss + " = Point(" + points[p][0].X.ToString(CultureInfo.InvariantCulture) + " m, " + Math.Round(points[p][0].Y, 3, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture) + " m," + Math.Round(points[p][0].Z, 3, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture) + " m);");
                    txtStream.WriteLine(se + " = Point(" + points[p][1].X.ToString(CultureInfo.InvariantCulture) + " m, " + Math.Round(points[p][1].Y, 3, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture) + " m," + Math.Round(points[p][1].Z, 3, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture) + " m);");
                    var l = new List<string>();
                    l.Add(ss);
                    l.Add(se);
                    pointList.Add(l);
                    i++;
                }

                var plateNo = 0;
                // n stations give n-1 plates. Corners are taken in the order start p, end p, end
                // p+1, start p+1, so each plate's outline goes round the quad without crossing
                // itself.
                for (var p = 0; p < pointList.Count - 1; p++)
                {
                    var pointS = pointList[p];
                    var pointE = pointList[p + 1];
                    var plate = _plateNamePrefix + name + plateNo.ToString();
                    txtStream.WriteLine(plate + " = Plate(" + pointS[0] + "," + pointS[1] + "," + pointE[1] + "," + pointE[0] + ");");
                    plateNo++;
                }

            }

            return false;
        }

        /// <summary>
        /// Prefix for the plate variable names written by the bulkhead export.
        /// </summary>
        [NotNull]
        private readonly string _plateNamePrefix = @"NhPl_";


        /// <summary>
        /// Moves currX forward by one corrugation step and returns the two points of that station:
        /// the same X and Y, at Z = minZPo and Z = maxZPo. step carries the cycle position between
        /// calls. Only minZPo and maxZPo are read.
        /// </summary>
        internal static List<Point3D> GetNextCorrBhdPoints(double yc, double corrHeight, double flangeWidth, double projWidth,
                                                            double minZSb, double minZPo, double maxZSb, double maxZPo,
                                                            ref double currX, ref int step)
        {
            List<Point3D> points = new List<Point3D>();
            step = step + 1;

            // step cycles through 1, 2, 3, 4, 1 and so on. A caller that starts at 0 begins with
            // step 1.
            if (step > 4)
            {
                step = 1;
            }
            // These two values are used as the Y coordinate of the points. Steps 1 and 2 sit at yc
            // + corrHeight/2, and steps 3 and 4 at yc - corrHeight/2.
            double flangeZSb = yc + corrHeight / 2 ;
            double flangeZPo = yc - corrHeight / 2 ;
            // Steps 1 and 3 advance by projWidth and steps 2 and 4 by flangeWidth. Any step value
            // outside 1 to 4 gives an empty list.
            switch (step)
            {
                case 1:
                    {
                        currX = currX + projWidth;
                        points.Add(new Point3D(currX, flangeZSb, minZPo));
                        points.Add(new Point3D(currX, flangeZSb, maxZPo));
                    }
                    break;
                case 2:
                    {
                        currX = currX + flangeWidth;
                        points.Add(new Point3D(currX, flangeZSb, minZPo));
                        points.Add(new Point3D(currX, flangeZSb, maxZPo));
                    }
                    break;
                case 3:
                    {
                        currX = currX + projWidth;
                        points.Add(new Point3D(currX, flangeZPo, minZPo));
                        points.Add(new Point3D(currX, flangeZPo, maxZPo));
                    }
                    break;
                case 4:
                    {
                        currX = currX + flangeWidth;
                        points.Add(new Point3D(currX, flangeZPo, minZPo));
                        points.Add(new Point3D(currX, flangeZPo, maxZPo));
                    }
                    break;
            } 
            return points;
        }



        /// <summary>
        /// Checks the invariants that the exporters rely on: at least two rows, every row the same
        /// length as the one before, and no null entries. Each failure throws a plain Exception
        /// with its own message.
        /// </summary>
        public static void ValidatePointGrid(List<List<CurvePoint>> pointGrid)
        {
            if (pointGrid.Count < 2)
            {
                throw new Exception("Point grid invalid - Need at least two unique grid rows");
            }
            for (int i = 1; i < pointGrid.Count; i++)
            {
                if (pointGrid[i].Count != pointGrid[i - 1].Count)
                {
                    throw new Exception("Point grid invalid - All rows must have the same number of elements");
                }
            }
            foreach (var row in pointGrid)
            {
                foreach (var point in row)
                {
                    if (point == null)
                    {
                        throw new Exception("Point grid invalid - Not all points defined");
                    }
                }
            }
        }

        /// <summary>
        /// Rows are appended to pointGrid. The orientation pass in ExtractPointsFromCurves aligns
        /// rows with pointGrid[0], which is the first curve's row only if the list starts empty.
        /// </summary>
        public static void CreatePointGrid([NotNull] GeometryPart part, [NotNull] List<Surface> surfaces,
            List<List<CurvePoint>> pointGrid, List<double> positionList, int pointCount, [NotNull] GridOptions gridOptions, bool onlyPortSide = false)
        {
            CreateIntersectionCurves(part, surfaces, positionList, gridOptions, onlyPortSide);

            ExtractPointsFromCurves(part.Curves, pointGrid, pointCount, gridOptions.PointGridType);
        }

        /// <summary>
        /// Sets up the X positions, builds one section curve per position, then applies the Z cut
        /// from gridOptions and, if asked, a cut at Y=0. The throws here are the only signal of
        /// failure, because the private overload swallows its own errors.
        /// </summary>
        public static void CreateIntersectionCurves([NotNull] GeometryPart part, [NotNull] List<Surface> surfaces, [NotNull] List<double> positionList, [NotNull] GridOptions gridOptions, bool onlyPortSide = false)
        {
            // Sorts the caller's list in place, so the caller sees the sorted and de-duplicated
            // positions afterwards.
            positionList.Sort();

            // Walks backwards so removals do not shift entries not yet visited. Each value is
            // compared with its sorted neighbour, so 5.0, 5.0008 and 5.0016 collapse to 5.0.
            for (int i = positionList.Count - 1; i > 0; i--)
            {
                if (Math.Abs(positionList[i] - positionList[i - 1]) < 0.001)
                {
                    positionList.RemoveAt(i);
                }
            }

            if (positionList.Count < 2)
            {
                throw new Exception("Point grid invalid - Need at least two unique grid rows");
            }



            // No fan planes are used, so the curves are only the X-position sections, in sorted
            // order.
            CreateIntersectionCurves(part, surfaces, false, 0, null, false, 0, null, positionList);

            // Curves whose intersection failed were dropped in the overload, so fewer than two
            // means the positions missed the surfaces.
            if (part.Curves.Count < 2)
            {
                throw new Exception("No hullform surface is covered in the defined model extent.");
            }

            CutCurvesAtZ(part.Curves, gridOptions);

            if (onlyPortSide)
            {
                // Keeps the part of each curve with Y ≥ 0 within Tolerance.Snap.
                CutCurvesAtY(part.Curves, 0, true); 
            }

        }

        private static void CutCurvesAtY(List<Curve> curves, double refY, bool keepLargerSide)
        {
            foreach (var curve in curves)
            {

                // Curves whose smallest Y already lies within Tolerance.Snap of zero are left
                // unchanged.
                if (Math.Abs(curve.BoundingBox.MinPoint.Y) < Tolerance.Snap)
                {
                    continue;
                }
                CutCurveAtY(curve, refY, keepLargerSide);
            }
        }

        /// <summary>
        /// First makes sure each crossing with the plane Y=refY exists as a curve point. It then
        /// keeps only the points on the chosen side, orders them by rising Y and rebuilds the
        /// segments.
        /// </summary>
        public static void CutCurveAtY([NotNull] Curve curve, double refY, bool keepLargerSide)
        {
            foreach (var pnt in curve.IntersectAxisAllSolutions(EnumIntersectPlane.Y, refY))
            {
                // A crossing is inserted only when no existing point lies within Tolerance.Snap of
                // it, which avoids near-duplicate points.
                if (curve.CurvePoints.All(p => p.DistanceTo(pnt) > Tolerance.Snap))
                {
                    curve.InsertCurvePointCloseToCurve(pnt);
                }
            }
                
            List<CurvePoint> points;
            if (keepLargerSide)
            {
                // The filter is widened by Tolerance.Snap so that the crossing point just inserted
                // at refY is kept.
                points = curve.CurvePoints.Where(x => x.Y > refY - Tolerance.Snap).ToList();
            }
            else
            {
                points = curve.CurvePoints.Where(x => x.Y < refY + Tolerance.Snap).ToList();
            }



            // Reverses the list when the first point's Y is greater than the last point's. If no
            // point is on the kept side, First() throws.
            if (points.First().Y > points.Last().Y)
            {
                points.Reverse();
            }
            curve.CurvePoints = points;
            curve.CreateCurveSegments();
        }

        /// <summary>
        /// Works like CutCurveAtY but on the plane Z=refZ, and keeps the surviving points in their
        /// existing order.
        /// </summary>
        public static void CutCurveAtZ([NotNull] Curve curve, double refZ, bool keepLargerSide)
        {
            foreach (var pnt in curve.IntersectAxisAllSolutions(EnumIntersectPlane.Z, refZ))
            {
                if (curve.CurvePoints.All(p => p.DistanceTo(pnt) > Tolerance.Snap))
                {
                    curve.InsertCurvePointCloseToCurve(pnt);
                }  
            }

            List<CurvePoint> points;
            if (keepLargerSide)
            {
                points = curve.CurvePoints.Where(x => x.Z > refZ - Tolerance.Snap).ToList();
            }
            else
            {
                points = curve.CurvePoints.Where(x => x.Z < refZ + Tolerance.Snap).ToList();
            }       

            curve.CurvePoints = points;
            curve.CreateCurveSegments();
        }        
        
        /// <summary>
        /// Works out one target Z from the options and moves every curve's end at T=1 to it.
        /// Returns at once for EnumCutType.None, for an empty list, or for any cut type not tested
        /// below.
        /// </summary>
        public static void CutCurvesAtZ([NotNull] List<Curve> curves, GridOptions cutOptions)
        {
            if (cutOptions.CutType == EnumCutType.None || curves.Count <= 0)
            {
                return;
            }

            if (cutOptions.CutType == EnumCutType.DeckMin)
            {
                // DeckMin picks the lowest end Z over all curves and DeckMax the highest. For end
                // Z values of 20.1, 19.8 and 20.4 they give 19.8 and 20.4.
                double zValue = curves[0].CreateCurvePointAtT(1).Z;
                for (int i = 1; i < curves.Count; i++)
                {
                    CurvePoint pZ = curves[i].CreateCurvePointAtT(1);
                    if (pZ.Z < zValue)
                    {
                        zValue = pZ.Z;
                    }
                }                
                TrimOrExtendCurves(curves, zValue);
            }
            else if (cutOptions.CutType == EnumCutType.DeckMax)
            {
                double zValue = curves[0].CreateCurvePointAtT(1).Z;
                for (int i = 1; i < curves.Count; i++)
                {
                    CurvePoint pZ = curves[i].CreateCurvePointAtT(1);
                    if (pZ.Z > zValue)
                    {
                        zValue = pZ.Z;
                    }
                }                
                TrimOrExtendCurves(curves, zValue);
            }
            else if (cutOptions.CutType == EnumCutType.AtValue)
            {
                TrimOrExtendCurves(curves, cutOptions.CutValue.ValueInMeter);
            }
        }

        /// <summary>
        /// A curve whose end is above zValue is trimmed down. A curve whose end is below gets one
        /// point added. A curve whose end equals zValue is left as it is.
        /// </summary>
        private static void TrimOrExtendCurves([NotNull] List<Curve> curves, double zValue)
        {
            foreach (var curve in curves)
            {
                CurvePoint pZ = curve.CreateCurvePointAtT(1);
                if (pZ.Z > zValue)
                {

                    curve.Trim(EnumIntersectPlane.Z, zValue, GeometryRestrictions.OnlyRealParts);
                    // Snaps the last point onto zValue when it lies within 0.0001, so every
                    // trimmed curve ends at exactly the same height.
                    if (Math.Abs(curve.CurvePoints[curve.CurvePoints.Count - 1].Z - zValue) < 0.0001)
                    {
                        curve.CurvePoints[curve.CurvePoints.Count - 1].Z = zValue;
                    }
                }
                else if (pZ.Z < zValue)
                {
                    // The new end point sits straight above the old end, at the same X and Y.
                    CurvePoint point = new CurvePoint
                    {
                        X = pZ.X,
                        Y = pZ.Y,
                        Z = zValue
                    };
                    // Radial YZ-projected curves take their incoming tangent as a normal angle of
                    // 90. Other curves get the +Z direction vector.
                    if (curve.ProjectionPlane == EnumProjection.YZ && curve.CurvePlane == EnumProjection.Radial)
                    {
                        point.AngleInCode = EnumAngleCode.Normal;
                        point.AngleIn = 90;
                    }
                    else
                    {

                        point.AngleInCode = EnumAngleCode.VectorDirectionGiven;
                        point.DirectionIn = new Vector3DS(0, 0, 1);
                    }

                    curve.AddCurvePoint(point);
                    curve.CreateCurveSegments();
                }

            }
        }

        /// <summary>
        /// Puts a Y-negated copy of each row, in reverse order, in front of the row. Index 0 is not
        /// copied, so it appears once at the join. [p0, p1, p2] becomes [p2', p1', p0, p1, p2], so
        /// a row of n points grows to 2n-1.
        /// </summary>
        public void MirrorPointGrid([NotNull] List<List<CurvePoint>> pointGrid)
        {
            foreach (var row in pointGrid)
            {
                var curvePoints = new List<CurvePoint>();
                for (int i = row.Count - 1; i > 0; i--)
                {
                    var newcp = new CurvePoint { Point3D = row[i].Point3D };
                    newcp.Y *= -1;
                    curvePoints.Add(newcp);
                }
                row.InsertRange(0, curvePoints);
            }
        }


        /// <summary>
        /// Samples each curve into one new row of pointCount points, snaps near-zero values, and
        /// then reverses rows so they all run the same way as the first row. Grid types other than
        /// the two handled add empty rows. An empty first row makes the First() calls at the end
        /// throw.
        /// </summary>
        public static void ExtractPointsFromCurves([NotNull] List<Curve> curves,
            List<List<CurvePoint>> pointGrid, int pointCount, EnumPointGridType gridType)
        {
            if (pointCount < 2 || curves.Count <= 0)
            {
                return;
            }

            // The step in the curve parameter T. For example, pointCount=5 gives 0.25, so the
            // points are taken at T = 0, 0.25, 0.5 and 0.75, plus the end point.
            var interval = 1 / (pointCount - 1.0);

            foreach (var curve in curves)
            {
                pointGrid.Add(new List<CurvePoint>());
                var pointListTemp = new List<Point3D>();

                if (gridType == EnumPointGridType.EqualArcLengthBasedOnStreamFunction)
                {
                    curve.GetPointList3D(pointListTemp, pointCount, true, 0.2);

                    if (pointListTemp.Count < pointCount)
                    {
                        // A shortfall is an error because every row must hold pointCount points
                        // for ValidatePointGrid to accept the grid.
                        throw new Exception("Not able to extract points from " + curve.Name + " - Increase point count or try uniform grid spacing");
                    }
                    foreach (var point3D in pointListTemp)
                    {
                        pointGrid[pointGrid.Count - 1].Add(new CurvePoint(point3D));
                    }
                }
                else if (gridType == EnumPointGridType.Uniform)
                {
                    for (int i = 0; i < pointCount - 1; i++)
                    {
                        double t = interval * i;
                        var cp = new CurvePoint(curve.GetPointAtT(t));
                        pointGrid[pointGrid.Count - 1].Add(cp);
                    }
                    // The last point is taken at T=1 through CreateCurvePointAtT rather than
                    // GetPointAtT.
                    CurvePoint cpEnd = curve.CreateCurvePointAtT(1, true, false);
                    pointGrid[pointGrid.Count - 1].Add(cpEnd);
                }

                if (pointGrid[pointGrid.Count - 1].Count > 1)
                {
                    CurvePoint point = pointGrid[pointGrid.Count - 1][0];
                    // Only the first point's Y is snapped, using Tolerance.Snap1D. Every point's Z
                    // is snapped with Tolerance.Snap.
                    if (Math.Abs(point.Y) < Tolerance.Snap1D)
                    {
                        point.Y = 0;
                    }
                }
                foreach (CurvePoint point in pointGrid[pointGrid.Count - 1])
                {
                    if (Math.Abs(point.Z) < Tolerance.Snap)
                    {
                        point.Z = 0;
                    }
                }
            }

            // Direction is judged on Z if the first row's Z changes by more than 0.5 from end to
            // end, otherwise on Y. A row is reversed when its sign of first minus last differs
            // from row 0's. For example, row 0 with Z 0→20 and row i with Z 20→0 leads to row i
            // being reversed. If neither Z nor Y changes by more than 0.5, no row is reversed.
            double changeTol = 0.5;
            if (Math.Abs(pointGrid[0].First().Z - pointGrid[0].Last().Z) > changeTol)
            {
                for (int i = 1; i < pointGrid.Count; i++)
                {
                    if ((pointGrid[i].First().Z - pointGrid[i].Last().Z > 0) != (pointGrid[0].First().Z - pointGrid[0].Last().Z > 0))
                    {
                        pointGrid[i].Reverse();
                    }
                }
            }
            else if (Math.Abs(pointGrid[0].First().Y - pointGrid[0].Last().Y) > changeTol)
            {
                for (int i = 1; i < pointGrid.Count; i++)
                {
                    if ((pointGrid[i].First().Y - pointGrid[i].Last().Y > 0) != (pointGrid[0].First().Y - pointGrid[0].Last().Y > 0))
                    {
                        pointGrid[i].Reverse();
                    }
                }
            }
        }


        /// <summary>
        /// Builds one plane per curve in this order: aft fan angles, X positions, forward fan
        /// angles. It intersects each curve with its plane and drops the curves that fail.
        /// planeList[i] is paired with part.Curves[i], so curves are created in plane order and
        /// part must start with no curves. Any exception is printed and ends the routine.
        /// </summary>
        static void CreateIntersectionCurves([NotNull] GeometryPart part, [NotNull] List<Surface> surfaces,
            bool fanAft, double fanPosAft, List<double> listFanAnglesAft,
            bool fanFwd, double fanPosFwd, List<double> listFanAnglesFwd,
            [NotNull] List<double> positionList)
        {
            List<PlaneObject> planeList;
            try
            {
                planeList = new List<PlaneObject>();
                if (fanAft)
                {
                    // Aft fan angles are used from largest to smallest.
                    listFanAnglesAft.Sort();
                    listFanAnglesAft.Reverse();
                    for (int i = 0; i <= listFanAnglesAft.Count - 1; i++)
                    {
                        PlaneObject planeObject = new PlaneObject
                        {
                            PlaneType = EnumPlaneType.ParallelAxisPointAngle,
                            Axis = EnumIntersectPlane.Z,
                            Value = listFanAnglesAft[i]
                        };
                        planeObject.SetPoint3D(0, new List<double>() { fanPosAft, 0.0, 0.0 });
                        planeList.Add(planeObject);

                        // The curve name is built from the invariant text of the angle. For
                        // example, 22.5 gives vCurAftAngle22p5 and 30 gives vCurAftAngle30.
                        string[] tmpStrings = planeObject.Value.ToString(CultureInfo.InvariantCulture).Split('.');
                        string strname = "vCurAftAngle";
                        if (tmpStrings.Length == 1)
                        {
                            strname += tmpStrings[0];
                        }
                        else if (tmpStrings.Length == 2)
                        {
                            strname += tmpStrings[0] + "p" + tmpStrings[1];
                        }
                        else
                        {
                            strname += ((int)planeObject.Value).ToString(CultureInfo.InvariantCulture);
                        }

                        Curve tempCurve3 = part.CreateCurve(strname);
                        tempCurve3.DoSortCurvePoints = false;
                        tempCurve3.ProjectionPlane = EnumProjection.Undefined;
                        tempCurve3.CurvePlane = EnumProjection.Undefined;
                        tempCurve3.SplineType = EnumSplineType.Cubic;
                    }
                }
                foreach (var value in positionList)
                {
                    PlaneObject planeObject = new PlaneObject
                    {
                        PlaneType = EnumPlaneType.IntersectAxis,
                        Axis = EnumIntersectPlane.X,
                        Value = value
                    };
                    planeList.Add(planeObject);
                    
                    // The name uses the truncated position, so 12.7 gives vCurPos12 and -3.4 gives
                    // vCurPos_Minus_3. Positions 12.2 and 12.7 would share a name.
                    int i = (int)value;
                    string tmpStr;
                    if (i >= 0)
                    {
                        tmpStr = i.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        tmpStr = "_Minus_" + Math.Abs(i).ToString(CultureInfo.InvariantCulture);
                    }

                    string strname = "vCurPos" + tmpStr;
                    Curve tempCurve3 = part.CreateCurve(strname);
                    tempCurve3.SplineType = EnumSplineType.Cubic;
                    tempCurve3.ProjectionPlane = EnumProjection.YZ;
                    tempCurve3.CurvePlane = EnumProjection.Radial;
                    tempCurve3.CreateProjectionPoint(new List<double> { value });
                    tempCurve3.DoSortCurvePoints = false;
                    tempCurve3.CreateProjectionSegments();
                }
                if (fanFwd)
                {
                    // After the ascending sort the loop reads from the end, so forward angles are
                    // also used from largest to smallest.
                    listFanAnglesFwd.Sort();
                    for (int i = listFanAnglesFwd.Count - 1; i >= 0; i--)
                    {
                        PlaneObject planeObject = new PlaneObject
                        {
                            PlaneType = EnumPlaneType.ParallelAxisPointAngle,
                            Axis = EnumIntersectPlane.Z,
                            Value = listFanAnglesFwd[i]
                        };
                        planeObject.SetPoint3D(0, new List<double>() { fanPosFwd, 0.0, 0.0 });
                        planeList.Add(planeObject);

                        string[] tmpStrings = planeObject.Value.ToString(CultureInfo.InvariantCulture).Split('.');
                        string strname = "vCurFwdAngle";
                        if (tmpStrings.Length == 1)
                        {
                            strname += tmpStrings[0];
                        }
                        else if (tmpStrings.Length == 2)
                        {
                            strname += tmpStrings[0] + "p" + tmpStrings[1];
                        }
                        else
                        {
                            strname += ((int)planeObject.Value).ToString(CultureInfo.InvariantCulture);
                        }
                        Curve tempCurve3 = part.CreateCurve(strname);
                        tempCurve3.DoSortCurvePoints = false;
                        tempCurve3.ProjectionPlane = EnumProjection.Undefined;
                        tempCurve3.CurvePlane = EnumProjection.Undefined;
                        tempCurve3.SplineType = EnumSplineType.Cubic;
                    }
                }

                // Each iteration touches only its own curve and plane, so the intersections run in
                // parallel.
                Parallel.For(0, part.Curves.Count, i =>
                {
                    Curve tempCurve3 = part.Curves[i];
                    PlaneObject tmpPlaneObject = planeList[i];

                    EnumSortCriterion sortBy = EnumSortCriterion.SortBy3D;

                    // A fan plane at 0° is sorted by rising Y and one at 180° by falling Y. All
                    // others use the 3D sort.
                    if (tmpPlaneObject.PlaneType == EnumPlaneType.ParallelAxisPointAngle && Math.Abs(tmpPlaneObject.Value) < Tolerance.Default)
                    {
                        sortBy = EnumSortCriterion.IncreasingY;
                    }
                    else if (tmpPlaneObject.PlaneType == EnumPlaneType.ParallelAxisPointAngle && Math.Abs(tmpPlaneObject.Value - 180) < Tolerance.Default)
                    {
                        sortBy = EnumSortCriterion.DecreasingY;
                    }
                    try
                    {
                        CreateCurveVDir(tempCurve3, surfaces, tmpPlaneObject, sortBy);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message + " CreateIntersectionCurves error");
                        // Clearing the points makes the removal pass below drop this curve.
                        tempCurve3.CurvePoints.Clear();
                    }
                });

                // The step is Count-1, so only the first and last curves are visited. Of those,
                // only 0° and 180° fan planes are trimmed at the fan's X.
                for (int i = 0; i < part.Curves.Count; i += part.Curves.Count - 1)
                {
                    var curve = part.Curves[i];
                    var obj = planeList[i];
                    if (obj.PlaneType == EnumPlaneType.ParallelAxisPointAngle && Math.Abs(obj.Value - 180) < Tolerance.Default)
                    {
                        curve.Trim(EnumIntersectPlane.X, obj.P1.X, GeometryRestrictions.OnlyRealParts);
                    }
                    else if (obj.PlaneType == EnumPlaneType.ParallelAxisPointAngle && Math.Abs(obj.Value) < Tolerance.Default)
                    {
                        curve.Trim(EnumIntersectPlane.X, obj.P1.X, GeometryRestrictions.OnlyVirtualParts);
                    }
                    
                }
                // Runs backwards so removals leave unvisited indices, and so their planeList
                // entries, still aligned. A curve is dropped if it has fewer than two points or if
                // any segment has no spline.
                for (int i = part.Curves.Count - 1; i >= 0; i--)
                {
                    Curve tempCurve = part.Curves[i];
                    if (tempCurve.CurvePoints.Count < 2)
                    {
                        part.Curves.Remove(tempCurve);
                        continue;
                    }
                    foreach (var seg in tempCurve.Segments)
                    {
                        if (seg.Spline3D == null)
                        {
                            part.Curves.Remove(tempCurve);
                            Console.WriteLine("Intersection at x = {0} removed from point grid due to intersection failure.", planeList[i].Value.ToString(CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message + " CreateIntersectionCurves error");
            }
        }

        /// <summary>
        /// Cuts the surfaces with the plane Y=0 and returns the resulting curve. Failures are only
        /// printed, so the curve may have fewer than two points.
        /// </summary>
        [CanBeNull]
        public static Curve GetCenterLineCurve([NotNull] List<Surface> surfaces)
        {
            Curve centerLine = new Curve();
            PlaneObject planeObject = new PlaneObject
            {
                PlaneType = EnumPlaneType.IntersectAxis,
                Axis = EnumIntersectPlane.Y,
                Value = 0
            };
            CreateCurveVDir(centerLine, surfaces, planeObject, EnumSortCriterion.IncreasingY);
            
            return centerLine;
        }



        /// <summary>
        /// Intersects the surfaces with one plane into scurve, moves each point onto the curve's
        /// projection, and rebuilds the segments. Problems are printed, not thrown. For an X plane
        /// with no intersection entries, Last() throws.
        /// </summary>
        static void CreateCurveVDir([NotNull] Curve scurve, [NotNull] List<Surface> surfaces, [NotNull] PlaneObject planeObject, EnumSortCriterion sortBy)
        {
            ListFaceIntersectEntry intersectEntryList;
            IntersectHelper.IntersectPlaneSurfaces(scurve, planeObject, surfaces, sortBy, null, null, false,
                7, out intersectEntryList);
            
            if (planeObject.Axis == EnumIntersectPlane.X)
            {
                var box = scurve.BoundingBox;
                var lastBox = intersectEntryList.Last().GetBoundingBox();
                // If the sorted result stops more than Tolerance.Snap below the top of the last
                // entry's box, the points are rebuilt by chaining the entries end to end.
                if (box.MaxPoint.Z < lastBox.MaxPoint.Z - Tolerance.Snap)
                {
                    scurve.CurvePoints.Clear();

                    scurve.CurvePoints.AddRange(GetOrderedCurvePointsFromEntryList(intersectEntryList));                    
                }
            }

            // Each point is replaced by its projection, which for section curves keeps it on the
            // curve's own projection.
            foreach (var point in scurve.CurvePoints)
            {
                Point3DS projPoint = point.Point3D;
                scurve.ProjectPoint(ref projPoint);
                point.Point3D = projPoint;
            }
            scurve.CreateCurveSegments();
            if (scurve.CurvePoints.Count < 2)
            {
                Console.WriteLine("Intersection at x = " + planeObject.Value + " failed - Less than 2 curve points");
            }
            foreach (var seg in scurve.Segments)
            {
                if (seg.Spline3D == null)
                {
                    Console.WriteLine("Intersection at x = " + planeObject.Value + " failed - No spline generated");
                }
            }
        }

        /// <summary>
        /// Joins the entries' point lists into one chain by matching endpoints pair by pair.
        /// Chaining stops at the first pair whose closest endpoints are more than 0.1 apart, since
        /// 0.01 is compared with squared distances. If the first pair already has such a gap, the
        /// result is empty.
        /// </summary>
        [NotNull]
        private static List<CurvePoint> GetOrderedCurvePointsFromEntryList([NotNull] ListFaceIntersectEntry entryList)
        {
            var ret = new List<CurvePoint>();
            double changeTol = 0.01;
            if (entryList.Count == 1)
            {
                return GetPointsFromIntersectionEntry(entryList.First());	
            }
            for (int i = 0; i < entryList.Count-1; i++)
            {
                var entry1 = GetPointsFromIntersectionEntry(entryList[i]);
                var entry2 = GetPointsFromIntersectionEntry(entryList[i + 1]);

                double test11 = entry1.First().DistanceToSquared(entry2.First());
                double test12 = entry1.First().DistanceToSquared(entry2.Last());
                double test21 = entry1.Last().DistanceToSquared(entry2.First());
                double test22 = entry1.Last().DistanceToSquared(entry2.Last());

                // The nearest endpoint pair decides the orientation, so that entry1's last point
                // meets entry2's first. 1-1 reverses entry1, 1-2 reverses both, 2-2 reverses
                // entry2, and 2-1 needs no change.
                var minTest = new List<double> { test11, test12, test21, test22 }.Min();

                if (minTest > changeTol)
                {
                    break;
                }
                else if (Math.Abs(test11 - minTest) < Tolerance.SnapSquared)
                {
                    entry1.Reverse();
                }
                else if (Math.Abs(test12 - minTest) < Tolerance.Snap)
                {
                    entry1.Reverse();
                    entry2.Reverse();
                }
                else if (Math.Abs(test22 - minTest) < Tolerance.Snap)
                {
                    entry2.Reverse();
                }

                if (i == 0)
                {
                    ret.AddRange(entry1);
                }

                // entry2's first point is skipped because it lies on the joint already added. For
                // example, A=a0..a3 and B=b0..b2 with a3≈b0 give a0..a3, b1, b2.
                ret.AddRange(entry2.GetRange(1, entry2.Count-1));
            }
            
            return ret;
        }

        /// <summary>
        /// Returns the first edge point, the internal points in their order, then the last edge
        /// point. With two or more internal points, the edge points are reversed when the first one
        /// lies farther from internal point 0 than from internal point 1. With a single edge point,
        /// that point is both the start and the end.
        /// </summary>
        private static List<CurvePoint> GetPointsFromIntersectionEntry(FaceIntersectEntry faceIntersectEntry)
        {
            var edgePoints = faceIntersectEntry.EdgePoints.Select(x => x.Point).ToList();
            var internalPoints = faceIntersectEntry.InternalPoints;
            
            if (internalPoints.Count > 1)
            {
                double dir1 = edgePoints.First().DistanceToSquared(internalPoints.First());
                double dir2 = edgePoints.First().DistanceToSquared(internalPoints[1]);
                if (dir1 > dir2)
                {
                    edgePoints.Reverse();
                }
            }

            List<CurvePoint> orderedPoints = new List<CurvePoint> { edgePoints.First() };
            orderedPoints.AddRange(internalPoints);
            orderedPoints.Add(edgePoints.Last());

            return orderedPoints;
        }

    }
}
