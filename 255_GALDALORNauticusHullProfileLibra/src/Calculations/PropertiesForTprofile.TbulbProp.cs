/*
 * Computes the section properties of a bulb or T-type stiffener with its attached plate. The
 * cross-section is split into twelve signed parts: web and flange rectangles plus negative slope
 * triangles, corner pieces, radius pieces and web cuts. The first and second moments of these
 * parts are summed and then shifted to the centroid. A gross pass uses the stated dimensions and
 * gives the shear area, paint area and torsion constant. The thicknesses are then reduced by the
 * corrosion additions, the affected parts are rebuilt, and a net pass rotates the result into the
 * plate frame, adds the plate and computes the plastic modulus. The results are written into a
 * PropertiesForInternalUse. Profile types outside the listed set return null.
 */
using System;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    internal static partial class PropertiesForTprofile
    {
        /// <summary>
        /// Takes the profile dimensions and the stiffener data and returns the filled property
        /// object. It returns null before any geometry is computed when oProf.ProfileType is not
        /// one of the eight handled cases.
        /// </summary>
        private static PropertiesForInternalUse TbulbProp(DimensionsForTprofile oDim, StiffenerProfile oProf)
        {
            // The zero values seed the accumulators. The three near-zero values serve as
            // tolerances before divisions or tangents that would blow up at zero.
            PfAreaValue zeroArea = new PfAreaValue(0);
            PfLengthValue zeroLength = new PfLengthValue(0);
            PfInertiaValue zeroInertia = new PfInertiaValue(0);
            PfLengthValue semiZeroFlangeWidthLengthValue = new PfLengthValue(1.0E-06);
            PfAngleValue semiZeroFlangeToWebAngleValue = new PfAngleValue(1.0E-06);
            PfAreaValue semiZeroCrossSectArea = new PfAreaValue(1.0E-12);
            // Slot 0 of each array collects the totals: area, then first moments, then the
            // centroid. Slots 1 to 12 hold the parts. 1 is the web below the flange and 2 is the
            // full flange rectangle. 3 and 4 are the left and right slope triangles, and 5 and 8
            // are the nose pieces. 6 and 7 are the top corner spandrels, 9 and 10 the
            // web-to-flange radius pieces, and 11 and 12 the lower and upper web cuts.
            PfAreaValue[] partArea = new PfAreaValue[13];
            PfLengthValue[] partY = new PfLengthValue[13];
            PfLengthValue[] partZ = new PfLengthValue[13];
            // A single loop index is shared by every loop below.
            int a;
            switch (oProf.ProfileType)
            {
                case ProfileType.BulbRX24:
                case ProfileType.BulbAngleRX30:
                case ProfileType.Dp2SidedBulb:
                case ProfileType.RussianDoubleBulb:
                case ProfileType.Dp2side:
                case ProfileType.DPAngle:
                case ProfileType.DpAngleBulb:
                case ProfileType.T:
                    break;
                default:
                    {
                        return null;
                    }
            }

            // These are fixed factors for the two top-corner spandrels of radius flangeRadius. The
            // area factor multiplies r squared, and the centroid factor multiplies r to give the
            // offset from both corner edges.
            double spandrelAreaFactor = 0.2146018366;
            double spandrelCentroidFactor = 0.2233679389;
            // sideSign mirrors every Y coordinate and the triangle product terms, so the bulb can
            // lie on either side of the web. An angle of 90 degrees gives +1, while 180 degrees or
            // more (for example 270) gives -1.
            double sideSign;
            if (oProf.FlangeToWebAngleValue.ValueInDegrees < 180)
            {
                sideSign = 1;
            }
            else
            {
                sideSign = -1;
            }

            // Resets all 13 slots so the totals in slot 0 start from zero. Any part not set below
            // then contributes nothing.
            for (a = 0; a <= 12; a++)
            {
                partArea[a] = zeroArea;
                partY[a] = zeroLength;
                partZ[a] = zeroLength;
            }

            PfLengthValue profileHeight = oDim.ProfileHeightLengthValue;
            PfLengthValue webThickness = oDim.WebThicknessLengthValue;
            PfLengthValue flangeWidth = oDim.FlangeWidthLengthValue;
            PfLengthValue flangeThickness = oDim.FlangeThicknessLengthValue;
            // The cut dimensions are zero here, so parts 11 and 12 get zero area and their own
            // inertia terms vanish.
            PfLengthValue lowerCutHeight = zeroLength;
            PfLengthValue upperCutOffset = zeroLength;
            PfLengthValue upperCutHeight = zeroLength;
            PfLengthValue plateWidthLengthValue = oProf.PlateTotalWidthLengthValue;
            PfLengthValue plateBruttoThicknessLengthValue = oProf.PlateBruttoThicknessLengthValue;
            PfAngleValue flangeNeckAngle = oDim.FlangeNeckAngleValue;
            // halfNoseAngle is 45 degrees minus half the neck angle. For example, a neck angle of
            // 30 degrees gives 45 - 15 = 30 degrees.
            PfAngleValue halfNoseAngle = new PfAngleValue(Math.PI / 4 - flangeNeckAngle / 2);
            PfAngleValue webAngle = new PfAngleValue(Math.PI / 2 - oProf.WebSlopeAngleValue);
            // webToPlateAngle is measured from the plate normal. With a web slope of pi/2 and a
            // plate slope of 0 it is 0, so cos is 1, sin is 0 and the later rotations leave
            // coordinates unchanged.
            PfAngleValue webToPlateAngle = new PfAngleValue(Math.PI / 2 - (oProf.WebSlopeAngleValue - oProf.PlateSlopeAngleValue));

            // These sines and cosines are computed once and reused by the part geometry, the
            // rotations and the paint perimeter.
            double cosWebToPlate = Math.Cos(webToPlateAngle);
            double sinWebToPlate = Math.Sin(webToPlateAngle);
            double cosHalfNose = Math.Cos(halfNoseAngle);
            double sinHalfNose = Math.Sin(halfNoseAngle);
            double cosNeck = Math.Cos(flangeNeckAngle);

            PfLengthValue flangeRadius = oDim.FlangeRadiusLengthValue;
            PfLengthValue webToFlangeRadius = oDim.WebToFlangeRadiusLengthValue;
            PfLengthValue leftNoseHeight = oDim.LeftStraightNoseHeightLengthValue;
            PfLengthValue rightNoseHeight = oDim.RightStraightNoseHeightLengthValue;
            // radiusOffset is the tangent length of the nose radius, r*tan(halfNoseAngle). For
            // example, r = 10 at 45 degrees gives 10.
            PfLengthValue radiusOffset = new PfLengthValue(flangeRadius * Math.Tan(halfNoseAngle));
            // The slope height is the part of flangeThickness left on that side after removing the
            // nose radius, the straight nose height and the tangent offset.
            PfLengthValue leftSlopeHeight = new PfLengthValue(flangeThickness - flangeRadius - leftNoseHeight - radiusOffset);
            PfLengthValue leftSlopeWidth = zeroLength;
            // The slope width is only computed when the neck angle exceeds the tolerance.
            // Otherwise it stays zero, the slope triangles disappear, and there is no division by
            // tan of almost zero. For example, a height of 6 at 45 degrees gives a width of 6.
            if (flangeNeckAngle > semiZeroFlangeToWebAngleValue)
            {
                leftSlopeWidth = new PfLengthValue(leftSlopeHeight / Math.Tan(flangeNeckAngle));
            }

            // The right side repeats the left-side rule with its own nose height, so the two sides
            // may differ.
            PfLengthValue rightSlopeHeight = new PfLengthValue(flangeThickness - flangeRadius - rightNoseHeight - radiusOffset);
            PfLengthValue rightSlopeWidth = zeroLength;
            if (flangeNeckAngle > semiZeroFlangeToWebAngleValue)
            {
                rightSlopeWidth = new PfLengthValue(rightSlopeHeight / Math.Tan(flangeNeckAngle));
            }

            // The flange width is split so that the left half minus the right half equals
            // leftSlopeWidth minus rightSlopeWidth, and the two halves still sum to flangeWidth.
            // For example, a width of 40 with slopes of 6 and 2 gives 22 and 18.
            PfLengthValue leftFlangeWidth = new PfLengthValue(0.5 * (flangeWidth + leftSlopeWidth - rightSlopeWidth));
            PfLengthValue rightFlangeWidth = new PfLengthValue(0.5 * (flangeWidth - leftSlopeWidth + rightSlopeWidth));
            // These are the centroid offsets of the region between a radius and its two tangent
            // lines. They are projected later with cosHalfNose and sinHalfNose for the nose
            // pieces, and with cos(neck/2) for the neck pieces.
            PfLengthValue noseRadiusCentroid = new PfLengthValue(flangeRadius * sinHalfNose * sinHalfNose * ((1 / (cosHalfNose * cosHalfNose)) - 1) / (3 * (sinHalfNose / cosHalfNose - halfNoseAngle)));
            PfLengthValue neckRadiusCentroid = new PfLengthValue(webToFlangeRadius * Math.Pow(Math.Sin(flangeNeckAngle / 2), 2) * ((1 / Math.Pow(Math.Cos(flangeNeckAngle / 2), 2)) - 1) / (3 * (Math.Tan(flangeNeckAngle / 2) - flangeNeckAngle / 2)));

            // Part 1 runs from the web foot up to the flange underside. For example, a height of
            // 200, flange 30 and web 10 give 170 * 10 = 1700.
            partArea[1] = new PfAreaValue((profileHeight - flangeThickness) * webThickness);
            partArea[2] = new PfAreaValue(flangeWidth * flangeThickness);
            // The triangles, nose pieces, spandrels and radius pieces carry negative areas, so
            // they remove material from the flange rectangle in every sum.
            partArea[3] = new PfAreaValue(-0.5 * leftSlopeHeight * leftSlopeWidth);
            partArea[4] = new PfAreaValue(-0.5 * rightSlopeHeight * rightSlopeWidth);
            // The nose area per side is r squared times (tan(halfNose) - halfNose). This is the
            // region between the arc and its tangents.
            partArea[5] = new PfAreaValue(-flangeRadius * flangeRadius * (sinHalfNose / cosHalfNose - halfNoseAngle));
            partArea[6] = new PfAreaValue(-spandrelAreaFactor * flangeRadius * flangeRadius);
            // Mirror pairs share an area because both sides use the same radii: 7 equals 6, 8
            // equals 5, and 10 equals 9.
            partArea[7] = partArea[6];
            partArea[8] = partArea[5];
            partArea[9] = new PfAreaValue(-webToFlangeRadius * webToFlangeRadius * (Math.Tan(flangeNeckAngle / 2) - flangeNeckAngle / 2));
            partArea[10] = partArea[9];
            partArea[11] = new PfAreaValue(-lowerCutHeight * webThickness);
            partArea[12] = new PfAreaValue(-upperCutHeight * webThickness);

            // Y is measured from the web centreline. The flange centre shifts by half the
            // difference of the slope widths. With slopes of 6 and 2 it sits at -2*sideSign, the
            // midpoint of -22 and +18.
            partY[1] = zeroLength;
            partY[2] = new PfLengthValue(0.5 * (rightSlopeWidth - leftSlopeWidth) * sideSign);
            // Each triangle centroid lies one third of its slope width in from the outer flange
            // edge.
            partY[3] = new PfLengthValue(-(leftFlangeWidth - leftSlopeWidth / 3) * sideSign);
            partY[4] = new PfLengthValue((rightFlangeWidth - rightSlopeWidth / 3) * sideSign);
            // The nose and spandrel centroids are placed from the outer flange edges inward by the
            // radius geometry. The neck pieces sit where the slopes meet.
            partY[5] = new PfLengthValue((-leftFlangeWidth + flangeRadius - noseRadiusCentroid * cosHalfNose) * sideSign);
            partY[6] = new PfLengthValue((-leftFlangeWidth + spandrelCentroidFactor * flangeRadius) * sideSign);
            partY[7] = new PfLengthValue((rightFlangeWidth - spandrelCentroidFactor * flangeRadius) * sideSign);
            partY[8] = new PfLengthValue((rightFlangeWidth - flangeRadius + noseRadiusCentroid * cosHalfNose) * sideSign);
            partY[9] = new PfLengthValue((-leftFlangeWidth + leftSlopeWidth) * sideSign);
            partY[10] = new PfLengthValue((rightFlangeWidth - rightSlopeWidth) * sideSign);
            partY[11] = zeroLength;
            partY[12] = zeroLength;

            // Z is measured up from the web foot, so the flange top lies at profileHeight.
            // Triangle centroids sit a third of their height above the flange underside.
            partZ[1] = new PfLengthValue((profileHeight - flangeThickness) / 2);
            partZ[2] = new PfLengthValue(profileHeight - flangeThickness / 2);
            partZ[3] = new PfLengthValue(profileHeight - flangeThickness + leftSlopeHeight / 3);
            partZ[4] = new PfLengthValue(profileHeight - flangeThickness + rightSlopeHeight / 3);
            // The nose centroids start below the straight nose height on their side, so unequal
            // nose heights give different Z values for parts 5 and 8.
            partZ[5] = new PfLengthValue(profileHeight - flangeRadius - leftNoseHeight - noseRadiusCentroid * sinHalfNose);
            partZ[6] = new PfLengthValue(profileHeight - spandrelCentroidFactor * flangeRadius);
            partZ[7] = partZ[6];
            partZ[8] = new PfLengthValue(profileHeight - flangeRadius - rightNoseHeight - noseRadiusCentroid * sinHalfNose);
            partZ[9] = new PfLengthValue(profileHeight - flangeThickness + webToFlangeRadius - neckRadiusCentroid * Math.Cos(flangeNeckAngle / 2));
            partZ[10] = partZ[9];
            partZ[11] = new PfLengthValue(lowerCutHeight / 2);
            partZ[12] = new PfLengthValue(upperCutOffset + upperCutHeight / 2);

            // Slot 0 collects the total area and the area-weighted Y and Z. These become the
            // centroid once divided by the total area.
            for (a = 1; a <= 12; a++)
            {
                partArea[0] = new PfAreaValue(partArea[0] + partArea[a]);
                partY[0] = new PfLengthValue(partY[0] + partY[a] * partArea[a]);
                partZ[0] = new PfLengthValue(partZ[0] + partZ[a] * partArea[a]);
            }

            PfAreaValue grossArea = zeroArea;
            PfAreaValue shearArea = zeroArea;
            PfAreaValue paintArea = zeroArea;
            PfLengthValue grossCentreY = zeroLength;
            PfLengthValue grossCentreZ = zeroLength;
            PfInertiaValue grossIyy = zeroInertia;
            PfInertiaValue grossIzz = zeroInertia;
            PfInertiaValue grossIyz = zeroInertia;
            PfInertiaValue torsionConstant = zeroInertia;
            PfAngleValue principalAngle;
            PfInertiaValue principalI1;
            PfInertiaValue principalI2;
            PfInertiaValue axisIyy;
            PfInertiaValue axisIzz;
            PfInertiaValue axisIyz;
            PfAreaValue areaWithPlate;
            PfLengthValue gravityCentreY;
            PfLengthValue gravityCentreZ;
            PfInertiaValue iyyWithPlate;
            PfLengthValue rotatedY;
            PfLengthValue rotatedZ;

            // The gross properties are only computed when the summed part area exceeds the tiny
            // threshold. Otherwise area, centre, inertias, shear, paint and torsion all remain
            // zero.
            if (partArea[0] > semiZeroCrossSectArea)
            {
                partY[0] = new PfLengthValue(partY[0] / partArea[0]);
                partZ[0] = new PfLengthValue(partZ[0] / partArea[0]);
                grossArea = partArea[0];
                // The shear area uses the full profile height times the web thickness, not the web
                // part alone.
                shearArea = new PfAreaValue(profileHeight * webThickness);
                // Parts 2 to 10 form the flange. Their net area spread over flangeWidth gives an
                // equivalent rectangular thickness. When the width is within tolerance, the
                // nominal thickness is kept.
                PfAreaValue flangeArea = new PfAreaValue(partArea[2] + partArea[3] + partArea[4] + partArea[5] + partArea[6] + partArea[7] + partArea[8] + partArea[9] + partArea[10]);
                grossCentreY = partY[0];
                grossCentreZ = partZ[0];
                PfLengthValue equivalentFlangeThickness = flangeThickness;
                if (flangeWidth > semiZeroFlangeWidthLengthValue)
                {
                    equivalentFlangeThickness = new PfLengthValue(flangeArea / flangeWidth);
                }

                PfLengthValue equivalentWebHeight = new PfLengthValue(profileHeight - equivalentFlangeThickness);
                PfInertiaValue sumIyy = zeroInertia;
                PfInertiaValue sumIzz = zeroInertia;
                PfInertiaValue sumIyz = zeroInertia;
                // These are the parallel-axis terms of every part about the origin: A z squared, A
                // y squared and A y z.
                for (a = 1; a <= 12; a++)
                {
                    sumIyy = new PfInertiaValue(sumIyy + partArea[a] * partZ[a] * partZ[a]);
                    sumIzz = new PfInertiaValue(sumIzz + partArea[a] * partY[a] * partY[a]);
                    sumIyz = new PfInertiaValue(sumIyz + partArea[a] * partY[a] * partZ[a]);
                }

                // The rectangles add their own b h cubed over 12 terms, and the slope triangles
                // add b h cubed over 36. The nose, spandrel and radius pieces contribute only the
                // parallel-axis terms above.
                sumIyy = new PfInertiaValue(
                        sumIyy
                        + (webThickness * (profileHeight - flangeThickness) * (profileHeight - flangeThickness) * (profileHeight - flangeThickness) / 12)
                        + (flangeWidth * flangeThickness * flangeThickness * flangeThickness / 12)
                        + (leftSlopeHeight * leftSlopeHeight * leftSlopeHeight * leftSlopeWidth / 36)
                        + (rightSlopeHeight * rightSlopeHeight * rightSlopeHeight * rightSlopeWidth / 36)
                        + (lowerCutHeight * lowerCutHeight * lowerCutHeight * webThickness / 12)
                        + (upperCutHeight * upperCutHeight * upperCutHeight * webThickness / 12)
                );

                sumIzz = new PfInertiaValue(
                        sumIzz
                        + (webThickness * webThickness * webThickness * (profileHeight - flangeThickness) / 12)
                        + (flangeThickness * flangeWidth * flangeWidth * flangeWidth / 12)
                        + (leftSlopeHeight * leftSlopeWidth * leftSlopeWidth * leftSlopeWidth / 36)
                        + (rightSlopeHeight * rightSlopeWidth * rightSlopeWidth * rightSlopeWidth / 36)
                        + (lowerCutHeight * webThickness * webThickness * webThickness / 12)
                        + (upperCutHeight * webThickness * webThickness * webThickness / 12)
                );

                // Each slope triangle adds its own product term, h squared b squared over 72. The
                // two sides carry opposite signs, and sideSign flips both.
                sumIyz = new PfInertiaValue(
                        sumIyz
                        + (leftSlopeHeight * leftSlopeHeight * leftSlopeWidth * leftSlopeWidth / 72 * sideSign)
                        - (rightSlopeHeight * rightSlopeHeight * rightSlopeWidth * rightSlopeWidth / 72 * sideSign)
                );

                // These shift the sums to the centroid: I = sum - A times the centroid distance
                // squared, and likewise for Izz and Iyz.
                grossIyy = new PfInertiaValue(sumIyy - partArea[0] * partZ[0] * partZ[0]);
                grossIzz = new PfInertiaValue(sumIzz - partArea[0] * partY[0] * partY[0]);
                grossIyz = new PfInertiaValue(sumIyz - partArea[0] * partY[0] * partZ[0]);

                PfInertiaValue webAxisIyy;
                PfInertiaValue webAxisIzz;
                PfInertiaValue webAxisIyz;
                // The gross inertias are resolved at webAngle. The out values give the principal
                // angle and moments.
                MainCalculations.ObsoleteSectScantInertiaIaxis(grossIyy, grossIzz, grossIyz, webAngle, out principalAngle, out principalI1, out principalI2, out webAxisIyy, out webAxisIzz, out webAxisIyz);

                // The torsion constant is a thin-walled sum of b t cubed over 3 for web and
                // flange, with the flange term scaled by (1 - 0.63 t/b). It is set only when both
                // lengths exceed the tolerance and stays zero otherwise. For example, a web height
                // of 170 and a thickness of 10 give about 56667 for the web term.
                if (equivalentWebHeight > semiZeroFlangeWidthLengthValue && flangeWidth > semiZeroFlangeWidthLengthValue)
                {
                    torsionConstant = new PfInertiaValue(
                            (equivalentWebHeight * webThickness * webThickness * webThickness / 3)
                            + (flangeWidth * equivalentFlangeThickness * equivalentFlangeThickness * equivalentFlangeThickness / 3 * (1 - 0.63 * equivalentFlangeThickness / flangeWidth)));
                }

                // The paint area is the perimeter per metre: 2(h + b) minus the web thickness.
                // Each slope is counted by its length width/cos(neck) instead of its two legs.
                // Each radiused corner swaps its two tangent lengths for its arc length.
                paintArea = new PfAreaValue(2 * (profileHeight + flangeWidth) - webThickness - leftSlopeWidth - leftSlopeHeight + leftSlopeWidth / cosNeck
                                      - rightSlopeWidth - rightSlopeHeight + rightSlopeWidth / cosNeck
                                      + 2 * (-2 * flangeRadius + flangeRadius * Math.PI / 2) + 2 * (-2 * flangeRadius * sinHalfNose / cosHalfNose + flangeRadius * 2 * halfNoseAngle)
                                      + 2 * (-2 * webToFlangeRadius * Math.Tan(flangeNeckAngle / 2) + webToFlangeRadius * flangeNeckAngle) - (0.02775 - webThickness) * 4 + 2 * (0.02775 - webThickness) * 1.414);
            }

            // The gross centroid is rotated into the plate frame and the plate is added, provided
            // the stiffener plus plate area is positive.
            if (partArea[0] + plateWidthLengthValue * plateBruttoThicknessLengthValue > semiZeroCrossSectArea)
            {
                // This is the rotation by webToPlateAngle. At angle 0 the coordinates pass through
                // unchanged.
                rotatedY = new PfLengthValue(grossCentreY * cosWebToPlate + grossCentreZ * sinWebToPlate);
                rotatedZ = new PfLengthValue(-grossCentreY * sinWebToPlate + grossCentreZ * cosWebToPlate);
                PfLengthValue grossGravityCentreZ;
                PfInertiaValue grossIyyWithPlate;
                MainCalculations.ObsoleteSectScantInertiaIaxis(grossIyy, grossIzz, grossIyz, webToPlateAngle, out principalAngle, out principalI1, out principalI2, out axisIyy, out axisIzz, out axisIyz);
                MainCalculations.ObsoleteSectScantAddPlateToStiff(grossArea, rotatedY, rotatedZ, axisIyy, plateWidthLengthValue, plateBruttoThicknessLengthValue, out areaWithPlate, out gravityCentreY, out grossGravityCentreZ, out grossIyyWithPlate);
            }

            // The net dimensions subtract the corrosion additions, clamped at zero. For example, a
            // web of 10 with an addition of 1.5 gives 8.5, and an addition of 12 gives 0. The
            // flange width uses the web addition, and the plate uses its own addition.
            webThickness = new PfLengthValue(Math.Max(webThickness - oProf.CorrosionAdditionWebLengthValue, 0));
            flangeThickness = new PfLengthValue(Math.Max(flangeThickness - oProf.CorrosionAdditionFlangeLengthValue, 0));
            leftNoseHeight = new PfLengthValue(Math.Max(leftNoseHeight - oProf.CorrosionAdditionFlangeLengthValue, 0));
            rightNoseHeight = new PfLengthValue(Math.Max(rightNoseHeight - oProf.CorrosionAdditionFlangeLengthValue, 0));
            plateBruttoThicknessLengthValue = new PfLengthValue(Math.Max(plateBruttoThicknessLengthValue - oProf.CorrosionAdditionPlateLengthValue, 0));
            flangeWidth = new PfLengthValue(Math.Max(flangeWidth - oProf.CorrosionAdditionWebLengthValue, 0));
            // Only the parts whose inputs changed are rebuilt: the web, flange, cuts and the Z
            // positions tied to the flange thickness and nose heights. The slopes and radius
            // pieces keep their earlier values.
            partArea[1] = new PfAreaValue((profileHeight - flangeThickness) * webThickness);
            partArea[2] = new PfAreaValue(flangeWidth * flangeThickness);
            partArea[11] = new PfAreaValue(-lowerCutHeight * webThickness);
            partArea[12] = new PfAreaValue(-upperCutHeight * webThickness);
            partZ[1] = new PfLengthValue((profileHeight - flangeThickness) / 2);
            partZ[2] = new PfLengthValue(profileHeight - flangeThickness / 2);
            partZ[3] = new PfLengthValue(profileHeight - flangeThickness + leftSlopeHeight / 3);
            partZ[4] = new PfLengthValue(profileHeight - flangeThickness + rightSlopeHeight / 3);
            partZ[5] = new PfLengthValue(profileHeight - flangeRadius - leftNoseHeight - noseRadiusCentroid * sinHalfNose);
            partZ[8] = new PfLengthValue(profileHeight - flangeRadius - rightNoseHeight - noseRadiusCentroid * sinHalfNose);
            partZ[9] = new PfLengthValue(profileHeight - flangeThickness + webToFlangeRadius - neckRadiusCentroid * Math.Cos(flangeNeckAngle / 2));
            partZ[10] = partZ[9];
            // Slot 0 is cleared before resumming. Without this, the gross totals would be added
            // into the net totals.
            partArea[0] = zeroArea;
            partY[0] = zeroLength;
            partZ[0] = zeroLength;

            for (a = 1; a <= 12; a++)
            {
                partArea[0] = new PfAreaValue(partArea[0] + partArea[a]);
                partY[0] = new PfLengthValue(partY[0] + partY[a] * partArea[a]);
                partZ[0] = new PfLengthValue(partZ[0] + partZ[a] * partArea[a]);
            }

            // This gives the net centroid as first moment over net area.
            partY[0] = new PfLengthValue(partY[0] / partArea[0]);
            partZ[0] = new PfLengthValue(partZ[0] / partArea[0]);
            PfInertiaValue netSumIyy = zeroInertia;
            PfInertiaValue netSumIzz = zeroInertia;
            PfInertiaValue netSumIyz = zeroInertia;

            // The net inertias repeat the gross sequence: parallel-axis sums, own terms of the
            // rectangles and triangles, then the shift to the net centroid.
            for (a = 1; a <= 12; a++)
            {
                netSumIyy = new PfInertiaValue(netSumIyy + (partArea[a] * partZ[a] * partZ[a]));
                netSumIzz = new PfInertiaValue(netSumIzz + (partArea[a] * partY[a] * partY[a]));
                netSumIyz = new PfInertiaValue(netSumIyz + (partArea[a] * partY[a] * partZ[a]));
            }

            netSumIyy = new PfInertiaValue(
                         netSumIyy
                         + (webThickness * (profileHeight - flangeThickness) * (profileHeight - flangeThickness) * (profileHeight - flangeThickness) / 12)
                         + (flangeWidth * flangeThickness * flangeThickness * flangeThickness / 12)
                         + (leftSlopeHeight * leftSlopeHeight * leftSlopeHeight * leftSlopeWidth / 36)
                         + (rightSlopeHeight * rightSlopeHeight * rightSlopeHeight * rightSlopeWidth / 36)
                         + (lowerCutHeight * lowerCutHeight * lowerCutHeight * webThickness / 12)
                         + (upperCutHeight * upperCutHeight * upperCutHeight * webThickness / 12));

            netSumIzz = new PfInertiaValue(
                         netSumIzz
                         + (webThickness * webThickness * webThickness * (profileHeight - flangeThickness) / 12)
                         + (flangeThickness * flangeWidth * flangeWidth * flangeWidth / 12)
                         + (leftSlopeHeight * leftSlopeWidth * leftSlopeWidth * leftSlopeWidth / 36)
                         + (rightSlopeHeight * rightSlopeWidth * rightSlopeWidth * rightSlopeWidth / 36)
                         + (lowerCutHeight * webThickness * webThickness * webThickness / 12)
                         + (upperCutHeight * webThickness * webThickness * webThickness / 12));

            netSumIyz = new PfInertiaValue(
                         netSumIyz
                         + (leftSlopeHeight * leftSlopeHeight * leftSlopeWidth * leftSlopeWidth / 72 * sideSign)
                         - (rightSlopeHeight * rightSlopeHeight * rightSlopeWidth * rightSlopeWidth / 72 * sideSign));

            PfInertiaValue netIyy = new PfInertiaValue(netSumIyy - partArea[0] * partZ[0] * partZ[0]);
            PfInertiaValue netIzz = new PfInertiaValue(netSumIzz - partArea[0] * partY[0] * partY[0]);
            PfInertiaValue netIyz = new PfInertiaValue(netSumIyz - partArea[0] * partY[0] * partZ[0]);
            // The net centroid is rotated into the plate frame. Its inertias are resolved at
            // webToPlateAngle, and the plate is added. These outputs become the stored area,
            // centre of gravity and Iyy.
            rotatedY = new PfLengthValue(partY[0] * cosWebToPlate + partZ[0] * sinWebToPlate);
            rotatedZ = new PfLengthValue(-partY[0] * sinWebToPlate + partZ[0] * cosWebToPlate);
            MainCalculations.ObsoleteSectScantInertiaIaxis(netIyy, netIzz, netIyz, webToPlateAngle, out principalAngle, out principalI1, out principalI2, out axisIyy, out axisIzz, out axisIyz);
            MainCalculations.ObsoleteSectScantAddPlateToStiff(partArea[0], rotatedY, rotatedZ, axisIyy, plateWidthLengthValue, plateBruttoThicknessLengthValue, out areaWithPlate, out gravityCentreY, out gravityCentreZ, out iyyWithPlate);
            // bpla is the plate area using the net plate thickness.
            double bpla = plateWidthLengthValue * plateBruttoThicknessLengthValue;
            PfLengthValue mladsLengthValue;

            PfSecModValue wyPl03;
            // When the stiffener area exceeds the plate area and the web is thicker than the
            // tolerance, the plastic neutral axis lies in the web. Its height n1p above the web
            // foot balances the areas on each side. For example, 2000 and 1000 with a web of 10
            // give n1p = 50.
            if (partArea[0] > bpla && webThickness > MainCalculations.IsZeroLengthTolerance)
            {
                double n1p = (partArea[0] - bpla) / (2 * webThickness);
                mladsLengthValue = new PfLengthValue(n1p * cosWebToPlate);
                // The web parts below and above n1p add t(n1p squared + (h - n1p) squared)/2,
                // scaled by the cosine. For example, h = 200, n1p = 50, t = 10 and cos = 1 give
                // (2500 + 22500) * 10 / 2 = 125000.
                wyPl03 = new PfSecModValue((n1p * n1p + (profileHeight - n1p) * (profileHeight - n1p)) * webThickness * Math.Abs(cosWebToPlate) / 2);
                for (a = 2; a <= 12; a++)
                {
                    // Parts 2 to 12 add their area times their absolute lever arm from
                    // gravityCentreZ along the plate normal.
                    wyPl03 = new PfSecModValue(wyPl03 + partArea[a] * Math.Abs(partZ[a] * cosWebToPlate - gravityCentreZ));
                }
            }
            else
            {
                // Otherwise the neutral axis is taken at the plate, so mladsLengthValue is zero
                // and each part adds |area times the net centroid height times cos|.
                mladsLengthValue = zeroLength;
                wyPl03 = new PfSecModValue(0);
                for (a = 1; a <= 12; a++)
                {
                    wyPl03 = new PfSecModValue(wyPl03 + Math.Abs(partArea[a] * (partZ[0] * cosWebToPlate)));
                }
            }

            // The plate's own contribution is its area times the distance from the neutral axis to
            // the plate mid-thickness.
            wyPl03 = new PfSecModValue(wyPl03 + bpla * (Math.Abs(mladsLengthValue) + plateBruttoThicknessLengthValue / 2));
            // When oProf already holds a CalcProp, that existing instance is filled and returned
            // instead of the new one.
            PropertiesForInternalUse newProps = new PropertiesForInternalUse(oProf);
            if (oProf.CalcProp != null)
            {
                newProps = oProf.CalcProp;
            }
            newProps.CrossSectionArea = areaWithPlate;
            newProps.ShearAreaZ = shearArea;
            newProps.PaintAreaPerMeter = paintArea;
            newProps.GravityCentreY = gravityCentreY;
            newProps.GravityCentreZ = gravityCentreZ;
            // Ixx takes the gross torsion constant, and ShearAreaZ and PaintAreaPerMeter also come
            // from the gross pass. The other values come from the net pass.
            newProps.Ixx = torsionConstant;
            newProps.Iyy = iyyWithPlate;
            newProps.Izz = axisIzz;
            newProps.Iyz = axisIyz;
            newProps.WyPlastic = wyPl03;
            // The extreme coordinates use the net web thickness. Each flange half is measured from
            // the web face, so half the web thickness is subtracted. The plate angle is given
            // relative to the web, and the results are written into newProps by ref.
            PropertiesForBulb.GetExtremeBulbCoordinates(profileHeight, webThickness, new PfLengthValue(leftFlangeWidth - webThickness / 2), new PfLengthValue(rightFlangeWidth - webThickness / 2), zeroLength, zeroLength, plateWidthLengthValue, plateBruttoThicknessLengthValue, gravityCentreY, gravityCentreZ, new PfAngleValue(oProf.WebSlopeAngleValue - oProf.PlateSlopeAngleValue - Math.PI / 2), oProf.FlangeToWebAngleValue, ref newProps);
            return newProps;
        }
    }
}
