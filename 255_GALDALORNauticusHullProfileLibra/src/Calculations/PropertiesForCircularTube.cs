/*
 * Computes section properties of a circular tube stiffener, optionally with flat rectangular
 * additions above and below it, and builds its outline for plotting. CalculateCircularTube first
 * makes sure the profile carries circular tube dimensions. It then either delegates to
 * CircumferenceCalc and overrides its shear areas, or computes closed-form results through
 * GetCircularTubeResults and CircularSectProp. Both paths take corrosion-reduced sizes from
 * GetCircularTubeDimensions, which can also swap the upper addition for the attached plate.
 * GetCircularTubePlotPoints and CirclePoints produce a 41-point outer outline and a concentric
 * inner one, and the profile's Geometry is written as a side effect.
 */
namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    using ObjectModel;
    using ProfileFastUnits;

    using System;

    /// <summary>
    /// PropertiesForCircularTube class
    /// </summary>
    internal static class PropertiesForCircularTube
    {
        /// <summary>
        /// Calculates the circular tube.
        /// </summary>
        /// <param name="stiffProf">The profile geometry.</param>
        /// <param name="calcOpt">The calc option.</param>
        /// <returns>Properties</returns>
        internal static PropertiesForInternalUse CalculateCircularTube(StiffenerProfile stiffProf, CalculationOptions calcOpt)
        {
            // Secure that the type of the Dimension property of the stiffProf object is DimensionsForCircularTube
            DimensionsForCircularTube mInpDim;
            // Any exception while reading or converting the dimensions ends the calculation with a
            // null result. For example, a null Dimension makes the is-test false, and the property
            // read in the else branch then throws and is caught here.
            try
            {
                if (stiffProf.Dimension is DimensionsForCircularTube)
                {
                    mInpDim = (DimensionsForCircularTube)stiffProf.Dimension;
                }
                else
                {
                    // Other dimension types are turned into a bare tube. The profile height is
                    // taken as the outer diameter, so a height of 200 mm gives a 100 mm outer
                    // radius, and all four addition sizes are zero.
                    mInpDim = new DimensionsForCircularTube(
                                                stiffProf.Dimension.ProfileHeightInMillimeter * 0.5, // outer radius
                                                stiffProf.Dimension.WebThicknessInMillimeter, // web thickness
                                                0.0, // upper add. flange width
                                                0.0, // upper add. flange thickness
                                                0.0, // lower add. flange width
                                                0.0); // lower add. flange thickness
                    // The converted object is stored back on the profile, so later calls find the
                    // circular tube type directly.
                    stiffProf.Dimension = mInpDim;
                }
            }
            catch (System.Exception)
            {
                return null;
            }

            PropertiesForInternalUse oProp;
            switch (calcOpt)
            {
                case CalculationOptions.UseCircureferentialCode:
                    {
                        // Geometry is built before BasicResults runs. With no properties yet, the
                        // gravity centre passed for the plot points is zero.
                        stiffProf.Geometry = GetCircularTubePlotPoints(stiffProf, mInpDim, null);

                        /*
                        * Calculation with Prcircumf
                        */
                        oProp = CircumferenceCalc.BasicResults(stiffProf);

                        // The override multiplies Izz by a thickness made of both tube walls plus
                        // both addition thicknesses, then divides by the static moment. These
                        // sizes are read from mInpDim without the corrosion deductions. It is
                        // skipped when the moment is not positive, so the BasicResults value stays
                        // and there is no division by zero.
                        if ((double)oProp.StaticMomentAtNeutralAxisZ > 0d)
                        {
                            // overrule the shear area to be the shear area of a rectangle
                            oProp.ShearAreaY = (PfAreaValue)((double)oProp.Izz
                                                * ((2.0 * (double)mInpDim.WebThicknessLengthValue)
                                                + (double)mInpDim.UpperAddFlangeThicknessLengthValue
                                                + (double)mInpDim.LowerAddFlangeThicknessLengthValue)
                                                / (double)oProp.StaticMomentAtNeutralAxisZ);
                        }

                        // Same rule for ShearAreaZ, using Iyy and only the two wall thicknesses.
                        if ((double)oProp.StaticMomentAtNeutralAxisY > 0d)
                        {
                            // overrule the shear area to be the shear area of a rectangle
                            oProp.ShearAreaZ = (PfAreaValue)((double)oProp.Iyy
                                                * (2.0 * (double)mInpDim.WebThicknessLengthValue)
                                                / (double)oProp.StaticMomentAtNeutralAxisY);
                        }

                        // Geometry is rebuilt now that oProp holds the gravity centre, and
                        // GetCoordinatesFromGeometry is called only after this second assignment.
                        stiffProf.Geometry = GetCircularTubePlotPoints(stiffProf, mInpDim, oProp);//with real g.c.
                        oProp.GetCoordinatesFromGeometry();
                    }

                    break;

                // Default takes the same closed-form path as UsePraacinCode.
                case CalculationOptions.Default:
                case CalculationOptions.UsePraacinCode:
                    {
                        /*
                        * Calculation with Praacin
                        */
                        oProp = GetCircularTubeResults(stiffProf, mInpDim);
                        // Here the geometry is built once, after the results, using their gravity
                        // centre.
                        stiffProf.Geometry = GetCircularTubePlotPoints(stiffProf, mInpDim, oProp);//with real g.c.
                        break;
                    }

                default:
                    // This throw lies outside the try block, so it reaches the caller instead of
                    // producing a null result.
                    throw new ArgumentOutOfRangeException("calcOpt");
            }

            // ensure that the effective widths aren't larger that the gross ones
            CommonCalculations.CheckEffectiveWidths(stiffProf, ref oProp);

            // oProp may have been replaced through the ref argument of CheckEffectiveWidths before
            // it is returned.
            return oProp;
        }

        /// <summary>
        /// GetCircularTubeResults
        /// </summary>
        /// <param name="oProf">StiffenerProfile</param>
        /// <param name="mInpDim">DimensionsForCircularTube</param>
        /// <returns>PropertiesForInternalUse</returns>
        private static PropertiesForInternalUse GetCircularTubeResults(StiffenerProfile oProf, DimensionsForCircularTube mInpDim)
        {
            PfLengthValue r, d, ben, teb, vnd, ynd, z; // values
            // The corrosion-reduced outer radius and wall give the diameters; r = 99 and d = 9
            // give 198 and 180. The addition sizes go straight into CircularSectProp.
            GetCircularTubeDimensions(oProf, mInpDim, out r, out d, out ben, out teb, out vnd, out ynd, out z);
            double outerDia = 2.0 * (double)r, innerDia = outerDia - 2.0 * (double)d;
            PfAreaValue area;
            PfLengthValue zna, yna, zsa, ysa;
            PfInertiaValue propIx, propIy, propIz, inertiaIyz;
            PfSecModValue snaY, snaZ, propWx, wyPlastic, wzPlastic;
            PfAreaValue shearAreaY, shearAreaZ, paintArea;

            CircularSectProp((PfLengthValue)outerDia, (PfLengthValue)innerDia, ben, teb, vnd, ynd, out area, out zna, out propIx, out propIy, out propIz, out snaY, out snaZ, out shearAreaY, out shearAreaZ, out propWx, out paintArea, out wyPlastic, out wzPlastic);

            // The additions are centred on the vertical axis, so the horizontal gravity centre and
            // Iyz are zero. Both shear centre coordinates are also set to zero here rather than
            // computed.
            yna = (PfLengthValue)0.0;
            zsa = (PfLengthValue)0.0;
            ysa = (PfLengthValue)0.0;
            inertiaIyz = (PfInertiaValue)0.0;

            PropertiesForInternalUse oProp;
            // An existing CalcProp on the profile is reused and its values are overwritten; a new
            // object is created only when none exists.
            if (oProf.CalcProp != null)
            {
                oProp = oProf.CalcProp;
            }
            else
            {
                oProp = new PropertiesForInternalUse(oProf);
            }

            oProp.CrossSectionArea = area;
            oProp.Ixx = propIx;
            oProp.Iyy = propIy;
            oProp.Izz = propIz;
            oProp.Iyz = inertiaIyz;
            oProp.ShearAreaZ = shearAreaZ;
            oProp.ShearAreaY = shearAreaY;
            oProp.ShearCentreY = ysa;
            oProp.ShearCentreZ = zsa;
            oProp.StaticMomentAtNeutralAxisY = snaY;
            oProp.StaticMomentAtNeutralAxisZ = snaZ;
            oProp.GravityCentreY = yna;
            oProp.GravityCentreZ = zna;
            oProp.Wx = propWx;
            oProp.PaintAreaPerMeter = paintArea;
            oProp.WyPlastic = wyPlastic;
            oProp.WzPlastic = wzPlastic;
            // r has already lost half the web corrosion, so the width loses the web corrosion
            // twice in total. An outer radius of 100 with 2 mm corrosion gives r = 99 and a width
            // of 198 - 2 = 196. The thickness starts from the already reduced wall d and also
            // subtracts half the flange corrosion.
            oProp.EquivFlangeWidth = (PfLengthValue)(2.0 * (double)r - (double)oProf.CorrosionAdditionWebLengthValue);
            oProp.EquivFlangeThick = (PfLengthValue)((double)d - 0.5 * (double)oProf.CorrosionAdditionFlangeLengthValue);

            return oProp;
        }

        /// <summary>
        /// GetCircularTubeDimensions
        /// </summary>
        /// <param name="oProf">StiffenerProfile</param>
        /// <param name="mInpDim">DimensionsForCircularTube</param>
        /// <param name="radius">PfLengthValue</param>
        /// <param name="tWeb">PfLengthValue</param>
        /// <param name="addPlwTop">PfLengthValue</param>
        /// <param name="addPltTop">PfLengthValue</param>
        /// <param name="addPlwBot">PfLengthValue</param>
        /// <param name="addPltBot">PfLengthValue</param>
        /// <param name="neutrAxis">PfLengthValue</param>
        private static void GetCircularTubeDimensions(StiffenerProfile oProf, DimensionsForCircularTube mInpDim, out PfLengthValue radius, out PfLengthValue tWeb,
                                                   out PfLengthValue addPlwTop, out PfLengthValue addPltTop, out PfLengthValue addPlwBot, out PfLengthValue addPltBot, out PfLengthValue neutrAxis)
        {
            // The sizes read here are uncorroded; neutrAxis is always returned as zero.
            addPlwTop = mInpDim.UpperAddFlangeWidthLengthValue;
            addPltTop = mInpDim.UpperAddFlangeThicknessLengthValue;
            addPlwBot = mInpDim.LowerAddFlangeWidthLengthValue;
            addPltBot = mInpDim.LowerAddFlangeThicknessLengthValue;
            radius = mInpDim.OuterRadiusLengthValue;
            tWeb = mInpDim.WebThicknessLengthValue;
            neutrAxis = (PfLengthValue)0.0;

            // adding of additions:
            addPlwTop = (PfLengthValue)((double)addPlwTop - (double)oProf.CorrosionAdditionWebLengthValue);
            // After the web corrosion is taken off, an upper addition narrower than the attached
            // plate is replaced by the plate's full width and gross thickness. So a tube with no
            // upper addition (width 0, now negative) gets a 600 mm plate as its top addition.
            if ((double)addPlwTop < (double)oProf.PlateTotalWidthLengthValue)
            {
                addPlwTop = oProf.PlateTotalWidthLengthValue;
                addPltTop = oProf.PlateBruttoThicknessLengthValue;
            }

            // The thickness deductions run after that replacement. A substituted plate thickness
            // therefore also loses the flange corrosion, while the substituted width stays
            // unreduced.
            tWeb = (PfLengthValue)((double)tWeb - (double)oProf.CorrosionAdditionWebLengthValue);
            addPltTop = (PfLengthValue)((double)addPltTop - (double)oProf.CorrosionAdditionFlangeLengthValue);
            addPltBot = (PfLengthValue)((double)addPltBot - (double)oProf.CorrosionAdditionFlangeLengthValue);
            addPlwBot = (PfLengthValue)((double)addPlwBot - (double)oProf.CorrosionAdditionWebLengthValue);

            // Only half the web corrosion comes off the radius, which reduces the outer diameter
            // by the full value. Unlike the values below, the radius is not clamped at zero.
            radius = (PfLengthValue)((double)radius - (double)oProf.CorrosionAdditionWebLengthValue / 2);

            // securing of variable type
            PfLengthValue zero = new PfLengthValue(0.0);

            // un-allow values less than zero
            if ((double)tWeb < (double)zero)
            {
                // Large corrosion values can drive sizes negative; they are clamped to zero so the
                // formulas never see negative thicknesses or widths.
                tWeb = zero;
            }

            if ((double)addPltTop < (double)zero)
            {
                addPltTop = zero;
            }

            if ((double)addPltBot < (double)zero)
            {
                addPltBot = zero;
            }

            if ((double)addPlwTop < (double)zero)
            {
                addPlwTop = zero;
            }

            if ((double)addPlwBot < (double)zero)
            {
                addPlwBot = zero;
            }
        }

        /// <summary>
        /// GetCircularTubePlotPoints
        /// </summary>
        /// <param name="oProf">StiffenerProfile</param>
        /// <param name="mInpDim">DimensionsForCircularTube</param>
        /// <param name="oProp">PropertiesForInternalUse</param>
        /// <returns>GeometryForPlot</returns>
        public static GeometryForPlot GetCircularTubePlotPoints(StiffenerProfile oProf, DimensionsForCircularTube mInpDim, PropertiesForInternalUse oProp)
        {
            PfLengthValue r, d, ben, teb, vnd, ynd, z; // input values
            // The same corrosion-reduced sizes as the results are used, so the plot matches the
            // calculated section.
            GetCircularTubeDimensions(oProf, mInpDim, out r, out d, out ben, out teb, out vnd, out ynd, out z);
            double outerDia = 2.0 * (double)r, webThick = (double)d;
            double[] xEge, yEge, rEge;
            // The outer outline includes both additions; ynd here is the reduced lower addition
            // thickness.
            CirclePoints(outerDia, out xEge, out yEge, out rEge, (double)ben, (double)teb, (double)vnd, (double)ynd);

            double[] xInn, yInn, rInn;

            // The inner circle has no additions and is two walls smaller in diameter. The
            // eccentricity lifts it by one wall plus the lower addition thickness, which centres
            // it with the outer circle. Example: r = 99, wall 9, lower thickness 10 put the outer
            // centre at 109, and the inner radius of 90 with its bottom at 19 also centres it at
            // 109.
            CirclePoints(outerDia - 2 * webThick, out xInn, out yInn, out rInn, 0, 0, 0, 0, -(webThick + (double)ynd));
            PfLengthValue yna = (PfLengthValue)0.0, zna = (PfLengthValue)0.0;
            // Without properties, as in the first call of the circumferential branch, the gravity
            // centre passed on stays zero.
            if (oProp != null)
            {
                yna = oProp.GravityCentreY;
                zna = oProp.GravityCentreZ;
            }

            GeometryForPlot oGeom = new GeometryForPlot();
            // Both outlines are converted with the same gravity centre.
            oGeom.OuterCircumferencialPoints = MainCalculations.ConvertFromArraysToPlottingPoints(ref xEge, ref yEge, ref rEge, ref yna, ref zna);
            oGeom.InnerCircumferencialPoints = MainCalculations.ConvertFromArraysToPlottingPoints(ref xInn, ref yInn, ref rInn, ref yna, ref zna);
            return oGeom;
        }

        /// <summary>
        /// Return an array containing angular coordinates for a circle
        /// with specified diameter.
        /// Simple use: diameter only
        /// More complex: additions for flanges and eccentricity
        /// </summary>
        /// <param name="diameter">diameter</param>
        /// <param name="xValues">x coordinates</param>
        /// <param name="yValues">y coordinates</param>
        /// <param name="rValues">rValues</param>
        /// <param name="wTop">wTop</param>
        /// <param name="tTop">tTop</param>
        /// <param name="wBot">wBot</param>
        /// <param name="tBot">tBot</param>
        /// <param name="zEccentr">zEccentr</param>
        private static void CirclePoints(double diameter, out double[] xValues, out double[] yValues, out double[] rValues, double wTop = 0, double tTop = 0, double wBot = 0, double tBot = 0, double zEccentr = 0)
        {
            // Each outline has 41 points. Index 0 repeats index 1, 1 to 5 trace the lower
            // addition, 6 to 20 the right half of the circle, 21 to 26 the upper addition, and 27
            // to 40 the left half.
            xValues = new double[41];
            yValues = new double[41];
            rValues = new double[41];
            for (int i = 0; i < 41; i++)
            {
                rValues[i] = 0.0;
            }

            double r, an;

            r = diameter / 2;
            an = -Math.PI / 2;
            // Folding tBot into the eccentricity puts the lower addition below the circle, with
            // its bottom face at minus the zEccentr passed in. With zEccentr 0 and tBot 10, the
            // addition spans y 0 to 10 and the circle starts at y 10.
            zEccentr -= tBot;

            // Points 1 to 5 run from the circle's lowest point to the addition's left edge, round
            // its bottom and up its right edge. A zero width gives coincident points rather than
            // omitting them.
            xValues[1] = 0;
            yValues[1] = -zEccentr;
            xValues[2] = -wBot / 2;
            yValues[2] = -zEccentr;
            xValues[3] = -wBot / 2;
            yValues[3] = -zEccentr - tBot;
            xValues[4] = wBot / 2;
            yValues[4] = -zEccentr - tBot;
            xValues[5] = wBot / 2;
            yValues[5] = -zEccentr;

            // Fifteen points starting at -pi/2 in steps of pi/14 reach pi/2 at index 20, so this
            // loop covers the right half from bottom to top. The offset r - zEccentr puts the
            // lowest point at -zEccentr.
            for (int i = 6; i <= 20; i++)
            {
                xValues[i] = r * Math.Cos(an);
                yValues[i] = (r * Math.Sin(an)) + r - zEccentr;
                // rValues[k] is set to r where point k and the next point both lie on this arc.
                rValues[i - 1] = r;
                an += Math.PI / 2 / 7;
            }

            // The first loop pass marked index 5, the step from the addition onto the circle, so
            // it is cleared here.
            rValues[5] = 0.0;
            // Points 21 to 26 start and end at the top of the circle and trace the upper addition,
            // right edge first, with its top face tTop higher.
            xValues[21] = 0;
            yValues[21] = diameter - zEccentr;
            xValues[22] = wTop / 2;
            yValues[22] = diameter - zEccentr;
            xValues[23] = wTop / 2;
            yValues[23] = diameter - zEccentr + tTop;
            xValues[24] = -wTop / 2;
            yValues[24] = diameter - zEccentr + tTop;
            xValues[25] = -wTop / 2;
            yValues[25] = diameter - zEccentr;
            xValues[26] = 0;
            yValues[26] = diameter - zEccentr;
            // The angle continues from pi/2 + pi/14, so these points descend the left half and
            // index 40 lands at 3pi/2, the bottom again.
            for (int i = 27; i < 41; i++)
            {
                xValues[i] = r * Math.Cos(an);
                yValues[i] = (r * Math.Sin(an)) + r - zEccentr;
                rValues[i - 1] = r;
                an += Math.PI / 2 / 7;
            }

            // close properly
            xValues[0] = xValues[1];
            // Index 0 is filled last with a copy of point 1, the circle's lowest point, so the
            // outline closes where the left half ends.
            yValues[0] = yValues[1];
        }

        /// <summary>
        /// Calculates the circular tube.
        /// </summary>
        /// <param name="outDia">The out dia.</param>
        /// <param name="innDia">The inn dia.</param>
        /// <param name="bup">The bup.</param>
        /// <param name="tup">The tup.</param>
        /// <param name="blo">The blo.</param>
        /// <param name="tlo">The tlo.</param>
        /// <param name="area">The area.</param>
        /// <param name="zna">The zna.</param>
        /// <param name="inertiaIxx">The inertia Ixx.</param>
        /// <param name="inertiaIyy">The inertia Iyy.</param>
        /// <param name="inertiaIzz">The inertia Izz.</param>
        /// <param name="snaY">The sna Y.</param>
        /// <param name="snaZ">The sna Z.</param>
        /// <param name="shearAreaY">The shear area Y.</param>
        /// <param name="shearAreaZ">The shear area Z.</param>
        /// <param name="wv">The WV.</param>
        /// <param name="paintArea">The paint area.</param>
        /// <param name="wyPlastic">The wy plastic.</param>
        /// <param name="wzPlastic">The wz plastic.</param>
        private static void CircularSectProp(PfLengthValue outDia, PfLengthValue innDia, PfLengthValue bup, PfLengthValue tup, PfLengthValue blo, PfLengthValue tlo,
                out PfAreaValue area, out PfLengthValue zna, out PfInertiaValue inertiaIxx, out PfInertiaValue inertiaIyy, out PfInertiaValue inertiaIzz, out PfSecModValue snaY,
                out PfSecModValue snaZ, out PfAreaValue shearAreaY, out PfAreaValue shearAreaZ, out PfSecModValue wv, out PfAreaValue paintArea, out PfSecModValue wyPlastic, out PfSecModValue wzPlastic)
        {
            // t-up is the thickness of upper addition
            // t-lo is the thickness of lower addition
            // both may be 0 if no adds
            double IFu, IF = 0.0, IF2 = 0.0, thU, thL;
            // du and dt hold the outer and inner radii.
            double sinalfa = 0.0, alfa = 0.0;
            double du = (double)outDia / 2.0;
            double dt = (double)innDia / 2.0;

            zna = (PfLengthValue)0.0;
            shearAreaY = (PfAreaValue)0.0;
            shearAreaZ = (PfAreaValue)0.0;
            wv = (PfSecModValue)0.0;

            // first the areas
            IFu = Math.PI * (Math.Pow(du, 2.0) - Math.Pow(dt, 2.0));
            // Total area is the ring plus both additions. For diameters 200 and 180 with no
            // additions, this is pi·(100² − 90²) ≈ 5969.
            area = (PfAreaValue)(IFu + (double)bup * (double)tup + (double)blo * (double)tlo);

            // zna is the gravity centre's height above the tube centre, positive upward, with each
            // addition's centroid at du plus half its thickness. With no additions it is zero; a
            // zero area skips the division.
            if (area.ValueInSquareMeter > 0.0)
            {
                zna = (PfLengthValue)((((double)bup * (double)tup * (du + (double)tup / 2.0))
                                        - ((double)blo * (double)tlo * (du + (double)tlo / 2.0))) / (double)area);
            }

            // moment of area in crossection inertias
            thU = Math.Pow((double)outDia, 4d);
            thL = Math.Pow((double)innDia, 4d);
            IF = Math.PI * (thU - thL) / 64d;
            // Iyy adds the ring's own inertia, the ring area times zna², and, for each addition,
            // its own inertia plus its area times the squared distance du − zna + tup/2 above or
            // du + zna + tlo/2 below.
            inertiaIyy = (PfInertiaValue)(IF + (IFu * Math.Pow((double)zna, 2d)) + ((double)bup * Math.Pow((double)tup, 3d) / 12d)
                                          + ((double)blo * Math.Pow((double)tlo, 3d) / 12d) + ((double)bup * (double)tup * Math.Pow(((du - (double)zna) + ((double)tup / 2d)), 2d))
                                          + ((double)blo * (double)tlo * Math.Pow(((du + (double)zna) + ((double)tlo / 2d)), 2d)));
            // Izz needs no shift because the additions are centred on the vertical axis through
            // the tube centre.
            inertiaIzz = (PfInertiaValue)(IF + ((double)tup * Math.Pow((double)bup, 3d) / 12d) + ((double)tlo * Math.Pow((double)blo, 3d) / 12d));

            // polar inertia
            thU = Math.Pow((double)outDia, 4d);
            thL = Math.Pow((double)innDia, 4d);

            IF2 = Math.PI * (thU - thL) / 32d;
            // Polar inertia is twice the ring's bending inertia, plus
            // PropertiesForBulb.IvRectangle for each addition.
            inertiaIxx = (PfInertiaValue)(IF2 + (double)PropertiesForBulb.IvRectangle(bup, tup) + (double)PropertiesForBulb.IvRectangle(blo, tlo));

            // calculating alpha
            if ((double)zna <= 0.0 && du > 0.0)
            {
                // alfa is the half angle of the ring part below the neutral axis, on the side of
                // the lower plate added below. When zna = 0, alfa = pi/2, which is half the ring.
                alfa = (Math.PI / 2.0) - Math.Asin(-(double)zna / du);
            }
            else if ((double)zna > 0.0 && du > 0.0)
            {
                alfa = (Math.PI / 2.0) - Math.Asin((double)zna / du);
            }

            // Both branches give alfa = pi/2 − asin(|zna|/du). When |zna| exceeds du, Math.Asin
            // returns NaN, this test fails, and all sector terms become zero; a zero du leaves
            // alfa at zero with the same effect.
            if (alfa > 0.0)
            {
                sinalfa = Math.Sin(alfa);

                // Moment Of Area: (2/3)* r^3 * (alfa - sin * cos)
                // Real area over neutr.axis is alfa*du*du
                IFu = alfa * Math.Pow((double)du, 2d);
                IF = alfa * Math.Pow((double)dt, 2d);
                // IFu and IF are the areas of outer and inner sectors of half angle alfa. IF2 and
                // thL are their centroid distances, 2r·sin(alfa)/(3·alfa); at zna = 0 this gives
                // 4·du/(3·pi), the centroid of a half disc.
                IF2 = (double)outDia * sinalfa / (3d * alfa);
                thL = (double)innDia * sinalfa / (3d * alfa);
            }
            else
            {
                IFu = 0.0;
                IF = 0.0;
                IF2 = 0.0;
                thL = 0.0;
            }

            // snaY is the outer sector's first moment about the neutral axis minus the inner
            // one's. At zna = 0 this equals (2/3)(du³ − dt³), e.g. (2/3)(100³ − 90³) ≈ 180667.
            snaY = (PfSecModValue)((IFu * (IF2 - Math.Abs((double)zna))) - (IF * (thL - Math.Abs((double)zna))));

            // tm starts as both walls together, the cut width at the horizontal axis. The
            // following snaZ reuses the ring moment and adds b²t/8 per addition, the first moment
            // of half a plate about the vertical axis.
            double tm = ((double)outDia - (double)innDia);

            // from composite plates
            snaZ = (PfSecModValue)((double)snaY + ((((double)bup * (double)bup * (double)tup) + ((double)blo * (double)blo * (double)tlo)) / 8d));

            // With the axis above the tube centre, the upper addition joins the part above it. At
            // zna exactly zero, only the lower addition is added.
            if ((double)zna > 0.0)
            {
                snaY = (PfSecModValue)((double)snaY + ((double)bup * (double)tup * (du + ((double)tup / 2d) - (double)zna)));

                // Is upper part passing neutral axis
                if ((double)zna > du)
                {
                    // Moment of area on exedding part
                    snaY = (PfSecModValue)(((double)bup * (du + (double)tup - (double)zna) * (du + (double)tup - (double)zna)) / 2d);
                    // Once zna exceeds du, the axis lies inside the addition and the sector terms
                    // are already zero. snaY becomes b·h²/2 with h = du + tup − zna, and tm
                    // becomes the addition's width.
                    tm = (double)bup;
                }
            }
            else
            {
                // This is the mirror case for an axis at or below the centre; "- -zna" adds zna,
                // giving the distance du + tlo/2 − |zna|.
                snaY = (PfSecModValue)((double)snaY + ((double)blo * (double)tlo * (du + ((double)tlo / 2d) - -(double)zna)));
                if ((double)zna < -du)
                {
                    snaY = (PfSecModValue)(((double)blo * (du + (double)tlo - -(double)zna) * (du + (double)tlo - -(double)zna)) / 2d);
                    tm = (double)blo;
                }
            }

            if ((double)snaY > 0)
            {
                // Shear area follows I·t/S with tm as the cut width; without a positive moment it
                // falls back to two thirds of the total area.
                shearAreaZ = (PfAreaValue)(tm * (double)inertiaIyy / (double)snaY);
            }
            else
            {
                shearAreaZ = (PfAreaValue)(2d / 3d * (double)area);
            }

            // tm is reset to both walls. Each addition thickness is added only when it is less
            // than three times its width, so a zero-size addition adds nothing.
            tm = (double)outDia - (double)innDia;

            if ((double)tlo < (double)blo * 3d)
            {
                tm += (double)tlo;
            }

            if ((double)tup < (double)bup * 3d)
            {
                tm += (double)tup;
            }

            if ((double)snaZ > 0.0)
            {
                // The same I·t/S rule about the vertical axis uses Izz and snaZ.
                shearAreaY = (PfAreaValue)(tm * (double)inertiaIzz / (double)snaZ);
            }
            else
            {
                shearAreaY = (PfAreaValue)(2d / 3d * (double)area);
            }

            if ((double)outDia > 0.0)
            {
                // The torsional modulus is polar inertia over the outer radius; it stays zero for
                // a zero diameter.
                wv = (PfSecModValue)((double)inertiaIxx * 2d / (double)outDia);
            }

            // zna is moved from the tube centre to the bottom of the lower addition; with no
            // additions it becomes du.
            zna = (PfLengthValue)((double)zna + (du + (double)tlo));
            // The painted perimeter is the tube circumference plus, for each addition, twice its
            // width plus twice its thickness.
            paintArea = (PfAreaValue)(Math.PI * (double)outDia + (2d * ((double)bup + (double)tup + (double)blo + (double)tlo)));

            // get Wyc of the tube
            wyPlastic = (PfSecModValue)((Math.Pow((double)outDia, 3d) - Math.Pow((double)innDia, 3d)) / 6d);
            // wyPlastic starts as (D³ − d³)/6, e.g. (200³ − 180³)/6 ≈ 361333. wzPlastic copies
            // that value and adds b²t/4 for each addition.
            wzPlastic = wyPlastic;

            wzPlastic = (PfSecModValue)((double)wzPlastic + ((Math.Pow((double)bup, 2d) * (double)tup / 4d) + ((Math.Pow((double)blo, 2d) * (double)tlo) / 4d)));
            // bt and bc are the addition areas, and zt and zc are their centroid distances from
            // the tube centre; each area times its distance is added to wyPlastic.
            double bt = (double)tup * ((double)bup);
            double bc = (double)tlo * ((double)blo);
            double zt = (double)outDia / 2d + (double)tup / 2d;
            double zc = ((double)outDia / 2d) + ((double)tlo / 2d);

            // Include the addition plates
            wyPlastic = (PfSecModValue)((double)wyPlastic + ((bt * zt) + (bc * zc)));
        }
    }
}
