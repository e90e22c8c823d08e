/*
 * Presents a cross-section analysis's fatigue settings in a property grid. The constructor wraps
 * the analysis's Properties in one scaling-factors view model, shown as a single entry under
 * Fatigue. The Category string is hidden from the grid but still readable in code.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel.Analyses;
using System.ComponentModel;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties.OBBEBEX
{
    public class OBBEBEXFatigueAnalysisWithoutRelDefPropertiesViewModel : Observable, IDataGridCategory
    {
        [Browsable(false)]
        public string Category { get; } = "Fatigue";

        /// <summary>
        /// The analysis must not be null, because its Properties is read here.
        /// </summary>
        public OBBEBEXFatigueAnalysisWithoutRelDefPropertiesViewModel(CrossSectionAnalysis analysis)
        {
            this.VerticalWaveBendingMomentsScalingFactors = new VerticalWaveBendingMomentsScalingFactorsViewModel(analysis.Properties);
        }

        [Browsable(true)]
        [Category("Fatigue")]
        [DisplayName("Vertical wave bending moments Mwv scaling factors")]
        public VerticalWaveBendingMomentsScalingFactorsViewModel VerticalWaveBendingMomentsScalingFactors { get; }
    }
}
