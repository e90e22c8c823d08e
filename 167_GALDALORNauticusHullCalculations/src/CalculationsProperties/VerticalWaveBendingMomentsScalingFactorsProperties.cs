
/*
 * Declares the vertical wave bending moment scaling factors for sag and hog, each holding the
 * double 1.0.
 */
namespace GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties
{
    public class VerticalWaveBendingMomentsScalingFactorsProperties : CalculationPropertiesBase
    {
        public const string ScalingFactorSag = "ScalingFactor_Sag_M_w";
        public const string ScalingFactorHog = "ScalingFactor_Hog_M_w";

        protected override CalcProperty[] DefaultProperties
        {
            get
            {
                // The entries are built fresh on every read of DefaultProperties.
                return

                    new[]
                    {
                        new CalcProperty(ScalingFactorSag
                        ,false, "", 1.0),
                        new CalcProperty(ScalingFactorHog
                        ,false, "", 1.0)

                    };
            }
        }
    }
}
