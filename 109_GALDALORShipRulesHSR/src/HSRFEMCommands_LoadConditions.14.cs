/*
 * Returns the external sea pressure at a point for the current load case: dynamic load cases
 * configure a side-shell rule object with the point, design loads and an FEA flag and read its p,
 * while other load cases use a static rule fed only the point's height and the current draught.
 */
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Model;

using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;


namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        private double GetExternalSeaPressure(double x, double y, double z, double wlBreadth)
        {
            double pExternalPressure = 0;

            dynamic HSRCommon = GetHSRCommon();
            // The waterline breadth is multiplied by 1000 before use, so 12.5 becomes 12500.
            dynamic rlsdef = Getrlsdef(1000 * (wlBreadth));
            dynamic HSRDesignLoads = GetHSRDesignLoads(0, 0);
            dynamic assessment = Getassessment();

            bool isFEA = true;

            if (GetCSISLoadConditionIsDynamic(this.GetLoadCase()))
            {
                dynamic rule = RuleClient.Rules.pExternalPressure_OK;
                rule.shipHM = ShipHM;
                rule.HSRCommon = HSRCommon;
                rule.x_dist = x;
                // x is passed unscaled, while y and z are multiplied by 1000, so z = 2.5 becomes
                // 2500.
                rule.yl = y * 1000;
                rule.zl = z * 1000;
                rule.level1Pos = MEnumLevel1.SIDE;
                rule.level2Pos = default(MEnumLevel2);
                rule.rlsdef = rlsdef;
                rule.HSRDesignLoads = HSRDesignLoads;
                rule.assessment = assessment;
                rule.isFEA = isFEA;
                rule.superPartOfShell = false;

                pExternalPressure = rule.p;
            }
            else
            {
                dynamic rule = RuleClient.Rules.ps_OK;
                rule.HSRCommon = HSRCommon;
                rule.zl = z * 1000;
                // The static pressure depends only on this height and the current draught.
                rule.Tlci = this.GetDraught();

                pExternalPressure = rule.ps;
            }

            return pExternalPressure;
        }
    }
}
