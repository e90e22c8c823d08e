/*
 * Edits the sagging and hogging scaling factors of the vertical wave bending moments. Unlike its
 * sibling editors it does not check the analysis type, so any analysis can use it. The constructor
 * seeds missing keys, and each property reads and writes the store directly.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties
{
    using System;
    using System.ComponentModel;
    using Hull.Calculations.CalculationsProperties;
    using global::GALDALOR.Commons.StructuralModel.Analyses.Interfaces;


    public class VerticalWaveBendingMomentsScalingFactorsViewModel : AnalysisPropertiesViewModelBase
    {
        private readonly IAnalysisProperties _properties;

        public VerticalWaveBendingMomentsScalingFactorsViewModel(IAnalysisProperties analysisProperties)
        {
            if (analysisProperties == null)
            {
                throw new ArgumentNullException(nameof(analysisProperties));
            }
            
            // Fills in only the missing keys, so factors already stored are kept.
            foreach (var calcProperty in new VerticalWaveBendingMomentsScalingFactorsProperties())
            {
                if (!analysisProperties.ContainsKey(calcProperty.Key))
                {
                    analysisProperties[calcProperty.Key] = calcProperty.Value;
                }
            }

            _properties = analysisProperties;
        }

        [Browsable(true)]
        [DisplayName("Sagging")]
        [ReadOnly(false)]
        public double ScalingFactorSagging
        {
            // The unboxing cast throws if the stored value is not a double.
            get => (double)_properties["ScalingFactor_Sag_M_w"];
            set => _properties["ScalingFactor_Sag_M_w"] = value;
        }

        [Browsable(true)]
        [DisplayName("Hogging")]
        [ReadOnly(false)]
        public double ScalingFactorHogging
        {
            get => (double)_properties["ScalingFactor_Hog_M_w"];
            set => _properties["ScalingFactor_Hog_M_w"] = value;
        }
    }
}
