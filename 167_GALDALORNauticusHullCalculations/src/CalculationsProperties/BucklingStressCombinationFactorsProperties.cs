
/*
 * Declares the two stress-combination factors for buckling, one for sigma and one for tau, each
 * given the value 0.7 as a CalcProperty that the base class enumerates and looks up by key.
 */
namespace GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties
{
    public class BucklingStressCombinationFactorsProperties : CalculationPropertiesBase
    {
        /// <summary>
        /// Lookups match on these key strings, so callers should use the constants rather than
        /// retyping the keys.
        /// </summary>
        public const string StressFactorSigma = "StressComb2FactorSig";
        public const string StressFactorTau = "StressComb1FactorTau";

        protected override CalcProperty[] DefaultProperties
        {
            get
            {
                // A new array is built on every read, so each enumeration gets fresh CalcProperty
                // objects carrying 0.7.
                return

                    new[]
                    {
                        new CalcProperty(StressFactorSigma
                            , false, "", 0.7),
                        new CalcProperty(StressFactorTau
                            , false, "", 0.7)

                    };
            }
        }
    }
}
