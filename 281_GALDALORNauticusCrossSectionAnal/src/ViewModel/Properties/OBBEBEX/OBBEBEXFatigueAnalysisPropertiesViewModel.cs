/*
 * Gathers the fatigue property editors of a cross-section analysis under one "Fatigue" grid
 * category. The constructor builds four child view models over the same analysis.Properties store,
 * so an edit in any of them lands there. The relative-displacements editor also receives the event
 * aggregator, the cross-section part and a new OBBEBEX displacements provider. Each child is
 * exposed as a get-only browsable property whose DisplayName labels its row.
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

    public class OBBEBEXFatigueAnalysisPropertiesViewModel : Observable, IDataGridCategory
    {
        /// <summary>
        /// Hidden from the grid itself; the value is read through IDataGridCategory to place this
        /// object.
        /// </summary>
        [Browsable(false)]
        public string Category { get; } = "Fatigue";

        public OBBEBEXFatigueAnalysisPropertiesViewModel(
            IEventAggregator eventAggregator, StructuralPartModel structModelPart, CrossSectionAnalysis analysis)
        {
            // Stays null when the structural part is not a CrossSectionPart, and that null is
            // passed on to the relative deflection editor.
            CrossSectionPart crossSectionPart = null;
            if (structModelPart is CrossSectionPart part)
            {
                crossSectionPart = part;
            }

            // This constructor also writes default scaling-factor keys into analysis.Properties
            // where they are missing.
            VerticalWaveBendingMomentsScalingFactors =
                new VerticalWaveBendingMomentsScalingFactorsViewModel(analysis.Properties);
            RelativeDeflectionProperties = new OBBEBEXRelativeDeflectionPropertiesViewModel(
                eventAggregator,
                crossSectionPart,
                analysis.Properties,
                new OBBEBEXRelativeDisplacementsProvider());
            PermissibleKFactors = new PermissibleKFactorsViewModel(analysis.Properties);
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

        [Browsable(true)]
        [Category("Fatigue")]
        [DisplayName("Local plate bending fatigue")]
        public OffshorePlateFatigueViewModel OffshorePlateFatigueProperties
        {
            get;
        }
    }
}
