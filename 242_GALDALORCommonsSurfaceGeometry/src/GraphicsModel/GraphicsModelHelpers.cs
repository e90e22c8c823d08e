/*
 * Maps a mixed selection of domain objects to the graphics models whose tags refer to them, and
 * finds the item under a screen point by priority. GetGraphicModels splits the selection into
 * typed arrays once. It also collects extra surface references from segments and general panels.
 * It then keeps each candidate model that any array matches by identity, owner, parent,
 * compartment mapping or diagnosis-object equality. HitTestWithPriority tries the legend first,
 * then a custom provider in finite element views, then the view's standard hit test.
 */
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Diagnostics;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using Point = OBBEBEX.One.Geometry.Point;

namespace GALDALOR.Commons.SurfaceGeometry.GraphicsModel
{
    using Model = OBBEBEX.One.Graphics.Model;

    public static class GraphicsModelHelpers
    {
        /// <summary>
        /// Returns null rather than an empty array when no object of type T is present. Callers
        /// therefore test with ?.Any(...) == true, so an absent type adds false to the match.
        /// </summary>
        static T[] GetObjectsFromSelection<T>(IEnumerable<object> objects)
        {
            T[] items = objects.OfType<T>().ToArray();
            return items.Length > 0 ? items : null;
        }

        public static Model[] GetGraphicModels(IEnumerable<object> objects, IEnumerable<Model> candidates)
        {
            // Materialises the sequence once because it is filtered twelve times below; an
            // incoming object[] is reused as is.
            var objectsArray = objects as object[] ?? objects.ToArray();

            var taggableObjects = GetObjectsFromSelection<IGraphicModelTrackable>(objectsArray);
            var geometryConcepts = GetObjectsFromSelection<IGeometryConcept>(objectsArray);
            var surfaces = GetObjectsFromSelection<Surface>(objectsArray);
            var graphicTags = GetObjectsFromSelection<GraphicTag>(objectsArray);
            var curves = GetObjectsFromSelection<Curve>(objectsArray);
            var nodes = GetObjectsFromSelection<UVNode>(objectsArray);
            var segments = GetObjectsFromSelection<UVSegment>(objectsArray);
            var limitConcepts = GetObjectsFromSelection<ISurfaceLimitConcept>(objectsArray);
            var refDiagnosisObjects = GetObjectsFromSelection<ReferencableDiagnosisObject>(objectsArray);
            // Unlike the arrays above, this is always a list, possibly empty, of global model
            // references from segment panels and general panel surfaces.
            var surfaceReferences = GetGlobalModelSurfaceReferences(taggableObjects, segments);
            var compartments = GetObjectsFromSelection<Compartment>(objectsArray);
            var faces = GetObjectsFromSelection<MeshGeometryModel>(objectsArray);
            var errorInfos = GetObjectsFromSelection<ErrorInfo>(objectsArray);
            // Null candidates are skipped. Most tests compare m.Tag with a selected object, but
            // faces compare the model itself. Nodes and segments match through their parent panel,
            // and surface references match through themselves or their scantlings panel. Geometry
            // concepts also match through a ScantlingsPanel, and for SurfaceConcept only when it
            // is combined.
            return candidates.Where(m => m != null && (
                taggableObjects?.Any(x => x.TagForGraphicModel != null && x.TagForGraphicModel.Any(xx => xx != null && xx == m.Tag)) == true ||
                errorInfos?.Any(y => y == m.Tag) == true ||
                geometryConcepts?.Any(y => y == m.Tag) == true ||
                surfaces?.Any(y => y == m.Tag) == true ||
                graphicTags?.Any(y => IsGraphicTagMatching(y, m.Tag)) == true ||
                faces?.Any(y => y == m) == true ||
                curves?.Any(y => y == m.Tag) == true ||
                nodes?.Any(y => y.ParentPanel3D != null && y.ParentPanel3D == m.Tag) == true ||
                segments?.Any(y => y.ParentPanel3D != null && y.ParentPanel3D == m.Tag) == true ||
                surfaceReferences?.Any(y => y == m.Tag) == true ||
                surfaceReferences?.Any(y => y.ScantlingsPanel != null && y.ScantlingsPanel == m.Tag) == true ||
                compartments?.Any(c => IsCompartmentTagMatching(c, m.Tag)) == true ||
                geometryConcepts?.Any(y => y is SurfaceObjectConcept soc && soc.ScantlingsPanel != null && soc.ScantlingsPanel == m.Tag) == true ||
                geometryConcepts?.Any(y => y is SurfaceConcept sc && sc.ScantlingsPanel != null && sc.IsCombined() && sc.ScantlingsPanel == m.Tag) == true ||
                limitConcepts?.Any(y => y == m.Tag) == true ||
                refDiagnosisObjects?.Any(y => IsRefDiagnosisObjectMatching(y, m.Tag)) == true)
            ).ToArray();
        }

        /// <summary>
        /// Combined references are expanded into their component concepts. For example, a segment
        /// whose panel references a concept combined from two surfaces contributes both surfaces,
        /// so models tagged with either part match.
        /// </summary>
        static List<SurfaceConceptBase> GetGlobalModelSurfaceReferences(IGraphicModelTrackable[] taggableObjects, UVSegment[] segments)
        {
            List<SurfaceConceptBase> surfaces = new List<SurfaceConceptBase>();

            // A null segment, null panel or null reference value is dropped before adding.
            if (segments != null)
                surfaces.AddRange(segments
                    .Select(seg => seg?.ParentPanel3D?.GlobalModelReference.Value)
                    .Where(s => s != null)!);

            if (taggableObjects != null)
                surfaces.AddRange(taggableObjects.OfType<GeneralPanel>()
                    .Select(gp => gp.NodeSurface?.GlobalModelReference.Value)
                    .Where(s => s != null)!);

            return surfaces
                .SelectMany(s => s.IsCombined(out List<SurfaceConceptBase> combined) ? combined : new List<SurfaceConceptBase> { s })
                .ToList();
        }

        /// <summary>
        /// The error edge and face cases are tested before the general GraphicTag case. Those tags
        /// match by identity or by a shared non-null Owner. Other graphic tags match by identity,
        /// or, when both owners are non-null, by equal Parent. Any other object matches only when
        /// it is this tag's Parent.
        /// </summary>
        public static bool IsGraphicTagMatching(GraphicTag tag, object otherTag)
        {
            if (otherTag is ErrorEdgeTag edgeTag)
                return tag == edgeTag || tag.Owner != null && edgeTag.Owner != null && tag.Owner == edgeTag.Owner;
            if (otherTag is ErrorFaceTag faceTag)
                return tag == faceTag || tag.Owner != null && faceTag.Owner != null && tag.Owner == faceTag.Owner;
            if (otherTag is GraphicTag gt)
                return tag == gt || tag.Owner != null && gt.Owner != null && tag.Parent == gt.Parent;

            return tag.Parent == otherTag;
        }

        /// <summary>
        /// Only error edge or face tags whose Parent is a diagnosis object can match. Equality is
        /// decided by EqualTo rather than by reference.
        /// </summary>
        public static bool IsRefDiagnosisObjectMatching(ReferencableDiagnosisObject refObject, object tag)
        {
            if (tag is ErrorEdgeTag edgeTag && edgeTag.Parent is ReferencableDiagnosisObject obj) return obj.EqualTo(refObject);
            if (tag is ErrorFaceTag faceTag && faceTag.Parent is ReferencableDiagnosisObject obj1) return obj1.EqualTo(refObject);

            return false;
        }

        static bool IsCompartmentTagMatching(Compartment modelCompartment, object tag)
        {
            if (tag == modelCompartment) return true;
            // A tag compartment with a negative CsisMapping matches only by identity, never by
            // mapping.
            return tag is Compartment tagObj && tagObj.CsisMapping >= 0 && tagObj.CsisMapping == modelCompartment.CsisMapping;
        }

        public static HitTestResult HitTestWithPriority(IVisualizationView sender, Point point, View3D view3D)
        {
            // The legend is checked first, so a hit on the legend wins over any model behind it.
            var legend = View3D.HittestWithLegend(sender, point);

            if (legend != null)
                return HitTestResult.FromLegend(legend);

            if (view3D?.IsFiniteElementView == true && view3D.Root != null)
            {
                // Only the first hit-test provider among the root's direct children is consulted.
                var hitTestProvider = view3D.Root.Children
                    .OfType<IHitTestProvider>()
                    .FirstOrDefault();

                if (hitTestProvider != null)
                {
                    var result = hitTestProvider.HitTest(point, sender)?.FirstOrDefault();
                    // When the provider finds nothing, control falls through to the view's
                    // standard hit test instead of returning.
                    if (result != null)
                        return HitTestResult.FromCustomProvider(result, hitTestProvider);
                }
            }

            var standardHitTestResult = sender.HitTest(point)?.FirstOrDefault();
            // A standard hit without a model counts as no hit.
            if (standardHitTestResult?.Model != null)
                return HitTestResult.FromStandardModel(standardHitTestResult.Model);

            return HitTestResult.None();
        }
    }
}
