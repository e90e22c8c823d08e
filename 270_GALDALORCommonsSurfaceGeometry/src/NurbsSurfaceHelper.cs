/*
 * Splits the NURBS trimmed patches of a surface wherever their parameters are discontinuous, and
 * splits closed directions into quarters. Each split patch's face is swapped for new faces, and
 * the face-to-curve map is kept in step. The static UpdateGeometryAtDiscontinuities walks the
 * patch list and calls SplitPatchAlongDiscontinuities, which splits first along U and then splits
 * every U piece along V. It maps each final piece back to the patch it came from. On the instance
 * side, a helper holds a surface, its face-curve map and its tolerances, and builds co-edges for
 * the qualifying faces.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using GALDALOR.Commons.Mathematics;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.RefGeometry;
using log4net;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class NurbsSurfaceHelper
    {
        private readonly Surface _surface;

        private readonly Dictionary<Face, Tuple<Face, HashSet<CurveReference>>> _copyFacesMap =
            new Dictionary<Face, Tuple<Face, HashSet<CurveReference>>>();

        private readonly Dictionary<CurveReference, List<Tuple<Edge, List<VertexReference>>>> _copyCurveToEdgeMap =
            new Dictionary<CurveReference, List<Tuple<Edge, List<VertexReference>>>>();

        private Surface _tolerantSurfaceCopy;
        private Dictionary<Face, List<CurveReference>> _facesAndCurves;
        private readonly Dictionary<SurfaceTrimmedPatch, SurfaceTrimmedPatch> _patchesFromDiscontinuitySplitting;

        private Dictionary<VertexReference, HashSet<VertexReference>> _connectedNotEvaluatedVRefs;
        private readonly Dictionary<Face, Face> _originalFacesMap = new Dictionary<Face, Face>();

        private readonly Dictionary<CurveReference, CurveReference> _originalCurveReferenceMap =
            new Dictionary<CurveReference, CurveReference>();

        private readonly Dictionary<VertexReference, VertexReference> _vertexRefsMap =
            new Dictionary<VertexReference, VertexReference>();

        private readonly HashSet<SurfaceTrimmedPatch> _patchesToRemove = new HashSet<SurfaceTrimmedPatch>();
        private readonly List<CurveReference> _borderCurves = new List<CurveReference>();

        /// <summary>
        /// Gap and vertex tolerances start at Tolerance.Snap and the repair tolerance starts at
        /// Tolerance.RepairNurbsTolerance; the constructor may replace them.
        /// </summary>
        private readonly double _toleranceSurfaceGaps = Tolerance.Snap;
        private readonly double _vertexTolerance = Tolerance.Snap;
        private readonly double _repairNurbsTolerance = Tolerance.RepairNurbsTolerance;

        /// <summary>
        /// The dictionaries are stored as the caller's own instances, so later changes on either
        /// side are shared. A given toleranceSurfaceGaps sets both the gap and the vertex
        /// tolerance. A null argument keeps the defaults.
        /// </summary>
        public NurbsSurfaceHelper(Surface surface, Dictionary<Face, List<CurveReference>> facesAndCurves,
            Dictionary<SurfaceTrimmedPatch, SurfaceTrimmedPatch> patchesFromDiscontinuitySplitting = null,
            double? toleranceSurfaceGaps = null, double? repairNurbsTolerance = null)
        {
            _surface = surface;
            _facesAndCurves = facesAndCurves;
            _patchesFromDiscontinuitySplitting = patchesFromDiscontinuitySplitting;

            if (toleranceSurfaceGaps.HasValue)
            {
                //switch from the system default tolerance to a user-specified value
                _toleranceSurfaceGaps = toleranceSurfaceGaps.Value;
                _vertexTolerance = toleranceSurfaceGaps.Value;
            }

            if (repairNurbsTolerance.HasValue)
            {
                _repairNurbsTolerance = repairNurbsTolerance.Value;
            }
        }

        /// <summary>
        /// Returns the helper's own set rather than a copy, so anything the caller adds or removes
        /// changes the helper's state.
        /// </summary>
        public HashSet<SurfaceTrimmedPatch> PatchesToRemove()
        {
            return _patchesToRemove;
        }

        /// <summary>
        /// Each edge of a face with no geometry or with trimmed-patch geometry gets a new co-edge
        /// tied to that edge and face. An edge shared by two such faces therefore gets two
        /// co-edges. The endpoints start as fresh PointUV values.
        /// </summary>
        public void CreateCoEdgesEdges()
        {
            //So far we are only interested in faces that are NURBS patches or empty faces
            foreach (var face in _surface.Faces.Where(f => f.Geometry == null || f.Geometry is SurfaceTrimmedPatch))
            {
                foreach (var edge in face.Edges)
                {
                    var coedge = new RefCoEdge {SurfaceEdge = edge, SurfaceFace = face};
                    edge.AddCoEdge(coedge);

                    coedge.StartPoint = new PointUV();
                    coedge.EndPoint = new PointUV();
                }
            }
        }

        /// <summary>
        /// The list is changed in place. Walking it backwards keeps Remove from shifting indices
        /// not yet visited. Pieces are held in tempPatches and appended only at the end, so they
        /// are not split again in the same pass.
        /// </summary>
        public static void UpdateGeometryAtDiscontinuities(Surface surface,
            List<SurfaceTrimmedPatch> GeometryPatches, Dictionary<Face, List<CurveReference>> facesAndCurves,
            Dictionary<SurfaceTrimmedPatch, SurfaceTrimmedPatch> patchesFromDiscontinuitySplitting)
        {
            var tempPatches = new List<SurfaceTrimmedPatch>();

            for (var i = GeometryPatches.Count - 1; i >= 0; i--)
            {
                var splitPatch = GeometryPatches[i];
                var newPatches = SplitPatchAlongDiscontinuities(surface, splitPatch, facesAndCurves);
                if (newPatches.Count > 0)
                {
                    GeometryPatches.Remove(splitPatch);
                    tempPatches.AddRange(newPatches.Select((p) => p.Item1));

                    foreach (var splittedPatch in newPatches)
                    {
                        // Every new piece is keyed to the patch it was cut from. Dictionary.Add
                        // throws if that piece is already present as a key.
                        patchesFromDiscontinuitySplitting.Add(splittedPatch.Item1, splitPatch);
                    }

                    // Only pieces with at least one boundary curve that has points are renamed.
                    // The index counts every pointless "IsoCurve" curve, including 3D ones that
                    // keep their name, so the numbers can skip. For example, curves [2D iso, 3D
                    // iso, 2D iso] are named _1 and _3.
                    foreach (var (patch, boundaryCurves) in newPatches)
                    {
                        if (boundaryCurves.Any((c) => c.CurvePoints.Count > 0))
                        {
                            var index = 0;
                            foreach (var boundary in boundaryCurves)
                            {
                                if (boundary.CurvePoints.Count == 0 && boundary.Name == "IsoCurve")
                                {
                                    index++;
                                    // ReSharper disable once InvertIf
                                    if (boundary.NurbsCurveUV.CurveType != EnumUVCurveType.Is3D)
                                    {
                                        boundary.Name =
                                            $"{patch.Face.Name}_IsoCurve_{index}_{surface.Name}";
                                    }
                                }
                            }
                        }
                    }
                }
            }

            GeometryPatches.AddRange(tempPatches);
        }

        /// <summary>
        /// Returns an empty list when neither direction has split values, which tells the caller to
        /// leave the patch as it is. Otherwise it returns only the final pieces, each paired with
        /// its curve list.
        /// </summary>
        private static List<Tuple<SurfaceTrimmedPatch, List<Curve>>> SplitPatchAlongDiscontinuities(Surface surface,
            SurfaceTrimmedPatch surfacePatch, Dictionary<Face, List<CurveReference>> facesAndCurves)
        {
            var newPatches = new List<Tuple<SurfaceTrimmedPatch, List<Curve>>>();

            // The property pattern also treats a null TrimCurves as having no trim curves.
            var hasTrimCurves = surfacePatch.TrimCurves is {Count: > 0};

            var surfaceUValues = surfacePatch.GetDiscontinuousValues(EnumUVCoordinate.U);
            // When the surface is closed in U, trim curves that cross the closed direction are
            // split before the patch itself is cut.
            if (surfacePatch.IsClosed(EnumUVCoordinate.U) && hasTrimCurves)
            {
                SplitTrimCurvesCrossingClosedSurface(EnumUVCoordinate.U, surface, surfacePatch, facesAndCurves);
            }

            // This applies only when no discontinuity was found. For example, with UMin 0 and UMax
            // 8 the values are 2, 4 and 6, which gives four pieces along U.
            if (surfaceUValues.Length == 0 && surfacePatch.IsClosed(EnumUVCoordinate.U))
            {
                //Just need to split it in 4 along u
                surfaceUValues = new[]
                {
                    surfacePatch.UMin + ((surfacePatch.UMax - surfacePatch.UMin) / 4),
                    (surfacePatch.UMin + surfacePatch.UMax) / 2,
                    surfacePatch.UMin + (3 * ((surfacePatch.UMax - surfacePatch.UMin) / 4))
                };
            }

            var surfaceVValues = surfacePatch.GetDiscontinuousValues(EnumUVCoordinate.V);
            if (surfacePatch.IsClosed(EnumUVCoordinate.V) && hasTrimCurves)
            {
                SplitTrimCurvesCrossingClosedSurface(EnumUVCoordinate.V, surface, surfacePatch, facesAndCurves);
            }

            if (surfaceVValues.Length == 0 && surfacePatch.IsClosed(EnumUVCoordinate.V))
            {
                //Just need to split it in 4 along v
                surfaceVValues = new[]
                {
                    surfacePatch.VMin + ((surfacePatch.VMax - surfacePatch.VMin) / 4),
                    (surfacePatch.VMin + surfacePatch.VMax) / 2,
                    surfacePatch.VMin + (3 * ((surfacePatch.VMax - surfacePatch.VMin) / 4))
                };
            }

            if (surfaceUValues.Length == 0 && surfaceVValues.Length == 0)
            {
                return new List<Tuple<SurfaceTrimmedPatch, List<Curve>>>();
            }

            var currentPatch = surfacePatch;
            var faceName = surfacePatch.Face.Name;

            var splitAlongU = SplitPatchAlongIsoValues(surface, EnumUVCoordinate.U, currentPatch, surfaceUValues,
                hasTrimCurves, facesAndCurves);

            var counter = 0;

            // When there is no U split, the original patch is wrapped with an empty curve list so
            // the V loop can treat it like any other piece; its face stays in place.
            if (splitAlongU.Count <= 0)
            {
                splitAlongU.Add(new Tuple<SurfaceTrimmedPatch, List<Curve>>(surfacePatch, new List<Curve>()));
            }
            else
            {
                // The old face is deleted and removed from the map before the pieces get faces.
                // Clearing Face detaches the patch from the deleted face.
                surface.DeleteFace(surfacePatch.Face);
                facesAndCurves.Remove(surfacePatch.Face);
                surfacePatch.Face = null;

                foreach (var (newPatch, curveList) in splitAlongU)
                {
                    var face = surface.CreateFace();

                    // The counter is shared by both stages, so names never repeat. For example,
                    // two U pieces become name_0 and name_1; if each is then split in two along V,
                    // the new faces are name_2 to name_5 and the U faces are deleted.
                    face.Name = faceName + "_" + counter;
                    counter++;

                    face.Geometry = newPatch;
                    newPatch.Face = face;

                    // With trim curves, each piece's curves are added to the surface and recorded
                    // for its new face. Without them, boundary curves are built from the patch.
                    if (hasTrimCurves)
                    {
                        facesAndCurves.Add(face, curveList.Select(c => surface.AddCurve(c, true)).ToList());
                    }
                    else
                    {
                        InitializeBoundaryCurves(newPatch, facesAndCurves, surface);
                    }

                    // Copies the plane flag of the new face onto the patch in the U stage.
                    if (face.IsPlane)
                    {
                        newPatch.IsPlane = true;
                    }
                }
            }

            foreach (var patch in splitAlongU)
            {
                currentPatch = patch.Item1;
                var splitAlongV = SplitPatchAlongIsoValues(surface, EnumUVCoordinate.V, currentPatch, surfaceVValues,
                    hasTrimCurves, facesAndCurves);

                // A U piece that is not split along V is kept with whatever face it already has.
                if (splitAlongV.Count <= 0)
                {
                    newPatches.Add(patch);
                    continue;
                }

                // The intermediate U face is replaced in the same way as the original face was
                // above.
                surface.DeleteFace(currentPatch.Face);
                facesAndCurves.Remove(currentPatch.Face);
                currentPatch.Face = null;

                foreach (var (newPatch, curveList) in splitAlongV)
                {
                    var face = surface.CreateFace();
                    face.Geometry = newPatch;
                    newPatch.Face = face;

                    face.Name = faceName + "_" + counter;
                    counter++;

                    if (hasTrimCurves)
                    {
                        facesAndCurves.Add(face, curveList.Select(c => surface.AddCurve(c, true)).ToList());
                    }
                    else
                    {
                        InitializeBoundaryCurves(newPatch, facesAndCurves, surface);
                    }
                }

                // Only the V pieces are returned for a U piece that was split, so deleted
                // intermediate patches never reach the caller.
                newPatches.AddRange(splitAlongV);
            }

            return newPatches;
        }
    }
}
