/*
 * Prepares the relative displacement settings of a CSRH fatigue analysis. The constructor rejects
 * null inputs and non-fatigue analyses, then fills in any CSRH relative deflection default the
 * analysis lacks. It then hands the completed properties and the provider's entries to a
 * RelativeDisplacementsViewModel, which is exposed as a browsable, editable property.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties.CSRH
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using GALDALOR.Commons.StructuralModel.Analyses;
    using GALDALOR.Commons.StructuralModel.Analyses.Interfaces;
    using GALDALOR.Nauticus.CrossSection.Plugin.Model;
    using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model.Properties;
    using GALDALOR.Sesam.Commons.ApplicationCore;

    public class CSRHRelativeDeflectionPropertiesViewModel : AnalysisPropertiesViewModelBase
    {
        private RelativeDisplacementsViewModel _relativeDisplacements;

        public CSRHRelativeDeflectionPropertiesViewModel(IEventAggregator eventAggregator, CrossSectionPart crossSectionPart, IAnalysisProperties analysisProperties, IRelativeDisplacementsProvider relativeDeflectionsProvider)
        {
            if (analysisProperties == null)
            {
                throw new ArgumentNullException(nameof(analysisProperties));
            }

            // An analysis of any other type is rejected before its dictionary is touched, so it
            // receives no defaults.
            if (analysisProperties.AnalysisType != CrossSectionAnalysisType.Fatigue)
            {
                throw new InvalidOperationException();
            }

            if (relativeDeflectionsProvider == null)
            {
                throw new ArgumentNullException(nameof(relativeDeflectionsProvider));
            }

            var newAirPressProperties = new
                GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties.CSRH.RelativeDeflectionProperties();
            ;

            // Defaults fill only missing keys, so a value already saved in the analysis survives.
            // A key set earlier keeps its value, while a key the analysis lacks gets the default.
            foreach (var calculationProperty in newAirPressProperties)
            {
                if (!analysisProperties.ContainsKey(calculationProperty.Key))
                {
                    analysisProperties[calculationProperty.Key] = calculationProperty.Value;
                }
            }

            // The entries are listed once here with ToList, so the choices reflect the applicable
            // rules as they stand at construction.
            _relativeDisplacements = new RelativeDisplacementsViewModel(
                eventAggregator,
                crossSectionPart, 
                analysisProperties,
                relativeDeflectionsProvider.GetAvailableRelativeDisplacements().ToList());
        }


        [Browsable(true)]
        [DisplayName("Relative displacements")]
        [ReadOnly(false)]
        public RelativeDisplacementsViewModel RelativeDisplacements
        {
            get{return _relativeDisplacements;}
            set { _relativeDisplacements = value; }
        }
    }
}
