/*
 * Builds the prescriptive category of the CSRH analysis property grid, which holds only the
 * stiffener grouping settings and binds them to the analysis' Properties. The analysis must not be
 * null, because the constructor reads its Properties.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties.CSRH
{
    using System.ComponentModel;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.StructuralModel.Analyses;

    public class CSRHPrescriptiveAnalysisPropertiesViewModel : Observable, IDataGridCategory
    {
        [Browsable(false)]
        public string Category { get; } = "Prescriptive";

        public CSRHPrescriptiveAnalysisPropertiesViewModel(CrossSectionAnalysis analysis)
        {
            StiffenerGrouping = new StiffenerGroupingViewModel(analysis.Properties);
        }

        [Browsable(true)]
        [Category("Prescriptive")]
        [DisplayName("Grouping of stiffeners")]
        public StiffenerGroupingViewModel StiffenerGrouping { get; }
    }
}
