/*
 * Holds and derives the cross-section properties of one stiffener profile. Stored values such as
 * area, centroid, inertias, shear data and Wx are written through the internal setters. Each
 * getter first calls RecalcIfRequired on the owner profile, then returns the field or a zero
 * value. Coordinate and elastic-modulus getters share extreme-point fields filled by
 * GetCoordinatesFromGeometry, which scans the owner's rotated outer outline, and they pass
 * distances and inertias to SecModForPoint. Principal axes, plastic moduli and the warping
 * constant are worked out lazily from stored inertias and the owner's dimensions, then cached in
 * fields.
 */
#region

using System;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

#endregion

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    /// <summary>
    /// Each instance is bound to one owner profile. A field left null means the value has not been
    /// stored or computed yet, and most getters turn that into a fresh zero value or start the
    /// matching calculation.
    /// </summary>
    internal class PropertiesForInternalUse
    {
        #region Fields

        /// <summary>
        /// Not null after construction, so getters call into it directly. It supplies dimensions,
        /// corrosion additions, slope angles, the outline geometry and the RecalcIfRequired hook.
        /// </summary>
        private readonly StiffenerProfile ownerProfile;
        /// <summary>
        /// Principal-axis cache. Only CalculatePrimaryAxes writes these three fields, and the
        /// getters call it only while the field they read is still null.
        /// </summary>
        private PfAngleValue primaryAngle;
        private PfInertiaValue primaryI1;
        private PfInertiaValue primaryI2;
        /// <summary>
        /// Extreme coordinates of the rotated outline relative to the split level. They are written
        /// by GetCoordinatesFromGeometry or the internal setters and read by the elastic modulus
        /// getters.
        /// </summary>
        private PfLengthValue coordinateBottomZ;
        private PfLengthValue coordinateTopZ;
        private PfLengthValue coordinateBottomLeftY;
        private PfLengthValue coordinateBottomRightY;
        private PfLengthValue coordinateTopLeftY;
        private PfLengthValue coordinateTopRightY;
        /// <summary>
        /// Optional equivalent flange size in metres. When null, the public getters fall back to
        /// the owner's nominal flange width and thickness. Cw, WyPlastic and WzPlastic instead
        /// treat null as absent or zero.
        /// </summary>
        private PfLengthValue equivFlangeWidth;
        private PfLengthValue equivFlangeThick;
        private PfAreaValue crossSectionArea;
        private PfAreaValue paintAreaPerMeter;
        private PfLengthValue gravityCentreY;
        private PfLengthValue gravityCentreZ;
        private PfInertiaValue inertiaIxx;
        private PfInertiaValue inertiaIyy;
        private PfInertiaValue inertiaIzz;
        private PfInertiaValue inertiaIyz;
        private PfAreaValue shearAreaY;
        private PfAreaValue shearAreaZ;
        private PfLengthValue shearCentreY;
        private PfLengthValue shearCentreZ;
        private PfSecModValue staticMomentAtNeutralAxisY;
        private PfSecModValue staticMomentAtNeutralAxisZ;
        private PfLengthValue totalHeight;
        private PfLengthValue totalWidth;
        private PfSecModValue secModWx;
        /// <summary>
        /// Warping constant, plus a flag telling whether the last Cw evaluation produced a computed
        /// result. CwIsCalculated reads the flag after forcing that evaluation.
        /// </summary>
        private PfWarpingValue warpingCw;
        private bool warpingCwIsCalculated;
        /// <summary>
        /// Plastic moduli caches. The getters recompute them whenever they are null or not above
        /// 1e-18, so a value set above that threshold through the internal setter is kept.
        /// </summary>
        private PfSecModValue secModWyPlastic;
        private PfSecModValue secModWzPlastic;
        /// <summary>
        /// True by default. In that mode SecModForPoint uses only inertia over distance, and WyBot
        /// and WyTop skip their edge-end checks. False switches to the coupled formula with the
        /// product of inertia.
        /// </summary>
        private bool useSimplifiedSectionModulusCalculation = true;
        /// <summary>
        /// Y positions at the lowest and highest rotated z, and z positions at the extreme y on
        /// each side. They serve as the second distance when the non-simplified modulus formula is
        /// active.
        /// </summary>
        private PfLengthValue yMinAtCoordinateBottomZ;
        private PfLengthValue yMaxAtCoordinateBottomZ;
        private PfLengthValue yMinAtCoordinateTopZ;
        private PfLengthValue yMaxAtCoordinateTopZ;
        private PfLengthValue zAtCoordinateBottomLeftY;
        private PfLengthValue zAtCoordinateBottomRightY;
        private PfLengthValue zAtCoordinateTopLeftY;
        private PfLengthValue zAtCoordinateTopRightY;

        #endregion

        #region Constructor

        /// <summary>
        /// A null profile is replaced by a new flat bar profile, so ownerProfile always holds an
        /// object and the getters below can call into it.
        /// </summary>
        public PropertiesForInternalUse(StiffenerProfile profile)
        {
            ownerProfile = profile;
            if (profile == null)
            {
                ownerProfile = new StiffenerProfile(ProfileType.FlatBar);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Changing this clears no cache. It only affects later calls to SecModForPoint and the
        /// modulus getters that branch on it.
        /// </summary>
        public bool UseSimplifiedSectionModulusCalculation
        {
            get { return useSimplifiedSectionModulusCalculation; }
            set { useSimplifiedSectionModulusCalculation = value; }
        }

        /// <summary>
        /// Angle (radians) showing how the profile's printed axes (Y-up Z-down) are orientated relative to the primary axes (orientated as the secondary moment of area is maximised)
        /// </summary>
        public PfAngleValue AngleFromLocalToPrimaryAxis
        {
            get
            {
                // Recalculation is requested before the cache test, so the first read computes the
                // angle from the inertias as they stand after any pending refresh.
                ownerProfile.RecalcIfRequired();
                if (primaryAngle == null)
                {
                    CalculatePrimaryAxes();
                }

                return primaryAngle;
            }
        }

        public PfAreaValue CrossSectionArea
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                // A missing area reads as a new zero value on every call. Callers therefore never
                // receive null and never hold the instance kept in the field.
                return crossSectionArea ?? new PfAreaValue(0);
            }
            internal set
            {
                crossSectionArea = value;
            }
        }

        public PfAreaValue PaintAreaPerMeter
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                return paintAreaPerMeter ?? new PfAreaValue(0);
            }

            internal set
            {
                paintAreaPerMeter = value;
            }
        }

        public PfLengthValue GravityCentreY
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                return gravityCentreY ?? new PfLengthValue(0);
            }
            internal set
            {
                gravityCentreY = value;
            }
        }

        public PfLengthValue GravityCentreZ
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                return gravityCentreZ ?? new PfLengthValue(0);
            }

            internal set
            {
                gravityCentreZ = value;
            }
        }

        /// <summary>
        /// Iyy, Izz and Iyz feed SecModForPoint, the principal axes and the global-axis rotations.
        /// Each is read through its property, so a missing value becomes zero there.
        /// </summary>
        public PfInertiaValue Ixx
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                return inertiaIxx ?? new PfInertiaValue(0);
            }
            internal set
            {
                inertiaIxx = value;
            }
        }

        public PfInertiaValue Iyy
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                return inertiaIyy ?? new PfInertiaValue(0);
            }
            internal set
            {
                inertiaIyy = value;
            }
        }

        public PfInertiaValue Izz
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                return inertiaIzz ?? new PfInertiaValue(0);
            }
            internal set
            {
                inertiaIzz = value;
            }
        }

        public PfInertiaValue Iyz
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                return inertiaIyz ?? new PfInertiaValue(0);
            }
            internal set
            {
                inertiaIyz = value;
            }
        }

        /// <summary>
        /// I1 is the mean inertia plus the root term and I2 the mean minus it, so I1 is never
        /// smaller than I2. Both come from the same CalculatePrimaryAxes call as the angle.
        /// </summary>
        public PfInertiaValue PrimaryI1
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                if (primaryI1 == null)
                {
                    CalculatePrimaryAxes();
                }

                return primaryI1;
            }
        }

        public PfInertiaValue PrimaryI2
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                if (primaryI2 == null)
                {
                    CalculatePrimaryAxes();
                }

                return primaryI2;
            }
        }

        public PfAreaValue ShearAreaY
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                return shearAreaY ?? new PfAreaValue(0);
            }
            internal set
            {
                shearAreaY = value;
            }
        }

        public PfAreaValue ShearAreaZ
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                return shearAreaZ ?? new PfAreaValue(0);
            }
            internal set
            {
                shearAreaZ = value;
            }
        }

        public PfLengthValue ShearCentreY
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                return shearCentreY ?? new PfLengthValue(0);
            }
            internal set
            {
                shearCentreY = value;
            }
        }

        public PfLengthValue ShearCentreZ
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                return shearCentreZ ?? new PfLengthValue(0);
            }
            internal set
            {
                shearCentreZ = value;
            }
        }

        /// <summary>
        /// Weight in kg/m
        /// </summary>
        public double WeightPerMeter
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                // Density in kg/dm³ times 1000 gives kg/m³; multiplied by an area in square metres
                // this gives kg/m. For example, 7.85 × 0.002 × 1000 = 15.7 kg/m.
                if (ownerProfile.Material != null)
                {
                    return ownerProfile.Material.DensityInKgPerDm3 * CrossSectionArea * 1000.0;
                }

                // Without a material, the factor 7850 is applied to the stored area field. That
                // equals a density of 7.85 in the branch above.
                return (7850) * crossSectionArea;
            }
        }

        public PfSecModValue Wx
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                return secModWx ?? new PfSecModValue(0);
            }
            internal set
            {
                secModWx = value;
            }
        }

        public PfWarpingValue Cw
        {
            get
            {
                // Formula taken from:
                // RP-C201 August 2017 Chapter 6.2.12
                // segment of (thin-walled) cross-section where line segments shape a regular or irregular ribbon
                warpingCwIsCalculated = false;
                // The flag is cleared at the start of every read, so each evaluation decides again
                // whether a computed value exists. Any exception inside the block goes to the
                // catch at the end.
                try
                {

                    // General profiles keep whatever value was assigned through the setter. The
                    // flag is true only when such a value exists; otherwise a zero value is stored
                    // and returned.
                    if (ownerProfile?.ProfileType == ProfileType.GeneralProfile)
                    {
                        warpingCwIsCalculated = (warpingCw != null);
                        if (warpingCw == null)
                        {
                            warpingCw = new PfWarpingValue(0);
                        }

                        return warpingCw;
                    }
                    else
                    {
                        // Every other profile type starts from a new zero object on each call. A
                        // value assigned through the setter is replaced here, and only the
                        // computed f remains in the field.
                        warpingCw = new PfWarpingValue(0);
                        if (ownerProfile == null)
                        {
                            return warpingCw;
                        }

                        int ressemblance = 0;//0=not ressemble;1=Bulb;2=Flat;3=Angle;4=C-Profile

                        double b;
                        double h;
                        double tw;
                        double upperWidth;
                        double lowerWidth;
                        double upperThick;
                        double lowerThick;
                        ProfileCategory cat = ownerProfile.Category;
                        // All dimensions are converted to metres, so f comes out in m⁶. Plate, web
                        // and flange values come from the owner's net properties; the height comes
                        // from the nominal dimension.
                        double wp = ownerProfile.PlateTotalWidthLengthValue.ValueInMeter;
                        double tp = ownerProfile.PlateNettoThicknessLengthValue.ValueInMeter;
                        tw = ownerProfile.NetWebThicknessLengthValue.ValueInMeter;
                        double hp = ownerProfile.Dimension.ProfileHeightInMillimeter / 1000.0;
                        double wf = ownerProfile.NetFlangeWidthLengthValue.ValueInMeter;
                        double tf = ownerProfile.NetFlangeThicknessLengthValue.ValueInMeter;
                        // Used when the net flange area is below 1e-8 m², for example zero on a
                        // section without a separate flange. If both equivalent flange values have
                        // been set, they replace the flange width and thickness.
                        if ((wf*tf < 1e-8) && (equivFlangeWidth != null) && (equivFlangeThick != null))
                        {
                            wf = this.equivFlangeWidth.ValueInMeter;
                            tf = this.equivFlangeThick.ValueInMeter;
                        }
                        
                        double f;


                        // Closed sections, corrugations, tubes and U profiles return zero at once
                        // with the flag false. The remaining categories choose one of four
                        // formulas below, or none.
                        switch (cat)
                        {
                            case ProfileCategory.HollowBoxCategory:
                            case ProfileCategory.CorrugatedBentCategory:
                            case ProfileCategory.CorrugatedWeldedCategory:
                            case ProfileCategory.CircularTubeCategory:
                            case ProfileCategory.UProfileCategory:
                                return warpingCw;
                            case ProfileCategory.FlatBarsCategory:
                                ressemblance = 2;
                                break;
                            case ProfileCategory.BulbsCategory:
                            case ProfileCategory.LprofilesCategory:
                                // Bulbs and angles take formula 3 when an attached plate has
                                // positive area, and formula 1 when they stand alone.
                                if ((tp*wp)>0)
                                    ressemblance = 3;
                                else
                                    ressemblance = 1;

                                
                                break;
                            case ProfileCategory.CprofilesCategory:
                                ressemblance = 4;
                                break;

                            case ProfileCategory.TprofilesCategory:
                            case ProfileCategory.IprofilesCategory:
                                {
                                    ressemblance = 3;
                                    // A T-beam switches to formula 2. Its flange comes from the
                                    // upper additional flange, with the web corrosion removed from
                                    // the width and the flange corrosion from the thickness, and
                                    // the height grows by that flange thickness.
                                    if (ownerProfile.ProfileType == ProfileType.Tbeam)
                                    {
                                        ressemblance = 2;
                                        var dimTbeam = ownerProfile.Dimension as DimensionsForIprofile;
                                        if (dimTbeam != null)
                                        {
                                            wf = dimTbeam.UpperAddFlangeWidthLengthValue.ValueInMeter - ownerProfile.CorrosionAdditionWebLengthValue.ValueInMeter;
                                            tf = dimTbeam.UpperAddFlangeThicknessLengthValue.ValueInMeter -
                                                 ownerProfile.CorrosionAdditionFlangeLengthValue.ValueInMeter;
                                            hp += tf;
                                        }
                                    }
                                }
                                break;
                            case ProfileCategory.SpecifiedPropCategory:
                                {
                                    // Specified-property profiles return their stored warping
                                    // value with the flag set. If the dimension object is of
                                    // another type, the switch exits with formula 0, giving zero
                                    // and a false flag.
                                    var dimSpcProp = ownerProfile.Dimension as DimensionsForSpecifiedProperties;
                                    if (dimSpcProp != null)
                                    {
                                        warpingCw = dimSpcProp.WarpingCwValue;
                                        warpingCwIsCalculated = true;
                                        return warpingCw;
                                    }
                                }
                                break;
                            default:
                                ressemblance = 0;
                                break;
                        }

                        // f stays zero when no case below matches, which is what formula 0 stores.
                        f = 0;
                        switch (ressemblance)
                        {
                            // Bulb
                            case 1:
                                // b is the web height to the flange mid-line and h the flange
                                // outstand beyond the web centre. Both are clipped at zero, so a
                                // thick flange cannot make a cube negative.
                                b = hp - tf / 2;
                                h = wf - tw / 2;
                                if (h < 0)
                                    h = 0;
                                if (b < 0)
                                    b = 0;
                                f = (tw*tw*tw*b*b*b + tf*tf*tf*h*h*h)/36;
                                break;
                            // Flat
                            case 2:

                                // If the attached plate has more area than the flange, the plate's
                                // width and thickness take the flange's place in the formula.
                                if (tp*wp> wf*tf)
                                {
                                    tf = tp;
                                    wf = wp;
                                }
                                b = hp - tf / 2;
                                if (b < 0)
                                    b = 0;
                                // Example with no plate and no flange: hp = 0.2 and tw = 0.01 give
                                // b = 0.2, and f = (0 + 4·0.008·1e-6)/144 ≈ 2.22e-10 m⁶.
                                f = (wf * wf * wf * tf * tf * tf + 4*b*b*b*tw*tw*tw) / 144;
                                break;
                            // Angle and T
                            case 3:
                                // With I-profile dimensions, both flanges come from them with the
                                // flange corrosion removed and clipped at zero. Otherwise the
                                // flange acts as the upper part, the plate as the lower part, and
                                // the height is the calculated total height.
                                var dimIp = ownerProfile.Dimension as DimensionsForIprofile;
                                if (dimIp != null)
                                {
                                    upperWidth = dimIp.FlangeWidthUpperInMillimeter / 1000.0;
                                    lowerWidth = dimIp.FlangeWidthLowerInMillimeter / 1000.0;
                                    upperThick = (dimIp.FlangeThicknessUpperInMillimeter - ownerProfile.CorrosionAdditionFlangeInMilliMeter) / 1000.0;
                                    lowerThick = (dimIp.FlangeThicknessLowerInMillimeter - ownerProfile.CorrosionAdditionFlangeInMilliMeter) / 1000.0;
                                    if (upperThick < 0)
                                        upperThick = 0;
                                    if (lowerThick < 0)
                                        lowerThick = 0;
                                }
                                else
                                {
                                    upperWidth = wf;
                                    lowerWidth = wp;
                                    upperThick = tf;
                                    lowerThick = tp;
                                    hp = ownerProfile.ResultsFromCalculation.TotalHeightInMillimeter / 1000.0;

                                }

                                // b is the distance between the mid-planes of the two flanges,
                                // clipped at zero.
                                b = hp - (upperThick + lowerThick) / 2;
                                if (b < 0)
                                    b = 0;
                                // The product test keeps lowerWidth and lowerThick non-zero before
                                // they are used as divisors. Example: both flanges 0.1 × 0.01 m
                                // and hp = 0.3 give b = 0.29, d = 1, c0 = 0.5 and f =
                                // 0.0841·0.001·0.01·0.5/12 ≈ 3.50e-8 m⁶.
                                if (lowerWidth * lowerThick > 0)
                                {
                                    var d = upperWidth / lowerWidth;
                                    var c0 = 1 / (1 + d * d * d * (upperThick / lowerThick));
                                    f = b * b * upperWidth * upperWidth * upperWidth * upperThick * c0 / 12;
                                }
                                else
                                {
                                    // use the larger of the two flanges
                                    if ((lowerWidth * lowerThick) > (upperWidth * upperThick))
                                    {
                                        upperThick = lowerThick;
                                        upperWidth = lowerWidth;
                                    }
                                    // With only one flange present, the section is treated like
                                    // formula 2, using that flange and the web.
                                    b = hp - upperThick / 2;
                                    if (b < 0)
                                        b = 0;
                                    f = (upperWidth * upperWidth * upperWidth * upperThick * upperThick * upperThick + 4 * b * b * b * tw * tw * tw) / 144;
                                }



                                break;
                            case 4:
                                // h1 and bnew are taken with the original thicknesses, and then
                                // flange and web thickness are swapped. In the formula below, tw
                                // therefore holds the flange thickness and tf the web thickness.
                                var h1 = hp - tf;
                                var bnew = wf - tw / 2;
                                var t = tf;
                                tf = tw;
                                tw = t;
                                if (h1 < 0)
                                    h1 = 0;
                                if (bnew < 0)
                                    bnew = 0;

                                f = (h1 * h1 * bnew * bnew * bnew * tw) * (3d * bnew * tw + 2 * h1 * tf) / (12 * (6 * bnew * tw + h1 * tf));
                                break;
                        }


                        // f is written into the zero object created above, which is also the
                        // cached field. The flag becomes true for any of the four formulas, even
                        // when f is zero.
                        warpingCw.ValueInMeter6 = f;
                        warpingCwIsCalculated = (ressemblance != 0);
                    }
                }
                catch (Exception)
                {
                    warpingCwIsCalculated = false;
                    return new PfWarpingValue(-1);
                }

                return warpingCw;
            }
            set
            {
                warpingCw = value;
            }
        }

        public bool CwIsCalculated
        {
            get
            {
                // The property is read only for its effect on warpingCwIsCalculated; the value
                // itself is discarded.
                var cw = Cw;

                return warpingCwIsCalculated;
            }
        }

        public PfSecModValue WyPlastic
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                PfSecModValue small = new PfSecModValue(1e-18);
                // && binds tighter than ||. A null cache is therefore always recomputed, while a
                // value at or below 1e-18 is recomputed only when the stored area is positive.
                if (secModWyPlastic == null || secModWyPlastic <= small && (double)(crossSectionArea) > 0)
                {
                    // neutral axes is through the web and thin flanges are distributed onto the web
                    var webWidth = ownerProfile.PlateNettoThicknessLengthValue;
                    var flangeWidth = ownerProfile.PlateEffectiveWidthLengthValue;
                    // webWidth holds the plate net thickness and flangeWidth the effective plate
                    // width, so flangeAreasTotal starts as the attached plate area. z is the
                    // centroid's z distance taken as positive.
                    var flangeAreasTotal = webWidth*flangeWidth;
                    var z = Math.Abs(gravityCentreZ);
                    // Channels, boxes and corrugations also count the equivalent flange. Its area
                    // is added, its thickness widens webWidth, and that thickness is subtracted
                    // from z.
                    if (ownerProfile.Category == ProfileCategory.CprofilesCategory || 
                        ownerProfile.Category == ProfileCategory.HollowBoxCategory ||
                        ownerProfile.Category == ProfileCategory.CorrugatedBentCategory || 
                        ownerProfile.Category == ProfileCategory.CorrugatedWeldedCategory)
                    {

                        var flangeThickFlange = equivFlangeThick ?? new PfLengthValue(0);
                        var flangeWidthFlange = equivFlangeWidth ?? new PfLengthValue(0);
                        flangeAreasTotal = flangeAreasTotal + flangeThickFlange*flangeWidthFlange;
                        webWidth = webWidth + flangeThickFlange;
                        z -= flangeThickFlange;
                    }

                    // areaDiff + flangeAreasTotal equals the whole stored area, so areaBottom is
                    // half the section. Example: area 0.005 m² with plate 0.002 m² gives areaDiff
                    // 0.003, areaTop 0.001 and areaBottom 0.0025.
                    var areaDiff = crossSectionArea - flangeAreasTotal;
                    var areaTop = areaDiff - flangeAreasTotal;
                    var areaBottom = (areaDiff + flangeAreasTotal)/2;

                    // Only valid if the numerator is not negative, and the flange is not too small a part of the profile cross section area
                    if (areaDiff > flangeAreasTotal)
                    {
                        // Wall thickness is the gross web thickness converted from millimetres
                        // minus the web corrosion addition. It is doubled for the two-walled box
                        // and corrugated sections.
                        var wallThickness = new PfLengthValue(ownerProfile.Dimension.WebThicknessInMillimeter/1000 - ownerProfile.CorrosionAdditionWebLengthValue);
                        if (ownerProfile.Category == ProfileCategory.HollowBoxCategory ||
                            ownerProfile.Category == ProfileCategory.CorrugatedBentCategory ||
                            ownerProfile.Category == ProfileCategory.CorrugatedWeldedCategory)
                        {
                            wallThickness = wallThickness*2;
                        }

                        if (wallThickness > 0)
                        {
                            var slopeDiff =
                                new PfAngleValue(ownerProfile.WebSlopeAngleValue -
                                                 ownerProfile.PlateSlopeAngleValue);
                            var minAngleLimit = new PfAngleValue(0.0001);
                            // The thickness is divided by the sine of the web-to-plate angle only
                            // when that angle is positive, above 0.0001 rad and not within 0.0001
                            // rad of a right angle. A perpendicular web keeps its own thickness.
                            if (slopeDiff > minAngleLimit)
                            {
                                if (Math.Abs(slopeDiff.ValueInRadians - (Math.PI / 2)) > minAngleLimit)
                                {
                                    wallThickness = new PfLengthValue(wallThickness/Math.Sin(slopeDiff));
                                }
                            }

                            // wallWidth is areaTop divided by wallThickness and by 2. areaBase
                            // over areaBottom gives centroidToBase, and the stored modulus is
                            // |centroidToBase − baseToPlastic| · areaBottom.
                            var wallWidth = new PfLengthValue(areaTop /wallThickness/2);
                            var areaBase = new PfLengthValue(wallThickness*wallWidth*wallWidth/2 - flangeAreasTotal*webWidth/2);
                            var centroidToBase = new PfLengthValue(areaBase/areaBottom);
                            var baseToPlastic = new PfLengthValue(((flangeAreasTotal + areaDiff)*z - areaBottom*centroidToBase)/areaBottom);
                            var newSecModWyPlast = new PfSecModValue(Math.Abs((centroidToBase - baseToPlastic)*areaBottom));
                            secModWyPlastic = newSecModWyPlast;
                        }
                    }
                    else if (flangeWidth > 0 && areaBottom > 0)
                    {
                        var plateDepth = new PfLengthValue(areaBottom / flangeWidth);
                        var centroidToBase = new PfLengthValue(-(Math.Abs(areaTop) / flangeWidth / 2 + plateDepth / 2));
                        var baseToPlastic = new PfLengthValue(((flangeAreasTotal + areaDiff) * z - areaBottom * centroidToBase) / areaBottom);
                        secModWyPlastic = new PfSecModValue(Math.Abs((centroidToBase - baseToPlastic) * areaBottom));
                    }

                    // for angles and bulbs guarantee at least a smaller amount of area for the CoG will be within the less axes
                    // and below or above actual profile CoG
                    if ((ownerProfile.Category == ProfileCategory.FlatBarsCategory) ||
                        (ownerProfile.Category == ProfileCategory.BulbsCategory) ||
                        (ownerProfile.Category == ProfileCategory.LprofilesCategory) || 
                        (ownerProfile.Category == ProfileCategory.TprofilesCategory))
                    {
                        // For these four categories, the plate-area result above is replaced by a
                        // closed form built from web, plate and flange dimensions.
                        if (areaDiff <= flangeAreasTotal)
                        {

                            // The defaults describe a web perpendicular to the plate (sine 1,
                            // cosine 0). Between 75° and 105° that is kept; outside that range the
                            // actual angle's sine and cosine are used.
                            var slopeAngle = 1.0;
                            var cosPlateSlopeAngle = 0.0;
                            var angleDiff = Math.Abs(ownerProfile.WebSlopeAngleInDegrees - ownerProfile.PlateSlopeAngleInDegrees);
                            if (angleDiff<75||angleDiff>105)
                            {
                                var angleRadian = Math.Abs(ownerProfile.WebSlopeAngleInRadians - ownerProfile.PlateSlopeAngleInRadians);
                                slopeAngle = Math.Sin(angleRadian);
                                cosPlateSlopeAngle = Math.Cos(angleRadian);
                            }

                            var hwn = ownerProfile.NetWebHeightLengthValue;
                            var tw = ownerProfile.NetWebThicknessLengthValue;
                            var tp = ownerProfile.PlateNettoThicknessLengthValue;
                            var tf = ownerProfile.NetFlangeThicknessLengthValue;
                            // fwe multiplies the cosine term and zbf the sine term of the flange
                            // part below. zbf starts at −1 to mark that no value has been chosen
                            // yet.
                            var fwe = 0.0;
                            var zbf = -1.0; // base to flange
                            if (ownerProfile.Category == ProfileCategory.LprofilesCategory)
                            {
                                // For angles, fwe is half of the flange width beyond the web
                                // thickness, for example (0.1 − 0.01)/2 = 0.045.
                                fwe = 0.5 * (ownerProfile.NetFlangeWidthLengthValue - tw);
                            }
                            else if (ownerProfile.Category == ProfileCategory.BulbsCategory)
                            {
                                // Bulbs use the equivalent flange thickness when it is set and
                                // reduce the web height by that thickness. They take fwe from the
                                // equivalent width unless the simplified corroded equivalent is a
                                // T profile; that check builds a new StiffenerProfile for bulb
                                // types.
                                if ((equivFlangeThick != null) && (equivFlangeThick > 0))
                                {
                                    tf = this.equivFlangeThick;
                                }

                                hwn -= tf;
                                if ((equivFlangeWidth != null) && (equivFlangeWidth > 0))
                                {
                                    if (EquivSimplifiedCorrodedProfile?.Category != ProfileCategory.TprofilesCategory)
                                      fwe = 0.5 * (equivFlangeWidth - tw);
                                }
                            }
                            else if (ownerProfile.Category == ProfileCategory.TprofilesCategory)
                            {
                                if ((equivFlangeThick != null) && (equivFlangeThick > 0))
                                {
                                    tf = this.equivFlangeThick;
                                }

                                // The listed profile types take fixed fwe and zbf offsets instead
                                // of dimension-based ones. Any other T profile takes fwe from the
                                // weld overlap on its T dimensions, when those dimensions are
                                // present.
                                if (ownerProfile.ProfileType == ProfileType.FundiaAtb125X40)
                                {
                                    // HP 125X9+40X10
                                    fwe = 1.572e-2;
                                    zbf = hwn + 2.266e-2;
                                }
                                else if (ownerProfile.ProfileType == ProfileType.FundiaAtb125X45)
                                {
                                    // HP 125X9+45X10
                                    fwe = 1.662e-2;
                                    zbf = hwn + 2.528e-2;
                                }
                                else if (ownerProfile.ProfileType == ProfileType.FundiaTb160X40)
                                {
                                    // HP 160X10+40X10
                                    zbf = hwn + 2.341e-2;
                                }
                                else if (ownerProfile.ProfileType == ProfileType.FundiaTb160X45)
                                {
                                    // HP 160X10+45X10
                                    zbf = hwn + 2.643e-2;
                                }
                                else if (ownerProfile.ProfileType == ProfileType.FundiaTb200X45)
                                {
                                    // HP 200X10+45X10
                                    zbf = hwn + 2.711e-2;
                                }
                                else if (ownerProfile.ProfileType == ProfileType.FundiaTb160X40)
                                {
                                    zbf = hwn + 2.979e-2;
                                }
                                else
                                {
                                    // General solution for user-defined geometries
                                    var dimTwok = ownerProfile.Dimension as DimensionsForTprofile;
                                    if (dimTwok != null)
                                    {
                                        fwe = dimTwok.WeldOverlapFlangeToWebOnFlangeLengthValue;
                                    }
                                }
                            }

                            // When no fixed value was chosen, zbf becomes the web height plus half
                            // the flange thickness. For example, hwn 0.2 and tf 0.01 give 0.205.
                            if (zbf < 0) // eccentricity of the flange
                                zbf = hwn + tf / 2;

                            // flatSurf is the profile area outside the web, which is the flange or
                            // bulb part; flat bars have none.
                            var flatSurf = areaDiff - hwn * tw;
                            if (ownerProfile.Category == ProfileCategory.FlatBarsCategory)
                            {
                                flatSurf = 0;
                            }
                            else
                            {
                                if (ownerProfile.ProfileType == ProfileType.AngleFlangeOnWeb)
                                {
                                    zbf -= 0.012;
                                }
                            }

                            // The result is a web term plus a flange term. Example for a
                            // perpendicular flat bar: hwn 0.2, tw 0.01 and tp 0.01 give
                            // 0.2·0.01·0.21/2 = 2.1e-4, with flatSurf zero.
                            var wyPlasNew = hwn * tw * (hwn + tp) * slopeAngle / 2 + flatSurf * ((zbf + tp / 2) * slopeAngle - fwe * cosPlateSlopeAngle);
                            secModWyPlastic = new PfSecModValue(wyPlasNew) ;
                        }
                    }

                }
                // When no branch above assigned the cache, a zero value is returned.
                return secModWyPlastic ?? new PfSecModValue(0);
            }
            internal set
            {
                secModWyPlastic = value;
            }
        }

        /// <summary>
        /// Partition area
        /// </summary>
        public PfSecModValue WzPlastic
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                PfSecModValue small = new PfSecModValue(1e-18);
                // Recomputed while the cache is null or not above 1e-18. Unlike WyPlastic there is
                // no area condition, so a zero result is recomputed on every read.
                if (secModWzPlastic == null || secModWzPlastic <= small)
                {
                    // hwn holds the net web thickness, gross millimetres /1000 minus web
                    // corrosion, doubled for two-walled sections. areaTop and areaBot are the
                    // plate and flange parts outside it.
                    var hwn = new PfLengthValue(ownerProfile.Dimension.WebThicknessInMillimeter/1000 - ownerProfile.CorrosionAdditionWebLengthValue);
                    if (ownerProfile.Category == ProfileCategory.HollowBoxCategory ||
                        ownerProfile.Category == ProfileCategory.CorrugatedBentCategory ||
                        ownerProfile.Category == ProfileCategory.CorrugatedWeldedCategory)
                    {
                        hwn = hwn*2;
                    }
                    
                    var tp = ownerProfile.PlateNettoThicknessLengthValue;
                    var wp = ownerProfile.PlateEffectiveWidthLengthValue;
                    var areaTop = tp * (wp - hwn);

                    var tf = equivFlangeThick ?? new PfLengthValue(0);
                    var wf = equivFlangeWidth ?? new PfLengthValue(0);
                    var areaBot = tf * (wf - hwn);

                    // Channels count the flange twice. Boxes and corrugations reuse the flange
                    // area for the top and take wp as the flange width minus hwn.
                    if (ownerProfile.Category == ProfileCategory.CprofilesCategory)
                    {
                        tf = tf*2;
                        areaBot = areaBot*2;
                    }
                    else if (ownerProfile.Category == ProfileCategory.HollowBoxCategory ||
                             ownerProfile.Category == ProfileCategory.CorrugatedBentCategory ||
                             ownerProfile.Category == ProfileCategory.CorrugatedWeldedCategory)
                    {
                        areaTop = areaBot;
                        wp = wf - hwn;
                    }

                    // areaSlope is what remains after the plate and flange outstands are removed.
                    // halfArea is the area each side of the plastic axis must hold.
                    var areaSlope = crossSectionArea - areaTop - areaBot;
                    var halfArea = crossSectionArea/2.0;

                    // Test for measurement of symmetrical z-axis neutral plastic
                    if (Math.Abs(ownerProfile.WebSlopeAngleValue - ownerProfile.PlateSlopeAngleValue - (Math.PI / 2)) < 0.01 && halfArea> 0)
                    {
                        if (ownerProfile.Category == ProfileCategory.FlatBarsCategory ||
                            ownerProfile.Category == ProfileCategory.TprofilesCategory ||
                            ownerProfile.Category == ProfileCategory.IprofilesCategory)
                        {
                            // The stored value reduces to (areaSlope·hwn + areaBot·wf +
                            // areaTop·wp)/4. Example: a 0.2 × 0.01 flat bar with no plate and no
                            // flange gives 0.002·0.01/4 = 5e-6.
                            var zDist = (areaSlope * hwn + areaBot * wf + areaTop * wp) / (8 * halfArea);
                            var resSecModWzPlastic = 2.0 * zDist * halfArea;
                            secModWzPlastic = new PfSecModValue(resSecModWzPlastic);
                        }
                        else if (ownerProfile.Category == ProfileCategory.UProfileCategory ||
                                 ownerProfile.Category == ProfileCategory.CorrugatedBentCategory ||
                                 ownerProfile.Category == ProfileCategory.CorrugatedWeldedCategory ||
                                 ownerProfile.Category == ProfileCategory.CircularTubeCategory ||
                                 ownerProfile.Category == ProfileCategory.HollowBoxCategory)
                        {
                            // The result equals areaSlope·averageWebWidth/2 + areaBot·(wf − hwn)/4
                            // + areaTop·wp/4. A zero spacing from AverageDistanceBetweenWebs drops
                            // the web term.
                            var averageWebWidth = AverageDistanceBetweenWebs(ownerProfile);
                            var zDist = (areaSlope * averageWebWidth / 4 + areaBot * (wf - hwn) / 8 + areaTop * wp / 8) / halfArea;
                            var resSecModWzPlastic = 2.0 * zDist * halfArea;
                            secModWzPlastic = new PfSecModValue(resSecModWzPlastic);
                        }
                        else
                        {
                            // Not valid for LSP/Bulb due to eccentricity
                            var dy1 = new PfLengthValue(0);
                            // dy1 is the web area divided by hwn. It stays zero when hwn is at
                            // most 1e-6, which leaves the plastic line at half of hwn.
                            var minLimit1 = new PfLengthValue(0.000001);
                            if (hwn > minLimit1)
                            {
                                dy1 = new PfLengthValue(areaSlope / hwn);
                            }

                            double halfWebToPlasticRN = hwn / 2;
                            double lineDistRN = 0.0;
                            double slopeAreaUpper;
                            double topArea1;
                            double topArea2;
                            double topArea3;
                            double halfAreaRn = areaBot;
                            double dzRn = 0.0;
                            double armBottom;
                            double armDz;
                            double armTop1;
                            double armTop2;
                            double armTop3;

                            // When the flange part is smaller than the web part, the plastic line
                            // is placed inside the web. halfWebToPlasticRN is the length there
                            // that holds the upper remainder of halfArea, and the plate is split
                            // evenly between the two sides.
                            if (areaBot < areaSlope)
                            {
                                slopeAreaUpper = halfArea - areaBot - 0.5 * areaTop;
                                topArea1 = areaTop / 2;
                                topArea2 = topArea1;
                                topArea3 = 0;
                                if (dy1 > minLimit1)
                                {
                                    halfWebToPlasticRN = slopeAreaUpper / dy1;
                                    lineDistRN = hwn / 2 - halfWebToPlasticRN;
                                }

                                armTop1 = (wp - hwn) / 4 + halfWebToPlasticRN;
                                armTop2 = (wp - hwn) / 4 + hwn - halfWebToPlasticRN;
                                armTop3 = 0;
                                armBottom = (wf - hwn) / 2 + halfWebToPlasticRN;
                                armDz = 0;
                            }
                            else
                            {
                                // Otherwise the line leaves the web. lineDistRN spreads the area
                                // still needed over the combined plate and flange thickness, and
                                // the plate and flange are cut into pieces, each with its own
                                // lever arm.
                                slopeAreaUpper = 0.0;
                                if ((tp + tf) > minLimit1)
                                {
                                    lineDistRN = (halfArea - areaTop / 2 - areaSlope) / (tp + tf);
                                }

                                topArea1 = (wp / 2 + lineDistRN - hwn) * tp;
                                topArea2 = (wp - hwn) / 2 * tp;
                                topArea3 = areaTop - topArea1 - topArea2;
                                halfAreaRn = areaBot - (lineDistRN - hwn / 2) * tf;
                                dzRn = (lineDistRN - hwn / 2) * tf;
                                halfWebToPlasticRN = 0;
                                armBottom = (wf - hwn / 2 - lineDistRN) / 2 + lineDistRN;
                                armDz = hwn / 2 + (lineDistRN - hwn / 2) / 2;
                                armTop1 = (wp / 2 - hwn / 2 - lineDistRN) / 2 + lineDistRN;
                                armTop2 = (wp / 2 - hwn / 2) / 2 + hwn / 2 + lineDistRN;
                                armTop3 = (lineDistRN - hwn / 2) / 2;
                            }

                            var webRemainder = hwn - halfWebToPlasticRN;
                            var slopeAreaLower = areaSlope - slopeAreaUpper;

                            // yMax and yMin are the first moments of the two halves divided by
                            // halfArea. Their sum times halfArea is therefore the sum of both
                            // first moments about the plastic line.
                            var yMax = (slopeAreaUpper * (halfWebToPlasticRN / 2) + halfAreaRn * armBottom + topArea1 * armTop1) / halfArea;
                            var yMin = (slopeAreaLower * ((hwn - webRemainder) / 2 + lineDistRN) + dzRn * armDz + topArea2 * armTop2 + topArea3 * armTop3) / halfArea;

                            secModWzPlastic = new PfSecModValue((yMax + yMin) * halfArea);
                        }

                    }
                    else
                    {
                        secModWzPlastic = new PfSecModValue(0);
                    }
                }

                return secModWzPlastic ?? new PfSecModValue(0);
            }
            internal set
            {
                secModWzPlastic = value;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Only the five two-web categories get a distance. The dimension object is tried as U,
        /// bent corrugated, welded corrugated and hollow box, in that order; anything else returns
        /// zero.
        /// </summary>
        private static PfLengthValue AverageDistanceBetweenWebs(StiffenerProfile profile)
        {            
            if ((profile.Category == ProfileCategory.UProfileCategory) ||
                 (profile.Category == ProfileCategory.CorrugatedBentCategory) ||
                 (profile.Category == ProfileCategory.CorrugatedWeldedCategory) ||
                 (profile.Category == ProfileCategory.CircularTubeCategory) ||
                 (profile.Category == ProfileCategory.HollowBoxCategory))
            {  
                var dim4 = profile.Dimension as DimensionsForUProfile;
                if (dim4 != null)
                {
                   // Lower width plus the horizontal run of one sloped web. Example: lower width
                   // 0.1, height 0.2 and a web angle with sine 0.5 give 0.2.
                   return new PfLengthValue(dim4.LowerWidthLengthValue + dim4.ProfileHeightLengthValue * (Math.Sin(dim4.WebAngleValue.ValueInRadians)));
                }
                
                //Calculation assumes that sides of profile are parallell
                var dim5 = profile.Dimension as DimensionsForBentCorrugated;
                if (dim5 != null)
                {
                    return new PfLengthValue(dim5.LowerFlangeWidthLengthValue + dim5.ProfileHeightLengthValue * (Math.Sin(dim5.WebAngleValue.ValueInRadians)));
                }
                
                //Calculation assumes that sides of profile are parallell, and that there is overlap on the outside of the profile only
                var dim6 = profile.Dimension as DimensionsForWeldCorrugated;
                if (dim6 != null)
                {
                    // Welded corrugations subtract the lower flange overlap on both sides before
                    // the web run is added.
                    return new PfLengthValue(dim6.LowerFlangeWidthLengthValue - dim6.OverlapLowerFlangeLengthValue * 2.0 + dim6.ProfileHeightLengthValue * (Math.Sin(dim6.WebAngleValue.ValueInRadians)));
                }
                
                var dim7 = profile.Dimension as DimensionsForHollowBox;
                if (dim7 != null)
                {
                    // Hollow boxes use the flange width minus one web thickness.
                    return new PfLengthValue(dim7.FlangeWidthLengthValue - dim7.WebThicknessLengthValue);
                }
            }

            return (new PfLengthValue(0));
        }

        #endregion

        #region Section modulii

        public PfLengthValue CoordinateBottomZ
        {
            get
            {
                // Recomputed whenever the owner reports a recalculation or the field is null. The
                // field is zeroed first, so it is never returned as null. This getter writes a
                // failure into the owner's warning; the other coordinate getters discard it.
                if (ownerProfile.RecalcIfRequired() || (coordinateBottomZ == null))
                {
                    coordinateBottomZ = new PfLengthValue(0);
                    try
                    {
                        GetCoordinatesFromGeometry();
                    }
                    catch (Exception e)
                    {
                        ownerProfile.WarningComment = e.Message;
                    }
                }

                return coordinateBottomZ;
            }
            internal set
            {
                coordinateBottomZ = value;
            }
        }

        public PfLengthValue CoordinateTopZ
        {
            get
            {
                // A failure is ignored here, and the field keeps the zero set just before.
                // GetCoordinatesFromGeometry writes its own exceptions into the owner's warning.
                if (ownerProfile.RecalcIfRequired() || (coordinateTopZ == null))
                {
                    coordinateTopZ = new PfLengthValue(0);
                    try
                    {
                        GetCoordinatesFromGeometry();
                    }
                    catch (Exception)
                    {
                        // Do nothing
                    }
                }

                return coordinateTopZ;
            }
            internal set
            {
                coordinateTopZ = value;
            }
        }

        public PfLengthValue CoordinateBottomLeftY
        {
            get
            {
                if (ownerProfile.RecalcIfRequired() || (coordinateBottomLeftY == null))
                {
                    coordinateBottomLeftY = new PfLengthValue(0);
                    try
                    {
                        GetCoordinatesFromGeometry();
                    }
                    catch (Exception)
                    {
                        // Do nothing
                    }
                }
                return coordinateBottomLeftY;
            }
            internal set
            {
                coordinateBottomLeftY = value;
            }
        }

        public PfLengthValue CoordinateBottomRightY
        {
            get
            {
                if (ownerProfile.RecalcIfRequired() || (coordinateBottomRightY == null))
                {
                    coordinateBottomRightY = new PfLengthValue(0);
                    try
                    {
                        GetCoordinatesFromGeometry();
                    }
                    catch (Exception)
                    {
                        // Do nothing
                    }
                }
                return coordinateBottomRightY;
            }
            internal set
            {
                coordinateBottomRightY = value;
            }
        }

        public PfLengthValue CoordinateTopLeftY
        {
            get
            {
                if (ownerProfile.RecalcIfRequired() || (coordinateTopLeftY == null))
                {
                    coordinateTopLeftY = new PfLengthValue(0);
                    try
                    {
                        GetCoordinatesFromGeometry();
                    }
                    catch (Exception)
                    {
                        // Do nothing
                    }
                }
                return coordinateTopLeftY;
            }
            internal set
            {
                coordinateTopLeftY = value;
            }
        }

        public PfLengthValue CoordinateTopRightY
        {
            get
            {
                if (ownerProfile.RecalcIfRequired() || (coordinateTopRightY == null))
                {
                    coordinateTopRightY = new PfLengthValue(0);
                    try
                    {
                        GetCoordinatesFromGeometry();
                    }
                    catch (Exception)
                    {
                        // Do nothing
                    }
                }
                return coordinateTopRightY;
            }
            internal set
            {
                coordinateTopRightY = value;
            }
        }

        #region Section modulii smallest value

        public PfSecModValue Wy
        {
            get
            {
                try
                {
                    // 1e99 is a start value no real modulus reaches. If it survives to the 9.9e98
                    // test below, no point produced a value and zero is returned.
                    double minVal = 1e99;
                    if (ownerProfile == null)
                    {
                        return new PfSecModValue(0);
                    }

                    // GetCoordinatesFromGeometry runs only when the owner reports a recalculation,
                    // keeping the corner fields current for the WyBot and WyTop fallback.
                    if (ownerProfile.RecalcIfRequired())
                    {
                        GetCoordinatesFromGeometry();
                    }

                    var geom = ownerProfile.Geometry;
                    // With a usable outline, every point except index 0 is rotated as in
                    // GetCoordinatesFromGeometry and tested with z as the distance and Iyy as the
                    // inertia. The smallest modulus wins. Specified-property profiles and missing
                    // outlines compare WyBot and WyTop instead.
                    if ((geom != null) && (geom.NumberOfOuterPoints > 1) && (ownerProfile.ProfileType != ProfileType.SpecifiedProperties))
                    {
                        var fact1 = 1.0;
                        var fact2 = 1.0;
                        var grad1 = 0.0;
                        var grad2 = 0.0;
                        var plateSlopeAngle = ownerProfile.PlateSlopeAngleValue;   // Angle between local x-axis and global Y-axis
                        var stiffSlopeAngle = ownerProfile.WebSlopeAngleValue;   // Angle between local y-axis and global Z-axis
                        GetCoordinateRotationFactors(plateSlopeAngle, stiffSlopeAngle, ref fact1, ref fact2, ref grad1,
                            ref grad2);
                        var counter = 0;
                        foreach (var pnt in geom.OuterCircumferencialPoints)
                        {
                            if (counter > 0)
                            {
                                var xM = pnt.PosY * fact2 + pnt.PosX * grad1;
                                var yM = pnt.PosX * fact1 + pnt.PosY * grad2;
                                // SecModForPoint returns null for a point whose distance is not
                                // above 1e-17, and the test below skips such points.
                                var smd = SecModForPoint(xM, yM, inertiaIzz, inertiaIyy, inertiaIyz);
                                if ((smd != null) && (Math.Abs(smd) < Math.Abs(minVal)))
                                {
                                    minVal = smd;
                                }
                            }

                            counter += 1;
                        }
                    }
                    else
                    {
                        var smdbot = WyBot;
                        var smdtop = WyTop;
                        if ((smdbot != null) && (Math.Abs(smdbot) < Math.Abs(minVal)))
                        {
                            minVal = smdbot;
                        }

                        if ((smdtop != null) && (Math.Abs(smdtop) < Math.Abs(minVal)))
                        {
                            minVal = smdtop;
                        }
                    }

                    if (minVal > 9.9e98)
                    {
                        return new PfSecModValue(0);
                    }

                    return new PfSecModValue(Math.Abs(minVal));
                }
                catch
                {
                    // Any exception, including one raised in the nested getters, reads as a zero
                    // modulus.
                    return new PfSecModValue(0);
                }
            }
        }

        public PfSecModValue WyBot
        {
            get
            {
                if (ownerProfile == null)
                {
                    return null;
                }

                // Specified-property profiles return the value stored in their dimensions, without
                // touching geometry.
                if (ownerProfile.ProfileType == ProfileType.SpecifiedProperties)
                {
                    var dim = ownerProfile.Dimension as DimensionsForSpecifiedProperties;
                    if (dim != null)
                    {
                        return dim.SecModWyBotValue;
                    }
                }

                if (ownerProfile.RecalcIfRequired())
                {
                    GetCoordinatesFromGeometry();
                }

                // The base value uses the bottom z with a zero second distance. In simplified mode
                // that is Iyy/|bottom z|, for example 8e-5/0.1 = 8e-4.
                var returnValue = SecModForPoint(this.CoordinateBottomZ, new PfLengthValue(0), inertiaIzz, inertiaIyy, inertiaIyz);
                if (useSimplifiedSectionModulusCalculation || (returnValue == null))
                {
                    return returnValue;
                }
                // Options in order to correct the return value for slope of bottom flange
                var smd = SecModForPoint(this.CoordinateBottomZ, yMinAtCoordinateBottomZ, inertiaIzz, inertiaIyy, inertiaIyz);
                if (Math.Abs(smd) < Math.Abs(returnValue))
                {
                    returnValue = smd;
                }

                // The y at the far end of the bottom edge is tried as well. The result is the one
                // with the smallest magnitude of the three.
                smd = SecModForPoint(this.CoordinateBottomZ, yMaxAtCoordinateBottomZ, inertiaIzz, inertiaIyy, inertiaIyz);
                if (Math.Abs(smd) < Math.Abs(returnValue))
                {
                    returnValue = smd;
                }

                return returnValue;
            }
        }

        public PfSecModValue WyTop
        {
            get
            {
                if (ownerProfile == null)
                {
                    return null;
                }

                if (ownerProfile.ProfileType == ProfileType.SpecifiedProperties)
                {
                    var dim = ownerProfile.Dimension as DimensionsForSpecifiedProperties;
                    if (dim != null)
                    {
                        return dim.SecModWyTopValue;
                    }
                }

                if (ownerProfile.RecalcIfRequired())
                {
                    GetCoordinatesFromGeometry();
                }

                // Same steps as WyBot, using the top z and the y range along the top edge.
                var returnValue = SecModForPoint(this.CoordinateTopZ, new PfLengthValue(0), inertiaIzz, inertiaIyy, inertiaIyz);
                if (useSimplifiedSectionModulusCalculation || (returnValue == null))
                {
                    return returnValue;
                }
                // Options in order to correct the return value for slope of top flange
                var smd = SecModForPoint(this.CoordinateTopZ, yMinAtCoordinateTopZ, inertiaIzz, inertiaIyy, inertiaIyz);
                if (Math.Abs(smd) < Math.Abs(returnValue))
                {
                    returnValue = smd;
                }

                smd = SecModForPoint(this.CoordinateTopZ, yMaxAtCoordinateTopZ, inertiaIzz, inertiaIyy, inertiaIyz);
                if (Math.Abs(smd) < Math.Abs(returnValue))
                {
                    returnValue = smd;
                }

                return returnValue;
            }
        }

        public PfSecModValue Wz
        {
            get
            {
                try
                {
                    double minVal = 1e99;
                    if (ownerProfile == null)
                    {
                        return new PfSecModValue(0);
                    }

                    if (ownerProfile.RecalcIfRequired())
                    {
                        GetCoordinatesFromGeometry();
                    }

                    var geom = ownerProfile.Geometry;
                    if ((geom != null) && (geom.NumberOfOuterPoints > 1) && (ownerProfile.ProfileType != ProfileType.SpecifiedProperties))
                    {
                        var fact1 = 1.0;
                        var fact2 = 1.0;
                        var grad1 = 0.0;
                        var grad2 = 0.0;
                        var plateSlopeAngle = ownerProfile.PlateSlopeAngleValue;   // Angle between local x-axis and global Y-axis
                        var stiffSlopeAngle = ownerProfile.WebSlopeAngleValue;   // Angle between local y-axis and global Z-axis
                        GetCoordinateRotationFactors(plateSlopeAngle, stiffSlopeAngle, ref fact1, ref fact2, ref grad1,
                            ref grad2);
                        var counter = 0;
                        foreach (var pnt in geom.OuterCircumferencialPoints)
                        {
                            if (counter > 0)
                            {
                                var xM = pnt.PosY * fact2 + pnt.PosX * grad1;
                                var yM = pnt.PosX * fact1 + pnt.PosY * grad2;
                                // For Wz the roles swap: the rotated y is the first distance and
                                // Izz the inertia, so in simplified mode each point gives Izz/|y|.
                                var smd = SecModForPoint(yM, xM, inertiaIyy, inertiaIzz, inertiaIyz);
                                if ((smd != null) && (Math.Abs(smd) < Math.Abs(minVal)))
                                {
                                    minVal = smd;
                                }
                            }

                            counter += 1;
                        }
                    }
                    else
                    {
                        // Without an outline, the four corner moduli are compared. For specified
                        // properties both positive getters return the same stored plus value, and
                        // both negative getters the stored minus value.
                        var smdbotPos = WzBotPos;
                        var smdbotNeg = WzBotNeg;
                        var smdtopPos = WzTopPos;
                        var smdtopNeg = WzTopNeg;
                        if ((smdbotPos != null) && (Math.Abs(smdbotPos) < Math.Abs(minVal)))
                        {
                            minVal = smdbotPos;
                        }

                        if ((smdbotNeg != null) && (Math.Abs(smdbotNeg) < Math.Abs(minVal)))
                        {
                            minVal = smdbotNeg;
                        }

                        if ((smdtopPos != null) && (Math.Abs(smdtopPos) < Math.Abs(minVal)))
                        {
                            minVal = smdtopPos;
                        }

                        if ((smdtopNeg != null) && (Math.Abs(smdtopNeg) < Math.Abs(minVal)))
                        {
                            minVal = smdtopNeg;
                        }
                    }

                    if (minVal > 9.9e98)
                    {
                        return new PfSecModValue(0);
                    }

                    return new PfSecModValue(Math.Abs(minVal));
                }
                catch
                {
                    return new PfSecModValue(0);
                }
            }
        }

        public PfSecModValue WzBotPos
        {
            get
            {
                if (ownerProfile == null)
                {
                    return null;
                }
                if (ownerProfile.ProfileType == ProfileType.SpecifiedProperties)
                {
                    var dim = ownerProfile.Dimension as DimensionsForSpecifiedProperties;
                    if (dim != null)
                    {
                        return dim.SecModWzPlussValue;
                    }
                }

                if (ownerProfile.RecalcIfRequired())
                {
                    GetCoordinatesFromGeometry();
                }
                // Uses the rightmost bottom y and the z at that point. The z matters only in the
                // non-simplified formula.
                return SecModForPoint(this.CoordinateBottomRightY, zAtCoordinateBottomRightY, inertiaIyy, inertiaIzz, inertiaIyz);
            }
        }

        public PfSecModValue WzBotNeg
        {
            get
            {
                if (ownerProfile == null)
                {
                    return null;
                }

                if (ownerProfile.ProfileType == ProfileType.SpecifiedProperties)
                {
                    var dim = ownerProfile.Dimension as DimensionsForSpecifiedProperties;
                    if (dim != null)
                    {
                        return dim.SecModWzMinusValue;
                    }
                }

                if (ownerProfile.RecalcIfRequired())
                {
                    GetCoordinatesFromGeometry();
                }
                return SecModForPoint(this.CoordinateBottomLeftY, zAtCoordinateBottomLeftY, inertiaIyy, inertiaIzz, inertiaIyz);
            }
        }

        public PfSecModValue WzTopPos
        {
            get
            {
                if (ownerProfile == null)
                {
                    return null;
                }
                if (ownerProfile.ProfileType == ProfileType.SpecifiedProperties)
                {
                    var dim = ownerProfile.Dimension as DimensionsForSpecifiedProperties;
                    if (dim != null)
                    {
                        return dim.SecModWzPlussValue;
                    }
                }
                if (ownerProfile.RecalcIfRequired())
                {
                    GetCoordinatesFromGeometry();
                }
                return SecModForPoint(this.CoordinateTopRightY, zAtCoordinateTopRightY, inertiaIyy, inertiaIzz, inertiaIyz);
            }
        }

        public PfSecModValue WzTopNeg
        {
            get
            {
                if (ownerProfile == null)
                {
                    return null;
                }
                if (ownerProfile.ProfileType == ProfileType.SpecifiedProperties)
                {
                    var dim = ownerProfile.Dimension as DimensionsForSpecifiedProperties;
                    if (dim != null)
                    {
                        return dim.SecModWzMinusValue;
                    }
                }

                if (ownerProfile.RecalcIfRequired())
                {
                    GetCoordinatesFromGeometry();
                }
                return SecModForPoint(this.CoordinateTopLeftY, zAtCoordinateTopLeftY, inertiaIyy, inertiaIzz, inertiaIyz);
            }
        }

        /// <summary>
        /// Returns the modulus for one point, or null when an input is missing or the divisor is
        /// not above 1e-17. Simplified mode gives inertia22/|dist1|; otherwise it gives |(I11·I22 −
        /// I12²)/(dist1·I11 − dist2·I12)|. With I12 zero, I11 cancels and both modes agree, for
        /// example I22 = 8e-5 and dist1 = −0.1 give 8e-4.
        /// </summary>
        public PfSecModValue SecModForPoint(PfLengthValue dist1, PfLengthValue dist2, PfInertiaValue inertia11, PfInertiaValue inertia22, PfInertiaValue inertia12)
        {
            var lengthEpsilon = 1e-17;
            if ((inertia22 != null) && (dist1 != null))
            {
                if (useSimplifiedSectionModulusCalculation)
                {
                    if (Math.Abs(dist1) > lengthEpsilon)
                    {
                        return inertia22 / Math.Abs(dist1);
                    }
                }
                else if ((inertia11 != null) && (inertia12 != null) && (dist2 != null))
                {
                    var denom = (dist1 * inertia11) - (dist2 * inertia12);
                    if (Math.Abs(denom) > lengthEpsilon)
                    {
                        var t1 = new PfWarpingValue((inertia11 * inertia22) - (inertia12 * inertia12));

                        return Math.Abs(t1 / denom);
                    }
                }
            }

            return null;
        }

        #endregion

        #endregion



        public PfSecModValue StaticMomentAtNeutralAxisY
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                // Returned as stored. Unlike the area and inertia getters there is no zero
                // fallback, so the result can be null.
                return staticMomentAtNeutralAxisY;
            }
            internal set
            {
                staticMomentAtNeutralAxisY = value;
            }
        }

        public PfSecModValue StaticMomentAtNeutralAxisZ
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                return staticMomentAtNeutralAxisZ;
            }
            internal set
            {
                staticMomentAtNeutralAxisZ = value;
            }
        }

        public PfLengthValue TotalHeight
        {
            get
            {
                // Follows the same refresh rule as the coordinate getters. The height is maxZ −
                // minZ of the rotated outline.
                if (ownerProfile.RecalcIfRequired() || (totalHeight == null))
                {
                    totalHeight = new PfLengthValue(0);
                    try
                    {
                        GetCoordinatesFromGeometry();
                    }
                    catch (Exception e)
                    {
                        ownerProfile.WarningComment = e.Message;
                    }
                }

                return totalHeight;
            }
            internal set
            {
                totalHeight = value;
            }
        }

        public PfLengthValue TotalWidth
        {
            get
            {
                // No catch is needed here, because GetCoordinatesFromGeometry catches its own
                // exceptions and stores the message as the owner's warning.
                if (ownerProfile.RecalcIfRequired() || (totalWidth == null))
                {
                    totalWidth = new PfLengthValue(0);
                    GetCoordinatesFromGeometry();
                }

                return totalWidth;
            }
            internal set
            {
                totalWidth = value;
            }
        }

        #region Global Axes and Moment of Inertias

        /// <summary>
        /// Gravity Centre in Y direction, in the global axis system.
        /// </summary>
        public PfLengthValue GravityCentreGlobalAxisY
        {
            get
            {
                ownerProfile.RecalcIfRequired();

                if ((GravityCentreY == null) || (GravityCentreZ == null))
                {
                    return null;
                }

                var angle = ownerProfile.PlateSlopeAngleValue;
                // Below a 1° plate slope, the local centroid is only offset by the root point.
                // Otherwise it is rotated by the slope first; with cosine 0 and sine 1, global Y =
                // −GravityCentreZ + root Y.
                if (Math.Abs(angle.ValueInDegrees) < 1)
                {
                    return GravityCentreY + ownerProfile.StiffenerRootPointGlobalYLengthValue;
                }

                return GravityCentreY * Math.Cos(angle.ValueInRadians) - GravityCentreZ * Math.Sin(angle.ValueInRadians) + ownerProfile.StiffenerRootPointGlobalYLengthValue;
            }
        }

        /// <summary>
        /// Gravity Centre in Z direction, in the global axis system.
        /// </summary>
        public PfLengthValue GravityCentreGlobalAxisZ
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                if ((GravityCentreY == null) || (GravityCentreZ == null))
                {
                    return null;
                }

                var angle = ownerProfile.PlateSlopeAngleValue;
                if (Math.Abs(angle.ValueInDegrees) < 1)
                {
                    return GravityCentreZ + ownerProfile.StiffenerRootPointGlobalZLengthValue;
                }

                // Rotation partner of the Y getter: Y·sin + Z·cos, plus the root Z.
                return GravityCentreY * Math.Sin(angle.ValueInRadians) + GravityCentreZ * Math.Cos(angle.ValueInRadians) + ownerProfile.StiffenerRootPointGlobalZLengthValue;
            }
        }

        /// <summary>
        /// Moment of Inertia with respect to the X axis, in the global axis system.
        /// </summary>
        public PfInertiaValue IyyGlobalAxis
        {
            get
            {
                ownerProfile.RecalcIfRequired();

                if (ownerProfile == null)
                {
                    return Iyy;
                }

                if (ownerProfile.PlateSlopeAngle == null)
                {
                    return Iyy;
                }

                // A plate slope below 1° keeps the local value. Otherwise the inertias are rotated
                // by the negated slope using the second-moment transformation.
                if (Math.Abs(ownerProfile.PlateSlopeAngleInDegrees) < 1)
                {
                    return Iyy;
                }

                if ((Iyy == null) || (Izz == null) || (Iyz == null))
                {
                    return null;
                }

                var sin = Math.Sin(-ownerProfile.PlateSlopeAngle.Amount);
                var cos = Math.Cos(-ownerProfile.PlateSlopeAngle.Amount);
                // Example: for a negated angle with sine ±1 and cosine 0, only the Izz term
                // survives, so the global Iyy equals the local Izz. IzzGlobalAxis likewise returns
                // Iyy.
                return Iyy * (cos * cos) + Izz * (sin * sin) - 2 * Iyz * cos * sin;
            }
        }

        /// <summary>
        /// Moment of Inertia with respect to the Y axis, in the global axis system.
        /// </summary>
        public PfInertiaValue IzzGlobalAxis
        {
            get
            {
                ownerProfile.RecalcIfRequired();

                if (ownerProfile == null)
                {
                    return Izz;
                }

                if (ownerProfile.PlateSlopeAngle == null)
                {
                    return Izz;
                }

                if (Math.Abs(ownerProfile.PlateSlopeAngleInDegrees) < 1)
                {
                    return Izz;
                }

                if ((Iyy == null) || (Izz == null) || (Iyz == null))
                {
                    return null;
                }

                var sin = Math.Sin(-ownerProfile.PlateSlopeAngle.Amount);
                var cos = Math.Cos(-ownerProfile.PlateSlopeAngle.Amount);
                return Iyy * (sin * sin) + Izz * (cos * cos) + 2 * Iyz * cos * sin;
            }
        }

        /// <summary>
        /// Moment of Inertia with respect to the XY axes, in the global axis system.
        /// </summary>
        public PfInertiaValue IyzGlobalAxis
        {
            get
            {
                ownerProfile.RecalcIfRequired();

                if (ownerProfile == null)
                {
                    return Iyz;
                }

                if (ownerProfile.PlateSlopeAngle == null)
                {
                    return Iyz;
                }

                if (Math.Abs(ownerProfile.PlateSlopeAngleValue.ValueInDegrees) < 1)
                {
                    return Iyz;
                }

                if ((Iyy == null) || (Izz == null) || (Iyz == null))
                {
                    return null;
                }

                var sin = Math.Sin(-ownerProfile.PlateSlopeAngle.Amount);
                var cos = Math.Cos(-ownerProfile.PlateSlopeAngle.Amount);
                // Example: Iyy 4, Izz 2, Iyz 0, with a negated angle of sine −0.707 and cosine
                // 0.707, give 2·(−0.5) = −1.
                return (Iyy - Izz) * (cos * sin) + Iyz * ((cos * cos) - (sin * sin));
            }
        }

        #endregion

        /// <summary>
        /// Radius of gyration of the profile in the Y direction.
        /// </summary>
        public PfLengthValue GyrationRadiusY
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                if ((Izz == null) || (CrossSectionArea == null))
                {
                    return null;
                }

                // Square root of Izz over the area. For example, Izz 8e-6 and area 0.002 give
                // √0.004 ≈ 0.063.
                return new PfLengthValue(Math.Sqrt(Izz / CrossSectionArea));
            }
        }

        /// <summary>
        /// Radius of gyration of the profile in the Z direction.
        /// </summary>
        public PfLengthValue GyrationRadiusZ
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                if ((Iyy == null) || (CrossSectionArea == null))
                {
                    return null;
                }

                return new PfLengthValue(Math.Sqrt(Iyy / CrossSectionArea));
            }
        }

        #region Profile equivalents

        /// <summary>
        /// An equivalent profile that will approximate the properties of the actual profile
        /// </summary>
        public ProfileType EquivSimplifiedProfileType
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                ProfileType profType;
                // Maps each category to a simpler type. Double-sided bulbs become T bars and other
                // bulbs become angles. A category not listed throws ArgumentOutOfRangeException.
                switch (ownerProfile.Category)
                {
                    case ProfileCategory.FlatBarsCategory:
                        profType = ProfileType.FlatBar;
                        break;

                    case ProfileCategory.BulbsCategory:
                        if (ownerProfile.ProfileType == ProfileType.Dp2SidedBulb || ownerProfile.ProfileType == ProfileType.RussianDoubleBulb)
                        {
                            profType = ProfileType.WeldedTbar;
                        }
                        else
                        {
                            profType = ProfileType.WeldedAngle;
                        }
                        break;

                    case ProfileCategory.CorrugatedBentCategory:
                    case ProfileCategory.CorrugatedWeldedCategory:
                        profType = ProfileType.FlatBar;
                        break;

                    case ProfileCategory.LprofilesCategory:
                        profType = ProfileType.WeldedAngle;
                        break;

                    case ProfileCategory.TprofilesCategory:
                    case ProfileCategory.UProfileCategory:
                        profType = ProfileType.WeldedTbar;
                        break;

                    case ProfileCategory.HollowBoxCategory:
                        profType = ProfileType.HollowBoxWelded;
                        break;

                    case ProfileCategory.CircularTubeCategory:
                        profType = ProfileType.CircTubeBetwPlates;
                        break;

                    case ProfileCategory.CprofilesCategory:
                        profType = ProfileType.ChannelBetwPlates;
                        break;

                    case ProfileCategory.IprofilesCategory:
                        profType = ProfileType.IbeamBetwPlates;
                        break;

                    case ProfileCategory.SpecifiedPropCategory:
                        profType = ProfileType.SpecifiedProperties;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }

                return profType;
            }
        }

        /// <summary>
        /// An equivalent profile that will have a total height, total width, total thickness roughly equal to the actual corroded profile
        /// </summary>
        public StiffenerProfile EquivSimplifiedCorrodedProfile
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                // Types that are already simple return the owner itself, not a new profile, so
                // changes made to the result change the owner.
                if ((ownerProfile.ProfileType == ProfileType.FlatBar) || (ownerProfile.ProfileType == ProfileType.WeldedAngle) || (ownerProfile.ProfileType == ProfileType.WeldedTbar))
                {
                    return ownerProfile;
                }
                
                if ((ownerProfile.ProfileType == ProfileType.SpecifiedProperties) ||
                    (ownerProfile.ProfileType == ProfileType.CorrugWelded) ||
                    (ownerProfile.ProfileType == ProfileType.CorrugBentConstT) ||
                    (ownerProfile.ProfileType == ProfileType.CorrugBentDiffRandT) )
                {
                    // Profiles without usable dimensions become a square flat bar of equal area.
                    // For example, 0.0016 m² gives 40 mm on each side.
                    var broadSide = Math.Sqrt(ownerProfile.ResultsFromCalculation.CrossSectionAreaInSquareMeter) * 1000.0;

                    return new StiffenerProfile(new IdentificationData(ProfileType.FlatBar, "", broadSide, 0, broadSide, 0));                    
                }

                // Height and web thickness are gross dimensions, while the equivalent flange
                // values are net. The web corrosion addition is added back to the width and the
                // flange addition to the thickness.
                var tH = ownerProfile.Dimension.ProfileHeightInMillimeter;
                var tWeb = ownerProfile.Dimension.WebThicknessInMillimeter;
                var tFlangeW = EquivFlangeWidth.ValueInMillimeter + ownerProfile.CorrosionAdditionWebInMilliMeter;
                var tFlangeT = EquivFlangeThick.ValueInMillimeter + ownerProfile.CorrosionAdditionFlangeInMilliMeter;

                // A U profile under a plate becomes one web that carries both sloped webs: twice
                // the thickness over the cosine of the half-width slope. Example: upper 0.3, lower
                // 0.1 and height 0.2 give atan 0.5, cosine ≈ 0.894, so tWeb ≈ 2.24 times the
                // original.
                if (ownerProfile.ProfileType == ProfileType.UProfileUnderPlate)
                {
                    var dim4 = ownerProfile.Dimension as DimensionsForUProfile;
                    if (dim4 != null && (dim4.ProfileHeightLengthValue > 0))
                    {
                        var slope = Math.Atan(0.5 * (dim4.UpperWidthLengthValue - dim4.LowerWidthLengthValue) / dim4.ProfileHeightLengthValue);
                        tWeb = 2 * tWeb / Math.Cos(slope);
                    }
                }

                // The new profile gets the owner's plate, corrosion, slope and effective-width
                // settings, so it sits on the same plate with the same orientation.
                return new StiffenerProfile(new IdentificationData(this.EquivSimplifiedProfileType, string.Empty, tH, tFlangeW, tWeb, tFlangeT))
                {
                    PlateTotalWidthInMillimeter = ownerProfile.PlateTotalWidthInMillimeter,
                    PlateEffectiveWidthInMilliMeter = ownerProfile.PlateEffectiveWidthInMilliMeter,
                    PlateBruttoThicknessInMilliMeter = ownerProfile.PlateBruttoThicknessInMilliMeter,
                    CorrosionAdditionWebInMilliMeter = ownerProfile.CorrosionAdditionWebInMilliMeter,
                    CorrosionAdditionFlangeInMilliMeter = ownerProfile.CorrosionAdditionFlangeInMilliMeter,
                    CorrosionAdditionPlateInMilliMeter = ownerProfile.CorrosionAdditionPlateInMilliMeter,
                    FlangeToWebAngleValue = { ValueInRadians = ownerProfile.FlangeToWebAngleValue.ValueInRadians },
                    PlateSlopeAngleValue = { ValueInRadians = ownerProfile.PlateSlopeAngleValue.ValueInRadians },
                    WebSlopeAngleValue = { ValueInRadians = ownerProfile.WebSlopeAngleValue.ValueInRadians },
                    EffectiveFlangeWidthFraction = ownerProfile.EffectiveFlangeWidthFraction,
                    EffectiveWebHeightFraction = ownerProfile.EffectiveWebHeightFraction,
                    EffectiveFlangeWidthOffsetInMillimeter = ownerProfile.EffectiveFlangeWidthOffsetInMillimeter,
                    EffectivePlateWidthOffsetInMillimeter = ownerProfile.EffectivePlateWidthOffsetInMillimeter,
                    EffectiveWebHeightOffsetInMillimeter = ownerProfile.EffectiveWebHeightOffsetInMillimeter
                };
            }
        }

        /// <summary>
        /// The method allows the user to specify the equivalent width that can
        /// be used in calculation of web-induced plastic section modulii
        /// The method is only used if the profile is a splitted or butt Bulb
        /// </summary>
        public PfLengthValue EquivFlangeWidth
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                // Returns the stored value when one is set; otherwise a new value built from the
                // owner's nominal flange width in millimetres divided by 1000. The setter stores
                // negative inputs as zero.
                if (equivFlangeWidth != null)
                {
                    return equivFlangeWidth;
                }

                if (ownerProfile != null)
                {
                    return new PfLengthValue(ownerProfile.Dimension.FlangeWidthInMillimeter / 1000.0);
                }

                return null;
            }
            set
            {
                equivFlangeWidth = Math.Max(0, value);
            }
        }

        /// <summary>
        /// The method allows the user to specify the equivalent thickness that can
        /// be used in calculation of web-induced plastic section modulii
        /// The method is only used if the profile is a splitted or butt Bulb
        /// </summary>
        public PfLengthValue EquivFlangeThick
        {
            get
            {
                ownerProfile.RecalcIfRequired();
                // Same as EquivFlangeWidth, but for thickness, falling back to the owner's nominal
                // flange thickness in metres.
                if (equivFlangeThick != null)
                {
                    return equivFlangeThick;
                }

                if (ownerProfile != null)
                {
                    return new PfLengthValue(ownerProfile.Dimension.FlangeThicknessInMillimeter / 1000.0);
                }

                return null;
            }
            set
            {
                equivFlangeThick = Math.Max(0, value);
            }
        }
        #endregion Profile equivalents

        #region Private Methods

        /// <summary>
        /// Null result fields first receive non-zero initial values, so later readers get an object
        /// even without an outline. With two or more outer points, all extremes are then
        /// recomputed. Exceptions are caught and stored as the owner's warning.
        /// </summary>
        internal void GetCoordinatesFromGeometry()
        {
            try
            {
                if (totalWidth == null)
                {
                    totalWidth = new PfLengthValue(1);
                }

                if (totalHeight == null)
                {
                    totalHeight = new PfLengthValue(2);
                }

                if (coordinateTopZ == null)
                {
                    coordinateTopZ = new PfLengthValue(3);
                }

                if (coordinateBottomZ == null)
                {
                    coordinateBottomZ = new PfLengthValue(4);
                }

                if (coordinateTopLeftY == null)
                {
                    coordinateTopLeftY = new PfLengthValue(5);
                }

                if (coordinateTopRightY == null)
                {
                    coordinateTopRightY = new PfLengthValue(6);
                }

                if (coordinateBottomLeftY == null)
                {
                    coordinateBottomLeftY = new PfLengthValue(7);
                }

                if (coordinateBottomRightY == null)
                {
                    coordinateBottomRightY = new PfLengthValue(8);
                }
                
                if (yMinAtCoordinateTopZ == null)
                {
                    yMinAtCoordinateTopZ = new PfLengthValue(9);
                }

                if (yMaxAtCoordinateTopZ == null)
                {
                    yMaxAtCoordinateTopZ = new PfLengthValue(9);
                }
                
                if (yMinAtCoordinateBottomZ == null)
                {
                    yMinAtCoordinateBottomZ = new PfLengthValue(10);
                }

                if (yMaxAtCoordinateBottomZ == null)
                {
                    yMaxAtCoordinateBottomZ = new PfLengthValue(10);
                }
                
                if (zAtCoordinateTopLeftY == null)
                {
                    zAtCoordinateTopLeftY = new PfLengthValue(11);
                }

                if (zAtCoordinateTopRightY == null)
                {
                    zAtCoordinateTopRightY = new PfLengthValue(12);
                }

                if (zAtCoordinateBottomLeftY == null)
                {
                    zAtCoordinateBottomLeftY = new PfLengthValue(13);
                }

                if (zAtCoordinateBottomRightY == null)
                {
                    zAtCoordinateBottomRightY = new PfLengthValue(14);
                }                

                // Recalculation is requested only when geometry exists. With fewer than two outer
                // points, the values set above remain.
                if ((ownerProfile != null) && (ownerProfile.Geometry != null))
                {
                    ownerProfile.RecalcIfRequired();
                    var rootY = new PfLengthValue(0);
                    var rootZ = new PfLengthValue(0);
                    var geom = ownerProfile.Geometry;
                    if (geom.NumberOfOuterPoints > 1)
                    {
                        var fact1 = 1.0;
                        var fact2 = 1.0;
                        var grad1 = 0.0;
                        var grad2 = 0.0;
                        var plateSlopeAngle = ownerProfile.PlateSlopeAngleValue;   // Angle between local x-axis and global Y-axis
                        var stiffSlopeAngle = ownerProfile.WebSlopeAngleValue;   // Angle between local y-axis and global Z-axis
                        GetCoordinateRotationFactors(plateSlopeAngle, stiffSlopeAngle, ref fact1, ref fact2, ref grad1,
                            ref grad2);
                        if (geom.OuterCircumferencialPoints == null)
                        {
                            return;
                        }
                        // The extremes are seeded from the point at index 1, but the loop below
                        // still visits every point, including index 0.
                        var firPnt = geom.OuterCircumferencialPoints[1];
                        var topLeftY = 100000.0;
                        var topRightY = -100000.0;
                        var bottomLeftY = 100000.0;
                        var bottomRightY = -100000.0;

                        var minZ = firPnt.PosY * fact2 + firPnt.PosX * grad1;
                        var maxZ = minZ;
                        var yMinAtMinZ = firPnt.PosX * fact1 + firPnt.PosY * grad2;
                        var yMaxAtMinZ = yMinAtMinZ;
                        var yMinAtMaxZ = yMinAtMinZ;
                        var yMaxAtMaxZ = yMinAtMinZ;
                        // Find rough total width and total height
                        foreach (var pnt in geom.OuterCircumferencialPoints)
                        {
                            // Points within 1e-6 of the current extreme z count as ties. They
                            // widen the y range at that level instead of resetting it, so a flat
                            // top or bottom edge yields both of its ends.
                            var z = pnt.PosY * fact2 + pnt.PosX * grad1;
                            var y = pnt.PosX * fact1 + pnt.PosY * grad2;
                            if (z > maxZ)
                            {
                                maxZ = z;
                                yMinAtMaxZ = y;
                                yMaxAtMaxZ = y;
                            }
                            else if (Math.Abs(z - maxZ) < 1e-6)
                            {
                                if (y < yMinAtMaxZ)
                                {
                                    yMinAtMaxZ = y;
                                }

                                if (y > yMaxAtMaxZ)
                                {
                                    yMaxAtMaxZ = y;
                                }
                            }

                            if (z < minZ)
                            {
                                minZ = z;
                                yMinAtMinZ = y;
                                yMaxAtMinZ = y;
                            }
                            else if (Math.Abs(z - minZ) < 1e-6)
                            {
                                if (y < yMinAtMinZ)
                                {
                                    yMinAtMinZ = y;
                                }

                                if (y > yMaxAtMinZ)
                                {
                                    yMaxAtMinZ = y;
                                }
                            }
                        }

                        // rootY is the split level between top and bottom. It stays zero unless
                        // zero lies outside the z range, in which case the mid-height is used; z
                        // from 0.01 to 0.3 gives 0.155.
                        if (rootY < minZ)
                        {
                            rootY = new PfLengthValue((minZ + maxZ) / 2);
                        }

                        if (rootY > maxZ)
                        {
                            rootY = new PfLengthValue((minZ + maxZ) / 2);
                        }

                        // Use the rough estimates to get the exact coordinates
                        var boundsWidthTol = 1e-6 * (Math.Abs(minZ) + Math.Abs(maxZ));
                        // The tolerance scales with the z range, for example 1e-6·(0.01 + 0.3) =
                        // 3.1e-7. Points within it of the origin are skipped.
                        var zAtTopLeftY = 0.0;
                        var zAtTopRightY = 0.0;
                        var zAtBottomLeftY = 0.0;
                        var zAtBottomRightY = 0.0;
                        foreach (var pnt in geom.OuterCircumferencialPoints)
                        {
                            if ((Math.Abs(pnt.PosX - 0) > boundsWidthTol) || (Math.Abs(pnt.PosY - 0) > boundsWidthTol))
                            {
                                var y = pnt.PosX * fact1 + pnt.PosY * grad2;
                                var z = pnt.PosY * fact2 + pnt.PosX * grad1;


                                // Points at or above the split level update the top-left and
                                // top-right y, keeping the higher z at equal y. Points at or below
                                // it update the bottom pair, keeping the lower z. A point near the
                                // split level can count for both.
                                if (z >= rootY - boundsWidthTol)
                                {
                                    if (y > topRightY)
                                    {
                                        topRightY = y;
                                        zAtTopRightY = z;
                                    }
                                    else if (Math.Abs(y - topRightY) < boundsWidthTol)
                                    {
                                        if (z > zAtTopRightY)
                                        {
                                            zAtTopRightY = z;
                                        }
                                    }

                                    if (y < topLeftY)
                                    {
                                        topLeftY = y;
                                        zAtTopLeftY = z;
                                    }
                                    else if (Math.Abs(y - topLeftY) < boundsWidthTol)
                                    {
                                        if (z > zAtTopLeftY)
                                        {
                                            zAtTopLeftY = z;
                                        }
                                    }
                                }

                                if (z <= rootY + boundsWidthTol)
                                {
                                    if (y > bottomRightY)
                                    {
                                        bottomRightY = y;
                                        zAtBottomRightY = z;
                                    }
                                    else if (Math.Abs(y - bottomRightY) < 1e-6)
                                    {
                                        if (z < zAtBottomRightY)
                                        {
                                            zAtBottomRightY = z;
                                        }
                                    }

                                    if (y < bottomLeftY)
                                    {
                                        bottomLeftY = y;
                                        zAtBottomLeftY = z;
                                    }
                                    else if (Math.Abs(y - bottomLeftY) < boundsWidthTol)
                                    {
                                        if (z < zAtBottomLeftY)
                                        {
                                            zAtBottomLeftY = z;
                                        }
                                    }
                                }
                            }
                        }

                        // update the globals properties on the profile

                        coordinateTopZ = new PfLengthValue(maxZ - rootY);
                        // z results are shifted by rootY and y results by rootZ, which stays zero
                        // here. The total width spans the widest of the top and bottom extremes.
                        yMinAtCoordinateTopZ = new PfLengthValue(yMinAtMaxZ - rootZ);
                        yMaxAtCoordinateTopZ = new PfLengthValue(yMaxAtMaxZ - rootZ);
                        coordinateBottomZ = new PfLengthValue(minZ - rootY);
                        yMinAtCoordinateBottomZ = new PfLengthValue(yMinAtMinZ - rootZ);
                        yMaxAtCoordinateBottomZ = new PfLengthValue(yMaxAtMinZ - rootZ);

                        coordinateTopLeftY = new PfLengthValue(topLeftY - rootZ);
                        zAtCoordinateTopLeftY = new PfLengthValue(zAtTopLeftY - rootY);

                        coordinateTopRightY = new PfLengthValue(topRightY - rootZ);
                        zAtCoordinateTopRightY = new PfLengthValue(zAtTopRightY - rootY);

                        coordinateBottomLeftY = new PfLengthValue(bottomLeftY - rootZ);
                        zAtCoordinateBottomLeftY = new PfLengthValue(zAtBottomLeftY - rootY);

                        coordinateBottomRightY = new PfLengthValue(bottomRightY - rootZ);
                        zAtCoordinateBottomRightY = new PfLengthValue(zAtBottomRightY - rootY);
                        totalHeight = new PfLengthValue(maxZ - minZ);
                        totalWidth = new PfLengthValue(Math.Max(topRightY, bottomRightY) - Math.Min(topLeftY, bottomLeftY));
                    }
                }
            }
            catch (Exception e)
            {
                ownerProfile.WarningComment = e.Message;
            }
        }

        /// <summary>
        /// Fills the factors used as z = PosY·factYtoZ + PosX·factXtoZ and y = PosX·factXtoY +
        /// PosY·factYtoY. Callers pass 1, 1, 0, 0, which the horizontal-plate branch relies on
        /// because it changes at most factYtoZ.
        /// </summary>
        private void GetCoordinateRotationFactors(PfAngleValue plateSlope, PfAngleValue stiffSlope, ref double factXtoY, ref double factYtoZ, ref double factXtoZ, ref double factYtoY)
        {
            var absLimit = new PfAngleValue(0.00001);
            var maxAngle = new PfAngleValue(2 * Math.PI);
            // Ensure reasonable limits

            while (plateSlope.ValueInDegrees > 360)
            {
                // Angles are moved into the 0°–360° range by whole turns. The stiffener angle is
                // used only to pick signs in the two special cases.
                plateSlope -= maxAngle;
            }

            while (stiffSlope.ValueInDegrees > 360)
            {
                stiffSlope -= maxAngle;
            }

            while (plateSlope.ValueInDegrees < 0)
            {
                plateSlope += maxAngle;
            }

            while (stiffSlope.ValueInDegrees < 0)
            {
                stiffSlope += maxAngle;
            }

            // Get values for stiffener reference

            if ((Math.Abs(plateSlope.ValueInDegrees - 180) < absLimit.ValueInDegrees) ||
                (Math.Abs(plateSlope.ValueInDegrees) < absLimit.ValueInDegrees))
            {
                // Plate at 0° or 180° within 0.00001 rad: the outline keeps its axes, and a
                // stiffener angle of 180° or more flips z.
                if (stiffSlope.ValueInDegrees >= 180)
                {
                    // Target was rotated 180 onto the plate
                    factYtoZ = -1;
                }
            }
            else if ((Math.Abs(plateSlope.ValueInDegrees - 90) < absLimit.ValueInDegrees) ||
                     (Math.Abs(plateSlope.ValueInDegrees - 270) < absLimit.ValueInDegrees))
            {
                // Plate at 90° or 270°: z comes from PosX alone, its sign set by whether the
                // stiffener angle lies between 90° and 270°, and y comes from PosY.
                if ((stiffSlope.ValueInDegrees >= 90) && (stiffSlope.ValueInDegrees <= 270))
                {
                    // Target was rotated 180 onto the plate
                    factXtoY = 0;
                    factYtoZ = 0;
                    factXtoZ = -1;
                    factYtoY = 1;
                }
                else
                {
                    factXtoY = 0;
                    factYtoZ = 0;
                    factXtoZ = 1;
                    factYtoY = 1;
                }
            }
            else
            {
                // Any other slope is a rotation by the plate angle. At 30°, z = 0.866·PosY −
                // 0.5·PosX and y = 0.866·PosX + 0.5·PosY.
                var newCos = Math.Cos(plateSlope.ValueInRadians);
                var newSin = Math.Sin(plateSlope.ValueInRadians);
                factXtoY = newCos;
                factYtoZ = newCos;
                factXtoZ = -newSin;
                factYtoY = newSin;
            }
        }

        /// <summary>
        /// Caches the principal angle and inertias from Iyy, Izz and Iyz, and leaves all three
        /// untouched if any of those inputs is null.
        /// </summary>
        private void CalculatePrimaryAxes()
        {
            if ((Iyy == null) || (Izz == null) || (Iyz == null))
            {
                return;
            }

            // Without coupling (|Iyz| below 1e-18) the angle is reported as zero and I1/I2 are
            // just Iyy/Izz, without any rotation.
            if (Math.Abs(Iyz) < 1e-18)
            {
                primaryAngle = (new PfAngleValue(0));
                primaryI1 = Iyy;
                primaryI2 = Izz;
                return;
            }

            // Standard principal-axis relation tan(2θ) = 2·Iyz/(Izz − Iyy), taken by Atan2 on the
            // branch where turning the axes by θ (as CommonCalculations.RotateAxes does) turns Iyy
            // into I1, so the angle lies in (−π/2, π/2].
            var theta = Math.Atan2(-2 * (double)Iyz, (double)Iyy - (double)Izz);

            // I1 and I2 are the mean inertia plus and minus the root of this bracket. Example: Iyy
            // 4, Izz 2 and Iyz 1 give average 3, bracket 2 and root 1.414, so I1 ≈ 4.414 and I2 ≈
            // 1.586. Theta = atan2(−2, 2) = −π/4, and the stored angle is −π/8.
            var bracketTerm = Math.Pow((Iyy - Izz)/2, 2) + (Iyz * Iyz);
            var average = (Iyy + Izz) / 2;

            // Calculate the principal axes
            primaryAngle = (theta/2);
            var sqrtTerm = Math.Sqrt(bracketTerm);
            primaryI1 = (average + sqrtTerm);
            primaryI2 = (average - sqrtTerm);
        }

        #endregion
    }
}
