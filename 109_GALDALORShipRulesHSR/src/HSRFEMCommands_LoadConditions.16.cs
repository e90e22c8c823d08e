/*
 * Computes the external sea pressure at a point on the exposed weather deck for finite-element
 * load conditions. Only dynamic load cases get a value; the others return zero. The method
 * converts coordinates, gathers the ship's design data, assigns it to a rule object and reads back
 * its pressure.
 */
namespace GALDALOR.ShipRules.HSR
{
    using GALDALOR.Nauticus.Hull.Basis;
    using GALDALOR.Nauticus.Hull.CsisModel.Enums;
    using GALDALOR.Nauticus.Hull.Model;
    using GALDALOR.ShipRules.Common;

    public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        /// <summary>
        /// Get the external sea pressure on exposed deck, for direct calculation
        /// </summary>
        private double GetExternalSeaPressureOnExposedDeck(double x, double y, double z, double wlBreadth, double yDC, double zDC)
        {
            double result = 0d;
            // Static load cases skip the rule evaluation entirely, so the result stays 0.
            if (GetCSISLoadConditionIsDynamic(this.GetLoadCase()) == true)
            {
                var hsrCommon = this.GetHSRCommon();
                // Metre inputs are scaled to millimetres, for example a breadth of 12.5 becomes
                // 12500.
                var rlsdef = this.Getrlsdef(wlBreadth * 1000d);
                var hsrDesignLoads = this.GetHSRDesignLoads(yDC * 1000d, zDC * 1000d);
                var assessment = this.Getassessment();
                // The rule object is dynamic, so each property name is resolved only at run time.
                dynamic dynamicUseRuleVersion = RuleClient.Rules.pExternalPressure_OK;
                dynamicUseRuleVersion.shipHM = this.ShipHM;
                dynamicUseRuleVersion.HSRCommon = hsrCommon;
                // Unlike y and z, x is passed without scaling.
                dynamicUseRuleVersion.x_dist = x;
                dynamicUseRuleVersion.yl = y * 1000d;
                dynamicUseRuleVersion.zl = z * 1000d;
                dynamicUseRuleVersion.level1Pos = MEnumLevel1.WEATHERDECK;
                dynamicUseRuleVersion.level2Pos = MEnumLevel2.Undefined;
                dynamicUseRuleVersion.rlsdef = rlsdef;
                dynamicUseRuleVersion.HSRDesignLoads = hsrDesignLoads;
                dynamicUseRuleVersion.assessment = assessment;
                dynamicUseRuleVersion.superPartOfShell = false;
                bool isFEA = true;
                dynamicUseRuleVersion.isFEA = isFEA;
                // The pressure is read only after every input above has been assigned.
                result = (dynamicUseRuleVersion.p);

            }
            
            return result;

        }
    }
}
