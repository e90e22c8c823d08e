using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.Utils;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    public partial class CrossSectionPart
    {
        /// <summary>
        /// A copy of the panel in this part, of the panel's own type, under the same names; the
        /// panel's CopyFrom copies its parameter sets and scantlings.
        /// </summary>
        private T CopyTypedPanel<T>(T panel, ICopyMappings mapping) where T : GeneralPanel3DBase
        {
            var newPanel = CreateChild<T>(panel.ScriptableName, "Geometry", false);
            newPanel.Name = panel.Name;
            newPanel.CopyFrom(panel, mapping);
            return newPanel;
        }

        private OuterShell3D CopyOuterShell(OuterShell3D panel, ICopyMappings mapping) => CopyTypedPanel(panel, mapping);

        private TopDeck3D CopyStrengthDeck(TopDeck3D panel, ICopyMappings mapping) => CopyTypedPanel(panel, mapping);

        private Deck3D CopyDeck(Deck3D panel, ICopyMappings mapping) => CopyTypedPanel(panel, mapping);

        private LongGirder3D CopyLongGirder(LongGirder3D panel, ICopyMappings mapping) => CopyTypedPanel(panel, mapping);

        private InnerBottomHopper3D CopyInnerBottomHopper(InnerBottomHopper3D panel, ICopyMappings mapping) => CopyTypedPanel(panel, mapping);

        private InnerBottomSide3D CopyInnerBottomSide(InnerBottomSide3D panel, ICopyMappings mapping) => CopyTypedPanel(panel, mapping);

        private PlaneLongitudinalBulkhead3D CopyPlaneLongitudinalBulkhead(PlaneLongitudinalBulkhead3D panel, ICopyMappings mapping) => CopyTypedPanel(panel, mapping);

        private Stringer3D CopyStringer(Stringer3D panel, ICopyMappings mapping) => CopyTypedPanel(panel, mapping);

        private TopWingTank3D CopyTopWingTank(TopWingTank3D panel, ICopyMappings mapping) => CopyTypedPanel(panel, mapping);

        private PlaneTransverseBulkhead3D CopyPlaneTransverseBulkhead(PlaneTransverseBulkhead3D panel, ICopyMappings mapping) => CopyTypedPanel(panel, mapping);

        private HorizontallyCorrugatedLongitudinalBulkhead3D CopyHorizontallyCorrugatedLongitidinalBulkhead(HorizontallyCorrugatedLongitudinalBulkhead3D panel, ICopyMappings mapping) => CopyTypedPanel(panel, mapping);

        /// <summary>
        /// Each copied structural object gets one cross-section analysis at this part's position
        /// (as the transverse bulkhead part does for its analyses).
        /// </summary>
        private void CopyAnalysisPositionsFrom(StructuralPartModel originalPart, ICopyMappings mapping)
        {
            foreach (var structuralObject in originalPart.StructuralObjects)
            {
                var copy = mapping.GetCopy<StructuralObject>(structuralObject);
                if (copy?.Analyses != null)
                {
                    copy.Analyses.Clear();
                    copy.Analyses.Add(new CrossSectionAnalyses().WithUpdatedPosition(Position));
                }
            }
        }

        /// <summary>
        /// The copied general panels lie in the copies of the location planes they were copied
        /// with, not in the planes of the original part.
        /// </summary>
        private void UpdateLocationPlanesAfterCoping(ICopyMappings mapping)
        {
            foreach (var panel in this.GetDescendants<GeneralPanel>().Where(p => p.GeneralLocationPlane != null))
            {
                var planeCopy = mapping.GetCopy<Projection2DConcept>(panel.GeneralLocationPlane);
                if (planeCopy != null)
                {
                    panel.GeneralLocationPlane = planeCopy;
                }
            }
        }
    }
}
