/*
 * Builds the same fatigue editors as the plain OBBEBEX fatigue view model, plus a fifth one for
 * free-edge plate fatigue of welded details in the upper hull girder. All five children share
 * analysis.Properties, so their settings persist in the one analysis store. Only the
 * relative-displacements editor receives the event aggregator, the optional cross-section part and
 * a fresh OBBEBEX displacements provider. The children are exposed as get-only browsable
 * properties in the "Fatigue" category.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties.OBBEBEX
{
    using System.ComponentModel;
    using global::GALDALOR.Commons.ModelCore;
    using global::GALDALOR.Commons.StructuralModel;
    using global::GALDALOR.Commons.StructuralModel.Analyses;
    using global::GALDALOR.Commons.StructuralModel.Analyses.Interfaces;
    using global::GALDALOR.Nauticus.CrossSection.Plugin.Model;
    using global::GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model.Properties;
    using global::GALDALOR.Sesam.Commons.ApplicationCore;

    public class OBBEBEXFatigueAnalysisPropertiesViewModelWithFreeEdge : Observable, IDataGridCategory
    {
        /// <summary>
        /// Not shown as a grid row; the category is read through IDataGridCategory.
        /// </summary>
        [Browsable(false)]
        public string Category { get; } = "Fatigue";

        public OBBEBEXFatigueAnalysisPropertiesViewModelWithFreeEdge(IEventAggregator eventAggregator,
            StructuralPartModel structModelPart, CrossSectionAnalysis analysis)
        {
            // Left null for any part that is not a CrossSectionPart; the relative deflection
            // editor then gets null.
            CrossSectionPart crossSectionPart = null;
            if (structModelPart is CrossSectionPart part)
            {
                crossSectionPart = part;
            }

            // Seeds missing scaling-factor defaults into the shared property store before the
            // other editors are built.
            VerticalWaveBendingMomentsScalingFactors =
                new VerticalWaveBendingMomentsScalingFactorsViewModel(analysis.Properties);
            RelativeDeflectionProperties = new OBBEBEXRelativeDeflectionPropertiesViewModel(
                eventAggregator,
                crossSectionPart,
                analysis.Properties,
                new OBBEBEXRelativeDisplacementsProvider());
            PermissibleKFactors = new PermissibleKFactorsViewModel(analysis.Properties);
            // Built from the same analysis.Properties as its siblings, so its values sit beside
            // theirs in the one store.
            CalculateFreeEdgePlateFatigue = new PlateFatigueFreeEdgeViewModel(analysis.Properties);
            OffshorePlateFatigueProperties = new OffshorePlateFatigueViewModel(analysis.Properties);
        }
        
        [Browsable(true)]
        [Category("Fatigue")]
        [DisplayName("Vertical wave bending moments Mwv scaling factors")]
        public VerticalWaveBendingMomentsScalingFactorsViewModel VerticalWaveBendingMomentsScalingFactors
        {
            get;
        }

        [Browsable(true)]
        [Category("Fatigue")]
        [DisplayName("Relative displacements")]
        public OBBEBEXRelativeDeflectionPropertiesViewModel RelativeDeflectionProperties
        {
            get;
        }

        [Browsable(true)]
        [Category("Fatigue")]
        [DisplayName("Stiffener fatigue - permissible K-factors")]
        public PermissibleKFactorsViewModel PermissibleKFactors
        {
            get;
        }

        /// <summary>
        /// This row distinguishes the class from the plain fatigue view model; the other four rows
        /// carry the same labels there.
        /// </summary>
        [Browsable(true)]
        [Category("Fatigue")]
        [DisplayName("Fatigue of welded details in upper part of hull girder, calculate free edge")]
        public PlateFatigueFreeEdgeViewModel CalculateFreeEdgePlateFatigue
        {
            get;
        }

        [Browsable(true)]
        [Category("Fatigue")]
        [DisplayName("Local plate bending fatigue")]
        public OffshorePlateFatigueViewModel OffshorePlateFatigueProperties
        {
            get;
        }
    }
}
