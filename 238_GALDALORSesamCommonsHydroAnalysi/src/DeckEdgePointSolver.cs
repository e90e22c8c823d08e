/*
 * Builds one triangle mesh from a SuperElementModel's panels and marks as deck each triangle whose
 * upward normal lies within an angle of vertical. It then returns the endpoints of edges where a
 * deck triangle meets a non-deck triangle, keeping only edges with an endpoint above a height
 * limit in a transformed frame. The constructor computes the faces and deck indices once;
 * FindDeckEdgePoints builds a directed-edge map, pairs each edge with its reversed twin, and
 * filters lazily. DeckHeightSampler takes such points and, for each result of a result set,
 * replaces the stored deck height with the lowest point z minus that stored value, optionally in
 * parallel, then passes the result to a callback. Grid fields and cell helpers map a triangle's
 * plan projection onto square cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.ElementModel;
using static GALDALOR.Sesam.Commons.ElementModel.SuperElementModelUtilities;
using Point = GALDALOR.Sesam.Commons.Hydro.Analysis.Planar.Point;
using Rectangle = GALDALOR.Sesam.Commons.Hydro.Analysis.Planar.Rectangle;
using Vector = GALDALOR.Sesam.Commons.Hydro.Analysis.Planar.Vector;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// This solver is used to find the deck edge points from a hydro mesh.
    /// </summary>
    public class DeckEdgePointSolver
    {
        private readonly SuperElementModel superElementModel;

        /// <summary>
        /// Cell to triangle indices, and triangle index to cells; Project fills both together, so
        /// each lists the other's entries.
        /// </summary>
        private readonly Dictionary<CellIndex, List<int>> cellTriangles = new Dictionary<CellIndex, List<int>>();
        private readonly Dictionary<int, List<CellIndex>> triangleCells = new Dictionary<int, List<CellIndex>>();
        /// <summary>
        /// Indices into faces whose normal passed the angle test at construction, in ascending
        /// order; later changes to HorizontalAngleLimit do not rebuild it.
        /// </summary>
        private readonly IList<int> deckTriangles;
        private readonly TriangularMesh3D mesh;
        /// <summary>
        /// Mesh triangles in mesh order, so an index here is the same triangle index used by
        /// deckTriangles and by the edge map.
        /// </summary>
        private readonly GALDALOR.Commons.Geometry.Triangle3D[] faces;

        /// <summary>
        /// Grid size in cells, plan-view origin (bounds.X, bounds.Y) and cell edge length, read by
        /// GetCellIndex and Project; cell (i, j) starts at x = bounds.X + i·cellSize and y =
        /// bounds.Y + j·cellSize.
        /// </summary>
        private int cellNumberX;
        private int cellNumberY;
        private Rect3D bounds;
        private double cellSize;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DeckEdgePointSolver(SuperElementModel superElementModel, ModelOptions option = null, double horizontalAngleLimit = 30)
        {
            // A null option falls back to the default options (every panel, no mirror images).
            if (option == null) option = new ModelOptions();

            this.superElementModel = superElementModel;
            HorizontalAngleLimit = horizontalAngleLimit;

            // The panels of the model as one triangle mesh, and its triangles.
            mesh = GetPanelMesh(superElementModel, option);
            faces = Enumerable.Range(0, mesh.TriangleCount()).Select(i => { mesh.GetTriangle(i, out var a, out var b, out var c); return new GALDALOR.Commons.Geometry.Triangle3D(a, b, c); }).ToArray();

            // Degrees to radians, so 30 becomes about 0.5236.
            double horizontalAngleLimitRadian = horizontalAngleLimit / 180.0 * Math.PI;

            // A face is deck when the angle between its unit normal and +Z is within the limit.
            // With 30 degrees, a normal with Z = 0.9 gives acos ≈ 25.8° and passes, while a
            // downward normal (negative Z) gives more than 90° and fails, so the winding decides
            // which side counts as up.
            IList<bool> meshNormalLimits = faces.Select(f => f.Normal().Normalized()).Select(m => Math.Acos(m.Z) <= horizontalAngleLimitRadian).ToList();

            deckTriangles = Enumerable.Range(0, faces.Length)
                .Where(m => meshNormalLimits[m])
                .ToList();
        }
        /// <summary>
        /// TriangleIsCloseToHorizontal reads this again on every call, but IsDeckTriangle also
        /// requires membership in deckTriangles, which used the constructor's value: raising the
        /// limit later adds nothing, and lowering it narrows the set.
        /// </summary>
        public double HorizontalAngleLimit { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static double FindSmallestDistanceDeckWaterline(IEnumerable<Point3D> points, Matrix3D transform)
        {
            // Starts at positive infinity, so an empty sequence returns positive infinity.
            double resultValue = double.PositiveInfinity;
            foreach (Point3D point in points)
            {
                var values = point.ToArray();
                var x = values[0];
                var y = values[1];
                var z = values[2];
                // Only the Z of each transformed point is used, so the result is the lowest point
                // in the transform's frame, the same measure FindDeckEdgePoints compares with its
                // limit.
                resultValue = Math.Min(transform.Transform(new Point3D(x, y, z)).Z, resultValue);
            }
            return resultValue;
        }

        /// <summary>
        /// Finds the points on mesh edges that separate deck triangles from other triangles and lie above the lower limit of the deck height.
        /// </summary>
        /// <param name="transform">Transformation to the waterline coordinates.</param>
        /// <param name="deckHeightLowerLimit">Lower limit of the deck height. Use <seealso cref="FindSmallestDistanceDeckWaterline"/> as a guide to know what value to use.</param>
        /// <returns>Points where the deck edge is present.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IEnumerable<Point3D> FindDeckEdgePoints(Matrix3D transform, double deckHeightLowerLimit)
        {
            // Maps a directed edge to the index of the triangle that owns it. Each triangle stores
            // its edges in its own winding order, so a neighbour with consistent winding stores
            // the shared edge reversed. A repeated directed edge keeps the last index written.
            Dictionary<Edge, int> triangleIndicesByEdge = new Dictionary<Edge, int>();
            // Invoked once, with the panel mesh and the identity transform; the body reads faces
            // directly.
            TraverseMeshes((m, t) =>
            {
                foreach (int index in Enumerable.Range(0, faces.Length))
                {
                    var face = faces[index];
                    triangleIndicesByEdge[new Edge(face.Point1, face.Point2)] = index;
                    triangleIndicesByEdge[new Edge(face.Point2, face.Point3)] = index;
                    triangleIndicesByEdge[new Edge(face.Point3, face.Point1)] = index;
                }
            });
            // Keeps edges whose reversed twin is in the map under a different triangle. The loop
            // ends within two passes: if the reverse is missing, the candidate flips and the next
            // check finds the edge itself with its own value, so open boundary edges are dropped.
            // Both directions of a shared edge survive.
            IEnumerable<Edge> uniqueEdges =
                triangleIndicesByEdge.Keys.Where(edge =>
                {
                    Edge candidate = edge;
                    while (true)
                    {
                        if (triangleIndicesByEdge.TryGetValue(new Edge(candidate.Y, candidate.X), out int candidateValue))
                        {
                            int value = triangleIndicesByEdge[edge];
                            return candidateValue != value;
                        }
                        candidate = new Edge(candidate.Y, candidate.X);
                    }
                });
            //Only edges shared by triangles of different types (one of the triangles is not interesting)
            var individualDeckEdges = uniqueEdges.Where(edge => IsDeckTriangle(triangleIndicesByEdge[edge]) ^
                                                                IsDeckTriangle(triangleIndicesByEdge[new Edge(edge.Y, edge.X)])).ToList();
            //Deck edges that lie above the lower limit of the deck height
            IEnumerable<Point3D> resultingPoints = individualDeckEdges
                .Where(candidate =>
                {
                    // Height of a point as the Z after transform, matching
                    // FindSmallestDistanceDeckWaterline.
                    double HeightAboveWaterline(Point3D p)
                    {
                        double[] v = p.ToArray();
                        double x = v[0];
                        double y = v[1];
                        double z = v[2];
                        return transform.Transform(new Point3D(x, y, z)).Z;
                    }

                    //A part of the edge is above the lower limit of the deck height.
                    bool isEdgeAboveDeckHeightLimit = new[] { candidate.X, candidate.Y }.Where(p => HeightAboveWaterline(p) > deckHeightLowerLimit).Any();

                    return isEdgeAboveDeckHeightLimit;
                }).SelectMany(x => new[] { x.X, x.Y });

            // Deferred: the filter and the transform run each time the caller enumerates. A kept
            // edge yields both endpoints even when only one is above the limit, and points repeat
            // because shared edges appear in both directions and vertices belong to several edges.
            return resultingPoints;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsDeckTriangle(int index)
        {
            // Deck needs both the construction-time angle test and a fresh test with the current
            // HorizontalAngleLimit; Contains scans the list linearly.
            return
                deckTriangles.Contains(index) &&
                TriangleIsCloseToHorizontal(new List<Point3D> { faces[index].Point1, faces[index].Point2, faces[index].Point3 });
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool TriangleIsCloseToHorizontal(IList<Point3D> triangle)
        {
            Point3D a = triangle[0];
            Point3D b = triangle[1];
            Point3D c = triangle[2];

            // The normal follows the winding a→b→c, as in the constructor's test. A zero-area
            // triangle gives 0/0 = NaN, and any comparison with NaN is false, so such a triangle
            // is not horizontal.
            Vector3D u = b - a;
            Vector3D v = c - a;
            Vector3D normalVector = Vector3D.CrossProduct(u, v);

            return Math.Acos(normalVector.Z / normalVector.Length) <= (HorizontalAngleLimit / 180.0 * Math.PI);
        }
        /// <summary>
        /// Registers face indice in each grid cell its plan projection touches. The face is
        /// flattened to z = 0, its bounding cell range is scanned, and each cell square that passes
        /// TriangleRectangleIntersectionFast is added to both cellTriangles and triangleCells.
        /// Needs bounds, cellSize and the cell counts set first; projecting a face again replaces
        /// its cell list but leaves its earlier cellTriangles entries.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Project(int indice)
        {
            var face = faces[indice];
            IList<Point3D> vertices = new List<Point3D> { face.Point1, face.Point2, face.Point3 };
            Triangle triangle = new Triangle(
                new Point(new Vector(face.Point1.x, face.Point1.y, 0)),
                new Point(new Vector(face.Point2.x, face.Point2.y, 0)),
                new Point(new Vector(face.Point3.x, face.Point3.y, 0)));

            triangleCells[indice] = new List<CellIndex>();
            GetTriangleIndexBounds(vertices, out CellIndex minIndex, out CellIndex maxIndex);
            for (int xIndex = minIndex.XIndex; xIndex <= maxIndex.XIndex; xIndex++)
            {
                for (int yIndex = minIndex.YIndex; yIndex <= maxIndex.YIndex; yIndex++)
                {
                    CellIndex cellIndex = new CellIndex(xIndex, yIndex);
                    if (!Triangle2DHelper.TriangleRectangleIntersectionFast(triangle,
                        new Rectangle
                        {
                            P = new Vector(
                               cellIndex.XIndex * cellSize + bounds.X,
                               cellIndex.YIndex * cellSize + bounds.Y,
                               0),
                            X = new Vector(cellSize, 0, 0),
                            Y = new Vector(0, cellSize, 0),
                            XLength = cellSize,
                            YLength = cellSize,
                        }))
                    {
                        continue;
                    }
                    if (cellTriangles.TryGetValue(cellIndex, out List<int> triangles))
                    {
                        triangles.Add(indice);
                    }
                    else
                    {
                        cellTriangles[cellIndex] = new List<int>
                        {
                            indice
                        };
                    }
                    triangleCells[indice].Add(cellIndex);
                }
            }
        }
        /// <summary>
        /// Returns one of the eight neighbours, numbered counter-clockwise from (+1, −1): 1 is +x,
        /// 3 is +y, 5 is −x and 7 is −y. Values outside 0–7 throw.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private CellIndex GetNextCell(CellIndex index, int i)
        {
            CellIndex nextCellIndex = i switch
            {
                0 => new CellIndex(index.XIndex + 1, index.YIndex - 1),
                1 => new CellIndex(index.XIndex + 1, index.YIndex),
                2 => new CellIndex(index.XIndex + 1, index.YIndex + 1),
                3 => new CellIndex(index.XIndex, index.YIndex + 1),
                4 => new CellIndex(index.XIndex - 1, index.YIndex + 1),
                5 => new CellIndex(index.XIndex - 1, index.YIndex),
                6 => new CellIndex(index.XIndex - 1, index.YIndex - 1),
                7 => new CellIndex(index.XIndex, index.YIndex - 1),
                _ => throw new ArgumentOutOfRangeException(nameof(i)),
            };
            return nextCellIndex;
        }

        /// <summary>
        /// Inclusive at both ends of both axes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsCellIndexValid(CellIndex index, CellIndex minIndex, CellIndex maxIndex)
        {
            if (index.XIndex >= minIndex.XIndex && index.XIndex <= maxIndex.XIndex && index.YIndex >= minIndex.YIndex)
            {
                return index.YIndex <= maxIndex.YIndex;
            }
            return false;
        }
        /// <summary>
        /// Cell range covering the triangle's bounding box. GetCellIndex clamps each corner into
        /// the grid, and the min/max step reorders them so loops from min to max always run.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetTriangleIndexBounds(IList<Point3D> triangle, out CellIndex minIndex, out CellIndex maxIndex)
        {
            Rect3D rect = Rect3D.Union(triangle);
            minIndex = GetCellIndex(rect.P1);
            maxIndex = GetCellIndex(rect.P2);
            int minX = Math.Min(minIndex.XIndex, maxIndex.XIndex);
            int maxX = Math.Max(minIndex.XIndex, maxIndex.XIndex);
            int minY = Math.Min(minIndex.YIndex, maxIndex.YIndex);
            int maxY = Math.Max(minIndex.YIndex, maxIndex.YIndex);
            minIndex = new CellIndex(minX, minY);
            maxIndex = new CellIndex(maxX, maxY);
        }
        /// <summary>
        /// Floors the offset from the grid origin in cell units and clamps it to 0..count−1. With
        /// bounds.X = 0, cellSize = 2 and x = 5, floor(2.5) = 2; x = −1 gives −1, clamped to 0, so
        /// points outside the grid land in edge cells.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private CellIndex GetCellIndex(Point3D point)
        {
            return new CellIndex(Math.Max(0, Math.Min(cellNumberX - 1, (int)Math.Floor((point.x - bounds.X) / cellSize))), Math.Max(0, Math.Min(cellNumberY - 1, (int)Math.Floor((point.y - bounds.Y) / cellSize))));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void TraverseMeshes(Action<TriangularMesh3D, Matrix3D> action)
        {
            action(mesh, Matrix3D.Identity);
        }
        /// <summary>
        /// Triangles that share any equal vertex are reported as not intersecting, so neighbours
        /// touching at a corner or along an edge do not count; otherwise the 2D overlap test
        /// decides.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool TrianglesIntersect(Triangle baseTriangle, Triangle triangle)
        {
            if (baseTriangle.Vectors.Any((Vector p) => triangle.Vectors.Any((Vector v) => v == p)))
            {
                return false;
            }
            return Triangle2DHelper.Intersect(baseTriangle, triangle);
        }
        /// <summary>
        /// Directed edge: equality and hash depend on order, so (a, b) and (b, a) are different
        /// keys, which the twin lookup relies on. Vertices match only when the point type's ==
        /// holds, so shared edges need identical coordinates.
        /// </summary>
        private struct Edge : IEquatable<Edge>
        {
            private readonly Point3D x;
            private readonly Point3D y;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public Edge(Point3D x, Point3D y)
            {
                this.x = x;
                this.y = y;
            }
            public Point3D X { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return x;
                }
            }
            public Point3D Y { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return y;
                }
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool Equals(Edge other)
            {
                if (x == other.x)
                {
                    return y == other.y;
                }
                return false;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public override bool Equals(object edge)
            {
                if (edge is Edge)
                {
                    return Equals((Edge)edge);
                }
                return false;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public override int GetHashCode()
            {
                unchecked
                {
                    // Standard 17/23 hash combine; unchecked lets overflow wrap instead of
                    // throwing.
                    int hash = 17;
                    hash = hash * 23 + x.GetHashCode();
                    return hash * 23 + y.GetHashCode();
                }
            }
        }
        /// <summary>
        /// Grid cell key; with no Equals override, dictionary lookups use the default
        /// field-by-field struct equality.
        /// </summary>
        private struct CellIndex
        {
            private readonly int xindex;
            private readonly int yindex;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public CellIndex(int xindex, int yindex)
            {
                this.xindex = xindex;
                this.yindex = yindex;
            }
            public int XIndex { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return xindex;
                }
            }
            public int YIndex { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return yindex;
                }
            }
        }
    }

    /// <summary>
    /// Samples the deck height relative to the waterline for results.
    /// </summary>
    public class DeckHeightSampler
    {
        /// <summary>
        /// Called once per sampled result; may be null.
        /// </summary>
        private readonly Action<GzSampler.Result> callback;

        /// <summary>
        /// Creates a DeckHeightSampler.
        /// </summary>
        /// <param name="callback">Method to use as a result. Defaults to none.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DeckHeightSampler(Action<GzSampler.Result> callback = null)
        {
            this.callback = callback;
        }

        /// <summary>
        /// Set to solve with parallelization. Defaults to true.
        /// </summary>
        public bool Parallelize { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set; } = true;

        /// <summary>
        /// Points are copied to an array once, so every result samples the same set instead of
        /// re-enumerating a lazy sequence such as the output of FindDeckEdgePoints. With
        /// Parallelize on, Sample and the callback run concurrently on thread-pool threads, one
        /// result per call, and results are updated in place.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Solve(GzSampler.ResultSet gzResultSet, IEnumerable<Point3D> points)
        {
            if (points == null) return;
            Point3D[] point3Ds = points as Point3D[] ?? points.ToArray();

            if (Parallelize)
            {
                System.Threading.Tasks.Parallel.ForEach(gzResultSet.Results, i => Sample(i, point3Ds));
            }
            else
            {
                Array.ForEach(gzResultSet.Results, i => Sample(i, point3Ds));

            }
        }

        /// <summary>
        /// Replaces the result's stored deck height with the lowest point z minus the stored value:
        /// points at z 12 and 15 with a stored 4 give 8. Z is used as given, not transformed.
        /// Running this twice on the same result subtracts again, and an empty point set makes Min
        /// throw InvalidOperationException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Sample(GzSampler.Result result, IEnumerable<Point3D> points)
        {
            if (points == null) return;

            double min = points.Select(p => p.z).Min();

            double max = result.WaterlineCoordinateDeckHeight;

            result.WaterlineCoordinateDeckHeight = min - max;

            callback?.Invoke(result);
        }
    }
}
