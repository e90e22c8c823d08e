
/*
 * Declares one torsional moment scaling factor, keyed "ScalingFactor_It", with the double 1.0.
 */
namespace GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties
{
    /// <summary>
    /// The class is internal, so only code inside this assembly can name it.
    /// </summary>
    internal class TorsionalMomentScalingFactorProperties : CalculationPropertiesBase
    {
        public const string TorsionalMomentScalingFactor = "ScalingFactor_It";

        protected override CalcProperty[] DefaultProperties
        {
            get
            {
                return

                    new[]
                    {
                        new CalcProperty(TorsionalMomentScalingFactor
                            , false, "", 1.0)

                    };
            }
        }
    }
}
