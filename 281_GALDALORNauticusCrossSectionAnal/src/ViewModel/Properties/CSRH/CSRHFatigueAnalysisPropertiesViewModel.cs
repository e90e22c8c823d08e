/*
 * Builds the fatigue category of the CSRH analysis property grid, which holds one child view model
 * for relative displacements. That child writes its missing default settings into the analysis'
 * property dictionary and takes its choice list from a CSRHRelativeDisplacementsProvider. The
 * provider offers a stress factors entry only when the applicable rules give a tanker type other
 * than None.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties.CSRH
{
    using System.ComponentModel;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.StructuralModel;
    using GALDALOR.Commons.StructuralModel.Analyses;
    using GALDALOR.Nauticus.CrossSection.Plugin.Model;
    using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model;
    using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model.Properties;
    using GALDALOR.Sesam.Commons.ApplicationCore;

    public class CSRHFatigueAnalysisPropertiesViewModel : Observable, IDataGridCategory
    {
        [Browsable(false)]
        public string Category { get; } = "Fatigue";

        public CSRHFatigueAnalysisPropertiesViewModel(IEventAggregator eventAggregator, StructuralPartModel structModelPart, CrossSectionAnalysis analysis, IApplicableRulesProvider applicableRulesProvider)
        {
            // A structural part that is not a CrossSectionPart leaves csPart null, and that null
            // is passed on to the child.
            CrossSectionPart csPart = null;
            if (structModelPart is CrossSectionPart)
            {
                csPart = structModelPart as CrossSectionPart;
            }
            RelativeDeflectionProperties = new CSRHRelativeDeflectionPropertiesViewModel(eventAggregator, csPart, analysis.Properties,
                new CSRHRelativeDisplacementsProvider(applicableRulesProvider));
        }

        [Browsable(true)]
        [Category("Fatigue")]
        [DisplayName("Relative displacements")]
        public CSRHRelativeDeflectionPropertiesViewModel RelativeDeflectionProperties { get; }
    }
}
