
/*
 * Declares one relative-displacement property for this namespace, keyed "RelDispl" with an empty
 * description placeholder and an empty string as its value.
 */
namespace GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties.CSRH
{
    public class RelativeDeflectionProperties : CalculationPropertiesBase
    {
        public const string RelativeDisplacements = "RelDispl";

        protected override CalcProperty[] DefaultProperties
        {
            get
            {
                // The key matches the one in the other RelativeDeflectionProperties, but the value
                // here is an empty string rather than "Skip".
                return

                    new[]
                    {
                        new CalcProperty(RelativeDisplacements
                            , false, "Relative displacements","" /*Localizable*/)
                    };
            }
        }
    }
}
