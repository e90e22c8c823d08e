/*
 * Writes a text script that builds a swept plate from the first row of a grid of curve points.
 * Intersection nodes that lie on the panel are added to that row first, and the row is then cut
 * into pieces wherever it turns sharply. Each piece becomes a Hermite cubic spline at the fixed x
 * position extrudeMinX. When there is more than one piece, the pieces are joined into one curve,
 * which is then swept along x by extrudeMaxX minus extrudeMinX. The plate normal is flipped when
 * the Y values of all written points sum to a negative number.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceConcepts;
using System.Globalization;
using Vec3d = OBBEBEX.One.Geometry.Vector3D;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Helpers
{
    public class ExportPointGridHelper
    {
        private static readonly string _plateNamePrefix = "NhPl_";
        /// <summary>
        /// Keeps up to five decimals and drops trailing zeros, so 2.50000 is written as "2.5" and
        /// 3.0 as "3".
        /// </summary>
        private const string _decimalFormat = "0.#####";

        /// <summary>
        /// When the grid is null or empty, only a placeholder comment line is written to the
        /// stream. Otherwise all arguments are passed on to ExportPointGridForCurved in its
        /// parameter order.
        /// </summary>
        public static void ExportJSForCurved(string prefix, System.Collections.Generic.List<System.Collections.Generic.List<GALDALOR.Commons.SurfaceGeometry.CurvePoint>> pointGrid, EnumContinuityType contType, bool guidecurve, double extrudeMinX, double extrudeMaxX, GeneralPanel3DBase gp, List<UVNode> AllIntersectedNodes, StreamWriter txtStream = null)
        {
            if (pointGrid == null || pointGrid.Count <= 0)
            {
                txtStream.WriteLine("// No part to export");
                return;
            }
            ExportPointGridForCurved(pointGrid, prefix, guidecurve, extrudeMinX, extrudeMaxX, txtStream, gp, AllIntersectedNodes);
        }
        /// <summary>
        /// The loop runs only for index 0, so only the first row of gridPoints is exported and the
        /// grid must hold at least one row.
        /// </summary>
        public static void ExportPointGridForCurved(List<List<CurvePoint>> gridPoints, string prefix, bool createguidecurve, double extrudeMinX, double extrudeMaxX, StreamWriter txtStream, GeneralPanel3DBase gp, List<UVNode> AllIntersectedNodes)
        {
            string JS_SweptPlate = _plateNamePrefix + prefix;
            // For prefix "A", the plate is named "NhPl_A" and its pieces "CurveSegment_NhPl_A_0",
            // "CurveSegment_NhPl_A_1" and so on.
            var jsPolyCurveObjectName = "CurveSegment_" + JS_SweptPlate;
            var tmpCurveName = "";
            double AvgValue = 0;

            txtStream.WriteLine("");
            txtStream.WriteLine("//");
            for (int i = 0; i < 1; i++)
            {
                var pWithKp = IncludeIntersectedNodesOnCurve(gridPoints[i], gp, AllIntersectedNodes);
                var listPolyCurves = SplitCurveAtKnucklePoints(pWithKp);
                for (int j = 0; j < listPolyCurves.Count; j++)
                {
                    var polyCurveName = jsPolyCurveObjectName + "_" + j.ToString();
                    // Builds a comma-separated name list, such as
                    // "CurveSegment_NhPl_A_0,CurveSegment_NhPl_A_1,", which is placed inside the
                    // Array(...) of the join statement below.
                    tmpCurveName += polyCurveName + ",";
                    txtStream.WriteLine("");
                    txtStream.WriteLine("// Poly Curve " + j.ToString());
                    txtStream.WriteLine(polyCurveName + " = CreateHermiteCubicSpline(Array(");
                    for (int k = 0; k < listPolyCurves[j].Count; k++)
                    {
                        var pnt = listPolyCurves[j][k];
                        var jsy = HullFormRoundUp(pnt.Y);
                        var jsz = HullFormRoundUp(pnt.Z);
                        // Y and Z are rounded to 3 decimals. The x value here is written with the
                        // invariant culture, like the IntersectNode line.
                        if (k == listPolyCurves[j].Count - 1) // Last item has to close the parenthesis
                            txtStream.WriteLine("Point(" + extrudeMinX.ToString(CultureInfo.InvariantCulture) + " m, " + jsy + " m, " + jsz + " m)),");
                        else
                            txtStream.WriteLine("Point(" + extrudeMinX.ToString(CultureInfo.InvariantCulture) + " m, " + jsy + " m, " + jsz + " m),");
                        // Points shared by two pieces at a knuckle are added twice, since each
                        // piece writes them.
                        AvgValue += pnt.Y;
                    }
                    txtStream.WriteLine("false, Vector3d(0 m,0 m,0 m), Vector3d(0 m,0 m,0 m), sptChordLength);");
                    // Names the end point of each piece, which is also the start of the next piece
                    // when the curve was split.
                    txtStream.WriteLine("IntersectNode_" + polyCurveName + "= Point(" + extrudeMinX.ToString(_decimalFormat,CultureInfo.InvariantCulture) + "m," + HullFormRoundUp(listPolyCurves[j].Last().Y) + "m," + HullFormRoundUp(listPolyCurves[j].Last().Z) + "m);");
                }
                
                // A single piece is swept under its own "_0" name; several pieces are joined
                // first, and the first joined curve is renamed to "_combo".
                var finalPoly = jsPolyCurveObjectName + "_0";
                if (listPolyCurves.Count > 1) // combine to one curve
                {
                    finalPoly = jsPolyCurveObjectName + "_combo";
                    txtStream.WriteLine("tmpArrayOfCurves = JoinMultipleCurves(Array(" + tmpCurveName + "), true);");
                    txtStream.WriteLine("Rename(tmpArrayOfCurves[0], '" + finalPoly + "');");
                }
                //it is necessary to extrude the plate forward in x-disrection to make sure not to have coinciding elements in JS
                string extrudeLenString = (extrudeMaxX - extrudeMinX).ToString(_decimalFormat, CultureInfo.InvariantCulture);
                txtStream.WriteLine("");
                txtStream.WriteLine("// Sweep PolyCurve from given extent");
                // With extrudeMinX 10 and extrudeMaxX 12.5, the sweep vector is written as
                // "Vector3d(2.5 m, 0 m, 0 m)".
                txtStream.WriteLine(JS_SweptPlate + " = SweepCurve(" + finalPoly + ", Vector3d(" + extrudeLenString + " m, 0 m, 0 m)); ");
                // Deletes the source curve once it has been swept, so only the plate remains in
                // the script.
                txtStream.WriteLine("Delete(" + finalPoly + ");");
                txtStream.WriteLine(JS_SweptPlate + ".meshOption = OuterShell;");

                if (AvgValue < 0)
                    txtStream.WriteLine(JS_SweptPlate + ".flipNormal();");
            }
        }
        /// <summary>
        /// An interior point counts as a knuckle when the angle between its incoming and outgoing
        /// segments is more than 60. Pieces share their boundary point. For five points with a
        /// knuckle at index 2, ListK becomes [2,4], giving pieces 0..2 and 2..4. A list with fewer
        /// than three points comes back as one piece, and an empty list gives one empty piece.
        /// </summary>
        private static List<List<CurvePoint>> SplitCurveAtKnucklePoints(List<CurvePoint> cpList)
        {
            var ListK = new List<int> { }; //index in cpList that has a knuckle
            var ReturnList = new List<List<CurvePoint>> { };
            for (int jj = 1; jj < cpList.Count - 1; jj++)//skip first and last
            {
                var v1 = new Vec3d(cpList[jj].X - cpList[jj - 1].X, cpList[jj].Y - cpList[jj - 1].Y, cpList[jj].Z - cpList[jj - 1].Z);
                var v2 = new Vec3d(cpList[jj + 1].X - cpList[jj].X, cpList[jj + 1].Y - cpList[jj].Y, cpList[jj + 1].Z - cpList[jj].Z);
                var angleIn = Vec3d.AngleBetween(v1, v2);
                if (Math.Abs(angleIn) > 60)  // item has a knuckle
                    ListK.Add(jj);
            }
            // The last index closes the final piece, so a curve with no knuckles becomes one piece
            // holding every point.
            ListK.Add(cpList.Count - 1);
            for (int i = 0; i < ListK.Count; i++)
            {
                var ptsBetweenK = new List<CurvePoint> { };
                int istart = 0;
                if (i > 0)
                    istart = ListK[i - 1];
                for (int j = istart; j <= ListK[i]; j++)
                {
                    ptsBetweenK.Add(cpList[j]);
                }
                ReturnList.Add(ptsBetweenK);
            }
            return ReturnList;
        }

        /// <summary>
        /// Gathers the nodes that intersect gp and are not already among the UV nodes of its first
        /// general panel. Each gathered node is then woven into the point list in turn. A node is
        /// placed at the x of the first curve point, with Y taken from node X and Z from node Y.
        /// </summary>
        public static List<CurvePoint> IncludeIntersectedNodesOnCurve(List<CurvePoint> cpList, GeneralPanel3DBase gp, List<UVNode> AllIntersectedNodes)
        {
            var ReturnCPList = cpList.ToList();
            var IntersectPanel = ((gp.GeneralPanels[0]).UVNodes).ToList();
            List<UVNode> IKnodes = new List<UVNode> { };
            foreach (var IntKnuckle in AllIntersectedNodes)
            {
                foreach (var intSurf in IntKnuckle.GetIntersectingPanelsAndSegments())
                {
                    // The break stops at the first matching panel, so each entry of
                    // AllIntersectedNodes is added at most once per occurrence in the list.
                    if (intSurf.Item1 == gp)
                    {
                        if (!IntersectPanel.Contains(IntKnuckle))
                        {
                            IKnodes.Add(IntKnuckle);
                            break;
                        }
                    }
                }
            }

            foreach (var IKnode in IKnodes)
            {
                var IKest = new CurvePoint(new Point3D(cpList[0].X, IKnode.X, IKnode.Y));
                var newCpList = new List<CurvePoint> { };
                for (int i = 0; i < ReturnCPList.Count - 1; i++)
                {
                    if (IKest.DistanceToSquared(ReturnCPList[i]) < Tolerance.SnapSquared)
                    {
                        // A node that snaps to the first point leaves that point in place, so the
                        // start of the curve never moves.
                        if (i == 0)
                            newCpList.Add(ReturnCPList[i]);
                        else
                            newCpList.Add(IKest);
                    }
                    else
                    {
                        newCpList.Add(ReturnCPList[i]);
                        if (IKest.DistanceToSquared(ReturnCPList[i + 1]) > Tolerance.SnapSquared)
                        {
                            // Compares the vectors from the node to points i and i+1 in the YZ
                            // plane. For points (0,0) and (2,0) with the node at (1,0.1), the
                            // vectors (-1,-0.1) and (1,-0.1) are nearly opposite, so the node lies
                            // between the points and is inserted.
                            var vq = new Vec3d(0, IKest.Y - ReturnCPList[i].Y, IKest.Z - ReturnCPList[i].Z);
                            var v2 = new Vec3d(0, IKest.Y - ReturnCPList[i + 1].Y, IKest.Z - ReturnCPList[i + 1].Z);
                            var angleIn = Vec3d.AngleBetween(vq, v2);
                            if (Math.Abs(angleIn) > 90)  // test for knuckle on both side, need internal point
                                newCpList.Add(IKest);
                        }
                    }
                }
                // The loop stops before the last point, so the last point of the original list is
                // appended here.
                newCpList.Add(cpList.Last());
                // The next node is woven into this updated list, so insertions from earlier nodes
                // are kept.
                ReturnCPList = newCpList.ToList();
            }
            return ReturnCPList;
        }
        /// <summary>
        /// Rounds to the nearest value at three decimals and trims trailing zeros, so 1.23456
        /// becomes "1.235" and 2.0 becomes "2".
        /// </summary>
        public static string HullFormRoundUp(double input)
        {
            return Math.Round(input, 3).ToString(_decimalFormat, CultureInfo.InvariantCulture);
        }
    }

}
