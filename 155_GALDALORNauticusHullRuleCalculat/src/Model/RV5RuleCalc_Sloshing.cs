using System;
using System.Linq;

using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
     public partial class RV5RuleCalc : CommonRuleCalc
     {
        /// <summary>
        /// Lateral pressure on the side of the superstructure for the given loading condition.
        /// </summary>
        public double CalculateSuperstructureSidePressureForLoadingCondition(Ship theShip, DNVRV5LoadingCondition loadingCondition, string frameNo, double z)
        {
            // The rule-service object is shared, so every input must be set before pSI is read or
            // values from the previous call would be used.
            var superstructureSidePressure = _ruleClient.Rules.pSI_LateralPressureForSideOfSupestructure_OK;
            superstructureSidePressure.shipHM = theShip;
            // The frame position is read in mm and the rule service takes x in metres.
            superstructureSidePressure.x_dist = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000.0;
            superstructureSidePressure.zl = z;
            superstructureSidePressure.HSRCommon = GetHSRCommon();
            // Design loads with every option off, since only the loading condition's own draught
            // enters the superstructure pressure.
            superstructureSidePressure.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);
            // Static plus dynamic scenario at the mid draught of the condition; no load case
            // applies to superstructure sides.
            superstructureSidePressure.rlsdef = GetRLSDEF(null, loadingCondition, CSRHLoadCaseEnum.NotApplicable, CSRHLoadScenarioEnum.StaticPlusDynamic, loadingCondition.TlcMid);
            superstructureSidePressure.isFEA = false;
            return superstructureSidePressure.pSI;
        }

        /// <summary>
        /// Equation No.: 2012.1.3.2-1 page: 5
        /// </summary>
        private void SloshingPressure
        (
            Ship theShip,
            DNVRV5LoadingCondition loadingCondition,
            DNVRV5CompartmentData compartment, // sloshing input (compartment level)
            bool isCompartmentBoundary,
            string frameNo,
            MEnumLevel1 position, // sloshing input (component level)
            MEnumLevel2 girder,
            bool doNotCalcSloshLong,  // sloshing input (longituindal sloshing calculation is turned off)
            bool doNotCalcSloshTrans, // sloshing input (Transverse sloshing calculation is turned off)
            double slosh_BreadthStringerGirder, // sloshing input (component level)
            double slosh_GirderDistFromDeck, // sloshing input (component level)
            double slosh_DistFromLongBhd, // sloshing input (component level)
            double y,
            double z,
            out double p_tot // (plate and stiffener input at component level)
        )
        {
            // Initialize output variables
            p_tot = 0;
             
            // If compartment type is dry space then return
            if (compartment.Type == CSRCompartmentTypeEnum.DrySpace)         
                return;

            // Set local variables
            double y_slh = 0;           // distance used for lengthwise sloshing
            // Set by the transverse area check; both distances stay zero when the position lies
            // outside the sloshing area.
            double x_slh = 0;           // distance used for transverse sloshing

            double h_fill = compartment.FillingHeightSloshing;    // filling height of tank in m, but not more than the maximum tank height
            double h_max = compartment.MaximumTankHeight;        // maximum allowed tank height in m, at the relevant position under consideration
            
            // Get sloshing scaling factor
            //
            double f_slh;
            // The scaling factor depends on how full the tank is relative to its maximum height
            // and scales both the lengthwise and transverse pressures.
            f_slh_OK(h_fill, h_max, out f_slh);           // 3.4.1 - calculation of f_slh

            // ************************************************
            // Calculate sloshing pressure
            //
            double P_slh_min;
            // Minimum pressure acts as the floor for the result even when neither sloshing
            // direction applies.
            P_slh_min_OK(compartment, out P_slh_min);

            double p_slh_lng = 0.0;     // local sloshing pressure due to lengthwise sloshing
            double p_slh_wf = 0.0;      // local sloshing pressure due to sloshing in hopper transverse web frame in forward or afterward of the except internal boundaries of tanks 
            double p_slh_t = 0.0;       // local sloshing pressure due to transverse sloshing (top side tank bottom, inner side bulkhead,hopper tank top, deck, Bilge, side)
            double p_slh_grd = 0.0;     // local sloshing pressure at longitudinal deck girder at column and deck

            // Frame position in mm, the unit used by the frame table.
            double x = theShip.FrameTable.GetPosOfFrameNo(frameNo);

            // LONGITUDINAL SLOSHING CALCULATION    ( 2012.1.3.2-2 page: 5)
            //
            double x_slh_right = 0;

            // Lengthwise sloshing counts only when the tank length y_slh is at least 0.03 L; with
            // L = 200 m a tank shorter than 6 m gets no lengthwise pressure. Frame position and z
            // are in mm and are divided by 1000 to give metres.
            if (compartment.IsPositionInLongitudinalSloshingPressureArea(x / 1000, z / 1000, out y_slh, out x_slh_right) && y_slh >= (0.03 * theShip.MainDimensions.L))
            {
                // Distance from the frame to the right end of the sloshing area, in mm, since
                // x_slh_right is returned in metres.
                double x_dist_abs = Math.Abs(x - (x_slh_right*1000));

                if ((IsTransverseBulkhead(position, girder))
                    || (IsTransverseWashBulkhead(position, girder))
                    || (IsLowerStoolTransverseBhd(position, girder))
                    || (IsUpperStoolTransverseBhd(position, girder))
                    || (IsLongitudinalBulkhead(position, girder))
                    || (IsLongitudinalWashBulkhead(position, girder))
                    || (IsTopSideTankBottom(position, girder))
                    || (IsInnerSide(position, girder))
                    || (IsHopperTankTop(position, girder))
                    || (IsLowerStoolLongitudinalBhd(position, girder))
                    || (IsUpperStoolLongitudinalBhd(position, girder))
                    || (IsDeck(position, girder))
                    || (IsBilge(position, girder))
                    || (IsSide(position, girder))
                    || (IsSheerStrake(position, girder)))
                {
                    P_slh_lng_OK(compartment.DensitySloshing, y_slh, f_slh, theShip.MainDimensions.L, out p_slh_lng);
                }
                else if (IsStringerOnTransverseBulkhead(position, girder))
                {
                    P_slh_lng_OK(compartment.DensitySloshing, y_slh, f_slh, theShip.MainDimensions.L, out p_slh_lng);
                    // Stringer pressure falls linearly from the full value at distance 0 to half
                    // of it at the stringer breadth; e.g. 100 kN/m2 becomes 75 at half the
                    // breadth.
                    InterpolateValue_OK(0, slosh_BreadthStringerGirder, p_slh_lng, (0.5 * p_slh_lng), x_dist_abs, out p_slh_lng);
                }
                else if (IsTransverseWebFrame(position, girder))  // Web frame of Deck , Bilge , Side, Hopper
                {
                    double p_slh_lng_OK;
                    P_slh_lng_OK(compartment.DensitySloshing, y_slh, f_slh, theShip.MainDimensions.L, out p_slh_lng_OK);
                    // The web-frame pressure is built from the lengthwise pressure, which is kept
                    // in its own variable so p_slh_lng stays zero for web frames and only p_slh_wf
                    // adds to the total.
                    P_slh_wf_OK(p_slh_lng_OK, x_dist_abs / 1000, y_slh, out p_slh_wf);  // GALRETO 3.2.3 Formula (5)
                    // Halved over the stringer breadth according to the girder's distance from the
                    // deck.
                    InterpolateValue_OK(0, slosh_BreadthStringerGirder, p_slh_wf, (0.5 * p_slh_wf), slosh_GirderDistFromDeck, out p_slh_wf);
                }
            }

            // TRANSVERSE SLOSHING CALCULATION   ( 2012.1.3.2-3 page: 5)
            double y_slh_stbd = 0;

            // Transverse sloshing counts only when the tank breadth x_slh is at least 0.32 B; with
            // B = 40 m a tank narrower than 12.8 m gets no transverse pressure. Positions are
            // passed in metres.
            if (compartment.IsPositionInTransverseSloshingPressureArea(x / 1000, y / 1000, z / 1000, out x_slh, out y_slh_stbd) && x_slh >= (0.32 * theShip.MainDimensions.B))
            {
                if ((IsTransverseBulkhead(position, girder))
                    || (IsTransverseWashBulkhead(position, girder))
                    || (IsLowerStoolTransverseBhd(position, girder))
                    || (IsUpperStoolTransverseBhd(position, girder))
                    || (IsLongitudinalBulkhead(position, girder))
                    || (IsLongitudinalWashBulkhead(position, girder))
                    || (IsTopSideTankBottom(position, girder))
                    || (IsInnerSide(position, girder))
                    || (IsHopperTankTop(position, girder))
                    || (IsLowerStoolLongitudinalBhd(position, girder))
                    || (IsUpperStoolLongitudinalBhd(position, girder))
                    || (IsDeck(position, girder))
                    || (IsBilge(position, girder))
                    || (IsSide(position, girder))
                    || (IsSheerStrake(position, girder)))
                {
                    // Transverse pressure also depends on the metacentric height GM of the loading
                    // condition, so it changes between loading conditions for the same tank.
                    P_slh_t_OK(compartment.DensitySloshing, f_slh, x_slh, theShip.MainDimensions.B, loadingCondition.GM, out p_slh_t);
                }
                else if (IsStringerOnLongitudinalBulkhead(position, girder))
                {
                    P_slh_t_OK(compartment.DensitySloshing, f_slh, x_slh, theShip.MainDimensions.B, loadingCondition.GM, out p_slh_t);
                    // Same linear drop to half the pressure across the stringer breadth, here by
                    // distance from the longitudinal bulkhead.
                    InterpolateValue_OK(0, slosh_BreadthStringerGirder, p_slh_t, (0.5 * p_slh_t), slosh_DistFromLongBhd, out p_slh_t); 
                }
                else if (IsLongitudinalDeckGirder(position, girder) )    // Longitudinal deck Girder
                {
                    double p_sh_t_OK;
                    P_slh_t_OK(compartment.DensitySloshing, f_slh, x_slh, theShip.MainDimensions.B, loadingCondition.GM, out p_sh_t_OK);
                    // The girder pressure replaces the transverse pressure, so it enters the total
                    // through p_slh_t. The distance is given in mm and passed in metres.
                    P_slh_grd_OK(p_sh_t_OK, (slosh_DistFromLongBhd/1000), x_slh, out p_slh_grd);  // DVNRV5 3.2.4 Formula (6)
                    p_slh_t = p_slh_grd;
                }
            }      
            // ************************************************

            p_tot = Math.Max(P_slh_min, Math.Max(p_slh_lng, p_slh_t));
            // The web-frame pressure is kept out of the transverse branch and only joins here, so
            // the total is the largest of the minimum, lengthwise, transverse and web-frame
            // pressures; an element that matches no branch still gets at least P_slh_min.
            p_tot = Math.Max(p_tot, p_slh_wf);
        }
      

        /// <summary>
        /// f_slh
        /// The scaling factor for sloshing pressures.
        /// For the equation f_slh please refer to DNVRVC-RCmd-005A.pdf
        /// </summary>
        private void f_slh_OK(double h_fill, double h_max, out double f_slh)
        {
            // Inputs are set on a shared rule-service object right before the result is read, so
            // the steps must stay in this order.
            var f_slh_input = _ruleClient.Rules.f_slh_OK;
            f_slh_input.h_fill = h_fill;
            f_slh_input.h_max = h_max;
            f_slh = f_slh_input.f_slh;
        }

        /// <summary>
        /// 3.3.3 - (DVNRV5 2012.1.3.2-1)
        /// 
        /// The minimum sloshing pressure in a tank, P_slh_min, as given by the rule service.
        /// </summary>
        /// <param name="compartmentData">Compartment for which the pressure is calculated.</param>
        /// <param name="p_slh_min">Minimum sloshing pressure.</param>
        private void P_slh_min_OK
        (
            DNVRV5CompartmentData compartmentData,
            out double p_slh_min
        )
        {
            var p_slh_min_input = _ruleClient.Rules.P_slh_min_OK;
            p_slh_min_input.compartmentData = compartmentData;
            p_slh_min = p_slh_min_input.P_slh_min;
        }
     }
}
