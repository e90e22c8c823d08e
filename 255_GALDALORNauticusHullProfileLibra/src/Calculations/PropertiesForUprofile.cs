/*
 * Computes section properties and plot outlines for a U-shaped stiffener made from one bent sheet
 * with sloping webs and rounded corners, optionally closed by an attached plate. CalculateUProfile
 * is the entry point, and there are two ways through it. The formula path calls
 * GetUProfileResults, which calls UProfileSectProp and the first-moment and shear-centre helpers,
 * and then builds plot points shifted by the resulting centroid. The circumferential path builds
 * the geometry first, lets CircumferenceCalc derive the properties from it, and then rebuilds the
 * geometry. Both paths start from GetDimensionsForUProfile, which returns corrosion-reduced net
 * dimensions. A plate exists when plate width times thickness is positive, and that choice
 * switches between the open and closed formulas and point sets throughout.
 */
using System;
using System.ComponentModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    /// <summary>
    /// Calculation class for U-Profile
    /// </summary>
    internal static class PropertiesForUprofile
    {
        #region Public Methods

        /// <summary>
        /// Calculate the properties of a U profile. OBS: U-profile is meant to be a beam, not a trough
        /// </summary>
        /// <param name="stiffProf">Stiffening element to calculate properties for</param>
        /// <param name="calcOpt">Calculation optimization method to use </param>
        internal static PropertiesForInternalUse CalculateUProfile(StiffenerProfile stiffProf, CalculationOptions calcOpt)
        {
            // Any exception while reading or casting Dimension, or a dimension object of another
            // type, makes the method return null instead of properties.
            DimensionsForUProfile inputDim;
            try
            {
                inputDim = stiffProf.Dimension as DimensionsForUProfile;
                if (inputDim == null) { return null; }
            }
            catch (Exception)
            {
                return null;
            }

            PropertiesForInternalUse oProp;

            // Default and UseStandardCode share the formula path; an enum value not listed here
            // throws.
            switch (calcOpt)
            {
                case CalculationOptions.Default:
                case CalculationOptions.UseStandardCode:
                    // Properties are computed before the geometry because the plot points are
                    // offset by the centroid taken from oProp.
                    oProp = GetUProfileResults(stiffProf, inputDim);                                  // Calculation on dimensions
                    stiffProf.Geometry = GetUProfilePlotPoints(stiffProf, inputDim, oProp);          // Geometry Points calculated
                    break;
                case CalculationOptions.UseCircureferentialCode:
                    // The first geometry uses null properties, so its points carry zero offsets;
                    // it must be stored on stiffProf before BasicResults reads it.
                    stiffProf.Geometry = GetUProfilePlotPoints(stiffProf, inputDim, null);           // Geometry Points calculated
                    oProp = CircumferenceCalc.BasicResults(stiffProf);                               // Calculation on dimensions
                    // Rebuilding with the properties from the first outline applies the centroid
                    // offsets; GetCoordinatesFromGeometry then reads coordinates from this second
                    // geometry.
                    stiffProf.Geometry = GetUProfilePlotPoints(stiffProf, inputDim, oProp);          // Geometry Points re-calculated with neutral axis position
                    oProp.GetCoordinatesFromGeometry();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("calcOpt");
            }
            // check effective widths consistency
            CommonCalculations.CheckEffectiveWidths(stiffProf, ref oProp);
            // oProp went to CheckEffectiveWidths by ref, so the value returned is whatever that
            // check leaves in it.
            return oProp;
        }

        #endregion // Public Methods

        #region Private Methods

        #region Calculation of Properties

        /// <summary>
        /// Get the dimensions for the calculations of profile geometric points and section properties
        /// - Corrects in mm and include cut-outs
        /// </summary>
        /// <param name="oProf">original profile</param>
        /// <param name="mInpDim">additional Dimensions</param>
        /// <param name="plateB">plate width in m</param>
        /// <param name="plateT">plate thickness in m</param>
        /// <param name="totH">In the adjustment of the total height, only the material part of the flange thickness tTop is adjusted. The above assumption implies that the plate thickness is assumed as bruttoPlateThckness+0.5*corrosion</param>
        /// <param name="totW">total width in m</param>
        /// <param name="wTop">flange left width</param>
        /// <param name="tTop">top flange thickness = flange thickness in true profile taking into account cutouts</param>
        /// <param name="hWeb">web height in m true profile taking into account cutouts</param>
        /// <param name="tWeb">web thickness in m true profile taking into account cutouts</param>
        /// <param name="wBot">inside width of the true profile taking into account cutouts</param>
        /// <param name="tBot">bottom thickness in m</param>
        /// <param name="webAngle">Web angle in rad </param>
        /// <param name="wInn">inside width of the profile taking into account cutouts</param>
        /// <param name="outR">external radius</param>
        /// <param name="innR">inner radius</param>

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static void GetDimensionsForUProfile(StiffenerProfile oProf, DimensionsForUProfile mInpDim, out PfLengthValue plateB, out PfLengthValue plateT, out PfLengthValue totH, out PfLengthValue totW, out PfLengthValue wTop, out PfLengthValue tTop, out PfLengthValue hWeb, out PfLengthValue tWeb, out PfLengthValue wBot, out PfLengthValue tBot, out PfAngleValue webAngle, out PfLengthValue wInn, out PfLengthValue outR, out PfLengthValue innR)
        {
            // Top and bottom thickness both start from the single sheet Thickness value, and
            // corrosion reductions are applied afterwards.
            totH = mInpDim.ProfileHeightLengthValue;
            totW = mInpDim.FlangeWidthLengthValue;
            wTop = mInpDim.UpperWidthLengthValue;
            tTop = mInpDim.ThicknessLengthValue;
            hWeb = mInpDim.WebHeightLengthValue;
            tWeb = mInpDim.WebThicknessLengthValue;
            tBot = mInpDim.ThicknessLengthValue;
            outR = mInpDim.OutsideCornerRadiusLengthValue;
            // The inner radius is the outer radius less the sheet thickness, floored at zero; for
            // example outR 0.020 and t 0.012 give innR 0.008, while outR 0.005 gives 0.
            innR = outR - tBot;
            if (innR < 0) { innR = 0.0; }
            // The web takes the sheet thickness, so WebThicknessLengthValue has no effect on the
            // results.
            tWeb = tBot;

            // Plate values come from millimetre properties divided by 1000, matching the metre
            // lengths documented for the other outputs.
            plateB = oProf.PlateTotalWidthInMillimeter / 1000.0;                                                 // Plate width
            plateT = (oProf.PlateBruttoThicknessInMilliMeter - oProf.CorrosionAdditionPlateInMilliMeter) / 1000.0; // Plate true thickness
            // With no plate, the whole flange corrosion addition is taken off the height; with a
            // plate, half the flange addition is removed and half the plate addition added, e.g.
            // totH 0.3, flange 0.002, plate 0.003 gives 0.3005.
            if (plateB * plateT <= 0) { totH -= oProf.CorrosionAdditionFlangeLengthValue; }                      // If no plate
            else
            {
                totH -= 0.5 * oProf.CorrosionAdditionFlangeLengthValue;
                totH += 0.5 * oProf.CorrosionAdditionPlateLengthValue;
            }
            // Web and bottom are reduced by the web addition and the top by the flange addition,
            // so tWeb and tBot stay equal.
            tWeb -= oProf.CorrosionAdditionWebLengthValue;                                             // True thickness of the web
            tTop -= oProf.CorrosionAdditionFlangeLengthValue;                                          // Top flange thickness
            tBot -= oProf.CorrosionAdditionWebLengthValue;                                             // Bottom flange thickness

            // Radii at or below this tolerance count as sharp corners and are not shifted by
            // corrosion.
            PfLengthValue minR = (PfLengthValue)0.000001;                                                              // Minimum thickness tolerance

            // Corrosion moves the outer radius in and the inner radius out by the same half
            // addition, so their mean, used later as the mid-wall radius, is unchanged.
            if (Math.Abs(outR) > minR) { outR -= (oProf.CorrosionAdditionFlangeLengthValue) / 2.0; }   // Outside corner radius
            if (Math.Abs(innR) > minR) { innR += (oProf.CorrosionAdditionFlangeLengthValue) / 2.0; }   // Inside corner radius

            // Null for not valid values
            if (totH < 0) { totH = 0.0; }                                                              // Total height
            // innR needs no floor here; it was floored when derived and has only grown since.
            if (wTop < 0) { wTop = 0.0; }                                                              // Top (upper) width
            if (tWeb < 0) { tWeb = 0.0; }                                                              // Web thickness
            if (tTop < 0) { tTop = 0.0; }                                                              // Top flange thickness
            if (tBot < 0) { tBot = 0.0; }                                                              // Bottom flange thickness
            if (outR < 0) { outR = 0.0; }                                                              // Outside corner radius

            // The web slope comes from the raw, uncorroded widths: atan(0.5·(upper −
            // lower)/height). For example upper 0.4, lower 0.2 and height 0.3 give about 0.3217
            // rad (18.43°). A zero height leaves the angle at 0 and avoids the division.
            webAngle = 0.0;
            if (mInpDim.ProfileHeightLengthValue > 0)
            {
                webAngle.ValueInRadians = (Math.Atan(0.5 * (mInpDim.UpperWidthLengthValue - mInpDim.LowerWidthLengthValue) / mInpDim.ProfileHeightLengthValue));
            }
            // Half of the corner's turning angle (90° minus web angle); 18.43° gives 35.78°, and a
            // vertical web gives 45°.
            double bendAngle = (Math.PI / 2 - webAngle.ValueInRadians) / 2.0;         // Bended angle of corner

            // The flat bottom width is the lower width less each outer corner's tangent length.
            // For a vertical web tan(45°) is 1, so both formulas agree; for example lower 0.2 and
            // outR 0.02 give 0.16.
            double lowerWidthInmm = mInpDim.LowerWidthLengthValue - outR - outR;
            if (Math.Abs(webAngle) + Math.Abs(outR) > 0)
            {
                lowerWidthInmm = mInpDim.LowerWidthLengthValue - 2.0 * outR * Math.Tan(bendAngle);
            }
            wBot = lowerWidthInmm;  // Bottom width

            // Each side loses one wall thickness plus one inner radius, scaled by tan(bendAngle)
            // for sloped webs; since tWeb equals tBot here, the vertical case matches the sloped
            // formula at 45°.
            double innerWidthInmm = mInpDim.LowerWidthLengthValue - tWeb - tWeb - innR - innR;
            if (Math.Abs(webAngle) > 0)
            {
                innerWidthInmm = mInpDim.LowerWidthLengthValue - 2.0 * (tBot * Math.Tan(bendAngle) + innR * Math.Tan(bendAngle));
            }
            wInn = innerWidthInmm;  // Inner (interior) bottom width
        }

        #endregion Calculation of Properties

        #region Plot Points

        /// <summary>
        /// Calculate points for the U shape
        /// </summary>
        /// <param name="oProf">stiffening element</param>
        /// <param name="mInpDim">additional input dimensions</param>
        /// <param name="oProp">profile properties (if available)</param>
        private static GeometryForPlot GetUProfilePlotPoints(StiffenerProfile oProf, DimensionsForUProfile mInpDim, PropertiesForInternalUse oProp)
        {
            // The net dimensions are recomputed here from the same inputs as the properties path,
            // so the outline and the properties use identical values.
            GetDimensionsForUProfile(oProf, mInpDim, out PfLengthValue plateB, out PfLengthValue plateT, out PfLengthValue totH, out PfLengthValue totW, out PfLengthValue wTop, out PfLengthValue tTop, out PfLengthValue hWeb, out PfLengthValue tWeb, out PfLengthValue wBot, out PfLengthValue tBot, out PfAngleValue webAngle, out PfLengthValue wInn, out PfLengthValue outR, out PfLengthValue innR);

            // With oProp null the offsets stay zero; otherwise GravityCentreY and GravityCentreZ
            // are handed to the converter as its two offset arguments.
            PfLengthValue neutrAxis = 0;    // If not value assumed
            PfLengthValue shearCentreZ = 0; // If not value assumed
            if (oProp != null)
            {
                neutrAxis = oProp.GravityCentreY;
                shearCentreZ = oProp.GravityCentreZ;
            }

            double[] xVals, yVals;
            double[] zVals = null;
            double[] xInnValues = null;
            double[] yInnValues = null;
            // The arrays are built with zero offset; centroid offsets are supplied only through
            // the converter call.
            PfLengthValue plotOffset = 0;

            // Closed basis
            if (plateB * plateT <= 0)
            {
                // With no plate there is a single open outline; with a plate there is an outer
                // outline running over the plate plus a separate inner cavity outline.
                OpenUProfilePoints(out xVals, out yVals, totH, wTop, wBot, wInn, tTop, tBot, tWeb, outR, innR, webAngle, plotOffset);
            }
            else
            {
                ClosedUProfilePoints(out xVals, out yVals, out xInnValues, out yInnValues, totH, wTop, wBot, wInn, tTop, tBot, tWeb, outR, innR, webAngle, plateB, plateT, plotOffset);
            }
            GeometryForPlot oPlPoints = new GeometryForPlot
            {
                OuterCircumferencialPoints = MainCalculations.ConvertFromArraysToPlottingPoints(ref xVals, ref yVals, ref zVals, ref neutrAxis, ref shearCentreZ)
            };
            // Only the plate case fills the inner arrays; otherwise InnerCircumferencialPoints is
            // left unassigned.
            if (plateT * plateB > 0)
            {
                oPlPoints.InnerCircumferencialPoints = MainCalculations.ConvertFromArraysToPlottingPoints(ref xInnValues, ref yInnValues, ref zVals, ref neutrAxis, ref shearCentreZ);
            }
            return oPlPoints;
        }

        /// <summary>
        /// Calculate the geometry points for an open U-profile
        /// </summary>
        private static void OpenUProfilePoints(out double[] xVals, out double[] yVals, PfLengthValue hDim, PfLengthValue wTop, PfLengthValue wBot, PfLengthValue wInn, PfLengthValue tTop, PfLengthValue tBot, PfLengthValue tWeb, PfLengthValue outR, PfLengthValue innR, PfAngleValue webAngle, PfLengthValue neutrAxis)
        {
            // Twenty-two points trace the section: bottom centre, four outer-corner arc points,
            // top outside and top inside of the right web, four inner-corner points, then a
            // mirrored left half and a closing copy of point 0. The bottom sits at −hDim and the
            // top edge at 0.
            xVals = new double[22];
            yVals = new double[22];

            xVals[0] = 0.0;
            yVals[0] = -hDim - neutrAxis;

            double xValue;
            double yValue;
            double cornerAngle;

            // [1]-[4] 1st corner
            for (int i = 0; i <= 3; i++)
            {
                // The corner is swept in thirds of the turning angle. For a vertical web with outR
                // 0.02, the angles are 0°, 30°, 60° and 90°, and x grows by 0, 0.01, 0.0173 and
                // 0.02 beyond wBot/2.
                cornerAngle = (Math.PI / 2 - webAngle.ValueInRadians) * i / 3.0;
                xValue = wBot / 2.0 + outR * Math.Sin(cornerAngle);
                yValue = -hDim + outR * (1.0 - Math.Cos(cornerAngle)) - neutrAxis;
                xVals[1 + i] = xValue;
                yVals[1 + i] = yValue;
            }

            xVals[5] = 0.5 * wTop;
            yVals[5] = -neutrAxis;

            // Measured horizontally, a sloped web of normal thickness tWeb is tWeb/cos(angle)
            // wide; the guard falls back to 1 if the cosine is not positive.
            double angleFactor = Math.Cos(webAngle);
            if (Math.Abs(angleFactor) <= 0) { angleFactor = 1.0; }

            xVals[6] = 0.5 * wTop - tWeb / angleFactor;
            yVals[6] = -neutrAxis;

            // [10]-[7] 1st inside corner
            double innerCornderAngle = Math.PI / 2 - webAngle.ValueInRadians;
            double iy = wInn / 2.0;
            for (int i = 0; i <= 3; i++)
            {
                cornerAngle = innerCornderAngle * i / 3.0;
                xValue = iy + innR * Math.Sin(cornerAngle);
                yValue = -hDim + tBot + innR * (1.0 - Math.Cos(cornerAngle)) - neutrAxis;
                xVals[10 - i] = xValue;
                yVals[10 - i] = yValue;
            }

            // Mirrors points 10…1 into 11…20 with x negated; point 0 lies on the axis and is not
            // repeated before the closing point.
            for (int i = 1; i <= 10; i++)
            {
                xVals[10 + i] = -xVals[11 - i];
                yVals[10 + i] = yVals[11 - i];
            }
            xVals[21] = xVals[0];
            yVals[21] = yVals[0];
        }

        /// <summary>
        /// Create the geometry points of a closed U-profile
        /// </summary>
        private static void ClosedUProfilePoints(out double[] xValues, out double[] yValues, out double[] xInnValues, out double[] yInnValues, PfLengthValue hDim, PfLengthValue wTop, PfLengthValue wBot, PfLengthValue wInn, PfLengthValue tTop, PfLengthValue tBot, PfLengthValue tWeb, PfLengthValue outR, PfLengthValue innR, PfAngleValue webAngle, PfLengthValue plateB, PfLengthValue plateT, PfLengthValue neutralAxis)
        {
            // The outer outline has 16 points: bottom centre, right outer corner, top of web, the
            // plate's lower and upper edge at plateB/2, the mirrored half, and a closing copy. The
            // cavity outline has 13 points.
            xValues = new double[16];
            yValues = new double[16];

            xInnValues = new double[13];
            yInnValues = new double[13];

            const int _initialIndex = 0;
            xValues[_initialIndex] = 0.0;       // Initial plot geometry vales, no relation to initial index
            yValues[_initialIndex] = -hDim - neutralAxis;

            // Unlike in GetDimensionsForUProfile, bendAngle here is the full turning angle of the
            // corner, not half of it.
            double bendAngle = (Math.PI / 2 - webAngle.ValueInRadians);
            double xValue;
            double yValue;
            double cornerAngle;
            double angleFactor;
            for (int i = 0; i <= 3; i++)
            {
                cornerAngle = bendAngle * i / 3.0;
                xValue = wBot / 2.0 + outR * Math.Sin(cornerAngle);
                yValue = -hDim + outR * (1.0 - Math.Cos(cornerAngle)) - neutralAxis;
                xValues[1 + i] = xValue;
                yValues[1 + i] = yValue;
            }

            xValues[5] = 0.5 * wTop;
            yValues[5] = -neutralAxis;

            // The plate lies on top of the profile, from y 0 up to plateT before the offset is
            // applied.
            xValues[6] = plateB / 2.0;
            yValues[6] = -neutralAxis;

            xValues[7] = xValues[6];
            yValues[7] = plateT - neutralAxis;

            // Mirrors points 7…1 into 8…14 with x negated, so the outline crosses the plate top to
            // the left edge and returns down the left web.
            for (int i = 1; i <= 7; i++)
            {
                xValues[7 + i] = -xValues[8 - i];
                yValues[7 + i] = yValues[8 - i];
            }

            xValues[7 + 8] = xValues[0];
            yValues[7 + 8] = yValues[0];

            // Inner plates
            xInnValues[0] = 0;
            // The cavity outline starts on the inner bottom surface, one net bottom thickness
            // above −hDim.
            yInnValues[0] = -hDim + tBot- neutralAxis;
            xInnValues[1] = -wInn / 2.0;
            yInnValues[1] = -hDim + tBot - neutralAxis;
            // 1st inside corner
            for (int i = 0; i <= 3; i++)
            {
                // The inner corner uses the same full turning angle and sweeps in thirds from the
                // inner flat-width edge wInn/2.
                cornerAngle = bendAngle * i / 3.0;
                xValue = wInn / 2.0 + innR * Math.Sin(cornerAngle);
                yValue = -hDim + tBot + innR * (1.0 - Math.Cos(cornerAngle)) - neutralAxis;
                xInnValues[2 + i] = xValue;
                yInnValues[2 + i] = yValue;
            }
            angleFactor = Math.Cos(webAngle);
            if (Math.Abs(angleFactor) <= 0) { angleFactor = 1.0; }
            // The top of the cavity is the inside face of the web, one horizontal web width in
            // from wTop/2.
            xInnValues[6] = 0.5 * wTop - tWeb / angleFactor;
            yInnValues[6] = -neutralAxis;

            // Inside corner
            for (int i = 1; i <= 6; i++)
            {
                // Mirrors cavity points 6…1 into 7…12 with x negated.
                xInnValues[6 + i] = -xInnValues[7 - i];
                yInnValues[6 + i] = yInnValues[7 - i];
            }

            xInnValues[0] = xInnValues[1];
            yInnValues[0] = yInnValues[1];
        }

        #endregion Plot Points

        /// <summary>
        /// Beam code properties. Input in ProfileFastUnits, and automatic conversion to SI units at approcx 10xECC code speed
        /// </summary>
        private static PropertiesForInternalUse GetUProfileResults(StiffenerProfile oProf, DimensionsForUProfile mInpDim)
        {
            //Get dimensions
            GetDimensionsForUProfile(oProf, mInpDim, out PfLengthValue plateB, out PfLengthValue plateT, out PfLengthValue totH, out PfLengthValue totW, out PfLengthValue wTop, out PfLengthValue tTop, out PfLengthValue hWeb, out PfLengthValue tWeb, out PfLengthValue wBot, out PfLengthValue tBot, out PfAngleValue webAngle, out PfLengthValue wInn, out PfLengthValue outR, out PfLengthValue innR);

            // The calculations
            //Calculate properties
            UProfileSectProp(totH, plateB, plateT, wTop, wBot, tBot, tWeb, outR, innR, webAngle, out PfAreaValue area, out PfLengthValue gyCentreZPos, out PfInertiaValue ixx, out PfInertiaValue iyy, out PfInertiaValue izz, out PfSecModValue staticMomentAtNeutralAxisY, out PfSecModValue staticMomentAtNeutralAxisZ, out PfAreaValue say, out PfAreaValue saz, out PfSecModValue wv);

            // The section is symmetric about its vertical axis, so the horizontal shear-centre
            // coordinate and the product of inertia are set to zero.
            PfLengthValue neutrAxis = 0.0; // Only for torsion
            PfInertiaValue iyz = 0.0;

            // A shear-centre position is computed only for the open profile; with a plate it stays
            // 0.
            PfLengthValue sCz = 0;
            if ((plateT * plateB) <= 0)
            {
                sCz = OpenBendUProfileShearCenter(totH, wTop, wBot, tBot, tWeb, outR, innR, webAngle.ValueInDegrees, gyCentreZPos, izz);
            }

            // Paint area estimation
            double paint = (2 * plateB - wTop + wBot + 2 * totH / Math.Cos(webAngle.ValueInRadians));
            // The paint area per metre is built from plate, flat and sloped web lengths (web
            // length totH/cos(angle)); the open profile adds its inside faces: top and bottom
            // widths plus two inner web lengths of (totH − tBot)/cos(angle).
            if ((plateT * plateB) <= 0)
            {
                paint += (wTop + wBot + (2 * ((totH - tBot) / Math.Cos(webAngle.ValueInRadians))));
            }

            PropertiesForInternalUse outProperties;
            // An existing CalcProp object is reused and updated in place, so any values not
            // assigned below keep their previous contents.
            if (oProf.CalcProp != null) { outProperties = oProf.CalcProp; }
            else { outProperties = new PropertiesForInternalUse(oProf); }

            outProperties.CrossSectionArea = area;
            outProperties.PaintAreaPerMeter = 0;
            outProperties.Ixx = ixx;
            outProperties.Iyy = iyy;
            outProperties.Izz = izz;
            outProperties.Iyz = iyz;
            outProperties.ShearAreaZ = saz;
            outProperties.ShearAreaY = say;
            outProperties.ShearCentreY = neutrAxis;
            outProperties.ShearCentreZ = sCz;
            outProperties.StaticMomentAtNeutralAxisY = staticMomentAtNeutralAxisY;
            outProperties.StaticMomentAtNeutralAxisZ = staticMomentAtNeutralAxisZ;
            outProperties.GravityCentreY = 0.0;
            // gyCentreZPos is measured upward from the profile bottom; subtracting totH moves it
            // into plot coordinates, where the top is 0, e.g. totH 0.3 and 0.18 give −0.12.
            outProperties.GravityCentreZ = -totH + gyCentreZPos;
            outProperties.Wx = wv;
            outProperties.PaintAreaPerMeter = paint;
            // The bottom flange serves as the equivalent flange, its flat width reduced by the web
            // corrosion addition.
            outProperties.EquivFlangeWidth = wBot - oProf.CorrosionAdditionWebLengthValue;
            outProperties.EquivFlangeThick = tBot;

            return outProperties;
        }

        #endregion Private methods

        #region U-Profile

        /// <summary>
        /// Calculate section properties of a U-Profile
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static void UProfileSectProp(PfLengthValue totH, PfLengthValue plateB, PfLengthValue plateT, PfLengthValue wTop, PfLengthValue wBot, PfLengthValue tBot, PfLengthValue tWeb, PfLengthValue outR, PfLengthValue innR, PfAngleValue angle, out PfAreaValue area, out PfLengthValue zna, out PfInertiaValue inertiaIxx, out PfInertiaValue inertiaIyy, out PfInertiaValue inertiaIzz, out PfSecModValue snaY, out PfSecModValue snaZ, out PfAreaValue shearAreaY, out PfAreaValue shearAreaZ, out PfSecModValue wv)
        {
            // Local property variables
            double phi = angle.ValueInDegrees * Math.PI / 180.0,
                beta = Math.PI / 2 - phi;
            // All outputs start at zero because the helper routines below add their contributions
            // into them by reference.
            shearAreaY = 0.0;
            shearAreaZ = 0.0;
            wv = 0.0;
            area = 0.0; zna = 0.0; inertiaIxx = 0.0; inertiaIyy = 0.0; inertiaIzz = 0.0;
            double tb, hb, hpt, bpt;
            PfLengthValue ptzna;
            PfInertiaValue staticMomentAtNeutralAxisY;
            // First, just web calculation
            if (Math.Abs(tWeb) > 0.0)
            {
                // One web is modelled as a trapezoidal strip with outer length totH/cos, inner
                // length (totH − tBot)/cos and horizontal width charw; because xp is 0, alpha2 is
                // −phi and xp2 is tWeb·tan(phi), which is zero for a vertical web.
                double charh = totH / Math.Cos(phi);
                double oh = (totH - tBot) / Math.Cos(phi);
                double charw = tWeb / Math.Cos(phi);
                double xp = 0.0;
                double alpha2 = Math.Atan(xp / charw) - phi;
                double xp2 = -tWeb * Math.Tan(alpha2);
                double chary = wBot / 2.0 + outR * Math.Tan(beta / 2.0) + charh * Math.Sin(phi) - charw / 2.0 - ((charh + oh) / 4.0) * Math.Sin(phi);
                double chaRy = totH - xp / 2.0 - ((charh + oh) / 4.0) * Math.Cos(phi);
                // zna is seeded with the web strip's own centroid height, chaRy, before CalcTrapez
                // updates it.
                zna = chaRy;
                PropertiesForCorrugBent.CalcTrapez(
                    xp2, charh, oh, tWeb, beta, ref area,
                    ref inertiaIxx,
                    ref inertiaIyy,
                    ref inertiaIzz,
                    ref zna,
                    chaRy,
                    chary);
                // The strip stands for one web; doubling inertias and area accounts for the
                // mirrored web, and the centroid height needs no change.
                inertiaIxx *= 2.0;
                inertiaIyy *= 2.0;
                inertiaIzz *= 2.0;
                area *= 2.0;
            }
            // Second, the bottom part
            tb = tWeb / Math.Cos(phi) - tBot * Math.Tan(phi);
            hb = wBot + 2 * outR * Math.Tan(beta / 2);
            hpt = hb - 2 * tb;
            PropertiesForCorrugBent.CalcTrapez(tb, hb, hpt, tBot, 0, ref area, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref zna, tBot / 2, 0);
            // Each corner pair is added at +bpt and −bpt, with the last flag differing within the
            // pair; inner corners use innR above the bottom, outer corners use outR at wBot/2, and
            // Ixx goes in by value.
            bpt = wBot / 2.0 + outR * Math.Tan(beta / 2.0) - (tWeb / Math.Cos(phi) - tBot * Math.Tan(phi)) - innR * Math.Tan(beta / 2.0);
            CommonCalculations.AddCorrugatedRadiAngleCorner(tBot + innR, bpt, innR, beta, ref area, ref zna, 0.0, inertiaIxx, ref inertiaIyy, ref inertiaIzz, false, true, false);
            CommonCalculations.AddCorrugatedRadiAngleCorner(tBot + innR, -bpt, innR, beta, ref area, ref zna, 0.0, inertiaIxx, ref inertiaIyy, ref inertiaIzz, false, true, true);
            bpt = wBot / 2.0;
            CommonCalculations.AddCorrugatedRadiAngleCorner(outR, bpt, outR, beta, ref area, ref zna, 0.0, inertiaIxx, ref inertiaIyy, ref inertiaIzz, true, true, false);
            CommonCalculations.AddCorrugatedRadiAngleCorner(outR, -bpt, outR, beta, ref area, ref zna, 0.0, inertiaIxx, ref inertiaIyy, ref inertiaIzz, true, true, true);
            ptzna = 0.0;
            staticMomentAtNeutralAxisY = 0.0;
            // The plate is centred plateT/2 above the profile top, consistent with heights
            // measured from the bottom.
            CommonCalculations.AddPlateToProfile(plateB, plateT, 0.0, totH + plateT / 2, ref area, ref ptzna, ref zna, ref inertiaIxx, ref inertiaIyy,
                ref inertiaIzz, ref staticMomentAtNeutralAxisY, false, false);
            // First moments at the neutral axis feed the I·t/S shear-area formulas below.
            snaY = PropertiesForCorrugBent.GetStatMomYCorrBeam(zna, wBot, tBot, tWeb, angle.ValueInRadians, outR, innR);
            snaZ = GetStatMomZCorrBeam(totH, wBot / 2.0, tBot, tWeb, angle.ValueInRadians, outR, innR, plateB, plateT);
            if (snaY > 0.0)
            {
                // Vertical shear area is Iyy times the combined horizontal web width over the
                // first moment; when that moment is not positive, two thirds of the area is used
                // instead.
                shearAreaZ = inertiaIyy * (2 * tWeb / Math.Cos(phi)) / snaY;
            }
            else { shearAreaZ = 2.0 / 3.0 * area; }
            if (snaZ > 0.0)
            {
                // Horizontal shear area uses bottom plus plate thickness as the cut width, with
                // the same two-thirds fallback.
                shearAreaY = inertiaIzz * (tBot + plateT) / snaZ;
            }
            else { shearAreaY = 2.0 / 3.0 * area; }

            // wy - section modulus (area in wall thickness)
            if ((plateB * plateT) <= 0)
            {
                // The open section's torsion modulus is Ixx divided by the largest wall thickness;
                // it stays 0 when all thicknesses are zero.
                double wvT = Math.Max(tWeb, Math.Max(tBot, plateT));
                if (wvT > 0)
                {
                    wv = inertiaIxx / wvT;
                }
            }
            else
            {
                // The closed-section value uses the trapezoid enclosed between mid-walls. For
                // example wTop 0.4, wBot 0.16, tWeb 0.01, totH 0.3, tBot 0.01 and plateT 0.012
                // give A 0.082775, wv 0.0016555, and Ixx at least 1.6555e-5.
                double vArea = 0.5 * (wTop + wBot - tWeb) * (totH - 0.5 * tBot + 0.5 * plateT);
                double t1 = Math.Min(tWeb, Math.Min(tBot, plateT));
                wv = 2 * vArea * t1;
                double vWv = wv * t1;
                inertiaIxx = Math.Max(vWv, inertiaIxx);
            }
        }

        /// <summary>
        /// Returns the first moment of half the section about the vertical symmetry axis: bottom
        /// half-flange (t·b²/2), one web at lever arm reduceWidth, one corner arc, and half the
        /// plate.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static double GetStatMomZCorrBeam(double totH, double botHalfFlangeWidth, double tBottomFlange, double tWeb,
                double webAngleInRadians, double outerCornerRadius, double innerCornerRadius,
                double plateB, double plateT)
        {
            // The mean of the two radii serves as the mid-wall radius of the corner.
            double innerOuterCornerRadiiAverage = (outerCornerRadius + innerCornerRadius) / 2.0;
            // This value is an arc length: the corner's turning angle times the mean radius.
            double bendAngleOfSpring = (Math.PI / 2 - webAngleInRadians) * innerOuterCornerRadiiAverage;
            double length = ((tBottomFlange + tWeb) / 2);
            double reduceLength = totH - innerOuterCornerRadiiAverage * (1.0 - Math.Sin(webAngleInRadians));
            double reduceWidth = totH * Math.Tan(webAngleInRadians) / 2 + botHalfFlangeWidth + innerOuterCornerRadiiAverage * Math.Tan(webAngleInRadians / 2);
            double width = botHalfFlangeWidth + innerOuterCornerRadiiAverage * Math.Sin(webAngleInRadians / 2);

            //Lower flange
            double u1Zpl = tBottomFlange * Math.Pow(botHalfFlangeWidth, 2) / 2.0;
            //Web
            u1Zpl += reduceWidth * tWeb * reduceLength / Math.Cos(webAngleInRadians);
            // The corner arc adds its length times mean wall thickness times its lever arm, width.
            u1Zpl += width * length * bendAngleOfSpring;

            //Plate
            double u1ZplPlate = plateT * (plateB / 2.0) * (plateB / 2.0) / 2.0;
            // The plate adds the first moment of its half about the vertical symmetry axis: the
            // half width squared times thickness, halved.
            u1Zpl += u1ZplPlate;

            return u1Zpl;
        }

        /// <summary>
        /// Gives the vertical shear-centre position of the open profile relative to zna from mean
        /// wall thickness, lower width, height and Izz; the widths, radii and angle arguments are
        /// not read, and a non-positive Izz returns 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static double OpenBendUProfileShearCenter(double hDim, double bup, double blo, double tlFl, double tWeb, double rout, double rin, double angle, double zna, double inertiaIzz)
        {
            double tm = 0.5 * (tlFl + tWeb);
            double syz;
            if (inertiaIzz > 0)
            {
                double uy = (blo - tm) / 2.0;
                double zc = -uy;
                double ym = -0.5 * (tm * Math.Pow((hDim - tWeb / 2.0), 2) * (Math.Pow(uy, 2) + Math.Pow(zc, 2))) / inertiaIzz;
                syz = ym - zna;
            }
            else { syz = 0.0; }
            return syz;
        }
        #endregion U-Profile
    }
}
