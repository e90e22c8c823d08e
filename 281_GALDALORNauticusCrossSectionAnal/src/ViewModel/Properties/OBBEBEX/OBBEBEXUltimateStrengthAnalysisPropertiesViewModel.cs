/*
 * Builds the HULS category of the OBBEBEX analysis property grid from two children, Mwv scaling
 * factors and HULS safety factors. Both are built from the analysis' Properties dictionary, so
 * they edit the same store. The Category value and the Category attributes use the same text,
 * which keeps the group and its rows together.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties.OBBEBEX
{
    using System.ComponentModel;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.StructuralModel.Analyses;

    public class OBBEBEXUltimateStrengthAnalysisPropertiesViewModel : Observable, IDataGridCategory
    {
        [Browsable(false)]
        public string Category { get; } = "HULS";

        public OBBEBEXUltimateStrengthAnalysisPropertiesViewModel(CrossSectionAnalysis analysis)
        {
            VerticalWaveBendingMomentsScalingFactors =
                new VerticalWaveBendingMomentsScalingFactorsViewModel(analysis.Properties);
            UltimateStrengthSafetyFactors = new UltimateStrengthSafetyFactorsViewModel(analysis.Properties);
        }

        [Browsable(true)]
        [Category("HULS")]
        [DisplayName("Vertical wave bending moments Mwv scaling factors")]
        public VerticalWaveBendingMomentsScalingFactorsViewModel VerticalWaveBendingMomentsScalingFactors { get; }

        [Browsable(true)]
        [Category("HULS")]
        [DisplayName("HULS safety factors")]
        public UltimateStrengthSafetyFactorsViewModel  UltimateStrengthSafetyFactors { get; }
    }
}
