using System;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    /// <summary>
    /// Calculations for single sided bulb profiles. The bulb is worked as a T-profile whose
    /// flange stands on side 2 only (web, bulb outstand cDim, nose and fillet radii, attached
    /// plate), the same way the angle profiles hand their flange to the T-profile routines.
    /// Flat bars and rolled angles come here with the bulb dimensions set to zero or to their flange.
    /// </summary>
    internal static class PropertiesForBulb
    {
        /// <summary>
        /// Calculates a bulb profile with the chosen method.
        /// </summary>
        internal static PropertiesForInternalUse CalculateBulbProfile(StiffenerProfile stiffProf, CalculationOptions calcOpt)
        {
            DimensionsForBulb inputDim;
            try
            {
                inputDim = stiffProf.Dimension as DimensionsForBulb ??
                           new DimensionsForBulb(stiffProf.Dimension.ProfileHeightInMillimeter,
                                                 stiffProf.Dimension.WebThicknessInMillimeter);
                if (!(stiffProf.Dimension is DimensionsForBulb))
                    stiffProf.Dimension = inputDim;
            }
            catch (Exception)
            {
                return null;
            }

            PropertiesForInternalUse calcProp;
            switch (calcOpt)
            {
                case CalculationOptions.UseOldSectScantCode:
                case CalculationOptions.UseNewVbCode:
                    calcProp = GetBulbResults(stiffProf, inputDim);
                    stiffProf.Geometry = GetBulbPlotPoints(stiffProf, inputDim, calcProp);
                    break;
                case CalculationOptions.UseCircureferentialCode:
                    stiffProf.Geometry = GetBulbPlotPoints(stiffProf, inputDim, null);
                    calcProp = CircumferenceCalc.BasicResults(stiffProf);
                    stiffProf.Geometry = GetBulbPlotPoints(stiffProf, inputDim, calcProp);
                    calcProp.GetCoordinatesFromGeometry();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("calcOpt");
            }
            CommonCalculations.CheckEffectiveWidths(stiffProf, ref calcProp);
            return calcProp;
        }

        /// <summary>
        /// Net bulb dimensions: half the flange corrosion addition off the height and the nose
        /// radius, the full web addition off the web thickness, all clamped at zero.
        /// </summary>
        private static void GetBulbDimensions(StiffenerProfile oProf, DimensionsForBulb dim, out PfLengthValue hWeb,
            out PfLengthValue tWeb, out PfLengthValue cDim, out PfLengthValue noseRadius, out PfLengthValue fillRadius,
            out PfLengthValue topRadius, out PfLengthValue straightNose)
        {
            hWeb = Math.Max(dim.ProfileHeightLengthValue - oProf.CorrosionAdditionFlangeLengthValue / 2.0, 0.0);
            tWeb = Math.Max(dim.WebThicknessLengthValue - oProf.CorrosionAdditionWebLengthValue, 0.0);
            cDim = dim.BulbWidthCLengthValue;
            noseRadius = Math.Max(dim.BulbNoseRadiusLengthValue - oProf.CorrosionAdditionFlangeLengthValue / 2.0, 0.0);
            fillRadius = dim.BulbToWebInnerRadiusLengthValue;
            topRadius = dim.BulbWebEndRadiusLengthValue;
            straightNose = dim.BulbStraightNoseHeightLengthValue;
        }

        private static PropertiesForInternalUse GetBulbResults(StiffenerProfile oProf, DimensionsForBulb dim)
        {
            GetBulbDimensions(oProf, dim, out PfLengthValue hWeb, out PfLengthValue tWeb, out PfLengthValue cDim,
                out PfLengthValue noseRadius, out PfLengthValue fillRadius, out PfLengthValue topRadius, out PfLengthValue straightNose);
            PfLengthValue zero = new PfLengthValue(0.0);
            return GetResultsForBulb(oProf, hWeb, tWeb, oProf.PlateTotalWidthLengthValue, oProf.PlateNettoThicknessLengthValue,
                zero, zero, cDim, noseRadius, fillRadius, dim.BulbToWebOuterRadiusLengthValue, topRadius, straightNose,
                (PfAngleValue)(oProf.WebSlopeAngleValue - oProf.PlateSlopeAngleValue), oProf.PlateSlopeAngleValue,
                oProf.FlangeToWebAngleValue, dim.BulbNeckAngleValue, zero, zero, zero, zero);
        }

        private static GeometryForPlot GetBulbPlotPoints(StiffenerProfile oProf, DimensionsForBulb dim, PropertiesForInternalUse calcProp)
        {
            GetBulbDimensions(oProf, dim, out PfLengthValue hWeb, out PfLengthValue tWeb, out PfLengthValue cDim,
                out PfLengthValue noseRadius, out PfLengthValue fillRadius, out PfLengthValue topRadius, out PfLengthValue straightNose);
            PfLengthValue zero = new PfLengthValue(0.0);
            double centreY = calcProp != null ? (double)calcProp.GravityCentreY : 0.0;
            double centreZ = calcProp != null ? (double)calcProp.GravityCentreZ : 0.0;
            BulbPoints(out double[] xArr, out double[] yArr, out double[] lip, hWeb, tWeb, cDim, noseRadius, fillRadius,
                dim.BulbToWebOuterRadiusLengthValue, oProf.PlateTotalWidthLengthValue, oProf.PlateNettoThicknessLengthValue, 0.0, 0.0,
                zero, zero, zero, zero, centreY, centreZ, true, dim.BulbNeckAngleValue.ValueInDegrees, straightNose, topRadius,
                (PfAngleValue)(oProf.WebSlopeAngleValue - oProf.PlateSlopeAngleValue), oProf.FlangeToWebAngleValue,
                oProf.PlateSlopeAngleValue, oProf.CorrosionAdditionPlateLengthValue);
            PlottingPoint[] pts = new PlottingPoint[xArr.Length];
            for (int i = 0; i < xArr.Length; i++)
            {
                pts[i] = new PlottingPoint(xArr[i], yArr[i], 0.0);
            }
            return new GeometryForPlot { OuterCircumferencialPoints = pts };
        }

        /// <summary>
        /// Section results of a web with a one sided bulb (outstand cDim, nose radius r1, fillet
        /// r2, web end radius r4, straight nose snose, neck angle bulbAngle) standing on a plate of
        /// width plateWidth and thickness plateThick. An additional plate and r3 are not part of the
        /// T-profile routine and are left out; the last four lengths are spare dimensions, passed as
        /// zero by every caller.
        /// </summary>
        internal static PropertiesForInternalUse GetResultsForBulb(StiffenerProfile oProf, PfLengthValue hWeb, PfLengthValue tWeb,
            PfLengthValue plateWidth, PfLengthValue plateThick, PfLengthValue addPlateWidth, PfLengthValue addPlateThick,
            PfLengthValue cDim, PfLengthValue r1, PfLengthValue r2, PfLengthValue r3, PfLengthValue r4, PfLengthValue snose,
            PfAngleValue webToPlateAngle, PfAngleValue plateAngle, PfAngleValue flangeToWebAngle, PfAngleValue bulbAngle,
            PfLengthValue spare1, PfLengthValue spare2, PfLengthValue spare3, PfLengthValue spare4)
        {
            PfLengthValue zero = new PfLengthValue(0.0);
            return PropertiesForTprofile.GetTprofileResults(oProf, hWeb, tWeb, zero, tWeb, zero, cDim, zero, r4, zero, r1,
                zero, r2, zero, zero, plateWidth, plateThick, new PfAngleValue(0.0), bulbAngle, zero, snose, zero, zero, true,
                webToPlateAngle, flangeToWebAngle);
        }

        /// <summary>
        /// Outline of a one sided bulb on its plate, about the centre (cogY, cogZ). The third array
        /// holds each point's next-segment radius: zero, as the T-profile outline is of straight segments.
        /// </summary>
        internal static void BulbPoints(out double[] xArr, out double[] yArr, out double[] radiusArr, double hWeb, double tWeb,
            double cDim, double r1, double r2, double r3, double plateWidth, double plateThick, double addPlateWidth,
            double addPlateThick, PfLengthValue spare1, PfLengthValue spare2, PfLengthValue spare3, PfLengthValue spare4,
            double cogY, double cogZ, bool bulbUpwards, double bulbAngleInDegrees, double snose, double r4,
            PfAngleValue webToPlateAngle, PfAngleValue flangeToWebAngle, PfAngleValue plateAngle, PfLengthValue plateCorrosion)
        {
            PropertiesForTprofile.TBulbPoints(out xArr, out yArr, hWeb, tWeb, 0, tWeb, 0, cDim, 0, r4, 0, r1, 0, r2, 0, 0,
                plateWidth, plateThick, new PfAngleValue(0.0), new PfAngleValue(bulbAngleInDegrees * Math.PI / 180.0), 0, snose,
                cogY, cogZ, 0, bulbUpwards, webToPlateAngle, flangeToWebAngle, plateAngle, plateCorrosion);
            radiusArr = new double[xArr.Length];
        }

        /// <summary>
        /// Sets the extreme fibre coordinates about the gravity centre (gY, gZ): the plate
        /// underside, the web top with its flange outstands (measured from the web faces), and
        /// the total height and width. webAngle is the web's tilt from the plate normal.
        /// </summary>
        internal static void GetExtremeBulbCoordinates(PfLengthValue height, PfLengthValue tWeb, PfLengthValue flangeLeft,
            PfLengthValue flangeRight, PfLengthValue lowerFlangeLeft, PfLengthValue lowerFlangeRight, PfLengthValue plateWidth,
            PfLengthValue plateThick, PfLengthValue gY, PfLengthValue gZ, PfAngleValue webAngle, PfAngleValue flangeToWebAngle,
            ref PropertiesForInternalUse props)
        {
            double sinA = Math.Sin(webAngle), cosA = Math.Cos(webAngle);
            double topY = -height * sinA, topZ = height * cosA;
            double bottomLeft = -Math.Max(plateWidth / 2.0, tWeb / 2.0 + lowerFlangeLeft);
            double bottomRight = Math.Max(plateWidth / 2.0, tWeb / 2.0 + lowerFlangeRight);
            double topLeft = topY - (tWeb / 2.0 + flangeLeft) * cosA;
            double topRight = topY + (tWeb / 2.0 + flangeRight) * cosA;
            props.CoordinateBottomLeftY = bottomLeft - gY;
            props.CoordinateBottomRightY = bottomRight - gY;
            props.CoordinateTopLeftY = topLeft - gY;
            props.CoordinateTopRightY = topRight - gY;
            props.CoordinateBottomZ = -plateThick - gZ;
            props.CoordinateTopZ = topZ + (tWeb / 2.0 + Math.Max(flangeLeft, flangeRight)) * Math.Abs(sinA) - gZ;
            props.TotalHeight = props.CoordinateTopZ - props.CoordinateBottomZ;
            props.TotalWidth = Math.Max(bottomRight, topRight) - Math.Min(bottomLeft, topLeft);
        }

        /// <summary>
        /// St. Venant torsion constant of a b x t rectangle: a s^3/3 (1 - 0.63 s/a + 0.052 (s/a)^5),
        /// a the longer and s the shorter side; either order of b and t gives the same value.
        /// </summary>
        internal static double IvRectangle(double b, double t)
        {
            double a = Math.Max(Math.Abs(b), Math.Abs(t)), s = Math.Min(Math.Abs(b), Math.Abs(t));
            if (a <= 0.0)
            {
                return 0.0;
            }
            double q = s / a;
            return a * s * s * s / 3.0 * (1.0 - 0.63 * q + 0.052 * Math.Pow(q, 5));
        }

        /// <summary>
        /// Equivalent simplified T flange of a bulb: width is the outstands plus the web, and
        /// thickness is the bulb head area beyond the web (the round-bulb mean flange thickness
        /// of the bulb table routine, CBulb.GetMeanFlangeT in 069_ProfLibCore, with the straight
        /// nose added) spread over the outstands less their nose radii. No outstand gives the web thickness as width and zero thickness.
        /// </summary>
        internal static void TbulbEquivSimplifiedDim(PfLengthValue tWeb1, PfLengthValue tWeb2, PfLengthValue hWeb1,
            PfLengthValue cDim1, PfLengthValue cDim2, PfLengthValue topRadi1, PfLengthValue topRadi2, PfLengthValue noseRadi1,
            PfLengthValue noseRadi2, PfLengthValue fillRadi1, PfLengthValue fillRadi2, PfAngleValue bulbAngle1,
            PfAngleValue bulbAngle2, PfLengthValue nose1, PfLengthValue nose2, out PfLengthValue wTee, out PfLengthValue tTee)
        {
            double length1 = cDim1 - noseRadi1, length2 = cDim2 - noseRadi2;
            double area = 0.0, length = 0.0;
            if (cDim1 > 0.0 && length1 > 0.0)
            {
                area += BulbSideArea(length1, nose1, noseRadi1, fillRadi1, bulbAngle1);
                length += length1;
            }
            if (cDim2 > 0.0 && length2 > 0.0)
            {
                area += BulbSideArea(length2, nose2, noseRadi2, fillRadi2, bulbAngle2);
                length += length2;
            }
            wTee = new PfLengthValue(Math.Max(cDim1, 0.0) + Math.Max(cDim2, 0.0) + tWeb1);
            tTee = new PfLengthValue(length > 0.0 ? area / length : 0.0);
        }

        /// <summary>
        /// Area of one bulb head beyond the web: the band of the straight nose and the round nose
        /// height, the sloped neck, the nose half circle and its tangent wedges, and the fillet
        /// under the bulb. A plain flange (no radii, no neck) gives outstand times nose height.
        /// </summary>
        private static double BulbSideArea(double length, double straightNose, double noseRadius, double fillRadius, double angle)
        {
            double beta = Math.PI / 4.0 - angle / 2.0;
            double noseBand = (Math.Max(straightNose, 0.0) + noseRadius * (1.0 + 1.0 / Math.Cos(angle))) * length;
            double neck = length * length * Math.Tan(angle) / 2.0;
            double nose = Math.PI * noseRadius * noseRadius / 2.0 + noseRadius * noseRadius * (Math.Tan(angle) - angle) / 2.0;
            double fillet = fillRadius * fillRadius * (Math.Tan(beta) - beta);
            return noseBand + neck + nose + fillet;
        }
    }
}
