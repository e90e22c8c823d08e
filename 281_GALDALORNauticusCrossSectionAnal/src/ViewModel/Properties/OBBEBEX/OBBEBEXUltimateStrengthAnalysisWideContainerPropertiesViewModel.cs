/*
 * Builds the HULS category of the OBBEBEX analysis property grid from the same Mwv scaling factors
 * and HULS safety factors as OBBEBEXUltimateStrengthAnalysisPropertiesViewModel, plus a third
 * child for WIV level 2 values. All three children are built from the analysis' Properties
 * dictionary, so their edits go to one shared store.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties.OBBEBEX
{
    using System.ComponentModel;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.StructuralModel.Analyses;

    public class OBBEBEXUltimateStrengthAnalysisWideContainerPropertiesViewModel : Observable, IDataGridCategory
    {
        [Browsable(false)]
        public string Category { get; } = "HULS";

        public OBBEBEXUltimateStrengthAnalysisWideContainerPropertiesViewModel(CrossSectionAnalysis analysis)
        {
            VerticalWaveBendingMomentsScalingFactors =
                new VerticalWaveBendingMomentsScalingFactorsViewModel(analysis.Properties);
            UltimateStrengthSafetyFactors = new UltimateStrengthSafetyFactorsViewModel(analysis.Properties);
            // The WIV level 2 child is the only addition over the two-child HULS grid, and it is
            // shown under the same HULS category.
            UltimateStrengthWIV2Factors = new UltimateStrengthWIV2FactorsViewModel(analysis.Properties);
        }

        [Browsable(true)]
        [Category("HULS")]
        [DisplayName("Vertical wave bending moments Mwv scaling factors")]
        public VerticalWaveBendingMomentsScalingFactorsViewModel VerticalWaveBendingMomentsScalingFactors { get; }

        [Browsable(true)]
        [Category("HULS")]
        [DisplayName("HULS safety factors")]
        public UltimateStrengthSafetyFactorsViewModel  UltimateStrengthSafetyFactors { get; }

        [Browsable(true)]
        [Category("HULS")]
        [DisplayName("WIV level 2 values")]
        public UltimateStrengthWIV2FactorsViewModel UltimateStrengthWIV2Factors { get; }
    }
}
