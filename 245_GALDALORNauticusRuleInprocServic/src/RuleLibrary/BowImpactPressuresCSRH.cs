/*
 * Computes bow impact pressures for a list of hull points and writes each result back onto its
 * entry. Ship-wide dimensions and draughts are set once on a shared rule-input object. Each
 * point's geometry then overwrites that object's per-point fields inside the loop, and the
 * pressure is read from the rule.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces.RuleLibrary;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.ShipRules.Common.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleLibrary
{
    public class BowImpactPressuresCSRH
    {
        private RuleLibrary _ruleLibrary;

        public BowImpactPressuresCSRH(RuleLibrary ruleLibrary)
        {
            _ruleLibrary = ruleLibrary;
        }

        public void CalculateBowImpactPressures(GALDALOR.ShipRules.Common.RuleInprocClient ruleClient, Nauticus.Hull.Model.Ship ship,
            List<IBowImpactEntry> points)
        {
            RuleCalculationsClientProvider ruleCalcProvider = new RuleCalculationsClientProvider();

            var ruleCalcClient = ruleCalcProvider.GetClient(RuleCategories.CSR_H, ship.ApplicableRules.RuleEdition);
			dynamic classes = ruleClient.Classes.BowImpact();

            classes.Lpp = ship.MainDimensions.Lbp;
            classes.L = ship.MainDimensions.L;
            classes.T_SC = ship.MainDimensions.T; //Draught at Strength Check
            classes.T_bal = ship.GeneralShipData.Tma;  //Draught at Loading Condition
            classes.V = ship.GeneralShipData.V;
            
            dynamic rules = ruleClient.Rules;
            dynamic BIMP = rules.P_BowImpact;
            
            foreach (var iEntry in points)
            {
                // Entries not flagged valid are skipped and keep whatever pressure they already
                // held.
                if (iEntry.IsValidEntry)
                {
                    BowImpactEntry entry = iEntry as BowImpactEntry;
                    classes.xAP = entry.X;
                    // Heights are measured from the scantling draught T; for example, a deck
                    // corner at 20 with T at 12 gives 8.
                    classes.h_fb = entry.DeckCornerZ - ship.MainDimensions.T;     //h_fb Vertical distance from water level to the deck at side
                    classes.h_0 = entry.Z - ship.MainDimensions.T;    //h_0 Can be used to determine optimum waterline of the bow
                    classes.alfa_wl = entry.waterlineAngle;
                    // Converts the impact angle into its complement in degrees, so an impact angle
                    // of 30 gives 60.
                    classes.gamma_wl = 90d - entry.impactAngle;
                    // The filled input object is attached to the rule before P_FB is read, so the
                    // pressure uses this point's values.
                    BIMP.BIMP = classes;
                    double pbi = BIMP.BIMP.P_FB;
                    entry.Pbi = pbi;
                    entry.LoadingConditionName = "";
                }
            }
        }

        #region Internal Methods
        private bool P_FB_bi_OK()
        {
            return true;
        }
        #endregion
	}
}
