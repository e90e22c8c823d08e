/*
 * Builds the dynamic buckling-stiffener input object that the prescriptive rule client uses,
 * filled from one stiffener entry and its prescriptive stiffener component. Support type and span
 * come from whether the stiffener is a buckling stiffener and from the transverse flag. The
 * client's rule objects l_eff_OK, b_eff_1_sc_OK and SafetyFactor_OK supply effective length,
 * effective width and the safety factor. Geometry, scaled section areas, yields, stresses and a
 * section modulus chosen by buckling mode are then copied in.
 */
using System;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleLibrary
{
    public partial class StiffenerActualPropertiesOBBEBEX
    {
        /// <summary>
        /// Cross Section stiffeners
        /// </summary>
        /// <param name="client"></param>
        /// <param name="stiffen"></param>
        /// <param name="isTransverse"></param>
        /// <param name="isPlateIndused"></param>
        /// <returns></returns>
        private dynamic SetUpBucklingStiffener(IRuleCalculationsClient client, GALDALOR.Commons.Plugin.Interfaces.RuleLibrary.IStiffenerActualPropertiesEntry stiffen, bool isTransverse, bool isPlateIndused)
        {
            // Precondition: stiffen.PrStiffener must be a PrStiffener that also casts to
            // PrGeneralStiffener, since later lines cast it and read its members.
            Hull.PrescriptiveCalcComponent.PrStiffener res = stiffen.PrStiffener as Hull.PrescriptiveCalcComponent.PrStiffener;

            dynamic dynRes = client.PrescriptiveClient.Classes.IBucklingStiffener();
            // The placeholder 0.0 is replaced in both branches of the support-type check below.
            dynRes.l_stf = 0.0;//set later!
            dynRes.stiffCategory = client.PrescriptiveClient.Enums.EnumStiffenerCategory.Longitudinal;

            // The plate-induced or stiffener-induced mode set here also decides which section
            // modulus is copied into Z further down.
            if (isPlateIndused)
                dynRes.bucklingMode = client.PrescriptiveClient.Enums.EnumStiffenerBucklingMode.PI;
            else
                dynRes.bucklingMode = client.PrescriptiveClient.Enums.EnumStiffenerBucklingMode.SI;

            dynRes.profileType = ((Hull.PrescriptiveCalcComponent.PrGeneralStiffener)res).StiffenerType;

            // Buckling stiffeners are simply supported and use stiffen.Span when transverse,
            // otherwise the web spacing. All other stiffeners are fixed-fixed and use the web
            // spacing whatever isTransverse is.
            if (res.Stiffener.IsBucklingStiffener)
            {
                dynRes.endConstraint = client.PrescriptiveClient.Enums.EnumStiffenerEndSupport.Simply;
                if (isTransverse == false)
                    dynRes.l_stf = res.WebSpacing;
                else
                    dynRes.l_stf = stiffen.Span;
            }
            else
            {
                dynRes.endConstraint = client.PrescriptiveClient.Enums.EnumStiffenerEndSupport.FixedFixed;
                dynRes.l_stf = res.WebSpacing;
            }



            // Inputs must be assigned on the rule object before l_eff is read, because the read
            // takes them as its arguments.
            dynamic l_eff_OK = client.PrescriptiveClient.Rules.l_eff_OK;
            l_eff_OK.l_stf = dynRes.l_stf;
            l_eff_OK.endConstraint = dynRes.endConstraint;
            dynRes.l_eff = l_eff_OK.l_eff;
            dynRes.b_eff = ((Hull.PrescriptiveCalcComponent.PrGeneralStiffener)res).PlateEffectiveWidth;

            Hull.PrescriptiveCalcComponent.PrEPP tps_EPP, bkt_EPP;
            res.GetAttachedEPPs(out tps_EPP, out bkt_EPP);

            // All three spacings get the same value, so the neighbouring spacings are treated as
            // equal to this stiffener's spacing.
            dynamic b_eff_1_sc_OK = client.PrescriptiveClient.Rules.b_eff_1_sc_OK;
            b_eff_1_sc_OK.C_x1 = stiffen.C_x1;
            b_eff_1_sc_OK.C_x2 = stiffen.C_x2;
            b_eff_1_sc_OK.spacing = ((Hull.PrescriptiveCalcComponent.PrGeneralStiffener)res).Spacing;
            b_eff_1_sc_OK.spacing1 = ((Hull.PrescriptiveCalcComponent.PrGeneralStiffener)res).Spacing;
            b_eff_1_sc_OK.spacing2 = ((Hull.PrescriptiveCalcComponent.PrGeneralStiffener)res).Spacing;
            b_eff_1_sc_OK.sigma_x  = stiffen.sigma_x;

            dynRes.b_eff_1 = b_eff_1_sc_OK.b_eff_1;

            dynRes.h_w = stiffen.h; //only for web spacing!
            dynRes.b_f = stiffen.bf;//only for web spacing!
            dynRes.t_f = stiffen.tf;

            dynRes.t_w = stiffen.tw;
            dynRes.t_w_red = stiffen.tw;

            dynRes.P = stiffen.p_tot;
            dynRes.E = stiffen.E;
            dynRes.nu = 0.3;
            dynRes.I = stiffen.SectionPropertiesNet.NetMomentOfInertiaNAParallelToPlateEffectiveWidth;
            // Net areas are scaled by 100, and the flange area is total minus web. For example,
            // net area 30 and web area 18 give A_w = 1800, A_f = 1200 and A_s = 3000.
            dynRes.A_w = 100.0 * stiffen.SectionPropertiesNet.NetWebArea;
            dynRes.A_f = 100.0 * (stiffen.SectionPropertiesNet.NetArea - stiffen.SectionPropertiesNet.NetWebArea);
            dynRes.A_s = 100.0 * stiffen.SectionPropertiesNet.NetArea;
            dynRes.spacPrev = ((Hull.PrescriptiveCalcComponent.PrGeneralStiffener)res).Spacing;
            dynRes.spacNext = ((Hull.PrescriptiveCalcComponent.PrGeneralStiffener)res).Spacing;
            dynRes.spacing = ((Hull.PrescriptiveCalcComponent.PrGeneralStiffener)res).Spacing;


            dynRes.t_p = ((Hull.PrescriptiveCalcComponent.PrGeneralStiffener)res).AttacedPlating.NetThickness;
            dynRes.R_eH_stiff = ((Hull.PrescriptiveCalcComponent.PrGeneralStiffener)res).Yield;
            // With both attached EPPs present, the plate yield is their mean; 315 and 235 give
            // 275. With neither present, R_eH_plate is not set here.
            if (tps_EPP != null && bkt_EPP != null)
                dynRes.R_eH_plate = (tps_EPP.Yield + bkt_EPP.Yield) / 2.0;
            else if(tps_EPP != null)
                dynRes.R_eH_plate = tps_EPP.Yield;
            else if (bkt_EPP != null)
                dynRes.R_eH_plate = bkt_EPP.Yield;

            dynRes.sigma_x = stiffen.sigma_x;
            dynRes.sigma_x_cor = stiffen.sigma_x;


            dynRes.psi = 1.0;
            dynRes.sigma_y = stiffen.sigma_y;
            dynRes.sigma_y_cor = stiffen.sigma_y;
            dynRes.tau = stiffen.tau;
 
            dynRes.sigma_x_cor = dynRes.sigma_x;
            dynRes.sigma_y_cor = dynRes.sigma_y;

            dynRes.C_x1 = stiffen.C_x1;
            dynRes.C_x2 = stiffen.C_x2;

            // Required sizes start at zero.
            dynRes.t_f_req = 0.0;
            dynRes.h_w_req = 0.0;

            dynRes.Z_req = 0.0;
            dynRes.t_p_req = 0.0;

            double inv_SafetyFactor = 1.0;

            bool exposedLocalLoads = false;
            bool bulkCarrier          = false;
            // Both flags are passed as false, and the returned value is stored as S.
            client.PrescriptiveClient.Rules.SafetyFactor_OK(exposedLocalLoads, bulkCarrier, out inv_SafetyFactor);
            dynRes.S = inv_SafetyFactor;
            dynRes.exposed_local_loads = exposedLocalLoads;
            dynRes.bulk_carrier_stiffener = bulkCarrier;

            // Plate-induced mode uses the modulus at the bottom of the stiffener;
            // stiffener-induced mode uses the top.
            if (dynRes.bucklingMode == client.PrescriptiveClient.Enums.EnumStiffenerBucklingMode.PI)
                dynRes.Z = stiffen.SectionPropertiesNet.NetSectionModulusBottomOfStiffenerPlateEffectiveWidth;
            else
                dynRes.Z = stiffen.SectionPropertiesNet.NetSectionModulusTopOfStiffenerPlateEffectiveWidth;



            // The neutral axis is shifted by half the plate thickness; an axis at 120 with t_p of
            // 12 gives 126.
            dynRes.w_na = stiffen.SectionPropertiesNet.NetNeutralAxisPlateEffectiveWidth + dynRes.t_p / 2.0;

            // Bulb profiles override b_f and t_f set earlier with the equivalent flange breadth
            // and thickness.
            if (dynRes.profileType == StiffenerTypeEnum.Bulb)
            {
                dynRes.b_f = ((Hull.PrescriptiveCalcComponent.PrGeneralStiffener)res).EquivalentBulbFlangeBreadth;
                dynRes.t_f = ((Hull.PrescriptiveCalcComponent.PrGeneralStiffener)res).EquivalentBulbFlangeThickness;
            }


            // The flag is true if either attached EPP is flagged; a missing EPP counts as not
            // flagged.
            if ((tps_EPP != null && tps_EPP.IsTransFramedEPPofSingleSideBC) || (bkt_EPP != null && bkt_EPP.IsTransFramedEPPofSingleSideBC))
                dynRes.isTransFramedEPPofSingleSideBC = true;
            else
                dynRes.isTransFramedEPPofSingleSideBC = false;

            return dynRes;
        }
    }
}
