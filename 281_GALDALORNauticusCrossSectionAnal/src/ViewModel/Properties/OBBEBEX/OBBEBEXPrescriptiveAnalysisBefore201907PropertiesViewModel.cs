/*
 * Builds a prescriptive category of the OBBEBEX analysis property grid with two children, Mwv
 * scaling factors and buckling stress combination factors, both bound to the analysis' Properties
 * dictionary. Compared with OBBEBEXPrescriptiveAnalysisPropertiesViewModel, it leaves out
 * stiffener grouping.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties.OBBEBEX
{
    using System.ComponentModel;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.StructuralModel.Analyses;

    public class OBBEBEXPrescriptiveAnalysisBefore201907PropertiesViewModel : Observable, IDataGridCategory
    {
        /// <summary>
        /// Category returns the same text as the Category attributes on the properties below, so
        /// the group name and the grouping of the rows agree.
        /// </summary>
        [Browsable(false)]
        public string Category { get; } = "Prescriptive";

        public OBBEBEXPrescriptiveAnalysisBefore201907PropertiesViewModel(CrossSectionAnalysis analysis)
        {
            VerticalWaveBendingMomentsScalingFactors =
                new VerticalWaveBendingMomentsScalingFactorsViewModel(analysis.Properties);
            BucklingStressCombinationFactors = new BucklingStressCombinationFactorsViewModel(analysis.Properties);
        }
        [Browsable(true)]
        [Category("Prescriptive")]
        [DisplayName("Vertical wave bending moments Mwv scaling factors")]
        public VerticalWaveBendingMomentsScalingFactorsViewModel VerticalWaveBendingMomentsScalingFactors { get; }

        [Browsable(true)]
        [Category("Prescriptive")]
        [DisplayName("Buckling stress combination factors")]
        public BucklingStressCombinationFactorsViewModel BucklingStressCombinationFactors { get; }
    }
}
