/*
 * Computes hull values through the dynamic rules object exposed by `_ruleClient.Rules`, and picks
 * which load cases apply to a load scenario. Each calculation assigns its inputs as properties on
 * that shared rules object, then reads one result property, so every input must be set before the
 * read. `CalculateSigmaHg` scales three millimetre-named arguments by 1000 and passes them on to
 * `sigma_hg_OK`. `GetLoadCaseList` takes no part in these calculations.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        /// <summary>
        /// `M_wh_LC` is only computed when `IsDynamicCondition` is true for the load case;
        /// otherwise it stays 0.
        /// </summary>
        public void MwhLC_OK(Ship theShip, CSRHLoadScenarioEnum loadScenario, DNVRV5LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, string frameNo, double draught, out double M_wh_LC)
        {
            M_wh_LC = 0;
            if (loadingCondition.IsDynamicCondition(loadCase))
            {
                dynamic rule = _ruleClient.Rules;
                rule.shipHM = theShip;
                rule.HSRCommon = GetHSRCommon();
                // The frame position is divided by 1000, so a position of 12500 becomes 12.5.
                rule.dist_AP = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000;
                // `null` is passed as the first argument; the other arguments come straight from
                // this method's parameters.
                rule.rlsdef = GetRLSDEF(null,loadingCondition,loadCase,loadScenario,draught);
                rule.HSRDesignLoads = GetHSRDesignLoads();
                // The assessment type is taken from the rules object's `Strength` after the ship,
                // position and load definitions have been set.
                rule.assessment = rule.Strength.AssessmentType(_ruleClient.Enums);
                // Reading `MwhLC` only after every assignment above ensures it is evaluated on
                // this call's inputs.
                M_wh_LC = rule.MwhLC;
            }
        }
        public double CalculateSigmaHg(Ship shipHM,
           double M_sw, double M_wv_LC, double I_y_n50, double z_NAmm, double M_wh_LC,
           double I_z_n50, double ymm, double zmm)
        {
            double sigma_hg = 0;
            // Only `z_NAmm`, `ymm` and `zmm` are divided by 1000, so `zmm` 2500 becomes 2.5; the
            // moments and inertias pass through unscaled.
            sigma_hg_OK(shipHM, M_sw, M_wv_LC, I_y_n50, z_NAmm/1000, M_wh_LC, I_z_n50, ymm/1000, zmm/1000, out sigma_hg);
            return sigma_hg;
        }
        public void sigma_hg_OK(Ship shipHM,
            double M_sw, double M_wv_LC, double I_y_n50, double z_NA, double M_wh_LC,
            double I_z_n50, double y, double z, out double sigma_hg)
        {
            sigma_hg = 0;
            dynamic rule = _ruleClient.Rules;
            rule.shipHM = shipHM;
            rule.M_sw = M_sw;
            rule.M_wv_LC = M_wv_LC;
            rule.I_y_n50 = I_y_n50;
            rule.z_NA = z_NA;
            rule.M_wh_LC = M_wh_LC;
            rule.I_z_n50 = I_z_n50;
            rule.y = y;
            rule.z = z;
            // `sigma_hg` is read last so it reflects all nine inputs assigned above.
            sigma_hg = rule.sigma_hg;
        }

        /// <summary>
        /// Each of the seven listed seagoing scenarios yields the same 22 load cases; every other
        /// scenario yields only `Harbour`.
        /// </summary>
        public List<CSRHLoadCaseEnum> GetLoadCaseList(CSRHLoadScenarioEnum loadScenario)
        {
            List<CSRHLoadCaseEnum> loadCaseList = new List<CSRHLoadCaseEnum>();
            loadCaseList.Clear();
            if (loadScenario == CSRHLoadScenarioEnum.RendaFen_Seagoing_Ankerhandling || loadScenario == CSRHLoadScenarioEnum.RendaFen_Seagoing_Towing || loadScenario == CSRHLoadScenarioEnum.RendaFen_Seagoing_RopelessTransit
                || loadScenario == CSRHLoadScenarioEnum.RendaFen_Seagoing_ICE || loadScenario == CSRHLoadScenarioEnum.RendaFen_Seagoing_TUG_TOWING || loadScenario == CSRHLoadScenarioEnum.RendaFen_Seagoing_ICE_NOTUG
                || loadScenario == CSRHLoadScenarioEnum.RendaFen_Seagoing_Supply)
            {
                loadCaseList.Add(CSRHLoadCaseEnum.OP_MidHoldingSymmetric_HOG);
                loadCaseList.Add(CSRHLoadCaseEnum.OP_MidHoldingAsymmetric_HOG);
                loadCaseList.Add(CSRHLoadCaseEnum.OP_Sagging);
                loadCaseList.Add(CSRHLoadCaseEnum.OP_MidRoughwater_HOG);
                loadCaseList.Add(CSRHLoadCaseEnum.OP_Global_Torsion_HOG);
                loadCaseList.Add(CSRHLoadCaseEnum.OP_Global_Torsion_SAG);
                loadCaseList.Add(CSRHLoadCaseEnum.SeaGoing_ExtHOG_ANC_TW);
                loadCaseList.Add(CSRHLoadCaseEnum.SeaGoing_ExtHOG_AHTSensor_TW);
                loadCaseList.Add(CSRHLoadCaseEnum.SeaGoing_ExtSAG_ANC_TW);
                loadCaseList.Add(CSRHLoadCaseEnum.SeaGoing_ExtSAG_AHTSensor_TW);
                loadCaseList.Add(CSRHLoadCaseEnum.SeaGoing_MaxHead_ANC);
                loadCaseList.Add(CSRHLoadCaseEnum.Ice_MaxHead);
                loadCaseList.Add(CSRHLoadCaseEnum.OP_MidRoll_FBPRESS_PS);
                loadCaseList.Add(CSRHLoadCaseEnum.OP_MidRoll_FBPRESS_SP);
                loadCaseList.Add(CSRHLoadCaseEnum.OP_Yaw_HRBPRESS_PS);
                loadCaseList.Add(CSRHLoadCaseEnum.OP_Yaw_HRBPRESS_SP);
                loadCaseList.Add(CSRHLoadCaseEnum.OP_Global_Longitudinal_FBPRESS);
                loadCaseList.Add(CSRHLoadCaseEnum.OP_Global_Transverse_HRBPRESS_FWD);
                loadCaseList.Add(CSRHLoadCaseEnum.OP_Global_Transverse_HRBPRESS_AFT);
                loadCaseList.Add(CSRHLoadCaseEnum.SeaGoing_MaxBeam_Globalent);
                loadCaseList.Add(CSRHLoadCaseEnum.SeaGoing_MaxHead_Globalent);
                loadCaseList.Add(CSRHLoadCaseEnum.Ice_MaxBeam);
            }
            else
            {
                loadCaseList.Add(CSRHLoadCaseEnum.Harbour);
            }
            // A new list is built on every call, so callers can change it without affecting later
            // calls.
            return loadCaseList;
        }
    }
}
