using System;
using System.Collections.Generic;
using System.Linq;
using TriangleTessellator;
using GeometryFace = GALDALOR.Commons.SurfaceGeometry.Face;
using GALDALOR.Commons.Plugin;
using GALDALOR.Commons.Plugin.Service;
using TriangleTessellator.Geometry;
using TriangleTessellator.Meshing;

namespace GALDALOR.Commons.SurfaceGeometry.Services.Triangle
{
    using Vertex = TriangleTessellator.Geometry.Vertex;

    /// <summary>
    /// Meshes one trimmed patch in scaled UV space and writes the result, or an empty mesh on
    /// failure, to Patch.Mesh.
    /// </summary>
    public class CurvedSurfacesTessellator : ITessellator
    {
        private const double MinUvRange = 1e-4;

        //if we are using the conforming delaunay the max iteration is used for quality refinement, so we need to set it to a high number 200000
        //otherwise it is used for conformal refinement. The default is currently 5000
        private const int MaxQualityRefinementIterations = 200000;

        private const double MinScaledUvBoundarySeparation = 1e-7;

        //additional overhead added to sibling patch uv to ensure positional agreement during uv to mesh3d transformation
        private const double ToleranceOnGettingPoint3D = 1E-4;

        /// <summary>
        /// Minimum triangle angle used for quality refinement; raising it adds triangles and
        /// refinement iterations.
        /// </summary>
        private const double MinimumAngleInDegrees = 20;

        //this code retesselates if the triangulation fails
        private const int NumberOfMeshingAttemptsLight = 3;
        private const int NumberOfMeshingAttemptsHeavy = 2;
        private const int NumberOfMeshingAttempts = NumberOfMeshingAttemptsLight + NumberOfMeshingAttemptsHeavy;
        private const double MeshQualityReducingFactorLight = 5;//multiply with 5 the maximum area
        private const double MeshQualityReducingFactorHeavy = 20;//multiply with 20 the maximum area

        public CurvedSurfacesTessellator(SurfaceTrimmedPatch patch, PatchProperties patchProperties, List<Point3DS> curvePts,
            QualityOptions options)
        {
            this.Patch = patch;
            this.PatchProperties = patchProperties;
            this.CurvePts = curvePts;
            this.Options = options;
        }

        private SurfaceTrimmedPatch Patch { get; }

        private PatchProperties PatchProperties { get; }

        private List<Point3DS> CurvePts { get; }

        private QualityOptions Options { get; }

        public void Tessellate()
        {
            // Fewer than two curve points, missing properties, or both UV ranges below MinUvRange
            // produce an empty mesh instead of an exception.
            if (this.IsPatchDefinitionInvalid())
            {
                LogService.WarningMessage("Meshing",
                    $"Invalid curve points or patch properties for patch {Patch.Face?.Name}. Graphics may be incomplete.");
                this.AssignEmptyMesh();
                return;
            }

            // Must run before meshing, because the retry loop scales the MaximumArea set here.
            SetMeshingQualityOptions();

            var boundaryPoints = GetUvBoundaryPoints();
            var polygon = GetInputPolygon(boundaryPoints);

            var meshUv = this.GetMeshUv(polygon);
            if (meshUv == null)
            {
                LogService.WarningMessage("Meshing",
                    $"Triangulation failed for patch {Patch.Face?.Name}. Graphics may be incomplete.");
                this.AssignEmptyMesh();
                return;
            }

            this.TransformMeshUvToMesh3d(meshUv);
        }

        private Polygon GetInputPolygon(List<Vertex> boundaryPoints)
        {
            var contour = new Contour(boundaryPoints);
            var polygon = new Polygon();

            polygon.Add(contour, false);

            AddCutouts(polygon);
            return polygon;
        }

        private void SetMeshingQualityOptions()
        {
            // Converted through PatchProperties so the limit uses the same scaled UV units as the
            // polygon.
            var maximumArea = TessellationParameterProvider.GetMaximumTriangleArea(this.PatchProperties);
            //convert the max area from mesh3d to uv
            Options.MaximumArea = this.PatchProperties.ToAreaUv(maximumArea);
            Options.MinimumAngle = MinimumAngleInDegrees;
        }
        private List<Vertex> GetUvBoundaryPoints()
        {


            // Check if the boundary points have any degenerate uv edges
            DegeneratePatchHandler.AdjustForDegenerateUvEdges(this.CurvePts, this.PatchProperties);

            // Get the boundary points in uv space
            var boundaryPoints = this.CurvePts.Select(p => new Vertex(p.X * this.PatchProperties.ScalingU,
                p.Y * this.PatchProperties.ScalingV)).ToList();

            return RemoveDegenerateBoundarySlivers(boundaryPoints);
        }

        // Collapse boundary vertices that lie within a tiny distance of each other (in scaled UV).
        // Such near-identical points can occur on a seam; no real triangle fits between them,
        // and the mesher fails on the resulting inconsistent boundary.
        private static List<Vertex> RemoveDegenerateBoundarySlivers(List<Vertex> boundaryPoints)
        {
            if (boundaryPoints == null || boundaryPoints.Count < 3)
            {
                return boundaryPoints;
            }

            const double MinScaledSeparationSquared = MinScaledUvBoundarySeparation * MinScaledUvBoundarySeparation; // (1e-7)^2 — well below the solver's mesh-tolerance threshold
            // Point 0 is always kept. Each later point is compared with the last kept point and
            // then with all kept points, so the pass is quadratic in boundary size.
            var filtered = new List<Vertex>(boundaryPoints.Count) { boundaryPoints[0] };
            for (int i = 1; i < boundaryPoints.Count; i++)
            {
                var prev = filtered[filtered.Count - 1];
                var current = boundaryPoints[i];
                var dx = current.X - prev.X;
                var dy = current.Y - prev.Y;
                if (dx * dx + dy * dy < MinScaledSeparationSquared)
                {
                    continue; // drop current vertex (near-duplicate of prev)
                }
                // Also de-duplicate against any earlier point to catch non-adjacent near-duplicates
                bool isDuplicate = filtered.Any(existing =>
                {
                    var ddx = current.X - existing.X;
                    var ddy = current.Y - existing.Y;
                    return ddx * ddx + ddy * ddy < MinScaledSeparationSquared;
                });
                if (isDuplicate)
                {
                    continue;
                }
                filtered.Add(current);
            }

            // Also drop the last point if it collapses into the first (seam wraparound).
            if (filtered.Count > 2)
            {
                var first = filtered[0];
                var last = filtered[filtered.Count - 1];
                var dx = last.X - first.X;
                var dy = last.Y - first.Y;
                if (dx * dx + dy * dy < MinScaledSeparationSquared)
                {
                    filtered.RemoveAt(filtered.Count - 1);
                }
            }

            // If collapsing would leave no polygon, the unfiltered points are returned so the
            // mesher still receives a boundary.
            if (filtered.Count < 3)
            {
                return boundaryPoints;
            }
            return filtered;
        }

        private bool IsPatchDefinitionInvalid()
        {
            return !(this.CurvePts?.Count > 1) || this.PatchProperties == null ||
                (this.PatchProperties.URange < MinUvRange &&
                 this.PatchProperties.VRange < MinUvRange);
        }

        private void AssignEmptyMesh()
        {
            this.Patch.Mesh = new MeshTriangles(this.Patch);
        }

        private void TransformMeshUvToMesh3d(Mesh mesh)
        {
            var vertices = mesh.Vertices.ToList();
            var triangles = mesh.Triangles;

            // Indexed by ID so a vertex's list position matches the indices the triangles
            // reference; ToDictionary throws on duplicate IDs.
            var verticesDictionarkey = vertices.ToDictionary(p => p.ID, p => p);

            var verticesArray = new Vertex[verticesDictionarkey.Keys.Max() + 1];

            foreach (var v in verticesDictionarkey)
                verticesArray[v.Key] = v.Value;

            //get 3d vertices, still in increasing order
            var newVertices = verticesArray
                .Select(p => this.Patch.GetPoint3D(p.X / this.PatchProperties.ScalingU, p.Y / this.PatchProperties.ScalingV))
                .Select(p => new Point3DS(p.X, p.Y, p.Z)).ToList();
            var newTris = PatchHelper.GetSurfaceTriangles(triangles);
            var normals = verticesArray
                .Select(t => this.Patch.GetNormalAtUVThisDomain(t.X / this.PatchProperties.ScalingU, t.Y / this.PatchProperties.ScalingV, false))
                .Select(t => new Vector3DS(t.X, t.Y, t.Z)).ToList();

            var meshTriangle = new MeshTriangles(this.Patch);
            meshTriangle.VertexList.AddRange(newVertices);
            meshTriangle.Triangles.AddRange(newTris);
            meshTriangle.Normals.AddRange(normals);

            this.Patch.Mesh = meshTriangle;
        }

        private void AddCutouts(Polygon polygon)
        {
            // Hole curves are in 3D, so each point is mapped back to patch UV with a tolerance;
            // this keeps holes shared with a neighbouring patch aligned.
            var internalHoleOfPatchUv = this.Patch.InternalBoundaries?
                .ToList().Select(b => b.Curve.CurvePoints.ToList().Select(p =>
                    {
                        var up = new Point3DS(p.X, p.Y, p.Z);
                        double xu, yu, zu;
                        OBBEBEX.One.Geometry.Point3D point3D;
                        this.Patch.GetUVAtPoint(up, ToleranceOnGettingPoint3D, out xu, out yu, out zu, out point3D);
                        return new Point3DS(xu, yu);
                    }).ToList())
                .ToList();

            PatchHelper.AddCutouts(polygon, internalHoleOfPatchUv, this.PatchProperties);
        }

        private Mesh GetMeshUv(Polygon polygon)
        {
            var constraintOption = new ConstraintOptions
            {
                // This ensures the delaunay conditions is still valid after adding the constrains
                // This also ensures constrained segments are preserve, regardless of quality constraints
                ConformingDelaunay = true,
            };

            //if we are using the conforming delaunay the max iteration is used for quality refinement, so we need to set it to a high number 200000
            //otherwise it is used for conformal refinement. The default is currently 5000
            this.Options.MaxIterationNumber = MaxQualityRefinementIterations;

            // Some legacy functionality that did this in case of failing triangulation. Just keeping it
            Mesh meshUv = null;
            // The first attempt that returns ends the loop; an exception moves on to the next,
            // coarser attempt.
            for (int i = 0; i < NumberOfMeshingAttempts; i++)
            {
                try
                {
                    // The area compounds across attempts: relative to the base it is 1, 5, 25, 500
                    // and 10000 times larger. Options is modified in place, so the enlarged area
                    // remains after this call.
                    if (i >= NumberOfMeshingAttemptsLight)
                        this.Options.MaximumArea = this.Options.MaximumArea * (MeshQualityReducingFactorHeavy);
                    else
                        this.Options.MaximumArea = this.Options.MaximumArea * (i == 0 ? 1 : MeshQualityReducingFactorLight);
                    meshUv = polygon.Triangulate(constraintOption, this.Options) as Mesh;
                    break;
                }
                catch (Exception)
                {
                    continue;
                }
            }
            // It's possible that only the conforming delaunay part failed. In such a case
            // we will attempt without the constraints again
            if (meshUv == null)
            {
                try
                {
                    // Last resort with default constraints and no quality options. If this also
                    // throws, null is returned and the caller logs a warning and assigns an empty
                    // mesh.
                    meshUv = polygon.Triangulate(new ConstraintOptions()) as Mesh;
                }
                catch (Exception)
                {
                }
            }
            return meshUv;
        }
    }
}
