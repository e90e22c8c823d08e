/*
 * Gets the tanker design load set for a primary supporting member by setting inputs on a dynamic
 * rule object from the rule client, then reading back the draught, whether to subtract Pex, and
 * the load set name.
 */
using System;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CsisModel.Enums.MEnumLevel1;
 #nullable disable
namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        /// <summary>
        /// Any position other than side transverses or double bottom floors and girders throws
        /// before the rule object is filled.
        /// </summary>
        private void getDesignLoadSetForPSMForTankerRule(
          Ship theShip,
          CSRHLoadScenarioEnum scenario,
          LoadingTypeEnum condition,
          CSRHCompartmentData compartment,
          CompLoadTypeEnum compLoadType,
          MEnumLevel1 position,
          bool isDynamic,
          double Tlc,
          double Tsc,
          bool hasCLBHD,
          out double draught,
          out bool subtractPex,
          out string designLoadSet)
        {
            dynamic rules = _ruleClient.Rules.DesignLoadSetForPSM_Tanker_OK;
            // Each position has two enum spellings, and both map to the same PSM type string.
            if (position == MEnumLevel1.SIDE_TRANSVERSES || position == MEnumLevel1.SIDE___TRANSVERSES)
                rules.PSMtype = "SideTransverses";
            else if (position == MEnumLevel1.DOUBLE_BOTTOM_FLOORS_AND_GIRDERS ||
                     position == MEnumLevel1.DOUBLE_BOTTOM_FLOORS___GIRDERS)
                rules.PSMtype = "DoubleBottomFloorsAndGirders";
            else
                throw new Exception("Position code not implemented.");
            //Fill properties
            rules.isTanker = theShip.ApplicableRules.IsTanker;
            rules.isExternal = compartment.IsExternal;
            rules.loadType = compLoadType;
            rules.dynamic = isDynamic;
            rules.condition = condition;
            rules.scenario = scenario;
            rules.Tlc = Tlc;
            rules.Tsc = Tsc;
            rules.hasCLBHD = hasCLBHD;
            // Outputs are read only after every input is set; the dynamic casts are resolved at
            // run time and fail there if the rule returns an incompatible value.
            draught = (double) rules.draught;
            subtractPex = (bool) rules.subtractPex;
            designLoadSet = (string) rules.designLoadSet;
        }
    }
}
