using GALDALOR.Commons.SurfaceGeometry;
using System;
using System.Collections.Generic;
using Point3D = OBBEBEX.One.Geometry.Point3D;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// Single-use uniform 3D grid that buckets faces by cell, so that each query can enumerate only the cells
    /// overlapping the query AABB. Built from the candidate faces of one cleanup pass and discarded afterwards --
    /// the model mutates between passes (faces get removed).
    /// </summary>
    internal sealed class FaceSpatialGrid
    {
        /// <summary>
        /// Caps the grid at 64^3 = 262,144 potential buckets.
        /// </summary>
        private const int MaxCellsPerAxis = 64;
        private const int MinCellsPerAxis = 1;

        // Global inclusion tolerance, slightly larger than the middle tier's 0.5 mm Box eps so a face that the
        // vertex containment tests would call outside still lands in the candidate set.
        private const double InsertionTolerance = 1.0;

        private readonly Dictionary<long, List<Face>> _cells;
        private readonly double _originX, _originY, _originZ;
        private readonly double _cellSizeX, _cellSizeY, _cellSizeZ;
        private readonly int _countX, _countY, _countZ;
        private readonly List<Face> _allFaces;

        public FaceSpatialGrid(IReadOnlyList<Face> faces, BoundingBox bounds)
        {
            // Copied so the fallback list and buckets stay stable even if the caller's list later
            // changes.
            _allFaces = new List<Face>(faces);
            if (bounds == null || _allFaces.Count == 0)
            {
                // A null cell map makes GetCandidates return every face, so queries stay correct
                // without an index.
                _cells = null;
                return;
            }

            var min = bounds.MinPoint;
            var max = bounds.MaxPoint;
            // Origin is the bounds minimum; points below it clamp into cell 0 via CellIndex.
            _originX = min.X; _originY = min.Y; _originZ = min.Z;

            double dx = max.X - min.X;
            double dy = max.Y - min.Y;
            double dz = max.Z - min.Z;

            // Cells-per-axis ~ sqrt(n), clamped so the grid can never allocate
            // more than MaxCellsPerAxis^3 buckets. A zero-extent axis collapses to one cell.
            int perAxis = Math.Max(MinCellsPerAxis, (int)Math.Ceiling(Math.Sqrt(_allFaces.Count)));
            // Example: 100 faces gives ceil(sqrt(100)) = 10 cells per axis; 5,000 faces gives 71,
            // clamped to 64.
            perAxis = Math.Min(perAxis, MaxCellsPerAxis);
            _countX = dx > 0 ? perAxis : 1;
            _countY = dy > 0 ? perAxis : 1;
            _countZ = dz > 0 ? perAxis : 1;
            // A flat axis uses a cell size of 1.0 to avoid division by zero; with one cell every
            // index clamps to 0.
            _cellSizeX = dx > 0 ? dx / _countX : 1.0;
            _cellSizeY = dy > 0 ? dy / _countY : 1.0;
            _cellSizeZ = dz > 0 ? dz / _countZ : 1.0;

            // Only buckets that receive a face are created, so empty cells cost nothing.
            _cells = new Dictionary<long, List<Face>>(_allFaces.Count);

            foreach (var face in _allFaces)
            {
                var box = face.BoundingBox;
                // Faces without a bounding box are never bucketed and so are never returned by a
                // grid query, though they remain in the fallback list.
                if (box == null)
                    continue;

                var fmin = box.MinPoint;
                var fmax = box.MaxPoint;
                // Widening by InsertionTolerance on both sides can place a face in neighbouring
                // cells, so one face may appear in many buckets.
                int i0 = CellIndex(fmin.X - InsertionTolerance - _originX, _cellSizeX, _countX);
                int i1 = CellIndex(fmax.X + InsertionTolerance - _originX, _cellSizeX, _countX);
                int j0 = CellIndex(fmin.Y - InsertionTolerance - _originY, _cellSizeY, _countY);
                int j1 = CellIndex(fmax.Y + InsertionTolerance - _originY, _cellSizeY, _countY);
                int k0 = CellIndex(fmin.Z - InsertionTolerance - _originZ, _cellSizeZ, _countZ);
                int k1 = CellIndex(fmax.Z + InsertionTolerance - _originZ, _cellSizeZ, _countZ);

                for (int i = i0; i <= i1; i++)
                for (int j = j0; j <= j1; j++)
                for (int k = k0; k <= k1; k++)
                {
                    long key = CellKey(i, j, k);
                    if (!_cells.TryGetValue(key, out var bucket))
                    {
                        bucket = new List<Face>(4);
                        _cells[key] = bucket;
                    }

                    bucket.Add(face);
                }
            }
        }

        /// <summary>
        /// Returns every face whose inclusion-tolerant bounding box overlaps the cell holding <paramref name="point"/>.
        /// When the grid could not be built the method falls back to the full input list.
        /// </summary>
        public IReadOnlyList<Face> GetCandidates(Point3D point)
        {
            if (_cells == null)
                return _allFaces;

            // A point outside the bounds is clamped to the nearest edge cell rather than rejected.
            int i = CellIndex(point.X - _originX, _cellSizeX, _countX);
            int j = CellIndex(point.Y - _originY, _cellSizeY, _countY);
            int k = CellIndex(point.Z - _originZ, _cellSizeZ, _countZ);
            long key = CellKey(i, j, k);
            // An empty array means no candidates near the point; it is not the full-list fallback.
            return _cells.TryGetValue(key, out var bucket) ? bucket : Array.Empty<Face>();
        }

        private static int CellIndex(double offset, double cellSize, int count)
        {
            // The cast truncates toward zero, so offsets in (-cellSize, 0) give 0 and the clamps
            // cover the rest.
            int idx = (int)(offset / cellSize);
            if (idx < 0) return 0;
            if (idx >= count) return count - 1;
            return idx;
        }

        private static long CellKey(int x, int y, int z)
        {
            // 20 bits per axis caps the grid at 1M cells per axis, far above the MaxCellsPerAxis clamp.
            return ((long)x << 40) | ((long)y << 20) | (long)z;
        }
    }
}
