/*
 * Edits the MDMin and MDMax values of an ultimate strength analysis, which take effect only with
 * the WIV level 2 switch on. While the switch is off, IsReadOnly locks both values. Turning it off
 * also resets them to 0.0. Values are kept in the analysis property store, and the constructor
 * seeds missing defaults.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties
{
    using System;
    using System.ComponentModel;
    using Hull.Calculations.CalculationsProperties;
    using global::GALDALOR.Commons.StructuralModel.Analyses;
    using global::GALDALOR.Commons.StructuralModel.Analyses.Interfaces;

    public class UltimateStrengthWIV2FactorsViewModel : AnalysisPropertiesViewModelBase
    {
        private readonly IAnalysisProperties _properties;

        public UltimateStrengthWIV2FactorsViewModel(IAnalysisProperties analysisProperties)
        {
            if (analysisProperties == null)
            {
                throw new ArgumentNullException(nameof(analysisProperties));
            }

            // Any analysis type other than ultimate strength throws.
            if (analysisProperties.AnalysisType != CrossSectionAnalysisType.UltimateStrength)
            {
                throw new InvalidOperationException();
            }

            // Defaults are written only for keys the store does not yet contain.
            foreach (var calcProperty in new UltimateStrengthWIV2FactorsProperties())
            {
                if (!analysisProperties.ContainsKey(calcProperty.Key))
                {
                    analysisProperties[calcProperty.Key] = calcProperty.Value;
                }
            }

            _properties = analysisProperties;
        }

        /// <summary>
        /// This is the inverse of the safety-factor editor: MDMin and MDMax stay editable only
        /// while level 2 values are used.
        /// </summary>
        public override bool IsReadOnly(string propertyName)
        {
            if (propertyName == nameof(MDMin) || propertyName == nameof(MDMax))
            {
                return !UseWIVLevel2Values;
            }

            return base.IsReadOnly(propertyName);
        }

        [Browsable(true)]
        [DisplayName("Use WIV level 2")]
        [ReadOnly(false)]
        public bool UseWIVLevel2Values
        {
            get => (bool)_properties["UseGALRETO_GlobalULS_WIVLevel2Values"];
            set
            {
                _properties["UseGALRETO_GlobalULS_WIVLevel2Values"] = value;
                // Switching off zeroes both bounds, so MDMax is set to 0.0 and then MDMin to the
                // same value. Switching on keeps whatever is stored.
                if (!value)
                {
                    this.MDMin = this.MDMax = 0.0;
                }

                // Raised for the switch and both bounds so the grid updates their values and
                // read-only state together.
                RaisePropertyChanged(nameof(UseWIVLevel2Values));
                RaisePropertyChanged(nameof(MDMin));
                RaisePropertyChanged(nameof(MDMax));
            }
        }

        [Browsable(true)]
        [DisplayName("MDMax")]
        [ReadOnly(false)]
        public double MDMax
        {
            get => (double)_properties["MDMax"];
            set => _properties["MDMax"] = value;
        }

        [Browsable(true)]
        [DisplayName("MDMin")]
        [ReadOnly(false)]
        public double MDMin
        {
            get => (double)_properties["MDMin"];
            set => _properties["MDMin"] = value;
        }
    }
}
