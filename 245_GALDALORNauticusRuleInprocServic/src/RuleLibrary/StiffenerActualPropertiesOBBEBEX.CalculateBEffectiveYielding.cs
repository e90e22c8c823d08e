/*
 * Computes the effective plate breadth for each stiffener entry by loading its span, spacing and
 * net plate thickness into one rule object from the rule client and storing that object's b_eff
 * result on the entry.
 */
using GALDALOR.Commons.Plugin.Interfaces.RuleLibrary;
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.RuleInprocService.RuleLibrary
{
    public partial class StiffenerActualPropertiesOBBEBEX
    {
        void Get_Cx1_b1(PrEPP prEPP1)
        {
            foreach (GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.PrBucklingResult que in prEPP1.BucklingResults)
            {

            }
        }

        public void CalculateBEffectiveYielding(GALDALOR.ShipRules.Common.RuleInprocClient ruleClient, GALDALOR.Nauticus.Hull.Model.Ship ship, List<IStiffenerActualPropertiesEntry> stiffenerProps)
        {

            var clientClient = new GALDALOR.ShipRules.Common.Clients.RuleCalculationsClientProvider().GetClient(RuleCategories.GALRETO, ship.ApplicableRules.RuleEdition);

            // One rule object serves all entries, so every input is reassigned on each pass before
            // the result is read.
            var rules = ruleClient.Rules.b_eff_ye_OK;


            foreach (var entry in stiffenerProps)
            {

                rules.platingBothSides = true;

                rules.l = entry.Span;
                rules.s = entry.Spacing;
                rules.t_p_net = entry.PlateTNetInMM;


                // Read only after span, spacing and net thickness for this entry are set, so the
                // value corresponds to the current entry.
                entry.PlateEffectiveBreadth = rules.b_eff;

            }

        }
    }
}
