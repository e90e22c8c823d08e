/*
 * Returns the Mwt and Qsw values at a position from the aft perpendicular by filling dynamic rule
 * objects from RuleClient.Rules and reading a result property. Each getter first calls
 * TransferInputParams, then builds rlsdef and the assessment input, assigns them as properties,
 * and reads the result last, after every assignment. The default shear getter returns zero.
 */
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.HSR;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRCommands_Ch4_Sc3_HullGirderLoads : CommonCommand_HullGirderLoads
    {
        //++++
        //
        //Hull girder loads
        //------------------------------------------------------------------------
        //  Fundamental bending moment calculation
        //------------------------------------------------------------------------
        //
        //Az 4/3.1
        public double GetTorsMomentForX(double XfromAp, int Sag0Hog1, int Harb1Sea2BWE3Flood4, int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4)
        {
            TransferInputParams(XfromAp, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);

            dynamic HSRCommon = GetHSRCommon();

            double T = ShipHM.MainDimensions.T;
            // Starts from draught alone; under CSR IACS rules this object is replaced by one that
            // also uses displacement and waterplane area.
            dynamic rlsdef = Getrlsdef(T);
            //Added 2021-03-22, but was only used in CSR
            if( ShipHM.ApplicableRules.IsCsr_IACS) { //future rule extension, for now only applicable to commercial ships
                double Disp = ShipHM.MainDimensions.Displacement;
                double Aw = ShipHM.FlareArea.AreaOfWaterplaneAtTSC_Aw;
                rlsdef = Getrlsdef(T, Disp, Aw);
            }


            dynamic HSRDesignLoads = GetHSRDesignLoads();

            //Hogging and sagging hull girder strenght
            dynamic assessment = Getassessment();


            dynamic HSRCommonShip = RuleClient.Rules.Mwt_OK;
            // Every property must be assigned before Mwt is read, since the rule object computes
            // from them; dist_AP comes from Xpos rather than the XfromAp argument.
            HSRCommonShip.shipHM = ShipHM;
            HSRCommonShip.HSRCommon = HSRCommon;
            HSRCommonShip.dist_AP = Xpos;
            HSRCommonShip.rlsdef = rlsdef;
            HSRCommonShip.HSRDesignLoads = HSRDesignLoads;
            HSRCommonShip.assessment = assessment;

            // The dynamic result is cast so a type mismatch fails here at runtime.
            return (double)HSRCommonShip.Mwt;
        }

        public double GetSWShearForX(double XfromAp, int Sag0Hog1, int Harb1Sea2BWE3Flood4, int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4)
        {
            double Qsw = 0;

            TransferInputParams(XfromAp, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);

            // Unlike GetTorsMomentForX, the non-CSR path calls Getrlsdef with no draught.
            dynamic rlsdef = Getrlsdef(); //removed from getter, since additional arguments are not always sendt in

            //Added 2021-03-22, but was only used in CSR
            if (ShipHM.ApplicableRules.IsCsr_IACS)
            { //future rule extension, for now only applicable to commercial ships
                double T = ShipHM.MainDimensions.T;
                double Disp = ShipHM.MainDimensions.Displacement;
                double Aw = ShipHM.FlareArea.AreaOfWaterplaneAtTSC_Aw;
                rlsdef = Getrlsdef(T, Disp, Aw);
            }

            dynamic rhullgir = Getrhullgir();

            dynamic assessment = Getassessment();

            dynamic rules = RuleClient.Rules;
            
            var commCommon_SW_Shear = rules.QSW_OK;
            commCommon_SW_Shear.shipHM = ShipHM;
            commCommon_SW_Shear.dist_AP = Xpos;
            commCommon_SW_Shear.rlsdef = rlsdef;
            commCommon_SW_Shear.rhullgir = rhullgir;
            commCommon_SW_Shear.assessment = assessment;

            Qsw = commCommon_SW_Shear.Qsw;

            // The sign comes from PlusMinus, so Qsw 1200 with PlusMinus -1 returns -1200.
            return PlusMinus * Qsw;
        }

        public double GetDefaultSWShearForX (double XfromAp, int Sag0Hog1, int Harb1Sea2BWE3Flood4, int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4,
        int Tank1Bulk2)
        {
            // Every argument, including Tank1Bulk2, is ignored and the result is always zero.
            return 0;
        }
    }
}
