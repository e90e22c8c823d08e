using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;

#if NET
#pragma warning disable CS0436 // some Helper classes are available both in Rhino and in Common dlls
#endif

namespace GALDALOR.Commons.SurfaceConcepts
{
    public class SurfaceNurbsConcept : SurfaceConceptBase
    {
        #region Fields

        private Surface _surface;

        private readonly double _vertexTolerance = Tolerance.Snap;
        private readonly double _repairNurbsTolerance = Tolerance.RepairNurbsTolerance;

        private RelationalList<NurbsPatchConcept> patches;

        #endregion Fields    

        public SurfaceNurbsConcept()
        {

        }

        public SurfaceNurbsConcept(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        #region Properties
        [XmlIgnore]
        public override Surface Surface
        {
            get { return _surface ??= new Surface { Name = ScriptableName }; }
        }

        #endregion Properties

        #region Overrides

        protected override void AddChild(Concept concept)
        {
        }

        #endregion Overrides

        #region Methods

        public RelationalList<NurbsPatchConcept> Patches => patches ?? (patches = new RelationalList<NurbsPatchConcept>(this, "Patches", true));

        [XmlIgnore]
        public bool AreDuplicatedPatchesHandled { get; set; }

        public NurbsPatchConcept CreateTrimmedPatch()
        {
            NurbsPatchConcept p = new NurbsPatchConcept();
            Patches.Add(p);
            return p;
        }

        protected override void BuildGeometryTypeSpecific()
        {
            CreateFaceGeometry(out Dictionary<Face, List<CurveReference>> facesAndCurves);
            CreateCurvePointsOnTrimCurves(facesAndCurves, true);
            UpdateFaceGeometryAtDiscontinuities(facesAndCurves, out Dictionary<SurfaceTrimmedPatch, SurfaceTrimmedPatch> patchesFromDiscontinuitySplitting);

            CreateCurvePointsOnTrimCurves(facesAndCurves, false);
            TolerantPreparationAndRepairOfPatches(facesAndCurves, patchesFromDiscontinuitySplitting);

            Surface.CreateCoEdgesFromTrimmedNurbsPatches(facesAndCurves);

            CreateSimplifiedMesh();
        }

        private void TolerantPreparationAndRepairOfPatches(Dictionary<Face, List<CurveReference>> facesAndCurves, Dictionary<SurfaceTrimmedPatch, SurfaceTrimmedPatch> patchesFromDiscontinuitySplitting)
        {
            NurbsSurfaceHelper surfaceHelper = new NurbsSurfaceHelper(Surface, facesAndCurves, patchesFromDiscontinuitySplitting, _vertexTolerance, _repairNurbsTolerance);
            surfaceHelper.UpdateVertexReferences(false);

            surfaceHelper.AdjustCurveShapeOnTrimCurves(facesAndCurves);
            NurbsSurfaceHelper.CreateSurfaceNurbsTrimCurveSegments(Surface);
            surfaceHelper.AdjustAndConnectPatches(!AreDuplicatedPatchesHandled);
            AreDuplicatedPatchesHandled = true;
            RemoveDuplicatedAndInvalidPatches(surfaceHelper.PatchesToRemove());
        }

        private void CreateFaceGeometry(out Dictionary<Face, List<CurveReference>> facesAndCurves)
        {
            facesAndCurves = new Dictionary<Face, List<CurveReference>>();
            foreach (NurbsPatchConcept p in Patches)
            {
                p.BuildGeometry(Surface, facesAndCurves);
            }
        }

        private void UpdateFaceGeometryAtDiscontinuities(Dictionary<Face, List<CurveReference>> facesAndCurves, out Dictionary<SurfaceTrimmedPatch, SurfaceTrimmedPatch> patchesFromDiscontinuitySplitting)
        {
            patchesFromDiscontinuitySplitting = new Dictionary<SurfaceTrimmedPatch, SurfaceTrimmedPatch>();

            foreach (NurbsPatchConcept p in Patches)
            {
                NurbsSurfaceHelper.UpdateGeometryAtDiscontinuities(Surface, p.GeometryPatches, facesAndCurves, patchesFromDiscontinuitySplitting);
            }
        }

        private void CreateSimplifiedMesh()
        {
            Parallel.ForEach(Surface.Faces.Select(f => f.Geometry as SurfaceTrimmedPatch).Where(patch => patch != null), new SurfaceGeometryParallelOptions(), trimmedPatch =>
            {
                trimmedPatch.CreateTriangleMeshSimplified();
            });
        }

        private void RemoveDuplicatedAndInvalidPatches(HashSet<SurfaceTrimmedPatch> patchesToRemove)
        {
            if (patchesToRemove == null || patchesToRemove.Count <= 0)
            {
                return;
            }

            using (new InitializationScope(false, false)) // Avoids initialization and validation when modifying relational objects
            {
                HashSet<NurbsPatchConcept> patchesToRemoveFromSurface = new HashSet<NurbsPatchConcept>();
                foreach (NurbsPatchConcept p in Patches)
                {
                    for (int i = p.GeometryPatches.Count - 1; i >= 0; i--)
                    {
                        if (patchesToRemove.Contains(p.GeometryPatches[i]))
                        {
                            p.GeometryPatches.RemoveAt(i);
                        }
                    }

                    if (p.GeometryPatches.Count <= 0)
                    {
                        patchesToRemoveFromSurface.Add(p);
                    }
                }

                //Cant use remove because same patch will be readded multiple times. This throws exceptions, so created a new list to add.
                if (patchesToRemoveFromSurface.Count > 0)
                {
                    List<NurbsPatchConcept> list = Patches.ToList();
                    Patches.Clear();
                    foreach (NurbsPatchConcept p in list)
                    {
                        if (!patchesToRemoveFromSurface.Contains(p))
                        {
                            Patches.Add(p);
                        }
                    }
                }
            }
        }

        private void CreateCurvePointsOnTrimCurves(Dictionary<Face, List<CurveReference>> facesAndCurves, bool convert3DToUV = false)
        {
            Parallel.ForEach(Surface.Faces, new SurfaceGeometryParallelOptions(), face =>
            {
                if (facesAndCurves.ContainsKey(face))
                {
                    List<CurveReference> curveCollection = facesAndCurves[face];
                    List<Tuple<CurveUV, List<Point3D>>> list = new List<Tuple<CurveUV, List<Point3D>>>();
                    SurfaceTrimmedPatch faceSurfaceTrimmedPatch = face.Geometry as SurfaceTrimmedPatch;

                    foreach (CurveReference curveReference in curveCollection)
                    {
                        List<Point3D>? uv;
                        if (face.Geometry is SurfaceTrimmedPatch geometry)
                        {
                            lock (RhinoGeometrySync.Lock)
                            {
                                geometry.CreateCurvePointsOnTrimCurves(curveReference, out uv, _vertexTolerance, convert3DToUV);
                            }
                            if (uv?.Count > 1)
                            {
                                list.Add(new Tuple<CurveUV, List<Point3D>>(curveReference.Curve.NurbsCurveUV, uv));
                            }
                        }
                    }

                    //Process one face at a time
                    NurbsSurfaceHelper.HandleUVPointsOnClosedPatchEdges(list.Select(tup => tup.Item2).ToList(), faceSurfaceTrimmedPatch);

                    foreach ((CurveUV curveUV, List<Point3D> pts) in list)
                    {
                        lock (RhinoGeometrySync.Lock)
                        { 
                            curveUV.CreateNurbsInterpolated(pts.ToArray(), 3);
                        }
                    }
                }
            });
                
            foreach (NurbsPatchConcept p in Patches)
            {
                foreach (SurfaceTrimmedPatch nurbsTrimmedPatch in p.GeometryPatches)
                {
                    if (facesAndCurves.ContainsKey(nurbsTrimmedPatch.Face))
                    {
                        List<CurveReference> remove = new List<CurveReference>();
                        foreach (CurveReference curveReference in facesAndCurves[nurbsTrimmedPatch.Face])
                        {
                            CurveUV curve = curveReference.Curve.NurbsCurveUV;
                            if (curve is not null && (curve.CurveType == EnumUVCurveType.IsUV ||
                                                      (curve.CurveType == EnumUVCurveType.IsUVConverted && !convert3DToUV)) &&
                                curveReference.Curve.CurvePoints.Count < 2)
                            {
                                remove.Add(curveReference);
                            }
                        }

                        foreach (CurveReference curveReference in remove)
                        {
                            facesAndCurves[nurbsTrimmedPatch.Face].Remove(curveReference);
                            Surface.RemoveCurve(curveReference);

                            (nurbsTrimmedPatch.Face.Geometry as SurfaceTrimmedPatch)?.TrimCurves.Remove(curveReference.Curve.NurbsCurveUV);
                            var surfaceConcept = p.TrimCurves.FirstOrDefault(c => c.CurveUV == curveReference.Curve.NurbsCurveUV);
                            p.TrimCurves.Remove(surfaceConcept);
                        }

                        if (facesAndCurves[nurbsTrimmedPatch.Face].Count == 0)
                        {
                            Surface.Faces.Remove(nurbsTrimmedPatch.Face);
                            facesAndCurves.Remove(nurbsTrimmedPatch.Face);
                        }
                    }
                }
            }

            NurbsSurfaceHelper.CreateSurfaceNurbsTrimCurveSegments(Surface);
        }

        protected override SurfaceConceptBase CreateConceptCopy(GeometryPartConceptModel part, string suggestedNewScriptableName = null, ICopyMappings mapping = null, TransformationInfo transInfo = null)
        {
            if (string.IsNullOrWhiteSpace(suggestedNewScriptableName))
            {
                suggestedNewScriptableName = ScriptableName;
            }

            SurfaceNurbsConcept target = part.CreateSurfaceNurbsConcept(suggestedNewScriptableName);

            if (target == null)
            {
                return null;
            }

            bool mirrored = transInfo is not null && transInfo.IsReflectionAboutCentreLine();

            target.AreDuplicatedPatchesHandled = AreDuplicatedPatchesHandled;

            foreach (NurbsPatchConcept p in Patches)
            {
                NurbsPatchConcept n = p.Copy(mirrored);
                target.Patches.Add(n);
            }
            return target;
        }

        protected override void PerformActionTypeSpecific(IDataFlowSource[] sourceArray)
        {
            // Not used
        }

        public override IEnumerable<ISortableObject> GetSources()
        {
            return new List<ISortableObject>();
        }

        #endregion Methods
    }
}
