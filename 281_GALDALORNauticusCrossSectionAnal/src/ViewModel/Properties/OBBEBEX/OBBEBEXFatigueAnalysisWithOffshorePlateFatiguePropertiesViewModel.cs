/*
 * Builds the OBBEBEX fatigue category of the analysis property grid from four child view models
 * that share the analysis' Properties dictionary: Mwv scaling factors, relative displacements,
 * permissible K-factors and local plate bending fatigue. The relative displacement child gets a
 * fixed OBBEBEXRelativeDisplacementsProvider. Selecting that provider's prescriptive estimate
 * entry reveals the stringer, frame and tank height inputs.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties.OBBEBEX
{
    using System.ComponentModel;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Nauticus.CrossSection.Plugin.Model;
    using GALDALOR.Commons.StructuralModel;
    using GALDALOR.Commons.StructuralModel.Analyses;
    using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model.Properties;
    using GALDALOR.Sesam.Commons.ApplicationCore;

    public class OBBEBEXFatigueAnalysisWithOffshorePlateFatiguePropertiesViewModel : Observable, IDataGridCategory
    {
        [Browsable(false)]
        public string Category { get; } = "Fatigue";

        public OBBEBEXFatigueAnalysisWithOffshorePlateFatiguePropertiesViewModel(
            IEventAggregator eventAggregator,
            StructuralPartModel structModelPart,
            CrossSectionAnalysis analysis)
        {
            // A structural part that is not a CrossSectionPart leaves csPart null, and that null
            // is passed on to the relative displacement child.
            CrossSectionPart csPart = null;
            if (structModelPart is CrossSectionPart)
            {
                csPart = structModelPart as CrossSectionPart;
            }

            VerticalWaveBendingMomentsScalingFactors =
                new VerticalWaveBendingMomentsScalingFactorsViewModel(analysis.Properties);
            // This child throws InvalidOperationException unless the analysis is of fatigue type,
            // so this grid can only be built for fatigue analyses. It also adds its missing
            // defaults to the shared dictionary before the last two children are created.
            RelativeDeflectionProperties = new OBBEBEXRelativeDeflectionPropertiesViewModel(eventAggregator, csPart,
                analysis.Properties,
                new OBBEBEXRelativeDisplacementsProvider());
            PermissibleKFactors = new PermissibleKFactorsViewModel(analysis.Properties);
            OffshorePlateFatigueProperties = new OffshorePlateFatigueViewModel(analysis.Properties);
        }

        [Browsable(true)]
        [Category("Fatigue")]
        [DisplayName("Vertical wave bending moments Mwv scaling factors")]
        public VerticalWaveBendingMomentsScalingFactorsViewModel VerticalWaveBendingMomentsScalingFactors { get; }

        [Browsable(true)]
        [Category("Fatigue")]
        [DisplayName("Relative displacements")]
        public OBBEBEXRelativeDeflectionPropertiesViewModel RelativeDeflectionProperties { get; }

        [Browsable(true)]
        [Category("Fatigue")]
        [DisplayName("Stiffener fatigue - permissible K-factors")]
        public PermissibleKFactorsViewModel PermissibleKFactors { get; }

        [Browsable(true)]
        [Category("Fatigue")]
        [DisplayName("Local plate bending fatigue, DFF not considered (DFF = 1)")]
        public OffshorePlateFatigueViewModel OffshorePlateFatigueProperties { get; }

    }
}
