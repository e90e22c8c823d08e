/*
 * Writes plain-text scripts of geometry commands (point sets, splines, nets, sweeps and normal
 * flips) from grids of curve points, with X, Y and Z printed in invariant culture with a " m"
 * unit. ExportJS writes one point set per grid row through ExportPointGrid, then a rectangular net
 * over those sets and a shape-preserving interpolation of it. The net reuses the point-set
 * variable names, so the point sets must be written first and both methods must get the same
 * prefix. ExportJSForCurved instead takes only the first row, merges intersected panel nodes into
 * it, splits it at sharp turns into Hermite splines and sweeps the result along X.
 */
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Nauticus.Hull.Basis;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.Commands
{
    public class GenieJSExporter
    {
        /// <summary>
        /// Prints at most five fractional digits and drops trailing zeros, so 2.50000 becomes "2.5"
        /// and 3.0 becomes "3".
        /// </summary>
        private const String _decimalFormat = "0.#####";
        /// <summary>
        /// Joined straight onto the caller's prefix with no separator, so prefix "A" gives the
        /// plate variable "NhPl_A".
        /// </summary>
        private static readonly string _plateNamePrefix = "NhPl_";

        /// <summary>
        /// With no stream given, the method creates, writes and closes the file itself and adds a
        /// header. With a stream given, it writes only the geometry and leaves flushing and closing
        /// to the caller.
        /// </summary>
        public static void ExportJS(string filename, string prefix, List<List<CurvePoint>> pointGrid, EnumContinuityType contType, bool guidecurve, StreamWriter txtStream = null)
        {
            // Set on every call, before any early return.
            LogHelper.Separator = ",";

            if (txtStream == null)
            {
                txtStream = File.CreateText(filename);
                // The file is created before this check, so an empty or null grid still leaves a
                // file holding one comment line.
                if (pointGrid == null || pointGrid.Count <= 0)
                {
                    txtStream.WriteLine("// No part to export");
                    txtStream.Dispose();
                    return;
                }
                txtStream.WriteLine("//");
                txtStream.WriteLine("// Export from Neo");
                // Only the version lookup sits inside this try; a failure in the grid or surface
                // export is passed on to the caller and the file is still closed.
                try
                {
                    String ver = VerNum.HullBuildNo();
                    if (!String.IsNullOrEmpty(ver))
                    {
                        txtStream.WriteLine("// Version number: " + ver);
                    }
                }
                catch (Exception ex)
                {
                    txtStream.WriteLine("// Failed to get version info: " + ex.Message);
                }

                try
                {
                    ExportPointGrid(pointGrid, prefix, guidecurve, txtStream);
                    ExportShapePreservingSurfaceToJS(pointGrid, prefix, txtStream, contType);
                }
                finally
                {
                    txtStream.Flush();
                    txtStream.Dispose();
                }
            }
            else
            {
                // The caller owns this stream, so nothing here flushes or disposes it, and no
                // header or version line is written.
                if (pointGrid == null || pointGrid.Count <= 0)
                {
                    txtStream.WriteLine("// No part to export");
                    return;
                }
                ExportPointGrid(pointGrid, prefix, guidecurve, txtStream);
                ExportShapePreservingSurfaceToJS(pointGrid, prefix, txtStream, contType);
            }
        }

        public static void ExportJSForCurved(string prefix, List<List<CurvePoint>> pointGrid, EnumContinuityType contType, bool guidecurve, double extrudeMinX,
            double extrudeMaxX, GeneralPanel3DBase gp, List<UVNode> AllIntersectedNodes, StreamWriter txtStream = null)
        {

            // This is the only check made. The file name and continuity settings play no part, and
            // output goes only to the given stream.
            if (pointGrid == null || pointGrid.Count <= 0)
            {
                txtStream.WriteLine("// No part to export");
                return;
            }
            ExportPointGridForCurved(pointGrid, prefix, guidecurve, extrudeMinX, extrudeMaxX, txtStream, gp, AllIntersectedNodes);
        }

        private static void ExportShapePreservingSurfaceToJS(List<List<CurvePoint>> pointGrid, string prefix, StreamWriter txtStream, EnumContinuityType contType)
        {
            // Any continuity value other than C1 falls back to the C0 keyword.
            string cont = "rocC0Continuity";
            if (contType == EnumContinuityType.C1)
            {
                cont = "rocC1Continuity";
            }
            txtStream.WriteLine("");
            txtStream.WriteLine("//");
            txtStream.WriteLine("// Create point grid");
            txtStream.WriteLine("");
            string name = "";
            // Same rule as in ExportPointGrid: a non-blank prefix gets "_" added, and a null or
            // blank one becomes empty. Because strings are passed by value, each method applies
            // the rule to the caller's original text.
            if (!string.IsNullOrWhiteSpace(prefix))
            {
                prefix += "_";
            }
            else
            {
                prefix = "";
            }
            name = prefix + "GuidePointSet";

            txtStream.WriteLine(name + " = CreateRectangularNet(Array(");
            // Lists every point set except the last, each followed by a comma. With a single row
            // this loop is skipped and only "GuidePointSet0));" closes the array.
            for (int i = 0; i < pointGrid.Count - 1; i++)
            {
                txtStream.WriteLine(prefix + "GuidePointSet" + i + ", ");
            }
            txtStream.WriteLine(prefix + "GuidePointSet" + (pointGrid.Count - 1) + "));");
            txtStream.WriteLine("");

            //Shape preserving part
            txtStream.WriteLine("//");
            txtStream.WriteLine("// Create shape-preserving interpolation of point grid");
            // The interpolated surface variable is named prefix plus "P", and its normal is
            // flipped right after creation.
            txtStream.WriteLine(prefix + "P = InterpolateRectangularNetShapePreserving(" + name + ", " + cont + ");");
            txtStream.WriteLine(prefix + "P.flipNormal();");
        }

        public static void ExportPointGridForCurved(List<List<CurvePoint>> gridPoints, string prefix, bool createguidecurve, double extrudeMinX, double extrudeMaxX,
                                                        StreamWriter txtStream, GeneralPanel3DBase gp, List<UVNode> AllIntersectedNodes)
        {
            // Prefix "A" gives plate "NhPl_A" and segment curves "CurveSegment_NhPl_A_0",
            // "CurveSegment_NhPl_A_1" and so on.
            string plateName = _plateNamePrefix + prefix;
            string generalCurveName = "CurveSegment_" + plateName;
            string curveList = "";
            double realdist = 0;
            txtStream.WriteLine("");
            txtStream.WriteLine("//");

            // Runs once, so only gridPoints[0] is used. Any other rows are ignored.
            for (int j = 0; j < 1; j++)
            {
                //Need to include the intersected node points as well
                List<List<CurvePoint>> KnucklePointList = SplitCurveAtKnucklePoints(IncludeIntersectedNodesOnCurve(gridPoints[j], gp, AllIntersectedNodes));


                for (int k = 0; k < KnucklePointList.Count; k++)
                {
                    string curveName = generalCurveName + "_" + k;
                    curveList += (k > 0 ? "," : "") + curveName;
                    txtStream.WriteLine("");
                    txtStream.WriteLine("// Poly Curve " + k);
                    txtStream.WriteLine(curveName + " = CreateHermiteCubicSpline(Array(");
                    // Every point takes extrudeMinX as its X and drops the point's own X, so each
                    // segment is a profile in the plane X = extrudeMinX.
                    for (int i = 0; i < KnucklePointList[k].Count; i++)
                    {
                        CurvePoint p = KnucklePointList[k][i];

                        //Spec is in N2 which always keep 3 decimals on outputting
                        string yRounded = HullFormRoundUp(p.Y);
                        string zRounded = HullFormRoundUp(p.Z);

                        // The last point closes the Array with "),". The remaining spline
                        // arguments follow on the next written line.
                        if (i == KnucklePointList[k].Count - 1)
                        {
                            txtStream.WriteLine("Point(" + extrudeMinX.ToString(CultureInfo.InvariantCulture) + " m, " + yRounded + " m, " + zRounded + " m)" + "),");
                        }
                        else
                        {
                            txtStream.WriteLine("Point(" + extrudeMinX.ToString(CultureInfo.InvariantCulture) + " m, " + yRounded + " m, " + zRounded + " m)" + ",");
                        }
                        // Sums Y over every point of every segment. A knuckle point shared by two
                        // segments is counted twice.
                        realdist += p.Y; //This is for determining left plate and right plate
                    }

                    txtStream.WriteLine("false, Vector3d(0 m,0 m,0 m), Vector3d(0 m,0 m,0 m), sptChordLength);");
                    // Marks the segment's end point. This X uses the five-digit format, while the
                    // spline points above print extrudeMinX in full.
                    txtStream.WriteLine("IntersectNode_" + curveName + "= Point(" + extrudeMinX.ToString(_decimalFormat, CultureInfo.InvariantCulture) + "m," + HullFormRoundUp(KnucklePointList[k].Last().Y) + "m," + HullFormRoundUp(KnucklePointList[k].Last().Z) + "m);");
                }

                string curveName0 = generalCurveName + "_0";

                // Several segments are joined into one curve, and the first joined result is
                // renamed "_combo". With a single segment, "_0" is swept directly.
                if (KnucklePointList.Count > 1)
                {
                    curveName0 = generalCurveName + "_combo";
                    txtStream.WriteLine("tmpArrayOfCurves = JoinMultipleCurves(Array(" + curveList + "), true);");
                    txtStream.WriteLine("Rename(tmpArrayOfCurves[0], '" + curveName0 + "');");
                }

                // The sweep length is the span of the X range. For example, extrudeMinX 10 and
                // extrudeMaxX 12.5 give "2.5".
                string exExtend = (extrudeMaxX - extrudeMinX).ToString(_decimalFormat, CultureInfo.InvariantCulture);

                txtStream.WriteLine("");
                txtStream.WriteLine("// Sweep PolyCurve from given extent");
                txtStream.WriteLine(plateName + " = SweepCurve(" + curveName0 + ", Vector3d(" + exExtend + " m, 0 m, 0 m)); ");
                txtStream.WriteLine("Delete(" + curveName0 + ");");
                // A negative Y sum means the profile lies mostly at negative Y, and only then is
                // the plate's normal flipped.
                if (realdist < 0)
                    txtStream.WriteLine(plateName + ".flipNormal();");
            }

        }


        /// <summary>
        /// This function will take a list of CurvePoint. Where the direction of the curve changes by more than 60 degrees, the curve is split into a new curve
        /// </summary>
        /// <param name="cpList"></param>
        /// <returns></returns>
        private static List<List<CurvePoint>> SplitCurveAtKnucklePoints(List<CurvePoint> cpList)
        {


            // Collects the indices where the curve breaks, in ascending order. The last index is
            // added after the loop.
            List<int> andToCalcs = new List<int>();


            //Calculate the angles between sections and spot the knuckle points using 60 degrees as a threshold
            for (int j = 1; j < cpList.Count - 1; j++)
            {
                // v1 runs into point j and v2 runs out of it, so only interior points are tested.
                // A list with fewer than three points has no knuckles.
                Vector3D v1 = new Vector3D(cpList[j].X - cpList[j - 1].X, cpList[j].Y - cpList[j - 1].Y, cpList[j].Z - cpList[j - 1].Z);
                Vector3D v2 = new Vector3D(cpList[j + 1].X - cpList[j].X, cpList[j + 1].Y - cpList[j].Y, cpList[j + 1].Z - cpList[j].Z);

                double angle = Vector3D.AngleBetween(v1, v2);
                if (Math.Abs(angle) > 60)
                {
                    andToCalcs.Add(j);
                }
            }

            //last point always included
            andToCalcs.Add(cpList.Count - 1);

            // For example, with 5 points and a knuckle at index 2, the break list is [2, 4] and
            // the segments are points 0..2 and 2..4. An empty input gives one empty segment.
            List<List<CurvePoint>> allCurves = new List<List<CurvePoint>>();

            //Go through them
            for (int i = 0; i < andToCalcs.Count; i++)
            {
                List<CurvePoint> newList = new List<CurvePoint>();
                //From the breaking to the next breaking
                int x = 0;
                if (i > 0)
                    x = andToCalcs[i - 1];

                // Both ends are inclusive, so each knuckle point ends one segment and starts the
                // next, and adjacent segments meet end to end.
                for (int j = x; j <= andToCalcs[i]; j++)
                {
                    newList.Add(cpList[j]);
                }

                //New set, add to list
                allCurves.Add(newList);
            }

            return allCurves;
        }

        //This function aims to define the contour of the surface data
        public static void ExportPointGrid(List<List<CurvePoint>> gridPoints, string prefix, bool createguidecurve, StreamWriter txtStream)
        {
            txtStream.WriteLine("");
            txtStream.WriteLine("//");
            txtStream.WriteLine("// PointGrid");
            txtStream.WriteLine("");
            // Must match the prefix rule in ExportShapePreservingSurfaceToJS, whose net refers to
            // these point-set names.
            if (!string.IsNullOrWhiteSpace(prefix))
            {
                prefix += "_";
            }
            else
            {
                prefix = "";
            }
            // Each row becomes its own point set, numbered by its row index.
            for (int j = 0; j < gridPoints.Count; j++)
            {
                List<CurvePoint> cpList = gridPoints[j];
                txtStream.WriteLine("");
                txtStream.WriteLine("// Point list " + j);

                txtStream.WriteLine(prefix + "GuidePointSet" + j + " = CreatePointSet(Array(");
                for (int i = 0; i < cpList.Count; i++)
                {
                    PointObject p = cpList[i];

                    // X is only limited to five digits by the format. Y and Z are first rounded to
                    // three decimals with ties away from zero, so 1.23456 prints as "1.235" for Y
                    // but "1.23456" for X.
                    string p1 = p.X.ToString(_decimalFormat, CultureInfo.InvariantCulture);
                    string p2 = Math.Round(p.Y, 3, MidpointRounding.AwayFromZero).ToString(_decimalFormat, CultureInfo.InvariantCulture);
                    string p3 = Math.Round(p.Z, 3, MidpointRounding.AwayFromZero).ToString(_decimalFormat, CultureInfo.InvariantCulture);

                    // The last point closes both the Array and the CreatePointSet call.
                    if (i == cpList.Count - 1)
                    {
                        txtStream.WriteLine("Point(" + p1 + " m, " + p2 + " m, " + p3 + " m)));");
                    }
                    else
                    {
                        txtStream.WriteLine("Point(" + p1 + " m, " + p2 + " m, " + p3 + " m),");
                    }
                }

                // Adds an optional cubic spline through the same formatted points, ending with the
                // spline's extra arguments (false, two zero vectors and sptChordLength).
                if (createguidecurve)
                {
                    txtStream.WriteLine("");
                    txtStream.WriteLine(prefix + "CubicSpline" + j + " = CreateCubicSpline(Array(");
                    for (int i = 0; i < cpList.Count; i++)
                    {
                        PointObject p = cpList[i];

                        string p1 = p.X.ToString(_decimalFormat, CultureInfo.InvariantCulture);
                        string p2 = Math.Round(p.Y, 3, MidpointRounding.AwayFromZero).ToString(_decimalFormat, CultureInfo.InvariantCulture);
                        string p3 = Math.Round(p.Z, 3, MidpointRounding.AwayFromZero).ToString(_decimalFormat, CultureInfo.InvariantCulture);

                        if (i == cpList.Count - 1)
                        {
                            txtStream.WriteLine("Point(" + p1 + " m, " + p2 + " m, " + p3 + " m)),\n" + " false,\n" + " Vector3d(0 m, 0 m, 0 m),\n" + " Vector3d(0 m, 0 m, 0 m),\n" + " sptChordLength);");
                        }
                        else
                        {
                            txtStream.WriteLine("Point(" + p1 + " m, " + p2 + " m, " + p3 + " m),");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a copy of the curve with extra points for intersected nodes that belong to this
        /// panel but are not among its first sub-panel's own nodes. Nodes are handled one at a
        /// time, and each one is checked against the list as changed by the previous nodes.
        /// </summary>
        public static List<CurvePoint> IncludeIntersectedNodesOnCurve(List<CurvePoint> cpList, GeneralPanel3DBase gp, List<UVNode> AllIntersectedNodes)
        {
            // The copy leaves the caller's list untouched.
            List<CurvePoint> ExtendedCPList = cpList.ToList();
            List<UVNode> OriginalUVNodes = gp.GeneralPanels[0].UVNodes.ToList();

            List<UVNode> IntersectedNodeList = new List<UVNode>();
            foreach (UVNode uvn in AllIntersectedNodes)
            {
                foreach (Tuple<SurfaceConceptBase, List<UVSegment>> tupleMem in uvn.GetIntersectingPanelsAndSegments())
                {
                    // The break stops a node from being added twice through several matching
                    // tuples.
                    if (tupleMem.Item1 == gp && !OriginalUVNodes.Contains(uvn))
                    {
                        IntersectedNodeList.Add(uvn);
                        break;
                    }
                }
            }


            foreach (UVNode uvn in IntersectedNodeList)
            {
                // The node's two coordinates become Y and Z, placed at the X of the first curve
                // point.
                CurvePoint tmpCP = new CurvePoint(new Point3D(ExtendedCPList[0].X, uvn.X, uvn.Y));

                //Go through all the curve segments
                List<CurvePoint> newCurvePoints = new List<CurvePoint>();
                for (int j = 0; j < ExtendedCPList.Count - 1; j++)
                {
                    // A node that snaps onto an existing point replaces that point, except the
                    // first point, which is kept as it is.
                    if (tmpCP.DistanceToSquared(ExtendedCPList[j]) < Tolerance.SnapSquared)
                    {
                        if (j == 0) //extreme case
                        {
                            newCurvePoints.Add(ExtendedCPList[j]);
                        }
                        else
                        {
                            newCurvePoints.Add(tmpCP);
                        }
                    }
                    else
                    {
                        newCurvePoints.Add(ExtendedCPList[j]);
                        // If the node snaps onto the next point, it is not inserted here; that
                        // point is replaced when the loop reaches it, unless it is the kept last
                        // point.
                        if (tmpCP.DistanceToSquared(ExtendedCPList[j + 1]) > Tolerance.SnapSquared)
                        {
                            Vector3D vec1 = new Vector3D(0,
                                                        tmpCP.Y - ExtendedCPList[j].Y,
                                                        tmpCP.Z - ExtendedCPList[j].Z);
                            Vector3D vec2 = new Vector3D(0,
                                                        tmpCP.Y - ExtendedCPList[j + 1].Y,
                                                        tmpCP.Z - ExtendedCPList[j + 1].Z);

                            // The angle seen from the node toward the two segment ends exceeds 90
                            // when the node lies inside the circle that has the segment as its
                            // diameter. In Y-Z, for segment (0,0)-(2,0), node (1,0.5) gives a
                            // negative dot product (-0.75) and is inserted, while node (1,2) gives
                            // 3 and is not.
                            if (Vector3D.AngleBetween(vec1, vec2) > 90)
                            {
                                //Add tmpCP
                                newCurvePoints.Add(tmpCP);
                            }
                        }
                    }
                }

                //Add the last point
                newCurvePoints.Add(ExtendedCPList.Last());

                // The rebuilt list becomes the base for the next node.
                ExtendedCPList = newCurvePoints.ToList();
            }

            return ExtendedCPList;
        }

        /// <summary>
        /// Rounds to three decimals with Math.Round's default to-even ties, unlike the
        /// away-from-zero rounding in ExportPointGrid, then applies the five-digit format. For
        /// example, 1.23456 gives "1.235" and 2.0 gives "2".
        /// </summary>
        public static string HullFormRoundUp(double input)
        {
            return Math.Round(input, 3)
                   .ToString(_decimalFormat, CultureInfo.InvariantCulture);
        }
    }
}
