/*
 * Places the points of a mesh line along a chain of edges, spreading a fixed number of points over
 * the edges in proportion to their curve parameter lengths. GetMeshPointsFromEdgeList picks the
 * walking direction, GetLocalTSteps gives each edge a point count and a parameter step, and
 * GetMeshLineGeometryFromEdge turns each edge's step into mesh line points through Edge methods.
 * The current vertex, the offset into the next edge and the next mesh line index pass by ref from
 * edge to edge, so edges must be handled in chain order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.Model
{
    public static class SurfacePatchMultiEdgeHelper
    {
        #region class EdgeWithTStep

        /// <summary>
        /// Per-edge plan from GetLocalTSteps: TLength is the edge's parameter length, NPoints the
        /// number of mesh line points it adds, and NPointsExcludingStartPoint the number of TStep
        /// steps that divide its length.
        /// </summary>
        private class EdgeWithTStep
        {
            #region public properties

            internal Edge Edge { get; set; }

            internal double TStep { get; set; }

            internal double TLength { get; set; }

            internal int NPoints { get; set; }

            internal int NPointsExcludingStartPoint { get; set; }

            #endregion public properties
        }
        #endregion class EdgeWithTStep
        
        #region methods

        #region GetMeshPointsFromCurveList

        /// <summary>
        /// Via the edge list computes the correct t-step for each single edge.
        /// Then calls the method to compute the mesh points for this specific edge
        /// and adds them to the mesh line.
        /// </summary>
        internal static void GetMeshPointsFromEdgeList(MeshLine meshLine, Vertex vStart, IReadOnlyList<Edge> edgeList, bool bDirU)
        {
            Vertex vPrev = vStart;
            int iIndexFromIncluding = 0;

            double tStartOffset = 0.0;
            // The chain is walked forward when vStart is an end of the first edge, directly or
            // through its TolerantVertex; otherwise the reversed list is walked.
            if (vStart == edgeList[0].Start || vStart == edgeList[0].End || vStart == edgeList[0].Start.TolerantVertex || vStart == edgeList[0].End.TolerantVertex)
            {
                List<EdgeWithTStep> edges = GetLocalTSteps(edgeList, meshLine.Points.Count);
                for (int i = 0; i < edges.Count; i++)
                {
                    EdgeWithTStep edgeWithTStep = edges[i];
                    // From the second edge on, the offset is reset to that edge's own full step,
                    // so its first point lies one step past its start vertex. The first edge
                    // starts at offset 0 and so places its start point.
                    if (i > 0)
                    {
                        tStartOffset = edgeWithTStep.TStep;
                    }
                    // Edges planned with no points add nothing, but vPrev still moves to their far
                    // end so the next edge is located from the right vertex.
                    if (edgeWithTStep.NPoints > 0)
                    {
                        GetMeshLineGeometryFromEdge(meshLine, edgeWithTStep.Edge, ref vPrev, ref tStartOffset, edgeWithTStep.TStep,
                            ref iIndexFromIncluding, i == edges.Count-1, bDirU);
                    }
                    else
                    {
                        vPrev = edgeWithTStep.Edge.GetOtherVertex(vPrev);
                    }
                }
            }
            else
            {
                List<EdgeWithTStep> edges = GetLocalTSteps(edgeList.Reverse().ToList(), meshLine.Points.Count);
                for (int i = 0; i < edges.Count; i++)
                {
                    EdgeWithTStep edgeWithTStep = edges[i];
                    if (i > 0)
                    {
                        tStartOffset = edgeWithTStep.TStep;
                    }
                    if (edgeWithTStep.NPoints > 0)
                    {
                        GetMeshLineGeometryFromEdge(meshLine, edgeWithTStep.Edge, ref vPrev, ref tStartOffset, edgeWithTStep.TStep,
                            ref iIndexFromIncluding, i == edges.Count-1, bDirU);
                    }
                    else
                    {
                        vPrev = edgeWithTStep.Edge.GetOtherVertex(vPrev);
                    }
                }
            }
        }

        /// <summary>
        /// The total parameter length is split over pointsCount - 1 steps, because the first point
        /// sits on the chain's start. Example: pointsCount 11 and edge lengths 4, 0.3 and 6 give a
        /// total of 10.3 and an average step of 1.03.
        /// </summary>
        private static List<EdgeWithTStep> GetLocalTSteps(IReadOnlyList<Edge> edgeList, int pointsCount)
        {
            List<EdgeWithTStep> tList = new List<EdgeWithTStep>();

            foreach (Edge edge in edgeList)
            {
                double tLength = edge.GetTParameterLength();
                tList.Add(new EdgeWithTStep { Edge = edge, TLength = tLength });
            }
            double totalTLength = tList.Sum(tup => tup.TLength);
            int nPointsExcludingStartPoint = pointsCount - 1; // one point is start of surface edge!
            double tStepAvg = totalTLength / nPointsExcludingStartPoint;

            List<EdgeWithTStep> res = new List<EdgeWithTStep>();
            
            for(int index = 0; index < tList.Count; index++)
            {
                EdgeWithTStep info = tList[index];
                // An edge shorter than half an average step gets at most one point. The first edge
                // keeps its start point with a step of twice its length. The last edge gets one
                // point with a step longer than itself, so the step reaches past its end. A middle
                // edge gets none, as the 0.3 edge in the example does.
                if (info.TLength < tStepAvg / 2)
                {
                    if (index == 0)
                    {
                        res.Add(new EdgeWithTStep
                        {
                            Edge = info.Edge,
                            NPoints = 1,
                            NPointsExcludingStartPoint = 0,
                            TStep = info.TLength * 2.0,
                            TLength = info.TLength
                        });
                    }
                    else if (index == tList.Count - 1)
                    {
                        res.Add(new EdgeWithTStep
                        {
                            Edge = info.Edge,
                            NPoints = 1,
                            NPointsExcludingStartPoint = 1,
                            TStep = info.TLength + 0.1,
                            TLength = info.TLength
                        });
                    }
                    else
                    {
                        res.Add(new EdgeWithTStep
                        {
                            Edge = info.Edge,
                            NPoints = 0
                        });
                    }
                }
                else
                {
                    double fraction = info.TLength / totalTLength;
                    // The point count follows the edge's share of the total, truncated, with a
                    // minimum of one. In the example, the 4 edge gets (int)3.88 = 3 steps and,
                    // being first, 4 points with step (4 - 0.001) / 3. The 6 edge gets 5 points
                    // with step 6 / 5 = 1.2.
                    int nPoints = Math.Max((int)(nPointsExcludingStartPoint * fraction), 1);

                    if (index == tList.Count - 2 && tList.Last().TLength < 0.01) //to avoid a very short step in this method (the last index will be covered almost completely in the last step then)
                    {
                        // This changes TLength only after the point count has been fixed, so only
                        // this edge's step shrinks.
                        info.TLength -= tStepAvg / 2;
                    }

                    // Edges other than the last divide a length shortened by 0.001, so their final
                    // step ends just before the shared vertex; the last edge divides its full
                    // length.
                    double tStep = index == tList.Count - 1 ? info.TLength / nPoints : (info.TLength - 0.001) / nPoints;
                    var nPts = index == 0 ? nPoints + 1 : nPoints;
                    res.Add(new EdgeWithTStep
                    {
                        Edge = info.Edge,
                        NPoints = nPts,
                        NPointsExcludingStartPoint = nPoints,
                        TStep = tStep,
                        TLength = info.TLength
                    });
                }
            }

            // Truncation and the one-point minimum mean the counts need not add up to pointsCount,
            // so the loops below correct the total one point at a time.
            int nTotalPoints = res.Sum(edge => edge.NPoints);

            if (nTotalPoints < pointsCount)
            {
                // Points are added in descending order of step, one per edge per pass, with each
                // step recomputed as above. Edges with no points are passed over. In the example
                // the total is 9: the first edge grows to 5 points with step 3.999 / 4, then the
                // last edge grows to 6 points with step 1.0, which reaches 11.
                EdgeWithTStep[] resArray = res.OrderByDescending(e => e.TStep).ToArray();
                while (nTotalPoints < pointsCount)
                {
                    foreach (EdgeWithTStep edge in resArray)
                    {
                        if (edge.NPoints != 0)
                        {
                            // resArray is sorted once before the loop, so the last edge of the
                            // chain is found by comparing against the end of res.
                            bool isLast = res[res.Count - 1] == edge;
                            edge.NPoints++;
                            edge.NPointsExcludingStartPoint++;
                            edge.TStep = isLast ? edge.TLength / edge.NPointsExcludingStartPoint : (edge.TLength - 0.001) / edge.NPointsExcludingStartPoint;
                            nTotalPoints++;
                            if (nTotalPoints == pointsCount)
                                break;
                        }
                    }
                }
            }
            else if(nTotalPoints > pointsCount)
            {
                // Surplus points are removed starting from the smallest step, and no edge goes
                // below one point. The loop also stops once no edge has more than one point, even
                // if the total is still above pointsCount.
                EdgeWithTStep[] resArray = res.OrderBy(e => e.TStep).ToArray();
                bool areAllEdgesWithOnePointOnly = false;
                while (nTotalPoints > pointsCount && !areAllEdgesWithOnePointOnly)
                {
                    areAllEdgesWithOnePointOnly = true;
                    foreach (EdgeWithTStep edge in resArray)
                    {
                        if (edge.NPoints > 1)
                        {
                            areAllEdgesWithOnePointOnly = false;
                            bool isLast = res[res.Count - 1] == edge;
                            edge.NPoints--;
                            edge.NPointsExcludingStartPoint--;
                            edge.TStep = isLast ? edge.TLength / edge.NPointsExcludingStartPoint : (edge.TLength - 0.001) / edge.NPointsExcludingStartPoint;
                            nTotalPoints--;
                            if (nTotalPoints == pointsCount)
                                break;
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Calls the method in the mesh class and adds BorderEdgeGeometry
        /// (with shifted t) to every mesh line element where new geometry 
        /// was added (since these positions are on the border edge lines
        /// with respect to the surface patch).
        /// For the first segment-line-pair (the one with tStartOffset = 0) and the last one
        /// a BorderEdgeGeometry with the original t-value is placed at the mesh line element.
        /// </summary>
        private static void GetMeshLineGeometryFromEdge(MeshLine meshLine, Edge edge, ref Vertex vPrev, ref double tStartOffset, double tStep, 
            ref int iIndexFromIncluding, bool isLastEdgeInList, bool bDirU)
        {
            // vAfter is the far end of the edge as reached from vPrev; the edge is processed
            // between the curve parameters of these two vertices.
            Vertex vAfter = edge.GetOtherVertex(vPrev);

            int iSeg, iSegStart, iSegEnd;
            double t, tStart, tEnd;

            // A parameter below -0.99 counts as not found. The lookup is then retried at 10 and 50
            // times Tolerance.Snap for the start, and at 10 and 100 times for the end.
            edge.CurveReference.Curve.ICurvePointOnCurve(edge.PointFromVertex(vPrev), out tStart, out iSegStart, out iSeg, Tolerance.Snap);
            if (tStart < -0.99)
            {
                edge.CurveReference.Curve.ICurvePointOnCurve(edge.PointFromVertex(vPrev), out tStart, out iSegStart, out iSeg, Tolerance.Snap * 10);
                if (tStart < -0.99)
                {
                    edge.CurveReference.Curve.ICurvePointOnCurve(edge.PointFromVertex(vPrev), out tStart, out iSegStart, out iSeg, Tolerance.Snap * 50);
                }
            }
            edge.CurveReference.Curve.ICurvePointOnCurve(edge.PointFromVertex(vAfter), out tEnd, out iSegStart, out iSegEnd, Tolerance.Snap);
            if (tEnd < -0.99)
            {
                edge.CurveReference.Curve.ICurvePointOnCurve(edge.PointFromVertex(vAfter), out tEnd, out iSegStart, out iSegEnd, Tolerance.Snap * 10);
                if (tEnd < -0.99)
                {
                    edge.CurveReference.Curve.ICurvePointOnCurve(edge.PointFromVertex(vAfter), out tEnd, out iSegStart, out iSegEnd, Tolerance.Snap * 100);
                }
            }

            if (edge.IsLastEdgeInLoop)
            {
                int iSegOffset = 0, iOffsetEnd = 0;
                edge.ShiftTAndIndexToEndPoint(ref iSeg, ref tStart, ref iSegOffset, ref iSegEnd, ref tEnd, ref iOffsetEnd);
            }

            // shift the current segment-line pair to tStartOffset and then call method 
            // in mesh line class to add one point shifted by tStart to the mesh line.
            if (tStartOffset > 0)
            {
                // The start moves along the edge by tStartOffset, forward or backward depending on
                // whether the edge runs with or against its curve's parameter direction.
                if (Curve.IsTIntervalInCurveDirection(iSeg, tStart, iSegEnd, tEnd))
                {
                    Tuple<int, double> next = edge.Curve.IncrementT(iSeg, tStart, tStartOffset);
                    // If the offset reaches or passes the edge's end, a non-last edge adds no
                    // points: the offset shrinks by the edge's length and vPrev moves on. The last
                    // edge instead receives its end point at tEnd.
                    if (next == null || next.Item1 > iSegEnd || (next.Item1 == iSegEnd && next.Item2 >= tEnd))
                    {
                        if (isLastEdgeInList == false)
                        {
                            tStartOffset -= edge.Curve.GetLengthBetweenVertices(iSeg, tStart, iSegEnd, tEnd);
                            vPrev = vAfter;
                            return;
                        }
                        // add end point
                        GetEndMeshPointFromEdge(meshLine, iIndexFromIncluding, edge, iSegEnd, tEnd, bDirU);
                        return;
                    }
                    iSeg = next.Item1;
                    tStart = next.Item2;
                }
                else
                {
                    Tuple<int, double> next = edge.Curve.DecrementT(iSeg, tStart, tStartOffset);
                    if (next == null || next.Item1 < iSegEnd || (next.Item1 == iSegEnd && next.Item2 <= tEnd))
                    {
                        if (isLastEdgeInList == false)
                        {
                            tStartOffset -= edge.Curve.GetLengthBetweenVertices(iSeg, tStart, iSegEnd, tEnd);
                            vPrev = vAfter;
                            return;
                        }
                        // add end point
                        GetEndMeshPointFromEdge(meshLine, iIndexFromIncluding, edge, iSegEnd, tEnd, bDirU);
                        return;
                    }
                    iSeg = next.Item1;
                    tStart = next.Item2;
                }
            }

            // Points are placed from the shifted start to tEnd in steps of tStep, writing from
            // mesh line index iIndexFromIncluding. The returned t sets the offset left over, and
            // the index returned in iSeg, plus one, is where the next edge starts writing.
            edge.GetMeshLineGeometryFromTo(meshLine, iIndexFromIncluding, iSeg, tStart, iSegEnd, tEnd, tStep, bDirU, isLastEdgeInList, out t, out iSeg);
            tStartOffset = tStep - t;
            iIndexFromIncluding = iSeg + 1;
            vPrev = vAfter;
        }

        /// <summary>
        /// Calls the final part in the method which computes the intersection of a MeshLine with an edge (from t onwards)
        /// and adds the last point to the meshline.
        /// This point is the very end of a meshline and is added to the surface patch edge (not on a border edge like the meshpoints before).
        /// </summary>
        private static void GetEndMeshPointFromEdge(MeshLine meshLine, int iIndex, Edge edge, int iSeg, double t, bool bDirU)
        {
            edge.GetMeshLineGeometryAtPoint(meshLine, iIndex, iSeg, t, bDirU);
        }

        #endregion GetMeshPointsFromCurveList

        #endregion methods
    }
}
