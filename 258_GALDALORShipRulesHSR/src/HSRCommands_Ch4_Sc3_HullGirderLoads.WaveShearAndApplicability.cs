/*
 * Computes vertical wave shear force at a position measured from the aft perpendicular by filling
 * a dynamically bound rule object with the hull model and supporting data, then reading its
 * result. Sagging reads the negative wave shear rule and hogging the positive one, and the value
 * is scaled by the PlusMinus member. A companion method adds a default still-water shear to get
 * the total. Two overrides report whether rule-computed or user-entered curves apply for a given
 * combination of bending or shear, still-water or wave, and load condition strings.
 */
using System.ComponentModel.Design;
using System.Security.Cryptography;

using GALDALOR.Nauticus.Hull;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;

using GALDALOR.ShipRules.Common;


using Microsoft.CSharp.RuntimeBinder;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRCommands_Ch4_Sc3_HullGirderLoads : CommonCommand_HullGirderLoads
    {

        #region Public Methods

        public double GetWaveShearForX(double XfromAp, int Sag0Hog1, int Harb1Sea2BWE3Flood4, int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4)
        {
            double WaveShearAtX = 0;

            // All inputs are handed to TransferInputParams before anything else, and Xpos and
            // PlusMinus are read only after this call.
            TransferInputParams(XfromAp, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);

            // Any nonzero Sag0Hog1 goes to the hogging branch, not just 1.
            if (Sag0Hog1 == 0)
            {

                dynamic HSRCommon = GetHSRCommon();
                double draftAftMarkReading = ShipHM.MainDimensions.T;
                // The rule data starts from the scantling draft alone. When CSR IACS rules apply,
                // it is rebuilt with displacement and waterplane area as well.
                dynamic rlsdef = Getrlsdef(draftAftMarkReading);
                if (ShipHM.ApplicableRules.IsCsr_IACS == true)
                {
                    double displacementaftermarksubmergedvolume = ShipHM.MainDimensions.Displacement;
                    double areaofwaterplaneattsc = ShipHM.FlareArea.AreaOfWaterplaneAtTSC_Aw;
                    rlsdef = Getrlsdef(draftAftMarkReading, displacementaftermarksubmergedvolume, areaofwaterplaneattsc);
                }
                dynamic HSRDesignLoads = GetHSRDesignLoads();
                dynamic assessment = Getassessment();
                // Members of this dynamic object are bound at runtime, so a misspelled property
                // name fails only when it is executed, with a RuntimeBinderException. Sagging uses
                // the negative wave shear rule.
                dynamic Qwvsag_ok = RuleClient.Rules.Qwvneg_OK;
                Qwvsag_ok.shipHM = ShipHM;
                Qwvsag_ok.HSRCommon = HSRCommon;
                Qwvsag_ok.dist_AP = Xpos;
                Qwvsag_ok.rlsdef = rlsdef;
                Qwvsag_ok.HSRDesignLoads = HSRDesignLoads;
                Qwvsag_ok.assessment = assessment;
                // Reading Qwvneg evaluates the rule after all six inputs above are set.
                double roundQwvsag_ok = Qwvsag_ok.Qwvneg;

                // The rule result is multiplied by PlusMinus. For example, 1 gives 500 and -1
                // gives -500.
                WaveShearAtX =PlusMinus* roundQwvsag_ok;



            }
            else
            {
                dynamic HSRCommon = GetHSRCommon();
                double draftAftMarkReading = ShipHM.MainDimensions.T;
                dynamic rlsdef = Getrlsdef(draftAftMarkReading);
                if (ShipHM.ApplicableRules.IsCsr_IACS == true)
                {
                    double displacementaftermarksubmergedvolume = ShipHM.MainDimensions.Displacement;
                    double areaofwaterplaneattsc = ShipHM.FlareArea.AreaOfWaterplaneAtTSC_Aw;
                    rlsdef = Getrlsdef(draftAftMarkReading, displacementaftermarksubmergedvolume, areaofwaterplaneattsc);
                }
                dynamic HSRDesignLoads = GetHSRDesignLoads();
                dynamic assessment = Getassessment();

                // Hogging repeats the same setup but reads the positive wave shear rule.
                dynamic Qwvpos_ok = RuleClient.Rules.Qwvpos_OK;
                Qwvpos_ok.shipHM = ShipHM;
                Qwvpos_ok.HSRCommon = HSRCommon;
                Qwvpos_ok.dist_AP = Xpos;
                Qwvpos_ok.rlsdef = rlsdef;
                Qwvpos_ok.HSRDesignLoads = HSRDesignLoads;
                Qwvpos_ok.assessment = assessment;
                double roundQwvpos_ok = Qwvpos_ok.Qwvpos;

                WaveShearAtX =PlusMinus* roundQwvpos_ok;
            }

            return WaveShearAtX;
        }



        /// <summary>
        /// Both parts are evaluated at the same position and condition. Tank1Bulk2 affects only the
        /// still-water part.
        /// </summary>
        public double GetSWAndWaveShearForX(double XfromAp, int Sag0Hog1, int Harb1Sea2BWE3Flood4, int Life0Fatigue1, int Full0Bal1Hbal2Homo3Alt4, int Tank1Bulk2)
        {
            double SW_Shear = GetDefaultSWShearForX(XfromAp, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4, Tank1Bulk2);

            double WaveShear = GetWaveShearForX(XfromAp, Sag0Hog1, Harb1Sea2BWE3Flood4, Life0Fatigue1, Full0Bal1Hbal2Homo3Alt4);

            // Plain sum with sign kept, e.g. still-water 120 plus wave -80 gives 40.
            double totalShear = SW_Shear + WaveShear;

            return totalShear;
        }

        #endregion

        #region Overrides
        /// <summary>
        /// Every wave curve is applicable. Still-water shear never is. Still-water bending is
        /// applicable only for seagoing, harbour and flooding-sea conditions, so still-water
        /// bending with Fatigue returns false.
        /// </summary>
        public override bool IsRuleValuesApplicable(string bendingOrShear, string stillOrWave, string seagoingOrHarbour, string hoggOrSagg)
        {
            bool ret = false;
            if (stillOrWave == CSRCurveStillwaterOrWave.Stillwater)
            {
                if (bendingOrShear == CSRCurveBendingOrShear.Bending)
                {
                    if (seagoingOrHarbour == CSRCurveCondition.Seagoing || seagoingOrHarbour == CSRCurveCondition.Harbour || seagoingOrHarbour == CSRCurveCondition.FloodingSea)
                    {
                        ret = true;
                    }
                }
                else
                {
                    ret = false;
                }
            }
            else
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Only still-water curves can be user-entered, so every wave request returns false. The
        /// bending and shear names are compared with literal strings.
        /// </summary>
        public override bool IsUserValuesApplicable(string bendingOrShear, string stillOrWave, string seagoingOrHarbour, string hoggOrSagg)
        {
            bool ret = false;
            if (bendingOrShear == "Bending")
            {
                if (stillOrWave == CSRCurveStillwaterOrWave.Stillwater)
                {
                    // Bending accepts seagoing, fatigue, HULS, harbour, flooding-sea and flooding
                    // conditions.
                    if (seagoingOrHarbour == CSRCurveCondition.Seagoing || seagoingOrHarbour == CSRCurveCondition.Fatigue || seagoingOrHarbour == CSRCurveCondition.HULS)
                    {
                        ret = true;
                    }
                    else if (seagoingOrHarbour == CSRCurveCondition.Harbour)
                    {
                        ret = true;
                    }
                    else if (seagoingOrHarbour == CSRCurveCondition.FloodingSea || seagoingOrHarbour == CSRCurveCondition.Flooding)
                    {
                        ret = true;
                    }
                }
            }
            else if (bendingOrShear == "Shear")
            {
                // Shear accepts seagoing, flooding-sea, flooding and harbour, but not fatigue or
                // HULS. For example, still-water shear with Fatigue returns false.
                if (stillOrWave == CSRCurveStillwaterOrWave.Stillwater)
                {
                    if (seagoingOrHarbour == CSRCurveCondition.Seagoing)
                    {
                        ret = true;
                    }
                    else if (seagoingOrHarbour == CSRCurveCondition.FloodingSea || seagoingOrHarbour == CSRCurveCondition.Flooding)
                    {
                        ret = true;
                    }
                    else if (seagoingOrHarbour == CSRCurveCondition.Harbour)
                    {
                        ret = true;
                    }
                }
            }

            // Any bendingOrShear value other than the two literals falls through to false.
            return ret;
        }
        #endregion

    }
}
