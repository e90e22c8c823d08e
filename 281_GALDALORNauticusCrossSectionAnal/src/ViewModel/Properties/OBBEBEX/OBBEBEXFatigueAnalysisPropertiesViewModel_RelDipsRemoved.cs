/*
 * Offers the OBBEBEX fatigue editors without a relative-displacements row. It needs only the
 * analysis, so no event aggregator or cross-section part is involved. The three child view models
 * all read and write analysis.Properties.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties.OBBEBEX
{
    using System.ComponentModel;
    using global::GALDALOR.Commons.ModelCore;
    using global::GALDALOR.Commons.StructuralModel.Analyses;

    public class OBBEBEXFatigueAnalysisPropertiesViewModel_RelDipsRemoved : Observable, IDataGridCategory
    {
        /// <summary>
        /// Excluded from the grid; the category string is consumed through IDataGridCategory.
        /// </summary>
        [Browsable(false)]
        public string Category { get; } = "Fatigue";

        public OBBEBEXFatigueAnalysisPropertiesViewModel_RelDipsRemoved(CrossSectionAnalysis analysis)
        {
            // Adds any missing scaling-factor keys to analysis.Properties as a side effect.
            VerticalWaveBendingMomentsScalingFactors =
                new VerticalWaveBendingMomentsScalingFactorsViewModel(analysis.Properties);
            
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
