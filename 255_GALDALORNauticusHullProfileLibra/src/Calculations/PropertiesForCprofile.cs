/*
 * Computes section properties and the outline of a C (channel) stiffener profile, with optional
 * extra plates at top and bottom, after reducing its dimensions by corrosion additions.
 * CalculateCProfile is the entry point. It first makes sure the profile carries C-profile
 * dimensions. It then either computes properties analytically from rectangles and arc corrections
 * (UsePrelimCode), or builds the outline first and passes it to CircumferenceCalc
 * (UseCircureferentialCode). Both the property and the outline code take their values from
 * GetCprofileDimensions, so they use the same net dimensions. Results go into the profile's
 * existing properties object when it has one, and the outline is stored in oProf.Geometry.
 */
using System;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    /// <summary>
    /// Stateless helper: every method works only on its arguments and on the StiffenerProfile
    /// passed in.
    /// </summary>
    internal static class PropertiesForCprofile
    {
        /// <summary>
        /// Returns null when the dimensions cannot be read or converted. A null profile or a null
        /// Dimension ends in the catch block rather than in an exception to the caller. An unknown
        /// calcOpt throws.
        /// </summary>
        internal static PropertiesForInternalUse CalculateCProfile(StiffenerProfile oProf, CalculationOptions calcOpt)
        {
            DimensionsForCprofile mInpDim;

            try
            {
                // Any other dimension type is rebuilt as C-profile dimensions from its height,
                // flange width and thicknesses. It is written back into oProf so later calls take
                // the first branch.
                if (oProf.Dimension is DimensionsForCprofile)
                {
                    mInpDim = (DimensionsForCprofile)oProf.Dimension;
                }
                else
                {
                    // Possibly coming from a specialization with user inputs given as general T profile
                    mInpDim = new DimensionsForCprofile(oProf.Dimension.ProfileHeightInMillimeter,
                        oProf.Dimension.FlangeWidthInMillimeter, oProf.Dimension.WebThicknessInMillimeter,
                        oProf.Dimension.FlangeThicknessInMillimeter, 0, 0, 0);
                    oProf.Dimension = mInpDim;
                }
            }
            catch (Exception)
            {
                return null;
            }

            PropertiesForInternalUse mProp;

            switch (calcOpt)
            {
                case CalculationOptions.UsePrelimCode:
                    // The properties are computed before the outline so the outline can be shifted
                    // by the gravity centre they contain. The paint area then comes from that
                    // shifted outline, overwriting the zero set in GetCProfileResults.
                    mProp = GetCProfileResults(oProf, mInpDim);
                    oProf.Geometry = GetCProfilePlotPoints(oProf, mInpDim, mProp);
                    mProp.PaintAreaPerMeter = CommonCalculations.PaintAreaFromOuterGeometry(oProf.Geometry.OuterCircumferencialPoints, 0.0, 0.0);
                    break;

                case CalculationOptions.UseCircureferentialCode:
                    // With no properties the offsets are zero, so this first outline is in the
                    // profile's local frame. It is stored on oProf before BasicResults is called,
                    // which receives only the profile.
                    oProf.Geometry = GetCProfilePlotPoints(oProf, mInpDim, null);
                    mProp = CircumferenceCalc.BasicResults(oProf);
                    // Rebuilt once the gravity centre is known, so the stored outline is relative
                    // to it.
                    oProf.Geometry = GetCProfilePlotPoints(oProf, mInpDim, mProp);
                    mProp.GetCoordinatesFromGeometry();

                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(calcOpt));
            }

            // Runs for both options and may change mProp through the ref argument.
            CommonCalculations.CheckEffectiveWidths(oProf, ref mProp);

            return mProp;
        }



        /// <summary>
        /// Gets the net dimensions, then the raw section values from ChannelSectProp. It applies
        /// the mirror option and copies everything into a PropertiesForInternalUse, reusing
        /// oProf.CalcProp when it is set.
        /// </summary>
        private static PropertiesForInternalUse GetCProfileResults(StiffenerProfile oProf, DimensionsForCprofile mInpDim)
        {
            PfLengthValue hCprof;
            PfLengthValue tWeb;
            PfLengthValue cDim;
            PfLengthValue straightNose;
            PfLengthValue addPlwTop;
            PfLengthValue addPltTop;
            PfLengthValue addPlwBot;
            PfLengthValue addPltBot;
            PfLengthValue noseRadi;
            PfLengthValue innerRadi;
            PfAngleValue neckAngle;
            PfLengthValue neutrAxis;
            PfAreaValue area;
            PfLengthValue yna;
            PfLengthValue zna;
            PfInertiaValue inertiaIxx;
            PfInertiaValue inertiaIyy;
            PfInertiaValue inertiaIzz;
            PfInertiaValue inertiaIyz;
            PfSecModValue snaY;
            PfSecModValue snaZ;
            PfSecModValue wv;
            PfAreaValue shearAreaY;
            PfLengthValue shearCenterY;
            PfAreaValue shearAreaZ;
            PfLengthValue shearCenterZ;
            GetCprofileDimensions(oProf, mInpDim, out hCprof, out tWeb, out cDim, out straightNose, out addPlwTop, out addPltTop, out addPlwBot, out addPltBot, out noseRadi, out innerRadi, out neckAngle, out neutrAxis);
            // Equivalent flange thickness: the straight tip height plus the nose radius. It is
            // used for the flange area in the shear calculations and reported as EquivFlangeThick.
            PfLengthValue averageT = (PfLengthValue)(straightNose + noseRadi);
            ChannelSectProp(hCprof, tWeb, cDim, noseRadi, innerRadi, addPlwBot, addPltBot, addPlwTop, addPltTop, straightNose, neckAngle, averageT, out area, out yna, out zna, out inertiaIxx, out inertiaIyy, out inertiaIzz, out inertiaIyz, out snaY, out snaZ, out shearAreaY, out shearAreaZ, out shearCenterY, out shearCenterZ, out wv);

            // Flip geometrical properties if so requested

            if (oProf.FlipGeometryAboutVerticalAxis)
            {
                // Mirroring about the vertical axis only changes the sign of horizontal positions.
                // Vertical positions and the inertias are left as computed.
                yna = yna * -1;
                shearCenterY = shearCenterY * -1;
            }



            PropertiesForInternalUse oProp;
            if (oProf.CalcProp != null)
            {
                oProp = oProf.CalcProp;
            }
            else
            {
                oProp = new PropertiesForInternalUse(oProf);
            }

            oProp.CrossSectionArea = area;
            // Zeroed here; only the UsePrelimCode path fills it in afterwards from the outline.
            oProp.PaintAreaPerMeter = new PfAreaValue(0);
            oProp.Ixx = inertiaIxx;
            oProp.Iyy = inertiaIyy;
            oProp.Izz = inertiaIzz;
            oProp.Iyz = inertiaIyz;
            oProp.ShearAreaZ = shearAreaZ;
            oProp.ShearAreaY = shearAreaY;
            oProp.ShearCentreY = shearCenterY;
            oProp.ShearCentreZ = shearCenterZ;
            oProp.StaticMomentAtNeutralAxisY = snaY;
            oProp.StaticMomentAtNeutralAxisZ = snaZ;
            oProp.GravityCentreY = yna;
            oProp.GravityCentreZ = zna;
            oProp.Wx = wv;
            // Net flange width including the web. Example: flange 80, web 10, web corrosion 1
            // gives cDim 70 and tWeb 9, so 79.
            oProp.EquivFlangeWidth = cDim + tWeb;
            oProp.EquivFlangeThick = averageT;


            return oProp;
        }


        /// <summary>
        /// Turns the input dimensions into net values by deducting the corrosion additions. It then
        /// clamps them so no negative size reaches the outline or section code. neutrAxis is always
        /// returned as zero.
        /// </summary>
        private static void GetCprofileDimensions(StiffenerProfile oProf, DimensionsForCprofile mInpDim, out PfLengthValue hCprof, out PfLengthValue tWeb, out PfLengthValue cDim, out PfLengthValue straightNose, out PfLengthValue addPlwTop, out PfLengthValue addPltTop, out PfLengthValue addPlwBot, out PfLengthValue addPltBot, out PfLengthValue noseRadi, out PfLengthValue innerRadi, out PfAngleValue neckAngle, out PfLengthValue neutrAxis)
        {
            addPlwTop = mInpDim.UpperAddFlangeWidthLengthValue;
            addPltTop = mInpDim.UpperAddFlangeThicknessLengthValue;
            addPlwBot = mInpDim.LowerAddFlangeWidthLengthValue;
            addPltBot = mInpDim.LowerAddFlangeThicknessLengthValue;

            hCprof = mInpDim.ProfileHeightLengthValue;
            tWeb = mInpDim.WebThicknessLengthValue;
            // The flange outstand beyond the web is taken from the gross web thickness, before
            // tWeb is reduced further down.
            cDim = mInpDim.FlangeWidthLengthValue - tWeb;
            noseRadi = mInpDim.FlangeRadiusLengthValue;
            innerRadi = mInpDim.WebToFlangeRadiusLengthValue;
            neutrAxis = 0;

            neckAngle = mInpDim.FlangeNeckAngleValue;
            straightNose = mInpDim.ChannelStraightNoseHeightLengthValue;

            // Tolerance below which a thickness counts as absent.
            PfLengthValue platethickMinimum = new PfLengthValue(0.000001);

            // Profile geometry shall always be based on net values
            addPlwTop -= oProf.CorrosionAdditionWebLengthValue;
            // The top plate is never narrower than the attached plate. When it is widened, its
            // thickness is replaced by the plate's gross thickness, which the flange corrosion
            // then reduces.
            if (addPlwTop < oProf.PlateTotalWidthLengthValue)
            {
                addPlwTop = oProf.PlateTotalWidthLengthValue;
                addPltTop = oProf.PlateBruttoThicknessLengthValue;
            }
            tWeb -= oProf.CorrosionAdditionWebLengthValue;
            addPltTop -= oProf.CorrosionAdditionFlangeLengthValue;
            addPltBot -= oProf.CorrosionAdditionFlangeLengthValue;
            addPlwBot -= oProf.CorrosionAdditionWebLengthValue;
            // With no top plate (or bottom plate below), the flange's outer face is exposed, so
            // the height loses half the flange corrosion per side. Example: height 200 with flange
            // corrosion 2 and no plates becomes 198.
            if (addPltTop < platethickMinimum)
            {
                hCprof -= oProf.CorrosionAdditionFlangeLengthValue / 2.0;
            }
            if (addPltBot < platethickMinimum)
            {
                hCprof -= oProf.CorrosionAdditionFlangeLengthValue / 2.0;
            }
            // Half the flange corrosion comes off the nose radius and the straight tip together.
            // Example with corrosion 2: radius 5 becomes 4 and the tip loses 1. With radius 0.5
            // the radius drops to 0 and the tip loses 1.5.
            if (System.Math.Abs(noseRadi) > oProf.CorrosionAdditionFlangeLengthValue / 2.0)
            {
                noseRadi -= oProf.CorrosionAdditionFlangeLengthValue / 2.0;
                straightNose -= oProf.CorrosionAdditionFlangeLengthValue / 2.0;
            }
            else
            {
                straightNose -= (oProf.CorrosionAdditionFlangeLengthValue - noseRadi);
                noseRadi = 0;
            }

            if (innerRadi > platethickMinimum)
            {
                // An existing fillet grows by a quarter of both corrosions combined. Example:
                // flange 2 plus web 1 adds 0.75.
                innerRadi += (oProf.CorrosionAdditionFlangeLengthValue + oProf.CorrosionAdditionWebLengthValue) / 4.0;
            }
            if (tWeb < platethickMinimum)
            {
                // Adding the too-small web thickness to cDim keeps cDim + tWeb unchanged once tWeb
                // is clamped to zero below.
                cDim += tWeb;
            }


            PfLengthValue zero = new PfLengthValue(0);
            if (tWeb < zero)
            {
                tWeb = zero;
            }
            if (addPltTop < zero)
            {
                addPltTop = zero;
            }
            if (addPltBot < zero)
            {
                addPltBot = zero;
            }

            if (addPlwTop < zero)
            {
                addPlwTop = zero;
            }
            if (addPlwBot < zero)
            {
                addPlwBot = zero;
            }
            if (hCprof < zero)
            {
                hCprof = zero;
            }
            if (noseRadi < zero)
            {
                noseRadi = zero;
            }
            // Keeps the total flange width cDim + tWeb from going negative.
            if (cDim < -tWeb)
            {
                cDim.ValueInMeter = -tWeb.ValueInMeter;
            }
            if (straightNose < zero)
            {
                straightNose = zero;
            }

        }

        /// <summary>
        /// Builds the outline from the same net dimensions as the property code. With oProp null,
        /// the points stay in the local frame whose origin is the bottom centre of the section.
        /// With properties, the gravity centre is passed as the offset.
        /// </summary>
        public static GeometryForPlot GetCProfilePlotPoints(StiffenerProfile oProf, DimensionsForCprofile mInpDim, PropertiesForInternalUse oProp)
        {
            double[] xVals;
            double[] yVals;
            double[] zVals = null;
            PfLengthValue hCprof;
            PfLengthValue tWeb;
            PfLengthValue cDim;
            PfLengthValue straightNose;
            PfLengthValue addPlwTop;
            PfLengthValue addPltTop;
            PfLengthValue addPlwBot;
            PfLengthValue addPltBot;
            PfLengthValue noseRadi;
            PfLengthValue innerRadi;
            PfAngleValue neckAngle;
            PfLengthValue neutrAxis;
            GetCprofileDimensions(oProf, mInpDim, out hCprof, out tWeb, out cDim, out straightNose, out addPlwTop, out addPltTop, out addPlwBot, out addPltBot, out noseRadi, out innerRadi, out neckAngle, out neutrAxis);

            ChannelPoints(out xVals, out yVals, hCprof, tWeb, cDim, noseRadi, innerRadi, addPlwTop, addPltTop, addPlwBot, addPltBot, straightNose, neckAngle, neutrAxis);



            PfLengthValue mOffset_y = 0;
            PfLengthValue mOffset_z = 0;

            if (oProp != null)
            {
                mOffset_y = oProp.GravityCentreY;
                mOffset_z = oProp.GravityCentreZ;
            }

            if (oProf.FlipGeometryAboutVerticalAxis)
            {
                // Only the horizontal coordinates are mirrored; the arrays are built with lower
                // bound zero.
                for (int ii = xVals.GetLowerBound(0); ii <= xVals.GetUpperBound(0); ii++)
                {
                    xVals[ii] *= -1;
                }
            }


            GeometryForPlot oGp = new GeometryForPlot();

            oGp.OuterCircumferencialPoints = MainCalculations.ConvertFromArraysToPlottingPoints(ref xVals, ref yVals, ref zVals, ref mOffset_y, ref mOffset_z);

            return oGp;
        }

        /// <summary>
        /// Fills 33 contour points, tracing the section from the bottom centre. It goes left and up
        /// the web's outer face, across the top plate, and out to the top flange tip. It then
        /// follows the underside of the top flange back to the web, mirrors that down to the bottom
        /// flange, and returns along the bottom plate. Index 0 repeats index 1.
        /// </summary>
        private static void ChannelPoints(out double[] xVals, out double[] yVals, double hWeb, double tWeb, double cDim, double noseRadi, double innerRadi, double wTop, double tTop, double wBot, double tBot, double straightNose, PfAngleValue neckAngle, double neutrAxis = 0)
        {
            xVals = new double[33];
            yVals = new double[33];
            xVals[1] = 0;
            yVals[1] = 0;

            // Left half of the bottom plate, then up the web face at -tWeb/2.
            xVals[2] = -wBot / 2.0;
            yVals[2] = 0 - neutrAxis;

            xVals[3] = -wBot / 2.0;
            yVals[3] = tBot - neutrAxis;

            xVals[4] = -tWeb / 2.0;
            yVals[4] = tBot - neutrAxis;

            xVals[5] = -tWeb / 2.0;
            yVals[5] = tBot + hWeb - neutrAxis;

            // Top plate, drawn centred on the web centre line.
            xVals[6] = -wTop / 2.0;
            yVals[6] = tBot + hWeb - neutrAxis;

            xVals[7] = -wTop / 2.0;
            yVals[7] = tBot + tTop + hWeb - neutrAxis;

            xVals[8] = wTop / 2.0;
            yVals[8] = tBot + tTop + hWeb - neutrAxis;

            xVals[9] = wTop / 2.0;
            yVals[9] = tBot + hWeb - neutrAxis;

            // Top flange tip: the vertical straight part of height straightNose.
            xVals[10] = tWeb / 2.0 + cDim;
            yVals[10] = tBot + hWeb - neutrAxis;

            xVals[11] = tWeb / 2.0 + cDim;
            yVals[11] = tBot + hWeb - straightNose - neutrAxis;


            for (int ii = 1; ii <= 4; ii++)
            {
                // The nose arc spans 90 degrees minus the neck angle in three steps, starting at
                // 0. Point 12 therefore coincides with point 11. Example: a neck angle of 10
                // degrees gives 0, 26.7, 53.3 and 80 degrees.
                double myAng = (Math.PI / 2 - neckAngle.ValueInRadians) * (ii - 1) / 3;
                xVals[11 + ii] = tWeb / 2.0 + cDim - noseRadi
                                 + noseRadi * Math.Cos(myAng);
                yVals[11 + ii] = tBot + hWeb - straightNose
                                 - Math.Sin(myAng) * noseRadi - neutrAxis;
            }

            // Horizontal shrink factor of each arc. The sloped flange underside is the flange
            // outstand minus the nose and fillet shares r * mCFac.
            double mCFac = 1 - Math.Cos(Math.PI / 2 - neckAngle.ValueInRadians);


            // Level where the underside, sloping down toward the web at the neck angle, meets the
            // inner fillet. With a neck angle of zero it stays at the level of point 15.
            double aa = yVals[15] - Math.Tan(neckAngle.ValueInRadians) *
                        (cDim - noseRadi * mCFac - innerRadi * mCFac);

            for (int ii = 3; ii >= 0; ii--)
            {
                double myAng = (Math.PI / 2 - neckAngle.ValueInRadians) * ii / 3;

                // The inner fillet runs from full angle down to zero, ending on the web face at x
                // = tWeb/2 (point 19).
                xVals[19 - ii] = tWeb / 2.0 + innerRadi * (1 - Math.Cos(myAng));
                yVals[19 - ii] = aa - innerRadi *
                                 (Math.Sin(Math.PI / 2 - neckAngle.ValueInRadians) - Math.Sin(myAng));
            }

            // Mirrors that level about the web's mid-height tBot + hWeb/2 for the bottom flange.
            aa = 2 * tBot + hWeb - aa;

            for (int ii = 0; ii <= 3; ii++)
            {
                double myAng = (Math.PI / 2 - neckAngle.ValueInRadians) * ii / 3;

                xVals[20 + ii] = tWeb / 2.0 + innerRadi * (1 - Math.Cos(myAng));
                yVals[20 + ii] = aa + innerRadi *
                                 (Math.Sin(Math.PI / 2 - neckAngle.ValueInRadians) - Math.Sin(myAng));
            }

            // Bottom nose arc in reverse order so the contour keeps running toward the flange tip.
            for (int ii = 4; ii >= 1; ii--)
            {
                double myAng = (Math.PI / 2 - neckAngle.ValueInRadians) * (ii - 1) / 3;
                xVals[28 - ii] = tWeb / 2.0 + cDim - noseRadi
                                 + noseRadi * Math.Cos(myAng);
                yVals[28 - ii] = tBot + straightNose + Math.Sin(myAng) *
                                 noseRadi - neutrAxis;
            }

            xVals[28] = tWeb / 2.0 + cDim;
            yVals[28] = tBot + straightNose - neutrAxis;

            xVals[29] = tWeb / 2.0 + cDim;
            yVals[29] = tBot - neutrAxis;

            xVals[30] = wBot / 2.0;
            yVals[30] = tBot - neutrAxis;

            xVals[31] = wBot / 2.0;
            yVals[31] = 0 - neutrAxis;

            xVals[32] = 0;
            yVals[32] = 0 - neutrAxis;

            // Closes the contour by repeating the first point at index 0.
            xVals[0] = xVals[1];
            yVals[0] = yVals[1];
        }



        /// <summary>
        /// Works with the web centre line as y = 0 and the underside of the bottom plate as z = 0.
        /// It starts from the web rectangle and adds or removes flange blocks, arc corners,
        /// sloped-flange blocks and plates through the CommonCalculations helpers. These update
        /// area, centroid and inertias by ref, so their call order sets what each later step sees.
        /// </summary>
        private static void ChannelSectProp(double hCprof, double tWeb, double cDim, double noseRadius, double innerRadius, double addPlwBot, double addPltBot, double addPlwTop, double addPltTop, double straightNose, PfAngleValue neckAngle, double averageT, out PfAreaValue area, out PfLengthValue yna, out PfLengthValue zna, out PfInertiaValue inertiaIxx, out PfInertiaValue inertiaIyy, out PfInertiaValue inertiaIzz, out PfInertiaValue inertiaIyz, out PfSecModValue snaY, out PfSecModValue snaZ, out PfAreaValue shearAreaY, out PfAreaValue shearAreaZ, out PfLengthValue shearCenterY, out PfLengthValue shearCenterZ, out PfSecModValue wv)
        {
            area = hCprof * tWeb;
            yna = 0;
            zna = addPltBot + hCprof / 2;
            // Thin-rectangle torsion value of the web alone; it is replaced further down.
            inertiaIxx = hCprof * Math.Pow(tWeb, 3) / 3;
            inertiaIyy = tWeb * Math.Pow(hCprof, 3) / 12;
            inertiaIzz = hCprof * Math.Pow(tWeb, 3) / 12;
            inertiaIyz = 0;
            shearCenterZ = 0; // With respect to gravity centre

            // The lowest plate, parallell with gravity flange
            CommonCalculations.AddPlateToProfile(cDim, straightNose, (tWeb + cDim) / 2, addPltBot + hCprof - straightNose
                                                                                                / 2, ref area,
                                                                                                     ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, true, false);
            // The straight part of the nose
            CommonCalculations.AddPlateToProfile(cDim, straightNose, (tWeb + cDim) / 2, addPltBot + straightNose / 2, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, true, false);

            // The straight part of the nose
            CommonCalculations.SubtractRadiCorner(addPltBot + hCprof - straightNose, noseRadius, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, Math.PI / 2 - neckAngle.ValueInRadians, true, true, false, tWeb / 2 + cDim - noseRadius, true);

            // Vertical extent of the nose arc, noseRadius times the cosine of the neck angle.
            double dummy1 = noseRadius * Math.Sin(Math.PI / 2 - neckAngle.ValueInRadians);

            CommonCalculations.SubtractRadiCorner(addPltBot + straightNose + dummy1, noseRadius, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, Math.PI / 2 - neckAngle.ValueInRadians, true, true, true, tWeb / 2 + cDim - noseRadius, true);

            // cos(pi/2 - neck) equals sin(neck), so cosDir and sinDir hold the same value.
            double sinDir = Math.Sin(neckAngle.ValueInRadians);
            double cosDir = Math.Cos(Math.PI / 2 - neckAngle.ValueInRadians);
            // Horizontal length of the sloped flange underside, as in ChannelPoints.
            double hToPoint = cDim - (noseRadius - noseRadius * cosDir) - (innerRadius - innerRadius * cosDir);
            // Vertical drop from the end of the straight tip to the start of the inner fillet.
            double goDown = dummy1 + hToPoint * Math.Tan(neckAngle.ValueInRadians);
            // The sloped part is modelled as a rectangle of the mean height. With a neck angle of
            // zero, goDown equals dummy1, so heightMid equals the nose radius.
            double heightMid = (dummy1 + goDown) / 2;
            double zzzz = addPltBot + hCprof - straightNose - heightMid / 2;

            CommonCalculations.AddPlateToProfile(hToPoint, heightMid, (tWeb + hToPoint) / 2 + innerRadius * (1 - cosDir), zzzz, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, true, false);

            // Same value again, reused for the bottom flange's sloped block.
            hToPoint = cDim - (noseRadius - noseRadius * cosDir) - (innerRadius - innerRadius * cosDir);
            zzzz = addPltBot + straightNose + heightMid / 2;

            CommonCalculations.AddPlateToProfile(hToPoint, heightMid, (tWeb + hToPoint) / 2 + innerRadius * (1 - cosDir), zzzz, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, true, false);

            zzzz = addPltBot + hCprof - straightNose - goDown - innerRadius * Math.Sin(Math.PI / 2 - neckAngle.ValueInRadians);
            CommonCalculations.SubtractRadiCorner(zzzz, innerRadius, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, Math.PI / 2 - neckAngle.ValueInRadians, true, false, false, tWeb / 2 + innerRadius, false);

            zzzz = addPltBot + straightNose + goDown;
            CommonCalculations.SubtractRadiCorner(zzzz, innerRadius, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, Math.PI / 2 - neckAngle.ValueInRadians, true, false, true, tWeb / 2 + innerRadius, false);

            // Narrow strip between the web face and the start of the sloped part, as wide as the
            // fillet's horizontal extent and goDown tall.
            hToPoint = innerRadius * (1 - cosDir);
            zzzz = addPltBot + hCprof - straightNose - goDown / 2;

            CommonCalculations.AddPlateToProfile(hToPoint, goDown, (tWeb + hToPoint) / 2, zzzz, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, true, false);

            zzzz = addPltBot + straightNose + goDown / 2;

            CommonCalculations.AddPlateToProfile(hToPoint, goDown, (tWeb + hToPoint) / 2, zzzz, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, true, false);

            // Equivalent flange thickness for torsion. Ixx is rebuilt from the clear web height
            // between two such flanges plus the two flanges, discarding what the previous steps
            // added to it.
            double hLimit = straightNose + (goDown + dummy1) / 2.0;
            inertiaIxx = PropertiesForBulb.IvRectangle(hCprof - 2 * hLimit, tWeb);
            inertiaIxx += 2 * PropertiesForBulb.IvRectangle(cDim + tWeb, hLimit);
            // Iyz from the channel parts is set to zero before the plates are added.
            inertiaIyz = 0;

            // Both plates are centred on the web centre line (y = 0).
            CommonCalculations.AddPlateToProfile(addPlwBot, addPltBot, 0, addPltBot / 2, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, true, false);

            CommonCalculations.AddPlateToProfile(addPlwTop, addPltTop, 0, addPltBot + hCprof + addPltTop / 2, ref area, ref yna, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref inertiaIyz, true, false);
            // Adds a corner contribution at each web-to-flange junction, using the flange depth to
            // the fillet plus the plate thickness.
            inertiaIxx += CommonCalculations.LBeamCornerEffectForIxx(straightNose + goDown + addPltTop, tWeb, innerRadius);
            inertiaIxx += CommonCalculations.LBeamCornerEffectForIxx(straightNose + goDown + addPltBot, tWeb, innerRadius);

            // Vertical limits of the plain web between the two fillets.
            double yDummy = addPltBot + straightNose + goDown + innerRadius * sinDir;
            double yDummy2 = addPltBot + hCprof - straightNose - goDown - innerRadius * sinDir;

            // The first-moment formula below only holds when the centroid lies in the plain web.
            // Otherwise the shear area falls back to two thirds of the area and wv to zero.
            if ((zna > yDummy) && (zna < yDummy2))
            {
                double suTop = zna - addPltBot;
                // First moment of the material below the centroid: the web strip, the bottom plate
                // and the bottom flange, each area times its lever arm to zna.
                snaY = Math.Pow(suTop, 2) * tWeb / 2.0
                       + addPlwBot * addPltBot * (zna - addPltBot / 2.0)
                       + cDim * averageT * (zna - addPltBot - averageT / 2.0);

                if (snaY > 0)
                {
                    // Shear area from I * t / S. Example: Iyy 1e-5, tWeb 0.01 and snaY 2e-4 give
                    // 5e-4.
                    shearAreaZ = inertiaIyy * tWeb / snaY;
                }
                else
                {
                    shearAreaZ = 0;
                }
                // Divides the torsion value by the thickest part. Example: Ixx 2e-8 with the
                // thickest part 0.01 gives 2e-6.
                double wTmp = Math.Max(tWeb, Math.Max(addPltBot, Math.Max(addPltTop, averageT)));
                if (wTmp > 0)
                {
                    wv = inertiaIxx / wTmp;
                }
                else
                {
                    wv = 0;
                }
            }
            else
            {
                snaY = 0;
                shearAreaZ = 2.0 / 3.0 * area;
                wv = 0;
            }

            // Calculation of snaZdummy for both positive and negative zna
            double dummyWidth;
            double zTop;
            // Part of the top plate left of the centroid. If its half width passes yna, width w/2
            // + yna with lever half that width. Otherwise the whole plate with lever yna.
            if (addPlwTop / 2.0 > yna)
            {
                dummyWidth = addPlwTop / 2.0 + yna;
                zTop = dummyWidth / 2.0;
            }
            else
            {
                dummyWidth = addPlwTop;
                zTop = yna;
            }

            double zBot;
            // The same for the bottom plate, with hToPoint reused as its width.
            if (addPlwBot / 2.0 > yna)
            {
                hToPoint = addPlwBot / 2.0 + yna;
                zBot = hToPoint / 2.0;
            }
            else
            {
                hToPoint = addPlwBot;
                zBot = yna;
            }

            snaZ = addPltTop * dummyWidth * zTop + addPltBot * hToPoint * zBot;
            // The centroid lies within the web: only the web part to its left counts, and the cut
            // thickness is the web height.
            if (yna < tWeb / 2)
            {
                heightMid = hCprof;
                snaZ += hCprof * Math.Pow(tWeb / 2.0 + yna, 2) / 2;
            }
            else
            {
                // heightMid is reused here as the summed flange thickness (2 * averageT) that
                // carries horizontal shear; plate thicknesses are added below only when their half
                // width passes the centroid. In the web branch above heightMid is the web height
                // cut at the centroid.
                heightMid = averageT * 2.0;
                snaZ += tWeb * hCprof * yna + heightMid * Math.Pow(yna - tWeb / 2, 2) / 2;
            }

            // A plate adds its thickness to the cut only when its half width reaches past the
            // centroid.
            if (snaZ > 0)
            {
                if (addPlwTop > yna * 2.0)
                {
                    heightMid += addPltTop;
                }
                if (addPlwBot > yna * 2.0)
                {
                    heightMid += addPltBot;
                }
                // Shear area from Izz times the cut thickness divided by snaZ; when snaZ is not
                // positive the two-thirds fallback is used.
                shearAreaY = inertiaIzz * heightMid / snaZ;
            }
            else
            {
                shearAreaY = 2.0 / 3.0 * area;
            }

            // Lever arms from the centroid to the mid-thickness of the top and bottom flanges.
            zzzz = addPltBot + hCprof - averageT / 2 - zna;
            hToPoint = zna - addPltBot - averageT / 2;
            try
            {
                double toptop = addPltBot + hCprof + addPltTop / 2 - zna;
                double botbot = zna - addPltBot / 2;
                // Weights of the flanges (c1) and the top and bottom plates (c2, c3). They are
                // combined below into a weighted vertical shear-centre position.
                double c1 = averageT * (4.0 / 3.0 * Math.Pow(cDim + tWeb / 2, 3) - 2 * yna * Math.Pow(cDim + tWeb / 2, 2));
                double c2 = addPltTop * (Math.Pow(addPlwTop, 3) / 3 - yna * Math.Pow(addPlwTop, 2));
                double c3 = addPltBot * (Math.Pow(addPlwBot, 3) / 3 - yna * Math.Pow(addPlwBot, 2));

                // With a negligible denominator, shearCenterZ keeps the zero set at the start.
                if (2 * c1 + c2 + c3 > 0.000000001)
                {
                    shearCenterZ = (c1 * (zzzz - hToPoint) + c2 * toptop - c3 * botbot) / (2 * c1 + c2 + c3);
                }
            }
            catch (Exception)
            {
                shearCenterZ = 0;
            }

            if (inertiaIyy > 0)
            {
                // Flange shear flow term. Example: averageT 0.01, outstand 0.05, levers 0.1 each
                // and Iyy 1e-5 give -0.025 before the shift by yna.
                shearCenterY = -0.5 * (averageT * Math.Pow(cDim + tWeb / 2, 2) * (Math.Pow(zzzz, 2) + Math.Pow(hToPoint, 2))) / inertiaIyy;
                shearCenterY = shearCenterY - yna;
            }
            else
            {
                shearCenterY = 0;
            }


        }



    }
}
