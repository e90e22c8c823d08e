/*
 * Bundles a 2D geometry-concept intersection, its scantlings projection and an arbitrary
 * attachment into one IMultiSelectItem entry.
 */
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class IntersectionItem : IMultiSelectItem

    {
        public GeometryConceptIntersection2D GeometryIntersection { get; set; }
        public IProjection2D ScantlingsIntersection { get; set; }
        public object Attachment { get; set; }
    }
}
