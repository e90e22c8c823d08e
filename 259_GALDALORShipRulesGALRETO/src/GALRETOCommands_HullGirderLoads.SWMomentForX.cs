/*
 * Computes a still-water bending moment at a position measured from the aft perpendicular by
 * normalizing coded inputs, storing them in shared fields (Xpos, SagHog, LoadCaseNo, probLevel,
 * Scenario), then assigning freshly built rule-client objects to the Msw_OK rule and reading its
 * Msw value. TransferInputParams must run before Getassessment, which reads probLevel. Harbour and
 * codes 8, 12 and 13 are mapped to seagoing strength.
 */
namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommands_HullGirderLoads : Common.CommonCommand_HullGirderLoads
    {
        private dynamic GetHSRDesignLoads()
        {
            // Fixed flags for every call: prescriptive rule requirements on, shedder and section
            // scantlings off.
            dynamic hSRDesignLoads = RuleClient.Classes.HSRDesignLoadsType();
            hSRDesignLoads.IsPrescriptiveRuleRequirements = 1;
            hSRDesignLoads.shedderArr = 0;
            hSRDesignLoads.IsSectionScantlings = 0;
            return hSRDesignLoads;
        }
        private dynamic Getassessment()
        {
            // probLevel comes from Life0Fatigue1; 1 gives Fatigue, any other value gives Strength.
            if (probLevel == 1)
            {
                return RuleClient.Enums.AssessmentType.Fatigue;
            }
            else
            {
                return RuleClient.Enums.AssessmentType.Strength;
            }
        }
        private dynamic Getbucklinginf()
        {
            return RuleClient.Classes.HSR_Ch6_Sc3_Buckling_Interface();
        }
        private dynamic Getst()
        {
            return RuleClient.Classes.RULEST();
        }
        private dynamic Getrhullgir()
        {
            return RuleClient.Classes.RHULLGIR();
        }
        private void TransferInputParams(double XfromAp, int Sag0Hog1MinHog2, int Harb1Sea2BWE3Flood4,
                                          int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4)
        {
            Xpos = XfromAp;

            // Only 0 means sagging (SagHog 10, case 1); any other value, including 2 already
            // turned into 1 by the caller, gives hogging (SagHog 20, case 2).
            if (Sag0Hog1MinHog2 == 0)
            {
                SagHog = 10;
                LoadCaseNo = 1;
            }
            else
            {
                SagHog = 20;
                LoadCaseNo = 2;
            }
            probLevel = (short)Life0Fatigue1;

            // The check reads the Scenario left by an earlier call, so a stored 8 forces 1
            // regardless of the new code; otherwise code 3 becomes Scenario 3.
            if (Harb1Sea2BWE3Flood4 < 2 || this.Scenario == 8)
            {
                this.Scenario = 1;
            }
            else
            {
                this.Scenario = (short)GetLoadScenario(Harb1Sea2BWE3Flood4);
            }
        }

        private Nauticus.Hull.Model.CSRHLoadScenarioEnum GetLoadScenario(int Harb1Sea2BWE3Flood4)
        {
            // Plain cast, so the integer codes must match the enum's numbering.
            return (Nauticus.Hull.Model.CSRHLoadScenarioEnum)Harb1Sea2BWE3Flood4;
        }

        public double GetSWMomentForX(double XfromAp, int Sag0Hog1MinHog2, int Harb1Sea2BWE3Flood4,
            int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4)
        {
            // keeping with internal ops and accepting 12 , 13 as intact crititria
            if (Harb1Sea2BWE3Flood4 is 1 or 8 or 12 or 13 || (Harb1Sea2BWE3Flood4 is 2 && Life0Fatigue1 is 1))
            {
                // For example code 12 with Life0Fatigue1 1 becomes seagoing 2 with life 0, so
                // Strength is assessed.
                Harb1Sea2BWE3Flood4 = 2;
                Life0Fatigue1 = 0;
            }

            double res = 1;
            // Code 2 is computed as hogging, but res 0 makes the returned moment zero.
            if (Sag0Hog1MinHog2 is 2)
            {
                Sag0Hog1MinHog2 = 1;
                res = 0;
            }
            TransferInputParams(XfromAp, Sag0Hog1MinHog2, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
            dynamic ls = GetHSRCommon();
            dynamic rlsdef = Getrlsdef();
            // Only for IACS CSR ships is rlsdef rebuilt from draught, displacement and waterplane
            // area at TSC.
            if (ShipHM.ApplicableRules.IsCsr_IACS)
            {
                var T_DEFAULT     = ShipHM.MainDimensions.T;
                var Disp_DEFAULT  = ShipHM.MainDimensions.Displacement;
                var Aw_DEFAULT    = ShipHM.FlareArea.AreaOfWaterplaneAtTSC_Aw;
                rlsdef = Getrlsdef(T_DEFAULT, Disp_DEFAULT, Aw_DEFAULT);
            }
            dynamic rhullgir = Getrhullgir();
            dynamic HSRDesignLoads = GetHSRDesignLoads();
            dynamic st = Getst();
            dynamic bucklinginf = Getbucklinginf();
            dynamic assessment = Getassessment();
            dynamic CmdRule = RuleClient.Rules.Msw_OK;
            CmdRule.shipHM = ShipHM;
            CmdRule.HSRCommon = ls;
            CmdRule.dist_AP = Xpos;
            CmdRule.rlsdef = rlsdef;
            CmdRule.rhullgir = rhullgir;
            CmdRule.HSRDesignLoads = HSRDesignLoads;
            CmdRule.stiffener = st;
            CmdRule.bucklinginf = bucklinginf;
            CmdRule.assessment = assessment;
            // Msw is read only after every input above is assigned.
            double Msw = CmdRule.Msw;

            return Msw * res;
        }

    }
}
