/*
 * Selects a tanker design load set for a primary supporting member by setting inputs on a rule
 * object from the rule client and reading back its results. The position picks the member type,
 * then ship, compartment, load and draught inputs are assigned before the draught, subtract flag
 * and load set name are read.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using System;
using log4net;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        /// <summary>
        /// Any position other than the four listed throws before any input is set.
        /// </summary>
        private void getDesignLoadSetForPSMForTankerRule(Ship theShip, CSRHLoadScenarioEnum scenario, LoadingTypeEnum condition, DNVRV5CompartmentData compartment, CompLoadTypeEnum compLoadType, MEnumLevel1 position, bool isDynamic, double Tlc, double Tsc, bool hasCLBHD, out double draught, out bool subtractPex, out string designLoadSet)
        {
            // Members of this dynamic object resolve only at run time.
            dynamic rulesByART = _ruleClient.Rules.DesignLoadSetForPSM_Tanker_OK;

            //if ShellInTankTopBrkZone, it's a deck zone
            if (position == MEnumLevel1.ShellInTankTopBrkZone || position == MEnumLevel1.ShellInSlopDeckBrkZone)
                rulesByART.PSMtype = "SideTransverses";
            //if ShellInTankBottomBrkZone, it's a bottom zone
            else if (position == MEnumLevel1.ShellInTankBottomBrkZone || position == MEnumLevel1.ShellInSlopBottomBrkZone)
                rulesByART.PSMtype = "DoubleBottomFloorsAndGirders";
            else
                throw new Exception("Position code not implemented.");

            rulesByART.isTanker = theShip.ApplicableRules.IsTanker;
            rulesByART.isExternal = compartment.IsExternal;
            rulesByART.loadType = compLoadType;
            rulesByART.dynamic = isDynamic;
            rulesByART.condition = condition;
            rulesByART.scenario = scenario;
            rulesByART.Tlc = Tlc;
            rulesByART.Tsc = Tsc;
            rulesByART.hasCLBHD = hasCLBHD;
            // Each output is converted from dynamic when it is assigned, so a value of a
            // mismatched type throws at run time.
            draught = rulesByART.draught;
            subtractPex = rulesByART.subtractPex;
            designLoadSet = rulesByART.designLoadSet;
        }
    }
}
