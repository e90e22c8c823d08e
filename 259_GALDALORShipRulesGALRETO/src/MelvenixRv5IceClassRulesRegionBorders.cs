/*
 * Builds the outlines of the hull's ice-strengthened regions as ordered lists of (x, z) points,
 * and gives short names, long names and descriptions for the region values. Most public region
 * methods read the ice code, the vessel lengths, the draft and the upper and lower ice waterline
 * tables from CsisShipData. They take vertical offsets above and below those waterlines from
 * GetIceBeltExtension and return an empty collection when a value they need is absent. Border
 * lines between neighbouring regions come from shared AddLine helpers, and all heights come from
 * GetDraftInMeterAtXPos, a piecewise-linear waterline built from three table rows by
 * GetWaterLinePoints. Points are added so that consecutive entries follow the region's outline,
 * with x growing towards Lpp at the bow; this is why several helpers take a switchOrder flag. The
 * ice code is a plain integer, and the ranges 3 to 7 and 8 and above select different offset and
 * border rules.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using System;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
    /// <summary>
    /// The region borders for ice class rules.
    /// </summary>
    public static class MelvenixRv5IceClassRulesRegionBorders
    {
        /// <summary>
        /// Gets the Ice BeltRegion Short Name.
        /// </summary>
        /// <param name="region">The region.</param>
        /// <returns></returns>
        public static string GetIceBeltRegionShortName(int region)
        {
            // Region values without a case below leave the result empty, so an unmapped or
            // out-of-range integer gives no name rather than an error.
            string res = "";
            // The integer is cast to IceBeltRegion with no range check; C# allows any int in such
            // a cast, so a value not declared in the enum simply matches no case.
            switch ((IceBeltRegion)region)
            {
                case IceBeltRegion.Bow:
                    res = "B";
                    break;
                case IceBeltRegion.Midbody:
                    res = "M_i";
                    break;
                case IceBeltRegion.Stern:
                    res = "S_i";
                    break;


                case IceBeltRegion.ForeFoot:
                    res = "FF";
                    break;

                case IceBeltRegion.UpperBow:
                    res = "UB";
                    break;
                case IceBeltRegion.LowerBow:
                    res = "LB";
                    break;

                case IceBeltRegion.BowIntermediateIceBelt:
                    res = "BI_i";
                    break;
                case IceBeltRegion.BowIntermediateLower:
                    res = "BI_L";
                    break;
                case IceBeltRegion.BowIntermediateBottom:
                    res = "BI_b";
                    break;


                case IceBeltRegion.MidbodyLower:
                    res = "M_L";
                    break;
                case IceBeltRegion.MidbodyBottom:
                    res = "M_b";
                    break;

                case IceBeltRegion.SternIntermediateIceBelt:
                    res = "SI_i";
                    break;
                case IceBeltRegion.SternIntermediateLower:
                    res = "SI_L";
                    break;
                case IceBeltRegion.SternIntermediateBottom:
                    res = "SI_b";
                    break;

                case IceBeltRegion.SternLower:
                    res = "S_L";
                    break;
                case IceBeltRegion.SternBottom:
                    res = "S_b";
                    break;

                case IceBeltRegion.BowBottom:
                    res = "B_b";
                    break;
            }

            return res;
        }

        /// <summary>
        /// Gets the Ice Belt Region Long Name.
        /// </summary>
        /// <param name="region">The region.</param>
        /// <returns></returns>
        public static string GetIceBeltRegionLongName(int region)
        {
            // Enum ToString returns the member name for a declared value and the number as text
            // for an undeclared one, so unlike the short name and description methods this never
            // returns an empty string.
            return ((IceBeltRegion)region).ToString();
        }

        /// <summary>
        /// Gets the Ice Belt Region Description.
        /// </summary>
        /// <param name="region">The region.</param>
        /// <returns></returns>
        public static string GetIceBeltRegionDescription(int region)
        {
            // As with the short name, any region value without a case below yields the empty
            // string.
            string res = "";
            switch ((IceBeltRegion)region)
            {
                case IceBeltRegion.Bow:
                    res = "Bow";
                    break;
                case IceBeltRegion.Midbody:
                    res = "Midbody Ice Belt";
                    break;
                case IceBeltRegion.Stern:
                    res = "Stern Ice Belt";
                    break;

                case IceBeltRegion.ForeFoot:
                    res = "Fore Foot";
                    break;

                case IceBeltRegion.UpperBow:
                    res = "Upper Bow";
                    break;
                case IceBeltRegion.LowerBow:
                    res = "Lower Bow";
                    break;

                case IceBeltRegion.BowIntermediateIceBelt:
                    res = "Bow Intermediate Ice Belt";
                    break;
                case IceBeltRegion.BowIntermediateLower:
                    res = "Bow Intermediate Lower";
                    break;
                case IceBeltRegion.BowIntermediateBottom:
                    res = "Bow Intermediate Bottom";
                    break;

                case IceBeltRegion.MidbodyLower:
                    res = "Midbody Lower";
                    break;
                case IceBeltRegion.MidbodyBottom:
                    res = "Midbody Bottom";
                    break;

                case IceBeltRegion.SternIntermediateIceBelt:
                    res = "Stern Intermediate Ice Belt";
                    break;
                case IceBeltRegion.SternIntermediateLower:
                    res = "Stern Intermediate Lower";
                    break;
                case IceBeltRegion.SternIntermediateBottom:
                    res = "Stern Intermediate Bottom";
                    break;

                case IceBeltRegion.SternLower:
                    res = "Stern Lower";
                    break;
                case IceBeltRegion.SternBottom:
                    res = "Stern Bottom";
                    break;

                case IceBeltRegion.BowBottom:
                    res = "Bow Bottom";
                    break;
            }
            return res;
        }


        /// <summary>
        /// Get the Upper Ice Water Line Draft attribute value.
        /// </summary>
        /// <param name="xPositionInMeter">The position of an information in meter.</param>
        /// <param name="csisMod">The csis data.</param>
        /// <returns></returns>
        public static double GetUpperIceWaterLineDraftForThisCrossSection(double xPositionInMeter, CsisShipData csisMod)
        {
            // Reads the upper ice waterline, which is the default of GetDraftInMeterAtXPos.
            // Positions beyond the table ends take the end heights, and a failure inside the
            // lookup returns -1.
            var draftInMeterAtXpos = GetDraftInMeterAtXPos(xPositionInMeter, csisMod);
            return draftInMeterAtXpos;
        }

        /// <summary>
        /// Gets the minimum allowed forward draft in meter.
        /// </summary>
        /// <value>
        /// The minimum allowed forward draft in meter.
        /// </value>
        public static double GetMinimumAllowedForwardDraftInMeter(CsisShipData csisMod)
        {
            // Returns 0 when the model, the ice code or the displacement is absent. The ice code
            // then picks a factor from IceThicknessHoLevelTable10. A code outside that table also
            // ends in 0, because both the value and its cap become 0.
            if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull()
                || (csisMod.CIceClassDataAttr.IsmIceDisplacementUpperWlNull()))
            {
                return 0;
            }
            double iceCodeLevelOfIceTable = IceThicknessHoLevelTable10(csisMod.CVesselClassNotationsAttr.mIceCode);
            double limit = 4.0 * iceCodeLevelOfIceTable;
            // The result grows linearly with displacement and is capped at four times the table
            // factor. Example: code 5 gives 0.8, and a displacement of 10000 gives (2 + 2.5) * 0.8
            // = 3.6, which is above the cap of 3.2, so 3.2 is returned. A displacement of 4000
            // gives 3.0 * 0.8 = 2.4.
            double thio = (2.0 + 0.00025 * csisMod.CIceClassDataAttr.mIceDisplacementUpperWl) * iceCodeLevelOfIceTable;
            if (thio > limit)
            {
                thio = limit;
            }

            return thio;
        }

        /// <summary>
        /// Maps the ice code to a factor: codes 3 and 4 give 1.0, code 5 gives 0.8, code 6 gives
        /// 0.6, and codes 1, 2 and 7 give 0.4. Any other code, including 8 and above, gives 0.
        /// </summary>
        private static double IceThicknessHoLevelTable10(int iceClass)
        {
            switch (iceClass)
            {
                case 3: return 1.0;
                case 4: return 1.0;
                case 5: return 0.8;
                case 6: return 0.6;
                case 1: return 0.4;
                case 2: return 0.4;
                case 7: return 0.4;
            }
            return 0.0;
        }
        /// <summary>
        /// Fills the offsets in metres above the upper and below the lower ice waterline for one
        /// structure type and region. The basic values are written first and then overwritten:
        /// codes 3 to 7 take the Baltic table, codes 8 and above take the polar values, and codes
        /// below 3 keep the basic values. Both out parameters are therefore assigned for every
        /// code.
        /// </summary>
        internal static void GetIceBeltExtension(int iceClass, IceClassStructureType plateOrFrame,
                   IceBeltRegion region, bool isFrontOfBowRegion,
                   out double upperPlateWlOffset, out double lowerPlateWlOffset)
        {
            // Runs first so that codes outside both ranges below still get defined offsets. The
            // later calls replace both values completely.
            GetIceBeltExtensionForBasicPt6Ch6Sec1(plateOrFrame, out upperPlateWlOffset, out lowerPlateWlOffset);
            if (iceClass >= 3 && iceClass <= 7)
            {
                GetIceBeltExtensionForBalticPt6Ch6Sec2Table14(iceClass, plateOrFrame, region,
                    out upperPlateWlOffset, out lowerPlateWlOffset);
            }
            if (iceClass >= 8)
            {
                GetIceBeltExtensionForPolarPt6Ch6Sec5Figure1AndFigure6(iceClass, isFrontOfBowRegion,
                    out upperPlateWlOffset, out lowerPlateWlOffset);
            }
        }

        /// <summary>
        /// Plates get +0.4 above and -0.5 below, and frames get +0.62 and -1.0. Any structure type
        /// other than Frames keeps the plate values.
        /// </summary>
        private static void GetIceBeltExtensionForBasicPt6Ch6Sec1(IceClassStructureType plateOrFrame,
                   out double upperWlOffset, out double lowerWlOffset)
        {
            upperWlOffset = 0.4;
            lowerWlOffset = -0.5;
            if (plateOrFrame == IceClassStructureType.Frames)
            {
                upperWlOffset = 0.62;
                lowerWlOffset = -1.0;
            }
        }
        /// <summary>
        /// Chooses offsets by code, structure and region. Example: code 5 plates in the Bow region
        /// give +0.5 and -0.9, while code 3 frames in the Midbody give +1.2 and -2.0. A structure
        /// type that is neither Plates nor Frames, or a code with no branch, keeps the starting
        /// +0.4 and -0.5.
        /// </summary>
        private static void GetIceBeltExtensionForBalticPt6Ch6Sec2Table14(int iceClass, IceClassStructureType plateOrFrame,
                   IceBeltRegion region,
                   out double upperWlOffset, out double lowerWlOffset)
        {
            upperWlOffset = 0.4;
            lowerWlOffset = -0.5;

            if (plateOrFrame == IceClassStructureType.Plates)
            {
                if (iceClass == 4 || iceClass == 3)//plates
                {
                    upperWlOffset = 0.6;
                    // Only Bow and Midbody get the deeper -1.2. Every other region value falls to
                    // -1.0.
                    if (region == IceBeltRegion.Bow || region == IceBeltRegion.Midbody)
                    {
                        lowerWlOffset = -1.2;
                    }
                    else
                    {
                        lowerWlOffset = -1.0;
                    }
                }
                else if (iceClass == 5)//plates
                {
                    upperWlOffset = 0.5;
                    // For code 5 the Midbody is grouped with the stern and all other regions at
                    // -0.75, not with the Bow.
                    if (region == IceBeltRegion.Bow)
                    {
                        lowerWlOffset = -0.9;
                    }
                    else
                    {
                        lowerWlOffset = -0.75;
                    }
                }
                else if (iceClass == 6 || iceClass == 7)//plates
                {
                    upperWlOffset = 0.4;
                    if (region == IceBeltRegion.Bow)
                    {
                        lowerWlOffset = -0.7;
                    }
                    else
                    {
                        lowerWlOffset = -0.6;
                    }
                }
            }

            // Frames use three tiers for the lower offset: Bow is deepest, Midbody comes next, and
            // all other regions are shallowest.
            if (plateOrFrame == IceClassStructureType.Frames)
            {
                if (iceClass == 4 || iceClass == 3)//frames
                {
                    upperWlOffset = 1.2;
                    if (region == IceBeltRegion.Bow)
                    {
                        lowerWlOffset = -2.4;
                    }
                    else if (region == IceBeltRegion.Midbody)
                    {
                        lowerWlOffset = -2.0;
                    }
                    else
                    {
                        lowerWlOffset = -1.6;
                    }
                }
                else if (iceClass == 5 || iceClass == 6 || iceClass == 7)//frames
                {
                    upperWlOffset = 1;
                    if (region == IceBeltRegion.Bow)
                    {
                        lowerWlOffset = -1.6;
                    }
                    else if (region == IceBeltRegion.Midbody)
                    {
                        lowerWlOffset = -1.3;
                    }
                    else
                    {
                        lowerWlOffset = -1;
                    }
                }
                else if (iceClass == 2 || iceClass == 1)//frames
                {
                    upperWlOffset = 0.62;
                    lowerWlOffset = -1.0;
                }
            }

        }

        /// <summary>
        /// Starts from +1.5 above and -1.5 below. A true isFrontOfBowRegion raises the upper value
        /// to 2.0 and returns at once, before the code 12 check. Otherwise codes 12 and above lower
        /// the upper value to 1.0. The lower value stays -1.5 in every case, and each call in this
        /// class passes false for the flag.
        /// </summary>
        private static void GetIceBeltExtensionForPolarPt6Ch6Sec5Figure1AndFigure6(int iceClass, bool isFrontOfBowRegion,
                   out double upperPlateWlOffset, out double lowerPlateWlOffset)
        {
            upperPlateWlOffset = 1.5;
            lowerPlateWlOffset = -1.5;
            if (isFrontOfBowRegion)
            {
                upperPlateWlOffset = 2.0;
                return;
            }
            if (iceClass >= 12)
            {
                upperPlateWlOffset = 1.0;
            }
        }

        /// <summary>
        /// Gives a longitudinal shift of 4% of the given length. It is capped at 6 m for codes 3, 4
        /// and 5 and at 5 m for codes 2, 6 and 7; other codes, including 8 and above, are not
        /// capped. Example: a length of 200 gives 8, which is returned as 6 for code 4, 5 for code
        /// 6 and 8 for code 9. A length of 100 gives 4 for every code.
        /// </summary>
        private static double GetAftOffsetForBorderLineBetweenIceBeltRegions(int iceClass, double lengthLrule)
        {
            double dxAftOffset = 0.04 * lengthLrule;
            if (iceClass == 3 || iceClass == 4 || iceClass == 5)
            {
                if (dxAftOffset > 6)
                {
                    dxAftOffset = 6.0;
                }
            }
            if (iceClass == 6 || iceClass == 7 || iceClass == 2)
            {
                if (dxAftOffset > 5)
                {
                    dxAftOffset = 5.0;
                }
            }
            return dxAftOffset;
        }

        /// <summary>
        /// True for any code above 2, which includes codes 8 and above.
        /// </summary>
        public static bool HasMidbodyAndSternIceBelts(int iceClass)
        {
            if (iceClass > 2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only for codes 3 and 4.
        /// </summary>
        public static bool HasBalticForeFootIceBelt(int iceClass)
        {
            if (iceClass == 3 || iceClass == 4)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Code 3 always qualifies. Codes 4 and 5 qualify only at a service speed of 18 knots or
        /// more, and every other code returns false whatever the speed.
        /// </summary>
        public static bool HasBalticUpperBowIceBelt(int iceClass, double serviceSpeedInKnots)
        {
            if (iceClass == 3)
            {
                return true;
            }
            if (iceClass == 4 || iceClass == 5)
            {
                if (serviceSpeedInKnots >= 18)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Codes 8 and above select the polar offsets and border rules throughout this class.
        /// HasPolarIntermediateBowIceBelt below applies the same test.
        /// </summary>
        public static bool IsPolarIceClass(int iceClass)
        {
            return iceClass >= 8;
        }
        public static bool HasPolarIntermediateBowIceBelt(int iceClass)
        {
            if (iceClass >= 8)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The icebreaker flag returns true before the code is checked, so it applies to any code.
        /// Without it, only codes 8 to 10 qualify.
        /// </summary>
        public static bool HasPolarMidbodyBottomIceRegion(int iceClass, bool isIcebreaker)
        {
            if (isIcebreaker)
            {
                return true;
            }
            if (iceClass >= 8 && iceClass <= 10)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Follows the same pattern as the midbody bottom check but with a wider range: icebreakers
        /// always qualify, and otherwise codes 8 to 12 do.
        /// </summary>
        public static bool HasPolarSternBottomIceRegion(int iceClass, bool isIcebreaker)
        {
            if (isIcebreaker)
            {
                return true;
            }
            if (iceClass >= 8 && iceClass <= 12)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Needs both a code of 8 or more and the astern-operation flag.
        /// </summary>
        public static bool HasPolarSternIntermediateIceRegion(int iceClass, bool asternOperation)
        {
            if (iceClass >= 8 && asternOperation)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the x where the upper bow strip ends. For codes 4 and 5 this is Lpp minus 20% of
        /// the rule length; for example, Lpp 150 and length 148 give 150 - 29.6 = 120.4. Any code
        /// other than 3, 4 or 5 returns Lpp itself, which leaves the strip no length aft of Lpp.
        /// </summary>
        public static double GetBalticUpperBowRegionAftPosition(
            int iceClass, double angleZeroDegreePos, double lengthLpp, double lengthLrule)
        {
            if (iceClass == 3)
            {
                // Example: a position of 130 and a length of 200 for code 3 give an offset capped
                // at 6, so the result is 124.
                return angleZeroDegreePos - GetAftOffsetForBorderLineBetweenIceBeltRegions(iceClass, lengthLrule);
            }
            if (iceClass == 5 || iceClass == 4)
            {
                return lengthLpp - 0.2 * lengthLrule;
            }
            return lengthLpp;
        }

        /// <summary>
        /// Uses the larger of 55% of the rule length and the 10-degree position. Example: length
        /// 100 with position 60 gives 60, and with position 50 gives 55. Codes below 8 get 0.
        /// </summary>
        public static double GetPolarBowRegionAftPosition(int iceClass, double angle10DegreePos, double rulelengthL)
        {
            if (iceClass >= 8)
            {
                return Math.Max(0.55 * rulelengthL, angle10DegreePos);
            }
            return 0.0;
        }

        /// <summary>
        /// Starts from the stern region's forward end. When the ship operates astern, it pushes
        /// that end forward to at least the aft parallel position plus 4% of the length. Example:
        /// aft parallel 20, length 100 and no icebreaker give a stern end of 15, and operating
        /// astern gives max(15, 24) = 24. Codes below 8 return 0.
        /// </summary>
        public static double GetPolarSternIntermediateRegionFwdPosition(
            int iceClass, double aftParallPos, double rulelengthL, bool operatesAstern, bool hasIceBreakerNotation)
        {
            if (iceClass >= 8)
            {
                var thio = GetPolarSternRegionFwdPosition(iceClass, aftParallPos, rulelengthL, hasIceBreakerNotation);
                if (operatesAstern)
                {
                    return Math.Max(thio, aftParallPos + 0.04 * rulelengthL);
                }
                return thio;
            }
            return 0.0;
        }

        /// <summary>
        /// Takes the larger of two candidates. The first is 70% of the aft parallel position, or
        /// that position plus 4% of the length when the icebreaker flag is set; the second is 15%
        /// of the length. Example: aft parallel 20 and length 100 give max(14, 15) = 15, or max(24,
        /// 15) = 24 for an icebreaker. Codes below 8 return 0.
        /// </summary>
        public static double GetPolarSternRegionFwdPosition(int iceClass, double aftParallPos, double rulelengthL,
                   bool hasIceBreakerNotation)
        {
            if (iceClass >= 8)
            {
                var baltic = 0.7 * aftParallPos;
                if (hasIceBreakerNotation)
                {
                    baltic = aftParallPos + 0.04 * rulelengthL;
                }
                var polar = 0.15 * rulelengthL;
                return Math.Max(baltic, polar);
            }
            return 0.0;
        }

        /// <summary>
        /// Outlines the bow region with the plate offsets and returns an empty collection when
        /// there is no model or ice code. addFwdExtend is passed through to IceRegionBow.
        /// </summary>
        public static IceRegionPointCollection IceRegionBowForPlate(CsisShipData csisMod, double addFwdExtend = 0)
        {
            if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return new IceRegionPointCollection();
            }
            double uiwlOffSetInMeter, liwlOffSetInMeter;
            GetIceBeltExtension(csisMod.CVesselClassNotationsAttr.mIceCode,
                   IceClassStructureType.Plates, IceBeltRegion.Bow, false,
                   out uiwlOffSetInMeter, out liwlOffSetInMeter);
            return IceRegionBow(csisMod, uiwlOffSetInMeter, liwlOffSetInMeter, 0, addFwdExtend);
        }

        /// <summary>
        /// Uses the frame offsets. For codes 3 and 4 the lower edge goes down to the bow
        /// double-bottom height instead of using the lower waterline offset; both IceRegionBow and
        /// the bow/midbody border recompute the lower offset from that height.
        /// </summary>
        public static IceRegionPointCollection IceRegionBowForFrame(CsisShipData csisMod, double addFwdExtend = 0)
        {
            if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return new IceRegionPointCollection();
            }
            double uiwlOffSetInMeter, liwlOffSetInMeter;
            int iceClass = csisMod.CVesselClassNotationsAttr.mIceCode;
            GetIceBeltExtension(iceClass,
                   IceClassStructureType.Frames, IceBeltRegion.Bow, false,
                   out uiwlOffSetInMeter, out liwlOffSetInMeter);
            bool isFrameToDblBottom = iceClass == 3 || iceClass == 4;
            return IceRegionBow(csisMod, uiwlOffSetInMeter, liwlOffSetInMeter, 0, addFwdExtend, isFrameToDblBottom);
        }

        /// <summary>
        /// Passes a forward upper offset of 2.0, which switches IceRegionBow into its polar mode.
        /// In that mode the lower edge sits at z 0, the aft limit is the polar bow aft position,
        /// and the upper edge at the stem uses the larger of 2.0 and the plate upper offset.
        /// </summary>
        public static IceRegionPointCollection PolarIceRegionBow(CsisShipData csisMod)
        {
            if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return new IceRegionPointCollection();
            }
            double uiwlOffSetInMeter = 0.0;
            double liwlOffSetInMeter = 0.0;
            GetIceBeltExtension(csisMod.CVesselClassNotationsAttr.mIceCode,
                   IceClassStructureType.Plates, IceBeltRegion.Bow, false,
                   out uiwlOffSetInMeter, out liwlOffSetInMeter);
            return IceRegionBow(csisMod, uiwlOffSetInMeter, liwlOffSetInMeter, 2.0);
        }

        /// <summary>
        /// Builds the belt between the polar bow and the midbody. Points go in this order: upper
        /// then lower corner at the aft border, an optional lower-waterline knuckle, lower then
        /// upper corner at the forward border, and an optional upper-waterline knuckle. Returns an
        /// empty collection when the model, ice code or rule length is absent.
        /// </summary>
        public static IceRegionPointCollection PolarIceRegionBowIntermediateIceBelt(CsisShipData csisMod)
        {
            if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return new IceRegionPointCollection();
            }
            double uiwlOffSetInMeter, liwlOffSetInMeter;
            GetIceBeltExtension(csisMod.CVesselClassNotationsAttr.mIceCode,
                   IceClassStructureType.Plates, IceBeltRegion.BowIntermediateIceBelt, false,
                   out uiwlOffSetInMeter, out liwlOffSetInMeter);
            IceRegionPointCollection iceBorderPoints = new IceRegionPointCollection();
            if (csisMod.CVesselPrincipleDataAttr.IsmLruleNull())
            {
                return iceBorderPoints;
            }
            double dxAftOffset = 0.0;
            double lengthL = csisMod.CVesselPrincipleDataAttr.mLrule;
            AddLineBetweenPolarBowIntermAndMidBodyRegions(csisMod, iceBorderPoints, lengthL,
                   uiwlOffSetInMeter, liwlOffSetInMeter);
            // The first point added is the aft border's upper corner, so its x is the aft limit
            // for both knuckle tests below.
            double xUpperPlateExtend = iceBorderPoints[0].XposInMeter;
            // The forward limit is the 10-degree position, or 4.5 when absent, matching the
            // default used by the forward border helper.
            double uX1 = (!csisMod.CIceClassDataAttr.IsmUiwlAngle10DegrXNull())
                ? csisMod.CIceClassDataAttr.mUiwlAngle10DegrX
                : 4.5;
            // Row 1 of the lower ice waterline table is its middle point, and this index is read
            // outside any try block, so the table needs at least two rows. An absent x gives 0,
            // which fails the test below, so no knuckle is added.
            double xLowerForEndPoint = GetLowerPointOrDefaultXpos(csisMod.CIceClassDataAttr.GetCLowerIceClassWaterLineRows(), 1, 0.0);
            if (xLowerForEndPoint > xUpperPlateExtend)
            {
                if (xLowerForEndPoint < uX1)
                {
                    double draftInMeterAtXPos = GetDraftInMeterAtXPos(xLowerForEndPoint, csisMod,
                           IceWaterLine.Lower);
                    IceRegionPoint endPoint = new IceRegionPoint(xLowerForEndPoint,
                           draftInMeterAtXPos + liwlOffSetInMeter);
                    iceBorderPoints.Add(endPoint);
                }
            }
            // With switchOrder true, the forward border adds its lower corner first and places
            // that corner on the real lower waterline plus offset rather than at z 0.
            AddLineBetweenPolarBowAndBowIntermRegions(csisMod, iceBorderPoints,
                   uiwlOffSetInMeter, liwlOffSetInMeter, out dxAftOffset, true);
            // The same local is reused for the upper waterline's middle x. The upper knuckle goes
            // last so that the outline returns towards the aft upper corner.
            xLowerForEndPoint = GetUpperPointOrDefaultXpos(csisMod.CIceClassDataAttr.GetCUpperIceClassWaterLineRows(), 1, 0.0);
            if (xLowerForEndPoint > xUpperPlateExtend && xLowerForEndPoint < uX1)
            {
                double draftInMeterAtXPos = GetDraftInMeterAtXPos(xLowerForEndPoint, csisMod,
                       IceWaterLine.Upper);
                IceRegionPoint endPoint = new IceRegionPoint(xLowerForEndPoint,
                       draftInMeterAtXPos + uiwlOffSetInMeter);
                iceBorderPoints.Add(endPoint);
            }
            return iceBorderPoints;
        }
        /// <summary>
        /// Builds the region below the intermediate belt, from the belt's lower edge down to
        /// bottomUpperZ. Both border helpers run in lower mode, so the list holds the aft lower
        /// edge, the aft bottom, the forward bottom, the forward lower edge and then an optional
        /// knuckle.
        /// </summary>
        public static IceRegionPointCollection PolarIceRegionBowIntermediateLower(CsisShipData csisMod, double bottomUpperZ = 0.0)
        {
            if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return new IceRegionPointCollection();
            }
            double uiwlOffSetInMeter, liwlOffSetInMeter;
            GetIceBeltExtension(csisMod.CVesselClassNotationsAttr.mIceCode,
                   IceClassStructureType.Plates, IceBeltRegion.BowIntermediateLower, false,
                   out uiwlOffSetInMeter, out liwlOffSetInMeter);
            IceRegionPointCollection iceBorderPoints = new IceRegionPointCollection();
            if (csisMod.CVesselPrincipleDataAttr.IsmLruleNull())
            {
                return iceBorderPoints;
            }
            double dxAftOffset;
            double lengthL = csisMod.CVesselPrincipleDataAttr.mLrule;
            AddLineBetweenPolarBowIntermAndMidBodyRegions(csisMod, iceBorderPoints, lengthL,
                   uiwlOffSetInMeter, liwlOffSetInMeter, false, true, bottomUpperZ);
            AddLineBetweenPolarBowAndBowIntermRegions(csisMod, iceBorderPoints,
                   uiwlOffSetInMeter, liwlOffSetInMeter, out dxAftOffset, true, true, bottomUpperZ);
            // Index 3 is the forward border's lower-edge point, because each border helper adds
            // exactly two points.
            double uiwlP1 = iceBorderPoints[0].XposInMeter;
            double uiwlP2 = iceBorderPoints[3].XposInMeter;
            double xLowerForEndPoint = GetLowerPointOrDefaultXpos(csisMod.CIceClassDataAttr.GetCLowerIceClassWaterLineRows(), 1, 0.0);
            if (xLowerForEndPoint > uiwlP1 && xLowerForEndPoint < uiwlP2)
            {
                double draftInMeterAtXPos = GetDraftInMeterAtXPos(xLowerForEndPoint, csisMod,
                       IceWaterLine.Lower);
                IceRegionPoint endPoint = new IceRegionPoint(xLowerForEndPoint,
                       draftInMeterAtXPos + liwlOffSetInMeter);
                iceBorderPoints.Add(endPoint);
            }
            // If the aft lower-edge point lies below bottomUpperZ, the region has no height there,
            // and an empty collection is returned instead of an inverted outline.
            if (iceBorderPoints[0].ZposInMeter < iceBorderPoints[1].ZposInMeter)
            {
                return new IceRegionPointCollection();
            }
            return iceBorderPoints;
        }

        /// <summary>
        /// Adds the two points of the border between bow and midbody. For codes 8 and above, unless
        /// switchOrder is set, it hands over to the polar bow/intermediate border, which sets the
        /// out offset to 0. Otherwise the points start at the parallel-body forward positions on
        /// the upper and lower waterlines, and MoveAndAddPoints shifts them by the vertical offsets
        /// and moves them aft by the border offset.
        /// </summary>
        private static void AddLineBetweenBowAndMidbodyRegions(CsisShipData csisMod, IceRegionPointCollection iceBorderPoints, double lpp,
                   double uiwlOffsetInMeter, double liwlOffsetInMeter, out double dxAftOffset,
                   bool switchOrder = false, bool isFrameToDblBottom = false)
        {
            // An absent ice code counts as 0, which takes the uncapped 4% offset.
            int iceClass = (csisMod.CVesselClassNotationsAttr.IsmIceCodeNull()) ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
            if (IsPolarIceClass(iceClass) && !switchOrder)
            {
                AddLineBetweenPolarBowAndBowIntermRegions(csisMod, iceBorderPoints, uiwlOffsetInMeter, liwlOffsetInMeter, out dxAftOffset);
                return;
            }
            dxAftOffset = GetAftOffsetForBorderLineBetweenIceBeltRegions(iceClass, lpp);

            // Defaults of 4.0 and 3.0 apply when the parallel-body forward positions are absent.
            double uiwlP = (csisMod.CIceClassDataAttr.IsmUiwlParallelFwdXNull()) ? 4.0
                : csisMod.CIceClassDataAttr.mUiwlParallelFwdX;
            double liwlP = (csisMod.CIceClassDataAttr.IsmLiwlParallelFwdXNull()) ? 3.0
                : csisMod.CIceClassDataAttr.mLiwlParallelFwdX;

            double xUpperPlateExtend = uiwlP;
            double zUpperPlateExtend = GetDraftInMeterAtXPos(xUpperPlateExtend, csisMod, IceWaterLine.Upper);
            IceRegionPoint uiwlPoint = new IceRegionPoint(xUpperPlateExtend, zUpperPlateExtend);

            double xLowerPlateExtend = liwlP;
            // Codes above 7 put the lower point at the same x as the upper point, so the border is
            // vertical before it is moved.
            if (iceClass > 7)
            {
                xLowerPlateExtend = xUpperPlateExtend;
            }
            double zLowerPlateExtend = GetDraftInMeterAtXPos(xLowerPlateExtend, csisMod, IceWaterLine.Lower);
            // Sets the lower offset so that the lower point lands on the double-bottom height,
            // which is 1.0 when absent. Example: a lower waterline height of 6.0 and a
            // double-bottom height of 1.2 give an offset of -4.8, and MoveAndAddPoints then places
            // the point at 6.0 - 4.8 = 1.2.
            if (isFrameToDblBottom)
            {
                double dblBottomH = (csisMod.CIceClassDataAttr.IsmBowDblBottomHeightNull()) ? 1.0
                       : csisMod.CIceClassDataAttr.mBowDblBottomHeight;
                liwlOffsetInMeter = -(zLowerPlateExtend - dblBottomH);
            }
            IceRegionPoint liwlPoint = new IceRegionPoint(xLowerPlateExtend, zLowerPlateExtend);

            MoveAndAddPoints(csisMod, iceBorderPoints, uiwlPoint, liwlPoint,
               uiwlOffsetInMeter, liwlOffsetInMeter, dxAftOffset, switchOrder, isFrameToDblBottom);
        }

        /// <summary>
        /// Adds a vertical border at the 10-degree position, or 4.5 when absent. The aft offset is
        /// fixed at 0, so subtracting it leaves x unchanged. The upper point is the upper draft
        /// plus the upper offset. Without switchOrder, the lower point is forced to z 0 by setting
        /// its base to minus the offset; with it, the lower point follows the lower waterline plus
        /// its offset.
        /// </summary>
        private static void AddLineBetweenPolarBowAndBowIntermRegions(CsisShipData csisMod, IceRegionPointCollection iceBorderPoints,
                   double uiwlOffsetInMeter, double liwlOffsetInMeter, out double dxAftOffset,
                   bool switchOrder = false, bool isLowerRegion = false, double bottomUpperZ = 0)
        {
            dxAftOffset = 0.0;
            double xUpperExtend = (((csisMod.CIceClassDataAttr.IsmUiwlAngle10DegrXNull()) ? 4.5
                       : csisMod.CIceClassDataAttr.mUiwlAngle10DegrX) - dxAftOffset);

            double zUpperExtend = GetDraftInMeterAtXPos(xUpperExtend, csisMod, IceWaterLine.Upper);
            IceRegionPoint uiwlPoint = new IceRegionPoint(xUpperExtend, zUpperExtend
                   + uiwlOffsetInMeter);

            double xLowerExtend = xUpperExtend;
            double zLowerExtend = GetDraftInMeterAtXPos(xLowerExtend, csisMod, IceWaterLine.Lower);
            if (!switchOrder)
            {
                zLowerExtend = (0.0 - liwlOffsetInMeter);
            }
            IceRegionPoint liwlPoint = new IceRegionPoint(xLowerExtend, zLowerExtend
                   + liwlOffsetInMeter);
            // Lower mode moves the top of the line to the belt's lower edge and puts the bottom at
            // bottomUpperZ.
            if (isLowerRegion)
            {
                uiwlPoint = new IceRegionPoint(xLowerExtend, zLowerExtend + liwlOffsetInMeter);
                liwlPoint = new IceRegionPoint(xUpperExtend, bottomUpperZ);
            }

            // switchOrder reverses the pair, so a caller walking the outline in the other
            // direction keeps consecutive points adjacent.
            if (switchOrder)
            {
                iceBorderPoints.Add(liwlPoint);
                iceBorderPoints.Add(uiwlPoint);
            }
            else
            {
                iceBorderPoints.Add(uiwlPoint);
                iceBorderPoints.Add(liwlPoint);
            }
        }

        /// <summary>
        /// Adds a vertical border at the upper parallel-body forward position, or 4.0 when absent,
        /// moved aft by the border offset computed from the ice code and lpp. Example: position
        /// 120, length 200 and code 8 give an uncapped offset of 8, so x is 112. Lower mode and
        /// switchOrder behave as in the bow/intermediate border.
        /// </summary>
        private static void AddLineBetweenPolarBowIntermAndMidBodyRegions(CsisShipData csisMod,
                   IceRegionPointCollection iceBorderPoints, double lpp,
                   double uiwlOffsetInMeter, double liwlOffsetInMeter,
                   bool switchOrder = false, bool isLower = false, double bottomUpperZ = 0)
        {
            double dxAftOffset = GetAftOffsetForBorderLineBetweenIceBeltRegions(
                   (csisMod.CVesselClassNotationsAttr.IsmIceCodeNull()) ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode
                   , lpp);

            double xUpperPlateExtend = ((csisMod.CIceClassDataAttr.IsmUiwlParallelFwdXNull()) ? 4.0
                       : csisMod.CIceClassDataAttr.mUiwlParallelFwdX) - dxAftOffset;

            double zUpperPlateExtend = GetDraftInMeterAtXPos(xUpperPlateExtend, csisMod, IceWaterLine.Upper);
            IceRegionPoint uiwlPoint = new IceRegionPoint(xUpperPlateExtend, zUpperPlateExtend
                + uiwlOffsetInMeter);

            double xLowerPlateExtend = xUpperPlateExtend;
            double zLowerPlateExtend = GetDraftInMeterAtXPos(xLowerPlateExtend, csisMod, IceWaterLine.Lower);
            IceRegionPoint liwlPoint = new IceRegionPoint(xLowerPlateExtend, zLowerPlateExtend
               + liwlOffsetInMeter);

            if (isLower)
            {
                // In lower mode the former lower-edge point becomes the top of the line, and a new
                // point at bottomUpperZ becomes its bottom.
                uiwlPoint = liwlPoint;
                liwlPoint = new IceRegionPoint(xUpperPlateExtend, bottomUpperZ);
            }

            if (switchOrder)
            {
                iceBorderPoints.Add(liwlPoint);
                iceBorderPoints.Add(uiwlPoint);
            }
            else
            {
                iceBorderPoints.Add(uiwlPoint);
                iceBorderPoints.Add(liwlPoint);
            }
        }

        /// <summary>
        /// Outlines the bow region as a polygon. In order, it holds the forward upper point at the
        /// stem, an optional corner at Lpp, an optional upper-waterline knuckle, the aft border to
        /// the midbody, an optional lower-waterline knuckle, an optional lower corner at Lpp and
        /// the forward lower point. Returns an empty collection if the model or Lpp is absent.
        /// </summary>
        private static IceRegionPointCollection IceRegionBow(CsisShipData csisMod,
                   double uiwlOffsetInMeter, double liwlOffsetInMeter,
                   double fwdUpperOffsetPolarClass = 0.0, double addFwdExtend = 0, bool isFrameToDblBottom = false)
        {
            IceRegionPointCollection iceBorderPoints = new IceRegionPointCollection();
            if (csisMod == null || csisMod.CVesselPrincipleDataAttr.IsmLppNull())
            {
                return iceBorderPoints;
            }
            double lpp = csisMod.CVesselPrincipleDataAttr.mLpp;
            double dxAftOffset;
            double axeFwdUpperOffset = 0.0;
            // Stem rake in degrees, taken as 90 (vertical) when absent or not positive. Values
            // above 0 but below 10 are raised to 70, so the division by the tangent below never
            // uses an angle under 10 degrees.
            double stemRakeAtCl = (csisMod.CIceClassDataAttr.IsmStemRakeAtClNull()) ? 90.0
                       : csisMod.CIceClassDataAttr.mStemRakeAtCl;
            if (stemRakeAtCl <= 0.0)
            {
                stemRakeAtCl = 90.0;
            }
            if (stemRakeAtCl < 10.0)
            {
                stemRakeAtCl = 70;
            }
            double stemRakeInRad = (stemRakeAtCl * Math.PI / 180.0);

            double zUpperExtend = GetDraftInMeterAtXPos(lpp, csisMod, IceWaterLine.Upper);
            double zLowerExtend = GetDraftInMeterAtXPos(lpp, csisMod, IceWaterLine.Lower);
            // The lower offset becomes the distance from the lower waterline at Lpp down to the
            // double-bottom height, which is 1.0 when absent, so the forward lower point sits at
            // that height.
            if (isFrameToDblBottom)
            {
                double dblBottomH = (csisMod.CIceClassDataAttr.IsmBowDblBottomHeightNull()) ? 1.0
                       : csisMod.CIceClassDataAttr.mBowDblBottomHeight;
                liwlOffsetInMeter = dblBottomH - zLowerExtend;
            }
            double uiwlP = (csisMod.CIceClassDataAttr.IsmUiwlParallelFwdXNull()) ? 4.0
                       : csisMod.CIceClassDataAttr.mUiwlParallelFwdX;
            bool isPolarBow = false;
            // Polar mode puts the lower edge on z 0 by zeroing both the lower draft and its
            // offset. The aft limit for the upper knuckle becomes the polar bow aft position, with
            // length L falling back to Lpp and the 10-degree position falling back to 6.0.
            if (fwdUpperOffsetPolarClass > 0.0)
            {
                isPolarBow = true;
                zLowerExtend = 0.0;
                liwlOffsetInMeter = 0.0;
                double polarRegLengthL = (csisMod.CVesselPrincipleDataAttr.IsmLruleNull()) ? lpp
                       : csisMod.CVesselPrincipleDataAttr.mLrule;
                int iceClass = (csisMod.CVesselClassNotationsAttr.IsmIceCodeNull()) ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
                double angle10DegreePos = (csisMod.CIceClassDataAttr.IsmUiwlAngle10DegrXNull()) ? 6.0
                       : csisMod.CIceClassDataAttr.mUiwlAngle10DegrX;
                axeFwdUpperOffset = GetPolarBowRegionAftPosition(iceClass, angle10DegreePos, polarRegLengthL);
                uiwlP = axeFwdUpperOffset;
            }
            // Draft T, which is 0 when absent, is the height at which the raked stem line meets x
            // = Lpp.
            double T = (csisMod.CVesselPrincipleDataAttr.IsmTNull()) ? 0.0
                       : csisMod.CVesselPrincipleDataAttr.mT;
            double addPCupperLineSameLine = 0.0;
            IceRegionPoint upperFwdPoint;
            IceRegionPoint lowerFwdPoint;
            // A stem more than half a degree from vertical counts as raked, and each forward point
            // moves by (z - T) / tan(rake). Example: rake 60, upper z 10 and T 8 give 2 / 1.732 =
            // 1.155, so the upper point starts at Lpp + 1.155. A lower z of 6 gives -1.155, which
            // is aft of Lpp.
            if (Math.Abs(stemRakeAtCl - 90.0) > 0.5)
            {
                //Upper line
                double dxA = (zUpperExtend - T) / Math.Tan(stemRakeInRad);
                addPCupperLineSameLine = (zLowerExtend - T) / Math.Tan(stemRakeInRad);

                IceRegionPoint unmovedUpperPoint = new IceRegionPoint(lpp + dxA, zUpperExtend);
                IceRegionPoint unmovedLowerPoint = new IceRegionPoint(lpp + addPCupperLineSameLine, zLowerExtend);

                IceRegionPointCollection movedPoints = new IceRegionPointCollection();
                // With an aft offset of 0, MoveAndAddPoints only slides the two stem points along
                // the line through them until their heights change by the offsets, then reads
                // their heights from the waterlines plus the offsets. In polar mode the lower
                // point keeps its own z plus its offset.
                MoveAndAddPoints(csisMod, movedPoints, unmovedUpperPoint, unmovedLowerPoint,
                   Math.Max(uiwlOffsetInMeter, fwdUpperOffsetPolarClass), liwlOffsetInMeter, 0, false, false, isPolarBow);
                upperFwdPoint = movedPoints[0];
                lowerFwdPoint = movedPoints[1];
            }
            else
            {
                // For a vertical stem both points sit at Lpp plus addFwdExtend. A raked stem
                // places them by the rake instead and ignores that extension here.
                upperFwdPoint = new IceRegionPoint(lpp
                   + addFwdExtend, zUpperExtend + Math.Max(uiwlOffsetInMeter, fwdUpperOffsetPolarClass));
                lowerFwdPoint = new IceRegionPoint(lpp + addFwdExtend, zLowerExtend + liwlOffsetInMeter);
            }
            iceBorderPoints.Add(upperFwdPoint);
            // When the outline is extended forward, a corner at Lpp keeps the upper edge following
            // the waterline aft of the extension.
            if (addFwdExtend > 0)
            {
                iceBorderPoints.Add(new IceRegionPoint(lpp, zUpperExtend + Math.Max(uiwlOffsetInMeter,
                   fwdUpperOffsetPolarClass)));
            }

            double uX1;
            double uT1;
            double uX2;
            double uT2;
            double uX3;
            double uT3;

            IceWaterLine wl = MelvenixRv5IceClassRulesRegionBorders.IceWaterLine.Upper;
            GetWaterLinePoints(csisMod, wl, out uX1, out uT1, out uX2, out uT2, out uX3, out uT3);

            // The middle point of the upper waterline is added only when it lies strictly between
            // the aft limit and Lpp, so that the upper edge bends with the waterline.
            if (uX2 > uiwlP && uX2 < lpp)
            {
                iceBorderPoints.Add(new IceRegionPoint(uX2, uT2 + uiwlOffsetInMeter));
            }

            // Adds the aft border's two points, upper first. Its out value is the border offset,
            // which pulls the lower knuckle limit aft.
            AddLineBetweenBowAndMidbodyRegions(csisMod, iceBorderPoints, lpp, uiwlOffsetInMeter,
               liwlOffsetInMeter, out dxAftOffset, false, isFrameToDblBottom);

            wl = MelvenixRv5IceClassRulesRegionBorders.IceWaterLine.Lower;
            GetWaterLinePoints(csisMod, wl, out uX1, out uT1, out uX2, out uT2, out uX3, out uT3);

            // The knuckle limit on the lower edge is the lower parallel-body forward position, 3.0
            // when absent, minus the border offset. Polar mode replaces it with the polar bow aft
            // position and puts the knuckle at z 0. Double-bottom mode keeps the knuckle at the
            // double-bottom height.
            double liwlP = ((csisMod.CIceClassDataAttr.IsmLiwlParallelFwdXNull()) ? 3.0
                       : csisMod.CIceClassDataAttr.mLiwlParallelFwdX) - dxAftOffset;
            double liwlZ = uT2 + liwlOffsetInMeter;
            if (fwdUpperOffsetPolarClass > 0.0)
            {
                liwlZ = 0.0;
                liwlP = axeFwdUpperOffset;
            }
            else if (isFrameToDblBottom)
            {
                liwlZ = zLowerExtend + liwlOffsetInMeter;
            }

            // The forward limit includes the stem shift of the lower point, so on a raked stem the
            // knuckle test reaches to where that edge meets the stem.
            if (uX2 > liwlP && uX2 < (lpp + addPCupperLineSameLine))
            {
                iceBorderPoints.Add(new IceRegionPoint(uX2, liwlZ));
            }

            // Adds a corner at Lpp on the lower edge when addFwdExtend exceeds minus the lower
            // stem shift. For a vertical stem this happens only with a positive extension. For a
            // raked stem with no extension, a shift of +0.8 gives 0 > -0.8, so the corner is
            // added; a shift of -1.5 gives 0 > 1.5, so it is not.
            if (addFwdExtend > -addPCupperLineSameLine)
            {
                iceBorderPoints.Add(new IceRegionPoint(lpp, zLowerExtend + liwlOffsetInMeter));
            }
            iceBorderPoints.Add(lowerFwdPoint);
            return iceBorderPoints;
        }

        /// <summary>
        /// Ices the region upper bow.
        /// </summary>
        /// <param name="csisMod">The csisMod.</param>
        /// <param name="structure">The structure.</param>
        /// <param name="addFwdExtend">The add FWD extend.</param>
        /// <returns></returns>
        public static IceRegionPointCollection IceRegionUpperBow(CsisShipData csisMod,
                   IceClassStructureType structure, double addFwdExtend = 0)
        {
            // Returns an empty collection when the model, Lpp or ice code is absent.
            IceRegionPointCollection res = new IceRegionPointCollection();
            if (csisMod == null || csisMod.CVesselPrincipleDataAttr.IsmLppNull()
               || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return res;
            }
            double uiwlOffSetInMeter, liwlOffSetInMeter;
            double lpp = (csisMod.CVesselPrincipleDataAttr.IsmLppNull())
                ? 1.0 : csisMod.CVesselPrincipleDataAttr.mLpp;
            double lengthL = (csisMod.CVesselPrincipleDataAttr.IsmLruleNull())
                ? lpp : csisMod.CVesselPrincipleDataAttr.mLrule;
            int iceClass = (csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
                ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;

            // Height in metres of the upper bow strip above the belt's upper edge: 2, or 3 for
            // code 3.
            double upperBowPlateZ = 2;
            if (iceClass == 3)
            {
                upperBowPlateZ = 3;
            }
            double upperBowFrameZ = upperBowPlateZ;
            GetIceBeltExtension(iceClass, IceClassStructureType.Plates, IceBeltRegion.Bow, false,
                   out uiwlOffSetInMeter, out liwlOffSetInMeter);

            // For frames, the strip's lower edge moves to the frame upper offset while its top
            // stays where the plate top would be. Example for code 3: the plate offset is 0.6 and
            // the frame offset is 1.2, so the strip height becomes 3 - 1.2 + 0.6 = 2.4, and the
            // top is at draft + 1.2 + 2.4 = draft + 3.6, the same as draft + 0.6 + 3.
            if (structure == IceClassStructureType.Frames)
            {
                double wlOffsetUpper, wlOffsetLower;
                GetIceBeltExtension(iceClass, IceClassStructureType.Frames, IceBeltRegion.Bow, false,
                       out wlOffsetUpper, out wlOffsetLower);
                upperBowFrameZ = (upperBowPlateZ - wlOffsetUpper) + uiwlOffSetInMeter;
                uiwlOffSetInMeter = wlOffsetUpper;
            }

            // The upper parallel-body forward position, 4.0 when absent, is passed as the starting
            // position for the code 3 aft end.
            double uiwlP = (csisMod.CIceClassDataAttr.IsmUiwlParallelFwdXNull()) ? 4.0
                       : csisMod.CIceClassDataAttr.mUiwlParallelFwdX;
            // Aft end of the strip. For codes other than 3, 4 and 5 it equals Lpp.
            double xUpperPlateExtend = GetBalticUpperBowRegionAftPosition(iceClass,
                   uiwlP, lpp, lengthL);
            double zUpperPlateExtend = GetDraftInMeterAtXPos(xUpperPlateExtend, csisMod,
                   IceWaterLine.Upper) + uiwlOffSetInMeter;
            IceRegionPoint uiwlPlatePoint = new IceRegionPoint(xUpperPlateExtend, zUpperPlateExtend);
            IceRegionPoint uiwlFramePoint = new IceRegionPoint(xUpperPlateExtend, zUpperPlateExtend
                + upperBowFrameZ);
            // The stem angle defaults to 90, which skips the rake shift below.
            double uTAngle10Degrees = (csisMod.CIceClassDataAttr.IsmStemRakeAtClNull()) ? 90.0
                       : csisMod.CIceClassDataAttr.mStemRakeAtCl;
            double A1InRad = (uTAngle10Degrees * Math.PI / 180.0);

            double zLinePlate = GetDraftInMeterAtXPos(lpp, csisMod, IceWaterLine.Upper) + uiwlOffSetInMeter;
            double zLineFrame = zLinePlate + upperBowFrameZ;
            double T = (csisMod.CVesselPrincipleDataAttr.IsmTNull()) ? 0.0 : csisMod.CVesselPrincipleDataAttr.mT;
            double addPC1 = addFwdExtend, addPC2 = addFwdExtend;
            // A raked, non-zero stem angle moves the top and bottom forward points by (z - T) /
            // tan(angle) and ignores addFwdExtend. A vertical stem uses addFwdExtend for both
            // points.
            if (Math.Abs(uTAngle10Degrees - 90.0) > 0.5 && Math.Abs(uTAngle10Degrees) > 0)
            {
                //Upper line
                addPC1 = (zLineFrame - T) / Math.Tan(A1InRad);
                addPC2 = (zLinePlate - T) / Math.Tan(A1InRad);
            }

            // A shift longer than Lpp is discarded and the point stays at Lpp, which bounds the
            // result when the tangent is very small.
            if (Math.Abs(addPC1) > lpp)
            {
                addPC1 = 0.0;
            }

            if (Math.Abs(addPC2) > lpp)
            {
                addPC2 = 0.0;
            }

            IceRegionPoint framePoint = new IceRegionPoint(lpp, zLineFrame);
            IceRegionPoint plateLpPoint = new IceRegionPoint(lpp, zLinePlate);
            IceRegionPoint frameCoordinate = new IceRegionPoint(lpp + addPC1, zLineFrame);
            IceRegionPoint plateCoordinate = new IceRegionPoint(lpp + addPC2, zLinePlate);

            // Order: the top edge from the stem going aft, down the aft end, then the bottom edge
            // forward to the stem. A corner at Lpp is added only when the stem point lies forward
            // of it.
            res.Add(frameCoordinate);
            if (addPC1 > 0.0)
            {
                res.Add(framePoint);
            }

            double uX1;
            double uT1;
            double uX2;
            double uT2;
            double uX3;
            double uT3;

            GetWaterLinePoints(csisMod, IceWaterLine.Upper, out uX1, out uT1, out uX2, out uT2, out uX3, out uT3);

            // The upper waterline's middle point becomes a knuckle on both edges when it lies
            // between the aft end and Lpp. The same test is repeated for the bottom edge.
            if (uX2 > xUpperPlateExtend && uX2 < lpp)
            {
                res.Add(new IceRegionPoint(uX2, uT2 + uiwlOffSetInMeter + upperBowFrameZ));
            }

            res.Add(uiwlFramePoint);
            res.Add(uiwlPlatePoint);
            if (uX2 > xUpperPlateExtend && uX2 < lpp)
            {
                res.Add(new IceRegionPoint(uX2, uT2 + uiwlOffSetInMeter));
            }

            if (addPC2 > 0.0)
            {
                res.Add(plateLpPoint);
            }
            res.Add(plateCoordinate);
            return res;
        }

        /// <summary>
        /// Ices the region upper bow, forefoot.
        /// </summary>
        /// <param name="csisMod">The csisMod.</param>
        /// <param name="structure">The structure.</param>
        /// <returns></returns>
        public static IceRegionPointCollection IceRegionForeFoot(CsisShipData csisMod, IceClassStructureType structure)
        {
            // Outlines the fore foot below the bow belt, from the belt's lower edge at the stem
            // down to z 0 and aft to the fore foot aft position. Returns an empty collection when
            // the model, Lpp or ice code is absent; the rule length falls back to 5.0.
            IceRegionPointCollection res = new IceRegionPointCollection();
            if (csisMod == null || csisMod.CVesselPrincipleDataAttr.IsmLppNull()
               || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return res;
            }

            double lpp = csisMod.CVesselPrincipleDataAttr.mLpp;
            double lengthL = (csisMod.CVesselPrincipleDataAttr.IsmLruleNull()) ? 5.0 : csisMod.CVesselPrincipleDataAttr.mLrule;
            int iceClass = (csisMod.CVesselClassNotationsAttr.IsmIceCodeNull()) ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
            double addTobeDefined, wlOffset;

            // Only the lower plate offset is used. It is negative, so the top edge sits that far
            // below the lower waterline; for example, code 3 Bow plates give -1.2.
            GetIceBeltExtension(iceClass, IceClassStructureType.Plates, IceBeltRegion.Bow, false,
                   out addTobeDefined, out wlOffset);
            double bowZ = wlOffset;
            double liwlP = (csisMod.CIceClassDataAttr.IsmLiwlParallelFwdXNull()) ? 3.0
                       : csisMod.CIceClassDataAttr.mLiwlParallelFwdX;
            // The fore foot aft position, 0 when absent, is raised to at least the lower
            // parallel-body forward position minus the border offset. Example: position 120 and
            // length 100 give an offset of 4, so a stored value of 110 becomes 116.
            double temporisatorF = (csisMod.CIceClassDataAttr.IsmForeFootAftPosNull()) ? 0.0
                       : csisMod.CIceClassDataAttr.mForeFootAftPos;
            double dxAftOffset = liwlP - GetAftOffsetForBorderLineBetweenIceBeltRegions(iceClass, lengthL);
            if (temporisatorF < dxAftOffset)
            {
                temporisatorF = dxAftOffset;
            }

            // Frames use their own lower offset instead of the plate one.
            if (structure == IceClassStructureType.Frames)
            {
                double wlOffsetUpper, wlOffsetLower;
                GetIceBeltExtension(iceClass, IceClassStructureType.Frames, IceBeltRegion.Bow, false,
                       out wlOffsetUpper, out wlOffsetLower);
                bowZ = wlOffsetLower;
            }

            double zLowerExtend = GetDraftInMeterAtXPos(temporisatorF, csisMod, IceWaterLine.Lower);
            IceRegionPoint temporisatorPoint = new IceRegionPoint(temporisatorF, 0);
            IceRegionPoint temporisatorTopPoint = new IceRegionPoint(temporisatorF, zLowerExtend + bowZ);
            double uTAngle10Degrees = (csisMod.CIceClassDataAttr.IsmStemRakeAtClNull()) ? 90.0
                       : csisMod.CIceClassDataAttr.mStemRakeAtCl;
            double A1InRad = (uTAngle10Degrees * Math.PI / 180.0);

            // Top edge height at Lpp: the lower waterline there plus the negative bowZ.
            double zMaxLine = GetDraftInMeterAtXPos(lpp, csisMod, IceWaterLine.Lower)
               + bowZ;
            double T = (csisMod.CVesselPrincipleDataAttr.IsmTNull()) ? 0.0 : csisMod.CVesselPrincipleDataAttr.mT;

            double addPC1 = 0.0, addPC2 = 0.0;
            // For a raked stem, the top point moves by (zMax - T) / tan and the bottom point at z
            // 0 by -T / tan. For example, T 8 and rake 60 put the bottom point 4.62 aft of Lpp.
            if (Math.Abs(uTAngle10Degrees - 90.0) > 0.5)
            {
                //Upper line
                addPC1 = (zMaxLine - T) / Math.Tan(A1InRad);
                addPC2 = (0 - T) / Math.Tan(A1InRad);
            }

            IceRegionPoint maxCoords = new IceRegionPoint(lpp + addPC1,
               zMaxLine);
            IceRegionPoint minCoords = new IceRegionPoint(lpp + addPC2, 0);
            // Order: stem top, optional lower-waterline knuckle, aft top, aft bottom at z 0, then
            // stem bottom.
            res.Add(maxCoords);
            double uX1;
            double uT1;
            double uX2;
            double uT2;
            double uX3;
            double uT3;

            GetWaterLinePoints(csisMod, IceWaterLine.Lower, out uX1, out uT1, out uX2, out uT2, out uX3, out uT3);

            // The knuckle is added when the lower waterline's middle x lies between the aft
            // position and the shifted stem top.
            if (uX2 > temporisatorF && uX2 < (lpp + addPC1))
            {
                res.Add(new IceRegionPoint(uX2, uT2 + bowZ));
            }
            res.Add(temporisatorTopPoint);
            res.Add(temporisatorPoint);
            res.Add(minCoords);

            return res;
        }

        /// <summary>
        /// Ices the first renforced region lower bow.
        /// </summary>
        /// <param name="csisMod">The csisMod.</param>
        /// <param name="lowerTurnOfBilgeZ">The lower turn of bilge z.</param>
        /// <returns></returns>
        public static IceRegionPointCollection IceRegionBowLower(CsisShipData csisMod, double lowerTurnOfBilgeZ)
        {
            // Floor of the region: the bilge height, but never below 0.002.
            var epMin = Math.Max(0.002, lowerTurnOfBilgeZ);
            IceRegionPointCollection res = new IceRegionPointCollection();
            if (csisMod == null || csisMod.CVesselPrincipleDataAttr.IsmLppNull()
               || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return res;
            }

            double lengthL = (csisMod.CVesselPrincipleDataAttr.IsmLruleNull()) ? 5.0 : csisMod.CVesselPrincipleDataAttr.mLrule;
            int iceClass = (csisMod.CVesselClassNotationsAttr.IsmIceCodeNull()) ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
            double addTobeDefined, wlOffset;

            GetIceBeltExtension(iceClass, IceClassStructureType.Plates, IceBeltRegion.Bow, false,
                   out addTobeDefined, out wlOffset);
            double dxAftOffset = GetAftOffsetForBorderLineBetweenIceBeltRegions(iceClass, lengthL);
            // Both parallel-body forward positions fall back to 3.0 here.
            double uiwlP1 = ((csisMod.CIceClassDataAttr.IsmUiwlParallelFwdXNull()) ? 3.0
                       : csisMod.CIceClassDataAttr.mUiwlParallelFwdX);
            double liwlP1 = ((csisMod.CIceClassDataAttr.IsmLiwlParallelFwdXNull()) ? 3.0
                       : csisMod.CIceClassDataAttr.mLiwlParallelFwdX);
            double zUiwlP1 = GetDraftInMeterAtXPos(uiwlP1, csisMod, IceWaterLine.Upper);
            double zLiwlP1 = GetDraftInMeterAtXPos(liwlP1, csisMod, IceWaterLine.Lower);
            double addPC1 = 0;
            // addPC1 shifts x along the slope between the two waterline ends, turning the negative
            // lower offset into a length. Example: offset -1.2, positions 100 and 95, and heights
            // 10 and 7 give 1.2 * 5 / 3 = 2. There is no shift when the upper height is not above
            // the lower.
            if ((zUiwlP1 - zLiwlP1) > 0)
            {
                addPC1 = ((0 - wlOffset) * (uiwlP1 - liwlP1) / (zUiwlP1 - zLiwlP1));
            }
            double temporisatorF = (csisMod.CIceClassDataAttr.IsmForeFootAftPosNull()) ? 0.0
                       : csisMod.CIceClassDataAttr.mForeFootAftPos;
            // Aft end of the region: the lower parallel position minus the border offset minus
            // that shift.
            double xLowerPlateExtend = liwlP1 - dxAftOffset - addPC1;

            // Applies only to code 3, and only when the fore foot aft position lies forward of
            // this aft end; otherwise the collection stays empty.
            if (temporisatorF > xLowerPlateExtend && (iceClass == 3))
            {
                double zLowerExtend = GetDraftInMeterAtXPos(xLowerPlateExtend, csisMod, IceWaterLine.Lower);
                double zLowerExtendForeFoot = GetDraftInMeterAtXPos(temporisatorF, csisMod, IceWaterLine.Lower);
                IceRegionPoint unrealCoordinate = new IceRegionPoint(xLowerPlateExtend, epMin);
                IceRegionPoint unrealBilge = new IceRegionPoint(temporisatorF, epMin);
                IceRegionPoint temporisatorTopPoint = new IceRegionPoint(xLowerPlateExtend, zLowerExtend + wlOffset);
                IceRegionPoint forepointTopPoint = new IceRegionPoint(temporisatorF, zLowerExtendForeFoot + wlOffset);

                // Order: aft floor, forward floor, forward top at the fore foot, optional knuckle,
                // then aft top.
                res.Add(unrealCoordinate);
                res.Add(unrealBilge);
                res.Add(forepointTopPoint);

                double uX1;
                double uT1;
                double uX2;
                double uT2;
                double uX3;
                double uT3;

                GetWaterLinePoints(csisMod, IceWaterLine.Lower, out uX1, out uT1, out uX2, out uT2, out uX3, out uT3);

                if (uX2 > xLowerPlateExtend && uX2 < temporisatorF)
                {
                    res.Add(new IceRegionPoint(uX2, uT2 + wlOffset));
                }
                res.Add(temporisatorTopPoint);
            }

            return res;
        }

        /// <summary>
        /// Ices the first renforced region bow, bottom.
        /// </summary>
        /// <param name="csisMod">The csisMod.</param>
        /// <param name="lowerTurnOfBilgeZ">The lower turn of bilge z.</param>
        /// <returns></returns>
        public static IceRegionPointCollection IceRegionBowBottom(CsisShipData csisMod, double lowerTurnOfBilgeZ)
        {
            IceRegionPointCollection res = new IceRegionPointCollection();

            if (csisMod == null || csisMod.CVesselPrincipleDataAttr.IsmLppNull()
               || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return res;
            }

            double lengthL = (csisMod.CVesselPrincipleDataAttr.IsmLruleNull()) ? 5.0 : csisMod.CVesselPrincipleDataAttr.mLrule;
            int iceClass = (csisMod.CVesselClassNotationsAttr.IsmIceCodeNull()) ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
            double addTobeDefined, wlOffset;

            GetIceBeltExtension(iceClass, IceClassStructureType.Plates, IceBeltRegion.Bow, false,
                   out addTobeDefined, out wlOffset);

            double dxAftOffset = GetAftOffsetForBorderLineBetweenIceBeltRegions(iceClass, lengthL);
            double uiwlP1 = ((csisMod.CIceClassDataAttr.IsmUiwlParallelFwdXNull()) ? 3.0
                       : csisMod.CIceClassDataAttr.mUiwlParallelFwdX);
            double liwlP1 = ((csisMod.CIceClassDataAttr.IsmLiwlParallelFwdXNull()) ? 3.0
                       : csisMod.CIceClassDataAttr.mLiwlParallelFwdX);
            double zUiwlP1 = GetDraftInMeterAtXPos(uiwlP1, csisMod, IceWaterLine.Upper);
            double zLiwlP1 = GetDraftInMeterAtXPos(liwlP1, csisMod, IceWaterLine.Lower);
            double addPC1 = 0;
            if ((zUiwlP1 - zLiwlP1) > 0)
            {
                addPC1 = ((0 - wlOffset) * (uiwlP1 - liwlP1) / (zUiwlP1 - zLiwlP1));
            }

            double temporisatorF = (csisMod.CIceClassDataAttr.IsmForeFootAftPosNull()) ? 0.0
                       : csisMod.CIceClassDataAttr.mForeFootAftPos;
            double xLowerPlateExtend = liwlP1 - dxAftOffset - addPC1;
            // Uses the same aft and forward x and the same code 3 condition as the lower bow
            // region, but the region is a rectangle from just below z 0 to just above the bilge
            // height.
            if (temporisatorF > xLowerPlateExtend && (iceClass == 3))
            {
                // The 0.002 margins take the rectangle slightly past z 0 and the bilge height.
                // Points are added aft bottom, forward bottom, forward top, aft top, going round
                // the rectangle.
                IceRegionPoint lbp1 = new IceRegionPoint(xLowerPlateExtend, -0.002);
                IceRegionPoint lbp2 = new IceRegionPoint(temporisatorF, -0.002);
                IceRegionPoint lbp3 = new IceRegionPoint(xLowerPlateExtend, lowerTurnOfBilgeZ + 0.002);
                IceRegionPoint lbp4 = new IceRegionPoint(temporisatorF, lowerTurnOfBilgeZ + 0.002);
                res.Add(lbp1);
                res.Add(lbp2);
                res.Add(lbp4);
                res.Add(lbp3);
            }

            return res;
        }

        /// <summary>
        /// Ices the region middle body for plate.
        /// </summary>
        /// <param name="csisMod">The csisMod.</param>
        /// <returns></returns>
        public static IceRegionPointCollection IceRegionMidbodyForPlate(CsisShipData csisMod)
        {
            // Midbody outline with the plate offsets for the Midbody region; empty when there is
            // no model or ice code.
            if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return new IceRegionPointCollection();
            }
            double uiwlOffSetInMeter, liwlOffSetInMeter;
            GetIceBeltExtension(csisMod.CVesselClassNotationsAttr.mIceCode,
                   IceClassStructureType.Plates, IceBeltRegion.Midbody, false,
                   out uiwlOffSetInMeter, out liwlOffSetInMeter);
            return IceRegionMidbody(csisMod, uiwlOffSetInMeter, liwlOffSetInMeter);
        }

        /// <summary>
        /// Ices the region middle body for frame.
        /// </summary>
        /// <param name="csisMod">The csisMod.</param>
        /// <returns></returns>
        public static IceRegionPointCollection IceRegionMidbodyForFrame(CsisShipData csisMod)
        {
            // Frame offsets. For code 3 they put the lower edge at -2.0 instead of the plate value
            // of -1.2.
            if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return new IceRegionPointCollection();
            }
            double uiwlOffSetInMeter, liwlOffSetInMeter;
            GetIceBeltExtension(csisMod.CVesselClassNotationsAttr.mIceCode,
                   IceClassStructureType.Frames, IceBeltRegion.Midbody, false,
                   out uiwlOffSetInMeter, out liwlOffSetInMeter);
            return IceRegionMidbody(csisMod, uiwlOffSetInMeter, liwlOffSetInMeter);
        }

        /// <summary>
        /// Polars the ice region midbody ice belt.
        /// </summary>
        /// <param name="csisMod">The csisMod.</param>
        /// <returns></returns>
        public static IceRegionPointCollection PolarIceRegionMidbodyIceBelt(CsisShipData csisMod)
        {
            // Same call as the plate midbody. Codes 8 and above reach the polar offsets through
            // GetIceBeltExtension.
            if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return new IceRegionPointCollection();
            }
            double uiwlOffSetInMeter, liwlOffSetInMeter;
            GetIceBeltExtension(csisMod.CVesselClassNotationsAttr.mIceCode,
                   IceClassStructureType.Plates, IceBeltRegion.Midbody, false,
                   out uiwlOffSetInMeter, out liwlOffSetInMeter);
            return IceRegionMidbody(csisMod, uiwlOffSetInMeter, liwlOffSetInMeter);
        }

        /// <summary>
        /// Polars the ice region midbody lower.
        /// </summary>
        /// <param name="csisMod">The csisMod.</param>
        /// <param name="bottomUpperZ">The bottom upper z.</param>
        /// <returns></returns>
        public static IceRegionPointCollection PolarIceRegionMidbodyLower(CsisShipData csisMod, double bottomUpperZ = 0.0)
        {
            // Builds the region between the midbody belt's lower edge and bottomUpperZ. Its aft
            // side is at the stern intermediate forward position and its forward side at the
            // bow/midbody border, giving aft lower edge, aft bottom, forward bottom, forward lower
            // edge, then an optional knuckle. Empty when the model, ice code or Lpp is absent; the
            // rule length falls back to 5.
            if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return new IceRegionPointCollection();
            }
            double uiwlOffSetInMeter, liwlOffSetInMeter;
            int iceClass = csisMod.CVesselClassNotationsAttr.mIceCode;
            GetIceBeltExtension(iceClass,
                   IceClassStructureType.Plates, IceBeltRegion.MidbodyLower, false,
                   out uiwlOffSetInMeter, out liwlOffSetInMeter);
            IceRegionPointCollection iceBorderPoints = new IceRegionPointCollection();
            if (csisMod.CVesselPrincipleDataAttr.IsmLppNull())
            {
                return iceBorderPoints;
            }
            double lengthL = csisMod.CVesselPrincipleDataAttr.IsmLruleNull() ? 5 : csisMod.CVesselPrincipleDataAttr.mLrule;
            // The aft parallel-body position is 1.0 when absent, and the astern flag is false when
            // absent.
            double uiwlP1 = (csisMod.CIceClassDataAttr.IsmUiwlParallelAftXNull()) ? 1.0
                       : csisMod.CIceClassDataAttr.mUiwlParallelAftX;
            bool operatesAstern = (csisMod.CIceClassDataAttr.IsmIsDesignedForAsternOperationNull()) ? false :
                   (csisMod.CIceClassDataAttr.mIsDesignedForAsternOperation);
            bool isIceBreaker = CheckIfIceBreaker(csisMod);
            double x = GetPolarSternIntermediateRegionFwdPosition(
                  iceClass, uiwlP1, lengthL,
                  operatesAstern, isIceBreaker);

            AddLineBetweenPolarMidBodyAndSternRegions(csisMod, iceBorderPoints, x,
                   uiwlOffSetInMeter, liwlOffSetInMeter, false, true, bottomUpperZ);
            // Here the forward border's offset is computed from the rule length rather than from
            // Lpp.
            AddLineBetweenPolarBowIntermAndMidBodyRegions(csisMod, iceBorderPoints, lengthL,
                   uiwlOffSetInMeter, liwlOffSetInMeter, true, true, bottomUpperZ);
            // Indices 0 and 3 are the aft and forward lower-edge points, and the knuckle must lie
            // strictly between them.
            double uiwlP11 = iceBorderPoints[0].XposInMeter;
            double uiwlP2 = iceBorderPoints[3].XposInMeter;
            double xLowerForEndPoint = GetLowerPointOrDefaultXpos(csisMod.CIceClassDataAttr.GetCLowerIceClassWaterLineRows(), 1, 0.0);
            if (xLowerForEndPoint > uiwlP11 && xLowerForEndPoint < uiwlP2)
            {
                double draftInMeterAtXPos = GetDraftInMeterAtXPos(xLowerForEndPoint, csisMod,
                       IceWaterLine.Lower);
                IceRegionPoint endPoint = new IceRegionPoint(xLowerForEndPoint,
                       draftInMeterAtXPos + liwlOffSetInMeter);
                iceBorderPoints.Add(endPoint);
            }

            return iceBorderPoints;
        }

        /// <summary>
        /// Returns true only when the ship type notation equals 32; an absent notation counts as 0.
        /// </summary>
        private static bool CheckIfIceBreaker(CsisShipData csisMod)
        {
            int stn = (csisMod.CVesselClassNotationsAttr.IsmShipTypeNotationNull()) ? 0 :
                   csisMod.CVesselClassNotationsAttr.mShipTypeNotation;
            return (stn == 32);
        }
        /// <summary>
        /// Adds the two points of the midbody/stern border. Below code 8 they start at the upper
        /// and lower aft parallel-body positions, 1.0 and 0.0 when absent, and MoveAndAddPoints
        /// moves them aft by the border offset. For codes 8 and above both points start at a polar
        /// position and the offset is negated.
        /// </summary>
        private static void AddLineBetweenMidbodyAndSternRegions(CsisShipData csisMod, IceRegionPointCollection iceBorderPoints,
                   double rulelengthL, double uiwlOffsetInMeter, double liwlOffsetInMeter,
                   out double dxAftOffset, bool switchOrder = false)
        {
            int iceClass = (csisMod.CVesselClassNotationsAttr.IsmIceCodeNull()) ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
            dxAftOffset = GetAftOffsetForBorderLineBetweenIceBeltRegions(iceClass, rulelengthL);

            double uiwlP = (csisMod.CIceClassDataAttr.IsmUiwlParallelAftXNull()) ? 1.0
                       : csisMod.CIceClassDataAttr.mUiwlParallelAftX;
            double xUpperPlateExtend = uiwlP;
            if (iceClass >= 8)
            {
                bool hasIceBreakerNotation = CheckIfIceBreaker(csisMod);
                bool operatesAstern = (csisMod.CIceClassDataAttr.IsmIsDesignedForAsternOperationNull()) ? false :
                   (csisMod.CIceClassDataAttr.mIsDesignedForAsternOperation);
                // Negating the offset makes MoveAndAddPoints shift by the same amount in the other
                // direction, while the position below has the negated offset added, so the two
                // cancel. Example: position 30 and offset 5 start x at 25, and MoveAndAddPoints
                // adds 5 back, giving 30 before the slope shift. The out parameter also returns
                // the negated value.
                dxAftOffset = -1.0 * dxAftOffset;
                // The midbody side (switchOrder false) uses the intermediate forward position when
                // that region exists. The stern side, called with switchOrder true, always uses
                // the stern region's forward position.
                if (HasPolarSternIntermediateIceRegion(iceClass, operatesAstern)
                   && !switchOrder)
                {
                    xUpperPlateExtend = GetPolarSternIntermediateRegionFwdPosition(
                           iceClass, uiwlP, rulelengthL,
                           operatesAstern, hasIceBreakerNotation) + dxAftOffset;
                }
                else
                {
                    xUpperPlateExtend = GetPolarSternRegionFwdPosition(iceClass, uiwlP,
                           rulelengthL, hasIceBreakerNotation) + dxAftOffset;
                }
            }
            double zUpperPlateExtend = GetDraftInMeterAtXPos(xUpperPlateExtend, csisMod, IceWaterLine.Upper);
            IceRegionPoint uiwlPoint = new IceRegionPoint(xUpperPlateExtend, zUpperPlateExtend);

            double liwlP = (csisMod.CIceClassDataAttr.IsmLiwlParallelAftXNull()) ? 0.0
                       : csisMod.CIceClassDataAttr.mLiwlParallelAftX;
            if (iceClass >= 8)
            {
                liwlP = xUpperPlateExtend;
            }
            double zLowerPlateExtend = GetDraftInMeterAtXPos(liwlP, csisMod,
                   IceWaterLine.Lower);
            IceRegionPoint liwlPoint = new IceRegionPoint(liwlP, zLowerPlateExtend);

            MoveAndAddPoints(csisMod, iceBorderPoints, uiwlPoint, liwlPoint,
               uiwlOffsetInMeter, liwlOffsetInMeter, dxAftOffset, switchOrder);
        }

        /// <summary>
        /// Adds a vertical border at the given x: the upper waterline plus the upper offset and the
        /// lower waterline plus the lower offset, or in lower mode the lower edge and bottomUpperZ.
        /// The pair is reversed when switchOrder is set.
        /// </summary>
        private static void AddLineBetweenPolarMidBodyAndSternRegions(CsisShipData csisMod,
                   IceRegionPointCollection iceBorderPoints, double atXposition,
                   double uiwlOffsetInMeter, double liwlOffsetInMeter,
                   bool switchOrder = false, bool isLowerRegion = false, double bottomUpperZ = 0)
        {
            double zUpperPlateExtend = GetDraftInMeterAtXPos(atXposition, csisMod,
                   IceWaterLine.Upper);
            double zLowerPlateExtend = GetDraftInMeterAtXPos(atXposition, csisMod,
                   IceWaterLine.Lower);
            IceRegionPoint uiwlPoint = new IceRegionPoint(atXposition, zUpperPlateExtend
                   + uiwlOffsetInMeter);
            IceRegionPoint liwlPoint = new IceRegionPoint(atXposition, zLowerPlateExtend
                   + liwlOffsetInMeter);
            if (isLowerRegion)
            {
                uiwlPoint = liwlPoint;
                liwlPoint = new IceRegionPoint(atXposition, bottomUpperZ);
            }
            if (switchOrder)
            {
                iceBorderPoints.Add(liwlPoint);
                iceBorderPoints.Add(uiwlPoint);
            }
            else
            {
                iceBorderPoints.Add(uiwlPoint);
                iceBorderPoints.Add(liwlPoint);
            }
        }

        /// <summary>
        /// Outlines the midbody belt: aft upper and lower corners from the stern border, an
        /// optional lower knuckle, forward lower and upper corners from the bow border, and an
        /// optional upper knuckle. Empty when there is no model or rule length.
        /// </summary>
        private static IceRegionPointCollection IceRegionMidbody(CsisShipData csisMod,
                   double uiwlOffsetInMeter, double liwlOffsetInMeter)
        {
            IceRegionPointCollection iceBorderPoints = new IceRegionPointCollection();
            if (csisMod == null || csisMod.CVesselPrincipleDataAttr.IsmLruleNull())
            {
                return iceBorderPoints;
            }
            double lengthL = csisMod.CVesselPrincipleDataAttr.mLrule;
            double dxAftOffset;

            AddLineBetweenMidbodyAndSternRegions(csisMod, iceBorderPoints, lengthL,
                   uiwlOffsetInMeter, liwlOffsetInMeter, out dxAftOffset, false);

            IceWaterLine wl = MelvenixRv5IceClassRulesRegionBorders.IceWaterLine.Lower;
            double uX1;
            double uT1;
            double uX2;
            double uT2;
            double uX3;
            double uT3;

            GetWaterLinePoints(csisMod, wl, out uX1, out uT1, out uX2, out uT2, out uX3, out uT3);

            // Both parallel-body forward positions fall back to 3.0 here.
            double liwlP = (csisMod.CIceClassDataAttr.IsmLiwlParallelFwdXNull()) ? 3.0
                       : csisMod.CIceClassDataAttr.mLiwlParallelFwdX;
            double uiwlP = (csisMod.CIceClassDataAttr.IsmUiwlParallelFwdXNull()) ? 3.0
                       : csisMod.CIceClassDataAttr.mUiwlParallelFwdX;
            double liwlupperLineAtP = GetDraftInMeterAtXPos(liwlP, csisMod,
                   IceWaterLine.Lower);
            double uiwlupperLineAtP = GetDraftInMeterAtXPos(uiwlP, csisMod,
                   IceWaterLine.Upper);
            // The knuckle limit moves by the offset times the x-to-z ratio between the waterline
            // ends. Example: positions 120 and 115, heights 10 and 8, and lower offset -1.2 give 5
            // / 2 * -1.2 = -3, so the limit is 115 minus the border offset minus 3.
            double deltaPwl = uiwlP - liwlP;
            double di = uiwlupperLineAtP - liwlupperLineAtP;
            // Index 1 is the aft border's lower point, which is the aft limit for the lower
            // knuckle.
            double xUpperPlateExtend = iceBorderPoints[1].XposInMeter;

            // For codes 8 and above, the offset returned by the stern border is negative, so
            // subtracting it moves this limit forward.
            double xLowerPlateExtend = liwlP - dxAftOffset;
            if (Math.Abs(di) > 0.0)
            {
                xLowerPlateExtend += (liwlOffsetInMeter * deltaPwl) / di;
            }

            if (uX2 > xUpperPlateExtend && uX2 < xLowerPlateExtend)
            {
                iceBorderPoints.Add(new IceRegionPoint(uX2, uT2 + liwlOffsetInMeter));
            }
            // With switchOrder true, the bow border never hands over to the polar helper. The
            // forward side is therefore built from the parallel-body positions for every code,
            // with the lower x matching the upper one above code 7, lower point first.
            AddLineBetweenBowAndMidbodyRegions(csisMod, iceBorderPoints, lengthL, uiwlOffsetInMeter,
               liwlOffsetInMeter, out dxAftOffset, true, false);
            wl = MelvenixRv5IceClassRulesRegionBorders.IceWaterLine.Upper;
            GetWaterLinePoints(csisMod, wl, out uX1, out uT1, out uX2, out uT2, out uX3, out uT3);
            // The upper knuckle is tested against the first and last points added, which are the
            // aft and forward upper corners.
            double lUpper = iceBorderPoints[0].XposInMeter;
            int upInt = iceBorderPoints.Count - 1;
            double rlUpper = iceBorderPoints[upInt].XposInMeter;
            if (uX2 > lUpper && uX2 < rlUpper)
            {
                iceBorderPoints.Add(new IceRegionPoint(uX2, uT2 + uiwlOffsetInMeter));
            }

            return iceBorderPoints;
        }

        /// <summary>
        /// Ices the region stern for plate.
        /// </summary>
        /// <param name="csisMod">The csisMod.</param>
        /// <param name="addAftExtend">The add aft extend.</param>
        /// <returns></returns>
        public static IceRegionPointCollection IceRegionSternForPlate(CsisShipData csisMod, double addAftExtend = 0)
        {
            // Stern outline with the plate offsets for the Stern region; addAftExtend lengthens it
            // beyond the first lower waterline point.
            if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return new IceRegionPointCollection();
            }
            double uiwlOffSetInMeter, liwlOffSetInMeter;
            GetIceBeltExtension(csisMod.CVesselClassNotationsAttr.mIceCode,
                   IceClassStructureType.Plates, IceBeltRegion.Stern, false,
                   out uiwlOffSetInMeter, out liwlOffSetInMeter);
            return IceRegionStern(csisMod, uiwlOffSetInMeter, liwlOffSetInMeter, addAftExtend);
        }

        /// <summary>
        /// Ices the region stern for frame.
        /// </summary>
        /// <param name="csisMod">The csisMod.</param>
        /// <param name="addAftExtend">The add aft extend.</param>
        /// <returns></returns>
        public static IceRegionPointCollection IceRegionSternForFrame(CsisShipData csisMod, double addAftExtend = 0)
        {
            // Frames in the Stern region; for example, code 3 gives +1.2 and -1.6.
            if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return new IceRegionPointCollection();
            }
            double uiwlOffSetInMeter, liwlOffSetInMeter;
            GetIceBeltExtension(csisMod.CVesselClassNotationsAttr.mIceCode,
                   IceClassStructureType.Frames, IceBeltRegion.Stern, false,
                   out uiwlOffSetInMeter, out liwlOffSetInMeter);
            return IceRegionStern(csisMod, uiwlOffSetInMeter, liwlOffSetInMeter, addAftExtend);
        }

        /// <summary>
        /// Polars the ice region stern intermediate ice belt.
        /// </summary>
        /// <param name="csisMod">The csisMod.</param>
        /// <returns></returns>
        public static IceRegionPointCollection PolarIceRegionSternIntermediateIceBelt(CsisShipData csisMod)
        {
            // Shares PolarIceRegionSternIntermediate with the lower variant; the region value
            // picks belt mode or lower mode.
            return PolarIceRegionSternIntermediate(csisMod, IceBeltRegion.SternIntermediateIceBelt);
        }

        /// <summary>
        /// Polars the ice region stern intermediate lower.
        /// </summary>
        /// <param name="csisMod">The csisMod.</param>
        /// <param name="bottomUpperZ">The bottom upper z.</param>
        /// <returns></returns>
        public static IceRegionPointCollection PolarIceRegionSternIntermediateLower(CsisShipData csisMod, double bottomUpperZ = 0.0)
        {
            return PolarIceRegionSternIntermediate(csisMod, IceBeltRegion.SternIntermediateLower, bottomUpperZ);
        }

        public static IceRegionPointCollection PolarIceRegionSternIceBelt(CsisShipData csisMod,
                   double bottomUpperZ = 0.0, double addAftExtend = 0)
        {
            // Returns the plate stern outline and passes the aft extension on.
            return IceRegionSternForPlate(csisMod, addAftExtend);
        }

        /// <summary>
        /// Builds the region under the stern belt, from bottomUpperZ up to the lower edge, between
        /// the first lower waterline point and the polar stern forward position. Only a null model
        /// gives an empty collection. An absent rule length falls back to 5.0 and an absent ice
        /// code to 0, which makes that forward position 0.
        /// </summary>
        public static IceRegionPointCollection PolarIceRegionSternLower(CsisShipData csisMod,
                   double bottomUpperZ = 0.0, double addAftExtend = 0)
        {
            IceRegionPointCollection iceBorderPoints = new IceRegionPointCollection();
            if (csisMod == null)
            {
                return iceBorderPoints;
            }
            double uX1;
            double uT1;
            double uX2;
            double uT2;
            double uX3;
            double uT3;

            IceWaterLine wl = MelvenixRv5IceClassRulesRegionBorders.IceWaterLine.Lower;
            GetWaterLinePoints(csisMod, wl, out uX1, out uT1, out uX2, out uT2, out uX3, out uT3);
            // A non-zero addAftExtend adds a point that far beyond the first lower waterline
            // point. Its absolute value is used, so either sign gives the same extension.
            if (Math.Abs(addAftExtend) > 0.0)
            {
                iceBorderPoints.Add(new IceRegionPoint(uX1 - Math.Abs(addAftExtend), bottomUpperZ));
            }
            iceBorderPoints.Add(new IceRegionPoint(uX1, bottomUpperZ));
            double lengthL = csisMod.CVesselPrincipleDataAttr.IsmLruleNull() ? 5.0 : csisMod.CVesselPrincipleDataAttr.mLrule;
            int iceClass = (csisMod.CVesselClassNotationsAttr.IsmIceCodeNull()) ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
            double uiwlP1 = ((csisMod.CIceClassDataAttr.IsmUiwlParallelAftXNull()) ? 1.0
                       : csisMod.CIceClassDataAttr.mUiwlParallelAftX);
            bool isIceBreaker = CheckIfIceBreaker(csisMod);
            double x = GetPolarSternRegionFwdPosition(iceClass, uiwlP1, lengthL, isIceBreaker);
            double uiwlOffSetInMeter, liwlOffSetInMeter;
            GetIceBeltExtension(iceClass, IceClassStructureType.Plates, IceBeltRegion.Stern, false,
                   out uiwlOffSetInMeter, out liwlOffSetInMeter);
            // Switched lower mode adds bottomUpperZ at x first and then the lower edge at x,
            // continuing the outline along the bottom and up.
            AddLineBetweenPolarMidBodyAndSternRegions(csisMod, iceBorderPoints, x,
                   uiwlOffSetInMeter, liwlOffSetInMeter, true, true, bottomUpperZ);
            // The knuckle needs a middle x between 0 and x and a positive middle height.
            if (uX2 > 0.0 && uX2 < x && uT2 > 0.0)
            {
                iceBorderPoints.Add(new IceRegionPoint(uX2, uT2 + liwlOffSetInMeter));
            }

            iceBorderPoints.Add(new IceRegionPoint(uX1, uT1 + liwlOffSetInMeter));
            if (Math.Abs(addAftExtend) > 0.0)
            {
                iceBorderPoints.Add(new IceRegionPoint(uX1 - Math.Abs(addAftExtend), uT1 + liwlOffSetInMeter));
            }

            return iceBorderPoints;
        }

        /// <summary>
        /// Follows the same outline idea as the polar stern lower region, but only for code 3. Its
        /// forward side is the lower aft parallel position moved by the border offset and a
        /// slope-based shift, and both aft positions fall back to 3.0.
        /// </summary>
        public static IceRegionPointCollection BalticIceRegionSternLower(CsisShipData csisMod,
                   double bottomUpperZ, double addAftExtend = 0)
        {
            IceRegionPointCollection iceBorderPoints = new IceRegionPointCollection();
            if (csisMod == null)
            {
                return iceBorderPoints;
            }
            double lengthL = (csisMod.CVesselPrincipleDataAttr.IsmLruleNull()) ? 5.0 : csisMod.CVesselPrincipleDataAttr.mLrule;
            int iceClass = (csisMod.CVesselClassNotationsAttr.IsmIceCodeNull()) ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
            // Any other code returns the empty collection, whatever the other data.
            if (iceClass != 3)
            {
                return iceBorderPoints;
            }
            double uiwlOffSetInMeter, liwlOffSetInMeter;
            GetIceBeltExtension(iceClass, IceClassStructureType.Plates, IceBeltRegion.Stern, false,
                   out uiwlOffSetInMeter, out liwlOffSetInMeter);

            double uX1, uT1, uX2,
            uT2, uX3, uT3;
            GetWaterLinePoints(csisMod, IceWaterLine.Lower
            , out uX1, out uT1, out uX2, out uT2
            , out uX3, out uT3);

            if (Math.Abs(addAftExtend) > 0.0)
            {
                iceBorderPoints.Add(new IceRegionPoint(uX1 - Math.Abs(addAftExtend), bottomUpperZ));
            }
            iceBorderPoints.Add(new IceRegionPoint(uX1, bottomUpperZ));

            double dxAftOffset =
            GetAftOffsetForBorderLineBetweenIceBeltRegions(iceClass, lengthL);
            double uiwlP = (csisMod.CIceClassDataAttr.IsmUiwlParallelAftXNull()) ? 3.0
                       : csisMod.CIceClassDataAttr.mUiwlParallelAftX;
            double liwlP = (csisMod.CIceClassDataAttr.IsmLiwlParallelAftXNull()) ? 3.0
                       : csisMod.CIceClassDataAttr.mLiwlParallelAftX;
            double upperLineAtP = GetDraftInMeterAtXPos(uiwlP, csisMod,
                   IceWaterLine.Upper);
            double lowerLineAtP = GetDraftInMeterAtXPos(liwlP, csisMod,
                   IceWaterLine.Lower);
            double deltaPwl = uiwlP - liwlP;
            double dn = upperLineAtP - lowerLineAtP;
            // dxOffset turns the negative lower offset into a length along the slope between the
            // waterline ends. Example: offset -1.0, positions 12 and 10, and heights 9 and 6 give
            // 1.0 * 2 / 3 = 0.667, so x = 10 - border offset - 0.667. There is no shift unless the
            // upper height exceeds the lower.
            double dxOffset = 0.0;
            if (dn > 0.0)
            {
                dxOffset = 0.0 - liwlOffSetInMeter * deltaPwl / dn;
            }
            double yPos = liwlP - dxAftOffset - dxOffset;
            double yZ = GetDraftInMeterAtXPos(yPos, csisMod,
                   IceWaterLine.Lower) + liwlOffSetInMeter;
            // After the points at bottomUpperZ near the first waterline point, the list goes to
            // yPos at bottomUpperZ, up to the lower edge at yPos, through an optional knuckle,
            // then to the lower edge at the first waterline point and an optional extension.
            iceBorderPoints.Add(new IceRegionPoint(yPos, bottomUpperZ));
            iceBorderPoints.Add(new IceRegionPoint(yPos, yZ));

            if (uX2 > 0.0 && uX2 < yPos && uT2 > 0.0)
            {
                iceBorderPoints.Add(new IceRegionPoint(uX2, uT2 + liwlOffSetInMeter));
            }
            iceBorderPoints.Add(new IceRegionPoint(uX1, uT1 + liwlOffSetInMeter));

            if (Math.Abs(addAftExtend) > 0.0)
            {
                iceBorderPoints.Add(new IceRegionPoint(uX1 - Math.Abs(addAftExtend),
                   uT1 + liwlOffSetInMeter));
            }
            return iceBorderPoints;
        }

        /// <summary>
        /// Builds the stern intermediate belt or, for SternIntermediateLower, the region below it
        /// down to bottomUpperZ. Its sides are the stern forward position and the intermediate
        /// forward position. Nothing is added unless the second lies forward of the first.
        /// </summary>
        private static IceRegionPointCollection PolarIceRegionSternIntermediate(CsisShipData csisMod, IceBeltRegion region, double bottomUpperZ = 0.0)
        {
            if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return new IceRegionPointCollection();
            }
            bool isLower = (region == IceBeltRegion.SternIntermediateLower);
            double uiwlOffSetInMeter, liwlOffSetInMeter;
            int iceClass = csisMod.CVesselClassNotationsAttr.mIceCode;
            GetIceBeltExtension(iceClass,
                   IceClassStructureType.Plates, region, false,
                   out uiwlOffSetInMeter, out liwlOffSetInMeter);
            IceRegionPointCollection iceBorderPoints = new IceRegionPointCollection();
            if (csisMod.CVesselPrincipleDataAttr.IsmLppNull())
            {
                return iceBorderPoints;
            }
            double lengthL = csisMod.CVesselPrincipleDataAttr.IsmLruleNull() ? 5 : csisMod.CVesselPrincipleDataAttr.mLrule;
            double uiwlP1 = (csisMod.CIceClassDataAttr.IsmUiwlParallelAftXNull()) ? 1.0
                       : csisMod.CIceClassDataAttr.mUiwlParallelAftX;
            // This variable holds the astern-operation flag, false when absent. It drives both the
            // region test and the astern option of the intermediate position, while isIceBreaker
            // comes from the ship type notation.
            bool hasIceBreakerNotation = (csisMod.CIceClassDataAttr.IsmIsDesignedForAsternOperationNull()) ? false :
                   (csisMod.CIceClassDataAttr.mIsDesignedForAsternOperation);
            bool isIceBreaker = CheckIfIceBreaker(csisMod);
            // Codes below 8, or a false astern flag, give an empty collection.
            if (!HasPolarSternIntermediateIceRegion(iceClass, hasIceBreakerNotation))
            {
                return iceBorderPoints;
            }
            double xSternAftPeak = GetPolarSternRegionFwdPosition(iceClass, uiwlP1,
                   lengthL, isIceBreaker);
            double x = GetPolarSternIntermediateRegionFwdPosition(iceClass, uiwlP1,
                   lengthL, hasIceBreakerNotation, isIceBreaker);
            // Example: aft parallel 20, length 100 and no icebreaker put the stern side at 15, and
            // the astern option puts the forward side at 24, so the region spans 15 to 24.
            if (x > xSternAftPeak)
            {
                AddLineBetweenPolarMidBodyAndSternRegions(csisMod, iceBorderPoints, xSternAftPeak,
                       uiwlOffSetInMeter, liwlOffSetInMeter, false, isLower, bottomUpperZ);
                double xLowerForEndPoint = GetLowerPointOrDefaultXpos(csisMod.CIceClassDataAttr.GetCLowerIceClassWaterLineRows(), 1, 0.0);
                // For the belt, a lower-waterline knuckle between the sides goes after the aft
                // pair. Lower mode skips it here and adds it at the end instead.
                if (xLowerForEndPoint > xSternAftPeak && xLowerForEndPoint < x && !isLower)
                {
                    double draftInMeterAtXPos = GetDraftInMeterAtXPos(xLowerForEndPoint, csisMod,
                           IceWaterLine.Lower);
                    IceRegionPoint endPoint = new IceRegionPoint(xLowerForEndPoint,
                           draftInMeterAtXPos + liwlOffSetInMeter);
                    iceBorderPoints.Add(endPoint);
                }

                AddLineBetweenPolarMidBodyAndSternRegions(csisMod, iceBorderPoints, x,
                       uiwlOffSetInMeter, liwlOffSetInMeter, true, isLower, bottomUpperZ);
                // For the belt, the variable is reloaded with the upper waterline's middle x, so
                // the last point is an upper knuckle. In lower mode it keeps the lower middle x,
                // and the last point is a lower-edge knuckle.
                if (!isLower)
                {
                    xLowerForEndPoint = GetUpperPointOrDefaultXpos(csisMod.CIceClassDataAttr.GetCUpperIceClassWaterLineRows(), 1, 0.0);
                }
                if (xLowerForEndPoint > xSternAftPeak && xLowerForEndPoint < x)
                {
                    if (!isLower)
                    {
                        double draftInMeterAtXPos = GetDraftInMeterAtXPos(xLowerForEndPoint, csisMod,
                               IceWaterLine.Upper);
                        IceRegionPoint endPoint = new IceRegionPoint(xLowerForEndPoint,
                               draftInMeterAtXPos + uiwlOffSetInMeter);
                        iceBorderPoints.Add(endPoint);
                    }
                    else
                    {
                        double draftInMeterAtXPos = GetDraftInMeterAtXPos(xLowerForEndPoint, csisMod,
                               IceWaterLine.Lower);
                        IceRegionPoint endPoint = new IceRegionPoint(xLowerForEndPoint,
                               draftInMeterAtXPos + liwlOffSetInMeter);
                        iceBorderPoints.Add(endPoint);
                    }

                }
            }

            return iceBorderPoints;
        }

        /// <summary>
        /// Outlines the stern belt. In order, it holds a lower-edge point at the first lower
        /// waterline point, an optional lower knuckle, the stern border (lower then upper), an
        /// optional upper knuckle and an upper-edge point at the first upper waterline point, with
        /// optional points addAftExtend beyond each end. Only a null model gives an empty
        /// collection.
        /// </summary>
        private static IceRegionPointCollection IceRegionStern(CsisShipData csisMod,
                   double uiwlOffsetInMeter, double liwlOffsetInMeter, double addAftExtend)
        {
            IceRegionPointCollection iceBorderPoints = new IceRegionPointCollection();
            if (csisMod == null)
            {
                return iceBorderPoints;
            }
            double uX1;
            double uT1;
            double uX2;
            double uT2;
            double uX3;
            double uT3;

            IceWaterLine wl = MelvenixRv5IceClassRulesRegionBorders.IceWaterLine.Lower;
            GetWaterLinePoints(csisMod, wl, out uX1, out uT1, out uX2, out uT2, out uX3, out uT3);
            if (Math.Abs(addAftExtend) > 0.0)
            {
                iceBorderPoints.Add(new IceRegionPoint(uX1 - Math.Abs(addAftExtend), uT1 + liwlOffsetInMeter));
            }
            iceBorderPoints.Add(new IceRegionPoint(uX1, uT1 + liwlOffsetInMeter));
            double dxAftOffset;
            double lengthL = csisMod.CVesselPrincipleDataAttr.IsmLruleNull() ? 5 : csisMod.CVesselPrincipleDataAttr.mLrule;
            int iceClass = (csisMod.CVesselClassNotationsAttr.IsmIceCodeNull()) ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
            dxAftOffset = GetAftOffsetForBorderLineBetweenIceBeltRegions(iceClass, lengthL);
            // The defaults here are 0.0 for the upper and 2.0 for the lower aft parallel position.
            double uiwlP = (csisMod.CIceClassDataAttr.IsmUiwlParallelAftXNull()) ? 0.0
            : csisMod.CIceClassDataAttr.mUiwlParallelAftX;
            double liwlP = (csisMod.CIceClassDataAttr.IsmLiwlParallelAftXNull()) ? 2.0
            : csisMod.CIceClassDataAttr.mLiwlParallelAftX;
            // Forward limit for the lower knuckle. Codes 8 and above use the polar stern forward
            // position instead.
            double xSternExtend = liwlP - dxAftOffset;
            if (iceClass >= 8)
            {
                bool isIceBreaker = CheckIfIceBreaker(csisMod);
                xSternExtend = GetPolarSternRegionFwdPosition(iceClass, uiwlP, lengthL,
                   isIceBreaker);
            }
            if (uX2 > 0.0 && uX2 < xSternExtend)
            {
                iceBorderPoints.Add(new IceRegionPoint(uX2, uT2 + liwlOffsetInMeter));
            }

            // With switchOrder true, the lower point goes first, and for codes 8 and above the
            // border is placed at the stern region's forward position.
            AddLineBetweenMidbodyAndSternRegions(csisMod, iceBorderPoints, lengthL,
                   uiwlOffsetInMeter, liwlOffsetInMeter, out dxAftOffset, true);

            wl = MelvenixRv5IceClassRulesRegionBorders.IceWaterLine.Upper;
            GetWaterLinePoints(csisMod, wl, out uX1, out uT1, out uX2, out uT2, out uX3, out uT3);
            // The upper knuckle limit uses the out offset from the border call, which is negative
            // for codes 8 and above; those codes replace the limit with the stern forward
            // position.
            double xUiwlAtWLU = (uiwlP - dxAftOffset);
            if (iceClass >= 8)
            {
                xUiwlAtWLU = xSternExtend;
            }
            if (uX2 > 0.0 && uX2 < xUiwlAtWLU)
            {
                iceBorderPoints.Add(new IceRegionPoint(uX2, uT2 + uiwlOffsetInMeter));
            }

            iceBorderPoints.Add(new IceRegionPoint(uX1, uT1 + uiwlOffsetInMeter));
            if (Math.Abs(addAftExtend) > 0.0)
            {
                iceBorderPoints.Add(new IceRegionPoint(uX1 - Math.Abs(addAftExtend), uT1 + uiwlOffsetInMeter));
            }

            return iceBorderPoints;
        }

        /// <summary>
        /// Polars the ice region bow intermediate bottom.
        /// </summary>
        /// <param name="csisMod">The csisMod.</param>
        /// <param name="bottomUpperZ">The bottom upper z.</param>
        /// <returns></returns>
        public static IceRegionPointCollection PolarIceRegionBowIntermBottom(CsisShipData csisMod, double bottomUpperZ)
        {
            // Rectangle below the bow intermediate belt for codes 8 and above, from the
            // bow/midbody border position to the polar bow aft position, between just below z 0
            // and bottomUpperZ. The rule length falls back to 10 and the 10-degree position to
            // 6.0.
            IceRegionPointCollection res = new IceRegionPointCollection();
            if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return res;
            }

            int iceClass = (csisMod.CVesselClassNotationsAttr.IsmIceCodeNull()) ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
            double lengthL = csisMod.CVesselPrincipleDataAttr.IsmLruleNull() ? 10 : csisMod.CVesselPrincipleDataAttr.mLrule;
            double dxAftOffset = GetAftOffsetForBorderLineBetweenIceBeltRegions(iceClass, lengthL);
            double uiwlP = (csisMod.CIceClassDataAttr.IsmUiwlParallelFwdXNull()) ? 4.0
                       : csisMod.CIceClassDataAttr.mUiwlParallelFwdX;
            double xUpperPlateExtend =
            uiwlP - dxAftOffset;
            double uX1 = (csisMod.CIceClassDataAttr.IsmUiwlAngle10DegrXNull()) ? 6.0
                       : csisMod.CIceClassDataAttr.mUiwlAngle10DegrX;
            double xPoint4 = GetPolarBowRegionAftPosition(iceClass, uX1, lengthL);

            if (!HasPolarIntermediateBowIceBelt(iceClass))
            {
                return res;
            }

            // Points go first x at the bottom, second x at the bottom, second x at the top, first
            // x at the top, going round the rectangle.
            res.Add(new IceRegionPoint(xUpperPlateExtend, -0.002));
            res.Add(new IceRegionPoint(xPoint4, -0.002));
            res.Add(new IceRegionPoint(xPoint4, bottomUpperZ));
            res.Add(new IceRegionPoint(xUpperPlateExtend, bottomUpperZ));
            return res;
        }

        /// <summary>
        /// Polars the ice region middle body bottom.
        /// </summary>
        /// <param name="csisMod">The csisMod.</param>
        /// <param name="bottomUpperZ">The bottom upper z.</param>
        /// <returns></returns>
        public static IceRegionPointCollection PolarIceRegionMidbodyBottom(CsisShipData csisMod, double bottomUpperZ)
        {
            // Rectangle between the stern intermediate forward position and the bow/midbody
            // border. It is added only when the region test passes and the border lies forward of
            // that position. The rule length falls back to 100.
            IceRegionPointCollection res = new IceRegionPointCollection();
            if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return res;
            }
            int iceClass = (csisMod.CVesselClassNotationsAttr.IsmIceCodeNull()) ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
            double uiwlP1 = (csisMod.CIceClassDataAttr.IsmUiwlParallelAftXNull()) ? 1.0
                       : csisMod.CIceClassDataAttr.mUiwlParallelAftX;
            double lengthL = (csisMod.CVesselPrincipleDataAttr.IsmLruleNull()) ? 100.0
                       : csisMod.CVesselPrincipleDataAttr.mLrule;
            bool hasIceBreakerNotation = (csisMod.CIceClassDataAttr.IsmIsDesignedForAsternOperationNull()) ? false :
                   (csisMod.CIceClassDataAttr.mIsDesignedForAsternOperation);
            bool isIceBreaker = CheckIfIceBreaker(csisMod);
            // The astern flag is passed as the astern option and the notation check as the
            // icebreaker flag, so a ship operating astern moves this side forward.
            double xSternAftPeak = GetPolarSternIntermediateRegionFwdPosition(iceClass, uiwlP1,
                   lengthL, hasIceBreakerNotation, isIceBreaker);
            double dxAftOffset =
            GetAftOffsetForBorderLineBetweenIceBeltRegions(iceClass, lengthL);
            double xUpperPlateExtend =
            ((csisMod.CIceClassDataAttr.IsmUiwlParallelFwdXNull()) ? 4.0
            : csisMod.CIceClassDataAttr.mUiwlParallelFwdX) - dxAftOffset;
            if (!HasPolarMidbodyBottomIceRegion(iceClass, isIceBreaker))
            {
                return res;
            }

            if (xUpperPlateExtend > xSternAftPeak)
            {
                res.Add(new IceRegionPoint(xSternAftPeak, -0.002));
                res.Add(new IceRegionPoint(xUpperPlateExtend, -0.002));
                res.Add(new IceRegionPoint(xUpperPlateExtend, bottomUpperZ));
                res.Add(new IceRegionPoint(xSternAftPeak, bottomUpperZ));
            }

            return res;
        }

        /// <summary>
        /// Polars the ice region stern intermediate botoom.
        /// </summary>
        /// <param name="csisMod">The csisMod.</param>
        /// <param name="bottomUpperZ">The bottom upper z.</param>
        /// <returns></returns>
        public static IceRegionPointCollection PolarIceRegionSternIntermBottom(CsisShipData csisMod, double bottomUpperZ)
        {
            // Rectangle between the stern forward position and the stern intermediate forward
            // position. It is added only when the intermediate region exists and its forward side
            // is further forward.
            IceRegionPointCollection res = new IceRegionPointCollection();
            if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return res;
            }

            int iceClass = (csisMod.CVesselClassNotationsAttr.IsmIceCodeNull()) ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
            double uiwlP1 = (csisMod.CIceClassDataAttr.IsmUiwlParallelAftXNull()) ? 1.0
                       : csisMod.CIceClassDataAttr.mUiwlParallelAftX;
            double lengthL = (csisMod.CVesselPrincipleDataAttr.IsmLruleNull()) ? 100.0
                       : csisMod.CVesselPrincipleDataAttr.mLrule;
            bool hasIceBreakerNotation = (csisMod.CIceClassDataAttr.IsmIsDesignedForAsternOperationNull()) ? false :
                   (csisMod.CIceClassDataAttr.mIsDesignedForAsternOperation);
            bool isIceBreaker = CheckIfIceBreaker(csisMod);
            double xForefootAftPeak = GetPolarSternRegionFwdPosition(iceClass,
                   uiwlP1, lengthL, isIceBreaker);
            double xSternAftPeak = GetPolarSternIntermediateRegionFwdPosition(iceClass, uiwlP1,
                   lengthL, hasIceBreakerNotation, isIceBreaker);
            if (!HasPolarSternIntermediateIceRegion(iceClass, hasIceBreakerNotation))
            {
                return res;
            }
            if (xSternAftPeak > xForefootAftPeak)
            {
                res.Add(new IceRegionPoint(xForefootAftPeak, -0.002));
                res.Add(new IceRegionPoint(xSternAftPeak, -0.002));
                res.Add(new IceRegionPoint(xSternAftPeak, bottomUpperZ));
                res.Add(new IceRegionPoint(xForefootAftPeak, bottomUpperZ));
            }

            return res;
        }

        /// <summary>
        /// Polars the ice region stern bottom.
        /// </summary>
        /// <param name="csisMod">The csisMod.</param>
        /// <param name="bottomUpperZ">The bottom upper z.</param>
        /// <param name="addAftExtend">The add aft extend.</param>
        /// <returns></returns>
        public static IceRegionPointCollection PolarIceRegionSternBottom(CsisShipData csisMod, double bottomUpperZ,
                   double addAftExtend)
        {
            // Rectangle from 0, or addAftExtend beyond it, to the stern forward position. It needs
            // an icebreaker or a code from 8 to 12.
            IceRegionPointCollection res = new IceRegionPointCollection();
            if (csisMod == null || csisMod.CVesselClassNotationsAttr.IsmIceCodeNull())
            {
                return res;
            }

            int iceClass = (csisMod.CVesselClassNotationsAttr.IsmIceCodeNull()) ? 0 : csisMod.CVesselClassNotationsAttr.mIceCode;
            double uiwlP1 = (csisMod.CIceClassDataAttr.IsmUiwlParallelAftXNull()) ? 1.0
                       : csisMod.CIceClassDataAttr.mUiwlParallelAftX;
            double lengthL = (csisMod.CVesselPrincipleDataAttr.IsmLruleNull()) ? 100.0
                       : csisMod.CVesselPrincipleDataAttr.mLrule;
            bool isIceBreaker = CheckIfIceBreaker(csisMod);
            double xForefootAftPeak = GetPolarSternRegionFwdPosition(iceClass,
                   uiwlP1, lengthL, isIceBreaker);
            if (!HasPolarSternBottomIceRegion(iceClass, isIceBreaker))
            {
                return res;
            }

            res.Add(new IceRegionPoint(0.0 - Math.Abs(addAftExtend), -0.002));
            res.Add(new IceRegionPoint(xForefootAftPeak, -0.002));
            res.Add(new IceRegionPoint(xForefootAftPeak, bottomUpperZ));
            res.Add(new IceRegionPoint(0.0 - Math.Abs(addAftExtend), bottomUpperZ));
            return res;
        }

        /// <summary>
        /// Gets the water line points.
        /// </summary>
        /// <param name="csisMod">The csisMod.</param>
        /// <param name="wl">The wl.</param>
        /// <param name="uX1">The u x1.</param>
        /// <param name="uT1">The u t1.</param>
        /// <param name="uX2">The u x2.</param>
        /// <param name="uT2">The u t2.</param>
        /// <param name="uX3">The u x3.</param>
        /// <param name="uT3">The u t3.</param>
        private static void GetWaterLinePoints(CsisShipData csisMod, IceWaterLine wl,
                   out double uX1, out double uT1, out double uX2, out double uT2, out double uX3, out double uT3)
        {
            // All outputs start at 0, so the early return and the exception path leave defined
            // values.
            uX1 = 0.0; uT1 = 0.0; uX2 = 0.0; uT2 = 0.0; uX3 = 0.0; uT3 = 0.0;
            try
            {
                if (csisMod == null)
                {
                    return;
                }

                bool isUpper = wl == IceWaterLine.Upper;
                // Lpp, 5.0 when absent, supplies the default x values: 0 for the first point,
                // Lpp/2 for the middle and Lpp for the last. Absent heights default to 0.
                double lpp = (csisMod.CVesselPrincipleDataAttr.IsmLppNull()) ? 5.0
                   : csisMod.CVesselPrincipleDataAttr.mLpp;
                if (isUpper)
                {
                    // Rows 0, 1 and 2 are read as the first, middle and last points. Fewer than
                    // three rows throws inside the try.
                    ShipDataDS.CUpperIceClassWaterLineRow[] uiwlRows = csisMod.CIceClassDataAttr.GetCUpperIceClassWaterLineRows();
                    uX1 = GetUpperPointOrDefaultXpos(uiwlRows, 0, 0.0);
                    uT1 = GetUpperPointOrDefaultZpos(uiwlRows, 0, 0.0);
                    uX2 = GetUpperPointOrDefaultXpos(uiwlRows, 1, lpp / 2.0);
                    uT2 = GetUpperPointOrDefaultZpos(uiwlRows, 1, 0.0);
                    uX3 = GetUpperPointOrDefaultXpos(uiwlRows, 2, lpp);
                    uT3 = GetUpperPointOrDefaultZpos(uiwlRows, 2, 0.0);
                }
                else
                {
                    ShipDataDS.CLowerIceClassWaterLineRow[] uiwlRows = csisMod.CIceClassDataAttr.GetCLowerIceClassWaterLineRows();
                    uX1 = GetLowerPointOrDefaultXpos(uiwlRows, 0, 0.0);
                    uT1 = GetLowerPointOrDefaultZpos(uiwlRows, 0, 0.0);
                    uX2 = GetLowerPointOrDefaultXpos(uiwlRows, 1, lpp / 2.0);
                    uT2 = GetLowerPointOrDefaultZpos(uiwlRows, 1, 0.0);
                    uX3 = GetLowerPointOrDefaultXpos(uiwlRows, 2, lpp);
                    uT3 = GetLowerPointOrDefaultZpos(uiwlRows, 2, 0.0);
                }
                // A middle height at or below 0.000001 collapses the middle point onto the last
                // one, so the waterline becomes one straight segment from the first point to the
                // last.
                if (uT2 <= 0.000001)
                {
                    uT2 = uT3;
                    uX2 = uX3;
                }
            }
            catch (Exception)
            {
                // On any exception the first height is set to -1, and outputs already assigned
                // before the failure keep their values.
                uT1 = -1.0;
            }

        }

        /// <summary>
        /// Returns the row's x, or the default when that field is null. The four row readers share
        /// this pattern, and indx must lie inside the array.
        /// </summary>
        private static double GetUpperPointOrDefaultXpos(ShipDataDS.CUpperIceClassWaterLineRow[] rows, int indx, double defaultVal)
        {
            if (!rows[indx].IsmXposNull())
            {
                return rows[indx].mXpos;
            }

            return defaultVal;
        }

        private static double GetUpperPointOrDefaultZpos(ShipDataDS.CUpperIceClassWaterLineRow[] rows, int indx, double defaultVal)
        {
            if (!rows[indx].IsmZposNull())
            {
                return rows[indx].mZpos;
            }

            return defaultVal;
        }
        private static double GetLowerPointOrDefaultXpos(ShipDataDS.CLowerIceClassWaterLineRow[] rows, int indx, double defaultVal)
        {
            if (!rows[indx].IsmXposNull())
            {
                return rows[indx].mXpos;
            }

            return defaultVal;
        }

        private static double GetLowerPointOrDefaultZpos(ShipDataDS.CLowerIceClassWaterLineRow[] rows, int indx, double defaultVal)
        {
            if (!rows[indx].IsmZposNull())
            {
                return rows[indx].mZpos;
            }

            return defaultVal;
        }

        /// <summary>
        /// Reads the waterline height at x by linear interpolation over the three points, holding
        /// the end heights beyond the first and last x. Example: points (0, 8), (50, 9) and (100,
        /// 10) give 9.5 at x 75, 8 at x -5 and 10 at x 120. A null model gives 0 and an exception
        /// gives -1.
        /// </summary>
        internal static double GetDraftInMeterAtXPos(double xPosInMeter, CsisShipData csisMod,
                   IceWaterLine wl = IceWaterLine.Upper)
        {
            try
            {
                if (csisMod == null)
                {
                    return 0.0;
                }

                double uX1;
                double uT1;
                double uX2;
                double uT2;
                double uX3;
                double uT3;

                GetWaterLinePoints(csisMod, wl, out uX1, out uT1, out uX2, out uT2, out uX3, out uT3);

                double res;
                // The checks run from the last point backwards, so a collapsed middle point (x2
                // equal to x3) never reaches the division by x3 - x2.
                if (xPosInMeter > uX3)
                {
                    res = uT3;
                }
                else if (xPosInMeter > uX2)
                {
                    res = uT2 + ((xPosInMeter - uX2) / (uX3 - uX2) * (uT3 - uT2));
                }
                else if (xPosInMeter > uX1 && Math.Abs(uX2 - uX1) > 0.000001)
                {
                    res = uT1 + ((xPosInMeter - uX1) / (uX2 - uX1) * (uT2 - uT1));
                }
                else
                {
                    res = uT1;
                }

                return res;
            }
            catch (Exception)
            {
                return -1.0;
            }

        }

        /// <summary>
        /// Returns the slope dz/dx of the waterline segment containing x. Unlike the height lookup,
        /// x beyond the last point still uses the middle-to-last slope, and x at or before the
        /// first point uses the first-to-last slope. Example: (50, 9) to (100, 10) gives 0.02. A
        /// zero-length segment, a null model or an exception gives 0.
        /// </summary>
        private static double GetInclinationAtXPos(double xPosInMeter, CsisShipData csisMod,
                   IceWaterLine wl = IceWaterLine.Upper)
        {
            try
            {
                if (csisMod == null)
                {
                    return 0.0;
                }

                double uX1;
                double uT1;
                double uX2;
                double uT2;
                double uX3;
                double uT3;

                GetWaterLinePoints(csisMod, wl, out uX1, out uT1, out uX2, out uT2, out uX3, out uT3);

                double res = 0.0;

                double dx, du;

                if (xPosInMeter > uX2)
                {
                    du = uT3 - uT2;
                    dx = uX3 - uX2;
                }
                else if (xPosInMeter > uX1 && Math.Abs(uX2 - uX1) > 0.000001)
                {
                    du = uT2 - uT1;
                    dx = uX2 - uX1;
                }
                else
                {
                    du = uT3 - uT1;
                    dx = uX3 - uX1;
                }
                if (dx > 0.000001)
                {
                    res = (du / dx);
                }

                return res;
            }
            catch (Exception)
            {
                return 0.0;
            }

        }

        /// <summary>
        /// Moves a pair of border points and adds them. Each point slides along the straight line
        /// through both by dT = offset * dx / dz, changing its height by the offset along that
        /// line, then moves aft by aftOffsetInMeter, then gets a slope correction. Its height is
        /// then read from the waterline at the new x plus the offset. Example: upper (100, 10),
        /// lower (97, 7), offsets +0.6 and -1.2, aft offset 4 give upper x 96.6 and lower x 91.8
        /// before correction.
        /// </summary>
        private static void MoveAndAddPoints(CsisShipData csisMod, IceRegionPointCollection iceBorderPoints,
                   IceRegionPoint uiwlPoint, IceRegionPoint liwlPoint,
                   double uiwlOffsetInMeter, double liwlOffsetInMeter, double aftOffsetInMeter,
                   bool switchOrder = false, bool isFrameToDblBottom = false, bool isPolarBow = false)
        {
            double dXa = (uiwlPoint.XposInMeter - liwlPoint.XposInMeter);
            double du = (uiwlPoint.ZposInMeter - liwlPoint.ZposInMeter);
            double dTu = 0.0, dTl = 0.0;
            // When both points have the same height the line is horizontal, and no slide is
            // applied.
            if (Math.Abs(du) > 0.0)
            {
                dTu = ((uiwlOffsetInMeter * dXa) / du);
                dTl = ((liwlOffsetInMeter * dXa) / du);
            }
            double xUpperPlateExtend = uiwlPoint.XposInMeter + dTu - aftOffsetInMeter;
            double xLowerPlateExtend = liwlPoint.XposInMeter + dTl - aftOffsetInMeter;
            double addPCuTangent = 0.0, addPClTangent = 0.0;
            // The correction is -slope * aftOffset * dT / offset, which equals -slope * aftOffset
            // * dx / dz. It is skipped when the offset is 0, so there is no division by it, and it
            // is 0 whenever the aft offset is 0.
            if (Math.Abs(uiwlOffsetInMeter) > 0.0)
            {
                addPCuTangent = -1.0 * GetInclinationAtXPos(xUpperPlateExtend, csisMod, IceWaterLine.Upper) * aftOffsetInMeter * dTu / uiwlOffsetInMeter;
            }
            if (Math.Abs(liwlOffsetInMeter) > 0.0)
            {
                addPClTangent = -1.0 * GetInclinationAtXPos(xLowerPlateExtend, csisMod, IceWaterLine.Lower) * aftOffsetInMeter * dTl / liwlOffsetInMeter;
            }
            xUpperPlateExtend += addPCuTangent;
            xLowerPlateExtend += addPClTangent;
            double zUpperPlateExtend = GetDraftInMeterAtXPos(xUpperPlateExtend, csisMod, IceWaterLine.Upper) + uiwlOffsetInMeter;
            double zLowerPlateExtend = GetDraftInMeterAtXPos(xLowerPlateExtend, csisMod, IceWaterLine.Lower) + liwlOffsetInMeter;
            // Polar bow mode keeps the lower point's own height plus its offset instead of reading
            // the waterline.
            if (isPolarBow)
            {
                zLowerPlateExtend = liwlPoint.ZposInMeter + liwlOffsetInMeter;
            }

            IceRegionPoint uiwlNewPoint = new IceRegionPoint(xUpperPlateExtend, zUpperPlateExtend);
            IceRegionPoint liwlNewPoint = new IceRegionPoint(xLowerPlateExtend, zLowerPlateExtend);
            // Double-bottom mode drops the lower slope correction and sets the lower height to the
            // given point's height plus the offset, which the callers make equal to the
            // double-bottom height.
            if (isFrameToDblBottom)
            {
                liwlNewPoint = new IceRegionPoint(xLowerPlateExtend - addPClTangent, liwlPoint.ZposInMeter + liwlOffsetInMeter);
            }
            if (switchOrder)
            {
                iceBorderPoints.Add(liwlNewPoint);
                iceBorderPoints.Add(uiwlNewPoint);
            }
            else
            {
                iceBorderPoints.Add(uiwlNewPoint);
                iceBorderPoints.Add(liwlNewPoint);
            }
        }
        /// <summary>
        /// Selects the upper or lower ice waterline table in the lookups; Upper is the default
        /// parameter value.
        /// </summary>
        internal enum IceWaterLine
        {
            Upper, Lower
        }
    }
}
