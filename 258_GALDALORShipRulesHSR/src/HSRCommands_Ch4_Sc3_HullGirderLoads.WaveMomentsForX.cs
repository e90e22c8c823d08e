/*
 * Works out hull girder bending moments at a position measured from the aft perpendicular. Each
 * method first copies its arguments into shared class state with TransferInputParams. It then
 * builds the input objects and assigns them to a late-bound rule object, and reads the moment back
 * from it. When the ship follows IACS CSR, the rule definitions are built from draught,
 * displacement and waterplane area instead of draught alone. The combined method adds the vertical
 * wave result to the still water result.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.HSR;


namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRCommands_Ch4_Sc3_HullGirderLoads : CommonCommand_HullGirderLoads
    {
        public double GetVertWaveMomentForX(double XfromAp, int Sag0Hog1, int Harb1Sea2BWE3Flood4, int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4)
        {
            double VertWaveMom = 0;
            // This must run before the getters below, because the position passed on as Xpos comes
            // from class state rather than from XfromAp.
            TransferInputParams(XfromAp, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);

            if (ShipHM.ApplicableRules.IsCsr_IACS)
            {
                // For CSR fatigue cases the load case number is overridden: 5 when Sag0Hog1 is 0
                // and 6 for any other value, so both 1 and 2 give 6.
                if (Life0Fatigue1 == 1)
                {
                    if (Sag0Hog1 == 0)
                    {
                        LoadCaseNo = 5;
                    }
                    else
                    {
                        LoadCaseNo = 6;
                    }

                }
            }

            object HSRCommon = GetHSRCommon();
            double rulesdata_OTCDraft = ShipHM.MainDimensions.T;

            object rlsdef = Getrlsdef(rulesdata_OTCDraft);
            // Under CSR the draught-only rlsdef is replaced by one that also takes displacement
            // and the waterplane area.
            if (ShipHM.ApplicableRules.IsCsr_IACS)
            {
                double rulesdata_OTCDisplacement = ShipHM.MainDimensions.Displacement;
                double rulesdata_OTCAw = ShipHM.FlareArea.AreaOfWaterplaneAtTSC_Aw;
                rlsdef = Getrlsdef(rulesdata_OTCDraft, rulesdata_OTCDisplacement, rulesdata_OTCAw);
            }




            object hSRDesignLoads = GetHSRDesignLoads();
            object bucklinginf = Getbucklinginf();

            object assessment = Getassessment();

            // Every input is assigned as a property on this dynamic rule object before Mwv is
            // read.
            dynamic hsrHullGirder = RuleClient.Rules.Mwv_OK;

            hsrHullGirder.shipHM = ShipHM;
            hsrHullGirder.HSRCommon = HSRCommon;
            hsrHullGirder.dist_AP = Xpos;
            hsrHullGirder.rlsdef = rlsdef;
            hsrHullGirder.HSRDesignLoads = hSRDesignLoads;
            hsrHullGirder.bucklinginf = bucklinginf;
            hsrHullGirder.assessment = assessment;

            VertWaveMom = hsrHullGirder.Mwv;

            // The sign comes from shared state, so PlusMinus −1 with Mwv 2.0e5 returns −2.0e5.
            return PlusMinus * VertWaveMom;
        }

        public double GetSWAndVertWaveMomentForX(double distFromAP, int Sag0Hog1MinHog2, int Harb1Sea2BWE3Flood4, int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4)
        {
            // Each call runs TransferInputParams again with the same arguments, so shared state
            // ends as the second call left it.
            double swmom = GetVertWaveMomentForX(distFromAP, Sag0Hog1MinHog2, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
            double vwmom = GetSWMomentForX(distFromAP, Sag0Hog1MinHog2, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);

            return swmom + vwmom;
        }

        public double GetHorWaveMomentForX(double XfromAp, int Sag0Hog1, int Harb1Sea2BWE3Flood4, int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4)
        {


            TransferInputParams(XfromAp, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);
            object HSRCommon = GetHSRCommon();
            double rulesdata_OTCDraft = ShipHM.MainDimensions.T;


            object rlsdef = Getrlsdef(rulesdata_OTCDraft);
            if (ShipHM.ApplicableRules.IsCsr_IACS)
            {
                double rulesdata_OTCDisplacement = ShipHM.MainDimensions.Displacement;
                double rulesdata_OTCAw = ShipHM.FlareArea.AreaOfWaterplaneAtTSC_Aw;
                rlsdef = Getrlsdef(rulesdata_OTCDraft, rulesdata_OTCDisplacement, rulesdata_OTCAw);
            }

            object hSRDesignLoads = GetHSRDesignLoads();
            object assessment = Getassessment();

            // Unlike the vertical case, this rule object gets no buckling input and no fatigue
            // load case override, and its result is not multiplied by PlusMinus.
            dynamic hsrHullGirder = RuleClient.Rules.Mwh_OK;

            hsrHullGirder.shipHM = ShipHM;
            hsrHullGirder.HSRCommon = HSRCommon;
            hsrHullGirder.dist_AP = Xpos;
            hsrHullGirder.rlsdef = rlsdef;
            hsrHullGirder.HSRDesignLoads = hSRDesignLoads;
            hsrHullGirder.assessment = assessment;

            double HorWaveMom = hsrHullGirder.Mwh;
            return HorWaveMom;
        }


    }
}
