/*
 * Repairs a surface's boundary data in three ways. It bridges small gaps between open curve chains
 * on each face with new straight curves. It aligns UV points that lie on the seam of a closed
 * patch with the seam side chosen by the lists that were already handled. It removes faces that
 * report themselves as collapsed. The gap repair reads and extends a face-to-curves dictionary
 * owned by the caller, and it adds each new curve to the shared _surface before storing its
 * reference there. The UV step edits the caller's point lists in place, first along U and then
 * along V.
 */
namespace GALDALOR.Commons.SurfaceGeometry
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using OBBEBEX.One.Geometry;

    public partial class NurbsSurfaceHelper
    {
        /// <summary>
        /// Closes the curve gaps in faces.
        /// </summary>
        /// <param name="facesAndCurves">In and out: The faces to the curves.</param>
        private void CloseCurveGapsInFaces(Dictionary<Face, List<CurveReference>> facesAndCurves)
        {
            // Faces are visited in surface order, and faces with no entry in the dictionary are
            // skipped. New curves are appended only to the list of the current face.
            foreach (var face in _surface.Faces)
            {
                if (facesAndCurves.TryGetValue(face, out var curves))
                {
                    // Each element of connectedCurves is treated below as an ordered chain whose
                    // neighbouring curves share end points. The chains are built once here, so
                    // curves added later in this iteration are not regrouped.
                    var connectedCurves = curves.ToConnectedLists();

                    // Holds one pair of free end points per chain. A chain whose start or end
                    // stays null adds nothing.
                    var connected = new List<System.Tuple<CurvePoint, CurvePoint>>();

                    foreach (var connection in connectedCurves)
                    {
                        CurvePoint curvePointA = null;
                        CurvePoint curvePointB = null;

                        // A single curve forms its own chain, so its free ends are just its first
                        // and last points. If those points are within snap distance, the length
                        // checks below leave the curve alone.
                        if (connection.Count == 1)
                        {
                            curvePointA = connection[0].Curve.CurvePoints[0];
                            curvePointB = connection[0].Curve.CurvePoints[^1];
                        }
                        else if (connection.Count == 2)
                        {
                            // With two curves, the four end combinations are tried in this order,
                            // and the first one within snap distance marks the joint. The two
                            // points away from that joint are the free ends. Example: if the end
                            // of curve 0 meets the start of curve 1, the free ends are the start
                            // of curve 0 and the end of curve 1. If no pair of ends meets, both
                            // points stay null.
                            if (connection[0].Curve.CurvePoints[^1].DistanceToSquared(connection[1].Curve.CurvePoints[0]) < Tolerance.SnapSquared)
                            {
                                curvePointA = connection[0].Curve.CurvePoints[0];
                                curvePointB = connection[1].Curve.CurvePoints[^1];
                            }
                            else if (connection[0].Curve.CurvePoints[^1].DistanceToSquared(connection[1].Curve.CurvePoints[^1]) < Tolerance.SnapSquared)
                            {
                                curvePointA = connection[0].Curve.CurvePoints[0];
                                curvePointB = connection[1].Curve.CurvePoints[0];
                            }
                            else if (connection[0].Curve.CurvePoints[0].DistanceToSquared(connection[1].Curve.CurvePoints[0]) < Tolerance.SnapSquared)
                            {
                                curvePointA = connection[0].Curve.CurvePoints[^1];
                                curvePointB = connection[1].Curve.CurvePoints[^1];
                            }
                            else if (connection[0].Curve.CurvePoints[0].DistanceToSquared(connection[1].Curve.CurvePoints[^1]) < Tolerance.SnapSquared)
                            {
                                curvePointA = connection[0].Curve.CurvePoints[^1];
                                curvePointB = connection[1].Curve.CurvePoints[0];
                            }
                        }
                        else
                        {
                            // First one
                            if (connection[0].Curve.CurvePoints[^1].DistanceToSquared(connection[1].Curve.CurvePoints[0]) < Tolerance.SnapSquared ||
                                connection[0].Curve.CurvePoints[^1].DistanceToSquared(connection[1].Curve.CurvePoints[^1]) < Tolerance.SnapSquared)
                            {
                                // Whichever end of curve 0 touches either end of curve 1 is the
                                // joint, so the opposite end of curve 0 is the free start. The
                                // direction in which each curve runs does not change the result.
                                curvePointA = connection[0].Curve.CurvePoints[0];
                            }
                            else if (connection[0].Curve.CurvePoints[0].DistanceToSquared(connection[1].Curve.CurvePoints[0]) < Tolerance.SnapSquared ||
                                     connection[0].Curve.CurvePoints[0].DistanceToSquared(connection[1].Curve.CurvePoints[^1]) < Tolerance.SnapSquared)
                            {
                                curvePointA = connection[0].Curve.CurvePoints[^1];
                            }

                            // Last one
                            if (connection[^1].Curve.CurvePoints[0].DistanceToSquared(connection[^2].Curve.CurvePoints[^1]) < Tolerance.SnapSquared ||
                                connection[^1].Curve.CurvePoints[0].DistanceToSquared(connection[^2].Curve.CurvePoints[0]) < Tolerance.SnapSquared)
                            {
                                // Mirrors the first-curve test against the second-to-last curve.
                                // Only the first two and last two curves are examined, and joints
                                // between the curves in the middle are not checked here.
                                curvePointB = connection[^1].Curve.CurvePoints[^1];
                            }
                            else if (connection[^1].Curve.CurvePoints[^1].DistanceToSquared(connection[^2].Curve.CurvePoints[^1]) < Tolerance.SnapSquared ||
                                     connection[^1].Curve.CurvePoints[^1].DistanceToSquared(connection[^2].Curve.CurvePoints[0]) < Tolerance.SnapSquared)
                            {
                                curvePointB = connection[^1].Curve.CurvePoints[0];
                            }
                        }

                        // Skips a chain in which no joint was found at one end, for example when
                        // curve 0 touches neither end of curve 1.
                        if (curvePointA != null && curvePointB != null)
                        {
                            connected.Add(new System.Tuple<CurvePoint, CurvePoint>(curvePointA, curvePointB));
                        }
                    }

                    // A single open chain has its own two ends bridged, which the multi-chain
                    // branch below never does. A gap must be at least snap length and below the
                    // repair tolerance. With _repairNurbsTolerance 0.5 the squared limit is 0.25:
                    // a 0.3 gap (0.09) is bridged, but a 0.6 gap (0.36) stays open.
                    if (connected.Count == 1)
                    {
                        // One curve has a gap in the face
                        if (connected[0].Item1.DistanceToSquared(connected[0].Item2) >= Tolerance.SnapSquared && connected[0].Item1.DistanceToSquared(connected[0].Item2) < _repairNurbsTolerance * _repairNurbsTolerance)
                        {
                            var newCurve = new Curve() { Name = face.Name + "_faceCurveCloseGap" };
                            // The chain's two free end points are passed as the point list of the
                            // new curve, so the bridge runs between exactly those ends.
                            Curve.CreateCurveStraightSegments(newCurve, new List<CurvePoint>() { connected[0].Item1, connected[0].Item2 });
                            // The curve is registered with _surface first. The face dictionary
                            // then stores the returned reference after its vertex references are
                            // updated.
                            var cr = _surface.AddCurve(newCurve);
                            cr.UpdateVertexReferences();
                            // Writes through to the caller's dictionary. Since connectedCurves was
                            // built earlier, this does not disturb the chain loop.
                            facesAndCurves[face].Add(cr);
                        }
                    }

                    // More curves with gap in the face
                    else
                    {
                        // This branch also runs when there are zero chains, and then the loop
                        // bound Count - 1 is negative, so nothing happens. closedGaps records each
                        // end point that has received a bridge, so each free end is joined at most
                        // once.
                        var closedGaps = new List<CurvePoint>();

                        // Chains are compared in pairs with j > i, so each unordered pair is
                        // visited once, and the last chain only ever appears as a partner.
                        for (var i = 0; i < connected.Count - 1; i++)
                        {
                            var compare = connected[i];
                            // The start (Item1) of chain i is tried against both ends of every
                            // later chain. The membership test is repeated inside the loop because
                            // closedGaps grows there, and once this start is bridged, all further
                            // tries for it fail.
                            if (!closedGaps.Contains(compare.Item1))
                            {
                                for (var j = i + 1; j < connected.Count; j++)
                                {
                                    var connectedGaps = connected[j];

                                    // Bridges the start of chain i to the start of chain j when
                                    // neither point is used yet and their distance lies between
                                    // snap length and the repair tolerance. The first partner in
                                    // scan order wins, not the nearest one.
                                    if (!closedGaps.Contains(compare.Item1) && !closedGaps.Contains(connectedGaps.Item1) && compare.Item1.DistanceToSquared(connectedGaps.Item1) >= Tolerance.SnapSquared && compare.Item1.DistanceToSquared(connectedGaps.Item1) < _repairNurbsTolerance * _repairNurbsTolerance)
                                    {
                                        // Create new curve and add to face
                                        closedGaps.Add(compare.Item1);
                                        closedGaps.Add(connectedGaps.Item1);

                                        var newCurve = new Curve() { Name = face.Name + "_faceCurveCloseGap" };
                                        Curve.CreateCurveStraightSegments(newCurve, new List<CurvePoint>() { compare.Item1, connectedGaps.Item1 });
                                        var cr = _surface.AddCurve(newCurve);
                                        cr.UpdateVertexReferences();
                                        facesAndCurves[face].Add(cr);
                                    }

                                    // Same test against the end of chain j. If the check just
                                    // above consumed compare.Item1, this one fails at its first
                                    // clause.
                                    if (!closedGaps.Contains(compare.Item1) && !closedGaps.Contains(connectedGaps.Item2) && compare.Item1.DistanceToSquared(connectedGaps.Item2) >= Tolerance.SnapSquared && compare.Item1.DistanceToSquared(connectedGaps.Item2) < _repairNurbsTolerance * _repairNurbsTolerance)
                                    {
                                        // Create new curve and add to face
                                        closedGaps.Add(compare.Item1);
                                        closedGaps.Add(connectedGaps.Item2);

                                        var newCurve = new Curve() { Name = face.Name + "_faceCurveCloseGap" };
                                        Curve.CreateCurveStraightSegments(newCurve, new List<CurvePoint>() { compare.Item1, connectedGaps.Item2 });
                                        var cr = _surface.AddCurve(newCurve);
                                        cr.UpdateVertexReferences();
                                        facesAndCurves[face].Add(cr);
                                    }
                                }
                            }

                            // The end (Item2) of chain i gets the same treatment. Example: A.Item1
                            // is 0.1 from B.Item2, A.Item2 is 0.2 from B.Item1, the other end
                            // pairs are more than 0.5 apart, and the tolerance is 0.5. The first
                            // pass bridges A.Item1 to B.Item2, and this pass bridges A.Item2 to
                            // B.Item1, turning the two chains into one loop.
                            if (!closedGaps.Contains(compare.Item2))
                            {
                                for (var j = i + 1; j < connected.Count; j++)
                                {
                                    var connectedGaps = connected[j];

                                    if (!closedGaps.Contains(compare.Item2) && !closedGaps.Contains(connectedGaps.Item1) && compare.Item2.DistanceToSquared(connectedGaps.Item1) >= Tolerance.SnapSquared && compare.Item2.DistanceToSquared(connectedGaps.Item1) < _repairNurbsTolerance * _repairNurbsTolerance)
                                    {
                                        // Create new curve and add to face
                                        closedGaps.Add(compare.Item2);
                                        closedGaps.Add(connectedGaps.Item1);

                                        var newCurve = new Curve() { Name = face.Name + "_faceCurveCloseGap" };
                                        Curve.CreateCurveStraightSegments(newCurve, new List<CurvePoint>() { compare.Item2, connectedGaps.Item1 });
                                        var cr = _surface.AddCurve(newCurve);
                                        cr.UpdateVertexReferences();
                                        facesAndCurves[face].Add(cr);
                                    }

                                    if (!closedGaps.Contains(compare.Item2) && !closedGaps.Contains(connectedGaps.Item2) && compare.Item2.DistanceToSquared(connectedGaps.Item2) >= Tolerance.SnapSquared && compare.Item2.DistanceToSquared(connectedGaps.Item2) < _repairNurbsTolerance * _repairNurbsTolerance)
                                    {
                                        // Create new curve and add to face
                                        closedGaps.Add(compare.Item2);
                                        closedGaps.Add(connectedGaps.Item2);

                                        var newCurve = new Curve() { Name = face.Name + "_faceCurveCloseGap" };
                                        Curve.CreateCurveStraightSegments(newCurve, new List<CurvePoint>() { compare.Item2, connectedGaps.Item2 });
                                        var cr = _surface.AddCurve(newCurve);
                                        cr.UpdateVertexReferences();
                                        facesAndCurves[face].Add(cr);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles uv points on closed patch edges.
        /// </summary>
        /// <param name="uvPointsLists">In and out: The uv points lists.</param>
        /// <param name="patch">The patch.</param>
        public static void HandleUVPointsOnClosedPatchEdges(List<List<Point3D>> uvPointsLists, SurfaceTrimmedPatch patch)
        {
            // Returns with nothing changed for a null patch or a null or empty list.
            if (patch == null || uvPointsLists == null || uvPointsLists.Count <= 0)
            {
                return;
            }

            // Check if patch is closed in U or V or both
            var isClosedInU = patch.IsClosed(EnumUVCoordinate.U);
            // Seams exist only in closed directions. In each Point3D, U is stored in X and V in Y,
            // and Z is carried through unchanged.
            var isClosedInV = patch.IsClosed(EnumUVCoordinate.V);

            if (!isClosedInU && !isClosedInV)
            {
                return;
            }

            // Lists are tracked by reference. List<T> does not override Equals, so Contains below
            // matches the same list objects, not lists with equal points.
            var handledPointLists = new List<List<Point3D>>();
            foreach (var pointList in uvPointsLists)
            {
                // The overload for a single list processes each list and reports whether it
                // handled it. Only reported lists decide which side of a seam is used.
                HandleUVPointsOnClosedPatchEdges(pointList, patch, out var pointsHandled);

                if (pointsHandled)
                {
                    handledPointLists.Add(pointList);
                }
            }

            // If the handled points touch only UMin, unhandled points at UMax move to UMin, and
            // the reverse holds for UMax. Example: with UMin 0 and UMax 1, handled points at u = 0
            // and none near 1 turn an unhandled point (1, 0.4) into (0, 0.4). If no list was
            // handled, none of the three cases applies.
            if (isClosedInU)
            {
                if (handledPointLists.SelectMany(pList => pList).Any(p => Math.Abs(p.X - patch.UMin) < Tolerance.Default)
                    && handledPointLists.SelectMany(pList => pList).All(p => Math.Abs(p.X - patch.UMax) >= Tolerance.Default))
                {
                    // This Where query is lazy and is evaluated by the foreach, so only lists not
                    // reported as handled are changed.
                    var uvPointsLists2 = uvPointsLists.Where(a => !handledPointLists.Contains(a));
                    foreach (var uvPoint in uvPointsLists2)
                    {
                        for (var i = 0; i < uvPoint.Count; i++)
                        {
                            var p = uvPoint[i];
                            if (Math.Abs(p.X - patch.UMax) < Tolerance.Default)
                            {
                                // The point is replaced by a new Point3D that keeps V and Z.
                                uvPoint[i] = new Point3D(patch.UMin, p.Y, p.Z);
                            }
                        }
                    }
                }
                else if (handledPointLists.SelectMany(pList => pList).Any(p => Math.Abs(p.X - patch.UMax) < Tolerance.Default)
                         && handledPointLists.SelectMany(pList => pList).All(p => Math.Abs(p.X - patch.UMin) >= Tolerance.Default))
                {
                    var uvPointsLists2 = uvPointsLists.Where(a => !handledPointLists.Contains(a));
                    foreach (var uvPoint in uvPointsLists2)
                    {
                        for (var i = 0; i < uvPoint.Count; i++)
                        {
                            var p = uvPoint[i];
                            if (Math.Abs(p.X - patch.UMin) < Tolerance.Default)
                            {
                                uvPoint[i] = new Point3D(patch.UMax, p.Y, p.Z);
                            }
                        }
                    }
                } // There are points at both borders of U.
                else if (handledPointLists.SelectMany(pList => pList).Any(p => Math.Abs(p.X - patch.UMin) < Tolerance.Default)
                         && handledPointLists.SelectMany(pList => pList).Any(p => Math.Abs(p.X - patch.UMax) < Tolerance.Default))
                {
                    // Make sure all points are at either UMin or UMax border
                    var uvPointsMin = new List<List<Point3D>>();
                    // When handled points touch both seam sides, only unhandled lists lying wholly
                    // on one side are collected. A list with points on both sides or away from the
                    // seam is left as it is.
                    var uvPointsMax = new List<List<Point3D>>();
                    var uvPointsLists2 = uvPointsLists.Where(a => !handledPointLists.Contains(a));
                    foreach (var uvPointList in uvPointsLists2)
                    {
                        if (uvPointList.All(uvPoint => Math.Abs(uvPoint.X - patch.UMin) < Tolerance.Default))
                        {
                            uvPointsMin.Add(uvPointList);
                        }
                        else if (uvPointList.All(uvPoint => Math.Abs(uvPoint.X - patch.UMax) < Tolerance.Default))
                        {
                            uvPointsMax.Add(uvPointList);
                        }
                    }

                    // Only an exact count of two lists triggers a move. The second UMin list is
                    // moved to UMax, so the pair ends up on opposite sides of the seam. With one
                    // or three lists, nothing changes.
                    if (uvPointsMin.Count == 2)
                    {
                        // The u-values must be identical for one of the lists
                        for (var i = 0; i < uvPointsMin[1].Count; i++)
                        {
                            var p = uvPointsMin[1][i];
                            uvPointsMin[1][i] = new Point3D(patch.UMax, p.Y, p.Z);
                        }
                    }

                    // For two UMax lists, the first one is moved to UMin instead, mirroring the
                    // case above.
                    if (uvPointsMax.Count == 2)
                    {
                        // The u-values must be identical for one of the lists
                        for (var i = 0; i < uvPointsMax[0].Count; i++)
                        {
                            var p = uvPointsMax[0][i];
                            uvPointsMax[0][i] = new Point3D(patch.UMin, p.Y, p.Z);
                        }
                    }
                }
            }

            // The V step runs after the U step, so it sees any U values already moved. It applies
            // the same three cases to Y, using VMin and VMax.
            if (isClosedInV)
            {
                // This is defined once before the branches. As a lazy query, it is enumerated only
                // in whichever branch runs.
                var uvPointsListsV = uvPointsLists.Where(a => !handledPointLists.Contains(a));
                if (handledPointLists.SelectMany(pList => pList).Any(p => Math.Abs(p.Y - patch.VMin) < Tolerance.Default)
                    && handledPointLists.SelectMany(pList => pList).All(p => Math.Abs(p.Y - patch.VMax) >= Tolerance.Default))
                {
                    foreach (var uvPoint in uvPointsListsV)
                    {
                        for (var i = 0; i < uvPoint.Count; i++)
                        {
                            var p = uvPoint[i];
                            if (Math.Abs(p.Y - patch.VMax) < Tolerance.Default)
                            {
                                uvPoint[i] = new Point3D(p.X, patch.VMin, p.Z);
                            }
                        }
                    }
                }
                else if (handledPointLists.SelectMany(pList => pList).Any(p => Math.Abs(p.Y - patch.VMax) < Tolerance.Default)
                         && handledPointLists.SelectMany(pList => pList).All(p => Math.Abs(p.Y - patch.VMin) >= Tolerance.Default))
                {
                    foreach (var uvPoint in uvPointsListsV)
                    {
                        for (var i = 0; i < uvPoint.Count; i++)
                        {
                            var p = uvPoint[i];
                            if (Math.Abs(p.Y - patch.VMin) < Tolerance.Default)
                            {
                                uvPoint[i] = new Point3D(p.X, patch.VMax, p.Z);
                            }
                        }
                    }
                } // There are points at both borders of V.
                else if (handledPointLists.SelectMany(pList => pList).Any(p => Math.Abs(p.Y - patch.VMin) < Tolerance.Default)
                         && handledPointLists.SelectMany(pList => pList).Any(p => Math.Abs(p.Y - patch.VMax) < Tolerance.Default))
                {
                    // Make sure all points are at either VMin or VMax border
                    var uvPointsMin = new List<List<Point3D>>();
                    var uvPointsMax = new List<List<Point3D>>();
                    foreach (var uvPointList in uvPointsListsV)
                    {
                        if (uvPointList.All(uvPoint => Math.Abs(uvPoint.Y - patch.VMin) < Tolerance.Default))
                        {
                            uvPointsMin.Add(uvPointList);
                        }
                        else if (uvPointList.All(uvPoint => Math.Abs(uvPoint.Y - patch.VMax) < Tolerance.Default))
                        {
                            uvPointsMax.Add(uvPointList);
                        }
                    }

                    // As for U, an exact pair on VMin moves the second list to VMax, and an exact
                    // pair on VMax moves the first list to VMin.
                    if (uvPointsMin.Count == 2)
                    {
                        // The v-values must be identical for one of the lists
                        for (var i = 0; i < uvPointsMin[1].Count; i++)
                        {
                            var p = uvPointsMin[1][i];
                            uvPointsMin[1][i] = new Point3D(p.X, patch.VMax, p.Z);
                        }
                    }

                    if (uvPointsMax.Count == 2)
                    {
                        // The v-values must be identical for one of the lists
                        for (var i = 0; i < uvPointsMax[0].Count; i++)
                        {
                            var p = uvPointsMax[0][i];
                            uvPointsMax[0][i] = new Point3D(p.X, patch.VMin, p.Z);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the collapsed faces.
        /// </summary>
        /// <param name="removedFaces">Out: The faces which were removed due to being collapsed.</param>
        /// <param name="tolerance">The tolerance used to determine whether faces are collapsed or not.</param>
        /// <param name="markEqualEdges">Has no effect.</param>
        private void HandleCollapsedFaces(out List<Face> removedFaces, double tolerance, bool markEqualEdges = false)
        {
            // The list is created before the loop, so the caller receives an empty list rather
            // than null when no face is collapsed.
            removedFaces = new List<Face>();
            // Walks backwards so that removing face i does not shift the indices of faces not yet
            // visited.
            for (var i = _surface.Faces.Count - 1; i >= 0; i--)
            {
                var face = _surface.Faces[i];
                // The out value of IsCollapsed is discarded, and only the returned flag decides
                // whether the face is removed.
                if (face.IsCollapsed(tolerance, out _))
                {
                    // Remove the collapsed face. The curves will be deleted later.
                    RemoveFace(i, false);
                    // Faces are recorded in descending index order, the reverse of their order on
                    // the surface.
                    removedFaces.Add(face);
                }
            }
        }
    }
}
