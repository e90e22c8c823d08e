/*
 * Meshes one patch, either a trimmed surface patch or a plane patch, on the plane fitted to its
 * boundary. Boundary points are projected into the 2D frame of a ContourPlaneDetector and built
 * into a polygon with the projected inner cutouts. The polygon is triangulated, and the vertices
 * are lifted back to 3D with the inverse projection. Every vertex gets the single plane normal,
 * and the result is stored in the patch's Mesh. Invalid input, a thrown exception or a null result
 * logs a warning and stores an empty MeshTriangles instead. The trimmed path may first overwrite
 * the shared CurvePts list with sampled surface boundary points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin;
using Service = GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry.Services.Helpers;
using TriangleTessellator;
using TriangleTessellator.Geometry;
using TriangleTessellator.Meshing;

namespace GALDALOR.Commons.SurfaceGeometry.Services.Triangle
{
    using Vertex = TriangleTessellator.Geometry.Vertex;

    /// <summary>
    /// Tessellate checks Patch before PlanePatch, so if both are set the trimmed path wins and
    /// PlanePatch is ignored.
    /// </summary>
    public class PlanarSurfacesTessellator: ITessellator
    {
        /// <summary>
        /// A patch counts as degenerate only when both the U range and the V range are below this
        /// value; one wider range is enough to continue.
        /// </summary>
        private const double MinUvRange = 0.0001;
        private const int MaxIterations = 1000000;

        public PlanarSurfacesTessellator(SurfaceTrimmedPatch patch, SurfacePlanePatch planePatch, PatchProperties patchProperties, List<Point3DS> curvePts, QualityOptions options)
        {
            Patch = patch;
            PlanePatch = planePatch;
            PatchProperties = patchProperties;
            CurvePts = curvePts;
            Options = options;
        }

        private SurfaceTrimmedPatch Patch { get; }
        private SurfacePlanePatch PlanePatch { get; }
        private PatchProperties PatchProperties { get; }
        private List<Point3DS> CurvePts { get; }
        private QualityOptions Options { get; }

        /// <summary>
        /// When both patches are null, only a warning is logged and no mesh is assigned anywhere.
        /// </summary>
        public void Tessellate()
        {
            if (Patch != null)
            {
                TessellateSurfaceTrimmed();
            }
            else if (PlanePatch != null)
            {
                TessellateSurfacePlane();
            }
            else
            {
                Service.LogService.WarningMessage("Meshing", "Both Patch and PlanePatch are null");
            }
        }
        private void TessellateSurfaceTrimmed()
        {
            // A null CurvePts makes the null-conditional comparison false, so null, a single
            // point, missing properties and a patch with no UV extent all take this empty-mesh
            // branch. This also guards TryToUpdateBoundary, which reads CurvePts.
            if (!(CurvePts?.Count > 1) || PatchProperties == null || (PatchProperties.URange < MinUvRange && PatchProperties.VRange < MinUvRange))
            {
                Service.LogService.WarningMessage("Meshing", $"Invalid curve points or patch properties for patch {Patch.Face?.Name}. Graphics may be incomplete.");
                Patch.Mesh = new MeshTriangles(Patch);
                return;
            }

            // This must run before the 3D points are built, because it may clear and refill
            // CurvePts.
            TryToUpdateBoundary();
            // CurvePts holds surface parameters in X and Y, and GetPoint3D evaluates each pair on
            // the surface.
            var geometryPoint3Ds = CurvePts.Select(p => Patch.GetPoint3D(p.X, p.Y)).ToList();
            geometryPoint3Ds = PatchHelper.RemoveEqualPoints(geometryPoint3Ds, 1e-06);
            ContourPlaneDetector planeDetector = new ContourPlaneDetector(geometryPoint3Ds);
            // Only the X and Y of each projected point become triangulator vertices, so any offset
            // along the plane normal is dropped.
            Contour contour = new Contour(geometryPoint3Ds.Select(p => planeDetector.ApplyProjectionMatrix(p)).Select(p => new Vertex(p.X, p.Y)).ToList());
            // To support faces with internal boundaries
            Polygon polygon = new Polygon();
            polygon.Add(contour);
            // Inner boundaries use the same detector, so they land in the same 2D frame as the
            // outer contour.
            PatchHelper.AddCutouts(polygon, Patch.InternalBoundaries, planeDetector);

            ConstraintOptions constraintOptions = new ConstraintOptions() { ConformingDelaunay = false, SegmentSplitting = 2 };
            // This writes into the QualityOptions object passed to the constructor, so the
            // caller's instance is changed too.
            Options.MaxIterationNumber = MaxIterations;
            Mesh mesh = null;
            bool exceptionOccurred = false;
            try
            {
                mesh = polygon.Triangulate(constraintOptions, Options);
            }
            catch (Exception e)
            {
                Service.LogService.WarningMessage("Meshing", $"Exception: {e.Message} for patch {Patch.Face?.Name}. Graphics may be incomplete.");
                exceptionOccurred = true;
            }

            // An exception and a null result both end in the same empty-mesh fallback; the flag
            // only stops a second warning after the exception message.
            if (mesh == null)
            {
                if (!exceptionOccurred)
                {
                    Service.LogService.WarningMessage("Meshing", $"Triangulation failed for patch {Patch.Face?.Name}. Graphics may be incomplete.");
                }
                Patch.Mesh = new MeshTriangles(Patch);
                return;
            }

            var vertices = mesh.Vertices.ToList();
            var meshTriangles = mesh.Triangles;
            // ToDictionary throws if two vertices share an ID.
            var result = vertices.ToDictionary(p => p.ID, p => p);
            // Gaps in the ID range leave null entries, which the projection below maps to the
            // plane origin so that the indices stay aligned.
            var pointArray = new Vertex[result.Keys.Max() + 1];
            foreach (var kvp in result) { pointArray[kvp.Key] = kvp.Value; }

            // The projected 2D point is given z = 0, which puts it on the fitted plane before the
            // inverse projection maps it back to world coordinates.
            var unOrderedVertices = pointArray.Select(p => p == null ? new Point3DS(0, 0, 0) : new Point3DS(p.X, p.Y, 0)).Select(p => planeDetector.ApplyInverseProjection(p)).ToList();
            var triangles = PatchHelper.GetSurfaceTriangles(meshTriangles);
            var normal = planeDetector.Normal;
            // A planar patch has one normal, shared by every vertex. The count follows the
            // ID-indexed array so that every vertex has a normal.
            var normals = pointArray.Select(_ => new Vector3DS(normal.X, normal.Y, normal.Z)).ToList();
            var meshT = new MeshTriangles(Patch);
            meshT.VertexList.AddRange(unOrderedVertices);
            meshT.Triangles.AddRange(triangles);
            meshT.Normals.AddRange(normals);
            // The mesh is assigned only after the vertex, triangle and normal lists are all
            // filled, so a failure above leaves no partial mesh on the patch.
            Patch.Mesh = meshT;

            return;
        }

        /// <summary>
        /// The trim points are replaced by 30 sampled surface boundary points only when two
        /// conditions hold. The trim curves must lie along the surface's parameter edges, and the
        /// sampled boundary's closed perimeter must exceed that of the current points by more than
        /// 0.001. Because the list is cleared and refilled in place, the caller's list changes as
        /// well.
        /// </summary>
        private void TryToUpdateBoundary()
        {
            Patch.NurbsSurface.GetParameterRangeU(out double uMin, out double uMax);
            Patch.NurbsSurface.GetParameterRangeV(out double vMin, out double vMax);
            var isAlongSurfaceEdges = TriangleMeshHelper.IsBoundaryAlongSurfaceEdges(Patch.GetBoundaryCurves(), uMin, uMax, vMin, vMax);
            if (!isAlongSurfaceEdges)
            {
                return;
            }
            var boundaryPoints = PatchHelper.GetBoundaryPoints(Patch.NurbsSurface, 30);
            var p3dBoundary = boundaryPoints.Select(p => Patch.GetPoint3D(p.X, p.Y)).ToList();
            // Fewer than three boundary samples cannot form a polygon, so the current points are
            // kept.
            if (p3dBoundary.Count < 3)
            {
                return;
            }

            var p3DPoints = CurvePts.Select(p => Patch.GetPoint3D(p.X, p.Y)).ToList();
            // Despite the names, these are closed perimeters, not areas; a unit square, for
            // example, gives 4.
            var areaBoundary = GetLength(p3dBoundary);
            var areaPoints = GetLength(p3DPoints);
            if ((areaBoundary - areaPoints) > 0.001)
            {
                CurvePts.Clear();
                CurvePts.AddRange(boundaryPoints);
            }
        }

        /// <summary>
        /// Sums the distances between consecutive points plus the closing edge from the last point
        /// back to the first. An empty list throws at Last(), and a single point gives 0.
        /// </summary>
        private double GetLength(List<OBBEBEX.One.Geometry.Point3D> points)
        {
            var length = 0.0;
            for (var i = 1; i < points.Count; ++i)
            {
                length += points[i - 1].DistanceTo(points[i]);
            }
            length += points.Last().DistanceTo(points[0]);
            return length;
        }

        /// <summary>
        /// Follows the same pipeline as the trimmed path, but CurvePts already holds 3D
        /// coordinates, at least three points are required, and there is no boundary update or
        /// duplicate removal.
        /// </summary>
        private void TessellateSurfacePlane()
        {
            if (!(CurvePts?.Count > 2))
            {
                Service.LogService.WarningMessage("Meshing", $"Invalid curve points for patch {PlanePatch.Face?.Name}. Graphics may be incomplete.");
                PlanePatch.Mesh = new MeshTriangles(PlanePatch);
                return;
            }

            var geometryPoint3Ds = CurvePts.Select(p => new OBBEBEX.One.Geometry.Point3D(p.X, p.Y, p.Z)).ToList();
            ContourPlaneDetector planeDetector = new ContourPlaneDetector(geometryPoint3Ds);
            // This projects the original Point3DS values, which carry the same coordinates as
            // geometryPoint3Ds.
            Contour contour = new Contour(CurvePts.Select(p => planeDetector.ApplyProjectionMatrix(p)).Select(p => new Vertex(p.X, p.Y)).ToList());
            // To support faces with internal boundaries
            Polygon polygon = new Polygon();
            polygon.Add(contour);
            PatchHelper.AddCutouts(polygon, PlanePatch.InternalBoundaries, planeDetector);

            ConstraintOptions constraintOptions = new ConstraintOptions() { ConformingDelaunay = false, SegmentSplitting = 2 };
            Options.MaxIterationNumber = MaxIterations;
            Mesh mesh = null;
            bool exceptionOccurred = false;
            try
            {
                mesh = polygon.Triangulate(constraintOptions, Options);
            }
            catch (Exception e)
            {
                Service.LogService.WarningMessage("Meshing", $"Exception: {e.Message} for patch {PlanePatch.Face?.Name}. Graphics may be incomplete.");
                exceptionOccurred = true;
            }

            if (mesh == null)
            {
                if (!exceptionOccurred)
                {
                    Service.LogService.WarningMessage("Meshing", $"Triangulation failed for patch {PlanePatch.Face?.Name}. Graphics may be incomplete.");
                }
                PlanePatch.Mesh = new MeshTriangles(PlanePatch);
                return;
            }

            var meshTriangles = mesh.Triangles;
            // Vertices are taken in the mesh's enumeration order, without the ID-indexed array
            // built in the trimmed path.
            var unOrderedVertices = mesh.Vertices.Select(p => new Point3DS(p.X, p.Y, 0)).Select(p => planeDetector.ApplyInverseProjection(p)).ToList();
            var triangles = PatchHelper.GetSurfaceTriangles(meshTriangles);
            var normal = planeDetector.Normal;
            // Produces one copy of the plane normal per vertex, so the normal count matches the
            // vertex count.
            var normals =  mesh.Vertices.Select(_ => new Vector3DS(normal.X, normal.Y, normal.Z)).ToList();
            var meshT = new MeshTriangles(PlanePatch);
            meshT.VertexList.AddRange(unOrderedVertices);
            meshT.Triangles.AddRange(triangles);
            meshT.Normals.AddRange(normals);
            PlanePatch.Mesh = meshT;

            return;
        }
    }
}
