/*
 * Exposes the stiffener grouping switch of a prescriptive cross-section analysis, backed by the
 * "allowStiffenerGrouping" key. The constructor rejects a null store or any other analysis type.
 * It seeds defaults only for keys not yet present, so saved values survive.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties
{
    using System;
    using System.ComponentModel;
    using Hull.Calculations.CalculationsProperties;
    using global::GALDALOR.Commons.StructuralModel.Analyses;
    using global::GALDALOR.Commons.StructuralModel.Analyses.Interfaces;

    public class StiffenerGroupingViewModel : AnalysisPropertiesViewModelBase
    {
        private readonly IAnalysisProperties _properties;

        public StiffenerGroupingViewModel(IAnalysisProperties analysisProperties)
        {
            if (analysisProperties == null)
            {
                throw new ArgumentNullException(nameof(analysisProperties));
            }

            if (analysisProperties.AnalysisType != CrossSectionAnalysisType.Prescriptive)
            {
                throw new InvalidOperationException();
            }

            // Existing keys are left untouched, so reopening an analysis keeps the user's earlier
            // values.
            foreach (var calcProperty in new StiffenerGroupingProperties())
            {
                if (!analysisProperties.ContainsKey(calcProperty.Key))
                {
                    analysisProperties[calcProperty.Key] = calcProperty.Value;
                }
            }

            _properties = analysisProperties;
        }

        [Browsable(true)]
        [DisplayName("Apply grouping principle")]
        [ReadOnly(false)]
        public bool AllowStiffenerGrouping
        {
            // The unboxing cast throws if the stored value is not a bool.
            get => (bool)_properties["allowStiffenerGrouping"];
            set => _properties["allowStiffenerGrouping"] = value;
        }
    }
}
