/*
 * Orders a loose set of face-intersection pieces into a chain and builds the intersection curve
 * from it, either unbounded or clipped by two limit planes or two limit curves. A build first
 * clears the curve and removes duplicate or overlapping pieces. FindFirst then picks an open end
 * of the chain and moves that piece to index 0. FindNext keeps finding the unused piece that
 * touches the current end point and swaps it into the next slot, so the list is reordered in place
 * as it is walked. Each join point gets knuckle and surface-normal data, and AddPoints appends
 * points to Curve while the addToCurve counter tracks limit hits and opens sub-lists for later
 * stretches. The remaining methods intersect the chained pieces with a plane, a curve or another
 * such list and return the points found.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// The list itself holds the pieces, and after a build its order matters: index 0 is the start
    /// piece and each later piece touches the one before it. The fields below carry state between
    /// the calls of one build, so one instance should run one build at a time.
    /// </summary>
    [Serializable]
    public class ListFaceIntersectEntry : List<FaceIntersectEntry>
    {
        /// <summary>
        /// Counter for limit hits during a build. At 0 the walk has not reached the start limit and
        /// points are skipped; at 1 points are appended to Curve; each later hit or crossing adds
        /// one. Odd values above 1 mark stretches collected into the newest SubEntries list, and
        /// even values are the gaps between them. Example: the walk starts outside, crosses a limit
        /// (0→1, collect), crosses again (1→2, stop), then crosses once more (2→3, a new sub-list
        /// collects).
        /// </summary>
        int addToCurve;
        /// <summary>
        /// Signed plane-equation values of the first curve point against the start and end limit
        /// planes. The sign is flipped each time that limit is hit or crossed, so it always matches
        /// the side the walk is on now. A later point with the opposite sign therefore marks a new
        /// crossing.
        /// </summary>
        double planeStartValue;
        double planeEndValue;
        /// <summary>
        /// Limit planes read from the plane objects at the start of a plane-limited build, then
        /// used by IsPointInPlane and CheckIfPointIsCrossingPlane. Because they are NonSerialized,
        /// a deserialized list holds default planes until a build assigns them.
        /// </summary>
        [NonSerialized]
        Plane planeStart;
        [NonSerialized]
        Plane planeEnd;
        /// <summary>
        /// When true, RemoveDuplicates returns at once and leaves the pieces as they are.
        /// </summary>
        internal bool DuplicatesAlreadyRemoved { get; set; }
        /// <summary>
        /// When true, the list is taken as already in chain order. FindFirst returns index 0 with
        /// its StartPoint as set, and FindNextEntry takes the piece at the next index instead of
        /// searching by point.
        /// </summary>
        internal bool SkipSorting { get; set; }
        /// <summary>
        /// When true, FindNextEntry refuses a neighbour that ShouldSplitOnOverlap rejects, so the
        /// chain ends there instead of joining the two pieces.
        /// </summary>
        internal bool SplitOnOverlap { get; set; }

        /// <summary>
        /// The constructor points this curve's IntersectionEntries back at the list. The build and
        /// intersection methods read and overwrite its points, so they need a list constructed with
        /// a non-null curve.
        /// </summary>
        public Curve Curve { get; }
        /// <summary>
        /// Edge points in the order they were appended to Curve during a build. InitCurveBuilding
        /// empties Curve but leaves this list as it is.
        /// </summary>
        public List<EdgeCurvePointEntry> EdgePoints = new List<EdgeCurvePointEntry>();

        /// <summary>
        /// The pieces on which the walk crossed a limit plane while addToCurve was 0 (start) or 1
        /// (end). They are set by CheckIfPointIsCrossingPlane, and after the walk they are used to
        /// compute the exact crossing points that cap the curve.
        /// </summary>
        public FaceIntersectBoundaryEntry StartPlaneEntry;
        public FaceIntersectBoundaryEntry EndPlaneEntry;

        /// <summary>
        /// Lists for further stretches of the chain that lie within the limits after the first
        /// stretch ended. Each gets a new curve named Curve.Name plus its index, and AddPoints
        /// fills it while addToCurve is odd and above 1.
        /// </summary>
        public List<ListFaceIntersectEntry> SubEntries { get; }

        /// <summary>
        /// Pieces not yet marked IsIncludedInCurve. The query is evaluated lazily each time it is
        /// read, so FindByPoint always sees the marks set so far in the walk.
        /// </summary>
        IEnumerable<FaceIntersectEntry> UnusedEntries
        {
            get { return this.Where(entry => !entry.IsIncludedInCurve); }
        }

        /// <summary>
        /// Leaves Curve null; only SubEntries is created.
        /// </summary>
        public ListFaceIntersectEntry()
        {
            SubEntries = new List<ListFaceIntersectEntry>();
        }
        /// <summary>
        /// Links curve and list both ways, so code that holds the curve can reach its pieces. A
        /// null curve leaves Curve unset.
        /// </summary>
        public ListFaceIntersectEntry(Curve intersectionCurve)
        {
            if (intersectionCurve != null)
            {
                Curve = intersectionCurve;
                intersectionCurve.IntersectionEntries = this;
            }
            SubEntries = new List<ListFaceIntersectEntry>();
        }

        /// <summary>
        /// Shallow copy: the same piece objects, boundary entries and sub-entry lists are shared
        /// with the source, and the copied pieces are appended after any already here. Curve,
        /// EdgePoints and the three flag properties are not taken from the source.
        /// </summary>
        public void CopyFrom(ListFaceIntersectEntry entryListToCopy)
        {
            addToCurve = entryListToCopy.addToCurve;
            planeStartValue = entryListToCopy.planeStartValue;
            planeEndValue = entryListToCopy.planeEndValue;
            planeStart = entryListToCopy.planeStart;
            planeEnd = entryListToCopy.planeEnd;
            StartPlaneEntry = entryListToCopy.StartPlaneEntry;
            EndPlaneEntry = entryListToCopy.EndPlaneEntry;
            AddRange(entryListToCopy);
            SubEntries.AddRange(entryListToCopy.SubEntries);
        }

        /// <summary>
        /// Gives each piece in list order as (piece, entering point, leaving point), oriented so
        /// that consecutive pieces meet. It assumes the list is already in chain order with
        /// StartPoint and EndPoint set. Example: A(start P1, end P0) and B(start P1, end P2). A's
        /// start touches B, so A becomes P0→P1. B's start equals the last leaving point P1, so B
        /// stays P1→P2. An empty list or a curve with fewer than two points gives an empty result.
        /// </summary>
        public List<Tuple<FaceIntersectEntry, EdgeCurvePointEntry, EdgeCurvePointEntry>> GetUniqueEdgePointEntries()
        {
            var result = new List<Tuple<FaceIntersectEntry, EdgeCurvePointEntry, EdgeCurvePointEntry>>();
            if (Count == 0 || Curve.CurvePoints.Count < 2)
            {
                return result;
            }
            if (Count == 1)
            {
                // With one piece, the end nearer the curve's first point is taken as the entering
                // point.
                if (this[0].StartPoint.Point.DistanceToSquared(Curve.CurvePoints.First()) <
                    this[0].StartPoint.Point.DistanceToSquared(Curve.CurvePoints.Last()))
                {
                    result.Add(new Tuple<FaceIntersectEntry, EdgeCurvePointEntry, EdgeCurvePointEntry>(this[0], this[0].StartPoint, this[0].EndPoint));
                }
                else
                {
                    result.Add(new Tuple<FaceIntersectEntry, EdgeCurvePointEntry, EdgeCurvePointEntry>(this[0], this[0].EndPoint, this[0].StartPoint));
                }
                return result;
            }
            // The first piece is flipped when its StartPoint touches the second piece at either
            // end, because then its EndPoint must be the chain's open end.
            if (ArePointsEqual(this[0].StartPoint, this[1].StartPoint) || ArePointsEqual(this[0].StartPoint, this[1].EndPoint))
            {
                result.Add(new Tuple<FaceIntersectEntry, EdgeCurvePointEntry, EdgeCurvePointEntry>(this[0], this[0].EndPoint, this[0].StartPoint));
            }
            else
            {
                result.Add(new Tuple<FaceIntersectEntry, EdgeCurvePointEntry, EdgeCurvePointEntry>(this[0], this[0].StartPoint, this[0].EndPoint));
            }
            for (int i = 1; i < Count; i++)
            {
                // Every later piece keeps its direction only if its StartPoint matches the
                // previous leaving point; otherwise its ends are swapped.
                if (ArePointsEqual(this[i].StartPoint, result.Last().Item3))
                {
                    result.Add(new Tuple<FaceIntersectEntry, EdgeCurvePointEntry, EdgeCurvePointEntry>(this[i], this[i].StartPoint, this[i].EndPoint));
                }
                else
                {
                    result.Add(new Tuple<FaceIntersectEntry, EdgeCurvePointEntry, EdgeCurvePointEntry>(this[i], this[i].EndPoint, this[i].StartPoint));
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the run of pieces on the given surface that lie along the built curve. It walks
        /// the oriented pairs and becomes active at the first pair whose entering point is a curve
        /// point while its leaving point is not at the curve's last point. A pair also activates it
        /// when its leaving point is a curve point not at the curve's first point. From then on
        /// every pair is collected until the run ends. A single piece is returned as it is,
        /// whatever its surface.
        /// </summary>
        List<FaceIntersectEntry> GetActiveEntries(Surface surface)
        {
            if (Count == 1)
            {
                return new List<FaceIntersectEntry>() { this[0] };
            }

            var pointPairs = GetUniqueEdgePointEntries();
            var activeEntries = new List<FaceIntersectEntry>();
            if (Curve.CurvePoints.Count < 2)
            {
                return activeEntries;
            }

            bool active = false;
            foreach (var pp in pointPairs)
            {
                // A surface counts as the same when it is the same object or has the same name.
                // Pieces with no surface are always skipped.
                if (pp.Item1.Face.Surface == null || pp.Item1.Face.Surface != surface && pp.Item1.Face.Surface.Name != surface.Name)
                {
                    continue;
                }

                if (!active && Curve.IsPointInCurvePoints(pp.Item2.Point3D) && pp.Item3.Point.DistanceToSquared(Curve.CurvePoints.Last()) > Tolerance.SnapSquared)
                {
                    active = true;
                }
                else if (!active && Curve.IsPointInCurvePoints(pp.Item3.Point3D) && pp.Item3.Point.DistanceToSquared(Curve.CurvePoints.First()) > Tolerance.SnapSquared)
                {
                    active = true;
                }

                if (active)
                {
                    activeEntries.Add(pp.Item1);
                }
                // Once the run is active, a leaving point at the curve's last point, or one not on
                // the curve at all, ends it. Later pieces that touch the curve again are therefore
                // not collected.
                if (active && pp.Item3.Point.DistanceToSquared(Curve.CurvePoints.Last()) < Tolerance.SnapSquared)
                {
                    return activeEntries;
                }
                else if (active && !Curve.IsPointInCurvePoints(pp.Item3.Point3D))
                {
                    return activeEntries;
                }
            }

            return activeEntries;
        }

        /// <summary>
        /// Two points match when they share an intersecting edge, even if they are apart, or when
        /// they lie within the squared snap distance of each other.
        /// </summary>
        static bool ArePointsEqual(EdgeCurvePointEntry point1, EdgeCurvePointEntry point2)
        {
            if (point1.HasIntersectingEdges && point2.HasIntersectingEdges &&
                point1.GetIntersectingEdges.Any(e => point2.GetIntersectingEdges.Any(e2 => e2 == e)))
            {
                return true;
            }
            if (point1.Point.DistanceToSquared(point2.Point) < Tolerance.SnapSquared)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Exchanges two slots in place. It is used to move a found piece into position, so the
        /// list ends up in chain order.
        /// </summary>
        private void Swap(int index1, int index2)
        {
            var index1Temp = index1;
            var index2Temp = index2;
            var entry2 = this[index2];
            var entry1 = this[index1];
            this[index1Temp] = entry2;
            this[index2Temp] = entry1;
        }

        /// <summary>
        /// Runs three clean-ups in a fixed order: pieces with equal edge points, pieces overlapping
        /// along existing edges, then loose-edge pieces inside planar pieces. Lists with zero or
        /// one piece are left alone.
        /// </summary>
        void RemoveDuplicates()
        {
            if (DuplicatesAlreadyRemoved)
            {
                return;
            }
            if (Count <= 1)
            {
                return;
            }
            RemoveDuplicatesBasedOnEdgePoints();
            RemoveDuplicatesBasedOnEdgesOnIntersection();
            RemoveEntriesWithLooseEdgesInsideOtherEntries();
        }

        /// <summary>
        /// Walks from the end so that removals do not shift indices still to be visited. A piece is
        /// dropped when an earlier piece has equal edge points, so the first of each group
        /// survives. Example: [A, B, A2] with A2 equal to A removes only A2.
        /// </summary>
        private void RemoveDuplicatesBasedOnEdgePoints()
        {
            for (var index = Count - 1; index >= 0; index--)
            {
                var entry = this[index];
                if (CurvePointsExistsInRange(entry, 0, index))
                {
                    RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Resolves pieces that run along existing edges on the intersection, where several pieces
        /// may cover the same edge. Pieces are visited from most such edges to fewest. Keeping a
        /// piece marks its edges and their twins as handled, and records edges it does not span end
        /// to end as partly covered. Pieces never kept are removed, edges left over get new pieces
        /// from planar faces, and any edge still left raises an exception.
        /// </summary>
        private void RemoveDuplicatesBasedOnEdgesOnIntersection()
        {
            if (Count <= 0)
            {
                return;
            }
            // Every edge lying on the intersection across all pieces, with repeats merged by the
            // set.
            var unhandledEdgesAlongIntersection = new HashSet<Edge>(this
                .Where(e => e.EdgesOnIntersection != null)
                .SelectMany(e => e.EdgesOnIntersection));
            if (unhandledEdgesAlongIntersection.Count <= 0)
            {
                return;
            }
            // Twin edges are paired only when the pieces come from more than one surface, and only
            // among edges whose NumberOfFaces is 1. Otherwise the twin map stays empty and every
            // TryGetValue below fails.
            var twoSurfaceIntersections = this.Any(e => e.Face.Surface != this[0].Face.Surface);
            var equalEdges = twoSurfaceIntersections ? GetEqualEdges(unhandledEdgesAlongIntersection.Where(e => e.NumberOfFaces == 1).ToArray()) : new Dictionary<Edge, Edge>();
            var partiallyCoveredEdges = new HashSet<Edge>();
            // Sorting by edge count, largest first, lets pieces covering several edges claim them
            // before smaller ones. Example: P covers e1 and e2 fully, Q covers e2. P is kept
            // first; Q's only edge is then handled and not partly covered, so Q stays a removal
            // candidate and is removed.
            var entriesWithEdgeOnIntersectionSorted =
                this.Where(e => e.EdgesOnIntersection?.Count > 0)
                    .OrderByDescending(e => e.EdgesOnIntersection.Count).ToList();
            var entryRemovalCandidates = new HashSet<FaceIntersectEntry>(entriesWithEdgeOnIntersectionSorted);
            foreach (var entry in entriesWithEdgeOnIntersectionSorted)
            {
                // True when each edge of the piece is still unhandled or partly covered, or has a
                // twin that is. It is false as soon as one edge, and its twin if any, have already
                // been fully taken by earlier pieces.
                var allCoveredByAnOtherEntry = entry.EdgesOnIntersection.All(e =>
                    !unhandledEdgesAlongIntersection.Contains(e) && !partiallyCoveredEdges.Contains(e) ? equalEdges.TryGetValue(e, out var equalEdge) && (unhandledEdgesAlongIntersection.Contains(equalEdge) || partiallyCoveredEdges.Contains(equalEdge)) : true);
                if (!allCoveredByAnOtherEntry)
                {
                    continue;
                }
                entryRemovalCandidates.Remove(entry);
                foreach (var edge in entry.EdgesOnIntersection)
                {
                    unhandledEdgesAlongIntersection.Remove(edge);
                    if (equalEdges.TryGetValue(edge, out var equalEdge))
                    {
                        unhandledEdgesAlongIntersection.Remove(equalEdge);
                    }
                    // An edge the piece does not span end to end goes, with its twin, into the
                    // partly covered set. Later pieces on the same edge can then still be kept.
                    if (!IsEntryCoveringWholeEdge(entry, edge))
                    {
                        partiallyCoveredEdges.Add(edge);
                        if (equalEdge != null)
                        {
                            partiallyCoveredEdges.Add(equalEdge);
                        }
                    }
                }
            }
            // The new pieces are built before the leftover check because building them removes
            // their edges, and the edges' twins, from the unhandled set.
            var newEntries = CreateNewEntriesFromUnhandledEdgesOnIntersection(entriesWithEdgeOnIntersectionSorted, unhandledEdgesAlongIntersection, equalEdges);
            if (unhandledEdgesAlongIntersection.Count > 0)
            {
                throw new Exception("Not able to handle overlapping entries along edges on intersection.");
            }
            if (entryRemovalCandidates.Count > 0)
            {
                // Removal runs from the end so indices stay valid. The new pieces are then
                // appended after the survivors.
                for (var index = Count - 1; index >= 0; index--)
                {
                    var entry = this[index];
                    if (entryRemovalCandidates.Contains(entry))
                    {
                        RemoveAt(index);
                    }
                }
            }
            AddRange(newEntries);
        }

        /// <summary>
        /// Works only from pieces on planar faces. It makes one new piece per still-unhandled edge,
        /// on the same face and intersection plane, named after the source piece plus the edge
        /// name, with the edge's start and end as its two edge points. The source piece's existing
        /// edge points near an edge end are reused; otherwise new points with no intersecting edges
        /// are made. Each handled edge and its twin are removed from the set passed in, which the
        /// caller then checks.
        /// </summary>
        static List<FaceIntersectEntry> CreateNewEntriesFromUnhandledEdgesOnIntersection(List<FaceIntersectEntry> entriesWithEdgeOnIntersectionSorted, HashSet<Edge> edgesAlongIntersection, Dictionary<Edge, Edge> equalEdges)
        {
            var newEntries = new List<FaceIntersectEntry>();
            foreach (var entry in entriesWithEdgeOnIntersectionSorted)
            {
                if (!entry.Face.IsPlane)
                {
                    continue;
                }
                foreach (var edge in entry.EdgesOnIntersection.Where(edgesAlongIntersection.Contains))
                {
                    edgesAlongIntersection.Remove(edge);
                    if (equalEdges.TryGetValue(edge, out var equalEdge))
                    {
                        edgesAlongIntersection.Remove(equalEdge);
                    }
                    var newEntry = new FaceIntersectEntry();
                    newEntry.Face = entry.Face;
                    newEntry.Name = entry.Name + "_" + edge.Name;
                    newEntry.IntersectionPlane = entry.IntersectionPlane;
                    var startPoint = entry.EdgePoints.FirstOrDefault(ep => ep.Point.DistanceToSquared(edge.GetStartPoint()) < Tolerance.Snap);
                    newEntry.EdgePoints.Add(startPoint ?? new EdgeCurvePointEntry(edge.GetStartPoint(), new List<Edge>()));
                    var endPoint = entry.EdgePoints.FirstOrDefault(ep => ep.Point.DistanceToSquared(edge.GetEndPoint()) < Tolerance.Snap);
                    newEntry.EdgePoints.Add(endPoint ?? new EdgeCurvePointEntry(edge.GetEndPoint(), new List<Edge>()));
                    newEntries.Add(newEntry);
                }
            }
            return newEntries;
        }

        /// <summary>
        /// Pairs geometrically equal edges within snap tolerance and stores each pair in both
        /// directions. Each edge joins at most one pair, taking its first later match in the array.
        /// Example: e1, e2 and e3 all equal gives e1↔e2 and leaves e3 unpaired. The work grows with
        /// the square of the edge count.
        /// </summary>
        Dictionary<Edge, Edge> GetEqualEdges(IReadOnlyList<Edge> edgesAlongIntersection)
        {
            var equalEdges = new Dictionary<Edge, Edge>();
            for (var i = 0; i < edgesAlongIntersection.Count; i++)
            {
                var edge = edgesAlongIntersection[i];
                for (var j = i + 1; j < edgesAlongIntersection.Count; j++)
                {
                    var otherEdge = edgesAlongIntersection[j];
                    if (!equalEdges.ContainsKey(otherEdge) && !equalEdges.ContainsKey(edge) && edge.Equals(otherEdge, Tolerance.Snap, false))
                    {
                        equalEdges.Add(edge, otherEdge);
                        equalEdges.Add(otherEdge, edge);
                        break;
                    }
                }
            }
            return equalEdges;
        }

        /// <summary>
        /// True only when the edge is one of the piece's own edges on the intersection and both its
        /// ends lie within snap of the piece's edge points or internal points.
        /// </summary>
        static bool IsEntryCoveringWholeEdge(FaceIntersectEntry entry, Edge edge)
        {
            if (entry.EdgesOnIntersection != null && entry.EdgesOnIntersection.Contains(edge))
            {
                var points = entry.EdgePoints.Select(ep => ep.Point).Concat(entry.InternalPoints).ToArray();
                return points.Any(p => p.DistanceToSquared(edge.GetStartPoint()) < Tolerance.SnapSquared) &&
                       points.Any(p => p.DistanceToSquared(edge.GetEndPoint()) < Tolerance.SnapSquared);
            }
            return false;
        }

        /// <summary>
        /// Drops pieces whose single edge on the intersection has no faces and that lie inside
        /// another two-point planar piece. The loop stops at index 1, so the piece at index 0 is
        /// never removed here.
        /// </summary>
        private void RemoveEntriesWithLooseEdgesInsideOtherEntries()
        {
            for (var i = Count - 1; i > 0; i--)
            {
                var entry = this[i];
                if (entry.EdgesOnIntersection?.Count == 1 &&
                    entry.EdgesOnIntersection[0].NumberOfFaces == 0 &&
                    LooseEdgeOnIntersectionIsInsideOtherEntry(entry))
                {
                    RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Sets the knuckle state of the point joining prevEntry and nextEntry, where a knuckle
        /// means neither angle code is Slave. The steps run in order. Planar neighbours free the
        /// incoming or outgoing angle. A touching knuckle-line edge, or intersection planes at an
        /// angle above 1, make the point a knuckle. Where nextEntry has an overlapping point,
        /// normals decide. nextEntry is null at the chain's last point and equals prevEntry at its
        /// first.
        /// </summary>
        static void SetKnucklePointIfNeeded(EdgeCurvePointEntry edgePoint, FaceIntersectEntry prevEntry, FaceIntersectEntry nextEntry)
        {
            if (edgePoint == null || prevEntry == null)
            {
                return;
            }
            SetFreeAngleCodeInOrOutBasedOnPlaneFaces(edgePoint, prevEntry, nextEntry);

            if (!IsKnuckle(edgePoint) && edgePoint.HasIntersectingEdges &&
                edgePoint.GetIntersectingEdges.Any(e => e.Curve.SideCode == EnumSideCode.KnuckleLine))
            {
                SetKnuckle(edgePoint);
            }

            if (!IsKnuckle(edgePoint) && AreIntersectionPlanesDifferent(prevEntry, nextEntry))
            {
                SetKnuckle(edgePoint);
            }

            // When nextEntry has a point overlapping this one, the outgoing normal is taken from
            // it. Missing in and out normals are then filled from the faces' normals along the
            // first intersecting edge, so the angle test has both.
            var overlappingPoint = prevEntry.GetOverlappingPoint(edgePoint, nextEntry);
            if (overlappingPoint != null)
            {
                edgePoint.Point.SurfaceNormalOut = overlappingPoint.Point.SurfaceNormalOut;
                if (edgePoint.Point.SurfaceNormalIn.LengthSquared < Tolerance.Default &&
                    edgePoint.HasIntersectingEdges)
                {
                    edgePoint.Point.SurfaceNormalIn = (Vector3DS)prevEntry.Face.GetNormalOnEdge(edgePoint.Point3D, edgePoint.GetIntersectingEdges.First(), false);
                }
                if (edgePoint.Point.SurfaceNormalOut.LengthSquared < Tolerance.Default && 
                    overlappingPoint.HasIntersectingEdges && nextEntry != null)
                {
                    edgePoint.Point.SurfaceNormalOut = (Vector3DS)nextEntry.Face.GetNormalOnEdge(overlappingPoint.Point3D, overlappingPoint.GetIntersectingEdges.First(), false);
                }
                SetAngleCodeBasedOnSurfaceNormals(edgePoint);
            }
        }

        /// <summary>
        /// Makes the point a knuckle when the angle between its incoming and outgoing surface
        /// normals exceeds 5. If either normal is zero the angle stays 0 and nothing changes.
        /// Points that are already knuckles are left alone.
        /// </summary>
        static void SetAngleCodeBasedOnSurfaceNormals(EdgeCurvePointEntry edgePoint)
        {
            if (IsKnuckle(edgePoint))
            {
                return;
            }
            var angleBetween = 0.0;
            var zero = new Vector3D(0, 0, 0);
            if (edgePoint.Point.SurfaceNormalIn.ToVector3D() != zero && edgePoint.Point.SurfaceNormalOut.ToVector3D() != zero)
            {
                angleBetween = Vector3D.AngleBetween(edgePoint.Point.SurfaceNormalIn, edgePoint.Point.SurfaceNormalOut);
            }
            if (angleBetween > 5)
            {
                SetKnuckle(edgePoint);
            }
        }

        /// <summary>
        /// A point is a knuckle when neither its incoming nor its outgoing angle code is Slave. A
        /// Free code on only one side is not enough.
        /// </summary>
        static bool IsKnuckle(EdgeCurvePointEntry point)
        {
            return point.Point.AngleInCode!=EnumAngleCode.Slave && point.Point.AngleOutCode != EnumAngleCode.Slave;
        }

        /// <summary>
        /// Turns each Slave angle code into Free, which makes IsKnuckle true, then resets the
        /// point's in and out directions.
        /// </summary>
        static void SetKnuckle(EdgeCurvePointEntry point)
        {
            if (point.Point.AngleInCode == EnumAngleCode.Slave)
            {
                point.Point.AngleInCode = EnumAngleCode.Free;
            }
            if (point.Point.AngleOutCode == EnumAngleCode.Slave)
            {
                point.Point.AngleOutCode = EnumAngleCode.Free;
            }
            point.Point.ResetDirectionInOut();
        }

        /// <summary>
        /// A planar face on the incoming side frees the incoming angle and zeroes its direction.
        /// The outgoing side is treated the same way when there is a next piece.
        /// </summary>
        static void SetFreeAngleCodeInOrOutBasedOnPlaneFaces(EdgeCurvePointEntry edgePoint, FaceIntersectEntry prevEntry, FaceIntersectEntry nextEntry)
        {
            if (prevEntry.Face.IsPlane)
            {
                edgePoint.Point.AngleInCode = EnumAngleCode.Free;
                edgePoint.Point.DirectionIn = (Vector3DS)new Vector3D();
            }
            if (nextEntry != null && nextEntry.Face.IsPlane)
            {
                edgePoint.Point.AngleOutCode = EnumAngleCode.Free;
                edgePoint.Point.DirectionOut = (Vector3DS)new Vector3D();
            }
        }

        /// <summary>
        /// Compares the normals of the two pieces' intersection planes; an angle above 1 counts as
        /// different. A missing piece or a missing plane counts as not different.
        /// </summary>
        static bool AreIntersectionPlanesDifferent(FaceIntersectEntry prevEntry, FaceIntersectEntry nextEntry)
        {
            if (prevEntry?.IntersectionPlane == null || nextEntry?.IntersectionPlane == null)
            {
                return false;
            }
            var dirPrev = prevEntry.IntersectionPlane.GetNormal();
            var dirNext = nextEntry.IntersectionPlane.GetNormal();
            var degreesBetween = Vector3D.AngleBetween(dirPrev, dirNext);
            return degreesBetween > 1;
        }

        /// <summary>
        /// Picks the start piece of the chain and its starting point. All IsIncludedInCurve marks
        /// are cleared first, because FindByPoint only looks at unused pieces. The search runs
        /// without NURBS gaps, then with them if any piece has NURBS geometry. Failing both, the
        /// first piece and its first edge point are used. With SkipSorting, index 0 is returned at
        /// once with its marks untouched, so the list must not be empty.
        /// </summary>
        public FaceIntersectEntry FindFirst(EnumSortCriterion sortBy, out EdgeCurvePointEntry firstPoint)
        {
            if (SkipSorting)
            {
                firstPoint = this[0].StartPoint;
                return this[0];
            }
            foreach (var entry in this)
            {
                entry.IsIncludedInCurve = false;
            }

            var found = FindFirstEntry(sortBy, false, out firstPoint);
            if (found == null && this.Any(e => e.HasNurbsGeometry()))
            {
                found = FindFirstEntry(sortBy, true, out firstPoint);
            }
            if (found == null)
            {
                found = this.FirstOrDefault();
                firstPoint = found?.EdgePoints[0];
                OnFirstEntryFound(found, firstPoint);
            }
            return found;
        }

        /// <summary>
        /// An open end is an edge point that FindByPoint matches only on its own piece; such pieces
        /// are marked IsOnStartOrEnd. Pieces with a point matched by more than two pieces are
        /// skipped. With Undefined sort the first piece with an open end wins. Otherwise all open
        /// end points are compared by the sort criterion and the best one is kept.
        /// </summary>
        private FaceIntersectEntry FindFirstEntry(EnumSortCriterion sortBy, bool allowGapsBetweenNurbs, out EdgeCurvePointEntry firstPoint)
        {
            firstPoint = null;
            if (Count <= 0)
            {
                return null;
            }
            // A single two-point piece has both ends open. Undefined sort takes its first edge
            // point; any other criterion picks between its two points.
            if (Count == 1 && this[0].EdgePoints.Count == 2)
            {
                if (sortBy == EnumSortCriterion.Undefined)
                {
                    firstPoint = this[0].EdgePoints[0];
                    OnFirstEntryFound(this[0], firstPoint);
                    return this[0];
                }
                CompareEntriesAndFindBestStartEntryCandidate(this[0], this[0].EdgePoints[0],
                    this[0], this[0].EdgePoints[1], sortBy, out firstPoint);
                OnFirstEntryFound(this[0], firstPoint);
                return this[0];
            }

            FaceIntersectEntry minEntry = null;
            EdgeCurvePointEntry minEntryEdgePoint = null;
            FaceIntersectEntry entryToReturn = null;
            foreach (var entry in this)
            {
                bool failed = false;
                EdgeCurvePointEntry firstNotFittingEntryEdgePoint = null;
                List<EdgeCurvePointEntry> startOfCurveEntryPoints = new List<EdgeCurvePointEntry>();
                foreach (var epte in entry.EdgePoints)
                {
                    // FindByPoint also returns the piece itself, since its own edge point lies at
                    // distance zero. One match that is this piece therefore means no other piece
                    // touches here.
                    var closestEpte = FindByPoint(epte, entry, allowGapsBetweenNurbs);
                    if (closestEpte != null && closestEpte.Count == 1)
                    {
                        if (closestEpte[0].Item1 == entry)
                        {
                            entry.IsOnStartOrEnd = true;
                            startOfCurveEntryPoints.Add(epte);
                            if (firstNotFittingEntryEdgePoint == null)
                            {
                                firstNotFittingEntryEdgePoint = epte;
                            }
                        }
                    }
                    else if (closestEpte.Count > 2)
                    {
                        failed = true;
                    }
                }
                if (failed || !entry.IsOnStartOrEnd)
                {
                    continue;
                }
                if (sortBy == EnumSortCriterion.Undefined)
                {
                    if (entryToReturn == null)
                    {
                        entryToReturn = entry;
                        firstPoint = firstNotFittingEntryEdgePoint;
                    }
                    continue;
                }

                foreach (var pointOnEntry in startOfCurveEntryPoints)
                {
                    // The first open end seen only seeds the best candidate; each later one is
                    // compared with the best so far. When NURBS gaps are not allowed and a NURBS
                    // piece is among the competitors, null is returned, so FindFirst retries with
                    // gaps allowed.
                    if (minEntry != null || minEntryEdgePoint != null)
                    {
                        if (!allowGapsBetweenNurbs && entry.HasNurbsGeometry())
                        {
                            return null;
                        }
                        // Example with DecreasingZ: the best end so far is at z=4 and this one is
                        // at z=6, so this piece and point become the best.
                        entryToReturn = CompareEntriesAndFindBestStartEntryCandidate(minEntry, minEntryEdgePoint,
                            entry, pointOnEntry, sortBy, out firstPoint);
                        minEntry = entryToReturn;
                        minEntryEdgePoint = firstPoint;
                    }
                    else
                    {
                        minEntry = entry;
                        minEntryEdgePoint = firstNotFittingEntryEdgePoint;
                    }
                }
            }
            OnFirstEntryFound(entryToReturn, firstPoint);
            return entryToReturn;
        }

        /// <summary>
        /// Moves the start piece to index 0 and fixes its StartPoint and EndPoint. Nothing happens
        /// when either argument is null.
        /// </summary>
        void OnFirstEntryFound(FaceIntersectEntry found, EdgeCurvePointEntry firstPoint)
        {
            if (found == null || firstPoint == null)
            {
                return;
            }
            Swap(0, IndexOf(found));
            var startPoint = firstPoint;
            SetStartAndEndPointsOnEntry(found, startPoint);
        }

        /// <summary>
        /// EndPoint becomes the first edge point that is not the start point object, which is the
        /// other end for a two-point piece. A piece with only that one edge point gets a null
        /// EndPoint.
        /// </summary>
        static void SetStartAndEndPointsOnEntry(FaceIntersectEntry entry, EdgeCurvePointEntry startPoint)
        {
            entry.StartPoint = startPoint;
            entry.EndPoint = entry.EdgePoints.FirstOrDefault(fcp => fcp != startPoint);
        }

        /// <summary>
        /// Returns whichever point lies further in the sort direction: the larger coordinate for
        /// Decreasing criteria and the smaller for Increasing ones. Ties keep the first pair.
        /// Example: IncreasingX with point1 at x=3 and point2 at x=1 picks point2. Undefined gives
        /// null for both piece and point.
        /// </summary>
        static FaceIntersectEntry CompareEntriesAndFindBestStartEntryCandidate(FaceIntersectEntry entry1, EdgeCurvePointEntry point1,
            FaceIntersectEntry entry2, EdgeCurvePointEntry point2, EnumSortCriterion sortBy, out EdgeCurvePointEntry firstPoint)
        {
            FaceIntersectEntry entryToReturn = null;
            firstPoint = null;
            switch (sortBy)
            {
                case EnumSortCriterion.DecreasingX:
                    if (point1.Point.X >= point2.Point.X)
                    {
                        firstPoint = point1;
                        entryToReturn = entry1;
                    }
                    else
                    {
                        firstPoint = point2;
                        entryToReturn = entry2;
                    }
                    break;
                case EnumSortCriterion.DecreasingY:
                    if (point1.Point.Y >= point2.Point.Y)
                    {
                        firstPoint = point1;
                        entryToReturn = entry1;
                    }
                    else
                    {
                        firstPoint = point2;
                        entryToReturn = entry2;
                    }
                    break;
                case EnumSortCriterion.DecreasingZ:
                    if (point1.Point.Z >= point2.Point.Z)
                    {
                        firstPoint = point1;
                        entryToReturn = entry1;
                    }
                    else
                    {
                        firstPoint = point2;
                        entryToReturn = entry2;
                    }
                    break;
                case EnumSortCriterion.IncreasingX:
                    if (point1.Point.X <= point2.Point.X)
                    {
                        firstPoint = point1;
                        entryToReturn = entry1;
                    }
                    else
                    {
                        firstPoint = point2;
                        entryToReturn = entry2;
                    }
                    break;
                case EnumSortCriterion.IncreasingY:
                    if (point1.Point.Y <= point2.Point.Y)
                    {
                        firstPoint = point1;
                        entryToReturn = entry1;
                    }
                    else
                    {
                        firstPoint = point2;
                        entryToReturn = entry2;
                    }
                    break;
                case EnumSortCriterion.IncreasingZ:
                    if (point1.Point.Z <= point2.Point.Z)
                    {
                        firstPoint = point1;
                        entryToReturn = entry1;
                    }
                    else
                    {
                        firstPoint = point2;
                        entryToReturn = entry2;
                    }
                    break;
                case EnumSortCriterion.Undefined:
                    break;
            }

            return entryToReturn;
        }

        /// <summary>
        /// Finds the piece that follows a point in an already sorted chain. At the curve's first
        /// point it returns the first piece, and at its last point the last piece of
        /// Curve.IntersectionEntries. Otherwise it returns the piece after the first one with an
        /// edge point there, or that piece if it is the last. Example: A(P0–P1) and B(P1–P2) with
        /// point P1 returns B. Pieces with more than one edge on the intersection also match on an
        /// edge's start point and return themselves. Null when nothing matches.
        /// </summary>
        public FaceIntersectEntry FindLastEntryAtPointInSortedEntryList(CurvePoint point)
        {
            if (this.Curve.CurvePoints.Count > 0 && point.DistanceToSquared(this.Curve.CurvePoints[0]) < Tolerance.SnapSquared)
            {
                return this[0];
            }

            if (this.Curve.CurvePoints.Count > 0 && this.Curve.IntersectionEntries.Count > 0 &&
                point.DistanceToSquared(this.Curve.CurvePoints[this.Curve.CurvePoints.Count - 1]) < Tolerance.SnapSquared)
            {
                return this.Curve.IntersectionEntries[this.
                Curve.IntersectionEntries.Count - 1];
            }

            for (var i = 0; i < Count; i++)
            {
                foreach (var entryPoint in this[i].EdgePoints)
                {
                    if (entryPoint.Point.DistanceToSquared(point) < Tolerance.SnapSquared)
                    {
                        if (i == Count - 1)
                        {
                            return this[i];
                        }
                        return this[i + 1];
                    }
                }
                if (this[i].EdgesOnIntersection != null && this[i].EdgesOnIntersection.Count > 1)
                {
                    foreach (var edge in this[i].EdgesOnIntersection)
                    {
                        if (edge.GetStartPoint().DistanceToSquared(point) < Tolerance.SnapSquared)
                        {
                            return this[i];
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Runs the strict search first. It repeats the search with gaps between NURBS pieces
        /// allowed only when nothing was found and some piece lies on a trimmed-patch face.
        /// </summary>
        public FaceIntersectEntry FindNext(FaceIntersectEntry current, EdgeCurvePointEntry previous, out EdgeCurvePointEntry next)
        {
            var found = FindNextEntry(current, previous, false, out EdgeCurvePointEntry nextPointFound);
            if (found != null || !this.Any(e => e.Face.Geometry is SurfaceTrimmedPatch))
            {
                next = nextPointFound;
                return found;
            }
            return FindNextEntry(current, previous, true, out next);
        }

        /// <summary>
        /// cp1 is the current piece's leaving point: its EndPoint if set, else an edge point away
        /// from previous. cp2 is its entering point. Candidates are the unused pieces touching cp1,
        /// or, with SkipSorting, only the piece at the next index. The first pass takes pieces not
        /// marked IsOnStartOrEnd; only if none qualifies does the second pass accept them. The
        /// accepted piece is swapped into the next slot, and cp1 is handed back as the next point.
        /// </summary>
        private FaceIntersectEntry FindNextEntry(FaceIntersectEntry current, EdgeCurvePointEntry previous, bool allowGapBetweenNurbs, out EdgeCurvePointEntry next)
        {
            next = null;
            if (current == null || previous == null)
            {
                return null;
            }
            var cp1 = current.EndPoint ??
                      current.EdgePoints.FirstOrDefault(cp => cp.Point.DistanceToSquared(previous.Point) > Tolerance.Snap) ??
                      current.EdgePoints.FirstOrDefault(cp => cp.Point.DistanceToSquared(previous.Point) > Tolerance.SnapSquared);
            // When every edge point lies at previous there is no leaving point, and the walk ends.
            if (cp1 == null)
            {
                return null;
            }
            var cp2 = current.StartPoint ??
                      current.EdgePoints.FirstOrDefault(cp => cp.Point.DistanceToSquared(previous.Point) <= Tolerance.Snap) ??
                      current.EdgePoints.FirstOrDefault(cp => cp.Point.DistanceToSquared(previous.Point) <= Tolerance.SnapSquared);
            List<Tuple<FaceIntersectEntry, EdgeCurvePointEntry>> entries;
            if (SkipSorting)
            {
                var index = IndexOf(current);
                // The last index has no forced successor, so the walk ends.
                if (index > Count - 2)
                {
                    return null;
                }
                var forced = this[index + 1];
                entries = new List<Tuple<FaceIntersectEntry, EdgeCurvePointEntry>>() { new Tuple<FaceIntersectEntry, EdgeCurvePointEntry>(forced, forced.StartPoint) };
            }
            else
            {
                entries = FindByPoint(cp1, current, allowGapBetweenNurbs);
            }

            foreach (var entry in entries)
            {
                if (entry.Item1.IsOnStartOrEnd || entry.Item1.Equals(current))
                {
                    continue;
                }
                if (SplitOnOverlap && ShouldSplitOnOverlap(entry.Item1, current))
                {
                    continue;
                }
                // The check itself reverses the current piece's internal points whenever they run
                // from the far end towards previous. Under SkipSorting only the direction swaps,
                // for the internal points and for cp1 and cp2, are skipped.
                if (CheckReverseInternalPoints(current, previous.Point, !SkipSorting) && !SkipSorting)
                {
                    cp1.Point.SwapDirectionsInOut();
                    cp2?.Point.SwapDirectionsInOut();
                }
                return SetNextEntry(current, entry.Item1, entry.Item2, cp1, out next);
            }
            if (entries.Count <= 0)
            {
                return null;
            }
            foreach (var entry in entries)
            {
                if (entry.Item1.Equals(current))
                { continue; }
                if (SplitOnOverlap && ShouldSplitOnOverlap(entry.Item1, current))
                { continue; }
                if (CheckReverseInternalPoints(current, previous.Point, !SkipSorting) && !SkipSorting)
                {
                    cp1.Point.SwapDirectionsInOut();
                    cp2?.Point.SwapDirectionsInOut();
                }
                return SetNextEntry(current, entry.Item1, entry.Item2, cp1, out next);
            }
            return null;
        }

        /// <summary>
        /// True when exactly one of the two pieces lies on existing edges, or when entry2 has an
        /// edge whose curve is not among entry1's edge curves. Example: entry1 on curve K and
        /// entry2 on K and L gives true. Swapping them, entry1 on K and L and entry2 on K, gives
        /// false.
        /// </summary>
        static bool ShouldSplitOnOverlap(FaceIntersectEntry entry1, FaceIntersectEntry entry2)
        {
            if (entry1.HasEdgesOnIntersection != entry2.HasEdgesOnIntersection)
            {
                return true;
            }
            if (entry1.HasEdgesOnIntersection && entry2.HasEdgesOnIntersection)
            {
                var curves = new HashSet<Curve>();
                foreach (var edge in entry1.EdgesOnIntersection)
                {
                    curves.Add(edge.Curve);
                }

                foreach (var edge in entry2.EdgesOnIntersection)
                {
                    if (!curves.Contains(edge.Curve))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Places nextEntry directly after currentEntry by swapping it with the piece in that slot,
        /// which moves to nextEntry's old slot. Example: [A, C, B] with A current and B next
        /// becomes [A, B, C]. It then sets nextEntry's StartPoint to its touching point and returns
        /// ep, the current piece's leaving point, as the next point.
        /// </summary>
        private FaceIntersectEntry SetNextEntry(FaceIntersectEntry currentEntry, FaceIntersectEntry nextEntry, EdgeCurvePointEntry pointOnNextEntry, EdgeCurvePointEntry ep, out EdgeCurvePointEntry nextPoint)
        {
            nextPoint = ep;
            if ((IndexOf(currentEntry) + 1) < Count)
            {
                Swap(IndexOf(currentEntry) + 1, IndexOf(nextEntry));
            }
            SetStartAndEndPointsOnEntry(nextEntry, pointOnNextEntry);
            return nextEntry;
        }

        /// <summary>
        /// For each unused piece, lists the first edge point within snap of pToFind. It also tracks
        /// the nearest near-miss: a point under squared distance 1 whose squared distance is below
        /// the piece's squared length and below its squared distance to the searching piece's other
        /// end. That near-miss is added only when gaps are allowed and AcceptClosestEntry agrees. A
        /// searching piece with no other edge point gives an empty list.
        /// </summary>
        List<Tuple<FaceIntersectEntry, EdgeCurvePointEntry>> FindByPoint(EdgeCurvePointEntry pToFind, FaceIntersectEntry entryWithPToFind, bool allowGapBetweenNurbs)
        {
            var pointOnEntry = entryWithPToFind.EdgePoints.FirstOrDefault(p => p != pToFind);
            var result = new List<Tuple<FaceIntersectEntry, EdgeCurvePointEntry>>();
            var hasNurbsEdges = UnusedEntries.Any(e => e.Face.Geometry is SurfaceTrimmedPatch);
            if (pointOnEntry == null)
            {
                return result;
            }
            // Gaps are only ever allowed when some unused piece lies on a trimmed-patch face.
            allowGapBetweenNurbs = allowGapBetweenNurbs && hasNurbsEdges;
            Tuple<FaceIntersectEntry, EdgeCurvePointEntry, double> potentialClosestEntry = null;
            foreach (var entry in UnusedEntries)
            {
                foreach (var ep in entry.EdgePoints)
                {
                    var dist = ep.Point.DistanceToSquared(pToFind.Point);
                    if (dist < Tolerance.SnapSquared)
                    {
                        result.Add(new Tuple<FaceIntersectEntry, EdgeCurvePointEntry>(entry, ep));
                        break;
                    }
                    if (dist < 1)
                    {
                        if (potentialClosestEntry != null && !(dist < potentialClosestEntry.Item3))
                        { continue; }
                        if (dist < entry.LengthSquared() && dist < ep.Point.DistanceToSquared(pointOnEntry.Point))
                        {
                            potentialClosestEntry = new Tuple<FaceIntersectEntry, EdgeCurvePointEntry, double>(entry, ep, dist);
                        }
                    }
                }
            }
            if (allowGapBetweenNurbs && potentialClosestEntry != null && AcceptClosestEntry(result, potentialClosestEntry))
            {
                result.Add(new Tuple<FaceIntersectEntry, EdgeCurvePointEntry>(potentialClosestEntry.Item1, potentialClosestEntry.Item2));
            }
            return result;
        }

        /// <summary>
        /// A near-miss is accepted only when fewer than two exact matches exist and its piece is
        /// not already among them.
        /// </summary>
        static bool AcceptClosestEntry(List<Tuple<FaceIntersectEntry, EdgeCurvePointEntry>> foundEntries, Tuple<FaceIntersectEntry, EdgeCurvePointEntry, double> closestEntry)
        {
            return foundEntries.Count < 2 && closestEntry != null && foundEntries.All(e => e.Item1 != closestEntry.Item1);
        }

        /// <summary>
        /// Returns the far end of the last piece: the edge point after the one nearest to first, or
        /// index 0 when the nearest is the last. Example: edge points [P0, P1] with first at P0
        /// give P1, and first at P1 gives P0. When the internal points had to be reversed, the
        /// returned point's in and out directions are swapped too.
        /// </summary>
        static EdgeCurvePointEntry FindNextCurvePoint(FaceIntersectEntry entry, EdgeCurvePointEntry first)
        {
            var reverse = CheckReverseInternalPoints(entry, first.Point, true);
            var closestEp = entry.EdgePoints.GetObjectWithMinValue(ep => ep.Point.DistanceToSquared(first.Point));
            var index = closestEp != null ? entry.EdgePoints.IndexOf(closestEp) : -1;
            if (index >= 0 && index < entry.EdgePoints.Count - 1)
            {
                if (reverse)
                {
                    entry.EdgePoints[index + 1].Point.SwapDirectionsInOut();
                }
                return entry.EdgePoints[index + 1];
            }
            if (reverse)
            {
                entry.EdgePoints[0].Point.SwapDirectionsInOut();
            }
            return entry.EdgePoints[0];
        }

        /// <summary>
        /// Reports whether the piece runs backwards from the previous point. It compares the
        /// distance to the first and last internal point, or, with no internal points, to the first
        /// and last edge point. In the internal-point case it also reverses InternalPoints in place
        /// and, if checkDirections is set, swaps each one's in and out directions. Example: first
        /// internal point 9 away and last 2 away gives a reversal. A second call with the same
        /// previous point then finds them in order and changes nothing.
        /// </summary>
        static bool CheckReverseInternalPoints(FaceIntersectEntry entry, CurvePoint previousCurvePoint, bool checkDirections)
        {
            if (entry == null || previousCurvePoint == null)
            {
                return false;
            }
            var result = false;
            if (entry.InternalPoints != null && entry.InternalPoints.Any())
            {
                var curvePointDistance = entry.InternalPoints[0].DistanceTo(previousCurvePoint);
                var lastPointDistance = entry.InternalPoints[entry.InternalPoints.Count - 1].DistanceTo(previousCurvePoint);
                if (lastPointDistance < curvePointDistance)
                {
                    entry.InternalPoints.Reverse();
                    if (checkDirections)
                    {
                        foreach (var point in entry.InternalPoints)
                        {
                            point.SwapDirectionsInOut();
                        }
                    }
                    result = true;
                }
            }
            else
            {
                var curvePointDistance = entry.EdgePoints[0].Point3D.DistanceTo(previousCurvePoint.Point3D);
                var lastPointDistance = entry.EdgePoints[entry.EdgePoints.Count - 1].Point3D.DistanceTo(previousCurvePoint.Point3D);
                if (lastPointDistance < curvePointDistance)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// True when a piece in the range [start, end), other than entry itself, has edge points
        /// equal to entry's by EdgePointsEqual.
        /// </summary>
        bool CurvePointsExistsInRange(FaceIntersectEntry entry, int rangeStartIncluding, int rangeEndExcluding)
        {
            for (var i = rangeStartIncluding; i < rangeEndExcluding; i++)
            {
                var candidate = this[i];
                if (candidate == entry)
                {
                    continue;
                }
                if (candidate.EdgePointsEqual(entry))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when another two-point piece on a planar face contains the entry according to
        /// IsInsideOtherEntry.
        /// </summary>
        bool LooseEdgeOnIntersectionIsInsideOtherEntry(FaceIntersectEntry entry)
        {
            foreach (var candidate in this)
            {
                if (candidate == entry)
                {
                    continue;
                }
                if (candidate.EdgePoints.Count == 2 &&
                    candidate.Face.IsPlane && entry.IsInsideOtherEntry(candidate))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the main curve between limit curves, then, if asked, each sub-list's own curve
        /// with the same limits. Sub-lists are built with findSubCurves false, so sub-lists they
        /// open are not built here. intersectEntriesIfExisting is only passed down.
        /// </summary>
        internal void BuildIntersectionCurve(EnumSortCriterion sortBy, Curve curveStart, Curve curveEnd, PlaneObject planeObj, bool onEdgeAllFaces, bool findSubCurves, bool intersectEntriesIfExisting, bool returnExistingCurveOnIntersectionIfFound)
        {
            BuildIntersectionCurveExcludingBoundaryPoints(sortBy, curveStart, curveEnd, planeObj, onEdgeAllFaces, returnExistingCurveOnIntersectionIfFound);
            if (findSubCurves)
            {
                foreach (var subEntry in SubEntries)
                {
                    subEntry.BuildIntersectionCurve(sortBy, curveStart, curveEnd, planeObj, onEdgeAllFaces, false, intersectEntriesIfExisting, returnExistingCurveOnIntersectionIfFound);
                }
            }
        }

        /// <summary>
        /// Same as the curve version for limit planes, then caps the main curve. Where the walk
        /// crossed a limit plane inside a piece, that piece's face is intersected with planeObj and
        /// the limit plane, and the point found is inserted first or appended last. Sub-lists are
        /// built before the caps, each with its own caps.
        /// </summary>
        internal void BuildIntersectionCurve(EnumSortCriterion sortBy, PlaneObject planeObjStart, PlaneObject planeObjEnd, PlaneObject planeObj,
            bool onEdgeAllFaces, bool findSubCurves, bool intersectEntriesIfExisting, bool returnExistingCurveOnIntersectionIfFound)
        {
            BuildIntersectionCurveExcludingBoundaryPoints(sortBy, planeObjStart, planeObjEnd, planeObj, onEdgeAllFaces, returnExistingCurveOnIntersectionIfFound);
            if (findSubCurves)
            {
                foreach (var subEntry in SubEntries)
                {
                    subEntry.BuildIntersectionCurve(sortBy, planeObjStart, planeObjEnd, planeObj, onEdgeAllFaces, false, intersectEntriesIfExisting, returnExistingCurveOnIntersectionIfFound);
                }
            }
            if (StartPlaneEntry != null)
            {
                var sectionPointOnIntersect = StartPlaneEntry.Entry.Face.IntersectPlanePlane(planeObj, StartPlaneEntry.IntersectPlane, StartPlaneEntry.Entry.EdgesOnIntersection, intersectEntriesIfExisting);
                if (sectionPointOnIntersect != null)
                {
                    Curve.InsertCurvePoint(0, sectionPointOnIntersect);
                }
            }
            if (EndPlaneEntry != null)
            {
                var sectionPointOnIntersect = EndPlaneEntry.Entry.Face.IntersectPlanePlane(planeObj, EndPlaneEntry.IntersectPlane, EndPlaneEntry.Entry.EdgesOnIntersection, intersectEntriesIfExisting);
                if (sectionPointOnIntersect != null)
                {
                    Curve.AddCurvePoint(sectionPointOnIntersect);
                }
            }
            // The check runs on the capped curve. Example: IncreasingZ with the first point at z=8
            // and the last at z=2 is not increasing, so the curve is reversed.
            if (sortBy != EnumSortCriterion.Undefined && !IsCurveDirectionAccordingToSortCriterion(Curve, sortBy))
            {
                Curve.Reverse(false);
            }
        }

        /// <summary>
        /// True when the last point is not behind the first along the criterion, allowing a slack
        /// of Snap1D. For example, IncreasingX accepts a last x equal to the first x minus half of
        /// Snap1D. No criterion, or fewer than two points, gives false.
        /// </summary>
        static bool IsCurveDirectionAccordingToSortCriterion(Curve curve, EnumSortCriterion sortBy)
        {
            if (curve == null || sortBy == EnumSortCriterion.Undefined || curve.CurvePoints.Count < 2)
            {
                return false;
            }
            var firstPoint = curve.CurvePoints[0];
            var lastPoint = curve.CurvePoints[curve.CurvePoints.Count - 1];
            switch (sortBy)
            {
                case EnumSortCriterion.IncreasingX:
                    return lastPoint.X > firstPoint.X - Tolerance.Snap1D;
                case EnumSortCriterion.IncreasingY:
                    return lastPoint.Y > firstPoint.Y - Tolerance.Snap1D;
                case EnumSortCriterion.IncreasingZ:
                    return lastPoint.Z > firstPoint.Z - Tolerance.Snap1D;
                case EnumSortCriterion.DecreasingX:
                    return lastPoint.X < firstPoint.X + Tolerance.Snap1D;
                case EnumSortCriterion.DecreasingY:
                    return lastPoint.Y < firstPoint.Y + Tolerance.Snap1D;
                case EnumSortCriterion.DecreasingZ:
                    return lastPoint.Z < firstPoint.Z + Tolerance.Snap1D;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True when the piece's first and last edge points both give a plane-equation value
        /// smaller than Snap in magnitude, so the piece lies in the plane.
        /// </summary>
        static bool EntryIsInPlane(FaceIntersectEntry entry, PlaneObject planeObj)
        {
            if (entry == null || planeObj == null)
            {
                return false;
            }
            var plane = planeObj.GetPlane();
            return Math.Abs(CalculatePlaneValue(plane, entry.EdgePoints[0].Point3D)) < Tolerance.Snap &&
                   Math.Abs(CalculatePlaneValue(plane, entry.EdgePoints[entry.EdgePoints.Count - 1].Point3D)) < Tolerance.Snap;
        }

        /// <summary>
        /// Walks the chain but appends points only within the limit planes. addToCurve starts at 1
        /// or 0 depending on where the first point lies, and AddPoints moves it on at each plane
        /// hit or crossing. Pieces lying in a limit plane at the chain's start are stepped over
        /// first. The far end of the last piece from FindNextCurvePoint is handled last, with no
        /// next piece.
        /// </summary>
        public void BuildIntersectionCurveExcludingBoundaryPoints(EnumSortCriterion sortBy, PlaneObject planeObjStart, PlaneObject planeObjEnd, PlaneObject planeObj, 
            bool onEdgeAllFaces, bool returnExistingCurveOnIntersectionIfFound = true)
        {
            if (!this.Any())
            {
                return;
            }
            // The flag stays true only when every piece lies along edges of one existing curve.
            onEdgeAllFaces = ValidateOnEdgeAllFaces(onEdgeAllFaces);
            InitCurveBuilding();

            EdgeCurvePointEntry firstEdgeCurvePoint;
            var entry = FindFirst(sortBy, out firstEdgeCurvePoint);
            if (entry == null || firstEdgeCurvePoint == null)
            {
                return;
            }
            EdgeCurvePointEntry nextEdgeCurvePoint;
            if (planeObjStart != null)
            {
                // A chain that starts inside a limit plane is advanced past those pieces. The walk
                // can run out, leaving entry null, which ends the build.
                while (EntryIsInPlane(entry, planeObjStart))
                {
                    entry = FindNext(entry, firstEdgeCurvePoint, out nextEdgeCurvePoint);
                    firstEdgeCurvePoint = nextEdgeCurvePoint;
                }
                if (entry == null || firstEdgeCurvePoint == null)
                {
                    return;
                }
            }
            if (planeObjEnd != null)
            {
                while (EntryIsInPlane(entry, planeObjEnd))
                {
                    entry = FindNext(entry, firstEdgeCurvePoint, out nextEdgeCurvePoint);
                    firstEdgeCurvePoint= nextEdgeCurvePoint;
                }
                if (entry == null || firstEdgeCurvePoint == null)
                {
                    return;
                }
            }

            var prevEntry = entry;
            firstEdgeCurvePoint.Point.IntersectFaceStart = entry.Face;
            SetKnucklePointIfNeeded(firstEdgeCurvePoint, entry, entry);
            // When every piece runs along one existing curve, sorting is Undefined and planeObj
            // has no BoundaryCurve, the walk runs only to order the list and set start and end
            // points. Curve then becomes a copy of that existing curve, cut between the planes
            // when both are given. planeObj is read only here, after the other three conditions
            // hold. The pieces are copied before the curve is replaced and added back to the list
            // afterwards.
            if (returnExistingCurveOnIntersectionIfFound && onEdgeAllFaces && sortBy == EnumSortCriterion.Undefined && planeObj.BoundaryCurve == null)
            {
                while (entry != null)
                {
                    entry = FindNext(entry, firstEdgeCurvePoint, out nextEdgeCurvePoint);
                    firstEdgeCurvePoint= nextEdgeCurvePoint;
                }
                var existingEntries = new List<FaceIntersectEntry>();
                existingEntries.AddRange(this);
                BuildIntersectionCurveAlongExistingCurve(planeObjStart, planeObjEnd, prevEntry);
                AddRange(existingEntries);
                return;
            }

            // With only a start plane and a sort, collection starts now if the first point is on
            // that plane, otherwise at the first crossing. With only an end plane and a sort, it
            // starts now and runs until the plane. With both planes it starts now if the first
            // point is on either one, otherwise at the first crossing. Any other case, including a
            // limit with Undefined sort, drops the limits and collects everything.
            addToCurve = 1;
            if (planeObjStart != null && planeObjEnd == null && sortBy != EnumSortCriterion.Undefined)
            {
                planeStart = planeObjStart.GetPlane();
                planeStartValue = CalculatePlaneValue(planeStart, firstEdgeCurvePoint.Point3D);
                // Example: start plane z=5, given as (0,0,1,-5). A first point at z=5 gives 0, so
                // collection starts now; a first point at z=2 gives -3, so it waits for a
                // crossing.
                if (Math.Abs(planeStartValue) < Tolerance.Snap)
                {
                    addToCurve = 1;
                }
                else
                {
                    addToCurve = 0;
                }
            }
            else if (planeObjEnd != null && planeObjStart == null && sortBy != EnumSortCriterion.Undefined)
            {
                planeEnd = planeObjEnd.GetPlane();
                planeEndValue = CalculatePlaneValue(planeEnd, firstEdgeCurvePoint.Point3D);
                addToCurve = 1;
            }
            else if (planeObjStart != null && planeObjEnd != null)
            {
                planeStart = planeObjStart.GetPlane();
                planeEnd = planeObjEnd.GetPlane();
                planeStartValue = CalculatePlaneValue(planeStart, firstEdgeCurvePoint.Point3D);
                planeEndValue = CalculatePlaneValue(planeEnd, firstEdgeCurvePoint.Point3D);
                if (Math.Abs(planeStartValue) < Tolerance.Snap)
                {
                    addToCurve = 1;
                }
                else if (Math.Abs(planeEndValue) < Tolerance.Snap)
                {
                    addToCurve = 1;
                }
                else
                {
                    addToCurve = 0;
                }
            }
            else
            {
                planeObjStart = null;
                planeObjEnd = null;
            }
            if (addToCurve == 1)
            {
                Curve.AddCurvePoint(firstEdgeCurvePoint.Point);
                EdgePoints.Add(firstEdgeCurvePoint);
            }

            entry = FindNext(entry, firstEdgeCurvePoint, out nextEdgeCurvePoint);

            // The walk may take at most Count+1 steps. Running past that guards against a walk
            // that keeps finding pieces; the error is logged and the curve is kept as far as it
            // was built.
            var counter = 0;
            var loopLimit = Count;
             
            while (entry != null && nextEdgeCurvePoint != null)
            {
                // The join point gets its knuckle data and its entry face before AddPoints copies
                // it into the curve.
                SetKnucklePointIfNeeded(nextEdgeCurvePoint, prevEntry, entry);
                nextEdgeCurvePoint.Point.IntersectFaceStart = entry.Face;
                AddPoints(sortBy, planeObjStart, planeObjEnd, prevEntry, nextEdgeCurvePoint, entry);
                firstEdgeCurvePoint = nextEdgeCurvePoint;
                prevEntry = entry;
                entry = FindNext(entry, firstEdgeCurvePoint, out nextEdgeCurvePoint);
                counter++; 
                if (counter > loopLimit)
                {
                    LogService.Error(MethodBase.GetCurrentMethod() + " => Reached while-loop limit", false, false);
                    break;
                }
            }
            // After the loop, firstEdgeCurvePoint is the last join point, so the far end of the
            // last piece is found from it.
            var lastEdgeCurvePoint = FindNextCurvePoint(prevEntry, firstEdgeCurvePoint);
            SetKnucklePointIfNeeded(lastEdgeCurvePoint, prevEntry, null);
            AddPoints(sortBy, planeObjStart, planeObjEnd, prevEntry, lastEdgeCurvePoint, null);
        }

        /// <summary>
        /// Runs before each walk: it clears the boundary pieces, removes duplicate pieces and
        /// empties the curve's points and segments. addToCurve and the limit plane values are set
        /// later by the build itself.
        /// </summary>
        public void InitCurveBuilding()
        {
            StartPlaneEntry = null;
            EndPlaneEntry = null;
            RemoveDuplicates();
            Curve?.CurvePoints.Clear();
            Curve?.Segments.Clear();
        }

        /// <summary>
        /// The same walk as the plane version, but with limit curves: a point reaches a limit when
        /// it lies on that curve within snap, as tested by CompareToCurve. Unlike the plane
        /// version, leading pieces are not stepped over and no boundary pieces are recorded, so no
        /// caps are added afterwards.
        /// </summary>
        public void BuildIntersectionCurveExcludingBoundaryPoints(EnumSortCriterion sortBy, Curve curveStart, Curve curveEnd, PlaneObject planeObj, 
            bool onEdgeAllFaces, bool returnExistingCurveOnIntersectionIfFound = true)
        {
            if (!this.Any())
            {
                return;
            }
            onEdgeAllFaces = ValidateOnEdgeAllFaces(onEdgeAllFaces);
            InitCurveBuilding();

            EdgeCurvePointEntry firstEdgeCurvePoint;
            var entry = FindFirst(sortBy, out firstEdgeCurvePoint);
            EdgeCurvePointEntry nextEdgeCurvePoint;
            // prevEntry keeps the start piece. After the shortcut's walk leaves entry null,
            // prevEntry is still the piece whose first edge gives the existing curve.
            var prevEntry = entry;
            if (entry == null || firstEdgeCurvePoint == null)
            {
                return;
            }
            firstEdgeCurvePoint.Point.IntersectFaceStart = entry.Face;
            SetKnucklePointIfNeeded(firstEdgeCurvePoint, entry, entry);

            if (returnExistingCurveOnIntersectionIfFound && onEdgeAllFaces && sortBy == EnumSortCriterion.Undefined && planeObj.BoundaryCurve == null)
            {
                while (entry != null)
                {
                    entry = FindNext(entry, firstEdgeCurvePoint, out nextEdgeCurvePoint);
                    firstEdgeCurvePoint = nextEdgeCurvePoint;
                }
                var existingEntries = new List<FaceIntersectEntry>();
                existingEntries.AddRange(this);
                BuildIntersectionCurveAlongExistingCurve(curveStart, curveEnd, prevEntry);
                AddRange(existingEntries);
                return;
            }

            addToCurve = 1;
            // The start rules match the plane version, with "on the limit" meaning on the limit
            // curve within snap.
            if (curveStart != null && curveEnd == null && sortBy != EnumSortCriterion.Undefined)
            {
                if (curveStart.IsCurvePointOnCurve(firstEdgeCurvePoint.Point, Tolerance.Snap))
                {
                    addToCurve = 1;
                }
                else
                {
                    addToCurve = 0;
                }
            }
            else if (curveEnd != null && curveStart == null && sortBy != EnumSortCriterion.Undefined)
            {
                addToCurve = 1;
            }
            else if (curveStart != null && curveEnd != null)
            {
                if (curveStart.IsCurvePointOnCurve(firstEdgeCurvePoint.Point, Tolerance.Snap))
                {
                    addToCurve = 1;
                }
                else if (curveEnd.IsCurvePointOnCurve(firstEdgeCurvePoint.Point, Tolerance.Snap))
                {
                    addToCurve = 1;
                }
                else
                {
                    addToCurve = 0;
                }
            }
            else
            {
                curveStart = null;
                curveEnd = null;
            }
            if (addToCurve == 1)
            {
                Curve.AddCurvePoint(firstEdgeCurvePoint.Point);
                EdgePoints.Add(firstEdgeCurvePoint);
            }
            entry = FindNext(entry, firstEdgeCurvePoint, out nextEdgeCurvePoint);

            var counter = 0;
            var loopLimit = Count;
            while (entry != null && nextEdgeCurvePoint != null)
            {
                SetKnucklePointIfNeeded(nextEdgeCurvePoint, prevEntry, entry);
                nextEdgeCurvePoint.Point.IntersectFaceStart = entry.Face;
                AddPoints(sortBy, curveStart, curveEnd, prevEntry, nextEdgeCurvePoint, entry);
                firstEdgeCurvePoint = nextEdgeCurvePoint;
                prevEntry = entry;
                entry = FindNext(entry, firstEdgeCurvePoint, out nextEdgeCurvePoint);
                counter++;
                if (counter > loopLimit)
                {
                    LogService.Error(MethodBase.GetCurrentMethod() + " => Reached while-loop limit", false, false);
                    break;
                }
            }
            var lastEdgeCurvePoint = FindNextCurvePoint(prevEntry, firstEdgeCurvePoint);
            SetKnucklePointIfNeeded(lastEdgeCurvePoint, prevEntry, null);
            AddPoints(sortBy, curveStart, curveEnd, prevEntry, lastEdgeCurvePoint, null);
        }

        /// <summary>
        /// Replaces Curve's points with a copy of the curve behind the piece's first edge on the
        /// intersection, including its surface normals, and keeps Curve's own name. When both limit
        /// planes are given, the copy is trimmed between the points where it meets them, if both
        /// are found, and RevertRound runs. Otherwise the copy stays whole.
        /// </summary>
        void BuildIntersectionCurveAlongExistingCurve(PlaneObject planeObjStart, PlaneObject planeObjEnd, FaceIntersectEntry entry)
        {
            var curveNameTemp = Curve.Name;
            Curve.CopyFrom(entry.EdgesOnIntersection[0].CurveReference.Curve,new TransformationInfo());
            Curve.CopySurfaceNormalsFrom(entry.EdgesOnIntersection[0].CurveReference, new TransformationInfo());
            Curve.Name = curveNameTemp;
            if (planeObjStart != null && planeObjEnd != null)
            {
                Curve.CreateCurveSegments();
                var start = Curve.IntersectGeneralPlane(Curve.Segments, EnumIntersectAsign.Eqal, planeObjStart, null, true);
                var end = Curve.IntersectGeneralPlane(Curve.Segments, EnumIntersectAsign.Eqal, planeObjEnd, null, true);
                if (start != null && end != null)
                {
                    Curve.Trim(start, end, false, true);
                }
                Curve.RevertRound();
            }
        }

        /// <summary>
        /// The same as the plane version, trimming at the copy's intersections with the two limit
        /// curves.
        /// </summary>
        void BuildIntersectionCurveAlongExistingCurve(Curve curveStart, Curve curveEnd, FaceIntersectEntry entry)
        {
            var curveNameTemp = Curve.Name;
            Curve.CopyFrom(entry.EdgesOnIntersection[0].CurveReference.Curve, new TransformationInfo());
            Curve.CopySurfaceNormalsFrom(entry.EdgesOnIntersection[0].CurveReference, new TransformationInfo());
            Curve.Name = curveNameTemp;
            if (curveStart != null && curveEnd != null)
            {
                Curve.CreateCurveSegments();
                var start = Curve.IntersectCurveCurve(curveStart);
                var end = Curve.IntersectCurveCurve(curveEnd);

                if (start != null && end != null)
                {
                    Curve.Trim(start, end, false, true);
                }
                Curve.RevertRound();
            }
        }

        /// <summary>
        /// Unbounded build: every join point and every internal point of each piece goes into the
        /// curve in chain order. The walk stops silently after Count+10 steps. The far end is added
        /// only when it lies more than snap from the last join point, so a last piece whose ends
        /// coincide adds no repeated point.
        /// </summary>
        public void BuildIntersectionCurve(EnumSortCriterion sortBy)
        {
            if (!this.Any())
            {
                return;
            }

            InitCurveBuilding();

            EdgeCurvePointEntry firstEdgeCurvePoint;
            var entry = FindFirst(sortBy, out firstEdgeCurvePoint);
            if (entry == null || firstEdgeCurvePoint == null)
            {
                return;
            }
            EdgeCurvePointEntry nextEdgeCurvePoint;
            SetKnucklePointIfNeeded(firstEdgeCurvePoint, entry, entry);
            Curve.AddCurvePoint(firstEdgeCurvePoint.Point);
            EdgePoints.Add(firstEdgeCurvePoint);

            var prevEntry = entry;
            entry = FindNext(entry, firstEdgeCurvePoint, out nextEdgeCurvePoint);

            var counter = 0;
            while (entry != null && nextEdgeCurvePoint != null)
            {
                SetKnucklePointIfNeeded(nextEdgeCurvePoint, prevEntry, entry);
                foreach (var ip in prevEntry.InternalPoints)
                {
                    Curve.AddCurvePoint(ip);
                }
                Curve.AddCurvePoint(nextEdgeCurvePoint.Point);
                EdgePoints.Add(nextEdgeCurvePoint);
                firstEdgeCurvePoint = nextEdgeCurvePoint;
                prevEntry = entry;
                entry = FindNext(entry, firstEdgeCurvePoint, out nextEdgeCurvePoint);
                counter++;
                if (counter > (Count + 10))
                {
                    break;
                }
            }
            var lastEdgeCurvePoint = FindNextCurvePoint(prevEntry, firstEdgeCurvePoint);
            SetKnucklePointIfNeeded(lastEdgeCurvePoint, prevEntry, null);
            foreach (var ip in prevEntry.InternalPoints)
            {
                Curve.AddCurvePoint(ip);
            }
            if (lastEdgeCurvePoint != null && lastEdgeCurvePoint.Point.DistanceToSquared(firstEdgeCurvePoint.Point) > Tolerance.SnapSquared)
            {
                Curve.AddCurvePoint(lastEdgeCurvePoint.Point);
                EdgePoints.Add(lastEdgeCurvePoint);
            }
        }

        /// <summary>
        /// While collecting, appends prevEntry's internal points and then the join point, tagged
        /// with prevEntry's surface function type. The last existing point gets it as its outgoing
        /// type, internal points as both types, and the join point as its incoming type. Between
        /// the two steps, CompareToCurve may start or end collection. Example: at counter 1 with
        /// the join point on the end curve, CompareToCurve appends it and moves to 2, so the later
        /// append is skipped and the point is added once.
        /// </summary>
        private void AddPoints(EnumSortCriterion sortBy, Curve curveStart, Curve curveEnd, FaceIntersectEntry prevEntry, EdgeCurvePointEntry nextPoint, FaceIntersectEntry entry)
        {
            var surfaceFunctionType = EnumSurfaceFunctionType.UNDEFINED;
            if (prevEntry.Face?.Surface != null)
            {
                surfaceFunctionType = prevEntry.Face.Surface.FunctionType;
            }

            if (addToCurve == 1)
            {
                if (Curve.CurvePoints.Count > 0)
                {
                    Curve.CurvePoints[Curve.CurvePoints.Count - 1].FunctionTypeOut = surfaceFunctionType;
                }
                foreach (var ip in prevEntry.InternalPoints)
                {
                    ip.FunctionTypeIn = surfaceFunctionType;
                    ip.FunctionTypeOut = surfaceFunctionType;
                    Curve.AddCurvePoint(ip);
                }
                prevEntry.IsIncludedInCurve = true;
            }
            CompareToCurve(curveStart, nextPoint, sortBy);
            CompareToCurve(curveEnd, nextPoint, sortBy);
            if (addToCurve == 1)
            {
                nextPoint.Point.FunctionTypeIn = surfaceFunctionType;
                Curve.AddCurvePoint(nextPoint.Point);
                EdgePoints.Add(nextPoint);
            }
            // While the counter is odd and above 1 with Undefined sort, the next piece is routed
            // into the newest sub-list instead of the main curve.
            if ((addToCurve > 1) && ((addToCurve % 2) > 0) && sortBy == EnumSortCriterion.Undefined && SubEntries.Count > 0 && entry != null)
            {
                SubEntries[SubEntries.Count - 1].Add(entry);
            }
        }

        /// <summary>
        /// Checks each of prevEntry's internal points, then the join point, against the limit
        /// planes. A point lying in a limit plane moves the counter on, and is appended if the
        /// counter is now 1 or 2, meaning collection starts or ends there. A sign change since the
        /// last point means a crossing between points; CheckIfPointIsCrossingPlane records it
        /// without appending. Other points are appended while the counter is 1. The end plane is
        /// tested for in-plane only when the start plane was not hit.
        /// </summary>
        private void AddPoints(EnumSortCriterion sortBy, PlaneObject planeObjStart, PlaneObject planeObjEnd, FaceIntersectEntry prevEntry, EdgeCurvePointEntry nextPoint, FaceIntersectEntry entry)
        {
            // Crossings open sub-lists only when both limits exist.
            var useSubCurve = planeObjStart != null && planeObjEnd != null;
            foreach (var ip in prevEntry.InternalPoints)
            {
                if (planeObjStart == null && planeObjEnd == null)
                {
                    prevEntry.IsIncludedInCurve = true;
                    Curve.AddCurvePoint(ip);
                    continue;
                }
                var crossedStartPlane = false;
                var crossedEndPlane = false;
                if (planeObjStart != null)
                {
                    crossedStartPlane = IsPointInPlane(true, ip, sortBy);
                    if (crossedStartPlane && addToCurve <= 2 && addToCurve >= 1)
                    {
                        prevEntry.IsIncludedInCurve = true;
                        Curve.AddCurvePoint(ip);
                    }
                    else
                    {
                        CheckIfPointIsCrossingPlane(true, ip, prevEntry, planeObjStart, useSubCurve);
                    }
                }
                if (planeObjEnd != null)
                {
                    if (!crossedStartPlane)
                    {
                        crossedEndPlane = IsPointInPlane(false, ip, sortBy);
                        if (crossedEndPlane && addToCurve <= 2 && addToCurve >= 1)
                        {
                            prevEntry.IsIncludedInCurve = true;
                            Curve.AddCurvePoint(ip);
                        }
                    }
                    if (!crossedEndPlane)
                    {
                        CheckIfPointIsCrossingPlane(false, ip, prevEntry, planeObjEnd, useSubCurve);
                    }
                }
                if (addToCurve == 1 && !crossedStartPlane && !crossedEndPlane)
                {
                    prevEntry.IsIncludedInCurve = true;
                    Curve.AddCurvePoint(ip);
                }
                else if ((addToCurve > 1) && ((addToCurve % 2) > 0) && sortBy == EnumSortCriterion.Undefined && SubEntries.Count > 0 && entry != null)
                {
                    SubEntries[SubEntries.Count - 1].Add(entry);
                }
            }
            // With no limits, every point is appended and the piece is marked included.
            if (planeObjStart == null && planeObjEnd == null)
            {
                prevEntry.IsIncludedInCurve = true;
                Curve.AddCurvePoint(nextPoint.Point);
                EdgePoints.Add(nextPoint);
                return;
            }
            var crossedStart = false;
            var crossedEnd = false;
            if (planeObjStart != null)
            {
                crossedStart = IsPointInPlane(true, nextPoint.Point, sortBy);
                if (crossedStart && addToCurve <= 2 && addToCurve >= 1)
                {
                    prevEntry.IsIncludedInCurve = true;
                    Curve.AddCurvePoint(nextPoint.Point);
                    EdgePoints.Add(nextPoint);
                }
                else
                {
                    CheckIfPointIsCrossingPlane(true, nextPoint.Point, prevEntry, planeObjStart, useSubCurve);
                }
            }
            if (planeObjEnd != null)
            {
                if (!crossedStart)
                {
                    crossedEnd = IsPointInPlane(false, nextPoint.Point, sortBy);
                    if (crossedEnd && addToCurve <= 2 && addToCurve >= 1)
                    {
                        prevEntry.IsIncludedInCurve = true;
                        Curve.AddCurvePoint(nextPoint.Point);
                        EdgePoints.Add(nextPoint);
                    }
                }
                if (!crossedEnd)
                {
                    CheckIfPointIsCrossingPlane(false, nextPoint.Point, prevEntry, planeObjEnd, useSubCurve);
                }
            }
            // For the join point, the next piece goes into the newest sub-list when both limits
            // exist. For internal points, Undefined sort is required instead.
            if (addToCurve == 1 && !crossedStart && !crossedEnd)
            {
                prevEntry.IsIncludedInCurve = true;
                Curve.AddCurvePoint(nextPoint.Point);
                EdgePoints.Add(nextPoint);
            }
            else if ((addToCurve > 1) && ((addToCurve % 2) > 0) && useSubCurve && SubEntries.Count > 0 && entry != null)
            {
                SubEntries[SubEntries.Count - 1].Add(entry);
            }
        }

        /// <summary>
        /// Keeps the flag only if every piece has edges on the intersection and every such edge
        /// references the same curve as the first edge of the first piece. One piece without edges,
        /// or one edge on another curve, turns it off. It reads this[0], so it needs at least one
        /// piece, which its callers check first.
        /// </summary>
        bool ValidateOnEdgeAllFaces(bool onEdgeAllFaces)
        {
            if (!onEdgeAllFaces)
            {
                return false;
            }
            if (this[0].EdgesOnIntersection == null || this[0].EdgesOnIntersection.Count == 0)
            {
                return false;
            }
            var existingCurve = this[0].EdgesOnIntersection[0].CurveReference.Curve;
            for (var i = 0; i < Count; i++)
            {
                if (this[i].EdgesOnIntersection == null || this[i].EdgesOnIntersection.Count == 0)
                {
                    return false;
                }
                foreach (var edge in this[i].EdgesOnIntersection)
                {
                    var curve = edge.CurveReference.Curve;
                    if (existingCurve != curve)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Gathers, without repeats, the curve references of all edges on the intersection of the
        /// pieces GetActiveEntries returns for the surface.
        /// </summary>
        public List<CurveReference> FindExistingCurvesAlongIntersection(Surface surf)
        {
            HashSet<CurveReference> existingCurveRefs = new HashSet<CurveReference>();
            var activeEntries = GetActiveEntries(surf);
            foreach (var e in activeEntries)
            {
                if (e.EdgesOnIntersection != null)
                {
                    foreach (var edge in e.EdgesOnIntersection)
                    {
                        if (edge != null)
                            existingCurveRefs.Add(edge.CurveReference);
                    }
                }
            }

            return existingCurveRefs.ToList();
        }

        /// <summary>
        /// Evaluates Ax+By+Cz+D. The result is zero on the plane and its sign gives the side; it
        /// equals the signed distance only when (A,B,C) has length 1. Example: plane (0,0,1,-5) and
        /// a point at z=7 gives 2.
        /// </summary>
        static double CalculatePlaneValue(Plane plane, Point3D p)
        {
            return plane.A * p.X + plane.B * p.Y + plane.C * p.Z + plane.D;
        }

        /// <summary>
        /// Called for each limit curve at each join point. When the point lies on the limit: at
        /// counter 1 it appends the point, ending collection; at an even counter above 1 with
        /// Undefined sort it opens a sub-list with a new curve. The counter then moves on. At 0 it
        /// only moves to 1, and the caller appends the point.
        /// </summary>
        void CompareToCurve(Curve limitCurve, EdgeCurvePointEntry edgePoint, EnumSortCriterion sortBy)
        {
            if (limitCurve == null)
            {
                return;
            }
            if (!limitCurve.IsCurvePointOnCurve(edgePoint.Point, Tolerance.Snap))
            {
                return;
            }
            if (addToCurve == 1)
            {
                Curve.AddCurvePoint(edgePoint.Point);
                EdgePoints.Add(edgePoint);
            }
            else if ((addToCurve > 1) && ((addToCurve % 2) == 0) && sortBy == EnumSortCriterion.Undefined)
            {
                var subCurve = new Curve() { Name = Curve.Name + SubEntries.Count.ToString() };
                var newList = new ListFaceIntersectEntry(subCurve);
                SubEntries.Add(newList);
            }
            addToCurve++;
        }

        /// <summary>
        /// Handles a point lying in a limit plane. It opens a sub-list when the counter is even and
        /// above 1 with Undefined sort, moves the counter on, and flips the stored sign because the
        /// walk now passes to the other side. It relies on planeStart or planeEnd having been set
        /// by the current build.
        /// </summary>
        bool IsPointInPlane(bool startLimit, CurvePoint cp, EnumSortCriterion sortBy)
        {
            var plane = startLimit ? planeStart : planeEnd;
            if (plane.IsPointInPlane(cp.Point3D, Tolerance.Snap))
            {
                if ((addToCurve > 1) && ((addToCurve % 2) == 0) && sortBy == EnumSortCriterion.Undefined)
                {
                    var subCurve = new Curve() { Name = Curve.Name + SubEntries.Count.ToString() };
                    var newList = new ListFaceIntersectEntry(subCurve);
                    SubEntries.Add(newList);
                }
                addToCurve++;
                if (startLimit)
                {
                    planeStartValue *= -1;
                }
                else
                {
                    planeEndValue *= -1;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Detects a crossing between the previous point and cp from a sign change in the plane
        /// value. Limits whose stored value is within Snap of zero, because the first point lay in
        /// the plane, are ignored. Example: stored 2 and cp gives -1, so the product is -2 and a
        /// crossing is found. At counter 0 the piece becomes StartPlaneEntry and at 1
        /// EndPlaneEntry, for whichever limit this is. At an even counter above 1 it opens a
        /// sub-list holding the piece, if allowed. The counter then moves on and the sign flips,
        /// here to -2.
        /// </summary>
        void CheckIfPointIsCrossingPlane(bool startLimit, CurvePoint cp, FaceIntersectEntry currentEntry, PlaneObject planeObjLimit, bool allowSubEntries)
        {
            var plane = startLimit ? planeStart : planeEnd;
            var planeValue = startLimit ? planeStartValue : planeEndValue;
            if (!(CalculatePlaneValue(plane, cp.Point3D) * planeValue < 0 && Math.Abs(planeValue) > Tolerance.Snap))
            {
                return;
            }

            if ((addToCurve > 1 && addToCurve % 2 == 0) && allowSubEntries)
            {
                var subCurve = new Curve { Name = Curve.Name + SubEntries.Count.ToString() };
                var newList = new ListFaceIntersectEntry(subCurve);
                SubEntries.Add(newList);
                newList.Add(currentEntry);
            }
            else if (addToCurve == 0)
            {
                StartPlaneEntry = new FaceIntersectBoundaryEntry()
                {
                    Entry = currentEntry,
                    IntersectPlane = planeObjLimit
                };
            }
            else if (addToCurve == 1)
            {
                EndPlaneEntry = new FaceIntersectBoundaryEntry()
                {
                    Entry = currentEntry,
                    IntersectPlane = planeObjLimit
                };
            }
            addToCurve++;
            if (startLimit)
            {
                planeStartValue *= -1;
            }
            else
            {
                planeEndValue *= -1;
            }
        }

        /// <summary>
        /// Intersects every piece with a plane and returns each distinct point with its face. A
        /// piece's edge points lying in the plane come first, and missing surface normals are
        /// filled for them. The face is intersected only when none lies in the plane, and only
        /// after a quick test: the piece must cross the plane when one point per piece is wanted,
        /// or the face box must overlap the plane's box when more are. edge, when given, keeps only
        /// points it accepts. The search stops once solMax points are found.
        /// </summary>
        public List<Tuple<CurvePoint, Face>> IntersectEntriesPlane(PlaneObject plane, int solMax = int.MaxValue, int solMaxPerEntry = int.MaxValue, bool addIntersectionPointToCurve = false, Edge edge = null)
        {
            var foundIntersectionPoints = new List<CurvePoint>();
            var result = new List<Tuple<CurvePoint, Face>>();
            foreach (var currentEntry in this)
            {
                var pointsExist = false;
                foreach (var currentEdgePoint in currentEntry.EdgePoints)
                {
                    if (!plane.IsPointInPlane(currentEdgePoint.Point3D, Tolerance.Snap))
                    {
                        continue;
                    }
                    bool cut = edge == null || edge.IsIntersectionPlanePointOnEdge(currentEdgePoint.Point, plane);
                    if (!cut)
                        continue;
                    if (foundIntersectionPoints.AddIfValueNotExisting(currentEdgePoint.Point))
                    {
                        if (currentEdgePoint.Point.SurfaceNormalIn.LengthSquared<Tolerance.SnapSquared &&
                            currentEdgePoint.Point.SurfaceNormalOut.LengthSquared<Tolerance.SnapSquared)
                        {
                            SetSurfaceNormalInAndOut(currentEdgePoint, currentEntry);
                        }
                        result.Add(new Tuple<CurvePoint, Face>(currentEdgePoint.Point, currentEntry.Face));
                    }
                    pointsExist = true;
                }
                if (result.Count == solMax)
                {
                    return result;
                }
                //we only wish to intersect intersection entries. i.e. not entries that may overlap
                if (pointsExist) continue;
                // Pieces that already gave in-plane edge points are not intersected again. Pieces
                // that fail the quick test are skipped without a face intersection.
                if (!(solMaxPerEntry == 1 && currentEntry.IsCrossingPlane(plane, 1) ||
                      solMaxPerEntry > 1 && currentEntry.Face.GetBoundingBox().IsOverlappingOrTouching(plane.BoundingBox, 1))) continue;

                var currentEntries =
                    currentEntry.Face.IntersectPlanePlane(currentEntry.IntersectionPlane,
                        plane, currentEntry.EdgesOnIntersection, true, solMaxPerEntry);
                foreach (var currentEdgeCurvePoint in currentEntries)
                {
                    bool cut = edge == null || edge.IsIntersectionPlanePointOnEdge(currentEdgeCurvePoint, plane);
                    if (!cut)
                        continue;
                    if (currentEdgeCurvePoint != null && foundIntersectionPoints.AddIfValueNotExisting(currentEdgeCurvePoint))
                    {
                        result.Add(new Tuple<CurvePoint, Face>(currentEdgeCurvePoint, currentEntry.Face));
                        // With addIntersectionPointToCurve set, the point records how it can be
                        // inserted into this list's curve for this plane and piece.
                        if (addIntersectionPointToCurve)
                        {
                            currentEdgeCurvePoint.AddInsertInfo(new CurvePointInsertionInfo(
                                plane, currentEntry, Curve));
                        }
                    }
                    if (result.Count == solMax)
                    {
                        return result;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Fills a point's incoming and outgoing surface normals. If none of the point's
        /// intersecting edges belongs to the piece's face, the surface normal is used, split by
        /// Curve when Curve has segments. Otherwise the face normal along that edge is used. If
        /// another piece starts or ends at the point, that piece's normal along its own edge
        /// supplies the other side: a piece earlier in the list gives the incoming normal, a later
        /// one the outgoing.
        /// </summary>
        private void SetSurfaceNormalInAndOut(EdgeCurvePointEntry ecp, FaceIntersectEntry currentEntry)
        {
            if (ecp == null || currentEntry == null)
            {
                return;
            }
            var edge = ecp.GetIntersectingEdges?.FirstOrDefault(e => currentEntry.Face.Edges.Contains(e));
            if (edge == null)
            {
                if (Curve.Segments.Count > 0)
                {
                    currentEntry.Face.Surface.GetSurfaceNormalOnCurvePoint(ecp.Point, Curve, out Vector3D surfNormIn, out Vector3D surfNormOut);
                    ecp.Point.SurfaceNormalIn = surfNormIn;
                    ecp.Point.SurfaceNormalOut = surfNormOut;
                    return;
                }
                var vector = currentEntry.Face.Surface.GetSurfaceNormal(ecp.Point3D);
                ecp.Point.SurfaceNormalIn = vector;
                ecp.Point.SurfaceNormalOut = vector;
                return;
            }
            var surfaceNormal = currentEntry.Face.GetNormalOnEdge(ecp.Point3D, edge, false);
            if (Count == 1)
            {
                ecp.Point.SurfaceNormalIn = surfaceNormal;
                ecp.Point.SurfaceNormalOut = surfaceNormal;
                return;
            }
            var entryIndex = IndexOf(currentEntry);
            for (int i = 0; i < Count; i++)
            {
                var entry = this[i];
                Vector3D? vectorOther = null;
                // The first other piece found touching the point decides; the loop returns at
                // once.
                if (entry != currentEntry && entry.StartPoint.Point.DistanceToSquared(ecp.Point) < Tolerance.SnapSquared)
                {
                    edge = entry.StartPoint.GetIntersectingEdges.FirstOrDefault(e => entry.Face.Edges.Contains(e));
                    if (edge != null)
                    {
                        vectorOther = entry.Face.GetNormalOnEdge(entry.StartPoint.Point3D, edge, false);
                    }
                }
                else if (entry != currentEntry && entry.EndPoint.Point.DistanceToSquared(ecp.Point) < Tolerance.SnapSquared)
                {
                    edge = entry.EndPoint.GetIntersectingEdges.FirstOrDefault(e => entry.Face.Edges.Contains(e));
                    if (edge != null)
                    {
                        vectorOther = entry.Face.GetNormalOnEdge(entry.EndPoint.Point3D, edge, false);
                    }
                }
                if (vectorOther.HasValue)
                {
                    if (i < entryIndex)
                    {
                        ecp.Point.SurfaceNormalIn = vectorOther.Value;
                        ecp.Point.SurfaceNormalOut = surfaceNormal;
                    }
                    else
                    {
                        ecp.Point.SurfaceNormalIn = surfaceNormal;
                        ecp.Point.SurfaceNormalOut = vectorOther.Value;
                    }
                    return;
                }
            }
            ecp.Point.SurfaceNormalIn = surfaceNormal;
            ecp.Point.SurfaceNormalOut = surfaceNormal;
        }

        /// <summary>
        /// The same search as the list-returning version, but it collects only points and reports a
        /// status. IntersectionNotPossible from any face intersection stops it at once; otherwise
        /// the result is found when at least one point was collected. Edge points found here get no
        /// surface normals.
        /// </summary>
        public IntersectionResults IntersectEntriesPlane(PlaneObject plane, int solMax, int solMaxPerEntry, bool addIntersectionPointToCurve, Edge edge, out List<CurvePoint> intersectionPoints)
        {
            intersectionPoints = new List<CurvePoint>();
            foreach (var currentEntry in this)
            {
                var pointsExist = false;
                foreach (var currentEdgePoint in currentEntry.EdgePoints)
                {
                    if (!plane.IsPointInPlane(currentEdgePoint.Point3D, Tolerance.Snap))
                    {
                        continue;
                    }
                    bool cut = edge == null || edge.IsIntersectionPlanePointOnEdge(currentEdgePoint.Point, plane);
                    if (!cut)
                        continue;
                    intersectionPoints.AddIfValueNotExisting(currentEdgePoint.Point);
                    pointsExist = true;
                }
                if (intersectionPoints.Count == solMax)
                {
                    return IntersectionResults.IntersectionFound;
                }
                //we only wish to intersect intersection entries. i.e. not entries that may overlap
                if (pointsExist) continue;
                if (!(solMaxPerEntry == 1 && currentEntry.IsCrossingPlane(plane, 1) ||
                      solMaxPerEntry > 1 && currentEntry.Face.GetBoundingBox().IsOverlappingOrTouching(plane.BoundingBox, 1))) continue;

                if (currentEntry.Face.IntersectPlanePlane(currentEntry.IntersectionPlane, plane, currentEntry.EdgesOnIntersection, true, solMaxPerEntry, Tolerance.Snap, out List<CurvePoint> entries, true) == IntersectionResults.IntersectionNotPossible)
                {
                    return IntersectionResults.IntersectionNotPossible;
                }
                foreach (var currentEdgeCurvePoint in entries)
                {
                    bool cut = edge == null || edge.IsIntersectionPlanePointOnEdge(currentEdgeCurvePoint, plane);
                    if (!cut)
                        continue;
                    if (currentEdgeCurvePoint != null && intersectionPoints.AddIfValueNotExisting(currentEdgeCurvePoint))
                    {
                        if (addIntersectionPointToCurve)
                        {
                            currentEdgeCurvePoint.AddInsertInfo(new CurvePointInsertionInfo(
                                plane, currentEntry, Curve));
                        }
                    }
                    if (intersectionPoints.Count == solMax)
                    {
                        return IntersectionResults.IntersectionFound;
                    }
                }
            }
            if (intersectionPoints?.Count > 0)
                return IntersectionResults.IntersectionFound;
            return IntersectionResults.IntersectionNotFound;
        }

        /// <summary>
        /// Finds the points where this chain meets another curve. Edge points shared with a curve
        /// of the same name are returned first if there are any. Otherwise the other curve's plane
        /// is used: a single piece's intersection plane if its face belongs to the surface being
        /// trimmed, else a single planar face's plane, else a plane derived from the curve with the
        /// trimmed surface's plane as a hint. Up to twice solMax plane hits are kept if
        /// AddEntryIntersectionPointToCurves accepts them, up to solMax.
        /// </summary>
        public List<CurvePoint> IntersectEntriesCurve(Curve intersectionCurve, int solMax, bool addIntersectionPointToCurve, Edge edge, SurfaceObject surfaceToTrim = null)
        {
            if (!Curve.BoundingBox.IsOverlappingOrTouching(intersectionCurve.BoundingBox, 1))
            {
                return new List<CurvePoint>();
            }

            var foundIntersectionPoints = FindEdgePointsOnCurve(intersectionCurve, solMax);
            if (foundIntersectionPoints?.Count > 0)
            {
                return foundIntersectionPoints;
            }
            if (foundIntersectionPoints == null)
            {
                foundIntersectionPoints = new List<CurvePoint>();
            }

            PlaneObject curvePlane = null;
            PlaneObject surfacePlane = null;
            if (surfaceToTrim != null)
            {
                if (intersectionCurve.IntersectionEntries?.Count == 1
                    && surfaceToTrim.OwnerSurface.Faces.Contains(intersectionCurve.IntersectionEntries[0].Face))
                {
                    curvePlane = intersectionCurve.IntersectionEntries[0].IntersectionPlane;
                }
                else if (intersectionCurve.IntersectionEntries?.Count == 1 && intersectionCurve.IntersectionEntries[0].Face.IsPlane)
                {
                    curvePlane = intersectionCurve.IntersectionEntries[0].Face.CreatePlane(false);
                }
                if (surfaceToTrim.OwnerSurface.IsPlane(out PlaneObject planeObject))
                {
                    surfacePlane = new PlaneObject(planeObject);
                }
            }
            if (curvePlane == null)
            {
                curvePlane = intersectionCurve.TryGetPlaneObjectFromCurve(new List<PlaneObject>() { surfacePlane });
            }

            if (curvePlane != null)
            {
                var currentEntries = IntersectEntriesPlane(curvePlane, solMax * 2, 1, addIntersectionPointToCurve, edge);
                foreach (var currentEntry in currentEntries)
                {
                    if (foundIntersectionPoints.Count >= solMax || foundIntersectionPoints.ContainsValue(currentEntry.Item1) ||
                        !AddEntryIntersectionPointToCurves(currentEntry.Item1, intersectionCurve, null, null, null, curvePlane))
                    {
                        continue;
                    }
                    foundIntersectionPoints.Add(currentEntry.Item1);
                }
            }

            return foundIntersectionPoints;
        }

        /// <summary>
        /// The status-returning twin of the method above. Here the trimmed surface's plane is used
        /// only when OwnerSurface itself is a PlaneObject, and IntersectionNotPossible from the
        /// plane search is passed straight back. The out list stays null when the bounding boxes do
        /// not meet.
        /// </summary>
        public IntersectionResults IntersectEntriesCurve(Curve intersectionCurve, int solMax, bool addIntersectionPointToCurve, Edge edge, out List<CurvePoint> intersectionPoints, SurfaceObject surfaceToTrim = null)
        {
            intersectionPoints = null;
            if (!Curve.BoundingBox.IsOverlappingOrTouching(intersectionCurve.BoundingBox, 1))
            {
                return IntersectionResults.IntersectionNotFound;
            }

            intersectionPoints = FindEdgePointsOnCurve(intersectionCurve, solMax);
            if (intersectionPoints?.Count > 0)
            {
                return IntersectionResults.IntersectionFound;
            }
            if (intersectionPoints == null)
            {
                intersectionPoints = new List<CurvePoint>();
            }

            PlaneObject curvePlane = null;
            PlaneObject surfacePlane = null;
            if (surfaceToTrim != null)
            {
                if (intersectionCurve.IntersectionEntries?.Count == 1
                    && surfaceToTrim.OwnerSurface.Faces.Contains(intersectionCurve.IntersectionEntries[0].Face))
                {
                    curvePlane = intersectionCurve.IntersectionEntries[0].IntersectionPlane;
                }
                else if (intersectionCurve.IntersectionEntries?.Count == 1 && intersectionCurve.IntersectionEntries[0].Face.IsPlane)
                {
                    curvePlane = intersectionCurve.IntersectionEntries[0].Face.CreatePlane(false);
                }
                if (surfaceToTrim.OwnerSurface is PlaneObject planeObject)
                {
                    surfacePlane = new PlaneObject(planeObject);
                }
            }
            if (curvePlane == null)
            {
                curvePlane = intersectionCurve.TryGetPlaneObjectFromCurve(new List<PlaneObject>() { surfacePlane });
            }

            if (curvePlane != null)
            {
                if (IntersectEntriesPlane(curvePlane, solMax * 2, 1, addIntersectionPointToCurve, edge, out var entries) == IntersectionResults.IntersectionNotPossible)
                {
                    return IntersectionResults.IntersectionNotPossible;
                }
                foreach (var entry in entries)
                {
                    if (intersectionPoints.Count >= solMax || intersectionPoints.ContainsValue(entry) ||
                        !AddEntryIntersectionPointToCurves(entry, intersectionCurve, null, null, null, curvePlane))
                    {
                        continue;
                    }
                    intersectionPoints.Add(entry);
                }
            }
            if (intersectionPoints?.Count > 0)
                return IntersectionResults.IntersectionFound;
            return IntersectionResults.IntersectionNotFound;
        }

        /// <summary>
        /// Collects edge points whose intersecting edges include one on a curve with the same name
        /// as intersectionCurve and that lie on both curves within snap. Pieces whose boxes miss
        /// the curve's box are skipped. Once solMax points are held, it returns when the next
        /// candidate is reached.
        /// </summary>
        List<CurvePoint> FindEdgePointsOnCurve(Curve intersectionCurve, int solMax)
        {
            var result = new List<CurvePoint>();
            foreach (var entry in this)
            {
                if (!entry.GetBoundingBox().IsOverlappingOrTouching(intersectionCurve.BoundingBox, 1))
                {
                    continue;
                }

                foreach (var ep in entry.EdgePoints)
                {
                    if (!ep.HasIntersectingEdges)
                    {
                        continue;
                    }
                    if (!ep.GetIntersectingEdges.Any(e => e.Curve.Name == intersectionCurve.Name))
                    {
                        continue;
                    }
                    if (result.Count == solMax)
                    {
                        return result;
                    }
                    if (Curve.IsCurvePointOnCurve(ep.Point, Tolerance.Snap) &&
                        intersectionCurve.IsCurvePointOnCurve(ep.Point, Tolerance.Snap))
                    {
                        result.AddIfValueNotExisting(ep.Point);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The plane step of IntersectEntriesCurve, for a plane the caller already has.
        /// </summary>
        internal List<CurvePoint> IntersectEntriesPlanarCurve(PlaneObject curvePlane, Curve intersectionCurve, int solMax, bool addIntersectionPointToCurve)
        {
            var foundIntersectionPoints = new List<CurvePoint>();
            if (curvePlane == null)
            {
                return foundIntersectionPoints;
            }
            var currentEntries = IntersectEntriesPlane(curvePlane, solMax * 2, 1, addIntersectionPointToCurve, null);
            foreach (var currentEntry in currentEntries)
            {
                if (foundIntersectionPoints.Count >= solMax || foundIntersectionPoints.ContainsValue(currentEntry.Item1) ||
                    !AddEntryIntersectionPointToCurves(currentEntry.Item1, intersectionCurve, null, null, null, curvePlane))
                {
                    continue;
                }
                foundIntersectionPoints.Add(currentEntry.Item1);
            }
            return foundIntersectionPoints;
        }

        /// <summary>
        /// Tries four ways in order and returns the first non-empty result. First come pieces
        /// sharing a face, then this chain against the other curve, then the other chain against
        /// this curve, and last the planes of planar faces pair by pair. The two curve steps add
        /// insertion info to the points.
        /// </summary>
        public List<CurvePoint> IntersectEntriesEntries(ListFaceIntersectEntry intEntries, int solMax, SurfaceObject surfaceToTrim)
        {
            var intEntryPoints = IntersectEntriesWithSameFace(intEntries, solMax);
            if (intEntryPoints.Count > 0)
            {
                return intEntryPoints;
            }

            intEntryPoints = IntersectEntriesCurve(intEntries.Curve, solMax, true, null, surfaceToTrim);
            if (intEntryPoints.Count > 0)
            {
                return intEntryPoints;
            }
            intEntryPoints = intEntries.IntersectEntriesCurve(Curve, solMax, true, null, surfaceToTrim);
            if (intEntryPoints.Count > 0)
            {
                return intEntryPoints;
            }
            intEntryPoints = IntersectEntries_UsingIntersectionPlaneAndPlaneFaces(intEntries, solMax);
            return intEntryPoints;
        }

        /// <summary>
        /// Tests each pair (this piece i, other piece j) in parallel and stores the hit in
        /// intersections[i][j]. Each cell is written by one iteration only, and the grid is read
        /// row by row afterwards, so the result order does not depend on thread timing. Pairs on
        /// the same surface, or with boxes that do not meet, are skipped.
        /// </summary>
        private List<CurvePoint> IntersectEntries_UsingIntersectionPlaneAndPlaneFaces(ListFaceIntersectEntry intEntries, int solMax)
        {
            var intEntryPoints = new List<CurvePoint>();
            var intersections = this.Select(e => intEntries.Select(ie => (CurvePoint)null).ToList()).ToList();
            Parallel.For(0, Count, new SurfaceGeometryParallelOptions(), i =>
            {
                FaceIntersectEntry entry = this[i];
                Parallel.For(0, intEntries.Count, new SurfaceGeometryParallelOptions(), j =>
                {
                    var other = intEntries[j];
                    CurvePoint result = null;
                    if (entry.Face.Surface == other.Face.Surface)
                        return;
                    var boundingBox = entry.GetBoundingBox();
                    var otherBoundingBox = other.GetBoundingBox();
                    if (!boundingBox.IsOverlappingOrTouching(otherBoundingBox, 1))
                        return;
                    bool checkOtherFace = false;
                    // A planar face on this side gives the cutting plane. If that plane coincides
                    // with the other piece's intersection plane, this piece's intersection plane
                    // is used instead when the two intersection planes differ. When they match as
                    // well, the other face is tried if it is planar. An edge point of the other
                    // piece lying in the cutting plane is taken before the other face is
                    // intersected.
                    if (entry.Face.IsPlane)
                    {
                        var plane = entry.Face.CreatePlane(false);
                        if (plane != null)
                        {
                            // set bool if Face is plane and has same IntersectionPlane to handle edge cases
                            bool isSamePlane = false;
                            if (plane.IsSamePlaneAs(other.IntersectionPlane))
                            {
                                isSamePlane = true;
                                if (!entry.IntersectionPlane.IsSamePlaneAs(other.IntersectionPlane))
                                {
                                    plane = entry.IntersectionPlane;
                                    isSamePlane = false;
                                }
                                else if (other.Face.IsPlane)
                                {
                                    checkOtherFace = true;
                                }
                            }

                            if (!isSamePlane)
                            {
                                foreach (var edgePoint in other.EdgePoints)
                                {
                                    if (plane.IsPointInPlane(edgePoint.Point3D, Tolerance.Snap))
                                    {
                                        result = edgePoint.Point;
                                        break;
                                    }
                                }
                            }
                            if (result == null && !checkOtherFace)
                                result = other.Face.IntersectPlanePlane(other.IntersectionPlane,
                                                                             plane, other.EdgesOnIntersection,
                                                                             true);
                            if (AddEntryIntersectionPointToCurves(result, intEntries.Curve, entry, other,
                                                                  entry.IntersectionPlane, plane))
                            {
                                intersections[i][j] = result;
                            }
                        }
                        else
                        {
                            checkOtherFace = true;
                        }
                    }
                    else
                    {
                        checkOtherFace = true;
                    }
                    // The mirror step from the other piece's planar face. It runs when this face
                    // is not planar, gives no plane, or lies in the shared intersection plane.
                    if (!checkOtherFace)
                        return;
                    if (!other.Face.IsPlane)
                        return;
                    var otherPlane = other.Face.CreatePlane(false);
                    if (otherPlane == null)
                        return;
                    // set bool if Face is plane and has same IntersectionPlane to handle edge cases
                    bool isOtherSamePlane = false;
                    if (otherPlane.IsSamePlaneAs(entry.IntersectionPlane))
                    {
                        isOtherSamePlane = true;
                        if (!other.IntersectionPlane.IsSamePlaneAs(entry.IntersectionPlane))
                        {
                            otherPlane = other.IntersectionPlane;
                            isOtherSamePlane = false;
                        }
                    }

                    if (!isOtherSamePlane)
                    {
                        foreach (var edgePoint in entry.EdgePoints)
                        {
                            if (otherPlane.IsPointInPlane(edgePoint.Point3D, Tolerance.Snap))
                            {
                                result = edgePoint.Point;
                                break;
                            }
                        }
                    }
                    if (result == null)
                        result = entry.Face.IntersectPlanePlane(entry.IntersectionPlane, otherPlane,
                                                                     entry.EdgesOnIntersection,
                                                                     true);
                    if (AddEntryIntersectionPointToCurves(result, intEntries.Curve, entry, other,
                                                          entry.IntersectionPlane, otherPlane))
                    {
                        intersections[i][j] = result;
                    }
                });
            });
            // Flattens the grid in order, dropping empty cells and repeats, until solMax points
            // are collected.
            foreach (var intList in intersections)
            {
                foreach (var intPoint in intList)
                {
                    if (intPoint == null)
                        continue;
                    intEntryPoints.AddIfValueNotExisting(intPoint);
                    if (intEntryPoints.Count == solMax)
                    {
                        return intEntryPoints;
                    }
                }
            }
            return intEntryPoints;
        }

        /// <summary>
        /// For each pair of pieces on the same face, the point is where their two intersection
        /// planes meet on that face. The face intersection uses the edges on the intersection of
        /// whichever piece has them, this piece first. Points already found are skipped, each point
        /// must pass AddEntryIntersectionPointToCurves, and the search stops at solMax points.
        /// </summary>
        private List<CurvePoint> IntersectEntriesWithSameFace(ListFaceIntersectEntry intEntries, int solMax)
        {
            var result = new List<CurvePoint>();
            foreach (var entry in this)
            {
                foreach (var entryIntersect in intEntries)
                {
                    if (entry.Face == entryIntersect.Face)
                    {
                        if (entry.HasEdgesOnIntersection)
                        {
                            var p = entry.Face.IntersectPlanePlane(entry.IntersectionPlane, entryIntersect.IntersectionPlane,
                                                                   entry.EdgesOnIntersection, true);
                            if (p != null)
                            {
                                if (!result.ContainsValue(p))
                                {
                                    if (AddEntryIntersectionPointToCurves(p, intEntries.Curve, entry, entryIntersect,
                                                                          entry.IntersectionPlane,
                                                                          entryIntersect.IntersectionPlane))
                                    {
                                        result.Add(p);
                                    }
                                }
                            }
                        }
                        else if (entryIntersect.HasEdgesOnIntersection)
                        {
                            var p = entryIntersect.Face.IntersectPlanePlane(entryIntersect.IntersectionPlane,
                                                                            entry.IntersectionPlane, entryIntersect.EdgesOnIntersection,
                                                                            true);
                            if (p != null)
                            {
                                if (!result.ContainsValue(p))
                                {
                                    if (AddEntryIntersectionPointToCurves(p, intEntries.Curve,
                                                                          entry, entryIntersect, entry.IntersectionPlane,
                                                                          entryIntersect.IntersectionPlane))
                                    {
                                        result.Add(p);
                                    }
                                }
                            }
                        }
                        else
                        {
                            var p = entryIntersect.Face.IntersectPlanePlane(entryIntersect.IntersectionPlane,
                                                                            entry.IntersectionPlane, null, true);
                            if (p != null)
                            {
                                if (!result.ContainsValue(p))
                                {
                                    if (AddEntryIntersectionPointToCurves(p, intEntries.Curve, entry, entryIntersect,
                                                                          entry.IntersectionPlane,
                                                                          entryIntersect.IntersectionPlane))
                                    {
                                        result.Add(p);
                                    }
                                }
                            }
                        }
                    }
                    if (result.Count == solMax)
                    {
                        return result;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Accepts a point when FaceIntersectHelper finds it close enough to both curves. When both
        /// pieces and both planes are known, it also records insertion info on the point. This
        /// curve gets the other side's plane with this piece, and the other curve gets this side's
        /// plane with the other piece.
        /// </summary>
        bool AddEntryIntersectionPointToCurves(CurvePoint intPoint, Curve intersectingCurve, FaceIntersectEntry entryOnThis,
            FaceIntersectEntry intersectingEntry, PlaneObject planeOnThis, PlaneObject planeOnIntersectingEntries)
        {
            if (FaceIntersectHelper.EntryIntersectionPointIsCloseEnoughToCurves(intPoint, Curve,
                intersectingCurve, entryOnThis, intersectingEntry))
            {
                if (entryOnThis != null && intersectingEntry != null && planeOnThis != null && planeOnIntersectingEntries != null)
                {
                    intPoint.AddInsertInfo(new CurvePointInsertionInfo(planeOnIntersectingEntries, entryOnThis, Curve));
                    intPoint.AddInsertInfo(new CurvePointInsertionInfo(planeOnThis, intersectingEntry,
                                                                      intersectingCurve));
                }
                return true;
            }
            return false;
        }
    }
}
