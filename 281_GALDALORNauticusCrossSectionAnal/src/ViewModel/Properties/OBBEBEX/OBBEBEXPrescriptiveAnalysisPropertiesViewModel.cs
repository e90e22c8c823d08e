/*
 * Builds the prescriptive category of the OBBEBEX analysis property grid from three children: Mwv
 * scaling factors, buckling stress combination factors and stiffener grouping. Each child is built
 * from the analysis' Properties dictionary, so all edits go to one shared store. The constructor
 * reads analysis.Properties, so the analysis must not be null.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties.OBBEBEX
{
    using System.ComponentModel;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.StructuralModel.Analyses;

    public class OBBEBEXPrescriptiveAnalysisPropertiesViewModel : Observable, IDataGridCategory
    {
        [Browsable(false)]
        public string Category { get; } = "Prescriptive";

        public OBBEBEXPrescriptiveAnalysisPropertiesViewModel(CrossSectionAnalysis analysis)
        {
            VerticalWaveBendingMomentsScalingFactors =
                new VerticalWaveBendingMomentsScalingFactorsViewModel(analysis.Properties);
            BucklingStressCombinationFactors = new BucklingStressCombinationFactorsViewModel(analysis.Properties);
            // Stiffener grouping is the one child this grid adds over the variant that has only
            // scaling and buckling factors.
            StiffenerGrouping = new StiffenerGroupingViewModel(analysis.Properties);
        }
        [Browsable(true)]
        [Category("Prescriptive")]
        [DisplayName("Vertical wave bending moments Mwv scaling factors")]
        public VerticalWaveBendingMomentsScalingFactorsViewModel VerticalWaveBendingMomentsScalingFactors { get; }

        [Browsable(true)]
        [Category("Prescriptive")]
        [DisplayName("Buckling stress combination factors")]
        public BucklingStressCombinationFactorsViewModel BucklingStressCombinationFactors { get; }

        [Browsable(true)]
        [Category("Prescriptive")]
        [DisplayName("Grouping of stiffeners")]
        public StiffenerGroupingViewModel StiffenerGrouping { get; }
    }
}
