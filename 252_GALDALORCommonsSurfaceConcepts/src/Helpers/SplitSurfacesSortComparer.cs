/*
 * Sorts split surfaces by how close their boundary vertices lie to reference points placed just
 * outside their joint bounding box. The constructor fills one distance table per reference point,
 * in a fixed order, and stops after the first table in which the helper finds no repeated
 * distance. Compare then consults the tables in that order and lets the first one that separates
 * the two surfaces decide, so later points only break ties left by earlier ones.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceConcepts.Helpers
{
    public class SplitSurfacesSortComparer : IComparer<SurfaceConceptBase>
    {
        /// <summary>
        /// One table per reference point tried, each mapping every surface to its smallest squared
        /// vertex distance from that point.
        /// </summary>
        private List<Dictionary<SurfaceConceptBase, double>> surfacesAndDistances;
        /// <summary>
        /// Applied to squared distances; two values closer than this count as equal.
        /// </summary>
        private const double equalityTolerance = 1e-12;
        public SplitSurfacesSortComparer(IEnumerable<SurfaceConceptBase> unsortedSurfaces)
        {
            var surfaces = unsortedSurfaces.ToList();
            var possibleReferencePoints = GetPossibleReferencePoints(surfaces);
            InitializeSurfaceDistances(surfaces, possibleReferencePoints);
        }
        private void InitializeSurfaceDistances(IReadOnlyCollection<SurfaceConceptBase> unsortedSurfacesList, 
            IReadOnlyList<Point3D> referencePoints)
        {
            surfacesAndDistances = new List<Dictionary<SurfaceConceptBase, double>>(referencePoints.Count);
            for (var i = 0; i < referencePoints.Count; i++)
            {
                surfacesAndDistances.Add(new Dictionary<SurfaceConceptBase, double>());
                var allDistancesAreDifferent = true;
                var distances = new List<double>(unsortedSurfacesList.Count);

                var refPoint = referencePoints[i];
                surfacesAndDistances[i] = new Dictionary<SurfaceConceptBase, double>();
                foreach (var item in unsortedSurfacesList)
                {
                    var distance = MinimumDistanceToPoint(item, refPoint);

                    // The flag turns false on the first distance that the helper reports as
                    // already present. The table is still filled, and the next reference point is
                    // then tried; if every point shows ties, all five tables are kept.
                    if (allDistancesAreDifferent && !distances.AddIfValueNotExisting(distance))
                        allDistancesAreDifferent = false;

                    surfacesAndDistances[i].Add(item, distance);
                }
                if (allDistancesAreDifferent) 
                    break;
            }
        }
        /// <summary>
        /// Five candidates in this order: the min corner moved by 10 on every axis, the max corner
        /// moved by 10 on every axis, then the min corner moved along X, Y and Z alone. For a box
        /// from (0,0,0) to (5,2,1) they are (-10,-10,-10), (15,12,11), (-10,0,0), (0,-10,0) and
        /// (0,0,-10).
        /// </summary>
        private static Point3D[] GetPossibleReferencePoints(IEnumerable<SurfaceConceptBase> unsortedSurfaces)
        {
            var bBox = GetBoundingBox(unsortedSurfaces);
            
            return new[]
            {
                new Point3D(bBox.MinPoint.X - 10, bBox.MinPoint.Y - 10, bBox.MinPoint.Z - 10), 
                new Point3D(bBox.MaxPoint.X + 10, bBox.MaxPoint.Y + 10, bBox.MaxPoint.Z + 10),
                new Point3D(bBox.MinPoint.X - 10, bBox.MinPoint.Y, bBox.MinPoint.Z),
                new Point3D(bBox.MinPoint.X, bBox.MinPoint.Y - 10, bBox.MinPoint.Z),
                new Point3D(bBox.MinPoint.X, bBox.MinPoint.Y, bBox.MinPoint.Z - 10)
            };
        }
        public int Compare(SurfaceConceptBase x, SurfaceConceptBase y)
        {
            // A null argument, or a surface missing from a table, yields -1 whichever position it
            // is in.
            if (x == null || y == null)
                return -1;

            foreach (var d in surfacesAndDistances)
            {
                if (!d.TryGetValue(x, out var distanceX) || !d.TryGetValue(y, out var distanceY))
                    return -1;

                if (distanceX < distanceY - equalityTolerance)
                    return -1;

                if (distanceX > distanceY + equalityTolerance)
                    return 1;

            }
            // Reached only when every table ties within tolerance; the pair is then treated as
            // equal.
            LogService.Warning("Modelling",
                $"Unable to properly sort split surfaces: \r\nsurface X: {x.ScriptableName}\r\nsurface Y: {y.ScriptableName}");
            return 0;
        }
        /// <summary>
        /// Starts from a reset box and grows it by each surface's box, giving one box around all of
        /// them.
        /// </summary>
        private static BoundingBox GetBoundingBox(IEnumerable<SurfaceConceptBase> surfaces)
        {
            var bBox = new BoundingBox();
            bBox.Reset();
            foreach (var item in surfaces)
            {
                bBox.Update(item.Surface.BoundingBox);
            }

            return bBox;
        }
        /// <summary>
        /// Takes the distinct start and end vertices of the boundary wire. A null surface or an
        /// empty wire gives double.MaxValue, so that surface sorts after the others.
        /// </summary>
        private static double MinimumDistanceToPoint(SurfaceConceptBase surface, Point3D point)
        {
            if (surface == null)
                return double.MaxValue;

            var edges = surface.Surface.GetBoundaryWire();
            if (edges.Count <= 0)
                return double.MaxValue;

            var vertices = new HashSet<Vertex>(edges.SelectMany(e => new List<Vertex> { e.Start, e.End }));
            if (vertices.Count <= 0)
                return double.MaxValue;
            return vertices.Min(v => v.Point.DistanceToSquared(point));
            // Using 'DistanceToSquared...' instead of just 'DistanceTo...' as it is faster, and as the sorting will be the 
            // same. So, not necessary with extra method calls when comparing the distances
        }
    }
}
