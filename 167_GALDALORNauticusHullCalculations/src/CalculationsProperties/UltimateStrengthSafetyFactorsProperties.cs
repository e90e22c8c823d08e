
/*
 * Declares the ultimate-strength safety settings: a switch to use rule values (true) and two gamma
 * factors for sag and hog, each holding the double 1.2.
 */
namespace GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties
{
    public class UltimateStrengthSafetyFactorsProperties : CalculationPropertiesBase
    {
        public const string UseRuleValues = "UseGALRETO_GlobalULS_RuleValues";
        public const string GammaSag = "Gamma_Sag_M_w";
        public const string GammaHog = "Gamma_Hog_M_w";

        protected override CalcProperty[] DefaultProperties
        {
            get
            {
                // The switch is a bool and the gammas are doubles, so callers unboxing the
                // looked-up objects must use those types.
                return

                    new[]
                    {
                        new CalcProperty(UseRuleValues
                            , false, "", true),
                        new CalcProperty(GammaSag, false, "", 1.2),
                        new CalcProperty(GammaHog, false, "", 1.2)  
                    };
            }
        }
    }
}
