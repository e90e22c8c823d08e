/*
 * Computes bow impact pressures and stores them on each bow impact entry. For each valid entry
 * that the applicability rule does not reject, the code sets the point's position and angles on
 * one dynamic rule object. It then evaluates that rule under every bow impact loading condition
 * and keeps the result with the largest magnitude. The same rule object is reused for all points
 * and conditions, so an input keeps its value until it is assigned again.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;
using GALDALOR.ShipRules.Common.Clients;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.RuleInprocService.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.RuleLibrary;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CommonModels;

namespace GALDALOR.Nauticus.RuleInprocService.RuleLibrary
{
    public class BowImpactPressuresOBBEBEX
    {
        private RuleLibrary _ruleLibrary;
        public BowImpactPressuresOBBEBEX(RuleLibrary ruleLibrary)
        {
            this._ruleLibrary = ruleLibrary;
        }

        

        /// <summary>
        /// Results are written into the entries in points rather than returned. A valid entry must
        /// be a BowImpactEntry, otherwise bowPoint is null and the first member access on it
        /// throws. Entries that are skipped keep the values they already had.
        /// </summary>
        public void CalculateBowImpactPressures(RuleInprocClient ruleClient, Ship ship, List<IBowImpactEntry> points)
        {
            dynamic client = new RuleCalculationsClientProvider().GetClient(RuleCategories.GALRETO, ship.ApplicableRules.RuleEdition);
            var bowImpactGeometry = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>().GetBowImpactGeometry();
            var Lbp = ship.MainDimensions.Lbp;
            var L = ship.MainDimensions.L;
            var LppLocal = ship.MainDimensions.Lbp;
            var LLocal = ship.MainDimensions.L;

            dynamic HSRComm = RuleInterfaceHelperOBBEBEX.GetHSRCommon(ruleClient);
            dynamic HSRassessment = RuleInterfaceHelperOBBEBEX.Getassessment(ruleClient);
            dynamic rules = ruleClient.Rules.P_FB_bi_OK;
            // These inputs are set once before the loop and apply to every point.
            rules.ship = ship;


            rules.HSRCommon = HSRComm;
            rules.assessment = HSRassessment;
            rules.isBowDoor = false;

            List<double> Results = new List<double>();
            foreach (var point in points)
            {
                if (point.IsValidEntry)
                {
                    var bowPoint = point as BowImpactEntry;
                    //isBowImpactApplicable
                    dynamic bowImpactApplicable = ruleClient.Rules.isBowImpactApplicable;
                    bowImpactApplicable.ship = ship;
                    // The rule takes the position in millimetres, so 12.5 m becomes 12500.
                    bowImpactApplicable.XPositionInmm = point.X * 1000.0;
                    // A point is skipped only when the rule returns exactly false.
                    if (!(bowImpactApplicable.RuleReturnValue == false))
                    {
                        var Y_FB = bowImpactGeometry.GetYFromXZ(bowPoint.X, bowPoint.DeckCornerZ, bowPoint.DeckCornerY);
                        dynamic HSRDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(ruleClient, Y_FB, bowPoint.DeckCornerZ);
                        rules.HSRDesignLoads = HSRDesignLoads;

                        rules.x_dist = bowPoint.X * 1000.0;
                        rules.z_pos = bowPoint.Z;
                        rules.alpha = bowPoint.impactAngle;
                        rules.beta = bowPoint.waterlineAngle;

                        // If every condition gives 0, or there are no conditions, Pbi stays 0 and
                        // the coefficient fields are left unchanged.
                        double Pbi = 0;

                        foreach (DNVRV5LoadingCondition condition in ship.Loads.DNVRV5Prescriptive.LoadingConditionsBowImpact)
                        {
                            // The waterline breadth is twice the half-breadth at the condition's
                            // mid draught, so a half-breadth of 8.2 gives 16.4.
                            double B_Waterline = bowImpactGeometry.GetYFromXZ(bowPoint.X, condition.TlcMid, bowPoint.DeckCornerY) * 2.0;
                            dynamic rlsdef = RuleInterfaceHelperOBBEBEX.Getrlsdef(ruleClient, condition, B_Waterline);
                            rules.rlsdef = rlsdef;
                            double P_FB = rules.P_FB;
                            // Values are compared by magnitude but stored with their sign, so -120
                            // replaces 100. Because the test is strict, a tie keeps the earlier
                            // condition.
                            if (Math.Abs(P_FB) > Math.Abs(Pbi))
                            {
                                bowPoint.B_Waterline = B_Waterline;
                                Pbi = P_FB;
                                // The coefficients are read right after evaluating P_FB, so they
                                // belong to the same condition as the stored pressure.
                                bowPoint.C_f = rules.C_f;
                                bowPoint.h_0 = rules.h_0;
                                bowPoint.C = rules.C;
                                bowPoint.LoadingConditionName = condition.Name;
                            }
                        }
                        bowPoint.Pbi = Pbi;
                    }
                }
            }
        }

        bool P_FB_bi_OK()
        {
            return true;
        }

    }
}
