/*
 * Builds closed 3D cells from a face and edge topology by flood-filling from face to neighbouring
 * face across shared edges. It also defines holders for split paths and the resulting cells.
 * CellGeneratorMOFA first sorts each edge's co-edges in parallel, then repeatedly seeds a fill
 * from a face side that is still pending. Two pending sets, one per orientation, are shared by
 * every fill pass, so each face side lands in at most one cell. Crossing an edge picks the
 * neighbouring co-edge and flips or keeps the orientation depending on whether the two co-edges
 * run the same way. RefCell3D collects the sides, turns a face met on both sides into an internal
 * face, and keeps the cell only if at least two boundary faces remain.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GALDALOR.Commons.Plugin.Service;
using System.Threading.Tasks;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;

namespace GALDALOR.Commons.RefGeometry
{
    public class CellGenerator
    {
        private RefCellTopology _cellTopology;

        public RefCellTopology CellTopology
        {
            get { return _cellTopology; }
            set { _cellTopology = value; }
        }

        /// <summary>
        /// The base implementation does nothing; subclasses read CellTopology and add cells to it.
        /// </summary>
        public virtual void Generate()
        {
        }
    }

    /// <summary>
    /// The two pending sets are instance fields shared by GenerateCells, DetectCell and
    /// RemoveCoFace, and they are recreated on each GenerateCells call.
    /// </summary>
    public class CellGeneratorMOFA : CellGenerator
    {
        /// <summary>
        /// Read once when the type initialises, so a log level changed later does not switch the
        /// debug output here on or off.
        /// </summary>
        private static readonly bool _isDebugLogEnabled = LogService.Log.IsDebugEnabled;
        /// <summary>
        /// Faces whose non-reversed side has not yet been placed in a cell; membership doubles as
        /// the visited test for the flood fill.
        /// </summary>
        private HashSet<RefFace> unprocessedFacesNotReversed;
        /// <summary>
        /// Same as the set above, for the reversed side of each face.
        /// </summary>
        private HashSet<RefFace> unprocessedFacesReversed;

        public override void Generate()
        {
            // Sorting must come first, because FindNextLoopEdge picks the neighbour by position in
            // each edge's co-edge list.
            SortCoEdgesOnRefEdges();
            // Generate cells
            GenerateCells();
        }


        private void SortCoEdgesOnRefEdges()
        {
            if (CellTopology == null)
                return;


            var sortingResults = new bool[CellTopology.Edges.Count];
            // Each iteration writes only its own slot of sortingResults, so the array needs no
            // locking; a failure on one edge is logged and does not stop the others.
            Parallel.For(0, CellTopology.Edges.Count, new SurfaceGeometryParallelOptions(), i =>
            {
                try
                {
                    RefEdge edge = CellTopology.Edges[i];
                    // Edges without faces are skipped yet still count as successful.
                    if (edge.Faces.Count > 0)
                        edge.SortCoEdges();

                    sortingResults[i] = true;
                }
                catch (Exception e)
                {
                    LogService.Error(Constants.LogServiceModellingCategory, "Failed to create compartments.", e);
                    sortingResults[i] = false;
                }
            }
            );

            // The per-edge errors were logged above; this adds one summary warning however many
            // edges failed, and cell generation still goes on afterwards.
            if (sortingResults.Any(r => !r))
            {
                LogService.Warning(Constants.LogServiceModellingCategory,
                    "Failed to create compartments. " +
                    "An unexpected error occured while sorting co-edges." +
                    "Please see log file for more details.");
            }
        }

        public void GenerateCells()
        {
            var faces = CellTopology.Faces;

            // Both sets start with every face, so each face is processed once per side.
            unprocessedFacesNotReversed = new HashSet<RefFace>(faces);
            unprocessedFacesReversed = new HashSet<RefFace>(faces);

            // Each DetectCell call removes at least its seed side, because the seed is taken from
            // that set, so the sets shrink every pass. Example: 10 faces give 20 sides and so at
            // most 20 DetectCell calls.
            while (unprocessedFacesNotReversed.Count > 0 || unprocessedFacesReversed.Count > 0)
            {
                if (unprocessedFacesNotReversed.Count > 0)
                {
                    var coFaceInp = new RefCoFace(unprocessedFacesNotReversed.First(), false);
                    RefCell3D cell = DetectCell(coFaceInp);

                    // Fills with fewer than two boundary faces are dropped, though their sides
                    // stay consumed. Example: a lone face with only free edges leads back to its
                    // own other side, so it becomes internal and the dictionary is empty.
                    if (cell.IsValid())
                    {
                        CellTopology.Cells.Add(cell);
                    }
                }

                if (unprocessedFacesReversed.Count > 0)
                {
                    var coFaceInp = new RefCoFace(unprocessedFacesReversed.First(), true);
                    RefCell3D cell = DetectCell(coFaceInp);

                    if (cell.IsValid())
                    {
                        CellTopology.Cells.Add(cell);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only the first time a given side is removed, which DetectCell uses to add
        /// each side to a cell once.
        /// </summary>
        public bool RemoveCoFace(RefCoFace faceToRemove)
        {
            if (faceToRemove.IsReversed)
            {
                return unprocessedFacesReversed.Remove(faceToRemove.Face);
            }

            return unprocessedFacesNotReversed.Remove(faceToRemove.Face);
        }

        /// <summary>
        /// Scans from the end and removes only the last entry equal in face and sense; when
        /// DetectCell passes the buffer's first item and duplicates exist, a later equal copy goes
        /// instead, which still shrinks the buffer by one.
        /// </summary>
        public bool RemoveCoFace(List<RefCoFace> list, RefCoFace faceToRemove)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                RefCoFace coFace = list[i];
                if (coFace.Face == faceToRemove.Face && coFace.IsReversed == faceToRemove.IsReversed)
                {
                    list.RemoveAt(i);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Worklist fill: pop a side, and if it was still pending, add it to the cell and queue the
        /// neighbour across every boundary co-edge. Already processed sides are popped and
        /// discarded, so a side queued many times costs only a set lookup.
        /// </summary>
        private RefCell3D DetectCell(RefCoFace coFaceInp)
        {
            var cell = new RefCell3D();
            var faceBuffer = new List<RefCoFace>();
            faceBuffer.Add(coFaceInp);
            // Algorithm  "Navigating topological relations" J.Guenther J.R. Rossignac 1991

            while (faceBuffer.Count > 0)
            {
                RefCoFace coFace = faceBuffer[0];
                RemoveCoFace(faceBuffer, coFace);
                if (RemoveCoFace(coFace))
                {
                    // If the other side of this face was added earlier, AddCoFace turns the face
                    // into an internal face instead.
                    cell.AddCoFace(coFace.Face, coFace.IsReversed);

                    foreach (RefCoEdge loopEdge in coFace.Face.Boundary.CoEdges)
                    {
                        // If it is not a vertex loop
                        if (!IsVertexLoopEdge(loopEdge))
                        {
                            RefCoFace neighboringFace = GetNeighboringFace(coFace, loopEdge);

                            if (_isDebugLogEnabled)
                            {
                                LogService.Debug("Loop Edge: " + loopEdge.Edge + " Next Face: " +
                                                 neighboringFace.Face.Faces[0].Name);
                            }

                            faceBuffer.Add(neighboringFace);
                        }
                    }
                }
            }

            // Complete copies the remaining dictionary entries into Faces only when the cell is
            // valid.
            cell.Complete();
            return cell;
        }

        /// <summary>
        /// True when exactly one of the two flags is set, an exclusive or.
        /// </summary>
        private static bool JoinSenses(bool lhs, bool rhs)
        {
            return lhs != rhs;
        }

        /// <summary>
        /// Returns the co-edge next to loopEdge in its edge's sorted list, cyclically: the next one
        /// when face sense and co-edge reversal agree, and the previous one when they differ.
        /// Example: with four co-edges and loopEdge at index 3, agreeing flags wrap to index 0 and
        /// differing ones give index 2. If loopEdge is not found, the exception propagates out of
        /// Generate.
        /// </summary>
        private static RefCoEdge FindNextLoopEdge(RefCoFace currentFace, RefCoEdge loopEdge)
        {
            List<RefCoEdge> edges = loopEdge.Edge.CoEdges;

            for (var i = 0; i < edges.Count; i++)
            {
                RefCoEdge icedge = edges[i];
                if (icedge == loopEdge)
                {
                    if (!JoinSenses(currentFace.IsReversed, loopEdge.Reverse))
                    {
                        if (icedge == edges[edges.Count - 1])
                        {
                            return edges[0];
                        }

                        return edges[i + 1];
                    }

                    // Walking backwards from the first co-edge wraps around to the last.
                    if (icedge == edges[0])
                    {
                        return edges[edges.Count - 1];
                    }

                    return edges[i - 1];
                }
            }

            // Shouldn't reach this piece of code
            throw new Exception("Unable to detect cellular topology");
        }

        /// <summary>
        /// One co-edge (a free edge) leads back to the opposite side of that co-edge's face; with
        /// two co-edges the other one is the neighbour and no ordering is needed; only three or
        /// more use the sorted order.
        /// </summary>
        private static RefCoFace GetNeighboringFace(RefCoFace coFace, RefCoEdge loopEdge)
        {
            List<RefCoEdge> edges = loopEdge.Edge.CoEdges;

            if (edges.Count == 1)
            {
                return GetNeighboringFaceImpl(coFace, loopEdge, loopEdge);
            }

            if (edges.Count == 2)
            {
                if (edges[0] == loopEdge)
                {
                    return GetNeighboringFaceImpl(coFace, edges[1], loopEdge);
                }

                return GetNeighboringFaceImpl(coFace, edges[0], loopEdge);
            }

            RefCoEdge currentRefCoEdge = FindNextLoopEdge(coFace, loopEdge);
            return GetNeighboringFaceImpl(coFace, currentRefCoEdge, loopEdge);
        }

        /// <summary>
        /// Sense flips when both co-edges run the same way and stays when they run opposite.
        /// Example: a non-reversed side crossing into a co-edge with the same Reverse flag yields
        /// the neighbour's reversed side; with loopEdge as its own prior, the result is always
        /// flipped.
        /// </summary>
        private static RefCoFace GetNeighboringFaceImpl(RefCoFace coFace, RefCoEdge loopEdge,
            RefCoEdge priorLoopEdge)
        {
            bool isSense = coFace.IsReversed;
            if (priorLoopEdge.Reverse == loopEdge.Reverse)
            {
                isSense = !isSense;
            }

            return new RefCoFace(loopEdge.Wire.Face, isSense);
        }

        /// <summary>
        /// A closed co-edge counts as a vertex loop only when its curve is no longer than
        /// Tolerance.Intersect; a closed edge with real length, such as a full circle, or one
        /// without a curve, is still crossed.
        /// </summary>
        private static bool IsVertexLoopEdge(RefCoEdge loopEdge)
        {
            if (loopEdge.Start != loopEdge.End)
                return false;
            var curve = loopEdge.Edge.Curve;
                if (curve == null)
                    return false;
            return curve.GetArcLength() <= Tolerance.Intersect;
        }
    }

    /// <summary>
    /// Serializable pair of a 3D point and a normal; ToString joins both with " - ".
    /// </summary>
    [Serializable]
    public class IntersectionPointData3D
    {
        public Point3DS Point { get; set; }
        public Vector3DS Normal { get; set; }

        public override string ToString()
        {
            return Point + " - " + Normal;
        }
    }

    [Serializable]
    public class IntersectionPointDataUV
    {
        /// <summary>
        /// Only this constructor sets the three values; the setters are private.
        /// </summary>
        public IntersectionPointDataUV(Point3D p3D, PointUV pUV, double l)
        {
            Point3D = p3D;
            PointUV = pUV;
            ArcLength = l;
        }

        public Point3DS Point3D { get; private set; }
        public PointUV PointUV { get; private set; }
        public double ArcLength { get; private set; }

        public override string ToString()
        {
            return PointUV.ToString();
        }
    }
    /// <summary>
    /// Settings and results for one split. The path can be given as UV points, a 3D curve or 3D
    /// curve points, each tested by an IsDefined method below. Members marked XmlIgnore are runtime
    /// results left out of XML serialization.
    /// </summary>
    public class MultiSplitData
    {
        public PlaneObject SplitPlane;
        public List<IntersectionPointData3D> PathPoints3D;
        public List<IntersectionPointDataUV> PathPointsUV;
        public string Name;
        public string LimitName;
        public EnumSortCriterion SortCurvePointsBy;

        public string SeamStartName;
        public string SeamEndName;

        public PlaneObject StartPlane;
        public PlaneObject EndPlane;

        public List<Point3DS> ClickPoints; // on surface.
        public List<CurvePoint> CurvePoints; // crossing surface.
        public Curve Curve;
        public int NumberOfPointsPerFace = 2;
        public bool CurveGoesFromStartPlaneToEndPlane = true;
        [XmlIgnore]
        public bool SplitHasError { get; set; }
        [XmlIgnore]
        public Curve ResultingSplitCurve { get; set; }
        [XmlIgnore]
        private IntersectionPointData3D StartPointData3D => PathPoints3D?.FirstOrDefault();
        [XmlIgnore]
        private IntersectionPointData3D EndPointData3D => PathPoints3D?.LastOrDefault();

        public Point3D? GetStartPointPoint3D()
        {
            return StartPointData3D?.Point;
        }

        public Point3D? GetEndPointPoint3D()
        {
            return EndPointData3D?.Point;
        }

        public Point3D? GetStartClickPoint()
        {
            // Click points are used only as a start and end pair; a null list or any count other
            // than exactly two yields null.
            if (ClickPoints?.Count == 2)
                return ClickPoints[0];
            else
                return null;
        }

        public Point3D? GetEndClickPoint()
        {
            if (ClickPoints?.Count == 2)
                return ClickPoints[1];
            else
                return null;
        }
        public bool IsDefinedInUV()
        {
            return (PathPointsUV != null && PathPointsUV.Count > 0);
        }

        public bool IsDefinedBy3DCurve()
        {
            return Curve != null;
        }

        public bool IsDefinedBy3DPoints()
        {
            // A null list makes the lifted comparison false, and a single point is not enough to
            // define a path.
            return CurvePoints?.Count > 1;
        }

        public bool HasStartEndSeam()
        {
            // True when either seam name holds non-whitespace text.
            return !string.IsNullOrWhiteSpace(SeamStartName) || !string.IsNullOrWhiteSpace(SeamEndName);
        }
    }

    public class MultiSplitDataList : List<MultiSplitData>
    {
    }

    /// <summary>
    /// A cell as a set of face sides: boundary faces with their sense, plus internal faces that
    /// were met from both sides.
    /// </summary>
    [Serializable]
    public class RefCell3D
    {
        /// <summary>
        /// Keyed by face, so each face holds one sense at most; this is the working store until
        /// Complete copies it into Faces.
        /// </summary>
        private readonly Dictionary<RefFace, bool> _coFaceDict = new Dictionary<RefFace, bool>();

        private List<RefCoFace> _faces = new List<RefCoFace>();
        private List<RefFace> _internalFaces = new List<RefFace>();
        private static bool _isDebugLogEnabled = LogService.Log.IsDebugEnabled;

        public List<RefCoFace> Faces
        {
            get => _faces;
            set => _faces = value;
        }

        public List<RefFace> InternalFaces
        {
            get => _internalFaces;
            set => _internalFaces = value;
        }

        public double Volume { get; set; }
        public double CgX { get; set; }
        public double CgY { get; set; }
        public double CgZ { get; set; }
        public MeshTriangles Mesh { get; set; }

        /// <summary>
        /// Counts only boundary faces; internal faces do not make a cell valid.
        /// </summary>
        public bool IsValid()
        {
            return _coFaceDict.Count > 1;
        }

        /// <summary>
        /// Adding a face a second time, whatever the sense, moves it out of the boundary set into
        /// InternalFaces, because the fill reached it from both sides. Example: seven additions in
        /// which one face appears twice leave five boundary faces and one internal face.
        /// </summary>
        public void AddCoFace(RefFace face, bool sense)
        {
            if (_coFaceDict.ContainsKey(face))
            {
                InternalFaces.Add(face);
                _coFaceDict.Remove(face);
                if (_isDebugLogEnabled)
                {
                    LogService.Debug("Face changed to internal: " + face.Faces[0].Name +
                                     " BBox: " + face.Faces[0].BoundingBox.MinPoint.X.ToString("F1") + " " +
                                     face.Faces[0].BoundingBox.MinPoint.Y.ToString("F1") + " " +
                                     face.Faces[0].BoundingBox.MinPoint.Z.ToString("F1") + " " +
                                     face.Faces[0].BoundingBox.MaxPoint.X.ToString("F1") + " " +
                                     face.Faces[0].BoundingBox.MaxPoint.Y.ToString("F1") + " " +
                                     face.Faces[0].BoundingBox.MaxPoint.Z.ToString("F1"));
                }
            }
            else
            {
                _coFaceDict.Add(face, sense);
                if (_isDebugLogEnabled)
                {
                    LogService.Debug("Face added: " + face.Faces[0].Name
                                     + " BBox: " + face.Faces[0].BoundingBox.MinPoint.X.ToString("F1") + " " +
                                     face.Faces[0].BoundingBox.MinPoint.Y.ToString("F1") + " " +
                                     face.Faces[0].BoundingBox.MinPoint.Z.ToString("F1") + " " +
                                     face.Faces[0].BoundingBox.MaxPoint.X.ToString("F1") + " " +
                                     face.Faces[0].BoundingBox.MaxPoint.Y.ToString("F1") + " " +
                                     face.Faces[0].BoundingBox.MaxPoint.Z.ToString("F1"));
                }
            }
        }

        /// <summary>
        /// For an invalid cell, Faces is left untouched.
        /// </summary>
        public void Complete()
        {
            if (IsValid())
            {
                Faces = _coFaceDict.Select(f => new RefCoFace(f.Key, f.Value)).ToList();
                if (_isDebugLogEnabled)
                {
                    BoundingBox bb = GetBoundingBox();
                    LogService.Debug("Valid cell created, nr of face: " + Faces.Count +
                                     " BBox: " + bb.MinPoint.X.ToString("F1") + " " + bb.MinPoint.Y.ToString("F1") +
                                     " " + bb.MinPoint.Z.ToString("F1") + " " + bb.MaxPoint.X.ToString("F1") + " " +
                                     bb.MaxPoint.Y.ToString("F1") + " " + bb.MaxPoint.Z.ToString("F1"));
                }
            }
            else
            {
                if (_isDebugLogEnabled)
                {
                    LogService.Debug("No valid cell from faces above");
                }
            }
        }

        /// <summary>
        /// Uses the boundary dictionary when it has entries and otherwise the Faces list, so a cell
        /// whose Faces were assigned through the setter still yields a box. Internal faces are not
        /// included.
        /// </summary>
        public BoundingBox GetBoundingBox()
        {
            var bBox = new BoundingBox();
            bBox.Reset();

            if (_coFaceDict.Count <= 0)
            {
                foreach (RefCoFace face in Faces)
                {
                    BoundingBox faceBB = face.Face.GetBoundingBox();
                    bBox.Update(faceBB);
                }
            }
            else
            {
                foreach (KeyValuePair<RefFace, bool> pair in _coFaceDict)
                {
                    BoundingBox faceBB = pair.Key.GetBoundingBox();
                bBox.Update(faceBB);
                }
            }

            return bBox;
        }

        /// <summary>
        /// Collects each boundary vertex once, keyed by vertex Id, in order of first appearance,
        /// and skips internal faces. The Id check searches a list, so its cost grows with the
        /// number of points found.
        /// </summary>
        public List<Point3D> GetGeometryPoints()
        {
            List<int> pointIds = new List<int>();
            List<Point3D> geometryPoints = new List<Point3D>();
            foreach (KeyValuePair<RefFace, bool> pair in _coFaceDict)
            {
                foreach (RefCoEdge coEdge in pair.Key.Boundary.CoEdges)
                {
                    if (!pointIds.Contains(coEdge.Start.Id))
                    {
                        geometryPoints.Add(new Point3D(
                            coEdge.GetStartPoint().X,
                            coEdge.GetStartPoint().Y,
                            coEdge.GetStartPoint().Z));
                        pointIds.Add(coEdge.Start.Id);
                    }

                    if (!pointIds.Contains(coEdge.End.Id))
                    {
                        geometryPoints.Add(new Point3D(
                            coEdge.GetEndPoint().X,
                            coEdge.GetEndPoint().Y,
                            coEdge.GetEndPoint().Z));
                        pointIds.Add(coEdge.End.Id);
                    }
                }
            }

            return geometryPoints;
        }
    }
}
