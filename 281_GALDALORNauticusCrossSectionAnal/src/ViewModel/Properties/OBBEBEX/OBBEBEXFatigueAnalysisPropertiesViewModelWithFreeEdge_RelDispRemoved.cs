/*
 * Builds a fatigue category of the OBBEBEX analysis property grid with four child view models and
 * no relative displacement settings. The children cover Mwv scaling factors, permissible
 * K-factors, local plate bending fatigue and the free edge plate fatigue setting. Each child is
 * given the same analysis Properties dictionary, so they all read and write one shared store.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties.OBBEBEX
{
    using System.ComponentModel;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.StructuralModel.Analyses;

    public class OBBEBEXFatigueAnalysisPropertiesViewModelWithFreeEdge_RelDispRemoved : Observable, IDataGridCategory
    {
        [Browsable(false)]
        public string Category { get; } = "Fatigue";

        /// <summary>
        /// The analysis must not be null, because its Properties is read for each child. No event
        /// aggregator or structural part is needed, because no relative displacement view model is
        /// built, so the fatigue type check of that view model does not apply here.
        /// </summary>
        public OBBEBEXFatigueAnalysisPropertiesViewModelWithFreeEdge_RelDispRemoved(CrossSectionAnalysis analysis)
        {
            VerticalWaveBendingMomentsScalingFactors = new VerticalWaveBendingMomentsScalingFactorsViewModel(analysis.Properties);
            PermissibleKFactors = new PermissibleKFactorsViewModel(analysis.Properties);
            CalculateFreeEdgePlateFatigue = new PlateFatigueFreeEdgeViewModel(analysis.Properties);
            OffshorePlateFatigueProperties = new OffshorePlateFatigueViewModel(analysis.Properties);
        }

        [Browsable(true)]
        [Category("Fatigue")]
        [DisplayName("Vertical wave bending moments Mwv scaling factors")]
        public VerticalWaveBendingMomentsScalingFactorsViewModel VerticalWaveBendingMomentsScalingFactors { get; }
     
        [Browsable(true)]
        [Category("Fatigue")]
        [DisplayName("Stiffener fatigue - permissible K-factors")]
        public PermissibleKFactorsViewModel PermissibleKFactors { get; }

        [Browsable(true)]
        [Category("Fatigue")]
        [DisplayName("Fatigue of welded details in upper part of hull girder, calculate free edge")]
        public PlateFatigueFreeEdgeViewModel CalculateFreeEdgePlateFatigue { get; }

        [Browsable(true)]
        [Category("Fatigue")]
        [DisplayName("Local plate bending fatigue")]
        public OffshorePlateFatigueViewModel OffshorePlateFatigueProperties { get; }

    }
}
