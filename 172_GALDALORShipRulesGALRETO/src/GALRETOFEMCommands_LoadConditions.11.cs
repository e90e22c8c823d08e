/*
 * Computes the acceleration components at a point for the current loading condition, passing the
 * ship model and shared rule inputs to three rule objects and reading back aX, aY and aZ. For
 * special-case load scenarios with an additional load type set, a collision or heel case then
 * overwrites those values.
 */
using System;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Model;
using static GALDALOR.Nauticus.Hull.Model.Loads;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisModel.Commands;
using System.Windows.Forms;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        #region Calculation for accelerations
        private void GetAccelerations(double x, double y, double z, ref double ax, ref double ay, ref double az)
        {
            // Moves x by Lbp minus L before the rules use it; with Lbp 200 and L 195, x drops by
            // 5.
            x = x - (this.ShipHM.MainDimensions.Lbp - this.ShipHM.MainDimensions.L);//x distances are measured in NAS (cs0) aft of FE.
            object hsrCommon = this.GetHSRCommon();
            object rlsdef = this.Getrlsdef(0);
            object hsrDesignLoads = this.GetHSRDesignLoads(0, 0);
            object assessment = this.Getassessment();

            // One dynamic variable is reused for all three rules; aX gets only z as the position
            // input.
            dynamic rule = RuleClient.Rules.aX_OK;
            rule.shipHM = this.ShipHM;
            rule.HSRCommon = hsrCommon;
            rule.rlsdef = rlsdef;
            rule.HSRDesignLoads = hsrDesignLoads;
            rule.assessment = assessment;
            rule.z = z;
            ax = rule.aX;

            rule = RuleClient.Rules.aY_OK;
            rule.shipHM = this.ShipHM;
            rule.HSRCommon = hsrCommon;
            rule.rlsdef = rlsdef;
            rule.HSRDesignLoads = hsrDesignLoads;
            rule.assessment = assessment;
            rule.z = z;
            ay = rule.aY;

            // aZ gets x and y but not z.
            rule = RuleClient.Rules.aZ_OK;
            rule.shipHM = this.ShipHM;
            rule.HSRCommon = hsrCommon;
            rule.rlsdef = rlsdef;
            rule.HSRDesignLoads = hsrDesignLoads;
            rule.assessment = assessment;
            rule.x = x;
            rule.y = y;
            az = rule.aZ;

            #region-----------Heel------------------------//
            CompAndLoadsDS.CLoadCondition cLoad = this.ShipHM.Loads.CurrentLoadingCondition.CsisLoadingCondition;
            // Any other scenario, or a null additional load type, keeps the rule-computed values.
            if (GetCSISLoadConditionLoadScenario(cLoad)== HSRLoadScenarioEnum.emSpecialCase && !cLoad.IsmAdditionalLoadTypeNull() )
            {
                if (cLoad.mAdditionalLoadType == 1)
                {
                    // A null factor counts as 0, which gives ax = 0.
                    double CollLongiAccLoadFactor = cLoad.IsmCollisionLongitudinalAccelerationFactorNull()? 0: cLoad.mCollisionLongitudinalAccelerationFactor;

                    // With a factor of 0.5, ax = -4.905; the early return skips the heel check.
                    ax = -9.81 * (CollLongiAccLoadFactor);
                    ay = 0;
                    az = 0;
                    return;
                }
                if (cLoad.mAdditionalLoadType == 2) //heel
                {
                    // The angle is stored in degrees; 30 degrees gives ay = Gravity * 0.5.
                    double heelAngle = ((cLoad.IsmHeelAngleNull()? 0 : cLoad.mHeelAngle) * Math.PI / 180);
                    ax = 0;
                    ay = Gravity * Math.Sin(heelAngle);
                    az = 0;
                }
            }
#endregion
        }
        #endregion
    }
}
