/*
 * Splitter hooks for splitting a panel along one group of UV segments, taken from its first
 * general panel. BeforeSplittingPanel records the segments carrying scantlings and the plates
 * crossing them; AfterSplittingPanel then adjusts girders and moves the old scantlings onto the
 * new panels, copying efficiencies and refreshing relations. Unlike the deleter it removes no
 * girders, and it does nothing when the split produced no new panels.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Helpers
{
    public class UVSegmentWithScantlingsGrouper : IGeneralPanelSplitter
    {
        private readonly CrossSectionPart part;
        private readonly List<UVSegment> segments;
        private readonly GeneralPanel3DBase oldPanel;
        private List<SegmentWithScantlings> segmentsWithScantlings;
        private List<AdjustItem> platesToBeAdjusted;
        private readonly Panel oldScantlingsPanel;
        private readonly List<List<int>> groupedIndices;

        public UVSegmentWithScantlingsGrouper(CrossSectionPart p, GeneralPanel3DBase panel, List<int> segIndicies)
        {
            this.part = p;
            this.oldPanel = panel;
            // The single index list is wrapped as one group so the shared plate-crossing helper,
            // which takes grouped indices, can be reused.
            this.groupedIndices = new List<List<int>> { segIndicies };
            segments = new List<UVSegment>();

            foreach (int index in segIndicies)
            {
                segments.Add(oldPanel.GeneralPanels[0].UVSegments[index]);
            }

            oldScantlingsPanel = part.GetScantlingsPanel(oldPanel);
        }

        public void BeforeSplittingPanel()
        {
            // Must run before AfterSplittingPanel, which reads both fields.
            this.segmentsWithScantlings = SplitPanelHelper.GetAllSegmentsWithScantlingsOnPanel(this.oldPanel as GeneralPanel3D, this.oldScantlingsPanel, this.part, this.segments);
            this.platesToBeAdjusted = SplitPanelHelper.GetAllPlatesCrossingSegments(this.oldPanel.GeneralPanels[0], this.oldScantlingsPanel, this.groupedIndices);
        }

        
        public void AfterSplittingPanel(List<GeneralPanel3DBase> newPanels, ICopyMappings mapping)
        {
            // A null or empty result, or one holding only the old panel, means no split happened,
            // so nothing is adjusted.
            if (newPanels == null || !newPanels.Any() || (newPanels.Count == 1 && newPanels[0] == this.oldPanel))
                return;

            SplitPanelHelper.AdjustGirders(newPanels, segmentsWithScantlings);

            // Without an old scantlings panel there is nothing to transfer or copy efficiencies
            // from.
            if (this.oldScantlingsPanel == null)
                return;

            using (new InitializationScope(false, false))
            {
                SplitPanelHelper.AdjustExistingScantlingsToNewPanels(newPanels, this.oldScantlingsPanel, this.segmentsWithScantlings, this.platesToBeAdjusted, mapping);
            
                List<Panel> sParaPanelList = newPanels.Select(p => p.GetScantlingsPanel()).ToList();

                foreach (Panel sPanel in sParaPanelList)
                {
                    sPanel.BendingEfficiency = this.oldScantlingsPanel.BendingEfficiency;
                    sPanel.ShearEfficiency = this.oldScantlingsPanel.ShearEfficiency;
                }
                // Relations are refreshed in parallel; null scantlings panels are skipped.
                Parallel.ForEach(sParaPanelList, p => { p?.UpdateRelations(false); });
            }
        }
    }
}
