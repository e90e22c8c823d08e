/*
 * Builds dynamic rule objects from ship and loading-condition data for the in-process rule client.
 * One method fills bow-impact inputs from main dimensions and speed; another fills a load scenario
 * from a loading condition plus waterline breadth. The scenario's load case, probability level and
 * bending state come from helper methods that return fixed values, so every scenario gets case 23,
 * probability level 0 and bending-state code 20.
 */
using GALDALOR.Nauticus.Hull.Model;
using System.Windows.Controls;
using GALDALOR.ShipRules.Common;
namespace GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers
{
    public class RuleInterfaceHelperCSRH
    {
        public static dynamic GetBowImpact(RuleInprocClient ruleClient, Ship ship)
        {
            dynamic bowImpact = ruleClient.Classes.BowImpact();

            bowImpact.Lpp = ship.MainDimensions.Lbp; //returns Lbp
            bowImpact.L = ship.MainDimensions.L; //return L
            bowImpact.T_SC = ship.MainDimensions.T;
            bowImpact.V = ship.GeneralShipData.V;

            dynamic rls = bowImpact;
            return rls;
        }

        public static dynamic Getrlsdef(RuleInprocClient ruleClient, CSRHLoadingCondition lc, double wlBreadth)
        {
            dynamic rls = ruleClient.Classes.RLOAD_SCENARIO();
            rls.TlcMid = lc.TlcMid;
            rls.Tlc = lc.TlcMid;
            rls.probLevel = 0;
            rls.dynLoadCaseNo = GetLoadCase();
            rls.GM = lc.GM;
            rls.r_rollGyr = lc.Kr;
            rls.displacement = lc.Displacement;
            rls.waterPlaneArea = lc.WaterplaneArea;

            // GetIsHoggingCondition always returns true, so the branch that sets 20 is the one
            // taken.
            if (GetIsHoggingCondition())
            {
                rls.swBendingState = 20;
            }
            else
            {
                rls.swBendingState = 10;
            }

            rls.loadScenario = (short)10;
            // Replaces the earlier probLevel with a short-typed value; GetProbLevel returns 0 as
            // an int.
            rls.probLevel = (short)GetProbLevel();
            rls.wlBreadth_Tlc = wlBreadth;

            return rls;
        }

        public static bool GetIsHoggingCondition()
        {            
            return true;
        }

        public static dynamic GetLoadCase()
        {
            return (short)23;
        }

        public static dynamic GetProbLevel()
        {
            return 0;
        }
    }
}
