/*
 * Computes cross-section properties and an outline of plot points for I-beam stiffener profiles,
 * including attached top and bottom plates and double-skin variants. CalculateIProfile first
 * coerces the profile's dimension object to the I-profile form. It then either runs the
 * closed-form section calculation and builds points shifted by the resulting gravity centre, or
 * builds unshifted points, derives properties from them through CircumferenceCalc and rebuilds the
 * points with those properties. GetIprofileDimensions applies corrosion additions and clamps for
 * both the property and the point paths, so both work from the same adjusted dimensions.
 * SlopedFlangeISectProp builds area, centroid and inertias from rectangles and radius corners,
 * then derives shear areas, modulus and shear centre.
 */
using System;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    /// <summary>
    /// Holds no state of its own. Results pass through arguments and out parameters, and through
    /// the StiffenerProfile, whose Dimension, Geometry and existing CalcProp object are written to.
    /// </summary>
    internal static class PropertiesForIprofile
    {
        #region Methods

        /// <summary>
        /// Method to calculate the basis properties for a Profile of type I-Beam.
        /// </summary>
        /// <param name="stiffProf"></param>
        /// <param name="calcOpt"></param>
        /// <returns>Basis properties or null if the profile has a Dim of the wrong type.</returns>
        internal static PropertiesForInternalUse CalculateIProfile(StiffenerProfile stiffProf, CalculationOptions calcOpt)
        {
            DimensionsForIprofile iProfDim;
            // Any exception while reading or converting the dimension makes the method return
            // null, for example when Dimension is null.
            try
            {
                // A dimension of another type is not rejected. It is converted below, so the null
                // return happens only on an exception.
                if (stiffProf.Dimension is DimensionsForIprofile)
                    iProfDim = (DimensionsForIprofile)stiffProf.Dimension;
                else 
                {
                    // Copies height, flange width, web thickness and flange thickness into a new
                    // I-profile dimension, with the three trailing arguments set to zero.
                    iProfDim = new DimensionsForIprofile(stiffProf.Dimension.ProfileHeightInMillimeter,
                        stiffProf.Dimension.FlangeWidthInMillimeter, stiffProf.Dimension.WebThicknessInMillimeter,
                        stiffProf.Dimension.FlangeThicknessInMillimeter, 0.0, 0.0, 0.0);
                    // Replaces the profile's Dimension, so later calls on this profile find the
                    // I-profile form directly and skip the conversion.
                    stiffProf.Dimension = iProfDim;
                }

            }
            catch (Exception)
            {
                return null;
            }

            PropertiesForInternalUse calcProp;

            switch (calcOpt)
            {
                // Properties come first here, so the plot points can be shifted by the gravity
                // centre they contain.
                case CalculationOptions.UseOriginalCode:

                    calcProp = GetIProfileResults(stiffProf, iProfDim);
                    stiffProf.Geometry = GetIProfilePlotPoints(stiffProf, iProfDim, calcProp);
                    // GetIProfileResults sets PaintAreaPerMeter to zero, and this line is where it
                    // gets its real value, from the shifted outer outline with no extra offsets.
                    calcProp.PaintAreaPerMeter = CommonCalculations.PaintAreaFromOuterGeometry(stiffProf.Geometry.OuterCircumferencialPoints, 0.0, 0.0);
                    break;
                case CalculationOptions.UseCircureferentialCode:

                    stiffProf.Geometry = GetIProfilePlotPoints(stiffProf, iProfDim, null); // zero calculation offset
                    // At this point the profile's Geometry holds the unshifted outline from the
                    // previous line. The properties are derived after that outline is in place.
                    calcProp = CircumferenceCalc.BasicResults(stiffProf);
                    // Rebuilds the outline with the new properties, so the stored Geometry is
                    // shifted by the gravity centre just computed.
                    stiffProf.Geometry = GetIProfilePlotPoints(stiffProf, iProfDim, calcProp);
                    // Called only after Geometry holds the shifted outline.
                    calcProp.GetCoordinatesFromGeometry();

                    break;
                default:
                    // An unknown option throws rather than returning null, unlike a failed
                    // dimension read.
                    throw new ArgumentOutOfRangeException("calcOpt");
            }

            // Runs on both paths. calcProp is passed by reference, so the returned object is
            // whatever CheckEffectiveWidths leaves in it.
            CommonCalculations.CheckEffectiveWidths(stiffProf, ref calcProp);
            return calcProp;
        }

        /// <summary>
        /// Method to calculate result values from EasyBeam (Program originally created in Pascal) for a Profile of type I-Beam.
        /// </summary>
        private static PropertiesForInternalUse GetIProfileResults(StiffenerProfile oProf, DimensionsForIprofile mInpDim)
        {
            PfLengthValue hCprof;         // height of web
            PfLengthValue tWeb;           // thickness of web
            PfLengthValue cDimTop;        // Flange width
            PfLengthValue straightNoseTop;
            PfLengthValue cDimBot;
            PfLengthValue straightNoseBot;
            PfLengthValue averageTTop;
            PfLengthValue averageTBot;
            PfLengthValue addPlwTop;      // attached plate width, top
            PfLengthValue addPltTop;      // attached plate thickness, top
            PfLengthValue addPlwBot;      // attached plate width, bottom
            PfLengthValue addPltBot;      // attached plate thickness, bottom
            PfLengthValue noseRadi;       // radius on flange edges
            PfLengthValue innerRadiTop;   // inner radius at web to flange connection
            PfLengthValue innerRadiBot;
            PfAngleValue neckAngle;
            PfLengthValue neutrAxis;      // neutr axis intersect with x-axis (height)

            // Uses the same corrosion-adjusted and clamped dimensions that GetIProfilePlotPoints
            // uses, so the properties match the plotted outline.
            GetIprofileDimensions(oProf, mInpDim,
                out hCprof, out tWeb, out cDimTop, out straightNoseTop, out cDimBot, out straightNoseBot,
                out averageTTop, out averageTBot, out addPlwTop, out addPltTop, out addPlwBot, out addPltBot,
                out noseRadi, out innerRadiTop, out innerRadiBot, out neckAngle, out neutrAxis);

            PfAreaValue area;
            PfLengthValue yna;
            PfLengthValue zna;
            PfInertiaValue inertiaIxx;
            PfInertiaValue inertiaIyy;
            PfInertiaValue inertiaIzz;
            PfInertiaValue inertiaIyz;
            PfSecModValue snaY;
            PfSecModValue snaZ;
            PfAreaValue shearAreaY;
            PfAreaValue shearAreaZ;
            PfLengthValue shearCenterY;
            PfLengthValue shearCenterZ;
            PfSecModValue wv;

            // Length values are cast to plain doubles for the section core. The neck angle keeps
            // its angle type so the core can read it in radians.
            SlopedFlangeISectProp((double)hCprof, (double)tWeb, (double)cDimTop, (double)cDimBot, (double)noseRadi,
                (double)innerRadiTop, (double)innerRadiBot, (double)addPlwBot, (double)addPltBot, (double)addPlwTop,
                (double)addPltTop, (double)straightNoseTop, (double)straightNoseBot, neckAngle, (double)averageTTop,
                (double)averageTBot, out area, out yna, out zna, out inertiaIxx, out inertiaIyy, out inertiaIzz,
                out inertiaIyz, out snaY, out snaZ, out shearAreaY, out shearAreaZ, out shearCenterY, out shearCenterZ, out wv);

            PropertiesForInternalUse oB;
            // For double-skin profiles, the gravity-centre height and the modulus and inertia
            // about the x axis are replaced after the general section calculation.
            if (oProf.ProfileType == ProfileType.DoubleSkin || oProf.ProfileType == ProfileType.DoubleEffSkin)
            {
                // Double skin definition
                zna = zna - (oProf.CorrosionAdditionFlangeLengthValue * 0.5 + addPltBot);
                // Center area for preventing effect in next part:
                double aCenter = (double)hCprof + 0.5 * ((double)addPltBot + (double)addPltTop);

                wv = (double)addPlwBot * 2.0 * aCenter * Math.Min((double)tWeb, Math.Min((double)addPltBot,
                      (double)addPltTop));
                inertiaIxx = (double)wv * ((double)tWeb + (double)addPltBot + (double)addPltTop) / 3.0;

                // And fix the moment of inertia from EasyBeam, as this is not a 2-sided effective area
                if ((Math.Abs((double)tWeb - (double)addPltBot) <= 0) &&
                      (Math.Abs((double)tWeb - (double)addPltTop) <= 0))
                {
                    // Squarer corners (Drop upper corner)
                    inertiaIxx = (double)tWeb * (double)tWeb * (double)tWeb * ((double)hCprof +
                          (double)addPlwBot + (double)addPlwTop - 1.2 * (double)tWeb);
                }
                else
                {
                    inertiaIxx = ((double)tWeb * (double)tWeb * (double)tWeb * (double)hCprof + (double)addPltBot * (double)addPltBot * (double)addPltBot * (double)addPlwBot + (double)addPltTop * (double)addPltTop * (double)addPltTop * (double)addPlwTop) * 0.43333333333333335;
                    // The magic number 0.43333333333 is a result of (1/(1/3))*(2/6) and  (1/(1/12))*(3/6) where (1/(1/3)) and (1/(1/12))
                    // compensates for actually using the cube on the thicknesses in an integral, and the (2/6) and (3/6) and their sum
                    // is to make up for the fact that the lower thickness has more area than the upper plate and thus is the neutral
                    // line will not be at (t_1+t_2)/2 as in easybead ( [t_2*t_2+t_1*t_1]/[2*(t_1+t_2)] makes up for the neutral line not
                    // being at the center height of the WHOLE area)
                }
                // Is valid for single-skin as well, but the inertiaIxx is not fixed by double skin part, Yna=0
                double aTemp = (double)hCprof + (double)addPltBot + (double)addPltTop;
                // Adds a closed-cell term using the harmonic combination of the two plate
                // thicknesses. For plates of 10 and 10 the divisor is 0.1 + 0.1, so the term is
                // addPlwBot × aTemp² × 5. A zero plate thickness gives an infinite reciprocal,
                // which drives the term to zero instead of throwing.
                inertiaIxx = (double)inertiaIxx + (double)addPlwBot * aTemp * aTemp / (1 / (double)addPltBot + 1 / (double)addPltTop);
                // Divides by the thickest of web and plates. The guard leaves the earlier wv in
                // place when all three are zero.
                double tempMaxBT = Math.Max((double)tWeb, Math.Max((double)addPltBot, (double)addPltTop));
                if (tempMaxBT > 0.0)
                {
                    wv = (double)inertiaIxx / tempMaxBT;
                }

            }

            // Reuses the profile's existing properties object when there is one. The fields below
            // then overwrite that instance in place rather than building a fresh result.
            if (oProf.CalcProp != null)
            {
                oB = oProf.CalcProp;
            }
            else
            {
                oB = new PropertiesForInternalUse(oProf);
            }

            oB.CrossSectionArea = area;
            // Left at zero here. CalculateIProfile fills it from the outline on the original-code
            // path.
            oB.PaintAreaPerMeter = new PfAreaValue(0.0);
            oB.Ixx = inertiaIxx;
            oB.Iyy = inertiaIyy;
            oB.Izz = inertiaIzz;
            oB.Iyz = inertiaIyz;

            oB.ShearAreaZ = shearAreaZ;
            oB.ShearAreaY = shearAreaY;

            oB.ShearCentreY = shearCenterY;
            oB.ShearCentreZ = shearCenterZ;

            oB.StaticMomentAtNeutralAxisY = snaY;
            oB.StaticMomentAtNeutralAxisZ = snaZ;

            oB.GravityCentreY = yna;
            oB.GravityCentreZ = zna;


            oB.Wx = wv;

            // Equivalent width and thickness:

            PfLengthValue eqFlangeWidth;
            // An explicit flange width wins when positive. Otherwise the larger of two half-sums
            // is used. For example, with add widths 100 and 100, a plate width of 600 and flange
            // widths 200 and 150, the result is max(400, 175) = 400.
            if (mInpDim.FlangeWidthLengthValue > 0.0)
            {
                eqFlangeWidth = mInpDim.FlangeWidthLengthValue;
            }
            else
            {
                eqFlangeWidth =
                (Math.Max(0.5 * (mInpDim.LowerAddFlangeWidthLengthValue + mInpDim.UpperAddFlangeWidthLengthValue + oProf.PlateTotalWidthLengthValue),
                0.5 * (mInpDim.FlangeWidthLowerLengthValue + mInpDim.FlangeWidthUpperLengthValue)));
            }
            PfLengthValue eqFlangeThickness;
            // An explicit flange thickness wins when positive. Otherwise half the sum of the plate
            // netto thickness, both flange thicknesses and both add-flange thicknesses is used.
            if (mInpDim.FlangeThicknessLengthValue > 0.0)
            {
                eqFlangeThickness = mInpDim.FlangeThicknessLengthValue;
            }
            else
            {
                eqFlangeThickness =
                (0.5 * (oProf.PlateNettoThicknessLengthValue + mInpDim.FlangeThicknessLowerLengthValue +
                        mInpDim.FlangeThicknessUpperLengthValue + mInpDim.LowerAddFlangeThicknessLengthValue +
                        mInpDim.UpperAddFlangeThicknessLengthValue));
            }
            // Width is reduced by the web corrosion addition, and thickness by the flange
            // corrosion addition.
            oB.EquivFlangeWidth = eqFlangeWidth - oProf.CorrosionAdditionWebLengthValue;
            oB.EquivFlangeThick = eqFlangeThickness - oProf.CorrosionAdditionFlangeLengthValue;

            return oB;
        }

        /// <summary>
        /// Method to read the profile dim values and modify them for the calculation core.
        /// Corrosion additions are added or subtracted, and dimensions are zeroed out where the dimension should not be effective.
        /// e.g. where the Lower flange is zero, the upper flange will not be in effect. Mixed dimensions are handled as appropriate.
        /// </summary>
        private static void GetIprofileDimensions(StiffenerProfile oProf, DimensionsForIprofile mInpDim,
            out PfLengthValue hCprof, out PfLengthValue tWeb, out PfLengthValue cDimTop, out PfLengthValue straightNoseTop, out PfLengthValue cDimBot, out PfLengthValue straightNoseBot,
            out PfLengthValue averageTTop, out PfLengthValue averageTBot, out PfLengthValue addPlwTop, out PfLengthValue addPltTop, out PfLengthValue addPlwBot, out PfLengthValue addPltBot, out PfLengthValue noseRadi, out PfLengthValue innerRadiTop, out PfLengthValue innerRadiBot, out PfAngleValue neckAngle, out PfLengthValue neutrAxis)
        {
            // Profile Dimensions

            averageTTop = mInpDim.FlangeThicknessUpperLengthValue;
            // Raw input values first. Most of these are overwritten below by corrosion-adjusted
            // versions, but a few keep their raw value depending on the branch taken.
            averageTBot = mInpDim.FlangeThicknessLowerLengthValue;

            // Add dimensions
            addPlwTop = mInpDim.UpperAddFlangeWidthLengthValue;
            addPltTop = mInpDim.UpperAddFlangeThicknessLengthValue;
            // For double-skin profiles, this raw lower add width is the final value, because the
            // web-corrosion deduction below is skipped for them.
            addPlwBot = mInpDim.LowerAddFlangeWidthLengthValue;
            addPltBot = mInpDim.LowerAddFlangeThicknessLengthValue;

            hCprof = mInpDim.ProfileHeightLengthValue;
            tWeb = mInpDim.WebThicknessLengthValue;
            // Width of flanges
            cDimTop = (mInpDim.FlangeWidthUpperLengthValue - tWeb) / 2.0;
            cDimBot = (mInpDim.FlangeWidthLowerLengthValue - tWeb) / 2.0;

            //Web to Flanges connection
            noseRadi = mInpDim.FlangeNoseRadiusLengthValue;
            innerRadiTop = mInpDim.WebToFlangeUpperRadiusLengthValue;
            innerRadiBot = mInpDim.WebToFlangeLowerRadiusLengthValue;
            // Always zero, so outlines are built with their origin at the underside of the bottom
            // plate on the centreline.
            neutrAxis = 0.0;

            // Neck angle
            neckAngle = mInpDim.FlangeNeckAngleValue;
            straightNoseTop = mInpDim.IprofileStraightNoseUpperHeightLengthValue;
            straightNoseBot = mInpDim.IprofileStraightNoseLowerHeightLengthValue;

            // Profile Dimensions modified
            // Additions to true netto dimensions are made here, and nessecary adjustments to make the profile
            // definitions symmetrical.
            PfLengthValue smallestThick = new PfLengthValue(0.000001);

            addPlwTop = mInpDim.UpperAddFlangeWidthLengthValue - oProf.CorrosionAdditionWebLengthValue;
            addPltTop = mInpDim.UpperAddFlangeThicknessLengthValue - oProf.CorrosionAdditionFlangeLengthValue;

            // A top plate narrower than the profile's plate width is replaced by that plate width.
            // Its thickness becomes the plate brutto thickness minus the plate corrosion addition.
            if (addPlwTop < oProf.PlateTotalWidthLengthValue)
            {
                addPlwTop = oProf.PlateTotalWidthLengthValue;
                addPltTop = oProf.PlateBruttoThicknessLengthValue;
                addPltTop = addPltTop - oProf.CorrosionAdditionPlateLengthValue;
            }
            tWeb = mInpDim.WebThicknessLengthValue - oProf.CorrosionAdditionWebLengthValue;
            addPltBot = mInpDim.LowerAddFlangeThicknessLengthValue - oProf.CorrosionAdditionFlangeLengthValue;


            if (oProf.ProfileType != ProfileType.DoubleSkin && oProf.ProfileType != ProfileType.DoubleEffSkin)
            {
                addPlwBot = mInpDim.LowerAddFlangeWidthLengthValue - oProf.CorrosionAdditionWebLengthValue;
            }

            // The web height gains or loses half a corrosion addition at each end, depending on
            // whether a plate is present there. With height 300, plate addition 2 and flange
            // addition 2: both plates give 302, neither gives 298, and a top plate only gives 300.
            if (addPltTop < smallestThick)
            {
                hCprof = mInpDim.ProfileHeightLengthValue - oProf.CorrosionAdditionPlateLengthValue / 2.0;
                // Without a top plate, the top flange is exposed, so its thickness loses half the
                // plate plus half the flange addition.
                averageTTop = mInpDim.FlangeThicknessUpperLengthValue - (oProf.CorrosionAdditionPlateLengthValue / 2.0 +
                      oProf.CorrosionAdditionFlangeLengthValue / 2.0);
            }
            else
            {
                hCprof = mInpDim.ProfileHeightLengthValue + oProf.CorrosionAdditionFlangeLengthValue / 2.0;
            }

            if (addPltBot < smallestThick)
            {
                hCprof = hCprof - oProf.CorrosionAdditionFlangeLengthValue / 2.0;
                // Without a bottom plate, the bottom flange thickness loses the full flange
                // corrosion addition.
                averageTBot = mInpDim.FlangeThicknessLowerLengthValue - oProf.CorrosionAdditionFlangeLengthValue;
            }
            else
            {
                hCprof = hCprof + oProf.CorrosionAdditionFlangeLengthValue / 2.0;
            }

            // If the radius is greater than the corrosion addition, then reduce both according to corrosion.
            if (Math.Abs((double)noseRadi) > oProf.CorrosionAdditionFlangeLengthValue / 2.0)
            {
                noseRadi = noseRadi - oProf.CorrosionAdditionFlangeLengthValue / 2.0;
                if (addPltTop < smallestThick)
                {
                    // Only exposed sides (no plate) lose straight-nose height when the radius
                    // survives.
                    straightNoseTop = straightNoseTop - oProf.CorrosionAdditionPlateLengthValue / 2.0;
                }
                if (addPltBot < smallestThick)
                {
                    straightNoseBot = straightNoseBot - oProf.CorrosionAdditionFlangeLengthValue / 2.0;
                }
            }
            else
            {
                if (addPltTop < smallestThick)
                {
                    // With a radius of 0.5 and a plate addition of 2 on an exposed top, the
                    // straight nose shrinks by 2 − 0.5 = 1.5. With a top plate present, it shrinks
                    // by only 1 − 0.5 = 0.5.
                    straightNoseTop = straightNoseTop - (oProf.CorrosionAdditionPlateLengthValue - noseRadi);
                }
                else
                {
                    straightNoseTop = straightNoseTop - (oProf.CorrosionAdditionPlateLengthValue / 2.0 - noseRadi);
                }
                if (addPltBot < smallestThick)
                {
                    straightNoseBot = straightNoseBot - (oProf.CorrosionAdditionFlangeLengthValue - noseRadi);
                }
                else
                {
                    straightNoseBot = straightNoseBot - (oProf.CorrosionAdditionFlangeLengthValue / 2.0 - noseRadi);
                }
                noseRadi = 0.0;
            }
            // Existing inner fillets grow by a quarter of the flange plus web additions. With 2
            // and 2 that adds 1. Fillets at or below the threshold stay as given.
            if (innerRadiTop > smallestThick)
            {
                innerRadiTop = innerRadiTop + (oProf.CorrosionAdditionFlangeLengthValue + oProf.CorrosionAdditionWebLengthValue) / 4.0;
            }
            if (innerRadiBot > smallestThick)
            {
                innerRadiBot = innerRadiBot + (oProf.CorrosionAdditionFlangeLengthValue + oProf.CorrosionAdditionWebLengthValue) / 4.0;
            }

            if (tWeb < smallestThick)
            {
                cDimTop = cDimTop + tWeb;
                cDimBot = cDimBot + tWeb;
            }

            // Floor of zero for everything below, so corrosion deductions never produce negative
            // lengths for the section core or the outline.
            PfLengthValue smallestTeff = 0.0;
            if (tWeb < smallestTeff)
            {
                tWeb = smallestTeff;
            }
            if (addPltTop < smallestTeff)
            {
                addPltTop = smallestTeff;
            }
            if (addPltBot < smallestTeff)
            {
                addPltBot = smallestTeff;
            }
            if (addPlwTop < smallestTeff)
            {
                addPlwTop = smallestTeff;
            }
            if (addPlwBot < smallestTeff)
            {
                addPlwBot = smallestTeff;
            }
            if (hCprof < smallestTeff)
            {
                hCprof = smallestTeff;
            }
            if (noseRadi < smallestTeff)
            {
                noseRadi = smallestTeff;
            }
            // Outstands may go negative, but only as far as minus half the web. This keeps the
            // flange edge at tWeb/2 + cDim from crossing the centreline. The value is set through
            // ValueInMeter on the existing object.
            if (cDimTop < -tWeb / 2.0)
            {
                cDimTop.ValueInMeter = -tWeb.ValueInMeter / 2.0;
            }
            if (cDimBot < -tWeb / 2.0)
            {
                cDimBot.ValueInMeter = -tWeb.ValueInMeter / 2.0;
            }
            if (straightNoseTop < smallestTeff)
            {
                straightNoseTop = smallestTeff;
            }
            if (straightNoseBot < smallestTeff)
            {
                straightNoseBot = smallestTeff;
            }
            if (averageTTop < smallestTeff)
            {
                averageTTop = smallestTeff;
            }
            if (averageTBot < smallestTeff)
            {
                averageTBot = smallestTeff;
            }
        }

        /// <summary>
        /// Public entry for the outline. Passing null for oProp leaves the points unshifted, which
        /// CalculateIProfile relies on before properties exist.
        /// </summary>
        public static GeometryForPlot GetIProfilePlotPoints(StiffenerProfile oProf, DimensionsForIprofile mInpDim, PropertiesForInternalUse oProp)
        {
            double[] arrayX;
            double[] arrayY;
            double[] arrayZ = null;

            PfLengthValue hCprof; // height of web
            PfLengthValue tWeb; // thickness of web
            PfLengthValue cDimTop; // Flange width
            PfLengthValue straightNoseTop;
            PfLengthValue cDimBot;
            PfLengthValue straightNoseBot;
            PfLengthValue averageTTop;
            PfLengthValue averageTBot;
            PfLengthValue addPlwTop;
            PfLengthValue addPltTop;
            PfLengthValue addPlwBot;
            PfLengthValue addPltBot;
            PfLengthValue noseRadi; // radius on flange edges
            PfLengthValue innerRadiTop; // inner radius at web to flange connection
            PfLengthValue innerRadiBot;
            PfAngleValue neckAngle;
            PfLengthValue neutrAxis; // neutr axis intersect with x-axis (height)

            GetIprofileDimensions(oProf, mInpDim,
            out hCprof, out tWeb, out cDimTop, out straightNoseTop, out cDimBot, out straightNoseBot,
            out averageTTop, out averageTBot, out addPlwTop, out addPltTop, out addPlwBot, out addPltBot,
            out noseRadi, out innerRadiTop, out innerRadiBot, out neckAngle, out neutrAxis);

            // Neck angle stays typed, and the neutral-axis argument is the zero from
            // GetIprofileDimensions.
            IbeamPoints(out arrayX, out arrayY, (double)hCprof, (double)tWeb, (double)cDimTop, (double)cDimBot, (double)noseRadi,
                (double)innerRadiTop, (double)innerRadiBot, (double)addPlwTop, (double)addPltTop, (double)addPlwBot,
                (double)addPltBot, (double)straightNoseTop, (double)straightNoseBot, neckAngle, (double)neutrAxis);


            // Offsets stay zero when no properties are supplied.
            PfLengthValue xCOG = 0.0;
            PfLengthValue yCOG = 0.0;

            if (oProp != null)
            {
                // The section's Y and Z gravity-centre coordinates become the plot's x and y
                // offsets.
                xCOG.ValueInMeter = oProp.GravityCentreY.ValueInMeter;
                yCOG.ValueInMeter = oProp.GravityCentreZ.ValueInMeter;

                // If the product is double-skin, also move it to the middle of the plating (from middle flange)
                if (oProf.ProfileType == ProfileType.DoubleSkin || oProf.ProfileType == ProfileType.DoubleEffSkin)
                {
                    // Adds back the amount that GetIProfileResults subtracts from the
                    // gravity-centre height for double-skin profiles, on either calculation path.
                    yCOG = yCOG + (oProf.CorrosionAdditionFlangeLengthValue * 0.5 + addPltBot);
                }
            }

            // The raw coordinate arrays and offsets go to the converter by reference. There is no
            // z array, so null is passed.
            return new GeometryForPlot()
            {
                OuterCircumferencialPoints = MainCalculations.ConvertFromArraysToPlottingPoints(ref arrayX, ref arrayY, ref arrayZ, ref xCOG, ref yCOG)
            };
        }

        /// <summary>
        /// Method to generate the I-profile geometry points
        /// </summary>
        private static void IbeamPoints(out double[] xVals, out double[] yVals, double hWeb, double tWeb, double cDimTop, double cDimBot, double noseRadi, double innerRadiTop, double innerRadiBot, double wTop, double tTop, double wBot, double tBot, double straightNoseTop, double straightNoseBot, PfAngleValue neckAngle, double neutrAxis = 0.0)
        {
            // The right half is filled at indices 1 to 32, running clockwise from top centre down
            // to bottom centre. The mirror loop fills 33 to 57, and index 0 repeats index 1.
            // Points 1 to 7 all sit at top centre.
            xVals = new double[58];
            yVals = new double[58];

            // Top plates (clockwise)
            xVals[1] = 0.0;
            // Heights are measured from the underside of the bottom plate. The top of the top
            // plate is at tBot + tTop + hWeb.
            yVals[1] = tBot + tTop + hWeb - neutrAxis;
            xVals[2] = xVals[1];
            yVals[2] = yVals[1];
            xVals[3] = xVals[2];
            yVals[3] = yVals[2];
            xVals[4] = xVals[3];
            yVals[4] = yVals[3];
            xVals[5] = xVals[4];
            yVals[5] = yVals[4];
            xVals[6] = xVals[5];
            yVals[6] = yVals[5];
            xVals[7] = xVals[6];
            yVals[7] = yVals[6];

            // Points 8 to 11 trace the top plate's right end and underside, the flange tip, and
            // the bottom of the straight nose.
            xVals[8] = (wTop) / 2;
            yVals[8] = tBot + tTop + hWeb - neutrAxis;

            xVals[9] = (wTop) / 2;
            yVals[9] = tBot + hWeb - neutrAxis;

            xVals[10] = (tWeb) / 2 + cDimTop;
            yVals[10] = tBot + hWeb - neutrAxis;

            xVals[11] = (tWeb) / 2 + cDimTop;
            yVals[11] = tBot + hWeb - straightNoseTop - neutrAxis;

            // Angle part of top flange
            for (int j = 1; j <= 4; j++)
            {
                // Four points at indices 12 to 15 sweep the nose arc in thirds of (90° − neck
                // angle). With a neck angle of 0 that gives 0°, 30°, 60° and 90°. The first point
                // coincides with point 11.
                var beta = (Math.PI / 2.0 - neckAngle.ValueInRadians) * (j - 1) / (4.0 - 1);
                xVals[11 + j] = (tWeb) / 2 + cDimTop - noseRadi * (1.0 - Math.Cos(beta));
                yVals[11 + j] = tBot + hWeb - straightNoseTop - Math.Sin(beta) * noseRadi - neutrAxis;
            }

            // The following center of ellipses, cTop, can be calculated from the point xvals[15], yvals[15]
            var per = 1.0 - Math.Cos(Math.PI / 2.0 - neckAngle.ValueInRadians);
            // Carries the sloped flange underside from the last nose point inward along the neck
            // slope to the inner fillet, giving the fillet's reference height.
            var cTop = yVals[15] - Math.Tan(neckAngle.ValueInRadians) * (cDimTop - noseRadi * per - innerRadiTop * per);

            // Smooth transition between cylindrical web and top flange
            for (int k = 4 - 1; k >= 0; k--)
            {
                // k runs from 3 down to 0 and fills indices 16 to 19, so the arc ends at point 19
                // on the web face, where eta is 0.
                var eta = (Math.PI / 2.0 - neckAngle.ValueInRadians) * (k - 0) / (4 - 1);
                xVals[19 - k] = (tWeb) / 2 + innerRadiTop * (1.0 - Math.Cos(eta));
                yVals[19 - k] = cTop - innerRadiTop * (Math.Sin(Math.PI / 2.0 - neckAngle.ValueInRadians) - Math.Sin(eta));
            }

            // The following center of ellipses, cBot, can be calculated from the point xvals[24], yvals[24]
            var cBot = -neutrAxis + tBot + straightNoseBot + noseRadi * Math.Cos(neckAngle.ValueInRadians) +
                Math.Tan(neckAngle.ValueInRadians) * (cDimBot - noseRadi * per - innerRadiBot * per);
            // Indices 20 to 23 start at the web face and move out to the bottom fillet's end,
            // continuing the clockwise order.
            for (int k = 0; k <= 4 - 1; k++)
            {
                var eta = (Math.PI / 2.0 - neckAngle.ValueInRadians) * (k - 0) / (4 - 1);
                xVals[20 + k] = (tWeb) / 2 + innerRadiBot * (1.0 - Math.Cos(eta));
                yVals[20 + k] = cBot + innerRadiBot * (Math.Sin(Math.PI / 2.0 - neckAngle.ValueInRadians) - Math.Sin(eta));
            }

            // Angle part of bottom
            for (int j = 4; j >= 1; j--)
            {
                // l runs 24 to 27 while j counts down, so the nose arc ends at point 27. That
                // point coincides with point 28.
                int l = 28 - j;
                var beta = (Math.PI / 2.0 - neckAngle.ValueInRadians) * (j - 1) / (4.0 - 1);
                xVals[l] = (tWeb) / 2 + cDimBot - noseRadi * (1.0 - Math.Cos(beta));
                yVals[l] = tBot + straightNoseBot + Math.Sin(beta) * noseRadi - neutrAxis;
            }

            xVals[28] = (tWeb) / 2 + cDimBot;
            yVals[28] = tBot + straightNoseBot - neutrAxis;

            xVals[29] = (tWeb) / 2 + cDimBot;
            yVals[29] = tBot - neutrAxis;

            xVals[30] = (wBot) / 2;
            yVals[30] = tBot - neutrAxis;

            xVals[31] = (wBot) / 2;
            yVals[31] = 0 - neutrAxis;

            xVals[32] = 0.0;
            yVals[32] = 0 - neutrAxis;

            // Mirror in the Y-Axis the already created points
            for (int i = 7; i < 33 - 1; i++)
            {
                xVals[64 - i] = -xVals[i];
                yVals[64 - i] = yVals[i];
            }
            xVals[0] = xVals[1];
            yVals[0] = yVals[1];
        }

        /// <summary>
        /// Builds the section from parts whose heights are measured from the underside of the
        /// bottom plate and whose horizontal positions are measured from the web centreline. Each
        /// AddPlateToProfile or SubtractRadiCorner call updates area, centroid and inertias by
        /// reference, so the order of parts matters only where values are reset below.
        /// </summary>
        private static void SlopedFlangeISectProp(double hCprof, double tWeb, double cDimTop, double cDimBot, double noseRadius, double innerRadiusTop, double innerRadiusBot, double addPlwBot, double addPltBot, double addPlwTop, double addPltTop, double straightNoseTop, double straightNoseBot, PfAngleValue neckAngle, double averageTTop, double averageTBot, out PfAreaValue area, out PfLengthValue yna, out PfLengthValue zna, out PfInertiaValue inertiaIxx, out PfInertiaValue inertiaIyy, out PfInertiaValue inertiaIzz, out PfInertiaValue inertiaIyz, out PfSecModValue snaY, out PfSecModValue snaZ, out PfAreaValue shearAreaY, out PfAreaValue shearAreaZ, out PfLengthValue shearCenterY, out PfLengthValue shearCenterZ, out PfSecModValue wv)
        {
            // Starts with the web alone. Its centroid sits on the centreline at mid-web height
            // above the bottom plate.
            area = hCprof * tWeb;
            yna = 0.0;
            zna = addPltBot + hCprof / 2;
            // Provisional only. The modulus about the x axis is rebuilt from rectangles further
            // down.
            inertiaIxx = hCprof * Math.Pow(tWeb, 3.0) / 3;  // plywebs x
            inertiaIyy = tWeb * Math.Pow(hCprof, 3.0) / 12;
            inertiaIzz = hCprof * Math.Pow(tWeb, 3.0) / 12;
            inertiaIyz = 0.0;                            // Symmetric around y

            // Straight-nose rectangles, one on each side. Each has width cDim and is centred at
            // ±(tWeb + cDim)/2, which is the web face plus half the outstand.
            CommonCalculations.AddPlateToProfile(cDimTop, straightNoseTop, (tWeb + cDimTop) / 2, addPltBot + hCprof - straightNoseTop / 2, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, IsWeb: true, isCorner: false);
            CommonCalculations.AddPlateToProfile(cDimTop, straightNoseTop, -(tWeb + cDimTop) / 2, addPltBot + hCprof - straightNoseTop / 2, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, IsWeb: true, isCorner: false);

            CommonCalculations.AddPlateToProfile(cDimBot, straightNoseBot, (tWeb + cDimBot) / 2, addPltBot + straightNoseBot / 2, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, IsWeb: true, isCorner: false);
            CommonCalculations.AddPlateToProfile(cDimBot, straightNoseBot, -(tWeb + cDimBot) / 2, addPltBot + straightNoseBot / 2, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, IsWeb: true, isCorner: false);

            // Corners
            // Top

            CommonCalculations.SubtractRadiCorner(addPltBot + hCprof - straightNoseTop, noseRadius, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, Math.PI / 2.0 - neckAngle.ValueInRadians, addInstead: true, specialUnderBulbNose: true, upsideDown: false, yDist: tWeb / 2.0 + cDimTop - noseRadius, towardsLeft: true);
            CommonCalculations.SubtractRadiCorner(addPltBot + hCprof - straightNoseTop, noseRadius, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, Math.PI / 2.0 - neckAngle.ValueInRadians, addInstead: true, specialUnderBulbNose: true, upsideDown: false, yDist: -(tWeb / 2.0 + cDimTop - noseRadius), towardsLeft: false);

            // Vertical extent of the nose arc. At a neck angle of 0 it equals the nose radius.
            var nc = noseRadius * Math.Sin(Math.PI / 2.0 - neckAngle.ValueInRadians);

            CommonCalculations.SubtractRadiCorner(addPltBot + straightNoseBot + nc, noseRadius, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, Math.PI / 2.0 - neckAngle.ValueInRadians, addInstead: true, specialUnderBulbNose: true, upsideDown: true, yDist: tWeb / 2.0 + cDimBot - noseRadius, towardsLeft: true);
            CommonCalculations.SubtractRadiCorner(addPltBot + straightNoseBot + nc, noseRadius, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, Math.PI / 2.0 - neckAngle.ValueInRadians, addInstead: true, specialUnderBulbNose: true, upsideDown: true, yDist: -(tWeb / 2.0 + cDimBot - noseRadius), towardsLeft: false);

            var sina = Math.Sin(neckAngle.ValueInRadians);
            var cosa = Math.Cos(Math.PI / 2.0 - neckAngle.ValueInRadians);
            // Horizontal length of the sloped flange part between the nose arc and the inner
            // fillet. With an outstand of 95, a nose radius of 5, an inner radius of 10 and a neck
            // angle of 0, it is 95 − 5 − 10 = 80.
            var hTop = (cDimTop) - (noseRadius - noseRadius * cosa) - (innerRadiusTop - innerRadiusTop * cosa);

            var ltx = nc + hTop * Math.Tan(neckAngle.ValueInRadians);
            // The sloped part is represented as a rectangle of its average thickness, taken
            // between the nose end (nc) and the fillet end (ltx).
            var av_ltx = (nc + ltx) / 2.0;
            var vym = addPltBot + hCprof - straightNoseTop - av_ltx / 2.0;

            CommonCalculations.AddPlateToProfile(hTop, av_ltx, (tWeb + hTop) / 2.0 + innerRadiusTop * (1.0 - cosa), vym, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, IsWeb: true, isCorner: false);
            CommonCalculations.AddPlateToProfile(hTop, av_ltx, -((tWeb + hTop) / 2.0 + innerRadiusTop * (1.0 - cosa)), vym, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, IsWeb: true, isCorner: false);

            // Bottom
            var hBot = (cDimBot) - (noseRadius - noseRadius * cosa) - (innerRadiusBot - innerRadiusBot * cosa);
            var lbx = nc + hBot * Math.Tan(neckAngle.ValueInRadians);
            var av_lbx = (nc + lbx) / 2.0;
            var vyx = addPltBot + straightNoseBot + av_lbx / 2.0;

            CommonCalculations.AddPlateToProfile(hBot, av_lbx, (tWeb + hBot) / 2.0 + innerRadiusBot * (1.0 - cosa), vyx, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, IsWeb: true, isCorner: false);
            CommonCalculations.AddPlateToProfile(hBot, av_lbx, -((tWeb + hBot) / 2.0 + innerRadiusBot * (1.0 - cosa)), vyx, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, IsWeb: true, isCorner: false);

            // Top
            vym = addPltBot + hCprof - straightNoseTop - ltx - innerRadiusTop * Math.Sin(Math.PI / 2.0 - neckAngle.ValueInRadians);

            CommonCalculations.SubtractRadiCorner(vym, innerRadiusTop, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, Math.PI / 2.0 - neckAngle.ValueInRadians, addInstead: true, specialUnderBulbNose: false, upsideDown: false, yDist: tWeb / 2.0 + innerRadiusTop, towardsLeft: false);
            CommonCalculations.SubtractRadiCorner(vym, innerRadiusTop, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, Math.PI / 2.0 - neckAngle.ValueInRadians, addInstead: true, specialUnderBulbNose: false, upsideDown: false, yDist: -(tWeb / 2.0 + innerRadiusTop), towardsLeft: true);

            // Bottom
            vyx = addPltBot + straightNoseBot + lbx;

            CommonCalculations.SubtractRadiCorner(vyx, innerRadiusBot, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, Math.PI / 2.0 - neckAngle.ValueInRadians, addInstead: true, specialUnderBulbNose: false, upsideDown: true, yDist: tWeb / 2.0 + innerRadiusBot, towardsLeft: false);
            CommonCalculations.SubtractRadiCorner(vyx, innerRadiusBot, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, Math.PI / 2.0 - neckAngle.ValueInRadians, addInstead: true, specialUnderBulbNose: false, upsideDown: true, yDist: -(tWeb / 2.0 + innerRadiusBot), towardsLeft: true);

            // Inner rings, top

            hTop = innerRadiusTop * (1.0 - cosa);
            vym = addPltBot + hCprof - straightNoseTop - ltx / 2.0;

            CommonCalculations.AddPlateToProfile(hTop, ltx, (tWeb + hTop) / 2.0, vym, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, IsWeb: true, isCorner: false);
            CommonCalculations.AddPlateToProfile(hTop, ltx, -(tWeb + hTop) / 2.0, vym, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, IsWeb: true, isCorner: false);

            // Bottom
            hBot = innerRadiusBot * (1.0 - cosa);
            vyx = addPltBot + straightNoseBot + lbx / 2.0;
            CommonCalculations.AddPlateToProfile(hBot, lbx, (tWeb + hBot) / 2.0, vyx, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, IsWeb: true, isCorner: false);
            CommonCalculations.AddPlateToProfile(hBot, lbx, -(tWeb + hBot) / 2.0, vyx, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, IsWeb: true, isCorner: false);

            //Inertias
            var fromHeigth = straightNoseTop + (ltx + nc) / 2;
            var fromFooting = straightNoseBot + (lbx + nc) / 2;

            // Replaces every earlier contribution to inertiaIxx with the sum of three rectangles:
            // web, top flange and bottom flange. The plate and corner additions that follow then
            // add to this.
            inertiaIxx = PropertiesForBulb.IvRectangle(hCprof - fromFooting - fromHeigth, tWeb);   // plywebs
            inertiaIxx = inertiaIxx + PropertiesForBulb.IvRectangle(2.0 * (cDimTop) + tWeb, fromHeigth); // top flange
            inertiaIxx = inertiaIxx + PropertiesForBulb.IvRectangle(2.0 * (cDimBot) + tWeb, fromFooting);


            // Reset after all the symmetric part additions, so any residual from them is
            // discarded.
            inertiaIyz = 0.0; // Symmetric around vertical axis

            //Attched Plates
            CommonCalculations.AddPlateToProfile(addPlwBot, addPltBot, 0.0, addPltBot / 2.0, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, IsWeb: true, isCorner: false);
            CommonCalculations.AddPlateToProfile(addPlwTop, addPltTop, 0.0, addPltBot + hCprof + addPltTop / 2.0, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, IsWeb: true, isCorner: false);

            // Corners on plates
            // Top
            inertiaIxx = inertiaIxx + CommonCalculations.IbeamCornerEffectForIxx(straightNoseTop + ltx + addPltTop, tWeb, innerRadiusTop);

            // Bottom
            inertiaIxx = inertiaIxx + CommonCalculations.IbeamCornerEffectForIxx(straightNoseBot + lbx + addPltBot, tWeb, innerRadiusBot);

            // topv is where the bottom fillet meets the web, and downv is where the top fillet
            // meets it. Together they bound the plain web zone used to locate zna.
            var topv = addPltBot + straightNoseBot + lbx + innerRadiusBot * sina;

            var downv = addPltBot + hCprof - straightNoseTop - ltx - innerRadiusTop * sina;

            // Width of the section at the neutral axis, used in the shear-area formula. It starts
            // as the web thickness and changes with the zone zna falls in.
            var wTemp = tWeb;

            // Shear areas attached plates modified
            PfSecModValue snaFlange = new PfSecModValue(0.0);
            // Check if center of moment of inertia Ixx is between the semi plate and must be calculated individually
            if (zna >= topv && zna <= downv)
            {
                // zna  Lies in the web area
                snaY = Math.Pow(zna - addPltBot, 2) * tWeb / 2.0 + addPlwBot * addPltBot *
                        ((zna - addPltBot / 2.0)) + (cDimBot * averageTBot + cDimBot * averageTBot) * (zna - addPltBot - averageTBot / 2.0);
            }
            else if (zna > downv)
            {
                // zna  Lies in the top skin area            
                // Hvis plate
                snaY = Math.Pow(hCprof, 2) * tWeb / 2.0 + addPlwBot * addPltBot *
                    ((zna - addPltBot / 2.0)) + 2.0 * cDimBot * averageTBot * (zna - addPltBot - averageTBot / 2.0);
                // Det samme som over for hele "T"-tversnitt (web+flangene med tykkelse av nose) eller hvis "T"

                wTemp = 2.0 * cDimBot + tWeb;
                var dTopSkin = zna - hCprof - addPltBot;
                if (dTopSkin > 0)
                {
                    snaY = snaY + addPlwTop * dTopSkin * (zna - dTopSkin / 2.0);
                    wTemp = addPlwTop;
                }

                // Shear area due to flange
                snaFlange = addPltBot * addPlwBot * (averageTBot + addPltBot * 0.5) + averageTBot * (cDimBot +
                        cDimBot + tWeb) * (averageTBot / 2.0);
            }
            else
            {
                // Below the web zone, zna lies either inside the bottom plate or inside the bottom
                // flange. The flange case uses the full flange width, 2·cDimBot + tWeb.
                wTemp = addPlwBot;
                // Det samme som over for hele "T"-tversnitt (web+flangene med tykkelse av nose) + nedre topele

                if (zna < addPltBot)
                {
                    snaY = addPlwBot * zna * (zna / 2.0);
                }
                else
                {
                    wTemp = cDimBot * 2.0 + tWeb;

                    var dBotSkin = (zna) - (addPltBot) ;
                    snaY = addPlwBot * addPltBot * (zna - addPltBot / 2.0) + (cDimBot * 2.0 + tWeb) * dBotSkin * (zna - addPltBot - dBotSkin / 2.0);

                }
                // Shear area due to flange
                snaFlange = addPltTop * addPlwTop * (averageTTop + addPltTop * 0.5) + averageTTop * (cDimTop +
                        cDimTop + tWeb) * (averageTTop / 2.0);
            }

            // The shear area is inertia × width / first moment. A flange moment can lower it
            // further, because the smaller result wins. Without a positive moment it falls back to
            // two thirds of the area, so an area of 60 gives 40.
            if (snaY > 0)
            {
                // Calculate shear areas (Norsok method 7.6.2.2)
                shearAreaZ = inertiaIyy * wTemp / snaY;
                if (snaFlange > 0)
                {
                    var shearAreaMaxTemp = inertiaIyy * tWeb / (snaFlange);
                    if (shearAreaMaxTemp < shearAreaZ)
                    {
                        shearAreaZ = shearAreaMaxTemp;
                    }
                }
            }
            else
            {
                shearAreaZ = 2.0 / 3.0 * area;
            }

            // Without plates
            var TminMaxLR = Math.Max(Math.Min(tWeb, hCprof), Math.Max(Math.Min(addPltBot, addPlwBot), Math.Max(Math.Min(addPltTop, addPlwTop), Math.Max(Math.Min(averageTTop, 2.0 * cDimTop), Math.Min(averageTBot, 2.0 * cDimBot)))));

            // Guards against division by zero when every part has zero size, leaving wv at zero.
            if (TminMaxLR > 0)
            {
                wv = inertiaIxx / TminMaxLR;
            }
            else
            {
                wv = 0.0;
            }
            // Shear area z
            // Top
            var halfWidthTop = addPlwTop / 2.0;
            // ltx and lbx are reused here as quarter widths: the lever arm of each half plate's
            // centroid from the centreline.
            ltx = halfWidthTop / 2.0;

            //Bottom
            var halfWidthBot = addPlwBot / 2.0;
            lbx = halfWidthBot / 2.0;

            // Y-axis static moment with attached
            snaZ = addPltTop * halfWidthTop * ltx + addPltBot * halfWidthBot * lbx;

            // Shear area z (Norsok)
            // Hvis plate
            snaZ = snaZ + (cDimBot + tWeb * 0.5) * averageTBot * (cDimBot + tWeb * 0.5) * 0.5;
            snaZ = snaZ + (cDimTop + tWeb * 0.5) * averageTTop * (cDimTop + tWeb * 0.5) * 0.5;

            // From peak
            double snaMaxShear = snaZ + hCprof * Math.Pow(tWeb / 2.0, 2.0) / 2.0;

            if (snaZ > 0)
            {
                // Calculate shear areas (DVS Norsok method 7.6.2.3) 
                var ashY = inertiaIzz * (averageTBot + addPltBot + addPltTop + averageTTop) / snaZ;
                var ashY2 = inertiaIzz * (hCprof + addPltBot + addPltTop) / snaMaxShear;
                shearAreaY = Math.Min(ashY, ashY2);
            }
            else
            {
                shearAreaY = 2.0 / 3.0 * area;
            }

            // Shear center Z
            shearCenterZ = 0.0;

            try
            {
                // Each flange group counts its plate plus a single outstand times the average
                // flange thickness.
                var areaFb = addPltBot * addPlwBot + cDimBot * averageTBot;

                var areaTf = addPltTop * addPlwTop + cDimTop * averageTTop;

                if (areaFb > 0 && areaTf > 0)
                {

                    // The four lever arms are signed relative to zna. Bottom parts enter the
                    // average with a minus sign.
                    var yf = addPltBot + hCprof - averageTTop / 2.0 - (zna);

                    var yFb = zna - addPltBot - averageTBot / 2.0;
                    var yTf = (addPltBot + hCprof + addPltTop / 2.0) - (zna);
                    var yFf = (zna) - (addPltBot / 2.0);
                    // The weights are thickness × width³ / 3 for each flange and plate, so wide
                    // parts dominate the shear-centre position.
                    var zf = averageTTop * (Math.Pow((2.0 * cDimTop + tWeb), 3.0) / 3.0);
                    var zFb = averageTBot * (Math.Pow((2.0 * cDimBot + tWeb), 3.0) / 3.0);
                    var zTf = addPltTop * (Math.Pow((addPlwTop), 3.0) / 3.0);
                    var zFf = addPltBot * (Math.Pow((addPlwBot), 3.0) / 3.0);
                    var sumz = zf + zFb + zTf + zFf;
                    // Below this sum, all weights are treated as zero, which avoids dividing by a
                    // near-zero value.
                    if (sumz > 1.0e-12)
                    {
                        shearCenterZ = (zf * yf - zFb * yFb + zTf * yTf - zFf * yFf) / sumz;
                    }
                    else
                    {
                        shearCenterZ = 0.0;
                    }
                }
                else if (areaFb > 0)
                {

                    // Only the bottom group has area, so the shear centre is taken at mid-depth of
                    // the bottom plate plus flange, measured from zna.
                    shearCenterZ = 0.5 * (addPltBot + averageTBot) - (zna);
                }
                else if (areaTf > 0)
                {

                    // Only the top group has area, so the same rule is applied at the top of the
                    // section.
                    shearCenterZ = addPltBot + hCprof + 0.5 * (addPltTop - averageTTop) - (zna);
                }
            }
            catch
            {
                shearCenterZ = 0.0;
            }

            // Shear center Y
            shearCenterY = 0.0;
        }

        #endregion Methods
    }
}
