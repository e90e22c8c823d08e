namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    #region Nauticus References
    using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
    using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;
    #endregion

    using System;
    using System.Linq;

    /// <summary>
    /// Section properties and plot geometry for hollow box profiles.
    /// </summary>
    internal static class PropertiesForHollowBox
    {
        // input 
        #region insert dimensions and call calculations for hollow box [former: SectionGeometriesHollowBox.cs]

        /// <summary>
        /// Calculates the hollow box profile properties and geometry.
        /// </summary>
        /// <param name="stiffProf">Stiffener profile input</param>
        /// <param name="calcOpt">options for calculation methods</param>
        /// <returns>Section properties, or null if the profile is not a hollow box</returns>
        internal static PropertiesForInternalUse CalculateHollowBoxProfile(StiffenerProfile stiffProf, CalculationOptions calcOpt)
        {
            DimensionsForHollowBox dim;
            try
            {
                dim = (DimensionsForHollowBox)stiffProf.Dimension;
                if (dim == null)
                    return null;
            }
            catch (Exception)
            {
                // not a hollow box type profile
                return null;
            }

            PropertiesForInternalUse prop;
            switch (calcOpt)
            {
                case CalculationOptions.UseCircureferentialCode:
                    #region CircureferentialCode

                    // Step 1: Get points.
                    stiffProf.Geometry = GetHollowBoxPlotPoints(stiffProf, dim, null);

                    // Step 2: Calculate full properties based on dummy geometry.
                    prop = CircumferenceCalc.BasicResults(stiffProf);

                    // Step 3: Get points coordinates again.
                    stiffProf.Geometry = GetHollowBoxPlotPoints(stiffProf, dim, prop);
                    prop.GetCoordinatesFromGeometry();
                    break;

                #endregion

                case CalculationOptions.UseAlternateCode:
                case CalculationOptions.ShouldNotHappen:
                    #region AlternateCode

                    // Step 1: Calculate dimensionless properties.
                    prop = GetHollowBoxResults(stiffProf, dim);

                    // Step 2: Get points based on dimentions.
                    stiffProf.Geometry = GetHollowBoxPlotPoints(stiffProf, dim, prop);
                    break;

                #endregion

                default:
                    throw new ArgumentOutOfRangeException("calcOpt");
            }

            // Add effective geometries
            CommonCalculations.CheckEffectiveWidths(stiffProf, ref prop);

            // Return.
            return prop;
        }

        /// <summary>
        /// Gets the dimensions for hollow box.
        /// </summary>
        /// <param name="oProf">The profile.</param>
        /// <param name="mInpDim">The input dimensions.</param>
        /// <param name="addWTop">The add flange width on top.</param>
        /// <param name="addTTop">The add flange thickness on top.</param>
        /// <param name="wTop">Width of the flange top.</param>
        /// <param name="tTop">Thickness of the flange top.</param>
        /// <param name="hWeb">Height of the web.</param>
        /// <param name="hDim">Height total.</param>
        /// <param name="bDim">Width total.</param>
        /// <param name="tWeb">Thickness of the web.</param>
        /// <param name="tBot">Thickness of the flange bottom.</param>
        /// <param name="addWBot">The add flange width on bottom.</param>
        /// <param name="addTBot">The add flange thickness on bottom.</param>
        /// <param name="innerRadius">Inner transition radius.</param>
        /// <param name="outerRadius">Outer transition radius.</param>
        /// <param name="flangeOutst">Flange outstand.</param>
        /// <param name="webOutstand">Web outstand.</param>
        private static void GetDimensionsForHollowBox(StiffenerProfile oProf, DimensionsForHollowBox mInpDim,
            out PfLengthValue addWTop, out PfLengthValue addTTop, out PfLengthValue wTop, out PfLengthValue tTop,
            out PfLengthValue hWeb, out PfLengthValue hDim, out PfLengthValue bDim, out PfLengthValue tWeb, out PfLengthValue tBot,
            out PfLengthValue addWBot, out PfLengthValue addTBot, out PfLengthValue innerRadius, out PfLengthValue outerRadius,
            out PfLengthValue flangeOutst, out PfLengthValue webOutstand)
        {
            // Initial assumption
            addWTop = mInpDim.UpperAddFlangeWidthLengthValue;
            addTTop = mInpDim.UpperAddFlangeThicknessLengthValue;
            wTop = mInpDim.FlangeWidthLengthValue;
            tTop = mInpDim.UpperFlangeThicknessLengthValue;
            hWeb = mInpDim.WebHeightLengthValue;

            tWeb = mInpDim.WebThicknessLengthValue;
            tBot = mInpDim.LowerFlangeThicknessLengthValue;
            addWBot = mInpDim.LowerAddFlangeWidthLengthValue;
            addTBot = mInpDim.LowerAddFlangeThicknessLengthValue;

            innerRadius = mInpDim.InsideCornerRadiusLengthValue;
            outerRadius = mInpDim.OutsideCornerRadiusLengthValue;
            flangeOutst = new PfLengthValue(0);
            webOutstand = new PfLengthValue(0);

            // Initial total height is web plus both flange thicknesses, before any corrosion
            // adjustment; the width starts as the flange width.
            hDim = hWeb + tTop + tBot;
            bDim = wTop;

            // For welded boxes the two radius inputs carry outstand lengths instead, so the radii
            // are zeroed to keep the rectangle and corner logic from also using them as fillets.
            if (oProf.ProfileType == ProfileType.WeldedBoxFlangeOutstand)
            {
                // Corner radius becomes flange outstand.
                flangeOutst = outerRadius;
                outerRadius = new PfLengthValue(0);
            }
            else if (oProf.ProfileType == ProfileType.WeldedBoxWebAndFlOutstand)
            {
                // Corner radius becomes flange outstand, while 
                // inner radius becomes web outstand.
                flangeOutst = outerRadius;
                webOutstand = innerRadius;
                innerRadius = new PfLengthValue(0);
                outerRadius = new PfLengthValue(0);
            }

            /*
             * NEW SPEC -> CORROSION ADDITION IS ADDED TO THE NETTO THICKNESS OF THE PLATES
             *          ALL CORROSION ADDITIONS ARE DIVIDED EQUALLY SURFACES.
             *          IE. 2 mm corrosion addition : 1 mm added thickness to each plate
            */

            // REMOVE CORROSION ADDITION BY AN ASSUMPTION BEING THAT IT IS EQUALY DISTRIBUTED.
            // ADD CORROSION AFTERWARDS.

            #region initial assumption & corrosionaddition increase plate dimensions
            addWTop = addWTop - oProf.CorrosionAdditionWebLengthValue;
            // The add width is raised to at least the plate total width, and the add thickness to
            // at least the brutto plate thickness, so an attached plate never makes the add plate
            // smaller than itself.
            addWTop = new PfLengthValue(Math.Max(addWTop, oProf.PlateTotalWidthLengthValue)); // check add width and flang width (brutto - 2 * cr)
            addTTop = new PfLengthValue(Math.Max(addTTop, oProf.PlateBruttoThicknessLengthValue));  // check Brutto thickness (netto - cr)
            const double Tol = 0.000001;
            // Half the web corrosion addition comes off the web thickness, while the full addition
            // comes off the overall width because both outer faces lose material. Example: 2 mm
            // addition on a 10 mm web and 200 mm width gives a 9 mm web and a 198 mm width.
            tWeb = tWeb - oProf.CorrosionAdditionWebLengthValue / 2;
            bDim = bDim - oProf.CorrosionAdditionWebLengthValue;

            // The outer radius is only reduced when a real radius exists; a zero radius would
            // otherwise turn negative, and negative values mean inward corners in RectanglePoints.
            if (outerRadius.ValueInMeter > Tol)
            {
                outerRadius = outerRadius - oProf.CorrosionAdditionWebLengthValue / 2;
            }
            #endregion

            #region Checking if the added top and bottom plate are smaller than the given flange width

            // The top plate counts as covering the box only when it has thickness and spans at
            // least the adjusted box width, within Tol.
            bool onlyTopPlate = (addTTop.ValueInMeter > Tol && addWTop.ValueInMeter >= bDim.ValueInMeter - Tol);
            bool noPlateTT = (oProf.PlateNettoThicknessLengthValue.ValueInMeter <= Tol);
            // With no covering top plate and no attached plate thickness, the top flange is the
            // exposed surface and loses half the addition; otherwise the addition is taken from
            // the add plate and the flange and height grow by half of it.
            if (!onlyTopPlate && noPlateTT)
            {
                hDim = hDim - oProf.CorrosionAdditionFlangeLengthValue / 2;
                tTop = tTop - oProf.CorrosionAdditionFlangeLengthValue / 2;
            }
            else
            {
                hDim = hDim + oProf.CorrosionAdditionFlangeLengthValue / 2;
                tTop = tTop + oProf.CorrosionAdditionFlangeLengthValue / 2;
                addTTop = addTTop - oProf.CorrosionAdditionFlangeLengthValue;
            }

            // The bottom side follows the same rule as the top: a covering add plate takes the
            // full flange addition, otherwise the bottom flange and height lose half of it.
            bool onlyBottomPlate = (addTBot.ValueInMeter > Tol && addWBot.ValueInMeter >= bDim.ValueInMeter - Tol);
            if (onlyBottomPlate)
            {
                hDim = hDim + oProf.CorrosionAdditionFlangeLengthValue / 2;
                tBot = tBot + oProf.CorrosionAdditionFlangeLengthValue / 2;
                addTBot = addTBot - oProf.CorrosionAdditionFlangeLengthValue;
            }
            else
            {
                hDim = hDim - oProf.CorrosionAdditionFlangeLengthValue / 2;
                tBot = tBot - oProf.CorrosionAdditionFlangeLengthValue / 2;
            }

            addWBot = addWBot - oProf.CorrosionAdditionWebLengthValue;
            #endregion

            #region Checking if any negative negative values!!
            // Corrosion deductions can drive thin members below zero; each value is clamped at
            // zero so later formulas never see a negative thickness or size.
            if (tWeb.ValueInMeter < 0)
            {
                tWeb = new PfLengthValue(0);
            }

            if (bDim.ValueInMeter < 0)
            {
                bDim = new PfLengthValue(0);
            }

            if (hDim.ValueInMeter < 0)
            {
                hDim = new PfLengthValue(0);
            }

            if (addTTop.ValueInMeter < 0)
            {
                addTTop = new PfLengthValue(0);
            }

            if (addTBot.ValueInMeter < 0)
            {
                addTBot = new PfLengthValue(0);
            }

            if (tTop.ValueInMeter < 0)
            {
                tTop = new PfLengthValue(0);
            }

            if (tBot.ValueInMeter < 0)
            {
                tBot = new PfLengthValue(0);
            }
            #endregion

            // For the Double-I beam the web height is reduced by both add plate thicknesses and
            // the flange addition, and the box flanges are dropped by zeroing their thicknesses.
            if (oProf.ProfileType == ProfileType.DoubleIBeam)
            {
                // STEP 6: Double-I beam - New Netto-height is input height minus flange 
                // thicknesses. Corrosion addition disregarded.
                hWeb = hWeb - addTTop - addTBot - oProf.CorrosionAdditionFlangeLengthValue;
                // Clamped at zero so thick add plates cannot yield a negative web height.
                if (hWeb.ValueInMeter < 0)
                {
                    hWeb = new PfLengthValue(0);
                }

                tTop = new PfLengthValue(0);
                tBot = new PfLengthValue(0);
            }

        }

        /// <summary>
        /// Gets collection of points for hollow box plotting
        /// </summary>
        /// <param name="oProf">StiffenerProfile object</param>
        /// <param name="mInpDim">dimensions</param>
        /// <param name="oProp">Calcuclated properties</param>
        /// <returns>Point collections for rectangle plot</returns>
        private static GeometryForPlot GetHollowBoxPlotPoints(StiffenerProfile oProf, DimensionsForHollowBox mInpDim, PropertiesForInternalUse oProp)
        {

            // Get dimensions.
            PfLengthValue addWTop, addTTop, wTop, tTop, hWeb, hDim, bDim, tWeb, tBot, addWBot, 
                          addTBot, innerRadius, outerRadius, flangeOutst, webOutstand;
            GetDimensionsForHollowBox(oProf, mInpDim, out addWTop, out addTTop, out wTop, out tTop, out hWeb, out hDim, out bDim, 
                                      out tWeb, out tBot, out addWBot, out addTBot, out innerRadius, out outerRadius, 
                                      out flangeOutst, out webOutstand);

            // Without calculated properties the outline is not shifted; once properties exist the
            // points are offset by the gravity centre.
            PfLengthValue cgY = 0, cgZ = 0;
            if (oProp != null)
            {
                cgY = oProp.GravityCentreY;
                // The bottom add plate term is multiplied by zero, so only the gravity centre Z
                // sets the offset.
                cgZ = oProp.GravityCentreZ - addTBot * 0.0;
            }

            // Calculate all nodes to draw outer and inner contour.
            double[] xValues, yValues, rCurves;
            double[] xValuesI, yValuesI, rCurvesI;
            // Welded boxes are drawn from straight segments with outstands and carry no curve
            // radii, so rCurves stays null for both contours.
            if (oProf.ProfileType == ProfileType.WeldedBoxFlangeOutstand || oProf.ProfileType == ProfileType.WeldedBoxWebAndFlOutstand)
            {
                BuildUpBoxPoints(oProf.ProfileType, hWeb, bDim, tWeb, tTop, tBot, webOutstand, flangeOutst, false, out xValues, out yValues);
                BuildUpBoxPoints(oProf.ProfileType, hWeb, bDim, tWeb, tTop, tBot, webOutstand, flangeOutst, true, out xValuesI, out yValuesI);

                rCurves = null;
                rCurvesI = null;
            }
            else
            {
                // The outer rectangle is centred vertically on its height and then moved down by
                // the bottom add plate thickness.
                PfLengthValue yPos = -hDim / 2 - addTBot;
                if (oProf.ProfileType == ProfileType.DoubleIBeam)
                {
                    // For the Double-I beam the outline height is the web height, matching the
                    // section property calculation.
                    hDim = hWeb;
                    yPos = -hDim / 2 - addTBot;
                }

                RectanglePoints(hDim, bDim, outerRadius, addWTop, addTTop, addWBot, addTBot, yPos, out xValues, out yValues, out rCurves);

                // The inner contour is the clear opening: height is the web height, width loses
                // both web thicknesses, and it is shifted by half the difference of the top and
                // bottom flange thicknesses.
                hDim = hWeb;
                bDim = bDim - 2 * tWeb;
                yPos = yPos + (tTop - tBot) / 2;
                // Add plates are passed as zero because the inner contour has no plates.
                RectanglePoints(hDim, bDim, innerRadius, 0, 0, 0, 0, yPos, out xValuesI, out yValuesI, out rCurvesI);
            }

            // Create and return the object.
            GeometryForPlot geomForPlot = new GeometryForPlot();
            // The same gravity centre offsets are applied to outer and inner contours so the two
            // stay aligned.
            geomForPlot.OuterCircumferencialPoints = MainCalculations.ConvertFromArraysToPlottingPoints(ref xValues, ref yValues, ref rCurves, ref cgY, ref cgZ);
            geomForPlot.InnerCircumferencialPoints = MainCalculations.ConvertFromArraysToPlottingPoints(ref xValuesI, ref yValuesI, ref rCurvesI, ref cgY, ref cgZ);

            return geomForPlot;
        }

        /// <summary>
        /// Calculates rectangle shape (with radi and flange expansion) points for plot (in meters)
        /// </summary>
        /// <param name="hDim">Profile height</param>
        /// <param name="bDim">Profile width</param>
        /// <param name="cornerRadi">Corner radi. Positiv =  outwards, Negativ = inwards</param>
        /// <param name="wTop">Top width</param>
        /// <param name="tTop">Top thikness</param>
        /// <param name="wBot">Bottom width</param>
        /// <param name="tBot">Bottom thikness</param>
        /// <param name="excentrY">Excentricity in Y dir</param>
        /// <param name="xValues">x Coord</param>
        /// <param name="yValues">y Coord</param>
        /// <param name="rCurves">Curve</param>
        internal static void RectanglePoints(PfLengthValue hDim, PfLengthValue bDim, PfLengthValue cornerRadi, PfLengthValue wTop, PfLengthValue tTop, PfLengthValue wBot, PfLengthValue tBot, 
                                             PfLengthValue excentrY, out double[] xValues, out double[] yValues, out double[] rCurves)
        {
            #region declar
            // 31 segaments....
            xValues = new double[32];
            // Index 0 and indexes 1 to 31 form a closed contour; index 0 and 31 repeat point 1,
            // and the mirror loop below writes indexes 18 to 30.
            yValues = new double[32];
            rCurves = new double[32];

            int i = 0;
            // POINT #1 Angeles
            xValues[1] = 0;
            yValues[1] = -hDim / 2 - excentrY;
            rCurves[1] = 0;

            // With a bottom add plate present the start point moves from the centreline to where
            // the bottom corner radius begins.
            if (tBot > 0)
            {
                xValues[1] = -(bDim / 2 - cornerRadi);
            }

            // Points 2 to 5 trace the bottom add plate as a rectangle below the box bottom.
            xValues[2] = -wBot / 2;
            yValues[2] = -hDim / 2 - excentrY;
            rCurves[2] = 0;

            xValues[3] = -wBot / 2;
            yValues[3] = -hDim / 2 - tBot - excentrY;
            rCurves[3] = 0;

            // P5
            xValues[4] = wBot / 2;
            yValues[4] = -hDim / 2 - tBot - excentrY;
            rCurves[4] = 0;

            xValues[5] = wBot / 2;
            yValues[5] = -hDim / 2 - excentrY;
            rCurves[5] = 0;
            #endregion

            double pie = Math.PI;
            double phi = -pie / 2;

            // A non-negative radius rounds the corners outward; a negative radius gives an inward
            // notch with the sign of the curve term flipped. Points 6 to 10 run from -90 to 0
            // degrees in 22.5 degree steps.
            if (cornerRadi >= 0)
            {
                for (i = 6; i <= 10; i++)
                {
                    xValues[i] = (bDim / 2 - cornerRadi) + cornerRadi * Math.Cos(phi);
                    yValues[i] = cornerRadi * (1 + Math.Sin(phi)) - hDim / 2 - excentrY;
                    rCurves[i] = cornerRadi;
                    phi = phi + pie / 8;
                }

                // Phi is stepped back so the upper corner starts at 0 degrees, which makes point
                // 10 and point 11 the two ends of the straight side.
                phi = phi - pie / 8;

                // Zero curve radius on the last point of each corner marks the end of the arc for
                // plotting.
                rCurves[10] = 0;

                for (i = 11; i <= 15; i++)
                {
                    xValues[i] = (bDim / 2 - cornerRadi) + cornerRadi * Math.Cos(phi);
                    yValues[i] = cornerRadi * (Math.Sin(phi) - 1) + hDim / 2 - excentrY;
                    rCurves[i] = cornerRadi;
                    phi = phi + pie / 8;
                }

                rCurves[15] = 0;
            }
            else
            {
                for (i = 6; i <= 10; i++)
                {
                    xValues[i] = (bDim / 2 - cornerRadi) + cornerRadi * Math.Cos(phi);
                    yValues[i] = -cornerRadi * (1 + Math.Sin(phi)) - hDim / 2 - excentrY;
                    rCurves[i] = -cornerRadi;
                    phi = phi + pie / 8;
                }

                phi = phi - pie / 8;

                rCurves[10] = 0;

                for (i = 11; i <= 15; i++)
                {
                    xValues[i] = (bDim / 2 - cornerRadi) + cornerRadi * Math.Cos(phi);
                    yValues[i] = -cornerRadi * (Math.Sin(phi) - 1) + hDim / 2 - excentrY;
                    rCurves[i] = -cornerRadi;
                    phi = phi + pie / 8;
                }

                rCurves[15] = 0;
            }

            // P16;17
            xValues[16] = wTop / 2;
            yValues[16] = hDim / 2 - excentrY;
            rCurves[16] = 0;

            xValues[17] = wTop / 2;
            yValues[17] = hDim / 2 - excentrY + tTop;
            rCurves[17] = 0;

            // End
            for (i = 1; i <= 13; i++)
            {
                xValues[17 + i] = -xValues[18 - i];
                yValues[17 + i] = yValues[18 - i];
                rCurves[17 + i] = rCurves[17 - i];
            }

            // The contour is closed by repeating the first point at the end and at index 0.
            xValues[31] = xValues[1];
            yValues[31] = yValues[1];

            xValues[0] = xValues[1];
            yValues[0] = yValues[1];
        }

        /// <summary>
        /// Calculates points for welded (buildup) box
        /// </summary>
        /// <param name="profType">Build up box profile type</param>
        /// <param name="hWeb">Web height</param>
        /// <param name="bDim">Total profile width</param>
        /// <param name="tWeb">Web thickness</param>
        /// <param name="tTop">Top flange thickness</param>
        /// <param name="tBot">Bot flange thickness</param>
        /// <param name="webOut">Web outstand</param>
        /// <param name="flOut">Flange outstand</param>
        /// <param name="insideGeom">False for outside contour, true for inside contour</param>
        /// <param name="xValues">x coordinates</param>
        /// <param name="yValues">y coordinates</param>
        internal static void BuildUpBoxPoints(ProfileType profType, PfLengthValue hWeb, PfLengthValue bDim, PfLengthValue tWeb,
                                              PfLengthValue tTop, PfLengthValue tBot, PfLengthValue webOut, 
                                              PfLengthValue flOut, bool insideGeom, out double[] xValues, out double[] yValues)
        {
            // All points in meters.
            if (insideGeom)
            {
                // Inner contour of box profile.
                double buWidth = bDim / 2 - tWeb;                       // half of inner width width
                // Inner height runs from the underside of the top flange to the web outstand,
                // measured downward from the top surface at y = 0.
                double buHeight = tTop + hWeb - webOut;                 // height of inner box

                xValues = new double[7];
                yValues = new double[7];
                // The inner contour starts and ends on the centreline, with point 0 repeating
                // point 1, matching how the outer contour opens.
                xValues[0] = 0; yValues[0] = tTop;
                xValues[1] = 0; yValues[1] = tTop;
                xValues[2] = -buWidth; yValues[2] = tTop;
                xValues[3] = -buWidth; yValues[3] = buHeight;
                xValues[4] = buWidth; yValues[4] = buHeight;
                xValues[5] = buWidth; yValues[5] = tTop;
                xValues[6] = 0; yValues[6] = tTop;
            }
            else
            {
                // Outer contour of box profile
                xValues = new double[15];
                yValues = new double[15];
                xValues[0] = 0; yValues[0] = 0;
                xValues[1] = 0; yValues[1] = 0;
                // The outer contour starts at the top surface, runs out to the flange outstand,
                // then down the side.
                xValues[2] = -bDim / 2 - flOut; yValues[2] = 0;         // point on flange outstand
                xValues[3] = xValues[2]; yValues[3] = tTop;             // etc.
                xValues[4] = -bDim / 2; yValues[4] = tTop;              // point on top flange
                // With a web outstand the side runs straight down to the web tip and back in; with
                // a flange outstand the bottom flange sticks out by the same outstand as the top.
                if (profType == ProfileType.WeldedBoxWebAndFlOutstand)
                {
                    xValues[5] = xValues[4]; yValues[5] = tTop + hWeb + tBot;
                    xValues[6] = -bDim / 2 + tWeb; yValues[6] = tTop + hWeb + tBot;
                    xValues[7] = xValues[6]; yValues[7] = tTop + hWeb + tBot - webOut;
                    xValues[8] = -xValues[7]; yValues[8] = yValues[7];
                    xValues[9] = -xValues[6]; yValues[9] = yValues[6];
                    xValues[10] = -xValues[5]; yValues[10] = yValues[5];
                }
                else
                {
                    xValues[5] = xValues[4]; yValues[5] = tTop + hWeb;
                    xValues[6] = -bDim / 2 - flOut; yValues[6] = tTop + hWeb;
                    xValues[7] = xValues[6]; yValues[7] = tTop + hWeb + tBot;
                    xValues[8] = -xValues[7]; yValues[8] = yValues[7];
                    xValues[9] = -xValues[6]; yValues[9] = yValues[6];
                    xValues[10] = -xValues[5]; yValues[10] = yValues[5];
                }
                // Points 11 to 14 mirror points 1 to 4 about the vertical axis to close the
                // outline.
                xValues[11] = -xValues[4]; yValues[11] = yValues[4];
                xValues[12] = -xValues[3]; yValues[12] = yValues[3];
                xValues[13] = -xValues[2]; yValues[13] = yValues[2];
                xValues[14] = -xValues[1]; yValues[14] = yValues[1];   // point on flange outstand        
            }
        }

        #endregion

        // local
        #region calculate section properties for hollow box [former: SectionGeometriesHollowBox.cs]

        /// <summary>
        /// Calculates the hollow box section properties
        /// </summary>
        private static PropertiesForInternalUse GetHollowBoxResults(StiffenerProfile oProf, DimensionsForHollowBox mInpDim)
        {
            // If null, just exit.
            if (mInpDim == null)
                return null;

            // Get variables back.
            PfLengthValue addWTop, addTTop, wTop, tTop, hWeb, hDim, bDim, tWeb, tBot, addWBot, 
                          addTBot, innerRadius, outerRadius, flangeOutst, webOutstand;

            GetDimensionsForHollowBox(oProf, mInpDim, out addWTop, out addTTop, out wTop, out tTop, out hWeb, out hDim, out bDim,
                                      out tWeb, out tBot, out addWBot, out addTBot, out innerRadius, out outerRadius, 
                                      out flangeOutst, out webOutstand);

            // SNA Y AND Z are calculated from top and left side planes.
            PfAreaValue crsA, shearAreaY, shearAreaZ, paintArea;
            PfLengthValue zna;
            PfInertiaValue iyy, izz, ixx;
            PfSecModValue snaY, snaZ, wx;
            
            // STEP 1, 2, and 3.
            if (oProf.ProfileType == ProfileType.WeldedBoxFlangeOutstand || oProf.ProfileType == ProfileType.WeldedBoxWebAndFlOutstand)
            {
                // STEP 1: Built up section properties.
                // BUILT UP SECTIONS: Check if we shouhld account for flange outstand.
                // Width is already updated.
                BuildUpBoxSectProp(oProf.ProfileType, hWeb, bDim, tTop, tBot, tWeb, flangeOutst, webOutstand, 
                                   out crsA, out zna, out ixx, out iyy, out izz, out snaY, out snaZ, out shearAreaY, out shearAreaZ, out wx);

                // Paint area method is different for built ups.
                paintArea = BuildUpBoxPaintArea(oProf.ProfileType, hWeb, bDim, tTop, tBot, tWeb, flangeOutst, webOutstand);
            }
            else
            {
                // For double-I beam profile type, the height is the web height.
                if (oProf.ProfileType == ProfileType.DoubleIBeam)
                {
                    // Double-I beam height equals the web height, matching the plot outline.
                    hDim = hWeb;
                }

                // STEP 2: Make box section properties without plate.
                RectHollowSectProp(hDim, bDim, tTop, tBot, tWeb, outerRadius, innerRadius,
                                   addWTop, addTTop, addWBot, addTBot, 
                                   out crsA, out zna, out ixx, out iyy, out izz, out snaY, out snaZ, out shearAreaY, out shearAreaZ, out wx);

                // Calculate the paint area simplified version.
                paintArea = RectHollowPaintArea(hDim, bDim, outerRadius, addWTop, addTTop, addWBot, addTBot);
            }
            
            // STEP 3: 2009-02-11 There is NO Zel (vertical plate-to-plate connection) IceBreaker has Zel.
            PfLengthValue zel = 0;   // No vertical plate-to-plate connection direct in IB (all shearins is calculated based on inputed Shear load)
            PfLengthValue qna = 0;   // No trtrans neutral axis direct in IB   

            // STEP 4: Get STIFFENER object.
            PropertiesForInternalUse oProp;
            // The existing property object on the profile is reused and overwritten, so earlier
            // results on it are replaced.
            if (oProf.CalcProp != null)
            {
                oProp = oProf.CalcProp;
            }
            else
            {
                // New
                oProp = new PropertiesForInternalUse(oProf);
            }

            // STEP 5: Create the object.
            oProp.CrossSectionArea = crsA;
            oProp.Ixx = ixx;
            oProp.Iyy = iyy;
            oProp.Izz = izz;
            // The section is symmetric about the vertical axis, so the product of inertia is zero
            // and the gravity centre Y is zero.
            oProp.Iyz = 0;
            oProp.ShearAreaZ = shearAreaZ;
            oProp.ShearAreaY = shearAreaY;
            oProp.ShearCentreY = zel;
            oProp.ShearCentreZ = qna;
            oProp.StaticMomentAtNeutralAxisY = snaY;
            oProp.StaticMomentAtNeutralAxisZ = snaZ;
            oProp.GravityCentreY = 0;
            oProp.GravityCentreZ = zna;
            oProp.Wx = wx;
            
            // Kept for reference.
            oProp.EquivFlangeWidth = Math.Max(bDim + flangeOutst * 2, Math.Max(addWBot, addWTop));
            oProp.EquivFlangeThick = Math.Max(tTop + addTTop, tBot + addTBot);
            
            oProp.PaintAreaPerMeter = paintArea;    

            // Return.
            return oProp;
        }

        #region calculate/recalculated hollow box

        /// <summary>
        /// Gets the section properties examples given.
        /// </summary>
        /// <param name="h">Global flange thick</param>
        /// <param name="b">width</param>
        /// <param name="tuFl">Thickness upp</param>
        /// <param name="tlFl">Thickness low</param>
        /// <param name="tWeb">Thickness web</param>
        /// <param name="rOut">Outer fillet radi</param>
        /// <param name="rIn">Inner fillet radi</param>
        /// <param name="bAddU">Width of upper add plate</param>
        /// <param name="tAddU">Thickness of upper add plate</param>
        /// <param name="bAddL">Width of lower add plate</param>
        /// <param name="tAddL">Thickness of lower add plate</param>
        /// <param name="area">cross.s.area</param>
        /// <param name="zna">Z coordinate of Netuarl axis</param>
        /// <param name="inertiaIxx">Center line I</param>
        /// <param name="inertiaIyy">Bending moment I y dir</param>
        /// <param name="inertiaIzz">Bending moment I z dir</param>
        /// <param name="snaY">Static moment I y dir</param>
        /// <param name="snaZ">Static moment y z dir</param>
        /// <param name="shearAreaY">Area of shear Y dir</param>
        /// <param name="shearAreaZ">Area of shear Z dir</param>
        /// <param name="wx">Section property</param>
        /// <remarks>Added 2008-12-12</remarks>
        private static void RectHollowSectProp(
            PfLengthValue h, PfLengthValue b, PfLengthValue tuFl, PfLengthValue tlFl,
            PfLengthValue tWeb, PfLengthValue rOut, PfLengthValue rIn, PfLengthValue bAddU,
            PfLengthValue tAddU, PfLengthValue bAddL, PfLengthValue tAddL, out PfAreaValue area,
            out PfLengthValue zna, out PfInertiaValue inertiaIxx, out PfInertiaValue inertiaIyy,
            out PfInertiaValue inertiaIzz, out PfSecModValue snaY, out PfSecModValue snaZ,
            out PfAreaValue shearAreaY, out PfAreaValue shearAreaZ, out PfSecModValue wx)
        {
            PfLengthValue zelTemp;  // NOT IN USE
            PfInertiaValue inertiaCL = new PfInertiaValue(0);  // NOT IN USE
            const double Tol = 0.000001;

            // Initialization.
            shearAreaY = 0;
            shearAreaZ = 0;
            wx = 0;
            zelTemp = 0;
            
            #region Pre calculate values

            #region Prcalculate A, zna y = 0

            // Use uniform thickness in Y direction
            area = h * tWeb * 2;

            // Z is measured upward from the bottom of the lower add plate, so the web mid height
            // sits at tAddL + h/2.
            zna = tAddL + h / 2;
            #endregion
            #endregion

            #region Calculate Ixx based on center line
            inertiaIxx = 0;
            #endregion

            #region Calculate Iyy
            // Both webs span the full height h, so each contributes t h^3/12 about its own centre.
            inertiaIyy = 2 * (tWeb * Math.Pow(h, 3) / 12);
            #endregion

            #region Calculate Izz

            // Each web sits (b - tWeb)/2 from the vertical axis, adding the parallel axis term to
            // its own inertia.
            inertiaIzz = 2 * h * Math.Pow(tWeb, 3) / 12 + 2 *
                          Math.Pow(((b - tWeb) / 2), 2) * h * tWeb;
            #endregion

            #region add plattes: tuFl
            // The flanges sit between the webs, so their width is b minus two web thicknesses, to
            // avoid counting the corner squares twice.
            CommonCalculations.AddPlateToProfile(b - 2 * tWeb, tuFl, 0, (tAddL + h - tuFl / 2), ref area, ref zelTemp, ref zna,
                                                     ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaCL, true, false);
            #endregion

            #region add plattes: tlFl

            CommonCalculations.AddPlateToProfile(b - 2 * tWeb, tlFl, 0, tAddL + tlFl / 2, ref area, ref zelTemp, ref zna, ref inertiaIxx,
                                                 ref inertiaIyy, ref inertiaIzz, ref inertiaCL, true, false);
            #endregion

            #region add plattes: tAddU

            CommonCalculations.AddPlateToProfile(bAddU, tAddU, 0, tAddL + h + tAddU / 2, ref area, ref zelTemp, ref zna, ref inertiaIxx,
                                                 ref inertiaIyy, ref inertiaIzz, ref inertiaCL, true, false);

            #endregion

            #region add plattes: tAddL

            CommonCalculations.AddPlateToProfile(bAddL, tAddL, 0, tAddL / 2, ref area, ref zelTemp, ref zna, ref inertiaIxx,
                                                 ref inertiaIyy, ref inertiaIzz, ref inertiaCL, true, false);

            #endregion

            #region subtract outside corners
            // This is unnecessary calculation; of course 
            // corner radii would disappear in calculation, however
            // let it stay atm.
            if (rOut >= 0)
            {
                CommonCalculations.SubtractRadiCorner(tAddL + h - rOut, rOut, ref area, ref zelTemp, ref zna, ref inertiaIxx, 
                                                      ref inertiaIyy, ref inertiaIzz, ref inertiaCL, (Math.PI / 2), false,
                                                      false, false, -b / 2 + rOut, false);

                CommonCalculations.SubtractRadiCorner(tAddL + h - rOut, rOut, ref area, ref zelTemp, ref zna, ref inertiaIxx,
                                                      ref inertiaIyy, ref inertiaIzz, ref inertiaCL, (Math.PI / 2), false, 
                                                      false, false, b / 2 - rOut, true);

                CommonCalculations.SubtractRadiCorner(tAddL, rOut, ref area, ref zelTemp, ref zna, ref inertiaIxx, ref inertiaIyy, 
                                                      ref inertiaIzz, ref inertiaCL, (Math.PI / 2), false, false, true, -b / 2 + rOut, false);

                CommonCalculations.SubtractRadiCorner(tAddL, rOut, ref area, ref zelTemp, ref zna, ref inertiaIxx, ref inertiaIyy, 
                                                      ref inertiaIzz, ref inertiaCL, (Math.PI / 2), false, false, true, b / 2 - rOut, true); 
            }
            else
            {
                CommonCalculations.SubtractRadiCorner(tAddL + h - Math.Abs(rOut), -rOut, ref area, ref zelTemp, ref zna, ref inertiaIxx, 
                                                      ref inertiaIyy, ref inertiaIzz, ref inertiaCL, (Math.PI / 2), true, false, false,
                                                      -b / 2 - Math.Abs(rOut), false);

                CommonCalculations.SubtractRadiCorner(tAddL + h - Math.Abs(rOut), -rOut, ref area, ref zelTemp, ref zna, ref inertiaIxx, 
                                                      ref inertiaIyy, ref inertiaIzz, ref inertiaCL, (Math.PI / 2), true, false, false,
                                                      b / 2 + Math.Abs(rOut), true);

                CommonCalculations.SubtractRadiCorner(tAddL, -rOut, ref area, ref zelTemp, ref zna, ref inertiaIxx, ref inertiaIyy, 
                                                      ref inertiaIzz, ref inertiaCL, (Math.PI / 2), true, false, true, -b / 2 - Math.Abs(rOut), false);

                CommonCalculations.SubtractRadiCorner(tAddL, -rOut, ref area, ref zelTemp, ref zna, ref inertiaIxx, ref inertiaIyy, 
                                                      ref inertiaIzz, ref inertiaCL, (Math.PI / 2), true, false, true, b / 2 + Math.Abs(rOut), true);    
            }
            #endregion

            #region subtract inside corners
            // This is unnecessary calculation; besides, already accounted for
            // using I beam method, however let it stay atm.
            CommonCalculations.SubtractRadiCorner(tAddL + h - tuFl - rIn, rIn, ref area, ref zelTemp, ref zna, ref inertiaIxx,
                                                  ref inertiaIyy, ref inertiaIzz, ref inertiaCL, (Math.PI / 2), true, 
                                                  false, false, -b / 2 + tWeb + rIn, false);

            CommonCalculations.SubtractRadiCorner(tAddL + h - tuFl - rIn, rIn, ref area, ref zelTemp, ref zna, ref inertiaIxx,
                                                  ref inertiaIyy, ref inertiaIzz, ref inertiaCL, (Math.PI / 2), true,
                                                  false, false, b / 2 - tWeb - rIn, true);

            CommonCalculations.SubtractRadiCorner(tAddL + tlFl, rIn, ref area, ref zelTemp, ref zna, ref inertiaIxx,
                                                  ref inertiaIyy, ref inertiaIzz, ref inertiaCL, (Math.PI / 2), true,
                                                  false, true, -b / 2 + tWeb + rIn, false);

            CommonCalculations.SubtractRadiCorner(tAddL + tlFl, rIn, ref area, ref zelTemp, ref zna, ref inertiaIxx,
                                                  ref inertiaIyy, ref inertiaIzz, ref inertiaCL, (Math.PI / 2), true,
                                                  false, true, b / 2 - tWeb - rIn, true);
            #endregion

            #region Calc shear areaY
            // Static moment about the neutral axis of the part below it: the two web strips above
            // the lower flange, the lower flange and the lower add plate.
            snaY = Math.Pow((zna - (tAddL + tlFl)), 2) * tWeb * 2 / 2 + b * tlFl * (zna - tAddL -
                   tlFl / 2) + bAddL * tAddL * (zna - tAddL / 2);

            if (snaY > 0)
            {
                shearAreaZ = inertiaIyy * 2 * tWeb / snaY;
            }
            #endregion

            #region Calc Wn

            // Wx uses the thinnest wall, since torsional shear flow is constant round the closed
            // cell and peaks in the thinnest plate.
            double dMin = Math.Min(tlFl, Math.Min(tuFl, tWeb));

            if (tWeb > 0 && tuFl > 0 && tlFl > 0)
            {
                // Enclosed area of the centreline cell: height between flange mid-planes times
                // width between web mid-planes.
                double a = (h - tlFl / 2 - tuFl / 2) * (b - tWeb);

                // Bredt's closed-section formula 4A^2 over the sum of length/thickness, used when
                // there are no add plates.
                if (Math.Abs(tAddU * bAddU + tAddL * bAddL) <= Tol)
                {
                    inertiaIxx = 4 * Math.Pow(a, 2) /
                                  ((h - (tlFl + tuFl) / 2) / tWeb * 2 + (b - tWeb) /
                                    tuFl + (b - tWeb) / tlFl);
                    wx = 2 * a * dMin;
                }
                else
                {
                    double maxBu, maxBl;
                    double buU, buL;

                    // An add plate wider than the cell is capped at the cell width and flagged so
                    // its thickness also extends the cell height.
                    if (bAddU > (b - tWeb))
                    {
                        maxBu = b - tWeb;
                        buU = 1;
                    }
                    else
                    {
                        maxBu = bAddU;
                        buU = 0;
                    }

                    if (bAddL > (b - tWeb))
                    {
                        maxBl = b - tWeb;
                        buL = 1;
                    }
                    else
                    {
                        maxBl = bAddL;
                        buL = 0;
                    }

                    if (tAddU * bAddU > 0)
                    {
                        a = a + maxBu * (tuFl + tAddU) / 2;
                    }

                    if ( tAddL * bAddL > 0)
                    {
                        a = a + maxBl * (tlFl + tAddL) / 2;
                    }

                    // The cell path is split into plain flange parts and stiffened parts, each
                    // length divided by its own thickness.
                    inertiaIxx = 4 * Math.Pow(a, 2) /
                                   ((h + (buU * tAddU + buL * tAddL - tlFl - tuFl) / 2) /
                                     tWeb * 2 + (b - tWeb - maxBu) / tuFl + (b - tWeb - maxBl) / tlFl +
                                     maxBu / (tuFl + tAddU) + maxBl / (tlFl + tAddL));
                    wx = 2 * a * dMin;

                }
            }
            else if (tWeb > 0 && tAddU + tuFl > 0 && tAddL + tlFl > 0)
            {
                // there is a flexible connection between web and flange
                // but calculation is the same as for welded profile
                double a = (h + (tAddU + tAddL - tlFl - tuFl) / 2) * (b
                   - tWeb);

                inertiaIxx = 4 * Math.Pow(a, 2) / ((h + (tAddU + tAddL - tlFl - tuFl) / 2) / tWeb * 2 + (b - tWeb) /
                                             (tAddU + tuFl) + (b - tWeb) / (tAddL + tlFl));
                wx = 2 * a * Math.Min(tAddU + tuFl, Math.Min(tAddL + tlFl, tWeb));

                // Fillet corners add torsional stiffness at each web to flange joint, counted for
                // the inner radius and for an inward outer radius.
                if (rIn > 0)
                {
                    inertiaIxx = inertiaIxx + CommonCalculations.LBeamCornerEffectForIxx(tuFl + tAddU, tWeb, rIn);
                    inertiaIxx = inertiaIxx + CommonCalculations.LBeamCornerEffectForIxx(tlFl + tAddL, tWeb, rIn);
                }

                if (rOut < 0)
                {
                    inertiaIxx = inertiaIxx + CommonCalculations.LBeamCornerEffectForIxx(tuFl + tAddU, tWeb, -rOut);
                    inertiaIxx = inertiaIxx + CommonCalculations.LBeamCornerEffectForIxx(tlFl + tAddL, tWeb, -rOut);
                }
            }
            else  // for bulb and flat profiles.
            {
                // Open-section fallback when no closed cell exists: sum of b t^3/3 for each plate,
                // using the thinner dimension as thickness.
                inertiaIxx = 1.0 / 3.0 * (
                              Math.Pow(Math.Min(tAddU, bAddU), 3) *
                                Math.Max(tAddU, bAddU) +
                              Math.Pow(Math.Min(tuFl, (b - tWeb)), 3) *
                                Math.Max(tuFl, (b - tWeb)) +
                              2 * Math.Pow(Math.Min(tWeb, (h - (tuFl + tlFl) / 2)), 3) *
                                Math.Max(tWeb, (h - (tuFl + tlFl) / 2)) +
                              Math.Pow(Math.Min(tlFl, (b - tWeb)), 3) *
                              Math.Max(tlFl, (b - tWeb)) +
                              Math.Pow(Math.Min(tAddL, bAddL), 3) *
                              Math.Max(tAddL, bAddL)
                              );

                if (dMin > 0)
                {
                    wx = inertiaIxx / (dMin);
                }
            }
            #endregion

            #region Add shading inertias tAddU, bAddU, tAddL and bAddL
            // The part of each add plate beyond the box width acts as an open strip and adds its
            // own torsion inertia.
            inertiaIxx = inertiaIxx +
                          (PropertiesForBulb.IvRectangle(Math.Max(0, bAddU - b), tAddU) +
                           PropertiesForBulb.IvRectangle(Math.Max(0, bAddL - b), tAddL));
            #endregion

            #region Recalc Iyy without the add plates

            double signU = 1;
            double signL = 1;
            // An add plate that is thicker than wide and narrower than the box is left out of the
            // static moment and shear area Y.
            if (tAddL > bAddL)
            {
                if (b > bAddL)
                {
                    signL = 0;
                }
            }

            if (tAddU > bAddU)
            {
                if (b > bAddU)
                {
                    signU = 0;
                }
            }

            // NOT ACCURATE: recalculated without the add plates but only solution atm
            snaZ = ((signL * tAddL * Math.Pow(bAddL, 2) + tlFl * Math.Pow(b, 2) + tuFl * Math.Pow(b, 2) +
                     signU * tAddU * Math.Pow(bAddU, 2)) / 8 + (h - tlFl - tuFl) * tWeb * (b - tWeb) / 2);

            if (snaZ > 0)
            {
                // Shear area Y uses the horizontal plate thicknesses as the shear width; it stays
                // zero when the static moment is not positive.
                shearAreaY = inertiaIzz * (tAddL * signL + tlFl + tuFl + tAddU * signU) / (snaZ);
            }
            #endregion
        }

        /// <summary>
        /// Calculates the built up box ection properties
        /// </summary>
        /// <param name="profType">Build up box profile type</param>
        /// <param name="hWeb">Web height</param>
        /// <param name="bDim">Width</param>
        /// <param name="tuFl">Upper flange thickness</param>
        /// <param name="tlFl">Lower flange thickness</param>
        /// <param name="tWeb">Web thickness</param>
        /// <param name="flOut">Flange extended outstand</param>
        /// <param name="webOut">Web extended outstand</param>
        /// <param name="area">cross.s.area</param>
        /// <param name="zna">Z coordinate of Netuarl axis</param>
        /// <param name="inertiaIxx">Center line I</param>
        /// <param name="inertiaIyy">Bending moment I y dir</param>
        /// <param name="inertiaIzz">Bending moment I z dir</param>
        /// <param name="snaY">Static moment I y dir</param>
        /// <param name="snaZ">Static moment y z dir</param>
        /// <param name="shearAreaY">Area of shear Y dir</param>
        /// <param name="shearAreaZ">Area of shear Z dir</param>
        /// <param name="wx">Section property</param>
        private static void BuildUpBoxSectProp(ProfileType profType, PfLengthValue hWeb, PfLengthValue bDim, PfLengthValue tuFl, PfLengthValue tlFl, PfLengthValue tWeb, PfLengthValue flOut, PfLengthValue webOut,
                                               out PfAreaValue area, out PfLengthValue zna, out PfInertiaValue inertiaIxx, out PfInertiaValue inertiaIyy, out PfInertiaValue inertiaIzz,
                                               out PfSecModValue snaY, out PfSecModValue snaZ, out PfAreaValue shearAreaY, out PfAreaValue shearAreaZ, out PfSecModValue wx)
        {
            PfInertiaValue inertiaCL = new PfInertiaValue(0);  // NOT IN USE
            PfLengthValue zelTemp;  // NOT IN USE ^^^^

            // Initialiazation.

            shearAreaY = 0;
            shearAreaZ = 0;
            wx = 0;
            zelTemp = 0;

            // Outstanding web should be treated as profile outstand with respect to total height.
            if (profType == ProfileType.WeldedBoxWebAndFlOutstand)
            {
                // With a web outstand the webs run past the bottom flange, so the lower flange
                // thickness is added to the web height.
                hWeb = hWeb + tlFl;
            }

            // Pre-calculated properties.
            area = hWeb * tWeb * 2;
            // Z is measured downward from the top surface, so the web mid height sits at tuFl +
            // hWeb/2.
            zna = tuFl + hWeb / 2;

            // Calculate default web properties directly
            inertiaIxx = 2 * PropertiesForBulb.IvRectangle(hWeb, tWeb); // really of importance only for the web
            inertiaIyy = 2 * (tWeb * Math.Pow(hWeb, 3) / 12);
            inertiaIzz = 2 * hWeb * Math.Pow(tWeb, 3) / 12 + 2 * Math.Pow(((bDim - tWeb) / 2), 2) * hWeb * tWeb;

            // Top flange with outstand.
            CommonCalculations.AddPlateToProfile(bDim + 2 * flOut, tuFl, 0, tuFl / 2, ref area, ref zelTemp, ref zna,
                                                 ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaCL, true, false);

            // Bottom flange.
            double flxx, flyy;
            // With a web outstand the bottom flange sits between the webs above the outstand;
            // otherwise it spans the full width with outstands below the webs.
            if (profType == ProfileType.WeldedBoxWebAndFlOutstand)
            {
                flxx = bDim - 2 * tWeb;                     // bottom flange length without outstands
                flyy = tuFl + hWeb - webOut - tlFl * 0.5;   // y coordinate of neutral axis of bottom flange
            }
            else
            {
                flxx = bDim + 2 * flOut;                    // bottom flange length with outstands
                flyy = tuFl + hWeb + tlFl * 0.5;            // y coordinate of neutral axis of bottom flange
            }

            CommonCalculations.AddPlateToProfile(flxx, tlFl, 0, flyy, ref area, ref zelTemp, ref zna,
                                                 ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaCL, true, false);

            #region Calculate shear stress contribution for IyY

            // Vertical components only.
            snaY = Math.Pow((zna - tuFl), 2) * tWeb * 2 / 2 + (bDim + 2 * flOut) * tuFl * (zna - tuFl / 2);

            // Max shear stress of IbbY.
            if (snaY.ValueInCubicMeter > 0)
            {
                shearAreaZ = inertiaIyy * 2 * tWeb / snaY;
            }
            else
            {
                // When the static moment is not positive, two thirds of the area is used as the
                // shear area. The same fallback is used for shear area Y.
                shearAreaZ = 2.0 * area / 3.0;
            }

            #endregion

            #region Calculate shear stress contribution for IzzZ
            // Calculate static moment at neutral axis.
            snaZ = (tlFl * Math.Pow(flxx, 2) + tuFl * Math.Pow((bDim + 2 * flOut), 2)) / 8 +
                    (hWeb * tWeb * (bDim - tWeb) / 2);

            // Max shear stress (horiontal components only).
            if (snaZ.ValueInCubicMeter > 0)
            {
                shearAreaY = inertiaIzz * (tlFl + tuFl) / snaZ;
            }
            else
            {
                shearAreaY = 2.0 * area / 3.0;
            }

            #endregion

            #region Second moment of area: Ixx
            double a;
            // The closed-cell formula needs every dimension positive; otherwise the open web value
            // set above is kept and Wx uses the thinnest present wall.
            if (hWeb * tlFl * tuFl * bDim * tWeb > 0)
            {
                // Calculate full-capacity.
                a = (hWeb + tlFl / 2 + tuFl / 2) * (bDim - tWeb);
                inertiaIxx = 4 * Math.Pow(a, 2) /
                              ((2 * (hWeb + tlFl / 2 + tuFl / 2) / tWeb) + (bDim - tWeb) / tuFl +
                                (bDim - tWeb) / tlFl);

                // The outstands are open strips outside the cell and add their own torsion
                // inertia.
                if (profType == ProfileType.WeldedBoxWebAndFlOutstand)
                {
                    inertiaIxx = inertiaIxx + (PropertiesForBulb.IvRectangle(flOut, tuFl) +
                                               PropertiesForBulb.IvRectangle(webOut, tWeb));
                }
                else
                {
                    inertiaIxx = inertiaIxx + (PropertiesForBulb.IvRectangle(flOut, tuFl) +
                                               PropertiesForBulb.IvRectangle(flOut, tlFl));
                }
                
                wx = 2 * a * Math.Min(tlFl, Math.Min(tuFl, tWeb));
            }
            else
            {
                // Large starting value so any present plate replaces it. If no plate is present,
                // Wx is still divided by this value.
                double dMin = 1000000000;   // a really large number...
                if (tuFl * bDim > 0)
                {
                    dMin = Math.Min(tuFl, dMin);
                }

                if (tlFl * bDim > 0)
                {
                    dMin = Math.Min(tlFl, dMin);
                }

                if (tWeb * hWeb > 0)
                {
                    dMin = Math.Min(tWeb, dMin);
                }

                if (dMin > 0)
                {
                    wx = inertiaIxx / (dMin);
                }
            }
            #endregion
        }

        /// <summary>
        /// Calculates plate area for paint relying on given dimensions
        /// </summary>
        /// <param name="profType">Profile type</param>
        /// <param name="hWeb">height</param>
        /// <param name="wTop">Top width</param>
        /// <param name="tTop">Top thickness</param>
        /// <param name="tBot">Bottom thickness</param>
        /// <param name="tWeb">Web thickness</param>
        /// <param name="flOut">Flange outstand</param>
        /// <param name="webOut">Web outstand</param>
        /// <returns>Paint area</returns>
        private static PfAreaValue BuildUpBoxPaintArea(ProfileType profType, 
            PfLengthValue hWeb, PfLengthValue wTop, PfLengthValue tTop, PfLengthValue tBot, 
            PfLengthValue tWeb, PfLengthValue flOut, PfLengthValue webOut)
        {
            PfLengthValue crslength = new PfLengthValue(0);
            if (profType == ProfileType.WeldedBoxFlangeOutstand)
            {
                // Welded box with flangeoutstand.
                crslength = 2 * (wTop + flOut + tTop + flOut + hWeb + flOut + 
                                 tBot + flOut);
            }
            else if(profType == ProfileType.WeldedBoxWebAndFlOutstand)
            {
                // For the web outstand type the perimeter includes the outstand faces and the web
                // tips.
                crslength = 2 * (wTop / 2 + flOut + tTop + flOut + hWeb + webOut + tWeb + webOut +
                                 (wTop - tWeb) / 2);
            }
        
            // Paint area per metre length equals the outline perimeter in metres times 1 m.
            return new PfAreaValue(crslength.ValueInMeter * 1);
        }

        /// <summary>
        /// Geometrically derive paint area for hollow box profile based on dimensions
        /// General purpose, should work for hollow box and bulb plate but not for buildup box.
        /// 
        /// method: calculate using neutral axis (NA).
        ///         calculate plate around NA then top and bot extensions.
        /// </summary>
        /// <param name="hDim">height total from outer surface</param>
        /// <param name="wTop">Flange width outer surface</param>
        /// <param name="outerRadius">Outer corner radius</param>
        /// <param name="addWTop">top width added plate</param>
        /// <param name="addTTop">top thicknesss added plate</param>
        /// <param name="addWBot">bottom width added plate</param>
        /// <param name="addTBot">bottow thickness added panot</param>
        /// <returns>Paint area</returns>
        private static PfAreaValue RectHollowPaintArea(PfLengthValue hDim, PfLengthValue wTop, 
            PfLengthValue outerRadius, PfLengthValue addWTop, PfLengthValue addTTop, 
            PfLengthValue addWBot, PfLengthValue addTBot)
        {
            // Each rounded corner replaces two straight legs of length r with a quarter circle.
            // Example: r = 10 mm gives 15.7 mm of arc in place of 20 mm.
            double quarterOfTheOuterCircumfience = Math.Abs(outerRadius) * Math.PI * 0.5;

            // Width and height lose 2r to take out the straight parts replaced by the arcs.
            double webHeight = hDim - outerRadius * 2;
            double totalWidth = wTop - outerRadius * 2;

            // top and bottom.
            double surfAreaTohtal = 2 * (totalWidth + quarterOfTheOuterCircumfience + webHeight +
                                         quarterOfTheOuterCircumfience + addTTop + addTBot);

            // add plate on top and bottom.
            if(addWTop > totalWidth)
            {
                // Top.
                surfAreaTohtal += (addWTop - totalWidth); 
            }

            // Only the part of an add plate wider than the straight box face adds exposed surface.
            if(addWBot > totalWidth)
            {
                // Bottom.
                surfAreaTohtal += (addWBot - totalWidth);   
            }

            return new PfAreaValue(surfAreaTohtal * 1);
        }

        #endregion

        #endregion
    }
}
