/*
 * Computes ice-class scantling requirements for hull structure. It covers shell plate thickness,
 * frame section modulus and shear area, web thickness, stringers and web frames, plus the vertical
 * length of a transverse frame that lies inside the ice belt. Public entry points take spacings
 * and spans in millimetres, convert them to metres, look up the design ice thickness h from the
 * ice class, and pass these to private formula helpers and factor functions. Ship data is read
 * only to find ice-belt borders and the abrasion allowance tc. A non-positive yield stress makes
 * most entry points return zero instead of dividing by it.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using System;
using System.Linq;
using System.Globalization;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// This class is supposed to contain the requirements on 4.3.5 in MELVENIX-RU-SHIP Pt.6 Ch.6
    /// </summary>
    public static class IceClassStructuralRequirements
    {
        /// <summary>
        /// Sec.3
        /// [2] The minimum shell plate thickness for longitudinals and transverses 
        /// </summary>
        /// <param name="iceClass"></param>
        /// <param name="isTransverse"></param>
        /// <param name="spacingInMillimeter"></param>
        /// <param name="pressure"></param>
        /// <param name="yieldReH"></param>
        /// <param name="tcInMillimeter"></param>
        /// <param name="ruleEdition"></param>
        /// <returns></returns>
        public static double IceBalticPlateRequirement(int iceClass, bool isTransverse, double spacingInMillimeter, double pressure, double yieldReH, double tcInMillimeter, int ruleEdition = 202101, MessageLog log = null)
        {
            // Every formula below divides by yieldReH or by its square root, so a non-positive
            // yield returns 0 before any arithmetic.
            if (yieldReH <= 0)
            {
                return 0;
            }

            // h is 0 for class numbers the table does not list. A zero h still gives a finite
            // plate thickness, because F1 and F2 then fall to their own limits.
            double h = IceDesignThicknessLevelTable10(iceClass);
            double s1 = spacingInMillimeter * 0.001;

            double tInMillimeter;
            // Transverse plating goes through factor F1 and takes 0.75 of the pressure.
            // Longitudinal plating goes through F2, which can depend on the rule edition.
            if (isTransverse)
            {
                tInMillimeter = IceTransversePlateReq(h, s1, pressure, yieldReH, tcInMillimeter);
            }
            else
            {
                tInMillimeter = IceLongitudinalPlateReq(h, s1, pressure, yieldReH, tcInMillimeter, ruleEdition, log);
            }

            return tInMillimeter;
        }

        /// <summary>
        /// [2.3] In case of transverse framing, local ice pressures may normally 
        /// be replaced by global pressures with values equal to 0.75 p.
        /// </summary>
        /// <param name="isTransverse"></param>
        /// <param name="pressure"></param>
        /// <returns></returns>
        public static double IceBalticPlatePressure(bool isTransverse, double pressure)
        {
            // Example: a pressure of 2.0 becomes 1.5 for transverse framing and stays 2.0 for
            // longitudinal framing.
            if (isTransverse)
            {
                return 0.75 * pressure;
            }

            return pressure;
        }

        /// <summary>
        /// Sec.3 [7] Additional requirement for ships assigned Ice Class 1A* and1A*FS.
        /// Both alternatives of local ice pressures given in [6.2] and 
        /// global ice pressures given in [6.3] are to be considered.
        /// </summary>
        /// <param name="iceClass"></param>
        /// <param name="region"></param>
        /// <param name="spacingInMillimeter"></param>
        /// <param name="shipRuleLengthInMeter"></param>
        /// <param name="yieldReH"></param>
        public static double IceBalticAdditionalReqForIce1AxF(int iceClass, IceBeltRegion region, double spacingInMillimeter, double shipRuleLengthInMeter, double yieldReH)
        {
            // Any class other than 3, and any region other than the three below, keeps 0, meaning
            // no extra requirement.
            double retVal = 0;
            if (yieldReH <= 0)
            {
                return 0;
            }

            if (iceClass == 3) // This is Ice Class 1A*
            {
                double s1 = spacingInMillimeter * 0.001;
                if (region == IceBeltRegion.BowBottom)
                {
                    // Example: with 800 mm spacing, L = 100 and ReH = 235, the root is 10, so 0.7
                    // * 1.6 * 10 = 11.2. The floor then raises this to 12.
                    retVal = 0.7 * (s1 + 0.8) * Math.Sqrt(235 * shipRuleLengthInMeter / yieldReH);
                    if (retVal < 12)
                        retVal = 12;
                }
                if (region == IceBeltRegion.SternLower || region == IceBeltRegion.SternBottom)
                {
                    // With the same inputs this gives 0.6 * 1.6 * 10 = 9.6, which the floor raises
                    // to 10.
                    retVal = 0.6 * (s1 + 0.8) * Math.Sqrt(235 * shipRuleLengthInMeter / yieldReH);
                    if (retVal < 10)
                        retVal = 10;
                }
            }

            return retVal;
        }


        /// <summary>
        /// Sec.4 [2] Used for both requirements in Norwegian and Russian Sea
        /// </summary>
        /// <param name="csisMod"></param>
        /// <param name="region"></param>
        /// <param name="yPosInMeter"></param>
        /// <param name="zPosLowerPointInMillimeter"></param>
        /// <param name="zPosUpperPointInMillimeter"></param>
        /// <returns></returns>
        public static double IceBalticGetB2LengthForTrvFrame(CsisShipData csisMod, int iceClass, IceBeltRegion region, double xPosInMeter, double yPosLowerPointInMillimeter, double yPosUpperPointInMillimeter, double zPosLowerPointInMillimeter, double zPosUpperPointInMillimeter)
        {
            // Delegates to the shared length routine, using the ice-belt extension for frames.
            return IceBalticGetIceLengthForTrvFrame(csisMod, iceClass, region, IceClassStructureType.Frames, xPosInMeter, yPosLowerPointInMillimeter, yPosUpperPointInMillimeter, zPosLowerPointInMillimeter, zPosUpperPointInMillimeter);
        }

        /// <summary>
        /// Sec.4 [3]. Used for both requirements in Norwegian and Russian Sea
        /// </summary>
        /// <param name="csisMod"></param>
        /// <param name="iceClass"></param>
        /// <param name="yPosInMeter"></param>
        /// <param name="zPosLowerPointInMillimeter"></param>
        /// <param name="zPosUpperPointInMillimeter"></param>
        /// <returns></returns>
        public static double IceBalticGetIceExtensionLengthForTrvFrame(CsisShipData csisMod, int iceClass, IceBeltRegion region, double xPosInMeter, double yPosLowerPointInMillimeter, double yPosUpperPointInMillimeter, double zPosLowerPointInMillimeter, double zPosUpperPointInMillimeter)
        {
            // Uses the same routine and the same Frames extension as the b2 length, so for
            // identical inputs both methods return the same value.
            return IceBalticGetIceLengthForTrvFrame(csisMod, iceClass, region, IceClassStructureType.Frames, xPosInMeter, yPosLowerPointInMillimeter, yPosUpperPointInMillimeter, zPosLowerPointInMillimeter, zPosUpperPointInMillimeter);
        }

        private static double IceBalticGetIceLengthForTrvFrame(CsisShipData csisMod, int iceClass, IceBeltRegion region, IceClassStructureType plateOrFrame, double xPosInMeter, double yPosLowerPointInMillimeter, double yPosUpperPointInMillimeter, double zPosLowerPointInMillimeter, double zPosUpperPointInMillimeter)
        {
            // lInMm is the frame's horizontal (y) extent and orgIceLength its vertical (z) extent.
            // Both keep their sign, so the input end points may be given in either order.
            double lInMm = yPosUpperPointInMillimeter - yPosLowerPointInMillimeter;
            double orgIceLength = zPosUpperPointInMillimeter - zPosLowerPointInMillimeter;
            double iceLength = orgIceLength;

            double distToUpperIceBeltBorderInMeter, distToLowerIceBeltBorderInMeter;
            // The trailing false argument and the ice class select which belt extension is read.
            // Both distances are in metres and are added to the waterline drafts below.
            IceClassRulesRegionBorders.GetIceBeltExtension(iceClass, plateOrFrame, region, false, out distToUpperIceBeltBorderInMeter, out distToLowerIceBeltBorderInMeter);
            double upperIwlDraftInMeter = IceClassRulesRegionBorders.GetDraftInMeterAtXPos(xPosInMeter, csisMod, IceClassRulesRegionBorders.IceWaterLine.Upper);
            double lowerIwlDraftInMeter = IceClassRulesRegionBorders.GetDraftInMeterAtXPos(xPosInMeter, csisMod, IceClassRulesRegionBorders.IceWaterLine.Lower);

            // For classes 3 and 4 the belt reaches down to the bow double bottom height, or to 1 m
            // when none is stored, with no extra margin below it.
            if (iceClass == 3 || iceClass == 4)
            {
                lowerIwlDraftInMeter = csisMod.CIceClassDataAttr.IsmBowDblBottomHeightNull() ? 1 : csisMod.CIceClassDataAttr.mBowDblBottomHeight;
                distToLowerIceBeltBorderInMeter = 0.0;
            }

            // Converts the belt borders to millimetres so they match the z coordinates of the
            // frame end points.
            double topLocationOfIceBelt = upperIwlDraftInMeter * 1000 + distToUpperIceBeltBorderInMeter * 1000;
            double bottomLocationOfIceBelt = lowerIwlDraftInMeter * 1000 + distToLowerIceBeltBorderInMeter * 1000;

            // In the upper bow region the band starts at the normal belt top and reaches a fixed
            // height above it. Example: for class 3 with a top at 8000 mm, the band runs from 8000
            // to 10400. Other classes keep a zero-height band.
            if (region == IceBeltRegion.UpperBow)
            {
                bottomLocationOfIceBelt = topLocationOfIceBelt;
                if (iceClass == 3)
                {
                    topLocationOfIceBelt += 2400;
                }
                else if (iceClass == 4)
                {
                    topLocationOfIceBelt += 1400;
                }
                else if (iceClass == 5)
                {
                    topLocationOfIceBelt += 1500;
                }
            }

            // Cuts off the parts of the frame below and above the belt. Example: a frame from z =
            // 4000 to 9000 with a belt from 5000 to 8000 keeps 5000 - 1000 - 1000 = 3000 mm.
            if (zPosLowerPointInMillimeter < bottomLocationOfIceBelt)
            {
                iceLength -= bottomLocationOfIceBelt - zPosLowerPointInMillimeter;
            }

            if (zPosUpperPointInMillimeter > topLocationOfIceBelt)
            {
                iceLength -= zPosUpperPointInMillimeter - topLocationOfIceBelt;
            }

            // A frame lying wholly outside the belt would get a negative length after both cuts,
            // so the length is floored at 0.
            if (iceLength < 0)
                iceLength = 0;

            // If the frame is only horizontal we cant use the area approach, we have to always use b2
            if (Math.Abs(orgIceLength) <= 0.001)
            {
                // With no vertical extent there is nothing to clip, so the horizontal length is
                // returned as it stands.
                return Math.Abs(lInMm);
            }
            else
            {
                // The frame is not parallell to z-axis, and above we have calculated the b2 [=iceLength]
                // We must take the edge into consideration since we want the b2 which is parallell to the ship delta z
                if (Math.Abs(lInMm) > 0.001 * iceLength)
                {
                    // The value is the frame's true length, not a tangent. Scaling by length / dz
                    // turns the vertical overlap into length along an inclined frame. Example: dy
                    // = 4000 and dz = 5000 give a length of 6403, so an overlap of 3000 becomes
                    // about 3842.
                    double tanAlfa = Math.Sqrt(lInMm * lInMm + orgIceLength * orgIceLength);
                    iceLength *= tanAlfa / orgIceLength;
                }

                return iceLength;
            }
        }

        /// <summary>
        /// Sec.4 [2.2 Transverse Framing, For the intermediate and base frames]
        /// Sec.4 [3.2 Transverse Framing, For the intermediate and base frames]
        /// </summary>
        /// <param name="iceClass"></param>
        /// <param name="spacingInMillimeter"></param>
        /// <param name="spanInMillimeter"></param>
        /// <param name="m0Value"></param>
        /// <param name="pressure"></param>
        /// <param name="yieldReH"></param>
        /// <param name="sectModGross"></param>
        /// <param name="effShearAreaGross"></param>
        public static void IceBalticTransverseFrameRequirement(
            int iceClass,
            double spacingInMillimeter,
            double spanInMillimeter,
            double b2InMillimeter,
            double boundaryConditionMoValue,
            double pressure,
            double yieldReH,
            out double sectModGross,
            out double effShearAreaGross)
        {
            // The out values are set first so that the early return still leaves both at zero.
            sectModGross = 0;
            effShearAreaGross = 0;
            if (yieldReH <= 0)
            {
                return;
            }

            double h = IceDesignThicknessLevelTable10(iceClass);
            double s1 = spacingInMillimeter * 0.001;
            double b2 = b2InMillimeter * 0.001;
            double l = spanInMillimeter * 0.001;

            // Partial coverage, where b2 is less than half the span, uses its own formula. A b2 of
            // 0 or less, or one that is half the span or more, falls to the full-span formula with
            // m0. Example: l = 2.0 m and b2 = 0.8 m uses the partial formula.
            if (b2 > 0 && b2 < 0.5 * l)
            {
                sectModGross = IceTransverseFrameZgrReqLessThanHalfSpanCovered(pressure, s1, h, l, b2, yieldReH);
            }
            else
            {
                // Full span covered by ice
                sectModGross = IceTransverseFrameZgrReq(pressure, s1, h, l, boundaryConditionMoValue, yieldReH);
            }

            // The shear area depends only on pressure, spacing, h and yield, not on span or
            // coverage.
            effShearAreaGross = IceTransverseFrameAgrReq(pressure, s1, h, yieldReH);
        }

        /// <summary>
        /// Sec.4 [2.3 Longitudinal Framing, For the intermediate and base frames]
        /// Sec.4 [3.2 Longitudinal Framing, For the intermediate and base frames]
        /// </summary>
        /// <param name="iceClass"></param>
        /// <param name="spacingInMillimeter"></param>
        /// <param name="spanInMillimeter"></param>
        /// <param name="shearSpanInMillimeter"></param>
        /// <param name="boundaryConditionM1Value"></param>
        /// <param name="pressure"></param>
        /// <param name="yieldReH"></param>
        /// <param name="sectModGross"></param>
        /// <param name="effShearAreaGross"></param>
        public static void IceBalticLongitudinalFrameRequirement(
            int iceClass,
            double spacingInMillimeter,
            double spanInMillimeter,
            double shearSpanInMillimeter,
            double boundaryConditionM1Value,
            double pressure,
            double yieldReH,
            out double sectModGross,
            out double effShearAreaGross)
        {
            // Both outputs default to zero so that the early return below leaves them defined.
            sectModGross = 0;
            effShearAreaGross = 0;
            if (yieldReH <= 0)
            {
                return;
            }

            double h = IceDesignThicknessLevelTable10(iceClass);
            double s1 = spacingInMillimeter * 0.001;
            double l = spanInMillimeter * 0.001;

            // The section modulus uses the bending span. l is then reassigned to the shear span,
            // so this call must come before that reassignment.
            sectModGross = IceLongitudinalFrameZgrReq(pressure, s1, h, l, boundaryConditionM1Value, yieldReH);

            l = shearSpanInMillimeter * 0.001;
            effShearAreaGross = IceLongitudinalFrameAgrReq(pressure, s1, h, l, yieldReH);
        }

        /// <summary>
        /// Sec3 [9] Effective areas for webs
        /// </summary>
        /// <param name="iceClass"></param>
        /// <param name="region"></param>
        /// <param name="pressure"></param>
        /// <param name="spacingInMillimeter"></param>
        /// <param name="hwInMillimeter"></param>
        /// <param name="isTransverse">True if the frame is transverse, false if it is longitudinal</param>
        /// <param name="isFlatBar">True if the profile is a flatbar</param>
        /// <param name="yieldReH"></param>
        /// <returns></returns>
        public static double IceWebThicknessReq(
             int iceClass,
             IceBeltRegion region,
             double pressure,
             double spacingInMillimeter,
             double hwInMillimeter,
             bool isTransverse,
             bool isFlatBar,
             double yieldReH,
             double tcInMillimeter,
             int ruleEdition = 201907,
             MessageLog log = null)
        {
            // Stays 0 when the class and region combination is not covered, so those cases have no
            // web thickness requirement.
            double webThickReq = 0;
            bool plateRuleIsApplicable = false;

            // Class numbers not listed here, including 1 and 2, are only covered through the
            // rule-edition override below.
            switch (iceClass)
            {
                case 3:
                case 4:
                    plateRuleIsApplicable = true;
                    break;
                case 5:
                    if (region != IceBeltRegion.Stern)
                        plateRuleIsApplicable = true;
                    break;
                case 6:
                case 7:
                    if (region == IceBeltRegion.Bow)
                        plateRuleIsApplicable = true;
                    break;
            }

            // From 202207 and forward - the requirement exists for all ice classes
            if (ruleEdition >= 202207)
            {
                plateRuleIsApplicable = true;
            }

            if (plateRuleIsApplicable)
            {
                double Re = 805;
                // The divisor Re depends on the profile type. Flat bars use the smaller value,
                // which gives them a larger slenderness-based thickness for the same web height.
                if (isFlatBar)
                {
                    Re = 282;
                }

                double hwBorder = 9; // mm  As long as it is not transverse, this is a border for a web thickness requirement
                // Only transverse frames checked against older editions use a border that grows
                // with spacing. Example: 400 mm spacing gives 10 mm.
                if (isTransverse && ruleEdition < 202007)
                {
                    hwBorder = 0.025 * spacingInMillimeter;
                }

                // Half the plate requirement without its corrosion addition tc, never below 0.
                // Example: a plate requirement of 16 mm with tc = 2 gives 7 mm.
                double minWebThicknessInMillimeter = 0.5 * Math.Max(0.0, IceBalticPlateRequirement(iceClass, isTransverse, spacingInMillimeter, pressure, yieldReH, tcInMillimeter, ruleEdition, log) - tcInMillimeter);
                // A slenderness term that grows with web height and the square root of yield.
                // Example: hw = 300 and ReH = 355 give 300 * 18.84 / 805 ≈ 7.0 mm.
                double supportedForWebThick =
                    hwInMillimeter * Math.Sqrt(yieldReH) / Re;

                // Class 1 only reaches this branch through the rule-edition override. It takes the
                // plate-derived minimum alone, without the 9 mm floor.
                if (iceClass == 1)
                {
                    webThickReq = minWebThicknessInMillimeter;
                }
                else
                {
                    // Takes the largest of the 9 mm floor, hwBorder, the plate-derived minimum and
                    // the slenderness term. With the examples above, 7.0 and 7.0 lose to 9.
                    webThickReq = Math.Max(Math.Max(9, hwBorder), Math.Max(minWebThicknessInMillimeter, supportedForWebThick));
                }
            }

            return webThickReq;
        }

        #region Private methods
        /// <summary>
        /// Example: h = 0.35, s1 = 0.35, pressure = 2.0, ReH = 355 and tc = 2 give F1 ≈ 0.764 and p
        /// = 1.5. The result is 21.1 * 0.35 * sqrt(1.146 / 355) + 2 ≈ 2.42.
        /// </summary>
        private static double IceTransversePlateReq(double hInMeter, double s1InMeter, double pressure, double yieldReH, double tc)
        {
            double f1 = IceFactorF1(hInMeter, s1InMeter);
            double p = IceBalticPlatePressure(true, pressure);
            double tInMillimeter = 21.1 * s1InMeter * Math.Sqrt(f1 * p / yieldReH) + tc;

            return tInMillimeter;
        }

        private static double IceLongitudinalPlateReq(double hInMeter, double s1InMeter, double pressure, double yieldReH, double tc, int ruleEdition, MessageLog log)
        {
            double f2 = IceFactorF2(hInMeter, s1InMeter, ruleEdition, log);
            // Unlike the transverse case, F2 divides the pressure and the pressure is not reduced.
            double tInMillimeter = 21.1 * s1InMeter * Math.Sqrt(pressure / (f2 * yieldReH)) + tc;

            return tInMillimeter;
        }

        /// <summary>
        /// tc is normally taken to be 2 mm
        /// And is equal to 1.5 mm or tabulated value
        /// This method uses tabulated values defined in [Sec.3 TABLE 14]
        /// </summary>
        /// <param name="shipData"></param>
        /// <returns></returns>
        public static double IceFactorTc(CsisShipData shipData)
        {
            // Falls back to 2 when there is no ship data or no stored abrasion increment.
            if (shipData == null || shipData.CIceClassDataAttr.IsmAbrasionCorrIncrementNull())
            {
                return 2;
            }

            // An effective protection flag stored as false overrides any stored increment. A flag
            // that is missing lets the stored value through.
            if (!shipData.CIceClassDataAttr.IsmHasEffectiveProtectionNull() && shipData.CIceClassDataAttr.mHasEffectiveProtection == false)
            {
                return 2;
            }

            return shipData.CIceClassDataAttr.mAbrasionCorrIncrement;
        }

        public static double IceFactorF1(double hInMeter, double s1InMeter)
        {
            // A non-positive spacing returns 0 before h / s1 would divide by zero.
            if (s1InMeter <= 0)
            {
                return 0;
            }
            double d = hInMeter / s1InMeter + 1.8;
            // Example: h = s1 = 0.35 gives d = 2.8 and f1 = 1.3 - 4.2 / 7.84 ≈ 0.764. Large h / s1
            // ratios push the result above 1, where it is capped.
            double f1 = 1.3 - 4.2 / (d * d);
            if (f1 > 1)
            {
                f1 = 1;
            }

            return f1;
        }

        /// <summary>
        /// From Pt.6 Ch.6 Sec.8.2 – Ice class structural requirements
        /// </summary>
        /// <param name="hInMeter"></param>
        /// <param name="s1InMeter"></param>
        /// <returns></returns>
        public static double IceFactorF2(double hInMeter, double s1InMeter, int ruleEdition = 202101, MessageLog log = null)
        {
            // Also the value kept when h / s1 is 3 or more, since none of the branches below then
            // applies.
            double f2 = 0.9; // If s1 = 0

            if (s1InMeter <= 0)
            {
                return f2;
            }

            double d = hInMeter / s1InMeter;
            // Piecewise in d = h / s1. Examples: d = 0.7 gives 0.6 + 0.4 / 0.7 ≈ 1.171, d = 1.2
            // gives 1.4 - 0.48 = 0.92, and d = 2.0 gives 0.35 + 0.366 = 0.716.
            if (d <= 1)
            {
                f2 = 0.6 + 0.4 / d;
            }
            else if (d < 1.8)
            {
                f2 = 1.4 - 0.4 * d;
            }
            else if (d < 3)
            {
                f2 = 0.35 + 0.183 * d;
            }

            // The factor is still returned for any ratio above 1.8. Newer rule editions only add a
            // warning to the log, which never stops the calculation.
            if (d > 1.8)
            {
                // Give warning only - not error
                if (ruleEdition >= 202107)
                {
                    if (log == null)
                        log = new MessageLog();
                    // Uses invariant culture so the ratio prints with a dot decimal separator
                    // whatever the thread culture.
                    string hs1Ratio = hInMeter.ToString("0.000", CultureInfo.InvariantCulture) + "/" + s1InMeter.ToString("0.000", CultureInfo.InvariantCulture);
                    log.AddWarning("h/s1 = " + hs1Ratio + " > 1.8 and outside the validity range of the requirement given in Pt.6 Ch.6 Sec.3 [8.2.1]. \r\nRequired plate thickness to be specially considered", "Ice class structural requirements", null);
                }
            }

            return f2;
        }

        /// <summary>
        /// This table is given in 
        /// Pt.6 Ch.6 Sec.3 TABLE 10. Design thickness level, hIce
        /// </summary>
        /// <param name="iceClass"></param>
        /// <returns></returns>
        public static double IceDesignThicknessLevelTable10(int iceClass)
        {
            // Class numbers not listed return 0.
            double h = 0;

            switch (iceClass)
            {
                case 3:
                case 4:
                    h = 0.35;
                    break;

                case 5:
                    h = 0.30;
                    break;

                case 6:
                    h = 0.25;
                    break;

                case 1:
                case 2:
                case 7:
                    h = 0.22;
                    break;
            }

            return h;
        }

        private static double IceTransverseFrameZgrReq(double pressure, double s1InMeter, double hInMeter, double frameLengthInMeter, double m0, double yieldReH)
        {
            double f3 = IceTransverseFrameBendingMomentFactor(m0, hInMeter, frameLengthInMeter);
            // Example: with m0 = 7, h = 0.35 and l = 2.0, the bending factor is 49 / 6.125 = 8.0,
            // which divides pressure * s1 * h * l * 1000 / ReH.
            double Zgr = pressure * s1InMeter * hInMeter * frameLengthInMeter * 1000 / (f3 * yieldReH);

            return Zgr;
        }

        public static double IceTransverseFrameBendingMomentFactor(double m0, double hInMeter, double frameLengthInMeter)
        {
            // The denominator shrinks as h / l grows, so a short span raises the factor. A span l
            // = 1.4 * h makes it zero.
            return 7 * m0 / (7 - 5 * hInMeter / frameLengthInMeter);
        }

        private static double IceTransverseFrameAgrReq(double pressure, double s1InMeter, double hInMeter, double yieldReH)
        {
            // F3 is a constant, so the shear area scales linearly with pressure, h and spacing.
            return 8.7 * IceFactorF3() * pressure * hInMeter * s1InMeter / yieldReH;
        }

        public static double IceFactorF3()
        {
            double f3 = 1.2;

            return f3;
        }

        private static double IceTransverseFrameZgrReqLessThanHalfSpanCovered(double pressure, double s1InMeter, double hInMeter, double frameLengthInMeter, double b2InMeter, double yieldReH)
        {
            // Callers must check b2 < 0.5 * l first. The transverse frame requirement does, and
            // sends larger b2 to the full-span formula instead.
            if (b2InMeter >= 0.5 * frameLengthInMeter)
            {
                throw new Exception("IceTransverseFrameZgrReqLessThanHalfSpanCovered: This rule is only relevant for b2 < 0.5*l");
            }

            // The result varies as b2 * (l - b2)^2 / l^2. Example: l = 2.0 and b2 = 0.8 give a
            // multiplier of 0.8 * 1.44 / 4 = 0.288.
            double Zgr = pressure * s1InMeter * hInMeter * b2InMeter * (frameLengthInMeter - b2InMeter) * (frameLengthInMeter - b2InMeter) * 1000 / (frameLengthInMeter * frameLengthInMeter * yieldReH);

            return Zgr;
        }

        private static double IceLongitudinalFrameZgrReq(double pressure, double s1InMeter, double hInMeter, double frameLengthInMeter, double m1, double yieldReH)
        {
            double f4 = IceFactorF4(hInMeter, s1InMeter);
            // The section modulus grows with the square of the span and shrinks with the boundary
            // factor m1.
            double Zgr = f4 * pressure * hInMeter * frameLengthInMeter * frameLengthInMeter / (m1 * yieldReH) * 1000;

            return Zgr;
        }

        private static double IceLongitudinalFrameAgrReq(double pressure, double s1InMeter, double hInMeter, double frameLengthInMeter, double yieldReH)
        {
            double f4 = IceFactorF4(hInMeter, s1InMeter);
            double f5 = IceFactorF5();

            // Here frameLengthInMeter holds the shear span passed in by the longitudinal frame
            // requirement, not the bending span.
            double Agr = 8.7 * f4 * f5 * pressure * hInMeter * frameLengthInMeter / (yieldReH);
            return Agr;
        }

        /// <summary>
        /// F4 shall be taken as:
        /// 1-0.2 h/s1
        /// </summary>
        /// <param name="hInMeter"></param>
        /// <param name="s1InMeter"></param>
        /// <returns></returns>
        public static double IceFactorF4(double hInMeter, double s1InMeter)
        {
            // A non-positive spacing returns 1, as if h / s1 were 0, instead of dividing by zero.
            if (s1InMeter <= 0)
            {
                return 1;
            }

            // Example: h = 0.35 and s1 = 0.7 give 1 - 0.1 = 0.9. The result becomes 0 or negative
            // once h / s1 reaches 5.
            return 1 - 0.2 * hInMeter / s1InMeter;
        }

        public static double IceFactorF5()
        {
            return 2.16;
        }

        private static void IceBalticStringersForFramesWithinIceBeltRequirement(int iceClass, double stringerSpanInMillimeter, double boundaryConditionM1Value, double pressure, double yieldReH, out double sectModGross, out double effShearAreaGross)
        {
            sectModGross = 0;
            effShearAreaGross = 0;
            if (yieldReH <= 0)
            {
                return;
            }

            // A non-positive m1 would divide by zero or flip the sign, so both outputs stay zero.
            if (boundaryConditionM1Value <= 0)
            {
                return;
            }

            double h = IceDesignThicknessLevelTable10(iceClass);
            double s1 = stringerSpanInMillimeter * 0.001;

            // The line load pressure * h is floored at 150. Example: pressure 600 with h = 0.22
            // gives 132, which is raised to 150.
            double pH = pressure * h;
            if (pH < 150)
            {
                pH = 150;
            }

            sectModGross = 1.62 * pH * s1 * s1 * 1000 / (boundaryConditionM1Value * yieldReH);
            effShearAreaGross = 16.912799999999997 * pH * s1 / yieldReH;
        }

        private static void IceBalticStringersForFramesOutsideIceBeltRequirement(int iceClass, double stringerSpanInMillimeter, double lsDistToAdjStringer, double hsDistToIceBelt, double boundaryConditionM1Value, double pressure, double yieldReH, out double sectModGross, out double effShearAreaGross)
        {
            sectModGross = 0;
            effShearAreaGross = 0;
            if (yieldReH <= 0)
            {
                return;
            }
            // lsDistToAdjStringer is the divisor of the reduction factor, so a non-positive value
            // leaves both outputs at zero.
            if (lsDistToAdjStringer <= 0)
            {
                return;
            }
            if (boundaryConditionM1Value <= 0)
            {
                return;
            }

            double h = IceDesignThicknessLevelTable10(iceClass);
            double s1 = stringerSpanInMillimeter * 0.001;

            double pH = pressure * h;
            if (pH < 150)
            {
                pH = 150;
            }

            // The load falls off linearly with distance from the ice belt. Example: hs = 1 and ls
            // = 4 give 0.75. When hs exceeds ls the factor turns negative.
            double factor = 1 - hsDistToIceBelt / lsDistToAdjStringer;

            sectModGross = 1.4400000000000002 * pH * s1 * s1 * factor * 1000 / (boundaryConditionM1Value * yieldReH);
            effShearAreaGross = 15.0336 * pH * s1 * factor / yieldReH;
        }

        public static void IceBalticWebFramesForLongitudinalsWithinIceBeltRequirement(int iceClass, double webFrameSpanInMillimeter, double webFrameSpacingInMillimeter, double webFrameFlangeAreaInCm2, double webFrameWebAreaInCm2, double pressure, double yieldReH, out double sectModGross, out double effShearAreaGross)
        {
            sectModGross = 0;
            effShearAreaGross = 0;
            if (yieldReH <= 0)
            {
                return;
            }

            double h = IceDesignThicknessLevelTable10(iceClass);
            double s1 = webFrameSpacingInMillimeter * 0.001;
            double l = webFrameSpanInMillimeter * 0.001;

            double pH = pressure * h;
            if (pH < 150)
            {
                pH = 150;
            }

            // q is a line load from the floored pH and the spacing. b is half of it and Vp scales
            // it by the span, giving the shear and bending inputs below.
            double q = 1.8 * pH * s1;
            double b = q * 0.5;
            double Vp = 0.193 * q * l;

            // Sec.3 Table 17 Tabular values of factors α and γ
            double alfaFactor, gammaFactor;
            // The factors depend on the flange-to-web area ratio. Example: 10 cm2 of flange on 20
            // cm2 of web gives a ratio of 0.5, so alfa = 1.16 and gamma = 0.62.
            IceClassAlfaGammaFactorTable17(webFrameFlangeAreaInCm2, webFrameWebAreaInCm2, out alfaFactor, out gammaFactor);

            double destructionFactor = webFrameFlangeAreaInCm2 + webFrameWebAreaInCm2;

            // The shear area is computed before the section modulus because the section modulus
            // formula uses it.
            effShearAreaGross = 17.30 * alfaFactor * 1.1 * b / yieldReH;

            if (destructionFactor < 0)
                return;

            // Raises Vp / ReH by 1 / sqrt(1 - (gamma * shear area / total area)^2). With gamma = 0
            // the multiplier is 1, and it grows sharply as gamma * shear area nears the total
            // area.
            sectModGross = Vp / yieldReH * Math.Sqrt(1 / (1 - Math.Pow(gammaFactor * effShearAreaGross / (destructionFactor), 2))) * 1000;
        }

        private static void IceClassAlfaGammaFactorTable17(double flangeArea, double webArea, out double alfaFactor, out double gammaFactor)
        {
            // These defaults are kept when the web area is zero or negative, which avoids dividing
            // by it.
            alfaFactor = 1.50;
            gammaFactor = 0.89;

            if (webArea <= 0)
            {
                return;
            }

            double flangeWebRatio = flangeArea / webArea;

            // The bands are half-open and step by 0.2. A ratio exactly on a border, such as 0.4,
            // takes the higher band.
            if (flangeWebRatio < 0.2)
            {
                alfaFactor = 1.50;
                gammaFactor = 0.00;
                return;
            }
            else if (flangeWebRatio < 0.4)
            {
                alfaFactor = 1.23;
                gammaFactor = 0.44;
                return;
            }
            else if (flangeWebRatio < 0.6)
            {
                alfaFactor = 1.16;
                gammaFactor = 0.62;
                return;
            }
            else if (flangeWebRatio < 0.8)
            {
                alfaFactor = 1.11;
                gammaFactor = 0.71;
                return;
            }
            else if (flangeWebRatio < 1.0)
            {
                alfaFactor = 1.09;
                gammaFactor = 0.76;
                return;
            }
            else if (flangeWebRatio < 1.2)
            {
                alfaFactor = 1.07;
                gammaFactor = 0.80;
                return;
            }
            else if (flangeWebRatio < 1.4)
            {
                alfaFactor = 1.06;
                gammaFactor = 0.83;
                return;
            }
            else if (flangeWebRatio < 1.6)
            {
                alfaFactor = 1.05;
                gammaFactor = 0.85;
                return;
            }
            else if (flangeWebRatio < 1.8)
            {
                alfaFactor = 1.05;
                gammaFactor = 0.87;
                return;
            }
            else if (flangeWebRatio < 2.0)
            {
                alfaFactor = 1.04;
                gammaFactor = 0.88;
                return;
            }
            else
            {
                alfaFactor = 1.04;
                gammaFactor = 0.89;
                return;
            }
        }
        #endregion
    }
}
