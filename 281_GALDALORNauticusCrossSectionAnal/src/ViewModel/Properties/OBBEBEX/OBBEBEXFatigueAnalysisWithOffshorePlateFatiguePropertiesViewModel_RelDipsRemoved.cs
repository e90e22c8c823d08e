/*
 * Builds an OBBEBEX fatigue category of the analysis property grid with the same scaling factors,
 * permissible K-factors and local plate bending fatigue children as the offshore plate fatigue
 * grid, but without its relative displacement child. Each child is given the analysis' Properties
 * dictionary, so edits land in that shared store.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties.OBBEBEX
{
    using System.ComponentModel;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.StructuralModel;
    using GALDALOR.Commons.StructuralModel.Analyses;
    using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model.Properties;
    using GALDALOR.Sesam.Commons.ApplicationCore;

    public class OBBEBEXFatigueAnalysisWithOffshorePlateFatiguePropertiesViewModel_RelDipsRemoved : Observable, IDataGridCategory
    {
        [Browsable(false)]
        public string Category { get; } = "Fatigue";

        /// <summary>
        /// Only the analysis is needed, and a null analysis fails when Properties is read. Since no
        /// relative displacement child is created, neither the fatigue type check nor its defaults
        /// are applied here.
        /// </summary>
        public OBBEBEXFatigueAnalysisWithOffshorePlateFatiguePropertiesViewModel_RelDipsRemoved(
            CrossSectionAnalysis analysis) 
        {

            VerticalWaveBendingMomentsScalingFactors = new VerticalWaveBendingMomentsScalingFactorsViewModel(analysis.Properties);
            PermissibleKFactors = new PermissibleKFactorsViewModel(analysis.Properties);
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
        [DisplayName("Local plate bending fatigue, DFF not considered (DFF = 1)")]
        public OffshorePlateFatigueViewModel OffshorePlateFatigueProperties { get; }


    }
}
