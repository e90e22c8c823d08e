/*
 * Computes the longitudinal, transverse and vertical acceleration envelopes at one point for a
 * given loading condition. It first applies the loading condition, then gathers a shared set of
 * rule inputs once and passes them to three dynamic rule objects from RuleClient, one per axis.
 * Each result is written back through a ref parameter.
 */
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.Model;
using hullModel = GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using csisModel = GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        #region Main functions called from GRAP

        public override void GetAccelerationsEnvelope(csisModel.CompAndLoadsDS.CLoadCondition loadingCondition,
            double xInMeter, double yInMeter, double zInMeter, ref double axEnv, ref double ayEnv, ref double azEnv)
        {
            SetLoadingConditionData(loadingCondition);
            // Shifts x by Lbp minus L to measure it from the rule AP; for example, Lbp 200 and L
            // 195 move x = 50 to 45.
            double xInRuleAxis = xInMeter - (ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L);   //Position is from rule AP
            // These four inputs are fetched once and passed to all three rules.
            object HSRCommon = GetHSRCommon();
            object rlsdef = Getrlsdef(0);
            object HSRDesignLoads = GetHSRDesignLoads(0, 0);
            object assessment = Getassessment();

            dynamic aXenvRule = RuleClient.Rules.aXenv_OK;
            aXenvRule.shipHM = ShipHM;
            aXenvRule.HSRCommon = HSRCommon;
            aXenvRule.rlsdef = rlsdef;
            aXenvRule.HSRDesignLoads = HSRDesignLoads;
            aXenvRule.assessment = assessment;
            aXenvRule.z = zInMeter;
            // Only the longitudinal rule gets the draught.
            aXenvRule.T_LC = GetDraught();
            axEnv = aXenvRule.aXenv;
            dynamic aYenvRule = RuleClient.Rules.aYenv_OK;
            aYenvRule.shipHM = ShipHM;
            aYenvRule.HSRCommon = HSRCommon;
            aYenvRule.rlsdef = rlsdef;
            aYenvRule.HSRDesignLoads = HSRDesignLoads;
            aYenvRule.assessment = assessment;
            // The transverse rule depends on z alone, with no x or y.
            aYenvRule.z = zInMeter;
            ayEnv = aYenvRule.aYenv;
            dynamic aZenvRule = RuleClient.Rules.aZenv_OK;
            aZenvRule.shipHM = ShipHM;
            aZenvRule.HSRCommon = HSRCommon;
            aZenvRule.rlsdef = rlsdef;
            aZenvRule.HSRDesignLoads = HSRDesignLoads;
            aZenvRule.assessment = assessment;
            // The vertical rule takes the shifted x and y but no z.
            aZenvRule.x = xInRuleAxis;
            aZenvRule.y = yInMeter;
            azEnv = aZenvRule.aZenv;
        }
        #endregion
    }
}
