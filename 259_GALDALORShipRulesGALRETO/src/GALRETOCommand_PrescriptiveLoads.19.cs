/*
 * Builds dynamic RuleClient objects for prescriptive load requests: a load scenario filled from a
 * loading condition's draught, GM and roll gyration radius, and an HSR design-loads object for a
 * point given by y and z.
 */
using System.Dynamic;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        dynamic Getrlsdef(DNVRV5LoadingCondition lc, bool isFatigue, short dynLoadCaseNo = 0)
        {
            dynamic rlsdef = RuleClient.Classes.RLOAD_SCENARIO();
            rlsdef.TlcMid = lc.TlcMid;
            // Both Tlc and TlcMid take the condition's mid draught.
            rlsdef.Tlc = lc.TlcMid;
            // Fatigue uses probability level n1 with scenario 0; otherwise NA with scenario 2.
            if (isFatigue)
            {
                rlsdef.probLevel = (int)DNVRV5Level_of_Action.n1;
                rlsdef.loadScenario = 0;
            }
            else
            {
                rlsdef.probLevel = (int)DNVRV5Level_of_Action.NA;
                rlsdef.loadScenario = 2;
            }
            rlsdef.GM = lc.GM;
            rlsdef.r_rollGyr = lc.Kr;
            // Stays 0 when the caller passes no case number.
            rlsdef.dynLoadCaseNo = dynLoadCaseNo;

            return rlsdef;
        }

        dynamic GetHSRDesignLoads(double y_dc, double z_dc)
        {
            dynamic newHSRDesignLoads = RuleClient.Classes.HSRDesignLoadsType();

            // Flags are written as integers 1 and 0, not booleans.
            newHSRDesignLoads.IsPrescriptiveRuleRequirements = 1;
            newHSRDesignLoads.shedderArr = 0;
            newHSRDesignLoads.IsSectionScantlings = 1;
            newHSRDesignLoads.y_dc = y_dc;
            newHSRDesignLoads.z_dc = z_dc;

            return newHSRDesignLoads;
        }
    }
}
