/*
 * Exposes a static shaft calculation entry point that takes three length parameters and hands back
 * two doubles through out parameters, returning a success flag.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin
{
    public static class RulesRulesInterface
    {
        public static bool CalculateResults(LengthParameter shaftA, LengthParameter shaftB, LengthParameter shaftL,
                                            out double shaftDf, out double shaftDl)
        {
            shaftDf = -1.0;
            shaftDl = -2.0;
            return true;
        }
    }
}
