/*
 * Edits the sagging and hogging partial safety factors of an ultimate strength analysis, with a
 * switch for rule values. Switching it on writes 1.2 to both factors, and IsReadOnly then locks
 * them. Switching it off keeps the last values but makes them editable. All values live in the
 * analysis property store under fixed keys. The constructor fills in missing defaults.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties
{
    using System;
    using System.ComponentModel;
    using Hull.Calculations.CalculationsProperties;
    using global::GALDALOR.Commons.StructuralModel.Analyses;
    using global::GALDALOR.Commons.StructuralModel.Analyses.Interfaces;

    public class UltimateStrengthSafetyFactorsViewModel : AnalysisPropertiesViewModelBase
    {
        private readonly IAnalysisProperties _properties;

        public UltimateStrengthSafetyFactorsViewModel(IAnalysisProperties analysisProperties)
        {
            if (analysisProperties == null)
            {
                throw new ArgumentNullException(nameof(analysisProperties));
            }

            // Only ultimate strength analyses may use this editor; any other type throws.
            if (analysisProperties.AnalysisType != CrossSectionAnalysisType.UltimateStrength)
            {
                throw new InvalidOperationException();
            }

            // Only absent keys receive defaults, so stored factors are not reset.
            foreach (var calcProperty in new UltimateStrengthSafetyFactorsProperties())
            {
                if (!analysisProperties.ContainsKey(calcProperty.Key))
                {
                    analysisProperties[calcProperty.Key] = calcProperty.Value;
                }
            }

            _properties = analysisProperties;
        }

        /// <summary>
        /// Sagging and hogging are read-only exactly while rule values are in use; all other
        /// properties defer to the base.
        /// </summary>
        public override bool IsReadOnly(string propertyName)
        {
            if (propertyName == nameof(GammaSagging) || propertyName == nameof(GammaHogging))
            {
                return this.UseRuleValues;
            }

            return base.IsReadOnly(propertyName);
        }

        [Browsable(true)]
        [DisplayName("Use rule values")]
        [ReadOnly(false)]
        public bool UseRuleValues
        {
            get => (bool)_properties["UseGALRETO_GlobalULS_RuleValues"];
            set
            {
                _properties["UseGALRETO_GlobalULS_RuleValues"] = value;
                if (value)
                {
                    // The chained assignment writes 1.2 to GammaHogging first, then the same value
                    // to GammaSagging.
                    this.GammaSagging = this.GammaHogging = 1.2;
                }

                // All three notifications let the grid refresh both the values and their read-only
                // state.
                RaisePropertyChanged(nameof(UseRuleValues));
                RaisePropertyChanged(nameof(GammaSagging));
                RaisePropertyChanged(nameof(GammaHogging));
            }
        }

        [Browsable(true)]
        [DisplayName("Sagging")]
        [ReadOnly(false)]
        public double GammaSagging
        {
            get => (double)_properties["Gamma_Sag_M_w"];
            set => _properties["Gamma_Sag_M_w"] = value;
        }

        [Browsable(true)]
        [DisplayName("Hogging")]
        [ReadOnly(false)]
        public double GammaHogging
        {
            get => (double)_properties["Gamma_Hog_M_w"];
            set => _properties["Gamma_Hog_M_w"] = value;
        }
    }
}
