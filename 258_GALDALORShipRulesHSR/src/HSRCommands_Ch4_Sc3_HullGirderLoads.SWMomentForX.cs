/*
 * Computes a still-water bending moment at a longitudinal position. It first maps integer flag
 * arguments onto the class's shared load-case state: position, sagging or hogging, probability
 * level, scenario and loading condition. It then passes a set of rule objects to a dynamic
 * rule-client entry. GetSWMomentForX remaps some strength scenarios to sea with a scaling factor
 * before calling TransferInputParams, which must run first because Getassessment reads probLevel.
 * Fatigue requests return zero without calling the rule client.
 */
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRCommands_Ch4_Sc3_HullGirderLoads : CommonCommand_HullGirderLoads
    {
        /// <summary>
        /// Reads the probLevel set by the last TransferInputParams call; 1 gives fatigue and any
        /// other value gives strength.
        /// </summary>
        private dynamic Getassessment()
        {
            if (probLevel == 1)
            {
                return RuleClient.Enums.AssessmentType.Fatigue;
            }

            return RuleClient.Enums.AssessmentType.Strength;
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

        private void TransferInputParams(double XfromAp, int Sag0Hog1, int Harb1Sea2BWE3Flood4, /* Harb=1,Sea=2,BWE=3,Flood=4,Res=5 */ int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4)
        {
            Xpos = XfromAp;
            // Both branches set PlusMinus to 1.0, so the sign of the result comes from the
            // rule-client Msw value and not from this factor.
            if(Sag0Hog1 == 0)
            {
                SagHog = SAGGING_COND /* CONST */; 
                LoadCaseNo = 1; 
                PlusMinus = 1.0;
            }
            else
            {
                SagHog = HOGGING_COND /* CONST */;
                LoadCaseNo = 2;
                PlusMinus = 1.0;
            }
            
            if(Life0Fatigue1 == 0)
            {
                probLevel = 0 /* STRENGTH */;
            }
            else
            {
                probLevel = 1 /* FATIGUE */;
            }
            
            // Codes below 2, including 0 and negatives, become harbour; any code of 5 or above
            // becomes the static damage scenario.
            if(Harb1Sea2BWE3Flood4 < 2)
            {
                Scenario = LSCE_HARBOUR /* CONST */;
            }
            else if(Harb1Sea2BWE3Flood4 == 2)
            {
                Scenario = LSCE_SEA /* CONST */;
            }
            else if(Harb1Sea2BWE3Flood4 == 3)
            {
                Scenario = LSCE_SEA_BWE /* CONST */;
            }
            else if(Harb1Sea2BWE3Flood4 == 4)
            {
                Scenario = LSCE_DAMAGE /* CONST */;
            }
            else
            {
                Scenario = LSCE_DAMAGE_STAT /* CONST */;
            }

            CurrentLoadingCondition = Full0Bal1Hbal2Homo3Alt4;
        }

        public double GetSWMomentForX(double XfromAp, int Sag0Hog1, int Harb1Sea2BWE3Flood4, int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4)
        {
            var plusMinus = 1.0;
            // For strength, harbour code 1 is evaluated as sea with factor 1.25 and code 6 as sea
            // with factor 1.1, so TransferInputParams never sees either code.
            if (Harb1Sea2BWE3Flood4 == 1 && Life0Fatigue1 == 0)
            {
               Harb1Sea2BWE3Flood4 = 2;
               plusMinus = 1.25;
            }
            if (Harb1Sea2BWE3Flood4 == 6 && Life0Fatigue1 == 0)
            {
               Harb1Sea2BWE3Flood4 =  2;
               plusMinus = 1.1;
            }
            double value = 0.0;
            TransferInputParams(XfromAp, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
            // Fatigue skips the rule client entirely, so the result is always 0.0.
            if (Life0Fatigue1 == 1)
            {
                value = 0.0;
            }
            else
            {
                dynamic HSRCommon = GetHSRCommon();
                dynamic rlsdef = Getrlsdef();
				
				// For IACS CSR ships, the default rlsdef is replaced by one built from
				// MainDimensions.T, the displacement and the waterplane area.
				if(base.ShipHM.ApplicableRules.IsCsr_IACS)
				{
					double thickness = base.ShipHM.MainDimensions.T;
					double displ = base.ShipHM.MainDimensions.Displacement;
					double WLarea =  base.ShipHM.FlareArea.AreaOfWaterplaneAtTSC_Aw;
					rlsdef = Getrlsdef(thickness, displ, WLarea);
				}
				
                dynamic rhullgir = Getrhullgir();
                dynamic HSRDesignLoads = GetHSRDesignLoads();

                dynamic stiffener = Getst();
                dynamic bucklinginf = Getbucklinginf();
                dynamic assessment = Getassessment();

                // Inputs are assigned as properties, and Msw is read only after all of them are
                // set; dist_AP comes from the Xpos stored by TransferInputParams.
                dynamic obj = this.RuleClient.Rules.Msw_OK;
                obj.shipHM = base.ShipHM;
                obj.HSRCommon = HSRCommon;
                obj.dist_AP = Xpos;
                obj.rlsdef = rlsdef;
                obj.rhullgir = rhullgir;
                obj.HSRDesignLoads = HSRDesignLoads;
                obj.stiffener = stiffener;
                obj.bucklinginf = bucklinginf;
                obj.assessment = assessment;
                
                // Example: harbour strength with Msw 1000 gives 1000 × 1.0 × 1.25 = 1250.
                value = (double)obj.Msw * PlusMinus * plusMinus;
            }

            return value;
        }
    }
}
