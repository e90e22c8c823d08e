/*
 * Declares a single boolean option, allowStiffenerGrouping, which is off by default, for the base
 * class to enumerate and look up.
 */
namespace GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties
{
    public class StiffenerGroupingProperties : CalculationPropertiesBase
    {
        public const string AllowStiffenerGrouping = "allowStiffenerGrouping";

        protected override CalcProperty[] DefaultProperties
        {
            get
            {
                // A new single-element array is returned on every read.
                return new[]
                {
                    new CalcProperty(AllowStiffenerGrouping, false, "", false)
                };
            }
        }
    }
}
