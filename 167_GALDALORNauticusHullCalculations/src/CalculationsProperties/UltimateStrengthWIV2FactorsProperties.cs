
/*
 * Declares the WIV level-2 settings: a use switch that is off by default and the bounds MDMin and
 * MDMax, both holding the double 0.0.
 */
namespace GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties
{
    public class UltimateStrengthWIV2FactorsProperties : CalculationPropertiesBase
    {
        public const string UseWIVLevel2Values = "UseGALRETO_GlobalULS_WIVLevel2Values";
        public const string MDMin = "MDMin";
        public const string MDMax = "MDMax";

        protected override CalcProperty[] DefaultProperties
        {
            get
            {
                // The two bounds hold the same value, so nothing here orders MDMin below MDMax.
                return

                    new[]
                    {
                        new CalcProperty(UseWIVLevel2Values
                            , false, "", false),
                        new CalcProperty(MDMin, false, "", 0.0),
                        new CalcProperty(MDMax, false, "", 0.0)

                    };
            }
        }
    }
}
