/*
 * Turns a stiffener profile whose section properties are typed in, not derived from a shape, into
 * a result set and a plot outline. CalculateProfile makes sure the profile holds a
 * DimensionsForSpecifiedProperties, builds the results with GetProfileResults, then passes them to
 * GetProfilePlotPoints so the drawn neutral axis uses the new gravity centres. The results object
 * is written back onto the profile's own CalcProp when one exists, and the geometry replaces the
 * profile's Geometry.
 */
using System;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    static class SpecifiedPropertiesProfile
    {
        internal static PropertiesForInternalUse CalculateProfile(StiffenerProfile stiffProf, CalculationOptions calcOpt)
        {
            DimensionsForSpecifiedProperties dimSpecProp;
            // A profile holding another dimension type has it replaced by an empty
            // specified-properties dimension, so its old dimensions are lost. Any exception here,
            // for example from a null profile, makes the method return null instead of throwing.
            try
            {
                if (stiffProf.Dimension is DimensionsForSpecifiedProperties sppD)
                {
                    dimSpecProp = sppD;
                }
                else
                {
                    dimSpecProp = new DimensionsForSpecifiedProperties();
                    stiffProf.Dimension = dimSpecProp;
                }
            }
            catch (Exception)
            {
                return null;
            }
        
            PropertiesForInternalUse profRes;
            // All three accepted options run the same code, and their alias names resolve to 0, 1
            // or 2 as well. Values such as OnlyUsedOnNewVbMethodForAngleAndLFlipFlat,
            // SectionScantling or Analytical throw.
            switch (calcOpt)
            {
                case CalculationOptions.UseCircureferentialCode:
                    profRes = GetProfileResults(stiffProf, dimSpecProp);
                    stiffProf.Geometry = GetProfilePlotPoints(stiffProf, dimSpecProp, profRes);
                    break;
                case CalculationOptions.UseNewVbCode:
                    profRes = GetProfileResults(stiffProf, dimSpecProp);
                    stiffProf.Geometry = GetProfilePlotPoints(stiffProf, dimSpecProp, profRes);
                    break;
                case CalculationOptions.UseOldSectScantCode:
                    profRes = GetProfileResults(stiffProf, dimSpecProp);
                    stiffProf.Geometry = GetProfilePlotPoints(stiffProf, dimSpecProp, profRes);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(paramName: nameof(calcOpt));
            }

            return profRes;
        }

        private static PropertiesForInternalUse GetProfileResults(StiffenerProfile oProf, DimensionsForSpecifiedProperties mInpDim)
        {
            // Every result field is then replaced with a fresh zero value, so nothing from an
            // earlier calculation survives in a reused CalcProp. Fields without an entered value,
            // such as Iyz, the static moments and the plastic moduli, stay zero.
            var profResults = oProf.CalcProp ?? new PropertiesForInternalUse(oProf);

            profResults.CrossSectionArea = new PfAreaValue();
            profResults.PaintAreaPerMeter = new PfAreaValue();
            profResults.Ixx = new PfInertiaValue(0.0);
            profResults.Iyy = new PfInertiaValue(0.0);
            profResults.Izz = new PfInertiaValue(0.0);
            profResults.Iyz = new PfInertiaValue(0.0);
            profResults.ShearAreaY = new PfAreaValue();
            profResults.ShearAreaZ = new PfAreaValue();
            profResults.ShearCentreY = new PfLengthValue();
            profResults.ShearCentreZ = new PfLengthValue();
            profResults.StaticMomentAtNeutralAxisY = new PfSecModValue(0.0);
            profResults.StaticMomentAtNeutralAxisZ = new PfSecModValue(0.0);
            profResults.Wx = new PfSecModValue(0.0);
            profResults.GravityCentreY = new PfLengthValue(0.0);
            profResults.GravityCentreZ = new PfLengthValue(0.0);
            profResults.WyPlastic = new PfSecModValue(0.0);
            profResults.WzPlastic = new PfSecModValue(0.0);

            profResults.CrossSectionArea.ValueInSquareMilliMeter = mInpDim.CrossSectionAreaInSquareMillimeter;
            profResults.Ixx.ValueInQuadroCentimeters = mInpDim.InertiaIxxInQuadroCentimeter;
            profResults.Iyy.ValueInQuadroCentimeters = mInpDim.InertiaIyyInQuadroCentimeter;
            profResults.Izz.ValueInQuadroCentimeters = mInpDim.InertiaIzzInQuadroCentimeter;
            profResults.ShearAreaY.ValueInSquareMilliMeter = mInpDim.ShearAreaYInSquareMillimeter;
            profResults.ShearAreaZ.ValueInSquareMilliMeter = mInpDim.ShearAreaZInSquareMillimeter;
            profResults.ShearCentreY.ValueInMillimeter = mInpDim.ShearCenterOffsetYInMillimeter;
            profResults.ShearCentreZ.ValueInMillimeter = mInpDim.ShearCenterOffsetZInMillimeter;
            profResults.Wx.ValueInCubicCentimeter = mInpDim.SecModWxInCubicCentimeter;

            // I/W is the distance from the neutral axis to each extreme fibre, and half their
            // difference is the centroid's offset from the middle. For example, Izz 1000 with Wz-
            // 100 and Wz+ 50 gives (10 - 20) / 2 = -5. If either modulus is not positive,
            // GravityCentreY stays zero.
            if (mInpDim.SecModWzMinusValue > 0 && mInpDim.SecModWzPlussValue > 0)
            {
                profResults.GravityCentreY = (mInpDim.InertiaIzzValue / mInpDim.SecModWzMinusValue - mInpDim.InertiaIzzValue / mInpDim.SecModWzPlussValue) / 2;
            }
            // Iyy divided by the bottom modulus gives the height of the centroid above the bottom
            // fibre.
            if (mInpDim.SecModWyBotInCubicCentimeter > 0)
            {
                profResults.GravityCentreZ = mInpDim.InertiaIyyValue / mInpDim.SecModWyBotValue;
            }
            else if (mInpDim.CrossSectionAreaInSquareMillimeter > 0)
            {
                // With no bottom modulus, the section's depth is estimated as the square root of
                // the area, clamped to between 10 and 500 mm, with the centroid at half of that.
                // An area of 3600 mm² gives 60, so 30 mm, and 400000 mm² gives 632, clamped to
                // 500, so 250 mm. With no area either, GravityCentreZ stays zero.
                var z = Math.Sqrt(profResults.CrossSectionArea.ValueInSquareMilliMeter);
                if (z > 500)
                {
                    z = 500;
                }

                if (z < 10)
                {
                    z = 10;
                }

                profResults.GravityCentreZ.ValueInMillimeter = z * 0.5;
            }

            var platwid = oProf.PlateTotalWidthLengthValue;
            var platthk = oProf.PlateNettoThicknessLengthValue;

            // The attached plate is added only when width times thickness is positive. The gravity
            // centre must already be set here, because AddPlateToProfile shifts it by ref.
            if (platwid * platthk > 0)
            {
                // Properties can't be passed by ref, so the values go through locals. Only area,
                // GravityCentreZ, Ixx, Iyy and Izz are copied back afterwards.
                PfLengthValue shearY = 0.0;
                PfLengthValue GravityZ = profResults.GravityCentreZ;
                PfAreaValue Area = profResults.CrossSectionArea;
                PfInertiaValue Ixx = profResults.Ixx;
                PfInertiaValue Iyy = profResults.Iyy;
                PfInertiaValue Izz = profResults.Izz;
                PfInertiaValue Iyz = profResults.Iyz;

                // The plate is centred at y = 0, and its mid-thickness lies half a thickness above
                // the top of the profile.
                CommonCalculations.AddPlateToProfile(
                    platwid, platthk,
                    0, mInpDim.ProfileHeightLengthValue + platthk * 0.5,
                    ref Area, ref shearY, ref GravityZ, ref Ixx,
                    ref Iyy, ref Izz, ref Iyz);

                profResults.CrossSectionArea = Area;
                profResults.GravityCentreZ = GravityZ;
                profResults.Ixx = Ixx;
                profResults.Iyy = Iyy;
                profResults.Izz = Izz;
            }
            return profResults;
        }

        /// <summary>
        /// The outline comes only from the height, the flange width and the plate size. The
        /// properties supply just the neutral-axis marker, which is at (0, 0) when oProp is null.
        /// No plate x-values are passed.
        /// </summary>
        public static GeometryForPlot GetProfilePlotPoints(StiffenerProfile oProf, DimensionsForSpecifiedProperties mInpDim, PropertiesForInternalUse oProp)
        {
            SquarePoints(out var xval, out var yval, mInpDim.ProfileHeightLengthValue, mInpDim.FlangeWidthLengthValue,
                oProf.PlateTotalWidthLengthValue, oProf.PlateNettoThicknessLengthValue);
            double[] plateXVals = null;
            PfLengthValue neutralAxisXVal = 0.0;
            PfLengthValue neutralAxisYVal = 0.0;

            if (oProp != null)
            {
                neutralAxisXVal = oProp.GravityCentreY;
                neutralAxisYVal = oProp.GravityCentreZ;
            }

            var geo = new GeometryForPlot
            {
                OuterCircumferencialPoints =
                    MainCalculations.ConvertFromArraysToPlottingPoints(ref xval, ref yval, ref plateXVals,
                        ref neutralAxisXVal, ref neutralAxisYVal)
            };
            return geo;
        }

        /// <summary>
        /// Builds a 15-point symbolic outline rather than the real section. Points 1 to 5 zigzag up
        /// the left side between x = -w/2 and -w/4 at quarter heights. Points 6 to 9 trace the
        /// plate as a rectangle from y = h to h + t, and points 11 to 14 mirror the left side down
        /// the right. For h = 200 and w = 100, the left side passes (-50, 50), (-25, 100), (-50,
        /// 150) and (0, 200).
        /// </summary>
        private static void SquarePoints(out double[] xVals, out double[] yVals, double hTot, double wTot, double addPlateW, double addPlateT, double neutrAxis = 0.0)
        {
            xVals = new double[15];
            yVals = new double[15];

            // Point 0 is never shifted by neutrAxis. The callers here use the default 0, so points
            // 0 and 1 coincide.
            xVals[0] = 0.0;
            yVals[0] = 0.0;
            xVals[1] = 0.0;
            yVals[1] = 0.0 - neutrAxis;

            xVals[2] = -wTot / 2;
            yVals[2] = hTot / 4 - neutrAxis;

            xVals[3] = -wTot / 4;
            yVals[3] = hTot / 2 - neutrAxis;

            xVals[4] = -wTot / 2;
            yVals[4] = hTot * 3 / 4 - neutrAxis;

            xVals[5] = 0.0;
            yVals[5] = hTot - neutrAxis;

            xVals[6] = -addPlateW / 2;
            yVals[6] = hTot - neutrAxis;

            xVals[7] = -addPlateW / 2;
            yVals[7] = hTot + addPlateT - neutrAxis;

            xVals[8] = addPlateW / 2;
            yVals[8] = hTot + addPlateT - neutrAxis;

            xVals[9] = addPlateW / 2;
            yVals[9] = hTot - neutrAxis;

            xVals[10] = 0.0;
            yVals[10] = hTot - neutrAxis;

            xVals[11] = wTot / 2;
            yVals[11] = hTot * 3 / 4 - neutrAxis;

            xVals[12] = wTot / 4;
            yVals[12] = hTot / 2 - neutrAxis;

            xVals[13] = wTot / 2;
            yVals[13] = hTot / 4 - neutrAxis;

            xVals[14] = 0.0;
            yVals[14] = 0.0 - neutrAxis;
        }
    }
}
