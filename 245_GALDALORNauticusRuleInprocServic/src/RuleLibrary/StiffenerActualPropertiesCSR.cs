/*
 * Computes actual stiffener properties for a list of entries by feeding each entry's values into
 * rule parameter objects from the rule client and writing the results back onto that same entry.
 * Net and gross section modulus and net buckling moment of inertia are found for every entry using
 * three parameter objects that are fetched once and reused. A buckling section modulus estimate is
 * built only from the first entry, through a buckling stiffener object and a scripted task model.
 * That one estimate is then written to every entry. A separate method fills each entry's plate
 * effective breadth from span, spacing and net plate thickness.
 */
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Clients;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Commons.Plugin.Interfaces.RuleLibrary;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.RuleInprocService.RuleLibrary
{
    /// <summary>
    /// Holds the rule library passed in at construction; the calculation methods take their rule
    /// client and ship as arguments.
    /// </summary>
    public class StiffenerActualPropertiesCSR
    {
        private RuleLibrary _ruleLibrary;

        public StiffenerActualPropertiesCSR(RuleLibrary ruleLibrary)
        {
            _ruleLibrary = ruleLibrary;
        }

        /// <summary>
        /// Updates each entry in place. The rule calculations client is resolved from the CSR_H
        /// category and the ship's rule edition, and it is used only to build the buckling
        /// stiffener.
        /// </summary>
        public void CalculateStiffenerActualProperties(GALDALOR.ShipRules.Common.RuleInprocClient ruleClient, GALDALOR.Nauticus.Hull.Model.Ship ship, List<IStiffenerActualPropertiesEntry> stiffenerProps)
        {
            var client = new RuleCalculationsClientProvider().GetClient(GALDALOR.Nauticus.Hull.CsisModel.RuleCategories.CSR_H, ship.ApplicableRules.RuleEdition);

            // Each parameter object is fetched once and mutated for every entry, so each input
            // must be assigned again before reading Z or I; otherwise a value from the previous
            // entry would be reused.
            dynamic Z_gr = ruleClient.Rules.GrossElasticSectionModulusOfStiffenerParams;
            dynamic Z_net = ruleClient.Rules.NetElasticSectionModulusOfStiffenerParams;
            dynamic I_act_buc_net = ruleClient.Rules.NetElasticMomentOfInertiaOfStiffenerParams;

            // In report, for any "Collection" output, only the first entry is shown, so the value from this first entry must be set to 0 (default is Double.NaN)
            int stiffFirstIter = 0;

            // Declared outside the loop so that the estimate from the first entry carries over to
            // later entries. It stays 0 if the first entry has no PrStiffener.
            double Z_buc_est = 0;
            foreach (IStiffenerActualPropertiesEntry prop in stiffenerProps)
            {
                Z_net.WebSlopeAngleInDegrees = prop.AnglePlateWebInDegrees;
                Z_net.NetSectionModulusOfStiffenerPerpendicularToAttachedPlate = prop.NetSectionModulusOfStiffenerPerpendicularToAttachedPlate;
                prop.Z_net = Z_net.Z;

                Z_gr.WebSlopeAngleInDegrees = prop.AnglePlateWebInDegrees;
                Z_gr.GrossSectionModulusOfStiffenerPerpendicularToAttachedPlate = prop.GrossSectionModulusOfStiffenerPerpendicularToAttachedPlate;
                prop.Z_gr = Z_gr.Z;

                I_act_buc_net.WebSlopeAngleInDegrees = prop.AnglePlateWebInDegrees;
                I_act_buc_net.NetMomentOfInertiaNAParallelToPlateEffectiveWidth = prop.NetMomentOfInertiaNAParallelToPlateEffectiveWidth;
                I_act_buc_net.NetMomentOfInertiaOfStiffenerPerpendicularToAttachedPlate = prop.NetMomentOfInertiaOfStiffenerPerpendicularToAttachedPlate;
                prop.I_act_buc_net = I_act_buc_net.I;

                // only do this for the first IStiffenerActualPropertiesEntry of 'stiffenerProps'
                if (stiffFirstIter == 0)
                {
                    // With isTransverse fixed to false, the setup uses WebSpacing as l_stf in both
                    // end support branches, so the span passed in does not reach l_stf.
                    bool isTransverse = false;

                    double unsup_span = prop.Span;
                    double C_x1 = prop.C_x1;
                    double C_x2 = prop.C_x2;
                    double sigma_x = prop.sigma_x;
                    double sigma_y = prop.sigma_y;
                    double tau = prop.tau;
                    double E = prop.E;
                    double p_tot = prop.p_tot;

                    if (prop.PrStiffener != null)
                    {
                        dynamic stbBuckStiff = SetUpBucklingStiffener(client, prop.PrStiffener as PrStiffener, isTransverse, unsup_span, C_x1, C_x2, sigma_x, sigma_y, tau, p_tot, E, prop.AnglePlateWebInDegrees);

                        double minSectionModulus = 0.0;

                        // After the task model runs, Z is read back from stbBuckStiff. Before the
                        // run, its Z holds the net section modulus at the top of the stiffener set
                        // during setup.
                        object[] bucstifArgs = new object[] { stbBuckStiff, prop.PrStiffener, minSectionModulus };

                        ruleClient.RunTaskModel("Scripting.CCSRHPrescriptive_MinimumSectionModulusBucklingStiffenerTaskModel", bucstifArgs);
                        Z_buc_est = stbBuckStiff.Z;
                    }
                }
                // Every entry receives the same estimate; entries after the first get the first
                // entry's value.
                prop.Z_buc_est = Z_buc_est;
                stiffFirstIter++;
            }
        }


        /// <summary>
        /// Builds and returns a buckling stiffener description. l_stf and endConstraint must be set
        /// before the effective length rule reads them, and the net properties must be computed
        /// before the areas, Z and w_na are derived from them.
        /// </summary>
        private dynamic SetUpBucklingStiffener(IRuleCalculationsClient client, PrStiffener prStiffener, bool isTransverse, double trvSpacing, double C_x1, double C_x2, double sigma_x, double sigma_y, double tau, double p_tot, double E, double anglePlateWebInDegrees)
        {
            dynamic b_buc = client.PrescriptiveClient.Classes.IBucklingStiffener();
            b_buc.l_stf = 0.0;
            b_buc.stiffCategory = client.PrescriptiveClient.Enums.EnumStiffenerCategory.Longitudinal;
            b_buc.bucklingMode = client.PrescriptiveClient.Enums.EnumStiffenerBucklingMode.SI;
            b_buc.profileType = prStiffener.StiffenerType;
            // Buckling stiffeners get simple end support; all others get fixed-fixed support with
            // WebSpacing as length.
            if (prStiffener.Stiffener.IsBucklingStiffener)
            {
                b_buc.endConstraint = client.PrescriptiveClient.Enums.EnumStiffenerEndSupport.Simply;
                if (!isTransverse)
                {
                    b_buc.l_stf = prStiffener.WebSpacing;
                }
                else
                {
                    b_buc.l_stf = trvSpacing;
                }
            }
            else
            {
                b_buc.endConstraint = client.PrescriptiveClient.Enums.EnumStiffenerEndSupport.FixedFixed;
                b_buc.l_stf = prStiffener.WebSpacing;
            }
            // The effective length rule reads l_stf and endConstraint copied from b_buc, and its
            // l_eff result is stored back on b_buc.
            dynamic b_rules_eff = client.PrescriptiveClient.Rules.l_eff_OK;
            b_rules_eff.l_stf = b_buc.l_stf;
            b_rules_eff.endConstraint = b_buc.endConstraint;
            b_buc.l_eff = b_rules_eff.l_eff;
            b_buc.b_eff = prStiffener.PlateEffectiveWidth;
            PrEPP psp_AftEPP, psp_FwdEPP;
            prStiffener.GetAttachedEPPs(out psp_AftEPP, out psp_FwdEPP);
            // The same Spacing is given as spacing, spacing1 and spacing2, so neighbouring
            // spacings are treated as equal.
            dynamic b_rules_eff_1 = client.PrescriptiveClient.Rules.b_eff_1_sc_OK;
            b_rules_eff_1.C_x1 = C_x1;
            b_rules_eff_1.C_x2 = C_x2;
            b_rules_eff_1.spacing = prStiffener.Spacing;
            b_rules_eff_1.spacing1 = prStiffener.Spacing;
            b_rules_eff_1.spacing2 = prStiffener.Spacing;
            b_rules_eff_1.sigma_x = sigma_x;
            b_buc.b_eff_1 = b_rules_eff_1.b_eff_1;
            b_buc.h_w = prStiffener.WebHeight;
            b_buc.b_f = prStiffener.FlangeBreadth;
            b_buc.t_f = prStiffener.FlangeThickness;
            b_buc.t_w = prStiffener.WebThickness;
            b_buc.t_w_red = prStiffener.WebThickness;
            b_buc.P = p_tot;
            b_buc.E = E;
            b_buc.nu = 0.3;

            // b_buc.t_p is set to the plate net thickness here, so these net properties use it.
            b_buc.t_p = prStiffener.PlateNetThickness;
            // The net properties use the plate net thickness, the plate effective width and the
            // web angle.
            dynamic Z_buc_est = prStiffener.GetNetPropertiesWithPlate(b_buc.t_p, b_buc.b_eff, anglePlateWebInDegrees, false);

            // A factor of 100 scales each area; for example, NetWebArea 12.5 gives A_w 1250. A_f
            // is the total minus the web, so NetArea 30 gives A_f 1750.
            b_buc.A_w = 100d * Z_buc_est.NetWebArea; //in mm2
            b_buc.A_f = 100d * (Z_buc_est.NetArea - Z_buc_est.NetWebArea); //in mm2
            b_buc.A_s = 100d * Z_buc_est.NetArea; //in mm2
            b_buc.spacPrev = prStiffener.Spacing;
            b_buc.spacNext = prStiffener.Spacing;
            b_buc.spacing = prStiffener.Spacing;
            // This value is replaced by PlateNetThickness further down, before w_na is computed,
            // so it is not what the returned object holds.
            b_buc.t_p = prStiffener.AttacedPlating.NetThickness;
            b_buc.R_eH_stiff = prStiffener.Yield;
            // Plate yield is the plain mean of the two attached plate panels, e.g. 235 and 315
            // give 275. When only one attached panel exists, its yield is used alone.
            b_buc.R_eH_plate = psp_AftEPP == null ? psp_FwdEPP.Yield : psp_FwdEPP == null ? psp_AftEPP.Yield : (psp_AftEPP.Yield + psp_FwdEPP.Yield) / 2;
            b_buc.sigma_x = sigma_x;
            b_buc.sigma_x_cor = sigma_x;
            b_buc.psi = 1;
            b_buc.sigma_y = sigma_y;
            b_buc.sigma_y_cor = sigma_y;
            b_buc.tau = tau;
            b_buc.sigma_x_cor = b_buc.sigma_x;
            b_buc.sigma_y_cor = b_buc.sigma_y;
            b_buc.C_x1 = C_x1;
            b_buc.C_x2 = C_x2;
            b_buc.t_f_req = 0.0;
            b_buc.h_w_req = 0.0;
            b_buc.Z_req = 0.0;
            b_buc.t_p_req = 0.0;
            double S = 1;
            bool exposed_local_loads = false;
            bool bulk_carrier_stiffener = false;

            // Both flags are passed as false and S, first set to 1, is overwritten through the out
            // argument.
            client.PrescriptiveClient.Rules.SafetyFactor_OK(exposed_local_loads, bulk_carrier_stiffener, out S);
            b_buc.S = S;
            b_buc.exposed_local_loads = exposed_local_loads;
            b_buc.bulk_carrier_stiffener = bulk_carrier_stiffener;
            // The initial Z is the net section modulus at the top of the stiffener, taken from the
            // properties computed above.
            b_buc.Z = Z_buc_est.NetSectionModulusTopOfStiffenerPlateEffectiveWidth;

            b_buc.t_p = prStiffener.PlateNetThickness;
            // The neutral axis is shifted by half the plate thickness; for example, 85 with t_p 12
            // gives 91.
            b_buc.w_na = Z_buc_est.NetNeutralAxisPlateEffectiveWidth + b_buc.t_p / 2d;

            // For bulb profiles, the flange breadth and thickness set earlier are overwritten with
            // the equivalent bulb values.
            if (b_buc.profileType == GALDALOR.Nauticus.Hull.Model.StiffenerTypeEnum.Bulb)
            {
                b_buc.b_f = prStiffener.EquivalentBulbFlangeBreadth;
                b_buc.t_f = prStiffener.EquivalentBulbFlangeThickness;
            }

            // Because && binds tighter than ||, the flag is true when either attached panel exists
            // and is flagged; a missing panel counts as not flagged.
            if (psp_AftEPP != null && psp_AftEPP.IsTransFramedEPPofSingleSideBC || psp_FwdEPP != null && psp_FwdEPP.IsTransFramedEPPofSingleSideBC)
                b_buc.isTransFramedEPPofSingleSideBC = true;
            else
                b_buc.isTransFramedEPPofSingleSideBC = false;
            return b_buc;
        }

        

        /// <summary>
        /// Fills PlateEffectiveBreadth for every entry from one yielding effective breadth rule
        /// object, which is reused across entries.
        /// </summary>
        public void CalculateBEffectiveYielding(GALDALOR.ShipRules.Common.RuleInprocClient ruleClient, GALDALOR.Nauticus.Hull.Model.Ship ship, List<IStiffenerActualPropertiesEntry> stiffenerProps)
        {
            var client = new RuleCalculationsClientProvider().GetClient(GALDALOR.Nauticus.Hull.CsisModel.RuleCategories.CSR_H, ship.ApplicableRules.RuleEdition);
            {
                dynamic b_eff_ye = ruleClient.Rules.b_eff_ye_OK;

                foreach (IStiffenerActualPropertiesEntry prop in stiffenerProps)
                {
                    // Every input is set again for each entry before b_eff is read, so the result
                    // reflects only the current entry's span, spacing and net thickness.
                    b_eff_ye.platingBothSides = true;
                    b_eff_ye.l = prop.Span;
                    b_eff_ye.s = prop.Spacing;
                    b_eff_ye.t_p_net = prop.PlateTNetInMM;
                    prop.PlateEffectiveBreadth = b_eff_ye.b_eff;
                }
            }

        }

    }
}
