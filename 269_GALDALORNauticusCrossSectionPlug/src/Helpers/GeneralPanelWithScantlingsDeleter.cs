/*
 * Prepares a cross-section part for the deletion of the given segments. It finds the
 * girder-stringers whose web panel snaps to one of those segments. It then rebuilds stiffener
 * spans for the segments' parent panels and for those girders' web and flange panels. Only after
 * that does it delete each such girder.
 */
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Helpers
{
    public class GeneralPanelWithScantlingsDeleter : IGeneralPanelDeleter
    {
        private readonly List<UVSegment> segments;
        private readonly CrossSectionPart part;

        public GeneralPanelWithScantlingsDeleter(CrossSectionPart p, List<UVSegment> segmentsToDelete)
        {
            part = p;
            segments = segmentsToDelete;
        }

        public void BeforeDeletingGeneralPanel()
        {
            // ToList fixes the set of girders before the loop deletes them, so CombinedPanels is
            // not re-queried while it changes.
            var loongGirders = part.CombinedPanels
              .OfType<GirderStringer3D>()
              .Where(gs => segments.Any(s => gs.WebPanel.SnapSegmentReference.Value == s))
              .ToList();
            //OBS: vi antager at disse flanges og webs lægger oveni segments
            var longGirderChildPanels = loongGirders
              .Select(sg => (GeneralPanel3DBase)sg.WebPanel)
              .Concat(loongGirders
                      .Select(sg => sg.FlangePanel));

            // The hash set keeps a parent panel shared by several segments, or by a girder, from
            // being passed twice.
            var parentPanels = segments.Select(s => s.ParentPanel3D).Concat(longGirderChildPanels).ToHashSet();
            StiffenerSpansCreator.CreateSpansWhenGeometryDeleted(part, parentPanels);
            foreach (var longstiff in loongGirders)  // deleting the loong girders/base together with scantlings
            {
                part.DeleteMultiGeneralPanel(longstiff);
            }
        }
    }
}
