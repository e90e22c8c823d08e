/*
 * Computes polar ice class structural requirements for hull members: net and gross shell plate
 * thickness, required shear areas and plastic section moduli for transverse frames, longitudinals,
 * web frames and stringers, and web and flange stability limits. GetSpecialPolarClassOptions
 * builds the option set from ship data, and the public requirement methods take that set together
 * with ice class, hull region, geometry, yield stress and average patch pressure. Each requirement
 * picks a hull area factor from the standard or icebreaker table and a peak pressure factor for
 * the member type, then passes both into a private formula method. Bottom regions are routed to
 * transverse framing formulas, and option flags are written on the way, so flags read later in the
 * same call depend on that routing. Most formula methods return 0 instead of throwing when yield
 * stress or a key dimension is not positive.
 */
using System;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;
using System.Linq;

// This line is regenerated every time the T4 template is used. Do not modify anything above this line.
namespace GALDALOR.ShipRules.GALRETO
{
    /// <summary>
    /// Every member is static and each call works only on its arguments, apart from the flag writes
    /// some methods make to the options object they are given.
    /// </summary>
    public static class MelvenixRv5PolarClassRulesStructuralRequirements
    {
        #region Structural Requirement Functions

        #region Get Special Polar Class Options
        /// <summary>
        /// Fills a PolarClassSpecialOptions from the ship's ice class and class notation
        /// attributes; any attribute flagged null keeps the default set in the initializer, so
        /// missing data leaves false or 0 in the result.
        /// </summary>
        public static PolarClassSpecialOptions GetSpecialPolarClassOptions(CsisShipData shipData)
        {
            // Every flag starts false, so each one is true only when a non-null attribute or the
            // rake test below sets it; the four framing flags are never set in this method and
            // stay false until a caller or a later requirement method changes them.
            PolarClassSpecialOptions specialOptions = new PolarClassSpecialOptions()
            {
                HasEffectiveProtection = false,
                HasTrusterOrPoddedPropulsion = false,
                IsIntendedForAsternOperation = false,
                IsTransverselyFramed = false,
                FrameHasEndBracket = false,
                FramingHasNoSimpleSupports = false,
                FrameHasLoadDistributingStringers = false,
                HasBulbousBow = false,
                IsIceBreaker = false,
            };

            // Each Is...Null check guards the read of the matching field, so a null attribute
            // leaves the default false instead of copying an unset value.
            if (!shipData.CIceClassDataAttr.IsmHasEffectiveProtectionNull())
            { specialOptions.HasEffectiveProtection = shipData.CIceClassDataAttr.mHasEffectiveProtection; }
            if (!shipData.CIceClassDataAttr.IsmHasTrusterOrPoddedPropulsionNull())
            { specialOptions.HasTrusterOrPoddedPropulsion = shipData.CIceClassDataAttr.mHasTrusterOrPoddedPropulsion; }
            if (!shipData.CIceClassDataAttr.IsmIsDesignedForAsternOperationNull())
            { specialOptions.IsIntendedForAsternOperation = shipData.CIceClassDataAttr.mIsDesignedForAsternOperation; }

            // A rake within the tolerance of this angle, in either liwlStemRakeAtCl or the stem
            // rake, marks the bow as bulbous; for example 89.6 differs by 0.4, which is within
            // 0.5, while 89.4 differs by 0.6 and does not.
            const double stemRakeAngleRequiringBulbousBow = 90.0;
            const double rakeAngleTolerance = 0.5;

            // Both rake values default to 0 when absent; 0 lies 90 away from the target angle, so
            // a missing rake can never trigger the bulb flag on its own.
            double stemRakeAngle = 0;
            double liwlStemRakeAtCl = 0;
            if (!shipData.CIceClassDataAttr.IsmStemRakeAtClNull())
            { stemRakeAngle = shipData.CIceClassDataAttr.mStemRakeAtCl; }
            if (!shipData.CIceClassDataAttr.IsmLiwlStemRakeAtClNull())
            { liwlStemRakeAtCl = shipData.CIceClassDataAttr.mLiwlStemRakeAtCl; }
            if (Math.Abs(liwlStemRakeAtCl - stemRakeAngleRequiringBulbousBow) <= rakeAngleTolerance ||
                Math.Abs(stemRakeAngle - stemRakeAngleRequiringBulbousBow) <= rakeAngleTolerance)
            {
                specialOptions.HasBulbousBow = true;
            }
            // The explicit bulb attribute, when present, is applied after the rake test and
            // overrides it in both directions, so a true result from the rake test can be turned
            // back to false.
            if (!shipData.CIceClassDataAttr.IsmIsBowWithBulbNull())
            { specialOptions.HasBulbousBow = shipData.CIceClassDataAttr.mIsBowWithBulb; }

            // The ship type notation is compared with the fixed code held in icebreaker; the null
            // check comes first in the && so the value is only read when present.
            int icebreaker = 32;
            if (!shipData.CVesselClassNotationsAttr.IsmShipTypeNotationNull() && shipData.CVesselClassNotationsAttr.mShipTypeNotation == icebreaker)
            { specialOptions.IsIceBreaker = true; }

            // The waterline and frame angles are not derived from ship data here and are returned
            // as 0.
            specialOptions.WlAngleAlfaAtUiwlInDegrees = 0;
            specialOptions.NormalFrameAngleAtUiwlInDegrees = 0;
            return specialOptions;
        }
        #endregion

        #region PolarClassShellPlateRequirement
        /// <summary>
        /// Returns the gross shell plate thickness: the net thickness from
        /// PolarClassNetShellPlatingThick plus the corrosion addition for the region and class, or
        /// 0 when the net thickness is not positive.
        /// </summary>
        public static double PolarClassShellPlateRequirement(int iceClass, IceBeltRegion region, double stiffToWlAngleOmega, double spacing_s, double patchHeight_b, double frameSpan_l, double yield_ReH, PolarClassSpecialOptions options, double averagePatchPressure_Pavg, double tcFromPt3Ch3Sec3)
        {
            // Bottom plating is always treated as transversely framed; the flag is written into
            // options before PolarTable5PeakPressureFactorForPlate and the height cap read it
            // below, so both use the transverse rules for bottom regions.
            if (options.IsInBottomStructure(region))
            {
                options.IsTransverselyFramed = true;
            }

            // The standard table is looked up first; the icebreaker call omits ruleEdition, so its
            // default edition decides which icebreaker table set is used.
            double areaFactor_AF = PolarTableForHullAreaFactors(iceClass, region,
                                            options.HasTrusterOrPoddedPropulsion, options.IsIntendedForAsternOperation);
            // The icebreaker value replaces the standard value outright rather than being combined
            // with it.
            if (options.IsIceBreaker)
            {
                areaFactor_AF = IceBreakerTableForHullAreaFactors(iceClass, region,
                                            options.HasTrusterOrPoddedPropulsion, options.IsIntendedForAsternOperation);
            }
            // Transverse framing with spacing 0.4 gives 1.8 − 0.4 = 1.4 here; longitudinal framing
            // with the same spacing gives 2.2 − 0.48 = 1.72.
            double peakPressureFactor_PPFp = PolarTable5PeakPressureFactorForPlate(spacing_s, options.IsTransverselyFramed);

            // The patch height is capped at frameSpan_l − spacing_s / 4 for transverse framing
            // only; l = 1.0 and s = 0.4 give a cap of 0.9, so b = 1.2 is cut to 0.9 while b = 0.8
            // passes unchanged.
            double heightCappingToUseWhenCalculatingNetReqThickness = patchHeight_b;
            if (options.IsTransverselyFramed && patchHeight_b > frameSpan_l - (spacing_s / 4))
            {
                heightCappingToUseWhenCalculatingNetReqThickness = frameSpan_l - (spacing_s / 4);
            }

            // isBottomPlating makes the net thickness formula return its patch-height candidate
            // whatever the stiffener angle.
            bool isBottomPlating = options.IsInBottomStructure(region);
            // Only the patch-height term uses the capped height; frameSpan_l is passed unchanged
            // and drives the second candidate inside the net formula.
            double netPlateThickness =
                PolarClassNetShellPlatingThick(stiffToWlAngleOmega, spacing_s, areaFactor_AF, peakPressureFactor_PPFp, averagePatchPressure_Pavg,
                    heightCappingToUseWhenCalculatingNetReqThickness, frameSpan_l, yield_ReH, isBottomPlating);

            // A zero or negative net thickness, which the net formula gives for non-positive
            // yield, height or spacing, skips the corrosion addition, so the caller gets 0 and not
            // a bare corrosion value.
            if (netPlateThickness <= 0)
            {
                return 0;  // Nothing to be done
            }

            // The addition depends on region, ice class group and the effective protection flag;
            // see PolarClassTable10CorrosionAdditionForShellPlating for how the table index is
            // formed.
            double corrosionAddition = PolarClassTable10CorrosionAdditionForShellPlating(iceClass, region, options.HasEffectiveProtection, tcFromPt3Ch3Sec3);
            return netPlateThickness + corrosionAddition;
        }
        #endregion

        #region PolarClassStiffenerShearAreaRequirement
        /// <summary>
        /// Returns the required net effective shear area of a stiffener; bottom regions use the
        /// transverse frame formula and leave the out height at 0, other regions use the
        /// longitudinal formula and return its b1 height through the out parameter.
        /// </summary>
        public static double PolarClassStiffenerShearAreaRequirement(int iceClass, IceBeltRegion region, 
            double spacing_s, double spacing_Sw, double patchHeight_b, double patchWidth_w, double frameSpan_a, double yield_ReH, 
            PolarClassSpecialOptions options,
            double averagePatchPressure_Pavg, out double heightOfShearBoxToBeUsedForPlasticSectMod_b_1)
        {
            // The out value must be assigned on every path; the bottom branch returns before the
            // longitudinal formula can overwrite it, so callers see 0 there.
            heightOfShearBoxToBeUsedForPlasticSectMod_b_1 = 0;

            bool hasTrusterOrPoddedPropulsion = options.HasTrusterOrPoddedPropulsion;
            bool isIntendedForAsternOperation = options.IsIntendedForAsternOperation;

            // Bottom stiffeners go to the transverse frame method, which works from spacing_s and
            // a fixed bottom PPFt of 1.0 and does not use spacing_Sw or patchWidth_w.
            if (options.IsInBottomStructure(region))
            {
                return PolarClassTransverseStiffenerShearAreaRequirement(iceClass, region, spacing_s, patchHeight_b, frameSpan_a, yield_ReH, options, averagePatchPressure_Pavg);
            }

            double areaFactor_AF = PolarTableForHullAreaFactors(iceClass, region, hasTrusterOrPoddedPropulsion, isIntendedForAsternOperation);
            if (options.IsIceBreaker)
            {
                areaFactor_AF = IceBreakerTableForHullAreaFactors(iceClass, region,
                                            options.HasTrusterOrPoddedPropulsion, options.IsIntendedForAsternOperation);
            }
           
            // PPFs depends on spacing_Sw against patchWidth_w; Sw = 0.5 and w = 2.0 give 2 − 2 ×
            // 0.5 / 2.0 = 1.5, and any Sw of at least half the width gives 1.0.
            double peakPressureFactor_PPFs = PolarTable5PeakPressureFactorForStiffeners(spacing_Sw, patchWidth_w);

            // The b1 returned here is the same A × base height that
            // PolarClassReqNetEffPlasticSectModLongitudinals rebuilds internally, so the two
            // results refer to one height as long as both height formulas match.
            double reqShearArea_At = PolarClassReqNetEffShearAreaLongitudinals(frameSpan_a, spacing_s, patchHeight_b, areaFactor_AF, peakPressureFactor_PPFs,
                averagePatchPressure_Pavg, yield_ReH, out heightOfShearBoxToBeUsedForPlasticSectMod_b_1);

            return reqShearArea_At;
        }
        #endregion

        #region PolarClassTransverseStiffenerShearAreaRequirement
        /// <summary>
        /// Required net effective shear area of a transverse frame from the area factor, the
        /// transverse peak pressure factor and PolarClassReqNetEffShearAreaTransvFrame; unlike the
        /// other requirement methods it writes nothing into options.
        /// </summary>
        public static double PolarClassTransverseStiffenerShearAreaRequirement(int iceClass, IceBeltRegion region, 
            double spacing_s, double patchHeight_b, double frameSpan_a, double yield_ReH, 
            PolarClassSpecialOptions options,
            double averagePatchPressure_Pavg)
        {
            bool hasTrusterOrPoddedPropulsion = options.HasTrusterOrPoddedPropulsion;
            bool isIntendedForAsternOperation = options.IsIntendedForAsternOperation;
            bool frameHasLoadDistributingStringers = options.FrameHasLoadDistributingStringers;

            // A bottom frame gets a fixed PPFt of 1.0, whatever its spacing or stringer
            // arrangement.
            bool isFrameInBottomStructure = options.IsInBottomStructure(region);

            double areaFactor_AF = PolarTableForHullAreaFactors(iceClass, region, hasTrusterOrPoddedPropulsion, isIntendedForAsternOperation);
            if (options.IsIceBreaker)
            {
                areaFactor_AF = IceBreakerTableForHullAreaFactors(iceClass, region,
                                            options.HasTrusterOrPoddedPropulsion, options.IsIntendedForAsternOperation);
            }
             
            // Without load distributing stringers a spacing of 0.5 gives 1.8 − 0.5 = 1.3; with
            // stringers it gives 1.6 − 0.5 = 1.1.
            double peakPressureFactor_PPFt =
                PolarTable5PeakPressureFactorForTransverseFrames(spacing_s, frameHasLoadDistributingStringers, isFrameInBottomStructure);

            double reqShearArea_At = PolarClassReqNetEffShearAreaTransvFrame(frameSpan_a, spacing_s, patchHeight_b, areaFactor_AF, peakPressureFactor_PPFt,
                averagePatchPressure_Pavg, yield_ReH);

            return reqShearArea_At;
        }
        #endregion

        #region PolarClassStiffenerPlasticSectModRequirement
        /// <summary>
        /// Required net effective plastic section modulus of a stiffener; it also returns the peak
        /// pressure factor used and, through a4, the ratio of required to actual shear area capped
        /// at 1.
        /// </summary>
        public static double PolarClassStiffenerPlasticSectModRequirement(int iceClass, IceBeltRegion region, 
            double loadPatchHeight_b, double loadPatchWidth_w, double frameSpan_a, double yieldStress_ReH,
            PolarClassSpecialOptions options,
            double averageLoadPatchPressure_Pavg, PolarClassFigure4StiffenerGeometry stiffener, 
            out double peakPressureFactor_PPFs, out double a4)
        {
            bool hasTrusterOrPoddedPropulsion = options.HasTrusterOrPoddedPropulsion;
            bool isIntendedForAsternOperation = options.IsIntendedForAsternOperation;

            // a4 is zeroed first so it holds a value before either branch assigns it.
            a4 = 0;

            // Bottom stiffeners are set to framing without simple supports and without end bracket
            // before delegating, which makes the transverse formula use C = 2 and evaluate the nu
            // term; these writes go into the options object passed in.
            if (options.IsInBottomStructure(region))
            {
                options.FramingHasNoSimpleSupports = true;
                options.FrameHasEndBracket = false;

                // The transverse method's loaded length, loaded factor and area factor A1 land in
                // these locals and are discarded; its last out, the shear ratio, lands in a4.
                double loadedLength_LL;
                double loadedFactor_Y;
                double a1;
                return PolarClassTransverseStiffenerPlasticSectModRequirement(iceClass, region,
                    loadPatchHeight_b, frameSpan_a, yieldStress_ReH,
                    options,
                    averageLoadPatchPressure_Pavg, stiffener,
                    out peakPressureFactor_PPFs,
                    out loadedLength_LL, out loadedFactor_Y, out a1, out a4);
            }

            // Spacing, span, actual shear area and flange data all come from the stiffener
            // geometry object, not from separate arguments.
            double S = stiffener.StiffenerSpacing_s;
            double areaFactor_AF = PolarTableForHullAreaFactors(iceClass, region, hasTrusterOrPoddedPropulsion, isIntendedForAsternOperation);
            if (options.IsIceBreaker)
            {
                areaFactor_AF = IceBreakerTableForHullAreaFactors(iceClass, region,
                                            options.HasTrusterOrPoddedPropulsion, options.IsIntendedForAsternOperation);
            }
            // Sw is the stiffener span from the geometry, compared with the load patch width to
            // choose PPFs.
            double Sw = stiffener.StiffenerSpan_Sw;
            peakPressureFactor_PPFs = PolarTable5PeakPressureFactorForStiffeners(Sw, loadPatchWidth_w);

            // The required shear area is computed here only to form the shear ratio a4 inside the
            // plastic modulus formula; its b1 output is not used further in this method.
            double heightOfShearBoxToBeUsedForPlasticSectMod_b_1;
            double reqNetEffShearArea_At = PolarClassReqNetEffShearAreaLongitudinals(frameSpan_a, S, loadPatchHeight_b, areaFactor_AF, peakPressureFactor_PPFs,
                averageLoadPatchPressure_Pavg, yieldStress_ReH, out heightOfShearBoxToBeUsedForPlasticSectMod_b_1);

            // ActualShearArea_Aw must be positive for a result; otherwise the plastic modulus
            // method returns 0 and a4 comes back as NaN.
            double actualShearArea_Aw = stiffener.ActualShearArea_Aw;

            double reqPlasticSectMod_Zp = PolarClassReqNetEffPlasticSectModLongitudinals(
                frameSpan_a, S, loadPatchHeight_b,
                areaFactor_AF, peakPressureFactor_PPFs,
                averageLoadPatchPressure_Pavg,
                yieldStress_ReH, reqNetEffShearArea_At, actualShearArea_Aw, stiffener.FlangeBreadth_bf,
                stiffener.NetFlangeThickness_tfn,
                out a4);

            return reqPlasticSectMod_Zp;
        }
        #endregion

        #region PolarClassTransverseStiffenerPlasticSectModRequirement
        /// <summary>
        /// Required net effective plastic section modulus of a transverse frame; LL, Y, A1 and the
        /// shear ratio come straight from PolarClassReqNetEffPlasticSectModTransvFrame and are NaN
        /// when that method cannot calculate.
        /// </summary>
        public static double PolarClassTransverseStiffenerPlasticSectModRequirement(int iceClass, IceBeltRegion region, 
            double loadPatchHeight_b, double frameSpan_a, double yieldStress_ReH, 
            PolarClassSpecialOptions options,
            double averageLoadPatchPressure_Pavg, PolarClassFigure4StiffenerGeometry stiffener, 
            out double peakPressureFactor_PPFt,
            out double loadedLength_LL, out double loadedFactor_Y, out double areaFactor_A1, out double shearFactor_a1)
        {
            bool hasTrusterOrPoddedPropulsion = options.HasTrusterOrPoddedPropulsion;
            bool isIntendedForAsternOperation = options.IsIntendedForAsternOperation;
            bool frameHasLoadDistributingStringers = options.FrameHasLoadDistributingStringers;
            // Bracket and support flags are read from options as set by the caller, or as forced
            // by the bottom branch of PolarClassStiffenerPlasticSectModRequirement.
            bool frameHasEndBracket = options.FrameHasEndBracket;
            bool framingHasNoSimpleSupports = options.FramingHasNoSimpleSupports;

            bool isFrameInBottomStructure = options.IsInBottomStructure(region);

            double S = stiffener.StiffenerSpacing_s;
            double areaFactor_AF = PolarTableForHullAreaFactors(iceClass, region, hasTrusterOrPoddedPropulsion, isIntendedForAsternOperation);
            if (options.IsIceBreaker)
            {
                areaFactor_AF = IceBreakerTableForHullAreaFactors(iceClass, region,
                                            options.HasTrusterOrPoddedPropulsion, options.IsIntendedForAsternOperation);
            }
            peakPressureFactor_PPFt = PolarTable5PeakPressureFactorForTransverseFrames(S, frameHasLoadDistributingStringers, isFrameInBottomStructure);

            // This required shear area feeds the shear ratio a1 = At / Aw inside the plastic
            // modulus formula.
            double reqNetEffShearArea_At = PolarClassReqNetEffShearAreaTransvFrame(frameSpan_a, S, loadPatchHeight_b, areaFactor_AF, peakPressureFactor_PPFt,
                averageLoadPatchPressure_Pavg, yieldStress_ReH);

            double actualShearArea_Aw = stiffener.ActualShearArea_Aw;
            // The actual plastic modulus is used only inside the nu term, which is skipped when
            // the frame has an end bracket.
            double actualPlasticSectMod_Zp = stiffener.ActualPlasticSectionModulus_Zp;
            // The effective plate breadth is taken as 500 times the stiffener spacing; s = 0.7
            // gives 350, which enters the nu term together with the net plate thickness.
            double plateEffBreadth_beff = stiffener.StiffenerSpacing_s * 500;
            double reqNetEffPlasticSectMod_Zp = PolarClassReqNetEffPlasticSectModTransvFrame(frameSpan_a, S, loadPatchHeight_b, areaFactor_AF, peakPressureFactor_PPFt,
                averageLoadPatchPressure_Pavg, yieldStress_ReH, reqNetEffShearArea_At, actualShearArea_Aw,
                stiffener.FlangeBreadth_bf, stiffener.NetFlangeThickness_tfn,
                plateEffBreadth_beff, stiffener.NetPlateThickness_tpn, actualPlasticSectMod_Zp, frameHasEndBracket, framingHasNoSimpleSupports,
                out loadedLength_LL, out loadedFactor_Y, out areaFactor_A1, out shearFactor_a1);

            return reqNetEffPlasticSectMod_Zp;
        }
        #endregion

        #region Hull Area Factor Table
        /// <summary>
        /// Looks up the hull area factor from a seven-entry row per region, indexed by iceClass −
        /// 8, so iceClass 8 reads the first column and 14 the last; any other class value gives 0.
        /// </summary>
        public static double PolarTableForHullAreaFactors(int iceClass, IceBeltRegion region, bool hasTrusterOrPoddedPropulsion, bool isIntendedForAsternOperation)
        {
            double retval = 0;
            // The initial array is all zeros, so a region with no case here, such as
            // IceBeltRegion.None, yields 0 for every class.
            double[] areaFactors = new double[7];

            switch (region)
            {
                case IceBeltRegion.Bow:
                    areaFactors = new double[] { 1.00, 1.00, 1.00, 1.00, 1.00, 1.00, 1.00 };
                    break;
                case IceBeltRegion.BowIntermediateIceBelt:
                    areaFactors = new double[] { 0.90, 0.85, 0.85, 0.80, 0.80, 1.00, 1.00 };
                    break;
                case IceBeltRegion.BowIntermediateLower:
                    areaFactors = new double[] { 0.70, 0.65, 0.65, 0.60, 0.55, 0.55, 0.50 };
                    break;
                case IceBeltRegion.BowIntermediateBottom:
                    areaFactors = new double[] { 0.55, 0.50, 0.45, 0.40, 0.35, 0.30, 0.25 };
                    break;
                case IceBeltRegion.Midbody:
                    areaFactors = new double[] { 0.70, 0.65, 0.55, 0.55, 0.50, 0.45, 0.45 };
                    break;
                case IceBeltRegion.MidbodyLower:
                    areaFactors = new double[] { 0.50, 0.45, 0.40, 0.35, 0.30, 0.25, 0.25 };
                    break;
                case IceBeltRegion.MidbodyBottom:
                    areaFactors = new double[] { 0.30, 0.30, 0.25, 0.00, 0.00, 0.00, 0.00 };
                    break;
                case IceBeltRegion.SternIntermediateIceBelt:
                    areaFactors = new double[] { 0.90, 0.85, 0.85, 0.80, 0.80, 1.00, 1.00 };
                    break;
                case IceBeltRegion.SternIntermediateLower:
                    areaFactors = new double[] { 0.70, 0.65, 0.65, 0.60, 0.55, 0.55, 0.50 };
                    break;
                case IceBeltRegion.SternIntermediateBottom:
                    areaFactors = new double[] { 0.55, 0.50, 0.45, 0.40, 0.35, 0.30, 0.25 };
                    break;
                case IceBeltRegion.Stern:
                    areaFactors = new double[] { 0.75, 0.70, 0.65, 0.60, 0.50, 0.40, 0.35 };
                    break;
                case IceBeltRegion.SternLower:
                    areaFactors = new double[] { 0.45, 0.40, 0.35, 0.30, 0.25, 0.25, 0.25 };
                    break;
                case IceBeltRegion.SternBottom:
                    areaFactors = new double[] { 0.35, 0.30, 0.30, 0.25, 0.15, 0.00, 0.00 };
                    break;
            }

            // Thruster or podded propulsion replaces only the three stern rows; the SternBottom
            // row it writes equals the base row.
            if (hasTrusterOrPoddedPropulsion)
            {
                switch (region)
                {
                    case IceBeltRegion.Stern:
                        areaFactors = new double[] { 0.90, 0.85, 0.80, 0.75, 0.65, 0.55, 0.50 };
                        break;
                    case IceBeltRegion.SternLower:
                        areaFactors = new double[] { 0.60, 0.55, 0.50, 0.45, 0.40, 0.40, 0.40 };
                        break;
                    case IceBeltRegion.SternBottom:
                        areaFactors = new double[] { 0.35, 0.30, 0.30, 0.25, 0.15, 0.00, 0.00 };
                        break;
                }
            }

            // Astern operation is applied after the thruster rows and wins for Stern, SternLower
            // and SternBottom when both flags are set; SternLower with iceClass 10 (index 2) gives
            // 0.35 from the base row, 0.50 with thrusters and 0.72 when also intended for astern
            // operation.
            if (isIntendedForAsternOperation)
            {
                switch (region)
                {
                    case IceBeltRegion.Stern:
                        areaFactors = new double[] { 1.00, 1.00, 1.00, 1.00, 1.00, 1.00, 1.00 };
                        break;
                    case IceBeltRegion.SternLower:
                        areaFactors = new double[] { 0.77, 0.72, 0.72, 0.66, 0.61, 0.61, 0.55 };
                        break;
                    case IceBeltRegion.SternBottom:
                        areaFactors = new double[] { 0.61, 0.55, 0.50, 0.44, 0.39, 0.33, 0.28 };
                        break;
                }
            }

            // The range check keeps the index within 0..6, so out-of-range classes return the
            // initial 0 instead of throwing.
            int index = iceClass - 8;
            if (index >= 0 && index <= 6)
            {
                retval = areaFactors[index];
            }

            return retval;
        }
        #endregion

        #region Icebreaker Hull Area Factor Table
        /// <summary>
        /// Icebreaker hull area factors with the same column indexing as
        /// PolarTableForHullAreaFactors; ruleEdition picks one of two table sets, and its default
        /// is not below the cutoff, so every caller in this class, none of which passes it, gets
        /// the second set.
        /// </summary>
        public static double IceBreakerTableForHullAreaFactors(int iceClass, IceBeltRegion region, bool hasTrusterOrPoddedPropulsion, bool isIntendedForAsternOperation, int ruleEdition = 201707)
        {
            double retval = 0;
            double[] areaFactors = new double[7];

            // Only a positive edition below the cutoff selects this first set; zero, negative and
            // later editions all take the else branch.
            if (ruleEdition > 0 && ruleEdition < 201701)
            {
                switch (region)
                {
                    case IceBeltRegion.Bow:
                        areaFactors = new double[] { 1.00, 1.00, 1.00, 1.00, 1.00, 1.00, 1.00 };
                        break;
                    case IceBeltRegion.BowIntermediateIceBelt:
                        areaFactors = new double[] { 0.90, 0.85, 0.85, 0.80, 0.80, 1.00, 1.00 };
                        break;
                    case IceBeltRegion.BowIntermediateLower:
                        areaFactors = new double[] { 0.70, 0.65, 0.65, 0.65, 0.65, 0.65, 0.65 };
                        break;
                    case IceBeltRegion.BowIntermediateBottom:
                        areaFactors = new double[] { 0.55, 0.50, 0.45, 0.45, 0.45, 0.45, 0.45 };
                        break;
                    case IceBeltRegion.Midbody:
                        areaFactors = new double[] { 0.70, 0.65, 0.55, 0.55, 0.55, 0.55, 0.55 };
                        break;
                    case IceBeltRegion.MidbodyLower:
                        areaFactors = new double[] { 0.50, 0.45, 0.40, 0.40, 0.40, 0.40, 0.40 };
                        break;
                    case IceBeltRegion.MidbodyBottom:
                        areaFactors = new double[] { 0.30, 0.30, 0.25, 0.25, 0.25, 0.25, 0.25 };
                        break;
                    case IceBeltRegion.SternIntermediateIceBelt:
                        areaFactors = new double[] { 0.90, 0.85, 0.85, 0.85, 0.85, 1.00, 1.00 };
                        break;
                    case IceBeltRegion.SternIntermediateLower:
                        areaFactors = new double[] { 0.70, 0.65, 0.65, 0.65, 0.65, 0.65, 0.65 };
                        break;
                    case IceBeltRegion.SternIntermediateBottom:
                        areaFactors = new double[] { 0.55, 0.50, 0.45, 0.45, 0.45, 0.45, 0.45 };
                        break;
                    case IceBeltRegion.Stern:
                        areaFactors = new double[] { 0.94, 0.88, 0.81, 0.81, 0.81, 0.81, 0.81 };
                        break;
                    case IceBeltRegion.SternLower:
                        areaFactors = new double[] { 0.56, 0.50, 0.44, 0.44, 0.44, 0.44, 0.44 };
                        break;
                    case IceBeltRegion.SternBottom:
                        areaFactors = new double[] { 0.35, 0.30, 0.30, 0.30, 0.30, 0.30, 0.30 };
                        break;
                }

                // In this first set thruster or podded propulsion has no effect; only astern
                // operation overrides the three stern rows.
                if (isIntendedForAsternOperation)
                {
                    switch (region)
                    {
                        case IceBeltRegion.Stern:
                            areaFactors = new double[] { 1.00, 1.00, 1.00, 1.00, 1.00, 1.00, 1.00 };
                            break;
                        case IceBeltRegion.SternLower:
                            areaFactors = new double[] { 0.77, 0.72, 0.72, 0.72, 0.72, 0.72, 0.72 };
                            break;
                        case IceBeltRegion.SternBottom:
                            areaFactors = new double[] { 0.61, 0.55, 0.50, 0.50, 0.50, 0.50, 0.50 };
                            break;
                    }
                }
            }
            else
            {
                // Second set: base rows first, then thruster rows, then astern rows, each
                // replacing a whole row, so the later override wins for a region touched by both.
                switch (region)
                {
                    case IceBeltRegion.Bow:
                        areaFactors = new double[] { 1.00, 1.00, 1.00, 1.00, 1.00, 1.00, 1.00 };
                        break;
                    case IceBeltRegion.BowIntermediateIceBelt:
                        areaFactors = new double[] { 0.90, 0.85, 0.85, 0.80, 0.80, 1.00, 1.00 };
                        break;
                    case IceBeltRegion.BowIntermediateLower:
                        areaFactors = new double[] { 0.70, 0.65, 0.65, 0.65, 0.65, 0.65, 0.65 };
                        break;
                    case IceBeltRegion.BowIntermediateBottom:
                        areaFactors = new double[] { 0.55, 0.50, 0.45, 0.45, 0.45, 0.45, 0.45 };
                        break;
                    case IceBeltRegion.Midbody:
                        areaFactors = new double[] { 0.70, 0.65, 0.55, 0.55, 0.55, 0.55, 0.55 };
                        break;
                    case IceBeltRegion.MidbodyLower:
                        areaFactors = new double[] { 0.50, 0.45, 0.40, 0.40, 0.40, 0.40, 0.40 };
                        break;
                    case IceBeltRegion.MidbodyBottom:
                        areaFactors = new double[] { 0.30, 0.30, 0.25, 0.25, 0.25, 0.25, 0.25 };
                        break;
                    case IceBeltRegion.SternIntermediateIceBelt:
                        areaFactors = new double[] { 0.90, 0.85, 0.85, 0.85, 0.85, 1.00, 1.00 };
                        break;
                    case IceBeltRegion.SternIntermediateLower:
                        areaFactors = new double[] { 0.70, 0.65, 0.65, 0.65, 0.65, 0.65, 0.65 };
                        break;
                    case IceBeltRegion.SternIntermediateBottom:
                        areaFactors = new double[] { 0.55, 0.50, 0.45, 0.45, 0.45, 0.45, 0.45 };
                        break;
                    case IceBeltRegion.Stern:
                        areaFactors = new double[] { 0.95, 0.90, 0.80, 0.80, 0.80, 0.80, 0.80 };
                        break;
                    case IceBeltRegion.SternLower:
                        areaFactors = new double[] { 0.55, 0.50, 0.45, 0.45, 0.45, 0.45, 0.45 };
                        break;
                    case IceBeltRegion.SternBottom:
                        areaFactors = new double[] { 0.35, 0.30, 0.30, 0.30, 0.30, 0.30, 0.30 };
                        break;
                }

                // Thrusters change four rows here, including two bow rows; the MidbodyLower row
                // written equals its base row. SternLower at index 2, for example, goes from 0.45
                // to 0.60.
                if (hasTrusterOrPoddedPropulsion)
                {
                    switch (region)
                    {
                        case IceBeltRegion.BowIntermediateLower:
                            areaFactors = new double[] { 0.70, 0.65, 0.65, 0.65, 0.55, 0.55, 0.50 };
                            break;
                        case IceBeltRegion.BowIntermediateBottom:
                            areaFactors = new double[] { 0.55, 0.50, 0.50, 0.45, 0.35, 0.30, 0.25 };
                            break;
                        case IceBeltRegion.MidbodyLower:
                            areaFactors = new double[] { 0.50, 0.45, 0.40, 0.40, 0.40, 0.40, 0.40 };
                            break;
                        case IceBeltRegion.SternLower:
                            areaFactors = new double[] { 0.70, 0.65, 0.60, 0.60, 0.60, 0.60, 0.60 };
                            break;
                    }
                }

                // Astern operation overrides SternLower after the thruster row, so SternLower with
                // both flags reads 0.72 at index 2, not 0.60; it also rewrites
                // BowIntermediateIceBelt, which only changes index 3 and 4 to 0.85.
                if (isIntendedForAsternOperation)
                {
                    switch (region)
                    {
                        case IceBeltRegion.BowIntermediateIceBelt:
                            areaFactors = new double[] { 0.90, 0.85, 0.85, 0.85, 0.85, 1.00, 1.00 };
                            break;
                        case IceBeltRegion.Stern:
                            areaFactors = new double[] { 1.00, 1.00, 1.00, 1.00, 1.00, 1.00, 1.00 };
                            break;
                        case IceBeltRegion.SternLower:
                            areaFactors = new double[] { 0.77, 0.72, 0.72, 0.72, 0.72, 0.72, 0.72 };
                            break;
                        case IceBeltRegion.SternBottom:
                            areaFactors = new double[] { 0.61, 0.55, 0.50, 0.50, 0.50, 0.50, 0.50 };
                            break;
                    }
                }
            }

            // Same bounds check as the standard table: indices outside 0..6 return 0.
            int index = iceClass - 8;
            if (index >= 0 && index <= 6)
            {
                retval = areaFactors[index];
            }

            return retval;
        }
        #endregion

        #region PolarTable5PeakPressureFactorForPlate
        /// <summary>
        /// Peak pressure factor for plating falls linearly with spacing and is floored: 1.8 − s
        /// with floor 1.2 for transverse framing, 2.2 − 1.2s with floor 1.5 for longitudinal
        /// framing.
        /// </summary>
        public static double PolarTable5PeakPressureFactorForPlate(double spacing, bool isTransverselyFramed)
        {
            double retval;
            if (isTransverselyFramed)
            {
                retval = 1.8 - spacing;
                // Transverse framing reaches the floor at s = 0.6; s = 0.7 gives 1.1, which is
                // raised to 1.2.
                if (retval < 1.2) retval = 1.2;
            }
            else
            {
                retval = 2.2 - 1.2 * spacing;
                // Longitudinal framing reaches the floor at about s = 0.583; s = 0.6 gives 1.48,
                // which is raised to 1.5.
                if (retval < 1.5) retval = 1.5;
            }
            return retval;
        }
        #endregion

        #region PolarTable5PeakPressureFactorForTransverseFrames
        /// <summary>
        /// Peak pressure factor for transverse frames: bottom frames get 1.0; elsewhere it falls
        /// linearly with spacing from 1.6 or 1.8 depending on load distributing stringers.
        /// </summary>
        private static double PolarTable5PeakPressureFactorForTransverseFrames(double spacing,
                                    bool hasLoadDistributingStringers, bool isFrameInBottomStructure)
        {
            double retval;
            if (isFrameInBottomStructure)
            {
                retval = 1.0;
            }
            else
            {
                if (hasLoadDistributingStringers)
                {
                    retval = 1.6 - spacing;
                    // With stringers the floor of 1.0 is reached at s = 0.6; without stringers the
                    // floor of 1.2 is reached at the same spacing.
                    if (retval < 1.0) retval = 1.0;
                }
                else
                {
                    retval = 1.8 - spacing;
                    if (retval < 1.2) retval = 1.2;
                }
            }
            return retval;
        }
        #endregion

        #region PolarTable5PeakPressureFactorForStiffeners
        /// <summary>
        /// Peak pressure factor for stiffeners: 1.0 unless the spacing is below half the patch
        /// width, then 2 − 2s/w, which runs from 2 at zero spacing down to 1 at s = w/2, so the two
        /// cases meet without a jump.
        /// </summary>
        private static double PolarTable5PeakPressureFactorForStiffeners(double frameSpacing, double iceLoadPatchWidth)
        {
            double peakPressureFactor = 1.0;
            // The width > 0 test keeps the division defined; with zero or negative width the
            // factor stays 1.0.
            if (frameSpacing < 0.5 * iceLoadPatchWidth && iceLoadPatchWidth > 0)
            {
                peakPressureFactor = 2.0 - 2.0 * frameSpacing / iceLoadPatchWidth;
            }
            return peakPressureFactor;
        }
        #endregion

        #region PolarTable8IceCompressionClassFactors
        /// <summary>
        /// Maps the ice class enum value to the ice compression factor CFm, falling from 3 for PC1
        /// to 0.5 for PC7; any other value returns 0.
        /// </summary>
        private static double PolarTable8IceCompressionClassFactors(int iceClass)
        {
            double iceCompressionFactor_CFm = 0;
            switch (iceClass)
            {
                case (int)PolarClassRules.PolarClass.PC1:
                    { iceCompressionFactor_CFm = 3; break; }
                case (int)PolarClassRules.PolarClass.PC2:
                    { iceCompressionFactor_CFm = 2.5; break; }
                case (int)PolarClassRules.PolarClass.PC3:
                    { iceCompressionFactor_CFm = 2; break; }
                case (int)PolarClassRules.PolarClass.PC4:
                    { iceCompressionFactor_CFm = 1.6; break; }
                case (int)PolarClassRules.PolarClass.PC5:
                    { iceCompressionFactor_CFm = 1.2; break; }
                case (int)PolarClassRules.PolarClass.PC6:
                    { iceCompressionFactor_CFm = 0.7; break; }
                case (int)PolarClassRules.PolarClass.PC7:
                    { iceCompressionFactor_CFm = 0.5; break; }
            }

            return iceCompressionFactor_CFm;
        }

        #endregion

        #region PolarClassDesignLineLoad
        /// <summary>
        /// Calculate design line load [N/m]
        /// </summary>
        /// <param name="iceCompressionFactor_CFm"></param>
        /// <param name="outboardFlareAngle_Bf">in degrees</param>
        /// <returns></returns>
        private static double PolarClassDesignLineLoad(double iceCompressionFactor_CFm, double outboardFlareAngle_Bf)
        {
            // Above 10 degrees the load scales with 1 / sin(beta): CFm = 2 at 30 degrees gives 165
            // / 0.5 × 2^1.5 ≈ 933. Since 165 / sin(10°) ≈ 950, the fixed multiplier below 10
            // degrees joins the sine branch at the boundary; the same CFm gives about 2687 there.
            double designLineLoad_Fdm = 0;
            if (outboardFlareAngle_Bf >= 10)
            {
                // Math.Sin works in radians, hence the degree conversion.
                double beta = outboardFlareAngle_Bf * Math.PI / 180;
                designLineLoad_Fdm = 165 / Math.Sin(beta) * Math.Pow(iceCompressionFactor_CFm, 3d / 2);
            }
            else
            {
                designLineLoad_Fdm = 950 * Math.Pow(iceCompressionFactor_CFm, 3d / 2);
            }

            return designLineLoad_Fdm;
        }
        #endregion

        #region PolarClassAllowableNormalStress
        /// <summary>
        /// Calculate allowable normal stress for the strength check
        /// </summary>
        /// <param name="yieldStress_ReH"></param>
        /// <returns></returns>
        private static double PolarClassAllowableNormalStress(double yieldStress_ReH)
        {
            // ReH = 355 gives about 237.9.
            double allowableNormalStress_sigmaperm = 0.67 * yieldStress_ReH;

            return allowableNormalStress_sigmaperm;
        }
        #endregion

        #region PolarClassAllowableShearStress
        /// <summary>
        /// Calculate allowable shear stress for the strength check
        /// </summary>
        /// <param name="yieldStress_ReH"></param>
        /// <returns></returns>
        private static double PolarClassAllowableShearStress(double yieldStress_ReH)
        {
            // Shear yield is taken as ReH / √3; ReH = 355 gives about 205.0 for shear yield and
            // about 137.3 permitted.
            double allowableShearStress_Tauperm = 0.67 * (yieldStress_ReH / Math.Sqrt(3));

            return allowableShearStress_Tauperm;
        }
        #endregion

        #region PolarClassAllowableVonMisesStress
        /// <summary>
        /// Calculate allowable Von Mises stress for the strength check
        /// </summary>
        /// <param name="yieldStress_ReH"></param>
        /// <returns></returns>
        private static double PolarClassAllowableVonMisesStress(double yieldStress_ReH)
        {
            // ReH = 355 gives 266.25.
            double allowableVonMisesStress_Sigmaperm = 0.75 * yieldStress_ReH;

            return allowableVonMisesStress_Sigmaperm;
        }
        #endregion

        #region Corrosion Additions
        #region Get Corrosion Addition for Shell Plating
        /// <summary>
        /// Corrosion addition for shell plating from a six-entry row per region: the first three
        /// entries apply with effective protection, the last three without, each triple ordered by
        /// ice class group.
        /// </summary>
        public static double PolarClassTable10CorrosionAdditionForShellPlating(int iceClass, IceBeltRegion region, bool hasEffectiveProtection, double tcFromPt3Ch3Sec3)
        {
            double[] corrosionAdditivesList;

            // Bow and BowIntermediateIceBelt carry the largest additions, four regions share the
            // middle row, and every other region, including the lower and bottom regions, falls to
            // the default row; None gives 0.
            switch (region)
            {
                case IceBeltRegion.None:
                    {
                        corrosionAdditivesList = new double[] { 0, 0, 0, 0, 0, 0 }; break;
                    }
                case IceBeltRegion.Bow:
                case IceBeltRegion.BowIntermediateIceBelt:
                    {
                        corrosionAdditivesList = new double[] { 3.5, 2.5, 2, 7, 5, 4 }; break;
                    }
                case IceBeltRegion.Midbody:
                case IceBeltRegion.Stern:
                case IceBeltRegion.BowIntermediateLower:
                case IceBeltRegion.SternIntermediateIceBelt:
                    {
                        corrosionAdditivesList = new double[] { 2.5, 2, 2, 5, 4, 3 }; break;
                    }
                default:
                    {
                        corrosionAdditivesList = new double[] { 2, 2, 2, 4, 3, 2.5 }; break;
                    }
            }

            // Ice class values other than PC4 to PC7 stay at index 0, so PC1 to PC3 and any
            // unlisted value read the first entry of the triple.
            var tableIndex = 0;
            if (iceClass == (int)PolarClassRules.PolarClass.PC4 || iceClass == (int)PolarClassRules.PolarClass.PC5)
            {
                tableIndex = 1;
            }

            if (iceClass == (int)PolarClassRules.PolarClass.PC6 || iceClass == (int)PolarClassRules.PolarClass.PC7)
            {
                tableIndex = 2;
            }

            // Lacking protection shifts the index by three; a Bow plate of class PC4 without
            // protection uses index 1 + 3 = 4 and gets 5, against 2.5 with protection.
            if (!hasEffectiveProtection)
            {
                tableIndex = tableIndex + 3;
            }

            return corrosionAdditivesList[tableIndex];
        }
        #endregion

        #region PolarClassCorrosionAdditionForInternalStructure
        /// <summary>
        /// Internal structure outside the ice belt, or with an ice class value below PC1, keeps the
        /// addition passed in; every other case gets a fixed 1.
        /// </summary>
        public static double PolarClassCorrosionAdditionForInternalStructure(int iceClass, IceBeltRegion region, double tcFromPt3Ch3Sec3)
        {
            double retval;
            if (region == IceBeltRegion.None || iceClass < (int)PolarClassRules.PolarClass.PC1)
            {
                retval = tcFromPt3Ch3Sec3;
            }
            else
            {
                retval = 1;
            }

            return retval;
        }
        #endregion
        #endregion

        #region Plate Thickness
        /// <summary>
        /// Calculate in [mm] net plate thickness
        /// </summary>
        /// <param name="stiffToWlAngleOmega"></param>
        /// <param name="spacing_s"></param>
        /// <param name="areaFactor_AF"></param>
        /// <param name="peakPressureFactor_PPFp"></param>
        /// <param name="averagePatchPressure_Pavg"></param>
        /// <param name="patchHeight_b"></param>
        /// <param name="frameSpan_l"></param>
        /// <param name="yield_ReH"></param>
        /// <param name="isBottomPlating"></param>
        /// <returns></returns>
        private static double PolarClassNetShellPlatingThick(double stiffToWlAngleOmega, double spacing_s,
                                double areaFactor_AF, double peakPressureFactor_PPFp, double averagePatchPressure_Pavg,
                                double patchHeight_b, double frameSpan_l, double yield_ReH, bool isBottomPlating)
        {
            // Returning before any square root or division lets the caller's net ≤ 0 check skip
            // the corrosion addition.
            if (yield_ReH <= 0 || patchHeight_b <= 0 || spacing_s <= 0) // Cannot be calculated then
            {
                return 0;
            }

            // Candidate with the patch height as reduction length. For s = 0.4, AF = 1, PPF = 1.4,
            // Pavg = 5, ReH = 355 and b = 0.5 the root is √(7/355) ≈ 0.1404, 200 × 0.1404 ≈ 28.08,
            // and dividing by 1 + 0.4/1.0 = 1.4 gives about 20.06.
            double shellPlateReqThickAtFrameSpacing = 500 * spacing_s * Math.Sqrt(areaFactor_AF * peakPressureFactor_PPFp * averagePatchPressure_Pavg / yield_ReH)
                                                        * 1 / (1 + ((spacing_s) / (2 * patchHeight_b)));

            // Frames at 70 degrees or more to the waterline, and all bottom plating, use the
            // patch-height candidate directly.
            if (stiffToWlAngleOmega >= 70 || isBottomPlating)
            {
                return shellPlateReqThickAtFrameSpacing;
            }

            // The second candidate uses frameSpan_l in place of the patch height in the reduction
            // term.
            double Tpu = 500 * spacing_s * Math.Sqrt(areaFactor_AF * peakPressureFactor_PPFp * averagePatchPressure_Pavg / yield_ReH)
                            * 1 / (1 + (spacing_s / (2 * frameSpan_l)));

            // A patch shorter than the spacing scales this candidate by √(2r − r²) with r = b/s; r
            // = 0.5 gives √0.75 ≈ 0.866, and r = 1 would give exactly 1, so the scaling joins the
            // unscaled case at b = s.
            if (patchHeight_b < spacing_s)
            {
                Tpu = Tpu * Math.Sqrt((2 * patchHeight_b / spacing_s) - Math.Pow(patchHeight_b / spacing_s, 2));
            }

            // At 20 degrees or less only the second candidate is used.
            if (stiffToWlAngleOmega <= 20)
            {
                return Tpu;
            }

            // Between 20 and 70 degrees the result is interpolated linearly: omega = 45 gives x =
            // 25 and returns the midpoint of the two candidates, and at 70 it would equal the
            // patch-height candidate, matching the branch above.
            double diff = shellPlateReqThickAtFrameSpacing - Tpu;
            double x = stiffToWlAngleOmega - 20;

            return Tpu + diff * x / 50;
        }
        #endregion

        #region Shear Area
        /// <summary>
        /// Actual net effective shear area of a stiffener web: height times net web thickness over
        /// 100, reduced by sin(psiw) only when the web leans outside 75 to 105 degrees.
        /// </summary>
        internal static double PolarClassActualNetEffectiveShearArea(double stiffenerHeight_h, double netWebThickness_twn, double plateToStiffWebAngle_psiw)
        {
            double webAngleFactor = 1;
            // A non-positive angle leaves the factor at 1; h = 300, twn = 10 and psiw = 60 give
            // 3000 × 0.866 / 100 ≈ 25.98.
            if (plateToStiffWebAngle_psiw > 0)
            {
                if (plateToStiffWebAngle_psiw < 75 || plateToStiffWebAngle_psiw > 105)
                {
                    webAngleFactor = Math.Sin(plateToStiffWebAngle_psiw * Math.PI / 180);
                }
            }
            double actualNetEffectiveShearArea = stiffenerHeight_h * netWebThickness_twn * webAngleFactor / 100;

            return actualNetEffectiveShearArea;
        }
        #endregion

        #region Section Modulus
        /// <summary>
        /// Actual net effective plastic section modulus of plate, web and flange; it compares the
        /// plate area with the web-plus-flange area to decide whether the plastic neutral axis lies
        /// in the plate or the web, then applies the matching formula.
        /// </summary>
        internal static double PolarClassActualNetEffectivePlasticSectionModulus(double frameSpacing_s, double netPlateThickn_tpn, double stiffenerWebHeight_hw, double netWebThickness_twn,
            double flangeWidth_bf, double netFlangeThickness_tfn, double flangeEccentricity_bw, double plateToStiffWebAngle_psiw)
        {
            double webAngleFactor = 1;
            double flangeEccentricityCosFactor = 0;
            // Inside 75 to 105 degrees, or with no angle given, the web counts as upright: sine
            // factor 1 and no flange eccentricity term, since the cos factor stays 0.
            if (plateToStiffWebAngle_psiw > 0)
            {
                if (plateToStiffWebAngle_psiw < 75 || plateToStiffWebAngle_psiw > 105)
                {
                    double psiwRadians = plateToStiffWebAngle_psiw * Math.PI / 180;
                    webAngleFactor = Math.Sin(psiwRadians);
                    flangeEccentricityCosFactor = Math.Cos(psiwRadians);
                }
            }
            
            double Zpl = 10 * frameSpacing_s * netPlateThickn_tpn;  // [cm3] Thus we neeed 10 in order to avoid mm3
            // Flange and web areas are scaled by 0.01 so they compare with Zpl: s = 0.7 and tpn =
            // 15 give Zpl = 105, while bf = 100, tfn = 12, hw = 300 and twn = 10 give Zfl = 12 and
            // Zpw = 42, so the axis lies in the plate.
            double Zfl = 0.01 * flangeWidth_bf * netFlangeThickness_tfn;
            double Zpw = Zfl + 0.01 * stiffenerWebHeight_hw * netWebThickness_twn;
            // zf is the distance from the plate to the flange mid-thickness, the lever arm of the
            // flange area.
            double zf = stiffenerWebHeight_hw + 0.5 * netFlangeThickness_tfn;

            double plasticSectionModulus_Zp;
            if (Zpl > Zpw) // Neutral axis lies in plate
            {
                // Continuing the example with an upright web: 105 × 15 / 20 = 78.75, 300² × 10 /
                // 2000 = 450 and 12 × 306 / 10 = 367.2, about 896 in total.
                plasticSectionModulus_Zp = Zpl * netPlateThickn_tpn / 20 +
                    stiffenerWebHeight_hw * stiffenerWebHeight_hw * netWebThickness_twn * webAngleFactor / 2000 +
                    Zfl * (zf * webAngleFactor - flangeEccentricity_bw * flangeEccentricityCosFactor) / 10;
            }
            else  // Neutral axis lies in web
            {
                // x is the depth into the web at which the areas on either side balance: flange
                // plus web minus plate area, divided by twice the web thickness.
                double x = (100 * Zfl + stiffenerWebHeight_hw * netWebThickness_twn - 1000 * netPlateThickn_tpn * frameSpacing_s)
                            / (2 * netWebThickness_twn);
                // Each part is then taken about that axis: the plate at x + tpn/2, the two web
                // parts by their squared lengths, and the flange at zf − x less any eccentricity.
                plasticSectionModulus_Zp = netPlateThickn_tpn * frameSpacing_s * (x + netPlateThickn_tpn / 2) * webAngleFactor +
                    (Math.Pow(stiffenerWebHeight_hw - x, 2) + x * x) * netWebThickness_twn * webAngleFactor / 2000 +
                    Zfl * ((zf - x) * webAngleFactor - flangeEccentricity_bw * flangeEccentricityCosFactor) / 10;
            }

            return plasticSectionModulus_Zp; // [cm3]
        }
        #endregion

        #region PolarClassReqNetEffShearAreaTransvFrame
        /// <summary>
        /// PolarClassReqNetEffShearAreaTransvFrame firmly based on Formula 7.5.1 in PC rules 18/12 2017
        /// </summary>
        /// <param name="frameSpan_a"></param>
        /// <param name="frameSpacing_s"></param>
        /// <param name="loadPatchHeight_b"></param>
        /// <param name="hullAreaFactor_AF"></param>
        /// <param name="peakPressureFactor_PPFt"></param>
        /// <param name="averageLoadPatchPressure_Pavg"></param>
        /// <param name="yieldStress_ReH"></param>
        /// <returns></returns>
        private static double PolarClassReqNetEffShearAreaTransvFrame(double frameSpan_a, double frameSpacing_s, double loadPatchHeight_b,
            double hullAreaFactor_AF, double peakPressureFactor_PPFt, double averageLoadPatchPressure_Pavg,
            double yieldStress_ReH)
        {
            if (yieldStress_ReH <= 0) // Cannot be calculated then
            {
                return 0;
            }

            // The loaded length is the shorter of span and patch height. For a = 2, b = 0.8, s =
            // 0.4, AF × PPFt × Pavg = 7 and ReH = 355 the result is 5000 × 0.8 × 0.4 × 7 / (0.577
            // × 355) ≈ 54.7.
            double l_L = Math.Min(frameSpan_a, loadPatchHeight_b);

            return 5000 * l_L * frameSpacing_s * (hullAreaFactor_AF * peakPressureFactor_PPFt * averageLoadPatchPressure_Pavg) / (0.577 * yieldStress_ReH);
        }
        #endregion

        #region PolarClassReqNetEffPlasticSectModTransvFrame
        /// <summary>
        /// PolarClassReqNetEffPlasticSectModTransvFrame
        /// </summary>
        /// <param name="frameSpan_a"></param>
        /// <param name="frameSpacing_s"></param>
        /// <param name="loadPatchHeight_b"></param>
        /// <param name="hullAreaFactor_AF"></param>
        /// <param name="peakPressureFactor_PPFt"></param>
        /// <param name="averageLoadPatchPressure_Pavg"></param>
        /// <param name="yieldStress_ReH"></param>
        /// <param name="reqShearArea_At"></param>
        /// <param name="actShearArea_Aw"></param>
        /// <param name="flangeBreadth_bf"></param>
        /// <param name="flangeThickn_tfn"></param>
        /// <param name="plateEffBreadth_beff"></param>
        /// <param name="plateNetThickn_tpn"></param>
        /// <param name="actPlasticSectMod_Zp"></param>
        /// <returns></returns>
        private static double PolarClassReqNetEffPlasticSectModTransvFrame(double frameSpan_a, double frameSpacing_s, double loadPatchHeight_b,
            double hullAreaFactor_AF, double peakPressureFactor_PPFt, double averageLoadPatchPressure_Pavg,
            double yieldStress_ReH, double reqShearArea_At, double actShearArea_Aw,
            double flangeBreadth_bf, double flangeThickn_tfn,
            double plateEffBreadth_beff, double plateNetThickn_tpn,
            double actPlasticSectMod_Zp,
            bool frameHasEndBracket, bool framingHasNoSimpleSupports,
            out double loadedLength_LL, out double loadedFactor_Y, out double areaFactor_A1, out double shearFactor_a1)
        {
            // All four outputs start as NaN, so a 0 return from the guard below comes with NaN
            // outputs.
            loadedLength_LL = double.NaN;
            loadedFactor_Y = double.NaN;
            areaFactor_A1 = double.NaN;
            shearFactor_a1 = double.NaN;

            // Span and actual shear area are divisors below, hence their place in the guard.
            if (yieldStress_ReH <= 0 || frameSpan_a <= 0 || actShearArea_Aw <= 0)
            {
                return 0;
            }

            loadedLength_LL = Math.Min(frameSpan_a, loadPatchHeight_b);
            // Y falls from 1 toward 0.5 as the loaded length approaches the span; a = 2 and LL =
            // 0.8 give Y = 0.8.
            loadedFactor_Y = 1 - 0.5 * (loadedLength_LL / frameSpan_a);
            // The shear ratio is capped at 1 so that 1 − a1² inside B1 stays non-negative for
            // non-negative ratios.
            shearFactor_a1 = reqShearArea_At / actShearArea_Aw;
            if (shearFactor_a1 > 1) shearFactor_a1 = 1;

            // C doubles when the framing has no simple supports, which the bottom branch of
            // PolarClassStiffenerPlasticSectModRequirement forces.
            double C = 1;
            if (framingHasNoSimpleSupports) C = 2;
            // This local At holds the flange area 0.01 × bf × tfn, separate from the
            // reqShearArea_At argument; it sets kA.
            double At = 0.01 * flangeBreadth_bf * flangeThickn_tfn;  // [cm2]
            double k_A = 1 / (1 + 2 * At / actShearArea_Aw);
            double nu = 0;
            // nu stays 0 when there is an end bracket; otherwise it is bf × tfn² / 4 plus beff ×
            // tpn² / 4, divided by 1000 and by the actual plastic modulus.
            if (!frameHasEndBracket) nu = (flangeBreadth_bf * flangeThickn_tfn * flangeThickn_tfn / 4
                + plateEffBreadth_beff * plateNetThickn_tpn * plateNetThickn_tpn / 4) / 1000 / actPlasticSectMod_Zp;

            // For C = 2, kA = 0.5 and a1 = 0.6, √(1 − 0.36) − 1 = −0.2, so B1 = 1 / (2 − 0.1) ≈
            // 0.526; with a1 = 0 it is 1/2.
            double B1 = 1 / (1 + C / 2 + k_A * C / 2 * (Math.Pow(1 - shearFactor_a1 * shearFactor_a1, 1d / 2) - 1));
            // A NaN from either term is replaced by 1 so Math.Max still receives two numbers.
            if(double.IsNaN(B1)) B1 = 1;
            // When a1 × Y is below 0.5 the numerator turns negative, and B1 then decides through
            // Math.Max.
            double B2 = (1 - 1 / (2 * shearFactor_a1 * loadedFactor_Y)) / (0.275 + 1.44 * Math.Pow(nu, 0.7));
            if (double.IsNaN(B2)) B2 = 1;
            areaFactor_A1 = Math.Max(B1, B2);
            // With LL = 0.8, Y = 0.8, s = 0.4, pressure product 7, a = 2, A1 = 0.526 and ReH = 355
            // this is 10⁶ × 0.8 × 0.8 × 0.4 × 7 × 2 × 0.526 / 1420 ≈ 1328.
            double reqNetEffPlasticSectMod_Zp = 1000000 * loadedLength_LL * loadedFactor_Y * frameSpacing_s * (hullAreaFactor_AF * peakPressureFactor_PPFt * averageLoadPatchPressure_Pavg)
                * frameSpan_a * areaFactor_A1 / (4 * yieldStress_ReH);
            return reqNetEffPlasticSectMod_Zp;
        }
        #endregion

        #region PolarClassReqNetEffShearAreaLongitudinals
        /// <summary>
        /// PolarClassReqNetEffShearAreaLongitudinals
        /// </summary>
        /// <param name="frameSpan_a"></param>
        /// <param name="frameSpacing_s"></param>
        /// <param name="loadPatchHeight_b"></param>
        /// <param name="hullAreaFactor_AF"></param>
        /// <param name="peakPressureFactor_PPFs"></param>
        /// <param name="averageLoadPatchPressure_Pavg"></param>
        /// <param name="yieldStress_ReH"></param>
        /// <returns></returns>
        private static double PolarClassReqNetEffShearAreaLongitudinals(double frameSpan_a, double frameSpacing_s, double loadPatchHeight_b,
            double hullAreaFactor_AF, double peakPressureFactor_PPFs, double averageLoadPatchPressure_Pavg,
            double yieldStress_ReH, out double height_b1)
        {
            // height_b1 is zeroed so the out value is defined on the early return.
            height_b1 = 0;

            if (yieldStress_ReH <= 0 || frameSpacing_s <= 0 || loadPatchHeight_b <= 0) // Cannot be calculated then
            {
                return 0;
            }

            // Rb is the patch height over the spacing; b = 0.6 and s = 0.4 give Rb = 1.5, A = 0.8,
            // base 0.6 × 0.625 = 0.375 and b1 = 0.3. At Rb = 2 both base formulas give s, so the
            // switch is continuous.
            double heightFactor_Rb = loadPatchHeight_b / frameSpacing_s;
            double A = 1 - 0.3 / (heightFactor_Rb);
            double baseHeightPart = 0;
            if (heightFactor_Rb < 2)
            {
                baseHeightPart = loadPatchHeight_b * (1 - 0.25 * heightFactor_Rb);
            }
            else
            {
                baseHeightPart = frameSpacing_s;
            }
            height_b1 = A * baseHeightPart;

            // Continuing with a = 2, pressure product 7 and ReH = 355: 5000 × 0.3 × 2 × 7 /
            // 204.835 ≈ 102.5.
            double reqNetEffShearArea_At = 5000 * height_b1 * frameSpan_a * (hullAreaFactor_AF * peakPressureFactor_PPFs * averageLoadPatchPressure_Pavg)
                / (0.577 * yieldStress_ReH);

            return reqNetEffShearArea_At;
        }
        #endregion

        #region PolarClassReqNetEffPlasticSectModLongitudinals
        /// <summary>
        /// PolarClassReqNetEffPlasticSectModLongitudinals calc on PC rules 18/12 2017 Formula 7.5.3
        /// </summary>
        /// <param name="frameSpan_a"></param>
        /// <param name="frameSpacing_s"></param>
        /// <param name="loadPatchHeight_b"></param>
        /// <param name="hullAreaFactor_AF"></param>
        /// <param name="peakPressureFactor_PPFs"></param>
        /// <param name="averageLoadPatchPressure_Pavg"></param>
        /// <param name="yieldStress_ReH"></param>
        /// <param name="reqShearArea_AL"></param>
        /// <param name="actShearArea_Aw"></param>
        /// <param name="flangeBreadth_bf"></param>
        /// <param name="flangeThickn_tfn"></param>
        /// <returns></returns>
        private static double PolarClassReqNetEffPlasticSectModLongitudinals(double frameSpan_a, double frameSpacing_s, double loadPatchHeight_b,
            double hullAreaFactor_AF, double peakPressureFactor_PPFs, double averageLoadPatchPressure_Pavg,
            double yieldStress_ReH, double reqShearArea_AL, double actShearArea_Aw,
            double flangeBreadth_bf, double flangeThickn_tfn, out double shearFactor_a4)
        {
            // a4 stays NaN on the early return.
            shearFactor_a4 = double.NaN;

            if (yieldStress_ReH <= 0 || frameSpan_a <= 0 || actShearArea_Aw <= 0) // Cannot be calculated then
            {
                return 0;
            }

            // Capping at 1 keeps 1 − a4² non-negative for non-negative ratios.
            shearFactor_a4 = reqShearArea_AL / actShearArea_Aw;
            if (shearFactor_a4 > 1) shearFactor_a4 = 1;

            // The flange area uses the same 0.01 scaling as the actual modulus method; kA falls
            // from 1 as the flange grows relative to the web, and Af = Aw gives kA = 1/3.
            double flangeShearArea_Af = 0.01 * flangeBreadth_bf * flangeThickn_tfn;
            double kA = 1 / (1 + 2 * flangeShearArea_Af / actShearArea_Aw);

            // B1a runs from 1/2 at a4 = 0 up to 1/(2 − kA) at a4 = 1; kA = 0.5 gives about 0.667
            // at that end.
            double B1a = 1 / (2 + kA * (Math.Pow(1 - shearFactor_a4 * shearFactor_a4, 1d / 2) - 1));
            if (double.IsNaN(B1a)) B1a = 1;

            // b1 is rebuilt with the same formula as PolarClassReqNetEffShearAreaLongitudinals;
            // both copies must match for the shear ratio and the modulus to refer to the same
            // height.
            double heightFactor_Rb = loadPatchHeight_b / frameSpacing_s;
            double factorA = 1 - 0.3 / (heightFactor_Rb);
            double baseHeightPart = 0;
            if (heightFactor_Rb < 2)
            {
                baseHeightPart = loadPatchHeight_b * (1 - 0.25 * heightFactor_Rb);
            }
            else
            {
                baseHeightPart = frameSpacing_s;
            }
            double height_b1 = factorA * baseHeightPart;

            // With b1 = 0.3, a = 2, B1a = 0.5, pressure product 7 and ReH = 355 this gives 10⁶ ×
            // 0.3 × 4 × 0.5 × 7 / 2840 ≈ 1479.
            double reqNetEffPlasticSectMod_Zp = 1000000 * height_b1 * frameSpan_a * frameSpan_a * B1a * 
                (hullAreaFactor_AF * peakPressureFactor_PPFs * averageLoadPatchPressure_Pavg)
                / (8 * yieldStress_ReH);

            return reqNetEffPlasticSectMod_Zp;
        }
        #endregion

        #region PolarClassReqNetEffShearAreaWebFrameSupportingLongitudinalLocalFrames
        /// <summary>
        /// PolarClassReqNetEffShearAreaWebFrameSupportingLongitudinalLocalFrames
        /// </summary>
        /// <param name="webFrameSpan_S"></param>
        /// <param name="webFrameSpacing_l"></param>
        /// <param name="longitudinalFrameSpacing_s"></param>
        /// <param name="loadPatchHeight_b"></param>
        /// <param name="loadPatchLength_w"></param>
        /// <param name="hullAreaFactor_AF"></param>
        /// <param name="peakPressureFactor_PPFs"></param>
        /// <param name="averageLoadPatchPressure_Pavg"></param>
        /// <param name="plateToStiffWebAngle_psiw"></param>
        /// <param name="yieldStress_ReH"></param>
        /// <returns></returns>
        private static double PolarClassReqNetEffShearAreaWebFrameSupportingLongitudinalLocalFrames(
            double webFrameSpan_S, double webFrameSpacing_l, double longitudinalFrameSpacing_s,
            double loadPatchHeight_b, double loadPatchLength_w,
            double hullAreaFactor_AF, double peakPressureFactor_PPFs, double averageLoadPatchPressure_Pavg,
            double plateToStiffWebAngle_psiw,
            double yieldStress_ReH, int ruleRevision)
        {
            if (yieldStress_ReH <= 0 || webFrameSpan_S <= 0 || webFrameSpacing_l <= 0 || ruleRevision >= 201701) // Cannot be calculated then
            {
                return 0;
            }

            // Revisions at or above the cutoff return 0 through the guard. With S = 3, s = 0.4, b
            // = 0.8, l = 2.4 and w = 1.6, b1 = min(0.8, 2.6) = 0.8 and w1 = 1.6 × 2.0 / 2.4 ≈
            // 1.333.
            double b1 = Math.Min(loadPatchHeight_b, webFrameSpan_S - longitudinalFrameSpacing_s);
            double w1 = loadPatchLength_w * (webFrameSpacing_l - loadPatchLength_w / 4) / webFrameSpacing_l;
            // c is floored at 0.55; the example gives (3 − 0.6) / 3 = 0.8, above the floor.
            double c = (webFrameSpan_S - (b1 + longitudinalFrameSpacing_s) / 2) / webFrameSpan_S;
            if (c < 0.55) c = 0.55;

            // 0.9 is the effective shear area factor applied to the web, alongside 0.577 ≈ 1/√3
            // for shear yield below.
            double effectiveShearAreaFactor = 0.9;

            // Unlike the actual shear area method, only angles below 75 degrees reduce the factor
            // here; angles above 105 keep 1.
            double webAngleFactor = 1;
            if (plateToStiffWebAngle_psiw > 0)
            {
                if (plateToStiffWebAngle_psiw < 75)
                {
                    webAngleFactor = Math.Sin(plateToStiffWebAngle_psiw * Math.PI / 180);
                }
            }

            double reqNetEffShearArea_At = 10000 * (hullAreaFactor_AF * peakPressureFactor_PPFs * averageLoadPatchPressure_Pavg)
                * b1 * w1 * c /
                (0.577 * yieldStress_ReH * effectiveShearAreaFactor * webAngleFactor);

            return reqNetEffShearArea_At;
        }
        #endregion

        #region GetEndFixityParameter_kf_or_kfl
        /// <summary>
        /// End fixity parameter: 2 when both supports are fixed, 1.5 when one is fixed, else 1
        /// </summary>
        /// <param name="support1isFixed"></param>
        /// <param name="support2isFixed"></param>
        /// <returns></returns>
        private static double GetEndFixityParameter_kf_or_kfl(bool support1isFixed, bool support2isFixed)
        {
            // The non-short-circuit & and | on bools give the same results as && and ||: both
            // fixed returns 2, exactly one returns 1.5, neither keeps 1.
            double retval = 1;

            if (support1isFixed & support2isFixed)
            { retval = 2; } 
            else if (support1isFixed | support2isFixed)
            { retval = 1.5; }
            
            return retval;
        }
        #endregion

        #region PolarClassReqNetEffPlasticSectModWebFramesSupportingLongitudinalLocalFrames
        /// <summary>
        /// PolarClassReqNetEffPlasticSectModWebFramesSupportingLongitudinalLocalFrames
        /// </summary>
        /// <param name="webFrameSpan_S"></param>
        /// <param name="webFrameSpacing_l"></param>
        /// <param name="longitudinalFrameSpan_a"></param>
        /// <param name="longitudinalFrameSpacing_s"></param>
        /// <param name="loadPatchHeight_b"></param>
        /// <param name="loadPatchLength_w"></param>
        /// <param name="hullAreaFactor_AF"></param>
        /// <param name="peakPressureFactor_PPFs"></param>
        /// <param name="averageLoadPatchPressure_Pavg"></param>
        /// <param name="plateToStiffWebAngle_psiw"></param>
        /// <param name="yieldStress_ReH"></param>
        /// <returns></returns>
        private static double PolarClassReqNetEffPlasticSectModWebFramesSupportingLongitudinalLocalFrames(
            double webFrameSpan_S, double webFrameSpacing_l,
            double longitudinalFrameSpan_a, double longitudinalFrameSpacing_s,
            double loadPatchHeight_b, double loadPatchLength_w,
            double hullAreaFactor_AF, double peakPressureFactor_PPFs, double averageLoadPatchPressure_Pavg,
            double plateToStiffWebAngle_psiw,
            double yieldStress_ReH, double actualNetSectMod_Zp,
            bool webFrameSupport1isFixed, bool webFrameSupport2isFixed,
            bool LongitudinalSupport1isFixed, bool LongitudinalSupport2isFixed,
            int ruleRevision)
        {
            // Returns 0 for revisions at or above the cutoff, as the matching shear area method
            // does.
            if (yieldStress_ReH <= 0 || webFrameSpan_S <= 0 || webFrameSpacing_l <= 0 || ruleRevision >= 201701) // Cannot be calculated then
            {
                return 0;
            }

            // h1 caps the patch height at the web frame span, and w1 uses the same length
            // reduction as the matching shear area method.
            double h1 = Math.Min(loadPatchHeight_b, webFrameSpan_S);
            double w1 = loadPatchLength_w * (webFrameSpacing_l - loadPatchLength_w / 4) / webFrameSpacing_l;
            double kf = GetEndFixityParameter_kf_or_kfl(webFrameSupport1isFixed, webFrameSupport2isFixed);
            double kfl = GetEndFixityParameter_kf_or_kfl(LongitudinalSupport1isFixed, LongitudinalSupport2isFixed);

            // same factors as for shear area
            double webAngleFactor = 1;
            if (plateToStiffWebAngle_psiw > 0)
            {
                if (plateToStiffWebAngle_psiw < 75)
                {
                    webAngleFactor = Math.Sin(plateToStiffWebAngle_psiw * Math.PI / 180);
                }
            }

            // The patch load acts with lever arm S − h1/2, and dividing by kf halves the result
            // when both web frame ends are fixed.
            double reqNetEffShearArea_Z =
                      1000000 * (hullAreaFactor_AF * peakPressureFactor_PPFs * averageLoadPatchPressure_Pavg)
                                * h1 * w1 * (webFrameSpan_S - h1 / 2) / (4 * yieldStress_ReH * webAngleFactor * kf);
            // The share carried by the longitudinals, scaled by their actual modulus and fixity
            // kfl, is subtracted with no lower bound, so the result can be zero or negative when
            // that share exceeds the patch term.
            double correction =
                      actualNetSectMod_Zp * kfl * webFrameSpan_S * webFrameSpan_S / (16 * kf * longitudinalFrameSpacing_s * longitudinalFrameSpan_a);

            return reqNetEffShearArea_Z - correction;
        }
        #endregion

        #region PolarClassReqNetEffShearAreaWebFrameSupportingLoadCarryingStringers
        /// <summary>
        /// PolarClassReqNetEffShearAreaWebFrameSupportingLoadCarryingStringers calc on formula 12.4.7 Nov 2018 in PC rules 17/12-2017
        /// </summary>
        /// <param name="webFrameSpan_S"></param>
        /// <param name="webFrameSpacing_lLcs"></param>
        /// <param name="longitudinalFrameSpacing_l"></param>
        /// <param name="smallestSuppDist_C"></param>
        /// <param name="loadPatchHeight_b"></param>
        /// <param name="loadPatchLength_w"></param>
        /// <param name="hullAreaFactor_AF"></param>
        /// <param name="peakPressureFactor_PPFs"></param>
        /// <param name="averageLoadPatchPressure_Pavg"></param>
        /// <param name="plateToStiffWebAngle_psiw"></param>
        /// <param name="yieldStress_ReH"></param>
        /// <returns></returns>
        private static double PolarClassReqNetEffShearAreaWebFrameSupportingLoadCarryingStringers(double webFrameSpan_S,
            double webFrameSpacing_lLcs, double longitudinalFrameSpacing_l, double smallestSuppDist_C,
            double loadPatchHeight_b, double loadPatchLength_w,
            double hullAreaFactor_AF, double peakPressureFactor_PPFs, double averageLoadPatchPressure_Pavg,
            double plateToStiffWebAngle_psiw,
            double yieldStress_ReH, int ruleRevision)
        {
            if (yieldStress_ReH <= 0 || webFrameSpan_S <= 0 || longitudinalFrameSpacing_l <= 0 || ruleRevision >= 201701)  // Cannot be calculated then
            {
                return 0;
            }

            // Same 0.9 effective shear area factor as the web frame shear area.
            double effectiveShearAreaFactor = 0.9;

            // same factors as for shear area
            double webAngleFactor = 1;
            if (plateToStiffWebAngle_psiw > 0)
            {
                if (plateToStiffWebAngle_psiw < 75)
                {
                    webAngleFactor = Math.Sin(plateToStiffWebAngle_psiw * Math.PI / 180);
                }
            }

            // Patch length and height each enter as L × (L − x/4) and are normalised by the web
            // frame spacing and the longitudinal spacing; with smallestSuppDist_C = 0 the span
            // term (S − C)/S equals 1.
            double reqNetEffShearArea_At = 10000 * (hullAreaFactor_AF * peakPressureFactor_PPFs * averageLoadPatchPressure_Pavg) * loadPatchLength_w * loadPatchHeight_b
                * (webFrameSpan_S - smallestSuppDist_C) * (webFrameSpacing_lLcs - loadPatchLength_w / 4) * (longitudinalFrameSpacing_l - loadPatchHeight_b / 4)
                / (0.577 * yieldStress_ReH * effectiveShearAreaFactor * webFrameSpan_S * webFrameSpacing_lLcs * longitudinalFrameSpacing_l * webAngleFactor);

            return reqNetEffShearArea_At;
        }
        #endregion

        #region PolarClassReqNetEffPlasticSectModWebFramesSupportingLoadCarryingStringers
        /// <summary>
        /// PolarClassReqNetEffPlasticSectModWebFramesSupportingLoadCarryingStringers calc on formula 12.4.11 Nov 2018 in PC rules 17/12-2017
        /// </summary>
        /// <param name="webFrameSpan_S"></param>
        /// <param name="webFrameSpacing_lLcs"></param>
        /// <param name="longitudinalFrameSpacing_l"></param>
        /// <param name="smallestSuppDist_C"></param>
        /// <param name="loadPatchHeight_b"></param>
        /// <param name="loadPatchLength_w"></param>
        /// <param name="hullAreaFactor_AF"></param>
        /// <param name="peakPressureFactor_PPFs"></param>
        /// <param name="averageLoadPatchPressure_Pavg"></param>
        /// <param name="plateToStiffWebAngle_psiw"></param>
        /// <param name="yieldStress_ReH"></param>
        /// <returns></returns>
        private static double PolarClassReqNetEffPlasticSectModWebFramesSupportingLoadCarryingStringers(double webFrameSpan_S,
            double webFrameSpacing_lLcs, double longitudinalFrameSpacing_l, double smallestSuppDist_C,
            double loadPatchHeight_b, double loadPatchLength_w,
            double hullAreaFactor_AF, double peakPressureFactor_PPFs, double averageLoadPatchPressure_Pavg,
            double plateToStiffWebAngle_psiw,
            double yieldStress_ReH, bool webFrameSupport1isFixed, bool webFrameSupport2isFixed,
            int ruleRevision)
        {
            if (yieldStress_ReH <= 0 || webFrameSpan_S <= 0 || webFrameSpacing_lLcs <= 0 || ruleRevision >= 201701)  // Cannot be calculated then
            {
                return 0;
            }

            // kf divides the result, so a web frame fixed at both ends needs half the modulus of
            // one with neither end fixed.
            double kf = GetEndFixityParameter_kf_or_kfl(webFrameSupport1isFixed, webFrameSupport2isFixed);

            // same factors as for shear area
            double webAngleFactor = 1;
            if (plateToStiffWebAngle_psiw > 0)
            {
                if (plateToStiffWebAngle_psiw < 75)
                {
                    webAngleFactor = Math.Sin(plateToStiffWebAngle_psiw * Math.PI / 180);
                }
            }

            // Same load, length and support-distance terms as the shear area method, but over 8 ×
            // ReH × kf instead of 0.577 × ReH × 0.9, and with 10⁶ in place of 10⁴.
            double reqNetEffShearArea_Z = 1000000 * (hullAreaFactor_AF * peakPressureFactor_PPFs * averageLoadPatchPressure_Pavg)
                                * loadPatchLength_w * loadPatchHeight_b * (webFrameSpan_S - smallestSuppDist_C) * (webFrameSpacing_lLcs - loadPatchLength_w / 4)
                                * (longitudinalFrameSpacing_l - loadPatchHeight_b / 4)
                                / (8 * yieldStress_ReH * webAngleFactor * kf * webFrameSpan_S * webFrameSpacing_lLcs * longitudinalFrameSpacing_l);

            return reqNetEffShearArea_Z;
        }
        #endregion

        #region PolarClassReqNetEffShearAreaLoadCarryingStringers
        /// <summary>
        /// PolarClassReqNetEffShearAreaLoadCarryingStringers formula: 12.4.1 in Nov 2018 v2. of PC rules 17/12-2018
        /// </summary>
        /// <param name="webFrameSpan_S"></param>
        /// <param name="webFrameSpacing_s"></param>
        /// <param name="longitudinalFrameSpacing_l"></param>
        /// <param name="loadPatchHeight_b"></param>
        /// <param name="loadPatchLength_w"></param>
        /// <param name="hullAreaFactor_AF"></param>
        /// <param name="peakPressureFactor_PPFs"></param>
        /// <param name="averageLoadPatchPressure_Pavg"></param>
        /// <param name="plateToStiffWebAngle_psiw"></param>
        /// <param name="yieldStress_ReH"></param>
        /// <returns></returns>
        private static double PolarClassReqNetEffShearAreaLoadCarryingStringers(double webFrameSpan_S, double webFrameSpacing_s, double longitudinalFrameSpacing_l,
            double loadPatchHeight_b, double loadPatchLength_w,
            double hullAreaFactor_AF, double peakPressureFactor_PPFs, double averageLoadPatchPressure_Pavg,
            double plateToStiffWebAngle_psiw,
            double yieldStress_ReH, int ruleRevision)
        {
            if (yieldStress_ReH <= 0 || webFrameSpan_S <= 0 || longitudinalFrameSpacing_l <= 0 || ruleRevision >= 201701) // Cannot be calculated then
            {
                return 0;
            }

            // h1 reduces the patch height by its b/4 share: b = 0.8 and l = 2.4 give 0.8 × 2.2 /
            // 2.4 ≈ 0.733. w1 caps the patch length at the span less one spacing.
            double h1 = loadPatchHeight_b * (longitudinalFrameSpacing_l - loadPatchHeight_b / 4) / longitudinalFrameSpacing_l;
            double w1 = Math.Min(loadPatchLength_w, webFrameSpan_S - webFrameSpacing_s);
            double effectiveShearArea = 0.9;
            double webAngleFactor = 1;
            if (plateToStiffWebAngle_psiw > 0)
            {
                if (plateToStiffWebAngle_psiw < 75)
                {
                    webAngleFactor = Math.Sin(plateToStiffWebAngle_psiw * Math.PI / 180);
                }
            }

            // The span factor is (S − (w1 + s) / 2) / S, as for the web frame shear area.
            double reqNetEffShearArea_At = 10000 * (hullAreaFactor_AF * peakPressureFactor_PPFs * averageLoadPatchPressure_Pavg)
                * h1 * w1 * (webFrameSpan_S - (w1 + webFrameSpacing_s) / 2) / (0.577 * yieldStress_ReH * effectiveShearArea * webFrameSpan_S * webAngleFactor);

            return reqNetEffShearArea_At;
        }
        #endregion

        #region PolarClassReqNetEffPlasticSectModLoadCarryingStringers
        /// <summary>
        /// PolarClassReqNetEffPlasticSectModLoadCarryingStringers formula 12.4.14 in Nov.2018 v.2 of PC rules dated 17/12-2017
        /// </summary>
        /// <param name="webFrameSpan_S"></param>
        /// <param name="longitudinalFrameSpan_a"></param>
        /// <param name="longitudinalFrameSpacing_s"></param>      
        /// <param name="loadPatchHeight_b"></param>
        /// <param name="loadPatchLength_w"></param>
        /// <param name="hullAreaFactor_AF"></param>
        /// <param name="peakPressureFactor_PPFs"></param>
        /// <param name="averageLoadPatchPressure_Pavg"></param>
        /// <param name="plateToStiffWebAngle_psiw"></param>
        /// <param name="yieldStress_ReH"></param>
        /// <param name="actualSecMod_Zp"></param>
        /// <returns></returns>
        private static double PolarClassReqNetEffPlasticSectModLoadCarryingStringers(double webFrameSpan_S, 
            double longitudinalFrameSpan_a, double longitudinalFrameSpacing_s,
            double loadPatchHeight_b, double loadPatchLength_w,
            double hullAreaFactor_AF, double peakPressureFactor_PPFs, double averageLoadPatchPressure_Pavg,
            double plateToStiffWebAngle_psiw,
            double yieldStress_ReH, double actualSecMod_Zp,
            bool webFrameSupport1isFixed, bool webFrameSupport2isFixed,
            bool LongitudinalSupport1isFixed, bool LongitudinalSupport2isFixed, int ruleRevision)
        {
            // Returns 0 for revisions at or above the cutoff and whenever a divisor of the
            // correction term is not positive.
            if (yieldStress_ReH <= 0 || longitudinalFrameSpacing_s <= 0 || longitudinalFrameSpan_a <= 0 || ruleRevision >= 201701)
            {
                return 0;
            }

            double kf = GetEndFixityParameter_kf_or_kfl(webFrameSupport1isFixed, webFrameSupport2isFixed);
            double kfl = GetEndFixityParameter_kf_or_kfl(LongitudinalSupport1isFixed, LongitudinalSupport2isFixed);

            double webAngleFactor = 1;
            if (plateToStiffWebAngle_psiw > 0)
            {
                if (plateToStiffWebAngle_psiw < 75)
                {
                    webAngleFactor = Math.Sin(plateToStiffWebAngle_psiw * Math.PI / 180);
                }
            }

            // w1 caps the patch length at the web frame span for the loaded width.
            double w1 = Math.Min(loadPatchLength_w, webFrameSpan_S);
            double Z_spl = 1000000 * (hullAreaFactor_AF * peakPressureFactor_PPFs * averageLoadPatchPressure_Pavg)
                    * loadPatchHeight_b * w1 * (webFrameSpan_S - loadPatchLength_w / 2) / 
                    (4 * yieldStress_ReH * webAngleFactor* kf); // [mm3]

            // The fixity-scaled share carried by the longitudinals is subtracted with no lower
            // bound, so the result can drop to zero or below.
            double Z_fsA = actualSecMod_Zp * kfl * webFrameSpan_S * webFrameSpan_S  // [mm3]
                    / (16 * kf * longitudinalFrameSpacing_s * longitudinalFrameSpan_a);

            return Z_spl - Z_fsA;
        }
        #endregion

        #region PolarClassSlendernessWebThickknessRequirement
        /// <summary>
        /// Web thickness needed against slenderness: hw divided by a yield-dependent ratio,
        /// 282/√ReH for flat bars and 805/√ReH otherwise.
        /// </summary>
        public static double PolarClassSlendernessWebThickknessRequirement(double webHeight_hw, bool isFlatBar, double yieldStress_ReH)
        {
            if (yieldStress_ReH <= 0 || webHeight_hw <= 0) // Cannot be calculated then
            {
                return 0;
            }

            double k_bp;

            if (isFlatBar)
            {
                k_bp = 282 / Math.Pow(yieldStress_ReH, 0.5);  // [mm]
            }
            else // i.e is asymmetric section
            {
                k_bp = 805 / Math.Pow(yieldStress_ReH, 0.5);  // [mm]
            }

            // For ReH = 355, √ReH ≈ 18.84: a flat bar with hw = 150 needs 150 / 14.97 ≈ 10.0, an
            // asymmetric web with hw = 300 needs 300 / 42.73 ≈ 7.0.
            double reqWebThickness_twn = webHeight_hw / k_bp;
            return reqWebThickness_twn;
        }
        #endregion

        #region PolarClassReqStructuralStabilityStiffenedFrameWebThickReq
        /// <summary>
        /// PolarClassReqStructuralStabilityStiffenedFrameWebThickReq based on formula 11.9.1 Nov.2018
        /// </summary>
        /// <param name="webHeight_hw"></param>
        /// <param name="penetratingStiffenerHeight_h"></param>
        /// <param name="spacingBetweenSupports_c2"></param>
        /// <param name="yieldStress_ReH"></param>
        /// <returns></returns>
        private static double PolarClassReqStructuralStabilityStiffenedFrameWebThickReq(double webHeight_hw,
                    double penetratingStiffenerHeight_h,
                    double spacingBetweenSupports_c2, double yieldStress_ReH)
        {
            if (yieldStress_ReH <= 0 || webHeight_hw <= 0)  // Cannot be calculated then
            {
                return 0;
            }

            // The web depth is reduced by 0.8 of the penetrating stiffener height.
            double K = webHeight_hw - 0.8 * penetratingStiffenerHeight_h;

            // With hw = 800, h = 250 and c2 = 600, K = 600 and K/c2 = 1, so the root is √(355 /
            // 9.34) ≈ 6.17 and the thickness 0.00263 × 600 × 6.17 ≈ 9.7.
            double reqWebThickness_twn = 0.00263 * K * Math.Sqrt(yieldStress_ReH / (5.34 + 4 * Math.Pow(K / spacingBetweenSupports_c2, 2)));

            return reqWebThickness_twn;
        }
        #endregion

        #region PolarClassMinimumWebThicknessRequirement
        /// <summary>
        /// Minimum web thickness: 0.35 of the net plate thickness, scaled up for yield stress above
        /// 235 by √(ReH/235).
        /// </summary>
        public static double PolarClassMinimumWebThicknessRequirement(double netPlateThick_tpn, double yieldStress_ReH)
        {
            if (yieldStress_ReH <= 0) // Cannot be calculated then
            {
                return 0;
            }
            // tpn = 20 and ReH = 355 give 0.35 × 20 × 1.229 ≈ 8.6.
            double reqWebThickness_twn = 0.35 * netPlateThick_tpn * Math.Pow(yieldStress_ReH / 235, 0.5);

            return reqWebThickness_twn;
        }
        #endregion

        #region PolarClassReqStructuralStabilityFlangeWidthReq
        /// <summary>
        /// Flanged sections need a flange breadth of five times the net web thickness, 50 for twn =
        /// 10; flat bars have no flange and get 0.
        /// </summary>
        public static double PolarClassReqStructuralStabilityFlangeWidthReq(double netWebThick_twn, bool isFlatBar)
        {
            double reqFlangeBreadth_bf;
            if (!isFlatBar)
            {
                reqFlangeBreadth_bf = 5 * netWebThick_twn;
            }
            else
            {
                reqFlangeBreadth_bf = 0;
            }

            return reqFlangeBreadth_bf;
        }
        #endregion

        #region PolarClassReqStructuralStabilityMaxFlangeOutstand
        /// <summary>
        /// Largest allowed flange outstand for a given net flange thickness, 155/√ReH times tfn;
        /// ReH = 355 gives about 8.23 × tfn, so tfn = 12 allows roughly 98.7.
        /// </summary>
        private static double PolarClassReqStructuralStabilityMaxFlangeOutstand(double netFlangeThick_tfn, double yieldStress_ReH)
        {
            double maxFlangeOutstandReqReqOnFlangeThickness_tfnReq = 155 / Math.Pow(yieldStress_ReH, 0.5) * netFlangeThick_tfn;  // [mm]

            return maxFlangeOutstandReqReqOnFlangeThickness_tfnReq;
        }
        #endregion

        #region PolarClassReqStructuralStabilityMinNetFlangeThickness
        /// <summary>
        /// Based on max Flange Outstaned Req.= tfn based on formula 11.9.6 Nov.2018
        /// </summary>
        /// <param name="bf_out_act"></param>
        /// <param name="yieldStress_ReH"></param>
        /// <returns></returns>
        public static double PolarClassReqStructuralStabilityMinNetFlangeThickness(double bf_out_act, double yieldStress_ReH)
        {
            // Inverse of PolarClassReqStructuralStabilityMaxFlangeOutstand: an outstand of 98.7
            // with ReH = 355 needs about 98.7 / 8.23 ≈ 12. Non-positive yield leaves 0.
            double reqFlangeThickness_tfn = 0;
            if (yieldStress_ReH > 0)
            {
                reqFlangeThickness_tfn = bf_out_act / (155 / Math.Pow(yieldStress_ReH, 0.5));
            }

            return reqFlangeThickness_tfn;
        }
        #endregion
        #endregion
    }
}
