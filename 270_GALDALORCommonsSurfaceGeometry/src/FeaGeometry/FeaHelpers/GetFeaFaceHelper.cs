/*
 * Splits a set of RefFaces into connected groups and turns each group into one FeaFace described
 * by a closed loop of FeaEdges. Grouping walks shared edges recursively and stops at edges that
 * the chosen FeaFaceBoundaryCriteria treats as boundaries. For each group, the boundary edges
 * (those touching at most one face of the group) are chained end to end and rotated to start off
 * the outer shell. Points are sampled from their curves, smooth hull neighbours are merged and
 * touching ends are snapped together. The loop is then checked, ordered, merged at
 * tangent-continuous corners, tagged for hull form, thinned and rounded to five decimals. Groups
 * that fail a check come back as Faulty FeaFaces with a reason. One list of snapped vertices is
 * shared by all groups of a GetFeaFaces call, so later faces reuse vertices chosen for earlier
 * ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Weldetec.Mathlib;



using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.RefGeometry;

namespace GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers
{
    /// <summary>
    /// Stateless helper; the only state passed between calls is the shared vertex list created in
    /// GetFeaFaces and threaded down to the snapping code.
    /// </summary>
    public static class GetFeaFaceHelper
    {
        /// <summary>
        /// Selects which edge test GetGroupedFaces uses to decide whether two neighbouring RefFaces
        /// stay in the same group.
        /// </summary>
        public enum FeaFaceBoundaryCriteria
        {
            /// <summary>
            /// Splits at the Y = 0 plane, at edges shared by exactly one outer shell face, at
            /// junctions of more than two faces and at edges whose two faces are not coplanar
            /// within a SortAngle tolerance.
            /// </summary>
            KnuckleAndRefFaceEdge,
            /// <summary>
            /// Splits unless both outer shell faces of the edge face the X axis alike; see
            /// IsOnHullFormTranverseSideKnuckle.
            /// </summary>
            HullFormTransverseSideKnuckle,
            /// <summary>
            /// Splits unless the edge joins two outer shell faces whose SortAngles differ from pi
            /// by at most 0.12.
            /// </summary>
            HullFormGeneralKnuckle,
            /// <summary>
            /// Merges only where IsHullGirderPartiallyIntersectingSlantedPlate returns true, so
            /// most RefFaces stay as separate groups.
            /// </summary>
            NoMergingRefFaces,
            /// <summary>
            /// Never splits, so each edge-connected part of the input becomes one group.
            /// </summary>
            AlwaysConnect
        }
        /// <summary>
        /// Each input RefFace ends up in exactly one group, in the order the faces are first met,
        /// and one FeaFace is built per group, so the result count equals the group count. Defaults
        /// keep inner faces flat and split at knuckles and RefFace edges.
        /// </summary>
        public static List<FeaFace> GetFeaFaces(IEnumerable<RefFace> refFaces, bool allowCurvedInnerFace = false, FeaFaceBoundaryCriteria criteria = FeaFaceBoundaryCriteria.KnuckleAndRefFaceEdge)
        {
            // Shared with every recursive GetGroupedFaces call; a face is added before recursing
            // from it, which stops the walk from revisiting it and keeps it out of any later
            // group.
            HashSet<RefFace> attachedFaces = new HashSet<RefFace>();
            List<IEnumerable<RefFace>> groups = new List<IEnumerable<RefFace>>();
            // Computed once over the whole input so SetIfEdgeIsOnHullform can match curve names
            // against every hull surface, not just those of the current group.
            List<string> hullSurfaceNames = GetHullSurfaces(refFaces);

            foreach (RefFace refFace in refFaces)
            {
                if (!attachedFaces.Contains(refFace))
                {
                    attachedFaces.Add(refFace);
                    // The seed face is marked attached before the walk so neighbours cannot pull
                    // it back into their own sublists.
                    IEnumerable<RefFace> groupedFaces = GetGroupedFaces(refFace, attachedFaces, refFaces, criteria);
                    // Each recursive call returns a list that starts with its own seed, which the
                    // caller has already added, so every non-seed face appears twice; Distinct
                    // removes those repeats while keeping walk order.
                    groupedFaces = groupedFaces.Distinct().ToList();
                    groups.Add(groupedFaces);
                }
            }

            List<FeaFace> feaFaces = new List<FeaFace>();
            // Holds vertices picked during end snapping; because it lives across all groups, a
            // later face snaps to the same vertex an earlier face chose when it lies within
            // tolerance.
            List<FeaPoint> combinedVerticesWithTol = new List<FeaPoint>();

            foreach (IEnumerable<RefFace> faceGroup in groups)
            {
                // The running count of built faces becomes the sequence number in the face name,
                // so names are unique per call.
                FeaFace feaFace = GetFeaFacesFromFaceGroup(faceGroup, feaFaces.Count, hullSurfaceNames, allowCurvedInnerFace, combinedVerticesWithTol);
                feaFaces.Add(feaFace);
            }
            return feaFaces;
            
        }


        /// <summary>
        /// Gets a list of all the unique hull surface names
        /// The name is taken from the surface of the first face of each RefFace
        /// </summary>
        /// <param name="refFaces"></param>
        /// <returns></returns>
        private static List<string> GetHullSurfaces(IEnumerable<RefFace> refFaces)
        {
            // Distinct names of outer shell surfaces, taken from the first Face of each RefFace
            // only; they feed the name-based fallback in SetIfEdgeIsOnHullform.
            List<string> hullSurfaceNames = new List<string>();
            foreach (var refFace in refFaces)
            {
                Surface surfaceObj = refFace.Faces.First().Surface;
                if (FeaGeometryHelper.IsFaceOnOuterShell(surfaceObj, true) && !hullSurfaceNames.Contains(surfaceObj.Name))
                    hullSurfaceNames.Add(surfaceObj.Name);
            }
            return hullSurfaceNames;
        }


        /// <summary>
        /// Depth-first flood fill over edge neighbours: Item1 of each neighbour tuple is the shared
        /// RefEdge and Item2 the RefFace across it. Only faces from the input set that are not yet
        /// attached are followed. The returned list contains repeats (see the Distinct in
        /// GetFeaFaces).
        /// </summary>
        private static IEnumerable<RefFace> GetGroupedFaces(RefFace initialFace, HashSet<RefFace> attachedFaces, IEnumerable<RefFace> refFaces, FeaFaceBoundaryCriteria criteria)
        {
            List<RefFace> groupedFaces = new List<RefFace> { initialFace };
                var neighbours = initialFace.FindNeighbourFacesByEdge();
                //Loop all the neighboring faces
                foreach (var neighbour in neighbours)
                {
                    // A null face, a face outside the input set or one already in some group is
                    // ignored, so grouping never leaves the caller's set.
                    if (neighbour.Item2 != null && refFaces.Contains(neighbour.Item2) && !attachedFaces.Contains(neighbour.Item2))
                    {
                        //Should not connect
                        bool shouldNotConnect = false;

                        switch (criteria)
                        {
                            case FeaFaceBoundaryCriteria.KnuckleAndRefFaceEdge:
                                shouldNotConnect = IsOnFeaFaceBoundary(neighbour.Item1);
                                break;
                            case FeaFaceBoundaryCriteria.HullFormTransverseSideKnuckle:
                                shouldNotConnect = IsOnHullFormTranverseSideKnuckle(neighbour.Item1);
                                break;
                            case FeaFaceBoundaryCriteria.HullFormGeneralKnuckle:
                                shouldNotConnect = IsOnHullFormGeneralKnuckle(neighbour.Item1);
                                break;
                            case FeaFaceBoundaryCriteria.NoMergingRefFaces:
                                // Inverted because the slanted-plate test returns true when the
                                // faces may join; any false result keeps them apart.
                                shouldNotConnect = !IsHullGirderPartiallyIntersectingSlantedPlate(initialFace, neighbour.Item1);
                                break;
                            case FeaFaceBoundaryCriteria.AlwaysConnect:
                                shouldNotConnect = false;
                                break;
                        }

                        // Attached is set before recursing so that cycles in the face graph, for
                        // example four faces around a shared vertex, do not loop forever.
                        if (!shouldNotConnect)
                        {
                            groupedFaces.Add(neighbour.Item2);
                            attachedFaces.Add(neighbour.Item2);
                            IEnumerable<RefFace> subGroupedRefFaces = GetGroupedFaces(neighbour.Item2, attachedFaces, refFaces, criteria);
                            groupedFaces.AddRange(subGroupedRefFaces);
                        }
                    }
                }

            return groupedFaces;
        }

        /// <summary>
        /// Face-level counterpart of GetGroupedFaces: follows FindNeighbourFaces and stops only
        /// where normals differ by more than the knuckle angle. As in GetGroupedFaces, the
        /// neighbour is added here and again as the head of the sublist, so results contain
        /// repeats.
        /// </summary>
        private static IEnumerable<Face> GetGroupedHullFaces(Face initialFace, HashSet<Face> attachedFaces)
        {
            List<Face> groupedFaces = new List<Face> { initialFace };
            var neighbours = initialFace.FindNeighbourFaces();
            //Loop all the neighboring faces
            foreach (var neighbour in neighbours)
            {
                if (neighbour != null && !attachedFaces.Contains(neighbour) && ! AreFacesKnuckled(neighbour, initialFace))
                {
                    groupedFaces.Add(neighbour);
                    attachedFaces.Add(neighbour);
                    IEnumerable<Face> subGroupedRefFaces = GetGroupedHullFaces(neighbour, attachedFaces);
                    groupedFaces.AddRange(subGroupedRefFaces);
                }
            }
            return groupedFaces;
        }

        /// <summary>
        /// The angle between the two surface normals is symmetric, so argument order does not
        /// matter; any angle above 30, as returned by Vector3D.AngleBetween, counts as a knuckle.
        /// </summary>
        private static bool AreFacesKnuckled(Face initialFace, Face neighbour)
        {
            //Create normal
            Vector3D normalInitialFace = initialFace.GetSurfaceNormal(false);
            Vector3D normalCandidate = neighbour.GetSurfaceNormal(false);

            double det = Vector3D.AngleBetween(normalInitialFace, normalCandidate);
            return det > 30;
        }
        
        /// <summary>
        /// Turns one face group into a FeaFace. Every failure returns a Faulty face with a reason
        /// instead of throwing, except the final case where a valid loop yields no connected edges.
        /// Checks run in order: edges found, loop closed, single loop.
        /// </summary>
        private static FeaFace GetFeaFacesFromFaceGroup(IEnumerable<RefFace> refFaces, int faceCount, List<string> hullSuraceNames, bool allowCurvedInnerFace, List<FeaPoint> combinedVerticesWithTol)
        {
            //FeaEdges per Face
            string name = "F" + faceCount.ToString() + "_" + refFaces.First().Faces[0].Name.Split('.')[0];
            // Type, watertightness and hull flag all come from the first RefFace only, so a group
            // is treated as hull form when its first face is on the outer shell.
            EnumFeaFaceType convertionType = EnumFeaFaceType.PlanePlate;

            bool isOnHullform = false;
            bool isWaterTight = refFaces.First().Faces.First().Surface.IsWaterTight;
            if (FeaGeometryHelper.IsFaceOnOuterShell(refFaces.First()))
            {
                convertionType = EnumFeaFaceType.InterpolateCurveNet;
                isOnHullform = true;
            }
            List<FeaEdge> edges = GetEdgeLoop(refFaces, combinedVerticesWithTol, isOnHullform);
            // GetEdgeLoop returns an empty list both when a boundary edge has no coedges and when
            // the edges cannot be chained into one ordered run.
            if (edges == null || edges.Count == 0)
            {
                string reason = "Edges for this faces are not identified.";
                convertionType = EnumFeaFaceType.Faulty;
                FeaFace f1 = new FeaFace(name, new List<FeaEdge> { }, refFaces.ToList(), convertionType, isOnHullform, isWaterTight, allowCurvedInnerFace);
                f1.SetFaceType(convertionType, reason);
                return f1;
            }
            if (!ValidateEdgeLoop(edges))
            {
                string reason = "Edges not forming a Loop";
                // Edges of length 0.001 or less are dropped so the partial chain stored on the
                // Faulty face skips them; the reason text changes only if such an edge existed.
                List<FeaEdge> edgesWithLength = edges.Where(x => x.Length > 0.001).ToList();
                if (edgesWithLength.Count < edges.Count)
                {
                    edges = edgesWithLength;
                    reason = "Edge shorter than 1mm found";
                }
                List<FeaEdge> feaEdgesT = GetConnectedRefCoEdges(edges).ToList().Select(x => x.Item1).ToList();
                convertionType = EnumFeaFaceType.Faulty;
                FeaFace f1 = new FeaFace(name, feaEdgesT, refFaces.ToList(), convertionType, isOnHullform, isWaterTight, allowCurvedInnerFace);
                f1.SetFaceType(convertionType, reason);
                return f1;
            }
            List<Tuple<FeaEdge, bool>> connectedFeaEdges = GetConnectedRefCoEdges(edges).ToList();
            // GetConnectedRefCoEdges adds nothing for a step where no unused edge touches the
            // current end, so a shorter result means some edges belong to a separate loop.
            if (connectedFeaEdges.Count() < edges.Count())
            {
                List<FeaEdge> feaEdgesT = connectedFeaEdges.Select(x => x.Item1).ToList();
                convertionType = EnumFeaFaceType.Faulty;
                string reason = "Edges form more than one loop";
                FeaFace f1 = new FeaFace(name, feaEdgesT, refFaces.ToList(), convertionType, isOnHullform, isWaterTight, allowCurvedInnerFace);
                f1.SetFaceType(convertionType, reason);
                return f1;
            }
            if (connectedFeaEdges.Count() > 0)
            {
                // The order of these steps matters: merging must precede hull tagging, since
                // tagging reads the combined RefCoEdges, and point thinning must precede rounding
                // so collinearity tests use unrounded points.
                List<FeaEdge> smoothEdges = GetSmoothEdges(connectedFeaEdges, combinedVerticesWithTol);
                SetIfEdgeIsOnHullform(smoothEdges, hullSuraceNames);
                CleanPointsOnEdge(smoothEdges);
                SetCurpointCoordinatesAccuracy(smoothEdges, 5);
                return new FeaFace(name, smoothEdges, refFaces.ToList(), convertionType, isOnHullform, isWaterTight, allowCurvedInnerFace);
            }
            
            else
                throw new Exception("FeaFace is not correctly generated on face: " + name);
        }

        /// <summary>
        /// Checks in order: an intersection surface of a coedge curve on the outer shell, then a
        /// coedge face on the outer shell, then, for edges with a single coedge, a curve name
        /// containing "_" + hull surface name + "_". When that last name test fails, the flag is
        /// left as it was.
        /// </summary>
        private static void SetIfEdgeIsOnHullform(List<FeaEdge> edges, List<string> hullSurfaceNames)
        {
            foreach (FeaEdge edge in edges)
            {
                //If any of the curve's intersecting surfaces is on the outer shell
                //Most cases the below check should be true
                if (edge.RefCoEdges.Any(x => IsRefCoEdgeOnHullform(x)))
                {
                    edge.SetIsOnHullForm(true);
                }
                //If any of the coedge faces is on the outer shell
                else if (edge.RefCoEdges.Any(x => FeaGeometryHelper.IsFaceOnOuterShell(x.SurfaceFace)))
                {
                    edge.SetIsOnHullForm(true);
                }
                //Only if the edge is attached to one other face
                else if (edge.RefCoEdges.Count() == 1)
                {
                    if (hullSurfaceNames.Any(x => edge.RefCoEdges.First().Edge.Curve.Name.Contains("_" + x + "_")))
                    {
                        edge.SetIsOnHullForm(true);
                    }
                }
                else
                    edge.SetIsOnHullForm(false);
            }

        }

        /// <summary>
        /// True when any intersection entry of the coedge curve lies on an outer shell surface; a
        /// curve without intersection entries counts as not on the hull.
        /// </summary>
        private static bool IsRefCoEdgeOnHullform(RefCoEdge rcEdge)
        {
            var intersectionEntries = rcEdge.Edge.Curve.IntersectionEntries;
            if (intersectionEntries != null)
            {
                bool isOnHullform = intersectionEntries.Any(x => FeaGeometryHelper.IsFaceOnOuterShell(x.Face.Surface, true));
                return isOnHullform;
            }
            return false;
        }



        /// <summary>
        /// Thins each edge's points. Hull edges are tested for straightness with the default
        /// tolerance, other edges with 3. A straight edge with more than two points keeps only its
        /// ends. Otherwise edges with more than five points keep the first three and last two and
        /// drop inner points whose five-point window is collinear. Example with 8 points: keep 0,
        /// 1, 2, test 3, 4 and 5 on windows 1–5, 2–6 and 3–7, keep 6, 7. Edges with five points or
        /// fewer are left as they are.
        /// </summary>
        private static void CleanPointsOnEdge(List<FeaEdge> edges)
        {
            foreach (var edge in edges)
            {

                List<FeaPoint> oldPoints = edge.FeaPoints;
                List<FeaPoint> newPoints = new List<FeaPoint>();
                double tol = Tolerance.Default;
                if (!edge.IsOnHullForm)
                    tol = 3;
                if (edge.FeaPoints.Count > 2 && edge.IsStraight(tol))
                {
                    newPoints.Add(oldPoints.First());
                    newPoints.Add(oldPoints.Last());
                }
                else
                {
                    if (oldPoints.Count > 5)
                    {
                        newPoints.Add(oldPoints[0]);
                        newPoints.Add(oldPoints[1]);
                        newPoints.Add(oldPoints[2]);
                        // The loop stops two before the end so that index i + 2 stays in range for
                        // every window.
                        for (int i = 3; i < oldPoints.Count - 2; i++)
                        {
                            if (!FeaGeometryHelper.ArePointsOnSameLine(new List<FeaPoint> { oldPoints[i - 2], oldPoints[i - 1], oldPoints[i], oldPoints[i + 1], oldPoints[i + 2] }))
                            {
                                newPoints.Add(oldPoints[i]);
                            }
                        }
                        newPoints.Add(oldPoints[oldPoints.Count - 2]);
                        newPoints.Add(oldPoints.Last());
                    }
                    else
                    {

                        newPoints = oldPoints;
                    }
                }

                edge.SetFeaPoints(newPoints);
            }
        }

        /// <summary>
        /// Rounds every point coordinate to the given number of decimal places in place, for
        /// example 1.2345678 to 1.23457 with accuracy 5.
        /// </summary>
        private static void SetCurpointCoordinatesAccuracy(IEnumerable<FeaEdge> edges, int accuracy)
        {
            foreach (var edge in edges)
            {
                foreach (var pnt in edge.FeaPoints)
                {
                    var x = Math.Round(pnt.X, accuracy);
                    var y = Math.Round(pnt.Y, accuracy);
                    var z = Math.Round(pnt.Z, accuracy);
                    var npnt = new Point3D(x, y, z);
                    pnt.SetPoint3D(npnt, false);
                }
                // The edge's JsCode is cleared after its points are moved.
                edge.SetJsCode("");
            }
        }


        /// <summary>
        /// Identifies the ordered connected edges in a loop
        /// can traverse an unordered disconnected list of edges and derive a ordered connected edge list (looped)
        /// </summary>
        /// <param name="edges"></param>
        /// <returns></returns>
        private static IEnumerable<Tuple<FeaEdge, bool>> GetConnectedRefCoEdges(IEnumerable<FeaEdge> edges)
        {

            List<FeaEdge> feaEdges = new List<FeaEdge>();
            List<bool> doFlip = new List<bool>();
            FeaEdge refFeaEdge = edges.First();
            FeaPoint refVertex = refFeaEdge.FeaPoints.First();
            Vector3D refTan = refFeaEdge.GetStartDirection();
            var len = edges.Count();
            for (int i = 0; i < len; i++)
            {
                //See if any of the non-processed edge starting points connects to the refVertex.
                var connectedFeaEdges = edges.Where(x => refVertex.IsSameFeaPoint(x.FeaPoints.First(), 0.001) && !feaEdges.Contains(x)).ToList();
                if (connectedFeaEdges.Count > 0)
                {
                    var connectedFeaEdge = connectedFeaEdges.First();
                    var startTan = connectedFeaEdge.GetStartDirection();
                    // On the first pass this compares the first edge's start tangent with itself
                    // and is always true; the entry is corrected once the loop has closed.
                    var isContinous = IsContinous(startTan, refTan);
                    feaEdges.Add(connectedFeaEdge);
                    doFlip.Add(isContinous);

                    refVertex = connectedFeaEdge.FeaPoints.Last();
                    refTan = connectedFeaEdge.GetEndDirection();
                }
                else
                {
                    //if none of the starting points are connected to the refVertex
                    //check the ending points.
                    var connectedFeaEdges2 = edges.Where(x => refVertex.IsSameFeaPoint(x.FeaPoints.Last(), 0.001) && !feaEdges.Contains(x)).ToList();
                    // An edge joined at its end is walked backwards, so the next reference vertex
                    // is its first point and the outgoing tangent is taken from its start.
                    if (connectedFeaEdges2.Count > 0)
                    {
                        var connectedFeaEdge2 = connectedFeaEdges2.First();
                        var endTan = connectedFeaEdge2.GetEndDirection();
                        bool cont = IsContinous(endTan, refTan);
                        feaEdges.Add(connectedFeaEdge2);
                        doFlip.Add(cont);

                        refVertex = connectedFeaEdge2.FeaPoints.First();
                        refTan = connectedFeaEdge2.GetStartDirection();
                    }
                }
            }

            // Closes the loop: the first edge's flag is reset by comparing its start tangent with
            // the last edge's outgoing tangent, so the start corner is judged like every other
            // corner.
            var endTan1 = refFeaEdge.GetStartDirection();
            if (!IsContinous(endTan1, refTan))
                doFlip[0] = false;


            // Zip pairs edges and flags one to one; the two lists always grow together, so nothing
            // is dropped.
            return feaEdges.Zip(doFlip, (a, b) => Tuple.Create(a, b)).ToList();

        }

        /// <summary>
        /// Returns the FeaPoints from the RefCoEdge
        /// constructs curvePoints using RefCoEdge.Edges.Curve.CurvePoints and then gets the fea points
        /// This is done to get the curves continuous curves, else the edges are always connected to the outershell
        /// instead of the nearest curve
        /// </summary>
        /// <param name="refCoEdge"></param>
        /// <returns></returns>
        private static List<FeaPoint> GetFeaPointsFromRefCoEdge(RefCoEdge refCoEdge)
        {
            // The two edge vertices always come first and last; curve points and sampled midpoints
            // are only inserted before the last entry, which keeps the ends fixed.
            List<FeaPoint> feaPoints = new List<FeaPoint>();
            Curve refCoEdgeOrderedCurve = new Curve();
            // Works on a copy so that inserting the vertices into the curve does not change the
            // shared edge curve.
            refCoEdgeOrderedCurve.CopyFrom(refCoEdge.Edge.Curve);

            double tol = 0.001;
            CurvePoint first = refCoEdge.Edge.Vertex1.Point;
            CurvePoint last = refCoEdge.Edge.Vertex2.Point;
            feaPoints.Add(new FeaPoint(first));
            feaPoints.Add(new FeaPoint(last));
            InsertCurvePointOnCurveIfNotExisting(refCoEdgeOrderedCurve, first, tol);
            InsertCurvePointOnCurveIfNotExisting(refCoEdgeOrderedCurve, last, tol);
            int firstIndex = GetClosestPointIndexFromCurve(refCoEdgeOrderedCurve, first);
            int lastIndex = GetClosestPointIndexFromCurve(refCoEdgeOrderedCurve, last);
            //Insert curvepoints in between feapoints, if there are any curvepoints inbetween the edges
            if (Math.Abs(firstIndex - lastIndex) > 1)
            {
                int start = Math.Min(firstIndex, lastIndex) + 1;
                int count = Math.Abs(firstIndex - lastIndex) - 1;
                if (lastIndex == Math.Min(firstIndex, lastIndex))
                    feaPoints.Reverse();
                refCoEdgeOrderedCurve.CurvePoints.GetRange(start, count).ForEach(x => { feaPoints.Insert(feaPoints.Count - 1, new FeaPoint(x)); });
            }

            //Insert intermediate points if the curve is not straight and only the two end points exist
            if (!refCoEdgeOrderedCurve.IsStraight(false) && feaPoints.Count == 2 && feaPoints.First().DistanceTo(feaPoints.Last()) > 0.01)
            {
                double startT;
                double endT;
                if (refCoEdgeOrderedCurve.TryGetRelativeTAtPoint(feaPoints.First().Point3D, out startT))
                {
                    if (refCoEdgeOrderedCurve.TryGetRelativeTAtPoint(feaPoints.Last().Point3D, out endT))
                    {
                        double points = 3;
                        for (int i = 1; i < points; i++)
                        {
                            double t = startT + ((endT - startT) / points) * i;
                            FeaPoint middlePoint = new FeaPoint(refCoEdgeOrderedCurve.GetPointAtT(t));
                            if (!FeaGeometryHelper.ArePointsOnSameLine(new List<FeaPoint> { feaPoints.First(), middlePoint, feaPoints.Last() }))
                            {
                                feaPoints.Insert(feaPoints.Count - 1, middlePoint);
                            }
                        }
                    }
                }
            }


            return feaPoints;
        }

        /// <summary>
        /// A point already within tol of an existing curve point is not inserted again, so repeated
        /// calls leave the curve unchanged.
        /// </summary>
        private static void InsertCurvePointOnCurveIfNotExisting(Curve curve, CurvePoint pnt, double tol)
        {
            if (!curve.CurvePoints.Any(x => x.DistanceTo(pnt) < tol))
            {
                CurvePoint point = new CurvePoint(pnt);

                curve.InsertCurvePointCloseToCurve(point, false);
            }
        }
        /// <summary>
        /// Returns the index of the curve point with the smallest squared distance; if no point is
        /// closer than a squared distance of 1E+6, that is a distance of 1000, index 0 is returned.
        /// </summary>
        private static int GetClosestPointIndexFromCurve(Curve curve, CurvePoint pnt)
        {
            int i = 0;
            double dist = 1E+6;
            for (int j = 0; j < curve.CurvePoints.Count; j++)
            {
                double d = curve.CurvePoints[j].DistanceToSquared(pnt);
                if (d < dist)
                {
                    i = j;
                    dist = d;
                }
            }
            return i;
        }
      


        /// <summary>
        /// True when the normalised directions are parallel or exactly opposite, within a squared
        /// length of 1e-9, and false for any other angle. Example: (1,0,0) and (-1,0,0) sum to zero
        /// and return true, while (1,0,0) and (0,1,0) return false.
        /// </summary>
        private static bool IsContinous(Vector3D v1, Vector3D v2)
        {
            var v1n = v1.Normalized();
            var v2n = v2.Normalized();
            var ad = v1n + v2n;
            if (!(ad.LengthSquared < 1e-9))
            {
                var sd = v1n - v2n;
                return sd.LengthSquared < 1e-9;
            }
            return true;
        }

        /// <summary>
        /// Merges runs of tangent-continuous edges into single FeaEdges and starts a new one at
        /// each corner. Short edges at a corner are still merged when AreCurvesTailHeadSmooth holds
        /// within 3. Example with flags [T, F, T, F] and long edges: the walk starts at index 1 and
        /// visits 1, 2, 3, 0, producing {1, 2} and {3, 0}.
        /// </summary>
        private static List<FeaEdge> GetSmoothEdges(List<Tuple<FeaEdge, bool>> connectedEdges, List<FeaPoint> combinedVerticesWithTol)
        {
            List<FeaEdge> smoothEdges = new List<FeaEdge>();
            var tupleList = connectedEdges.ToList();
            int startingIndex = 0;

            //Reorder, so that tupleList always starts with a flip edge and has
            // a length is greater than the minimum edge length
            for (int i = 0; i < tupleList.Count; i++)
            {
                // Starting at a long edge that begins at a corner stops a run from being split
                // across the wrap-around; if no edge qualifies, index 0 is used.
                if (!tupleList[i].Item2 && (tupleList[i].Item1.Length > Tolerance.FeaFaceMinimumEdgeLength))
                {
                    startingIndex = i;
                    break;
                }
            }
            List<FeaEdge> combinedFeaEdges = new List<FeaEdge>();
            for (int i = 0; i < tupleList.Count; i++)

            {
                int index = i + startingIndex;
                // Wraps the rotated index back to the start of the list.
                if (index > tupleList.Count - 1)
                    index = index - tupleList.Count;
                var tuple = tupleList[index];
                // The first visited edge always opens a group, whatever its flag.
                if (tuple.Item2 || i == 0)
                {
                    combinedFeaEdges.Add(tuple.Item1);

                }
                else
                {
                    bool override_transition_curvature = false;
                    double override_transition_curvature_angle = 3.0;
                    // Smoothness is checked against the last edge of the current group, not the
                    // merged group as a whole.
                    if (tuple.Item1.Length < Tolerance.FeaFaceMinimumEdgeLength || combinedFeaEdges.Last().Length < Tolerance.FeaFaceMinimumEdgeLength)
                    {
                        override_transition_curvature = FeaGeometryHelper.AreCurvesTailHeadSmooth(combinedFeaEdges.Last(), tuple.Item1, override_transition_curvature_angle);
                    }
                    if (override_transition_curvature)
                    {
                        combinedFeaEdges.Add(tuple.Item1);
                    }
                    else
                    {
                        if (combinedFeaEdges.Count > 0)
                        {
                            smoothEdges.Add(CombineFeaEdges(combinedFeaEdges, combinedVerticesWithTol));
                            combinedFeaEdges = new List<FeaEdge> { tuple.Item1 };
                        }
                    }


                }


                // The last group is flushed after the final edge, so every input edge ends up in
                // exactly one returned edge.
                if (i == tupleList.Count - 1)
                {
                    smoothEdges.Add(CombineFeaEdges(combinedFeaEdges, combinedVerticesWithTol));
                }
            }
            return smoothEdges;
        }

        /// <summary>
        /// It combines a list of feaedges, where the edges are not continous as one FeaEdge.
        /// we return the first FEaEdge with its subsequent points
        /// assumes that, the edges in the list, are connected.
        /// </summary>
        /// <param name="edges"></param>
        /// <returns></returns>
        private static FeaEdge CombineFeaEdges(List<FeaEdge> edges, List<FeaPoint> combinedVerticesWithTol)
        {
            List<FeaPoint> features = new List<FeaPoint>();
            List<RefCoEdge> refCoEdges = new List<RefCoEdge>();
            features.AddRange(edges.First().FeaPoints);
            refCoEdges.AddRange(edges.First().RefCoEdges);
            for (int i = 1; i < edges.Count; i++)
            {
                var otherFeaEdgePoints = edges[i].FeaPoints;

                SetFeaPointsListHeadBitesTail(features, otherFeaEdgePoints, combinedVerticesWithTol, 0.001, false);
                features.AddRange(otherFeaEdgePoints.GetRange(1, otherFeaEdgePoints.Count - 1));
                refCoEdges.AddRange(edges[i].RefCoEdges);
            }
            FeaEdge newFeaEdge = new FeaEdge(features, EnumFeaCurveType.Undefined);
            newFeaEdge.SetRefCoEdges(refCoEdges);


            return newFeaEdge;
        }




        /// <summary>
        /// Orients and snaps the tail of edgeA to the head of edgeB in place, then resets both
        /// edges' name and code since their points may have changed.
        /// </summary>
        private static void SetFeaEdgesHeadBitesTail(FeaEdge edgeA, FeaEdge edgeB, double tol, List<FeaPoint> combinedVerticesWithTol)
        {
            var pntsA = edgeA.FeaPoints;
            var pntsB = edgeB.FeaPoints;
            SetFeaPointsListHeadBitesTail(pntsA, pntsB, combinedVerticesWithTol, tol, true);
            edgeA.ResetNameAndCode();
            edgeB.ResetNameAndCode();
        }

        /// <summary>
        /// Make pntsB head bite pntsA tail or visaversa if it's close enough
        /// Often takes care of 1 mm gaps
        /// </summary>
        /// <param name="pntsA"></param>
        /// <param name="pntsB"></param>
        public static void SetFeaPointsListHeadBitesTail(List<FeaPoint> pntsA, List<FeaPoint> pntsB, List<FeaPoint> combinedVerticesWithTol, double tol = 0.001, bool resetOverlappingPnt = false)
        {
            double tolRatio = 0.005;
            var lenA = pntsA.First().DistanceTo(pntsA.Last());
            var lenB = pntsB.First().DistanceTo(pntsB.Last());
            // For very short chords the match tolerance drops to half the shorter one so both ends
            // of a tiny edge cannot match. Example: chords 0.0008 and 2 with tol 0.001 give tol
            // 0.0004.
            if (lenA < tol || lenB < tol)
                tol = Math.Min(lenA, lenB) / 2;
            // If none of the three cases matches, the lists are assumed to already run tail to
            // head and are left unchanged.
            if (pntsB.First().IsSameFeaPoint(pntsA.First(), tol))
            {
                pntsA.Reverse();
            }
            else if (pntsB.Last().IsSameFeaPoint(pntsA.Last(), tol))
            {
                pntsB.Reverse();
            }
            else if (pntsB.Last().IsSameFeaPoint(pntsA.First(), tol))
            {
                pntsB.Reverse();
                pntsA.Reverse();
            }



            // Snapping only runs when asked for and the two ends are more than 0.005 apart.
            if (resetOverlappingPnt && !pntsB.First().IsSameFeaPoint(pntsA.Last(), tolRatio))
            {
                //Get all pnts contained in tolerance
                var headBitesTap = combinedVerticesWithTol.Where(x => x.IsSameFeaPoint(pntsA.Last(), tol) || x.IsSameFeaPoint(pntsB.First(), tol)).ToList();
                List<FeaPoint> commonVertices = new List<FeaPoint> { pntsA.Last(), pntsB.First() };
                List<FeaPoint> commonPointsAtHullform = commonVertices.Where(x => Math.Abs(x.Z) < Tolerance.Snap).ToList();
                List<FeaPoint> commonPointsNotAtHullform = commonVertices.Where(x => Math.Abs(x.Z) >= Tolerance.Snap).ToList();

                // If exactly one end lies within Snap of Z = 0, both ends move to that one.
                if (commonPointsAtHullform.Count > 0 && commonPointsNotAtHullform.Count > 0)
                {
                    FeaPoint mutualVertice = commonPointsAtHullform.First();
                    pntsA.Last().SetPoint3D(mutualVertice.Point3D, false);
                    pntsB.First().SetPoint3D(mutualVertice.Point3D, false);
                }

                else if (headBitesTap.Count > 0)
                {
                    FeaPoint mutualVertice = headBitesTap.First();
                    pntsA.Last().SetPoint3D(mutualVertice.Point3D, false);
                    pntsB.First().SetPoint3D(mutualVertice.Point3D, false);
                }
                else
                {
                    // With no stored vertex, the end that lies less in line with its own chord is
                    // moved. ang1 is the angle at A's start between A's chord and the direction to
                    // B's head; ang2 is the angle at B's end between B's reversed chord and the
                    // direction to A's tail. The end that was kept is stored for later snaps.
                    var dirA = pntsA.Last().Point3D - pntsA.First().Point3D;
                    var dirB = pntsB.First().Point3D - pntsA.First().Point3D;
                    var dirC = pntsB.First().Point3D - pntsB.Last().Point3D;
                    var dirD = pntsA.Last().Point3D - pntsB.Last().Point3D;

                    var ang1 = Vector3D.AngleBetween(dirA, dirB);
                    var ang2 = Vector3D.AngleBetween(dirC, dirD);
                    if (ang1 < ang2)
                    {
                        pntsA.Last().SetPoint3D(pntsB.First().Point3D, false);
                        combinedVerticesWithTol.Add(pntsB.First());
                    }
                    else
                    {
                        pntsB.First().SetPoint3D(pntsA.Last().Point3D, false);
                        combinedVerticesWithTol.Add(pntsA.Last());
                    }


                }
            }
        }

        /// <summary>
        /// An edgeloop is a number of FeaEdges that follows each other and forms a closed loop 
        /// where it is structured such that the first edge is not on the hullline
        /// </summary>
        /// <param name="faces"></param>
        /// <param name="combinedVerticesWithTol"></param>
        /// <param name="isOnHullform"></param>
        /// <returns></returns>
        private static List<FeaEdge> GetEdgeLoop(IEnumerable<RefFace> faces, List<FeaPoint> combinedVerticesWithTol, bool isOnHullform)
        {
            List<FeaEdge> feaEdges = new List<FeaEdge>();

            double tol = 0.01;

            List<RefEdge> surfaceFaceBoundaryEdges = new List<RefEdge>();
            foreach (RefFace refFace in faces)
            {
                foreach (var refEdge in refFace.RefEdges)
                {
                    // An edge counts as boundary when it touches at most one face of the group;
                    // edges shared by two group faces are inner seams and are dropped.
                    if (refEdge.Faces.Where(x => faces.Contains(x)).Count() <= 1 && !surfaceFaceBoundaryEdges.Contains(refEdge))
                        surfaceFaceBoundaryEdges.Add(refEdge);
                }
            }

            //Return if there are NO edges associated to elements
            if (surfaceFaceBoundaryEdges.Any(x => x.CoEdges.Count() == 0))
                return feaEdges;

            // The first coedge of each boundary edge represents that edge in the loop.
            var refEdges = surfaceFaceBoundaryEdges.Distinct().Select(x => x.CoEdges.First()).ToList();

            // For planar inner groups, shell edges whose ends are off the face plane are dropped
            // before ordering.
            if (!isOnHullform
                && faces.All(x => x.IsPlane))
            {
                refEdges = RemoveOutOfPlaneEdgesOnShell(refEdges, faces.First());
            }


            //Only connect with one contour or equally
            List<RefCoEdge> orderedEdges = GetOrderedRefCoEdges(refEdges, tol);
            // A broken or partial chain means the boundary is not one clean loop, so an empty list
            // is returned.
            if (orderedEdges.Count != refEdges.Count)
                return feaEdges;

            // Rotating to a non-shell edge makes runs of hull edges contiguous, so
            // ConnectEndsAndCombineAdjacentHullEdges can merge them without a break at the list's
            // start.
            int edgeIndex = GetFirstEdgeIndexNotOnShell(orderedEdges);
            feaEdges = ConnectEndsAndCombineAdjacentHullEdges(
                GetShuffleEdgesFromIndex(orderedEdges, edgeIndex), tol, combinedVerticesWithTol);

            foreach (FeaEdge edge in feaEdges)
            {
                // Dense edges with an average spacing below 0.1 and more than 15 points are
                // reduced to 15. Example: length 1 with 20 points gives 0.05, so it is reduced.
                if (edge.Length / edge.FeaPoints.Count < 0.1 && edge.FeaPoints.Count > 15)
                {
                    edge.ReduceFeaPointsNo(15);
                }
            }

            // Closes the loop by orienting and snapping the last edge's tail to the first edge's
            // head.
            SetFeaEdgesHeadBitesTail(feaEdges.Last(), feaEdges.First(), tol, combinedVerticesWithTol);

            return feaEdges;
        }

        /// <summary>
        /// Keeps every edge off the outer shell; a shell edge is kept only if both its end points
        /// are within FeaFaceMinimumEdgeLength of the first face's plane. Squared distances are
        /// compared with tol squared. When no plane can be made, all edges are kept.
        /// </summary>
        private static List<RefCoEdge> RemoveOutOfPlaneEdgesOnShell(List<RefCoEdge> refEdges, RefFace face)
        {
            double tol = Tolerance.FeaFaceMinimumEdgeLength;

            PlaneObject plane = face.Faces.First().CreatePlane(true);
            if (plane == null)
                return refEdges;
            List<RefCoEdge> newEdges = new List<RefCoEdge>();
            foreach (var refEdge in refEdges)
            {
                if (refEdge.IsOnOuterShell())
                {
                    var points = refEdge.GetCurvePoints();
                    if (plane.DistanceToSquared(points.First().Point3D) > tol * tol || plane.DistanceToSquared(points.Last().Point3D) > tol * tol)
                        continue;
                }
                newEdges.Add(refEdge);
            }
            return newEdges;

        }


        /// <summary>
        /// returns a list of RefCoEdge that are sorted/ordered from starting edge to ending edge.
        /// </summary>
        /// <param name="edges"></param>
        /// <returns></returns>
        private static List<RefCoEdge> GetOrderedRefCoEdges(List<RefCoEdge> edges, double tol)
        {
            List<RefCoEdge> orderedEdges = new List<RefCoEdge>();
            var refPointA = new CurvePoint();
            for (int i = 0; i < edges.Count; i++)
            {
                var curvePoints = edges[i].GetCurvePoints();
                if (curvePoints.Count < 2)
                    continue;
                if (orderedEdges.Count == 0)
                {
                    orderedEdges.Add(edges[i]);
                    refPointA = curvePoints.Last();
                }
                //Find the connecting RefEdge
                RefCoEdge connectingEdge = edges[0];
                double dist = tol;
                bool isConnected = true;
                foreach (RefCoEdge refEdge in edges)
                {
                    if (!orderedEdges.Contains(refEdge))
                    {
                        var refEdgeCurvePoints = refEdge.GetCurvePoints();
                        if (refEdgeCurvePoints.Count < 2)
                            continue;
                        double refLen = refEdgeCurvePoints.First().DistanceTo(refPointA);
                        double refLen2 = refEdgeCurvePoints.Last().DistanceTo(refPointA);
                        if (refLen < dist)
                        {
                            connectingEdge = refEdge;
                            dist = refLen;
                            isConnected = false;
                        }

                        // Checked after the start match with the updated distance, so the end
                        // match wins only when it is strictly closer.
                        if (refLen2 < dist)
                        {
                            connectingEdge = refEdge;
                            dist = refLen2;
                            isConnected = true;
                        }
                    }
                }
                // Stops once every edge is placed; the seed step and a match can happen in the
                // same pass, so fewer passes than edges may be needed.
                if (orderedEdges.Count == edges.Count)
                    break;
                // When no candidate is closer than tol the chain is broken and the partial chain
                // is returned; the caller then stops because the counts do not match.
                if (dist == tol && orderedEdges.Count != edges.Count)
                    return orderedEdges;
                orderedEdges.Add(connectingEdge);
                if (isConnected)
                    refPointA = connectingEdge.GetCurvePoints().First();
                else
                    refPointA = connectingEdge.GetCurvePoints().Last();
            }

            return orderedEdges;
        }




        /// <summary>
        /// Returns the index of the first edge not on the outer shell. If all are on the shell, it
        /// returns the edge after the first turn above 45 between the last segment of one edge and
        /// the first segment of the next, or 0 if there is no such turn. Ordered edges always have
        /// at least two curve points, so the segment indexing is in range.
        /// </summary>
        private static int GetFirstEdgeIndexNotOnShell(List<RefCoEdge> edges)
        {
            int edgeIndex = edges.FindIndex(x => !FeaGeometryHelper.IsRefCoEdgeOnOuterShell(x));
            if (edgeIndex == -1)
            {
                edgeIndex = 0;
                for (int i = 0; i < edges.Count - 1; i++)
                {
                    var curvePointsA = edges[i].GetCurvePoints();
                    var curvePointsB = edges[i + 1].GetCurvePoints();
                    var vecA = curvePointsA[curvePointsA.Count - 1].Point3D - curvePointsA[curvePointsA.Count - 2].Point3D;
                    var vecB = curvePointsB[1].Point3D - curvePointsB[0].Point3D;
                    if (Vector3D.AngleBetween(vecA, vecB) > 45)
                    {
                        edgeIndex = i + 1;
                        break;
                    }

                }
            }
            return edgeIndex;
        }


        /// <summary>
        /// Returns a shifted list, given the index was in the middle of the original list
        /// </summary>
        /// <param name="edges"></param>
        /// <param name="startingIndex"></param>
        /// <returns></returns>
        private static List<RefCoEdge> GetShuffleEdgesFromIndex(List<RefCoEdge> edges, int startingIndex)
        {
            List<RefCoEdge> shuffleEdges = new List<RefCoEdge>();
            for (int i = 0; i < edges.Count; i++)
            {
                int index = i + startingIndex;
                if (index >= edges.Count)
                    index = index - edges.Count;
                shuffleEdges.Add(edges[index]);
            }

            return shuffleEdges;
        }


        /// <summary>
        /// Creates FeaEdges from the shuffled edges, connects their ends and combines adjacent smooth hull edges
        /// </summary>
        /// <param name="shuffledEdges"></param>
        /// <param name="tol"></param>
        /// <param name="combinedVerticesWithTol"></param>
        /// <returns></returns>
        private static List<FeaEdge> ConnectEndsAndCombineAdjacentHullEdges(List<RefCoEdge> shuffledEdges, double tol, List<FeaPoint> combinedVerticesWithTol)
        {
            List<FeaEdge> returnEdges = new List<FeaEdge>();
            double tolRatio = 0.0005;
            bool wasOnHullFormAndEdgeList = false;
            foreach (RefCoEdge refEdge in shuffledEdges)
            {
                // Edges whose start and end are within 0.0005 are skipped, and they do not update
                // the hull flag of the previous edge.
                if (refEdge.GetStartPoint().Point3D.DistanceTo(refEdge.GetEndPoint().Point3D) < tolRatio)
                    continue;
                bool edgExcluded = false;

                // Hull membership looks at every coedge of the underlying edge, not just this one.
                bool isOnOutershell = refEdge.Edge.CoEdges.Any(x => FeaGeometryHelper.IsFaceOnOuterShell(x.SurfaceFace));

                FeaEdge feaEdge = new FeaEdge(GetFeaPointsFromRefCoEdge(refEdge),
                EnumFeaCurveType.ShapePreservingCubicSpline);
                feaEdge.SetRefCoEdges(refEdge.Edge.CoEdges);
                feaEdge.SetIsOnHullForm(isOnOutershell);
                if (returnEdges.Count > 0)
                {
                    // Snapping happens before the smoothness test, so the test sees the oriented,
                    // joined points.
                    SetFeaEdgesHeadBitesTail(returnEdges.Last(), feaEdge, tol, combinedVerticesWithTol);
                }
                if (isOnOutershell && returnEdges.Count is not 0 && wasOnHullFormAndEdgeList)
                {
                    if (FeaGeometryHelper.AreCurvesTailHeadSmooth(returnEdges.Last(), feaEdge, 15))
                    {
                        //Add all other curve points besides the first to the returned edge
                        var fePnts = feaEdge.FeaPoints;
                        // Starting at 1 skips the vertex shared with the previous edge's tail.
                        for (int i = 1; i < fePnts.Count; i++)
                        {
                            returnEdges.Last().FeaPoints.Add(fePnts[i]);
                        }

                        // At most nine of this edge's coedges are added to the merged edge.
                        returnEdges.Last().RefCoEdges.AddRange(refEdge.Edge.CoEdges.Take(9));
                        returnEdges.Last().ResetNameAndCode();
                        edgExcluded = true;
                    }
                }
                // Tracks the previous coedge, not the previous returned edge, so a chain of smooth
                // hull edges keeps merging into the same FeaEdge.
                wasOnHullFormAndEdgeList = isOnOutershell;

                if (!edgExcluded)
                {
                    returnEdges.Add(feaEdge);
                    edgExcluded = false;
                }
            }
            return returnEdges;
        }

        /// <summary>
        /// Closed-loop test: collects the two end points of each edge longer than 0.01 and requires
        /// each one to match exactly two collected points within 0.01, itself and one neighbour. A
        /// gap gives a count of 1 and three edges meeting give 3, and both fail. Edges of length
        /// 0.01 or less are ignored, so a loop made only of such edges passes.
        /// </summary>
        private static bool ValidateEdgeLoop(List<FeaEdge> edges)

        {
            if (edges == null || edges.Count == 0)
                return false;
            double tol = 0.01;
            List<FeaPoint> combinedPoints = new List<FeaPoint>();
            foreach (FeaEdge fEdge in edges)
            {
                if (fEdge.Length > tol)
                {
                    combinedPoints.Add(fEdge.FeaPoints.First());
                    combinedPoints.Add(fEdge.FeaPoints.Last());
                }
            }
            foreach (var pnt in combinedPoints)
            {
                if (combinedPoints.Where(x => x.IsSameFeaPoint(pnt, tol)).ToList().Count != 2)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks if an Edge3 is on the boundary of a FEA element
        /// </summary>
        /// <param name="refEdge"></param>
        /// <returns>Return true if the edge is on the FEA element boundary, false otherwise</returns>
        private static bool IsOnFeaFaceBoundary(RefEdge refEdge)
        {
            var planeY = new PlaneObject(EnumCoordinate.Y, 0.0);

            if (refEdge.Edges.First().IsInPlane(planeY, null) == EnumGeometryObjectComparisonResults.Equal)
                return true;

            if (refEdge.CoEdges.Count == 2)
            {
                var faces = new List<Face> { refEdge.CoEdges.First().SurfaceFace, refEdge.CoEdges.Last().SurfaceFace };
                int outerShells = faces.Where(x => FeaGeometryHelper.IsFaceOnOuterShell(x)).Count();
                double angleTol = 0.01;
                if (outerShells == 1)
                    return true;
                if (outerShells == 2)
                    angleTol = 0.5;
                if (Math.Abs(Math.PI - Math.Abs(refEdge.CoEdges[0].SortAngle - refEdge.CoEdges[1].SortAngle)) > angleTol)
                {
                    return true;
                }
            }
            else if (refEdge.CoEdges.Count > 2)
                return true;

            return false;
        }

        /// <summary>
        /// With exactly two outer shell faces, the edge is a boundary when exactly one normal is
        /// more than 15 from +X, or exactly one is more than 15 from -X. Any other number of shell
        /// faces always splits. Since ^ binds tighter than ||, each XOR pair is evaluated before
        /// the OR.
        /// </summary>
        private static bool IsOnHullFormTranverseSideKnuckle(RefEdge refEdge)
        {
            List<Face> faces = new List<Face>();
            int angTol = 15;
            foreach (RefCoEdge coEdge in refEdge.CoEdges)
            {
                Face face = coEdge.SurfaceFace;
                if (FeaGeometryHelper.IsFaceOnOuterShell(face))
                    faces.Add(face);
            }

            if (faces.Count == 2)
            {
                var normal1 = faces.First().GetSurfaceNormal(false);
                var normal2 = faces.Last().GetSurfaceNormal(false);
                Vector3D x1 = new Vector3D(1, 0, 0);
                Vector3D x2 = new Vector3D(-1, 0, 0);
                double angle1_1 = Vector3D.AngleBetween(normal1, x1);
                double angle2_1 = Vector3D.AngleBetween(normal2, x1);
                double angle1_2 = Vector3D.AngleBetween(normal1, x2);
                double angle2_2 = Vector3D.AngleBetween(normal2, x2);

                if ((angle1_1 > angTol) ^ (angle2_1 > angTol) || (angle1_2 > angTol) ^ (angle2_2 > angTol))
                {
                    return true;
                }
                return false;
            }
            return true;

        }


        /// <summary>
        /// Checks if the edge is a knuckle between two outer shell faces
        /// </summary>
        /// <param name="refEdge"></param>
        /// <returns></returns>
        private static bool IsOnHullFormGeneralKnuckle(RefEdge refEdge)
        {
            List<Face> faces = new List<Face>();
            List<RefCoEdge> coEdges = new List<RefCoEdge>();
            double angTol = 0.12;
            foreach (RefCoEdge coEdge in refEdge.CoEdges)
            {
                Face face = coEdge.SurfaceFace;
                if (FeaGeometryHelper.IsFaceOnOuterShell(face))
                {
                    coEdges.Add(coEdge);
                    faces.Add(face);
                }
            }

            if (faces.Count == 2)
            {
                if (Math.Abs(Math.PI - Math.Abs(coEdges[0].SortAngle - coEdges[1].SortAngle)) > angTol)
                    return true;
                return false;
            }
            return true;
        }


        /// <summary>
        /// Method used to only connect girder of lower and upper decks together if there is no slanted plate between
        /// </summary>
        /// <param name="initialFace"></param>
        /// <param name="refEdge"></param>
        /// <returns>
        /// Returns true if slanted plate between two girders exits
        /// </returns>
        private static bool IsHullGirderPartiallyIntersectingSlantedPlate(RefFace initialFace, RefEdge refEdge)
        {
            List<CurvePoint> refEdgeEnds = new List<CurvePoint>() { refEdge.Edges.First().Start.Point, refEdge.Edges.First().End.Point };
            //Check for an edge of the initial face sharing a vertex with the refEdge and lying on the outer shell
            bool foundA = false;
            foreach (var r in initialFace.RefEdges)
            {
                List<CurvePoint> initialFaceEnds = new List<CurvePoint>() { r.Edges.First().Start.Point, r.Edges.First().End.Point };
                bool hasCommonVertex = initialFaceEnds.Any(iee => refEdgeEnds.Any(ree => ree.DistanceToSquared(iee) < Tolerance.SnapSquared));
                if (hasCommonVertex)
                {
                    if (r.CoEdges.Any(ce => ce.SurfaceFace.Surface.FunctionType == EnumSurfaceFunctionType.OUTERSHELL))
                    {
                        foundA = true;
                        break;
                    }
                }
            }
            if (!foundA)
                return false;

            //Check the face normal of coedges with a free end.
            foreach (RefCoEdge coEdge in refEdge.CoEdges)
            {
                if (coEdge.SurfaceEdge.Start.Edges.Count == 1 || coEdge.SurfaceEdge.End.Edges.Count == 1)
                {
                    Vector3DS normal = coEdge.FaceNormal;
                    int count = new List<double> { normal.X, normal.Y, normal.Z }.Where(v => Math.Abs(v) < Tolerance.Default).Count();
                    if (count < 2)
                        return true;
                }
            }

            return false;
        }
    }
}
