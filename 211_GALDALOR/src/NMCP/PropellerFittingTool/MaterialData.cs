/*
 * Holds the elastic, thermal and strength inputs for the shaft, hub and liner. Changing
 * AreHubShaftSteel calls SetElasticModulus, which overwrites the modulus, Poisson's ratio and
 * expansion coefficient of both parts with fixed values. The setter then announces all six
 * properties, since they are auto-properties without notices of their own. Defaults are filled
 * only when the flag actually changes, so a fresh instance left at false holds none of them.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PropellerFittingTool
{
    public class MaterialData: NotifyPropertyChangedBase
    {
        private bool _areHubShaftSteel;
        [ParameterDescription(DisplayName ="Are both hub and shaft are steel?", Symbol = "Sa")]
        public bool AreHubShaftSteel
        {
            get => _areHubShaftSteel;
            set
            {
                if (_areHubShaftSteel != value)
                {
                    // The field must be assigned before SetElasticModulus runs, because that
                    // method branches on the stored flag.
                    _areHubShaftSteel = value;
                    SetElasticModulus(_areHubShaftSteel);
                    OnPropertyChanged(() => ElasticModulusShaft);
                    OnPropertyChanged(() => PoissonsRatioShaft);
                    OnPropertyChanged(() => ThermalExpansionCoeffShaft);

                    OnPropertyChanged(() => ElasticModulusHub);
                    OnPropertyChanged(() => PoissonsRatioHub);
                    OnPropertyChanged(() => ThermalExpansionCoeffHub);
                }
            }
        }

        /// <summary>
        /// The branch reads the _areHubShaftSteel field. Calling this directly therefore applies
        /// the current flag and overwrites any values the user entered for all six properties.
        /// </summary>
        public void SetElasticModulus(bool areHubShaftSteel)
        {
            if (_areHubShaftSteel)
            {
                ElasticModulusHub = new ForcePerUnitArea(2.06E+11);
                PoissonsRatioHub = 0.3;
                ThermalExpansionCoeffHub = new ThermalExpansionCoeff(0.0000126);
            }
            else
            {
                ElasticModulusHub = new ForcePerUnitArea(1.24E+11);
                PoissonsRatioHub = 0.34;
                ThermalExpansionCoeffHub = new ThermalExpansionCoeff(0.000018);
            }

            // The shaft receives the same values in both branches; only the hub values depend on
            // the flag.
            ElasticModulusShaft = new ForcePerUnitArea(2.06E+11);
            PoissonsRatioShaft = 0.3;
            ThermalExpansionCoeffShaft = new ThermalExpansionCoeff(0.0000126);
        }

        /// <summary>
        /// Assigning this or the other five elastic properties raises no notice here. Updates made
        /// by SetElasticModulus surface only through the AreHubShaftSteel setter.
        /// </summary>
        [LargerThanZero]
        [ParameterDescription(DisplayName ="Modulus of elasticity - shaft. \r\nIf steel, leave it empty.", StringFormat ="{0:E2}", Symbol = "E1")]
        public ForcePerUnitArea ElasticModulusShaft { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName ="Poissons ratio - shaft. If steel, leave it empty.", Symbol = "Ny1")]
        public double? PoissonsRatioShaft { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName ="Thermal expansion coeff - shaft. \r\nIf steel, leave it empty.", StringFormat = "{0:E2}", Symbol = "A1")]
        public ThermalExpansionCoeff ThermalExpansionCoeffShaft { get; set; }

        /// <summary>
        /// Both yield strengths of shaft and hub carry the Required variant of the attribute; the
        /// other material inputs use LargerThanZero only.
        /// </summary>
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName ="Yield strength of shaft material", Symbol = "Sigys")]
        public ForcePerUnitArea YieldStrengthOfShaftMaterial { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName ="Modulus of elasticity - hub. \r\nIf Ni-Al- or Al-Bronze, leave it empty.", StringFormat = "{0:E2}", Symbol = "E2")]
        public ForcePerUnitArea ElasticModulusHub { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName ="Poissons ratio - hub. If bronze, leave it empty.", Symbol = "Ny2")]
        public double? PoissonsRatioHub { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName ="Thermal expansion coeff - hub. \r\nIf bronze, leave it empty." , StringFormat = "{0:E2}", Symbol = "A2")]
        public ThermalExpansionCoeff ThermalExpansionCoeffHub { get; set; }

        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName ="Yield strength of hub material", Symbol = "Sigyh")]
        public ForcePerUnitArea YieldStrengthOfHubMaterial { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName ="Yield strength of liner material", Symbol = "Sys")]
        public ForcePerUnitArea YieldStrengthOfLinerMaterial { get; set; }
    }
}
