/*
 * Gets fatigue load combination factors from a rule client command, and classifies structural
 * positions given as a pair of level enums. The fatigue method writes its inputs onto a
 * dynamically typed command, then reads thirteen coefficients back into out parameters. The static
 * predicates are independent of each other and keep no state.
 */
using GALDALOR.Nauticus.Hull.CsisModel.Enums;



namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CommonRuleCalc
    {
        public void LCF_Fatigue_OK(GALDALOR.Nauticus.Hull.Model.Ship theShip, int LC, double fT, out double CWV, out double CQW,
                               out double CWH, out double CWT, out double CXS, out double CXP, out double CXG,
                               out double CYS, out double CYR, out double CYG, out double CZH, out double CZR,
                               out double CZP) 
        {
            
            // Load fatigue LCs
            dynamic cmd = _ruleClientFatigue.Rules.LoadCombinationFactorsFatigue_OK;
            cmd.LC = LC;
            // Both flp inputs are fixed at zero here; only LC and fT come from the caller.
            cmd.flp = 0.0;
            cmd.flp_OST = 0.0;
            cmd.fT = fT;

            // Members are bound at run time, so a misspelled or missing name fails only when this
            // line runs, not at compile time.
            CWV = cmd.CWV; CQW= cmd.CQW; CWH= cmd.CWH;
            CWT = cmd.CWT; CXS= cmd.CXS; CXP= cmd.CXP;
            CXG = cmd.CXG; CYS= cmd.CYS; CYR= cmd.CYR;
            CYG = cmd.CYG; CZH= cmd.CZH; CZR= cmd.CZR;
            CZP = cmd.CZP;
        }


        public static bool IsLongitudinalBulkhead(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            // Matches the plain bulkhead only: any defined level 2 position, such as a web or
            // stringer, makes this false.
            bool isLongitudinalBulkhead = (level1Position == MEnumLevel1.LONGBHD &&
                                           level2Position == MEnumLevel2.Undefined);
            return isLongitudinalBulkhead;
        }

        public static bool IsVerticalWebOnLongitudinalBulkhead(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            // Accepts both the ordinary and the wash longitudinal bulkhead, and compares level 2
            // as a raw integer rather than a named member.
            bool isVerticalWeb =
                (level1Position == MEnumLevel1.LONGBHD || level1Position == MEnumLevel1.LWASHBHD) && (int)level2Position == 204;
            return isVerticalWeb;
        }

        public static bool IsStringerOnLongitudinalBulkhead(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            // Same level 1 test as the vertical web check but a different level 2 integer, so no
            // position satisfies both.
            bool isStringer = (level1Position == MEnumLevel1.LONGBHD || level1Position == MEnumLevel1.LWASHBHD) &&
                              (int)level2Position == 206;
            return isStringer;
        }

        public static bool IsLongitudinalWashBulkhead(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            bool isLongitudinalWash = (level1Position == MEnumLevel1.LWASHBHD &&
                                       level2Position == MEnumLevel2.Undefined);
            return isLongitudinalWash;
        }

        public static bool IsTransverseBulkhead(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            // Unlike the longitudinal checks, this accepts no variant such as a wash bulkhead.
            bool isTransverseBulkhead =
                (level1Position == MEnumLevel1.TRANSVBHD && level2Position == MEnumLevel2.Undefined);
            return isTransverseBulkhead;
        }
    }
}
