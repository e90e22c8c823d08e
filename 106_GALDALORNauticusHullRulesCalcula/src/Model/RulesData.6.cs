/*
 * Refreshes the RulesData hull girder rule results by passing ship hull model data to prescriptive
 * rule functions and storing what they return in model properties and fields. Each refresh method
 * first computes the vertical wave bending moments (hog and sag) and, where needed, the shear
 * forces (positive and negative) at position mXdL. Later steps read these values: the required
 * moment of inertia, and the hull girder stresses checked against permissible values. The bending
 * refresh also samples 21 evenly spaced positions to rebuild BendingGraph. Each method sets
 * RulesInfo and returns true.
 */
#region Using Directives

using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;

using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleBase;
using static GALDALOR.Nauticus.RuleInprocService.RuleBase.OBBEBEXPrescriptiveRuleBase;

using System;

#endregion
namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    public partial class RulesData : GALDALOR.Commons.GenericDataControl.GenericDataBaseModel.GenericDataBaseModel
    {
        /// <returns>true, if the control needs full update, false otherwise</returns>
        private bool RefreshRulesBending(String propertyName)
        {
            RulesInfo = "S11A vertical wave BM and SF";

            // Computes the hog and sag wave moments at mXdL for a Strength assessment. errorCode
            // receives each call's result code, and later calls reuse the same variable, so after
            // the method it holds only the last one.
            OBBEBEX_Pt5_Ch2_Sec3_2_2_3(
                1,
                ShipHM,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mWaterplaneAreaAtTSC,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mDeckArea,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mWLArea,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mZDeckFP / 1000,
                mXdL,
                (int)OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength,
                out double mwHog, out double mwSag, out int errorCode, messageLog);
            MWVS11Ahog = mwHog;
            MWVS11Asag = mwSag;

            // These are declared here because the loop below reuses them as out targets for its
            // own shear results.
            double qfPos = 0, qfNeg = 0;
            OBBEBEX_Pt5_Ch2_Sec3_2_2_4(
                1,
                ShipHM,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mWaterplaneAreaAtTSC,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mDeckArea,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mWLArea,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mZDeckFP / 1000,
                mXdL,
                (int)OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength,
                out qfPos, out qfNeg, out errorCode, messageLog);
            QWVS11Apos = qfPos;
            QWVS11Aneg = qfNeg;

            // Update points on the bending graph/table
            BendingGraph.Clear();
            // The loop runs from 0 to maxPoints inclusive, so 20 gives 21 entries at positions
            // i/20. For example, i = 7 gives 0.35, and i = 20 gives 1.0.
            int maxPoints = 20;

            for (int i = 0; i <= maxPoints; i++)
            {
                // This passes the sampled position i/maxPoints instead of mXdL. Its results go
                // only into the graph and leave MWVS11Ahog and MWVS11Asag unchanged.
                OBBEBEX_Pt5_Ch2_Sec3_2_2_3(
                    0,
                    ShipHM,
                    ShipHM.CsisShip.ShipData.CVesselFlareAttr.mWaterplaneAreaAtTSC,
                    ShipHM.CsisShip.ShipData.CVesselFlareAttr.mDeckArea,
                    ShipHM.CsisShip.ShipData.CVesselFlareAttr.mWLArea,
                    ShipHM.CsisShip.ShipData.CVesselFlareAttr.mZDeckFP / 1000,
                    i / ((double)maxPoints),
                    (int)OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength,
                    out double mwNewHog, out double mwNewSag, out errorCode, messageLog);

                OBBEBEX_Pt5_Ch2_Sec3_2_2_4(
                    0,
                    ShipHM,
                    ShipHM.CsisShip.ShipData.CVesselFlareAttr.mWaterplaneAreaAtTSC,
                    ShipHM.CsisShip.ShipData.CVesselFlareAttr.mDeckArea,
                    ShipHM.CsisShip.ShipData.CVesselFlareAttr.mWLArea,
                    ShipHM.CsisShip.ShipData.CVesselFlareAttr.mZDeckFP / 1000,
                    i / ((double)maxPoints),
                    (int)OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength,
                    out qfPos, out qfNeg,
                    out errorCode, messageLog);

                // Each entry holds an empty label, the position, and the hog, sag, positive and
                // negative shear values from this iteration.
                BendingGraph.Add(new BendingGraphEntry(
                    "",
                    i / ((double)maxPoints),
                    mwNewHog, mwNewSag, qfPos, qfNeg));
            }

            // Always returns true, because the whole graph was rebuilt.
            return true;
        }


        /// <returns>true, if the control needs full update, false otherwise</returns>
        private bool RefreshRulesS11AIy(String propertyName)
        {
            RulesInfo = "S11A moment of inertia";

            // The wave moments are recomputed at mXdL here, so the inertia check below uses
            // current values and does not depend on the bending refresh having run first.
            OBBEBEX_Pt5_Ch2_Sec3_2_2_3(
                1,
                ShipHM,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mWaterplaneAreaAtTSC,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mDeckArea,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mWLArea,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mZDeckFP / 1000,
                mXdL,
                (int)OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength,
                out double value, out double value2,
                out int errorCode, messageLog);
            MWVS11Ahog = value;
            MWVS11Asag = value2;

            // Computes the required inertia separately for hog and sag from length L, the
            // still-water moment and the matching wave moment. The variable value is reused as the
            // out target for each call.
            OBBEBEX_Pt5_Ch2_Sec4_2_4_1(1, ShipHM.MainDimensions.L, mMSWhog, MWVS11Ahog, out value, out errorCode, messageLog);
            mIyhog = value;
            OBBEBEX_Pt5_Ch2_Sec4_2_4_1(1, ShipHM.MainDimensions.L, mMSWsag, MWVS11Asag, out value, out errorCode, messageLog);
            mIysag = value;

            return true;
        }


        /// <returns>true, if the control needs full update, false otherwise</returns>
        private bool RefreshRulesS11ASigPerm(String propertyName)
        {
            RulesInfo = "hull girder stresses";

            // The wave moments and shear forces are refreshed first because the stress calls below
            // read MWVS11Ahog, MWVS11Asag and the local shear results.
            OBBEBEX_Pt5_Ch2_Sec3_2_2_3(
                1,
                ShipHM,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mWaterplaneAreaAtTSC,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mDeckArea,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mWLArea,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mZDeckFP / 1000,
                mXdL,
                (int)OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength,
                out double value, out double value2,
                out int errorCode, messageLog);
            MWVS11Ahog = value;
            MWVS11Asag = value2;

            double qfPos = 0, qfNeg = 0;
            OBBEBEX_Pt5_Ch2_Sec3_2_2_4(
                1,
                ShipHM,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mWaterplaneAreaAtTSC,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mDeckArea,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mWLArea,
                ShipHM.CsisShip.ShipData.CVesselFlareAttr.mZDeckFP / 1000,
                mXdL,
                (int)OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength,
                out qfPos, out qfNeg, out errorCode, messageLog);
            QWVS11Apos = qfPos;
            QWVS11Aneg = qfNeg;

            // Bending stress for each condition, computed from its still-water and wave moment
            // together with mS11AIy, mS11AN and mLoadCenterZ.
            OBBEBEX_Pt5_Ch2_Sec2_2_3_SigHG(1, mMSWhog, MWVS11Ahog, mS11AIy, mS11AN, mLoadCenterZ, out value, out errorCode, messageLog);
            mS11ASighghog = value;
            OBBEBEX_Pt5_Ch2_Sec2_2_3_SigHG(1, mMSWsag, MWVS11Asag, mS11AIy, mS11AN, mLoadCenterZ, out value, out errorCode, messageLog);
            mS11ASighgsag = value;

            // The governing stress is the one with the larger magnitude, and its sign is kept. For
            // example, hog 120 and sag -150 give -150. On a tie, the hog value is kept.
            mS11ASighg = mS11ASighghog;
            if (Math.Abs(mS11ASighgsag) > Math.Abs(mS11ASighghog))
                mS11ASighg = mS11ASighgsag;

            // Shear stress for each shear direction, computed from the still-water and wave shear
            // forces with mS11Atoff and mS11Aqv.
            OBBEBEX_Pt5_Ch2_Sec2_2_3_TauHG(1, mQSWpos, QWVS11Apos, mS11Atoff, mS11Aqv, out value, out errorCode, messageLog);
            mS11ATauhgpos = value;
            OBBEBEX_Pt5_Ch2_Sec2_2_3_TauHG(1, mQSWneg, QWVS11Aneg, mS11Atoff, mS11Aqv, out value, out errorCode, messageLog);
            mS11ATauhgneg = value;

            // The same larger-magnitude rule applies here: the negative value wins only if its
            // magnitude is strictly greater.
            mS11ATauhg = mS11ATauhgpos;
            if (Math.Abs(mS11ATauhgneg) > Math.Abs(mS11ATauhgpos))
                mS11ATauhg = mS11ATauhgneg;

            // The material factor comes from yield stress mReH. Its result, fMaterialFactor, is
            // passed to every permissible-stress call below.
            MaterialFactor_k_OK((MEnumSteelType)1, mReH, 0, "", out var fMaterialFactor);

            // The second argument selects the output pair: 0 stores equivalent and permissible
            // normal stress, and 1 stores equivalent and permissible shear stress. Hog is paired
            // with positive shear, and sag with negative shear.
            OBBEBEX_Pt5_Ch2_Sec4_2_4_2_perm(1, 0, false, mXdL, mReH, fMaterialFactor, mS11ASighghog, mS11ATauhgpos, out value, out value2, out errorCode, messageLog);
            mS11ASigeqhog = value;
            mS11ASigpermhog = value2;
            OBBEBEX_Pt5_Ch2_Sec4_2_4_2_perm(1, 0, false, mXdL, mReH, fMaterialFactor, mS11ASighgsag, mS11ATauhgneg, out value, out value2, out errorCode, messageLog);
            mS11ASigeqsag = value;
            mS11ASigpermsag = value2;
            OBBEBEX_Pt5_Ch2_Sec4_2_4_2_perm(1, 1, false, mXdL, mReH, fMaterialFactor, mS11ASighghog, mS11ATauhgpos, out value, out value2, out errorCode, messageLog);
            mS11ATaueqpos = value;
            mS11ATaupermpos = value2;
            OBBEBEX_Pt5_Ch2_Sec4_2_4_2_perm(1, 1, false, mXdL, mReH, fMaterialFactor, mS11ASighgsag, mS11ATauhgneg, out value, out value2, out errorCode, messageLog);
            mS11ATaueqneg = value;
            mS11ATaupermneg = value2;

            return true;
        }


        /// <returns>true, if the control needs full update, false otherwise</returns>
        private bool RefreshRulesDesign(String propertyName)
        {
            // Only sets the label; this mode runs no rule calculations.
            RulesInfo = "Rules Design";

            return true;
        }
    }
}
