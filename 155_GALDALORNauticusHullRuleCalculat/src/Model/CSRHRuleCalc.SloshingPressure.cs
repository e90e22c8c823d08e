/*
 * Works out rule values by writing inputs into dynamic rule objects taken from `_ruleClient.Rules`
 * and reading the results back from them. One method chooses a design load set and the
 * `subtractPex` flag for a compartment. Another combines minimum, longitudinal, transverse and
 * web-frame sloshing pressures into one total, using the `f_slh` coefficient helper. Every rule
 * object gets all of its inputs first, and only then are its outputs read.
 */
using System;
using System.Linq;
using System.Windows;

using log4net;

using GALDALOR.Nauticus.Hull.RuleCalculator.Model;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {       
        #region Bulk Carrier Rules Scantling
        /// <summary>
        /// Get Design Load Set for PSM for Bulker Rule
        /// </summary>
        /// <param name="theShip"></param>
        /// <param name="scenario"></param>
        /// <param name="compartment"></param>
        /// <param name="compLoadType"></param>
        /// <param name="isDynamic"></param>
        /// <param name="condition"></param>
        /// <param name="subtractPex"></param>
        /// <param name="designLoadSet"></param>
        private void getDesignLoadSetForPSMForBulkerRule(Ship theShip, CSRHLoadScenarioEnum scenario, CSRHCompartmentData compartment, CompLoadTypeEnum compLoadType, bool isDynamic, LoadingTypeEnum condition,
            out Boolean subtractPex, out String designLoadSet)
        {
            // The rule object is filled property by property below, and its `subtractPex` and
            // `designLoadSet` results are read only after every input has been set.
            dynamic usedObject = _ruleClient.Rules.DesignLoadSetForPSM_Bulker_OK;
            bool isCompartmentNotCarryingLiquids = false;
            // These tank types are marked as not carrying liquids no matter how the compartment is
            // loaded.
            if (compartment.Type == CSRCompartmentTypeEnum.DoubleBottomDoubleSide ||
                compartment.Type == CSRCompartmentTypeEnum.DoubleBottomWingTank ||
                compartment.Type == CSRCompartmentTypeEnum.TopSiteTank ||
                compartment.Type == CSRCompartmentTypeEnum.HopperTank ||
                compartment.Type == CSRCompartmentTypeEnum.BilgeTank)
            {
                isCompartmentNotCarryingLiquids = true;
            }
            else if (compartment.Type == CSRCompartmentTypeEnum.CargoHold && 
                !compartment.IsCargoHoldWithWaterBallastLoad("prescriptive"))
            {
                // A cargo hold is marked as not carrying liquids only when it has no water ballast
                // load under the "prescriptive" check.
                isCompartmentNotCarryingLiquids = true;
            }
            usedObject.compType = compartment.Type;
            usedObject.scenario = scenario;
            usedObject.isBulker = theShip.ApplicableRules.IsBulkCarrier;
            usedObject.isExternal = compartment.IsExternal;
            usedObject.loadType = compLoadType;
            usedObject.dynamic = isDynamic;
            usedObject.condition = condition;
            usedObject.isCompartmentNotCarryingLiquids = isCompartmentNotCarryingLiquids;
            // The raw ballast status goes to the rule separately from the combined flag, so the
            // rule gets both pieces of information.
            usedObject.isCargoHoldWithWaterBallastLoad = compartment.IsCargoHoldWithWaterBallastLoad("prescriptive");

            subtractPex = usedObject.subtractPex;
            designLoadSet = usedObject.designLoadSet;
        }

        #endregion

        #region Sloshing Pressure
        /// <summary>
        /// Calculate value for sloshing pressures
        /// p_tot = max(P_slh_min, max(P_slh_lng, P_slh_t, P_slh_wf))
        /// </summary>
        /// <param name="theShip"></param>
        /// <param name="loadingCondition"></param>
        /// <param name="compartment"></param>
        /// <param name="isCompartmentBoundary"></param>
        /// <param name="frameNo"></param>
        /// <param name="position"></param>
        /// <param name="girder"></param>
        /// <param name="doNotCalcSloshLong"></param>
        /// <param name="doNotCalcSloshTrans"></param>
        /// <param name="slosh_BreadthStringerGirder"></param>
        /// <param name="slosh_GirderDistFromDeck"></param>
        /// <param name="slosh_DistFromLongBhd"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        /// <param name="p_tot"></param>
        private void SloshingPressure(Ship theShip, CSRHLoadingCondition loadingCondition, CSRHCompartmentData compartment, Boolean isCompartmentBoundary, String frameNo,
           MEnumLevel1 position, MEnumLevel2 girder, Boolean doNotCalcSloshLong, Boolean doNotCalcSloshTrans,
           double slosh_BreadthStringerGirder, double slosh_GirderDistFromDeck, double slosh_DistFromLongBhd, double y, double z, out Double p_tot)
        {
            // The total starts at zero, and a cargo hold leaves through the early return with that
            // zero rather than with the sloshing minimum.
            p_tot = 0.0;
            if (compartment.Type == CSRCompartmentTypeEnum.CargoHold)
            {
                return;
            }
            
            Double xaft_comp, xfwd_comp;
            compartment.GetTransverseBulkheadPositions(out xaft_comp, out xfwd_comp);

            // `FillingHeightSloshing` becomes `h_fill` for the coefficient. The long and trans
            // pressures start at zero, so a branch that is skipped adds nothing to the final
            // maximum.
            Double lsl_x = 0.0, lsl_y = 0.0, b_eff = compartment.FillingHeightSloshing, h_max = compartment.MaximumTankHeight, P_sld_long = 0, P_sld_trans = 0;
            Double f_slh;
            f_slh_OK(b_eff, h_max, out f_slh);
            Double p_slh_min;
            // The lower bound of the result depends on whether the compartment is of cellular
            // construction.
            P_slh_min_OK(compartment.IsCellularConstruction, out p_slh_min);

            // The frame position is divided by 1000 before the area checks, and `xLtrim` is
            // multiplied by 1000 to get back to the same scale.
            Double xf = theShip.FrameTable.GetPosOfFrameNo(frameNo);

            /* Calculate longitudinal sloshing pressure */
            double P_sld_wf = 0.0;
            var xLtrim = 0.0;
            // Longitudinal sloshing counts only when the point is inside the area, `lsl_x` is at
            // least 0.03 L, and the caller has not turned it off. For example, with L = 200,
            // `lsl_x` must be at least 6.
            if (compartment.IsPositionInLongitudinalSloshingPressureArea(xf / 1000.0, z / 1000.0, out lsl_x, out xLtrim)
                && lsl_x >= (0.03 * theShip.MainDimensions.L)
                && !doNotCalcSloshLong)
            {
                // This is the distance along the ship from the frame to `xLtrim`. For example, xf
                // = 50000 and `xLtrim` = 48.5 give 1500.
                var distCal = Math.Abs(xf - xLtrim * 1000.0);

                // Plating members such as bulkheads, decks, sides and tank boundaries get the full
                // longitudinal pressure.
                if (IsTransverseBulkhead(position, girder) || IsTransverseWashBulkhead(position, girder) ||
                    IsLowerStoolTransverseBhd(position, girder) ||IsUpperStoolTransverseBhd(position, girder) ||
                    IsLongitudinalBulkhead(position, girder) ||IsLongitudinalWashBulkhead(position, girder) ||
                    IsTopSideTankBottom(position, girder) ||IsInnerSide(position, girder) ||IsHopperTankTop(position, girder) ||IsLowerStoolLongitudinalBhd(position, girder) ||IsUpperStoolLongitudinalBhd(position, girder) ||IsDeck(position, girder) ||IsBilge(position, girder) ||IsSide(position, girder) ||IsSheerStrake(position, girder))
                {
                    P_slh_lng_OK(compartment.DensitySloshing, lsl_x, f_slh, theShip.MainDimensions.L, out P_sld_long);
                }
                else if (IsStringerOnTransverseBulkhead(position, girder))
                {    
                    P_slh_lng_OK(compartment.DensitySloshing, lsl_x, f_slh, theShip.MainDimensions.L, out P_sld_long);
                    // A stringer on a transverse bulkhead gets a value interpolated between the
                    // full pressure at 0 and half of it at `slosh_BreadthStringerGirder`, with
                    // `distCal` as the argument.
                    InterpolateValue_OK(0, slosh_BreadthStringerGirder, P_sld_long, 0.5 * P_sld_long, distCal, out P_sld_long);
                }
                else if (IsTransverseWebFrame(position, girder))
                {
                    Double P_slh_lng;
                    P_slh_lng_OK(compartment.DensitySloshing, lsl_x, f_slh, theShip.MainDimensions.L, out P_slh_lng);
                    // For a transverse web frame, the result goes into `P_sld_wf` and not into
                    // `P_sld_long`, so it enters the final maximum as its own term. The distance
                    // is divided by 1000 first.
                    P_slh_wf_OK(P_slh_lng, distCal / 1000.0, lsl_x, out P_sld_wf);
                    // The web-frame pressure is then cut down from full toward half, with
                    // `slosh_GirderDistFromDeck` as the interpolation argument.
                    InterpolateValue_OK(0, slosh_BreadthStringerGirder, P_sld_wf, 0.5 * P_sld_wf, slosh_GirderDistFromDeck, out P_sld_wf);
                }
            }

            // Transverse sloshing counts only when the point is inside the transverse area,
            // `lsl_y` is at least 0.32 B, and it has not been turned off. For example, with B =
            // 40, `lsl_y` must be at least 12.8.
            var p_slh_lcg = 0.0;
            /* Calculate transverse sloshing pressure */
            if (compartment.IsPositionInTransverseSloshingPressureArea(xf / 1000.0, y / 1000.0, z / 1000.0, out lsl_y, out p_slh_lcg)
                && lsl_y >= (0.32 * theShip.MainDimensions.B)
                && !doNotCalcSloshTrans)
            {
                if (IsTransverseBulkhead(position, girder) || IsTransverseWashBulkhead(position, girder) ||
                    IsLowerStoolTransverseBhd(position, girder) || IsUpperStoolTransverseBhd(position, girder) ||
                    IsLongitudinalBulkhead(position, girder) || IsLongitudinalWashBulkhead(position, girder) ||
                    IsTopSideTankBottom(position, girder) || IsInnerSide(position, girder) || IsHopperTankTop(position, girder) ||
                    IsLowerStoolLongitudinalBhd(position, girder) || IsUpperStoolLongitudinalBhd(position, girder) || IsDeck(position, girder) ||
                    IsBilge(position, girder) || IsSide(position, girder) || IsSheerStrake(position, girder))
                {
                    // Unlike the longitudinal pressure, the transverse pressure also depends on
                    // the GM of the loading condition.
                    P_slh_t_OK(compartment.DensitySloshing, f_slh, lsl_y, theShip.MainDimensions.B, loadingCondition.GM, out P_sld_trans);
                }
                else if (IsStringerOnLongitudinalBulkhead(position, girder))
                {
                    P_slh_t_OK(compartment.DensitySloshing, f_slh, lsl_y, theShip.MainDimensions.B, loadingCondition.GM, out P_sld_trans);
                    // A stringer on a longitudinal bulkhead is interpolated from full to half
                    // pressure, using its distance from the longitudinal bulkhead.
                    InterpolateValue_OK(0, slosh_BreadthStringerGirder, P_sld_trans, 0.5 * P_sld_trans, slosh_DistFromLongBhd, out P_sld_trans);
                }
                else if (IsLongitudinalDeckGirder(position, girder))
                {
                    P_slh_t_OK(compartment.DensitySloshing, f_slh, lsl_y, theShip.MainDimensions.B, loadingCondition.GM, out P_sld_trans);
                    Double P_slh_grd;
                    // For a longitudinal deck girder, the transverse pressure and the distance
                    // divided by 1000 give a girder value, which then takes the place of the
                    // transverse pressure.
                    P_slh_grd_OK(P_sld_trans, slosh_DistFromLongBhd / 1000.0, lsl_y, out P_slh_grd);
                    P_sld_trans = P_slh_grd;
                }
            }
            
            /* Select relevant sloshing pressure */
            p_tot = Math.Max(p_slh_min, Math.Max(P_sld_long, P_sld_trans));
            // The result is the largest of the minimum, longitudinal, transverse and web-frame
            // values. For example, 20, 15, 30 and 25 give 30.
            p_tot = Math.Max(p_tot, P_sld_wf);
        }

        /// <summary>
        /// Calc f_slh value:
        /// Calc f_slh Coefficient for longitudinal and transverse sloshing pressures
        /// </summary>
        /// <param name="h_fill"></param>
        /// <param name="h_max"></param>
        /// <param name="f_slh"></param>
        private void f_slh_OK(double h_fill, double h_max, out double f_slh)
        {
            // The filling height and the maximum tank height go into the `f_slh_OK` rule object,
            // and the coefficient it produces is read back. This coefficient scales both the
            // longitudinal and the transverse sloshing pressures.
            dynamic usedObject = _ruleClient.Rules.f_slh_OK;
            usedObject.h_fill = h_fill;
            usedObject.h_max = h_max;

            f_slh = usedObject.f_slh;
        }
        #endregion
    }
}
