/*
 * Shows the same Fatigue grid entry as the variant without plate fatigue, and adds a second entry
 * for offshore plate fatigue. The constructor builds both child view models from one Properties
 * object of the same analysis. Both are exposed as get-only properties, so they are fixed for this
 * view model's lifetime.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel.Analyses;
using System.ComponentModel;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties.OBBEBEX
{
    public class OBBEBEXFatigueAnalysisWithoutRelDefPropertiesViewModel_withOffshorePlateFat : Observable, IDataGridCategory
    {
        [Browsable(false)]
        public string Category { get; } = "Fatigue";

        /// <summary>
        /// The analysis must not be null; both children get the same Properties reference.
        /// </summary>
        public OBBEBEXFatigueAnalysisWithoutRelDefPropertiesViewModel_withOffshorePlateFat(CrossSectionAnalysis analysis)
        {
            this.VerticalWaveBendingMomentsScalingFactors = new VerticalWaveBendingMomentsScalingFactorsViewModel(analysis.Properties);
            this.OffshorePlateFatigueProperties = new OffshorePlateFatigueViewModel(analysis.Properties);
        }

        [Browsable(true)]
        [Category("Fatigue")]
        [DisplayName("Vertical wave bending moments Mwv scaling factors")]
        public VerticalWaveBendingMomentsScalingFactorsViewModel VerticalWaveBendingMomentsScalingFactors { get; }

        /// <summary>
        /// The label tells the user that DFF is taken as 1 for this entry; this class itself
        /// applies no such value.
        /// </summary>
        [Browsable(true)]
        [Category("Fatigue")]
        [DisplayName("Plate fatigue, DFF not considered (DFF = 1)")]
        public OffshorePlateFatigueViewModel OffshorePlateFatigueProperties { get; }
    }
}
