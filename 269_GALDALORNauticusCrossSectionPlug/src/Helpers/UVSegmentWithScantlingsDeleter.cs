/*
 * Splitter hooks used when UV segments are removed from a panel, run in two phases around the
 * split. The constructor flattens the grouped segment indices into UVSegments of the panel's first
 * general panel. BeforeSplittingPanel deletes girders whose web snaps to one of those segments,
 * then records the segments with scantlings and the plates crossing them. AfterSplittingPanel uses
 * those records to adjust girders and move the old scantlings onto the new panels, so it depends
 * on BeforeSplittingPanel having run first.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Helpers
{
    public class UVSegmentWithScantlingsDeleter : IGeneralPanelSplitter
    {
        readonly List<UVSegment> segments;
        readonly List<List<int>> groupedIndices;
        readonly CrossSectionPart part;
        readonly GeneralPanel3DBase oldPanel;
        readonly Panel oldScantlingsPanel;

        List<SegmentWithScantlings> segmentsWithScantlings;
        List<AdjustItem> platesToBeAdjusted;
        IEnumerable<GirderStringer3D> singleSkinGirders;

        public UVSegmentWithScantlingsDeleter(CrossSectionPart p, GeneralPanel3DBase oldP, List<List<int>> grIndices)
        {
            part = p;
            oldPanel = oldP;
            // May be null; AfterSplittingPanel then stops after adjusting girders.
            oldScantlingsPanel = part.GetScantlingsPanel(oldP);
            groupedIndices = grIndices;

            segments = new List<UVSegment>();

            // Groups are flattened in order, so groups {1, 2} and {5} give UVSegments 1, 2 and 5
            // of GeneralPanels[0].
            foreach (int index in groupedIndices.SelectMany(g => g))
            {
                segments.Add(oldP.GeneralPanels[0].UVSegments[index]);
            }
        }

        public void BeforeSplittingPanel()
        {
            // ToList takes all matches before any deletion, so deleting from CombinedPanels does
            // not disturb the query.
            this.singleSkinGirders = part.CombinedPanels.OfType<GirderStringer3D>().Where(gs => segments.Any(s => (object)gs.WebPanel.SnapSegmentReference.Value == s)).ToList();

            foreach (GirderStringer3D gs in this.singleSkinGirders)
            {
                part.DeleteMultiGeneralPanel(gs);
            }

            // These two fields are read only in AfterSplittingPanel; the cast yields null when the
            // old panel is not a GeneralPanel3D.
            this.segmentsWithScantlings = SplitPanelHelper.GetAllSegmentsWithScantlingsOnPanel(this.oldPanel as GeneralPanel3D, this.oldScantlingsPanel, this.part, this.segments);
            this.platesToBeAdjusted = SplitPanelHelper.GetAllPlatesCrossingSegments(this.oldPanel.GeneralPanels[0], this.oldScantlingsPanel, this.groupedIndices);
        }

        public void AfterSplittingPanel(List<GeneralPanel3DBase> newPanels, ICopyMappings nodeMap)
        {
            // Girders are adjusted even when the old panel has no scantlings panel.
            SplitPanelHelper.AdjustGirders(newPanels, this.segmentsWithScantlings);
            if (this.oldScantlingsPanel == null)
                return;

            using (new InitializationScope(false, false))
            {
                SplitPanelHelper.AdjustExistingScantlingsToNewPanels(newPanels, this.oldScantlingsPanel, this.segmentsWithScantlings, this.platesToBeAdjusted, nodeMap);

                List<Panel> sParaPanelList = newPanels.Select(p => p.GetScantlingsPanel()).ToList();

                // Each new scantlings panel takes over the bending and shear efficiencies of the
                // old one.
                foreach (Panel sPanel in sParaPanelList)
                {
                    sPanel.BendingEfficiency = this.oldScantlingsPanel.BendingEfficiency;
                    sPanel.ShearEfficiency = this.oldScantlingsPanel.ShearEfficiency;
                }
                // Relations are refreshed in parallel, and panels without a scantlings panel are
                // skipped.
                Parallel.ForEach(sParaPanelList, p => { p?.UpdateRelations(false); });
            }
        }
    }
}
