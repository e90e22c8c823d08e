
/*
 * Declares a single boolean option, false by default, for whether shell plating is divided by
 * main-frame tripping brackets, described as applying only to single side bulk with main frames.
 */
namespace GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties
{
    public class MainFrameTrippingBrakcetsProperties : CalculationPropertiesBase
    {
        public const string IsShellPlateDividedByMainFramTrippingBrackets =
            "ShellPlateDividedByMFTB";

        protected override CalcProperty[] DefaultProperties
        {
            get
            {
                // The class and constant names are spelled as declared; lookups depend only on the
                // key "ShellPlateDividedByMFTB".
                return

                    new[]
                    {
                        new CalcProperty(IsShellPlateDividedByMainFramTrippingBrackets
                            , false, "Only for single side bulk with main frames.", false)

                    };
            }
        }
    }
}
