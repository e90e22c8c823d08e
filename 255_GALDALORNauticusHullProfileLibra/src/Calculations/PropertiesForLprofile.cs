/*
 * Computes sectional properties and plot outlines for L-shaped stiffener profiles.
 * CalculateLProfile first makes sure the profile carries a DimensionsForLprofile, writing a
 * converted one back onto the profile when needed. It then picks one of three routes from
 * CalculationOptions: an element-by-element summation in LprofileProp, a hand-off to the T-profile
 * or bulb routines through GetLProfileResults, or a circumference-based calculation that needs the
 * outline first. GetLprofileDimensions is the shared step that turns the L dimensions and
 * corrosion additions into the parameter set those routines expect, and GetLProfilePlotPoints uses
 * it to build the outline. Every route stores the outline on the profile and ends with the shared
 * effective-width check.
 */
namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using GALDALOR.Brix.Units;
    using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
    using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

    /// <summary>
    /// Sectional property and geometry calculations for L profiles.
    /// </summary>
    internal static class PropertiesForLprofile
    {
        /// <summary>
        /// Calculates the l profile.
        /// </summary>
        /// <param name="stiffProf">The stiff prof.</param>
        /// <param name="calcOpt">The calc opt.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Required to ensure that all exceptions are handled appropriately.")]
        internal static PropertiesForInternalUse CalculateLProfile(
            StiffenerProfile stiffProf,
            CalculationOptions calcOpt)
        {
            // Holds the profile's dimensions as the L-specific type for every later step; it is
            // only assigned inside the try block below.
            DimensionsForLprofile dims;

            // Any exception while reading or converting the dimensions makes the method return the
            // default value, which is null because the result type also accepts null elsewhere. No
            // geometry or properties are computed in that case.
            try
            {
                if (stiffProf.Dimension is DimensionsForLprofile)
                {
                    dims = (DimensionsForLprofile)stiffProf.Dimension;
                }
                else
                {
                    // Only height, flange width, web thickness and flange thickness are copied
                    // into the new L dimension object. Any other values the old dimension object
                    // held are not carried over.
                    dims = new DimensionsForLprofile(
                        stiffProf.Dimension.ProfileHeightInMillimeter,
                        stiffProf.Dimension.FlangeWidthInMillimeter,
                        stiffProf.Dimension.WebThicknessInMillimeter,
                        stiffProf.Dimension.FlangeThicknessInMillimeter);
                    // Writing the converted object back means a later call on the same profile
                    // takes the type-check branch and skips this conversion.
                    stiffProf.Dimension = dims;
                }
            }
            catch (Exception)
            {
                return default(PropertiesForInternalUse);
            }

            // From here on the dimension object is passed explicitly to the helpers, while the
            // same object also sits on the profile.
            DimensionsForLprofile oDim = dims;

            PropertiesForInternalUse calcProp;
            // The routes differ in whether properties are computed before or after the outline,
            // because the outline is shifted by the centroid held in the properties.
            switch (calcOpt)
            {
                case CalculationOptions.UseOldSectScantCode:
                    // The summation route computes properties first, so the outline built next can
                    // be placed relative to the centroid it found.
                    calcProp = LprofileProp(oDim, stiffProf);
                    stiffProf.Geometry = PropertiesForLprofile.GetLProfilePlotPoints(stiffProf, oDim, calcProp);
                    break;
                case CalculationOptions.UseNewVbCode:
                    // Properties come from the T-profile or bulb routines, and the outline then
                    // uses the centroid those routines return.
                    calcProp = PropertiesForLprofile.GetLProfileResults(stiffProf, oDim);
                    stiffProf.Geometry = PropertiesForLprofile.GetLProfilePlotPoints(stiffProf, oDim, calcProp);
                    break;
                case CalculationOptions.UseCircureferentialCode:
                    // The circumferential route needs an outline before it can compute anything,
                    // so it first builds one with null properties, which gives no centroid shift.
                    stiffProf.Geometry = PropertiesForLprofile.GetLProfilePlotPoints(stiffProf, oDim, null);
                    // Results are derived from the unshifted outline stored on the profile just
                    // above.
                    calcProp = CircumferenceCalc.BasicResults(stiffProf);
                    // The outline is rebuilt with the centroid just found, replacing the unshifted
                    // one on the profile before coordinates are read back from it.
                    stiffProf.Geometry = PropertiesForLprofile.GetLProfilePlotPoints(stiffProf, oDim, calcProp);
                    calcProp.GetCoordinatesFromGeometry();
                    break;
                default:
                    // An unknown option throws only after the profile's dimension object may
                    // already have been replaced above.
                    throw new ArgumentOutOfRangeException("calcOpt");
            }

            // The check receives the result by reference, so it can adjust or replace the
            // properties on all three routes before they are returned.
            CommonCalculations.CheckEffectiveWidths(stiffProf, ref calcProp);

            return calcProp;
        }

        /// <summary>
        /// Properties for l profile with old sectscant code.
        /// </summary>
        /// <param name="oDim">Inner dimensions of L stiffener</param>
        /// <param name="oProf">Original stiffener profile</param>
        /// <returns>Sectional properties of stiffener</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "Requires this high complexity.")]
        [Obsolete]
        private static PropertiesForInternalUse LprofileProp(DimensionsForLprofile oDim, StiffenerProfile oProf)
        {
            // Works in two passes over up to eight element pieces. The first pass uses full
            // thicknesses and yields torsion, shear area, paint area and the centroid on the neck
            // axes. The second pass uses thicknesses reduced by corrosion and yields the area,
            // centroid and inertias once the plate is added. Slot 0 of each array holds totals,
            // and slots 1 to 8 hold the pieces.
            int i;
            int sign;

            // dimensions
            PfLengthValue height;
            PfLengthValue tWeb;
            PfLengthValue bFlange;
            PfLengthValue tFlange;
            PfLengthValue cut;
            PfLengthValue runOffStart;
            PfLengthValue runOff;
            PfLengthValue headHeight;
            PfLengthValue tHeadWeb;
            PfLengthValue rWebFlange;
            PfLengthValue rSlabWeb;
            PfLengthValue rFlange;

            // results
            PfAreaValue crossSectionArea;
            PfLengthValue plateAxisY;
            PfLengthValue gravityCentreY;
            PfLengthValue plateAxisZ;
            PfLengthValue gravityCentreZ;
            PfInertiaValue inertiaWithPlate;
            PfLengthValue plateWidth;
            PfLengthValue plateThickness;

            // angles
            PfAngleValue neckAngle;
            PfAngleValue webAngle;
            double cosNeck;
            double sinNeck;
            double cosWeb;
            double sinWeb;

            PfAngleValue principalAngle;
            PfInertiaValue principalInertia1;
            PfInertiaValue principalInertia2;
            PfInertiaValue neckInertiaY;
            PfInertiaValue neckInertiaZ;
            PfInertiaValue neckProductInertia;

            // inertia about the axes of the plate
            PfInertiaValue axisInertiaY = new PfInertiaValue(0);
            // These start at zero and keep that value when the plate or net steps below are
            // skipped, so the outputs assigned from them default to zero.
            PfInertiaValue axisInertiaZ = new PfInertiaValue(0);
            PfInertiaValue axisProductInertia = new PfInertiaValue(0);

            // gross inertia about the centroid
            PfInertiaValue grossBendingInertia = new PfInertiaValue(0);
            PfInertiaValue grossLateralInertia = new PfInertiaValue(0);
            PfInertiaValue grossProductInertia = new PfInertiaValue(0);

            // net inertia about the centroid
            PfInertiaValue netBendingInertia = new PfInertiaValue(0);
            PfInertiaValue netLateralInertia = new PfInertiaValue(0);
            PfInertiaValue netProductInertia;

            PfLengthValue grossGravityCentreZ;
            PfInertiaValue grossInertiaWithPlate;
            PfLengthValue webHeight;

            // The meaning of each slot depends on the form branch taken below; for example, slot 6
            // is the web under the slab only for fabrication code 'C'.
            PfAreaValue[] areas = new PfAreaValue[9]; // element areas
            PfLengthValue[] centroidsY = new PfLengthValue[9]; // horizontal centroids for each element
            PfLengthValue[] centroidsZ = new PfLengthValue[9]; // vertical centroids for each element
            PfLengthValue zeroLength = new PfLengthValue(0);

            // local short names
            height = oDim.ProfileHeightLengthValue;
            tWeb = oDim.WebThicknessLengthValue;
            bFlange = oDim.FlangeWidthLengthValue;
            tFlange = oDim.FlangeThicknessLengthValue;
            cut = new PfLengthValue(0);
            runOffStart = new PfLengthValue(0);
            runOff = new PfLengthValue(0);
            headHeight = oDim.HeadHeightAboveSlabLengthValue;
            tHeadWeb = oDim.HeadWebThicknessLengthValue;
            rWebFlange = oDim.WebToFlangeRadiusLengthValue;
            rSlabWeb = oDim.SlabWebRadiusLengthValue;
            rFlange = oDim.FlangeRadiusLengthValue;
            neckAngle = oDim.FlangeNeckAngleValue;
            // Gives the web slope relative to the plate, shifted by a full turn; the next line
            // subtracts it from a quarter turn. For example, a web slope of π/2 over a plate slope
            // of 0 gives 5π/2, then π/2 − 5π/2 = −2π, so cosWeb is 1 and sinWeb is 0. The
            // plate-axis transforms then leave coordinates unchanged.
            webAngle = (PfAngleValue)(oProf.WebSlopeAngleValue - oProf.PlateSlopeAngleValue + (2 * Math.PI));
            webAngle = (PfAngleValue)(Math.PI / 2 - webAngle);
            cosNeck = Math.Cos(neckAngle);
            sinNeck = Math.Sin(neckAngle);
            cosWeb = Math.Cos(webAngle);
            sinWeb = Math.Sin(webAngle);
            // Every slot gets an explicit zero so that slots a branch does not set, such as slot 6
            // outside the 'C' branch, add nothing to the sums and transfers.
            for (i = 0; i < 9; i++)
            {
                areas[i] = new PfAreaValue(0);
                centroidsY[i] = new PfLengthValue(0);
                centroidsZ[i] = new PfLengthValue(0);
            }

            // direction of the flange opening from the web
            if (Math.Abs((double)oProf.FlangeToWebAngleValue - (Math.PI / 2)) < 1E-06)
            {
                // A flange-to-web angle within 1E-06 of π/2 keeps horizontal centroids on the
                // positive side. Any other angle mirrors every signed y centroid to the negative
                // side.
                sign = 1;
            }
            else
            {
                sign = -1;
            }

            // The fabrication code 'C' is tested first and overrides the form code. If no branch
            // matches, slots 1 to 6 stay zero.
            char formCode = ProfileTypeEnums.GetProfileFormCode(oProf.ProfileType);
            char fabricationCode = ProfileTypeEnums.GetProfileManifactureCode(oProf.ProfileType);
            if (fabricationCode == 'C')
            {
                // The web is split at the slab. The part above uses the head web thickness and
                // spans from z = height − headHeight up to the underside of the flange, and slot 6
                // holds the part below the slab.
                areas[1] = (PfAreaValue)((headHeight - tFlange) * tHeadWeb); // web above slab
                areas[2] = (PfAreaValue)(bFlange * tFlange); // flange
                // The web-to-flange fillet adds area, while the flange radius enters as a negative
                // area that trims the flange corner.
                areas[3] = (PfAreaValue)(0.2146018366 * rWebFlange * rWebFlange); // fillet between web and flange
                areas[4] = new PfAreaValue(0); // no web-web radius
                areas[5] = (PfAreaValue)(-0.2146018366 * rFlange * rFlange); // flange radius
                areas[6] = (PfAreaValue)((height - headHeight) * tWeb); // web under slab
                // Horizontal centroids are measured from the web centre line. For bFlange 100 and
                // tWeb 10, the flange centroid is at (100 − 10)/2 = 45, which is midway between
                // the flange tip at 95 and the back of the web at −5.
                centroidsY[1] = (PfLengthValue)(sign * (tHeadWeb - tWeb) / 2);
                centroidsY[2] = (PfLengthValue)(sign * (bFlange - tWeb) / 2);
                centroidsY[3] = (PfLengthValue)(sign * (tHeadWeb - tWeb / 2 + 0.2233679389 * rWebFlange));
                centroidsY[4] = new PfLengthValue(0);
                centroidsY[5] = (PfLengthValue)(sign * (bFlange - 0.2233679389 * rFlange - tWeb / 2));
                centroidsY[6] = new PfLengthValue(0);
                // The head web runs from z = height − headHeight to z = height − tFlange, so its
                // centroid is their mean, (2·height − headHeight − tFlange)/2.
                centroidsZ[1] = (PfLengthValue)((2 * height - headHeight - tFlange) / 2);
                centroidsZ[2] = (PfLengthValue)(height - tFlange / 2);
                centroidsZ[3] = (PfLengthValue)(height - tFlange - 0.2233679389 * rWebFlange);
                centroidsZ[4] = new PfLengthValue(0);
                centroidsZ[5] = (PfLengthValue)(height - tFlange + 0.2233679389 * rFlange);
                centroidsZ[6] = (PfLengthValue)((height - headHeight) / 2);
            }
            else if (formCode == ' ')
            {
                // In the plain form the web runs from z = 0 to the underside of the flange, and
                // the flange sits on top between height − tFlange and height.
                areas[1] = (PfAreaValue)((height - tFlange) * tWeb); // web
                areas[2] = (PfAreaValue)(bFlange * tFlange); // flange
                areas[3] = (PfAreaValue)(0.2146018366 * rWebFlange * rWebFlange); // fillet between web and flange
                // Slot 4 removes a radius at the outer corner of the web foot, which is why its
                // centroid lies on the opposite side of the web centre line from the fillet in
                // slot 3.
                areas[4] = (PfAreaValue)(-0.2146018366 * rSlabWeb * rSlabWeb); // web - web (outside) radius
                areas[5] = (PfAreaValue)(-0.2146018366 * rFlange * rFlange); // flange radius
                centroidsY[1] = new PfLengthValue(0);
                centroidsY[2] = (PfLengthValue)(sign * (bFlange - tWeb) / 2);
                centroidsY[3] = (PfLengthValue)(sign * (tWeb / 2 + 0.2233679389 * rWebFlange));
                centroidsY[4] = (PfLengthValue)(sign * (tWeb / 2 - 0.2233679389 * rSlabWeb));
                centroidsY[5] = (PfLengthValue)(sign * (bFlange - 0.2233679389 * rFlange - tWeb / 2));
                centroidsZ[1] = (PfLengthValue)((height - tFlange) / 2);
                centroidsZ[2] = (PfLengthValue)(height - tFlange / 2);
                centroidsZ[3] = (PfLengthValue)(height - tFlange - 0.2233679389 * rWebFlange);
                centroidsZ[4] = (PfLengthValue)(0.2233679389 * rSlabWeb);
                centroidsZ[5] = (PfLengthValue)(height - tFlange + 0.2233679389 * rFlange);
            }
            else if ((formCode == 'W') || (oProf.ProfileType == ProfileType.AngleFlangeOnWeb))
            {
                // Angle flange on web
                areas[1] = (PfAreaValue)(height * tWeb); // web
                // Here the web runs the full height and the flange area excludes the width already
                // counted in the web.
                areas[2] = (PfAreaValue)((bFlange - tWeb) * tFlange); // flange
                centroidsY[1] = new PfLengthValue(0);
                centroidsY[2] = (PfLengthValue)(sign * bFlange / 2);
                centroidsZ[1] = (PfLengthValue)(height / 2);
                centroidsZ[2] = (PfLengthValue)(height - 0.012 - tFlange / 2);
            }
            else if ((formCode == 'T') || (oProf.ProfileType == ProfileType.AngleFlangeOnTop))
            {
                // Angle flange on top
                areas[1] = (PfAreaValue)((height - tFlange) * tWeb);
                areas[2] = (PfAreaValue)(bFlange * tFlange);
                centroidsY[1] = new PfLengthValue(0);
                centroidsY[2] = (PfLengthValue)(sign * (bFlange - 0.024 - tWeb) / 2);
                centroidsZ[1] = (PfLengthValue)((height - tFlange) / 2);
                centroidsZ[2] = (PfLengthValue)(height - tFlange / 2);
            }

            areas[7] = (PfAreaValue)(-cut * tWeb); // cut under slab
            areas[8] = (PfAreaValue)(-runOff * tWeb); // run off
            centroidsY[7] = new PfLengthValue(0);
            centroidsY[8] = new PfLengthValue(0);
            centroidsZ[7] = (PfLengthValue)(cut / 2);
            centroidsZ[8] = (PfLengthValue)(runOffStart + runOff / 2);
            // After this loop, slot 0 of the centroid arrays holds first moments (area times
            // centroid) rather than positions until they are divided below.
            for (i = 1; i < 9; i++)
            {
                areas[0] = (PfAreaValue)(areas[0] + areas[i]); // summary element area
                centroidsY[0] = (PfLengthValue)(centroidsY[0] + centroidsY[i] * areas[i]); // static moment
                centroidsZ[0] = (PfLengthValue)(centroidsZ[0] + centroidsZ[i] * areas[i]); // static moment
            }

            PfAreaValue grossArea = new PfAreaValue(0);
            PfAreaValue shearArea = new PfAreaValue(0);
            PfAreaValue paintArea = new PfAreaValue(0);
            PfLengthValue centroidY = new PfLengthValue(0);
            PfLengthValue centroidZ = new PfLengthValue(0);
            PfLengthValue neckAxisY = new PfLengthValue(0);
            PfLengthValue neckAxisZ = new PfLengthValue(0);
            PfInertiaValue bendingInertia = new PfInertiaValue(0);
            PfInertiaValue lateralInertia = new PfInertiaValue(0);
            PfInertiaValue productInertia = new PfInertiaValue(0);
            PfInertiaValue torsionalInertia = new PfInertiaValue(0);

            // When the pieces sum to no more than 1E-06, the gross pass is skipped, and shear
            // area, paint area, torsion and the neck-axis centroid stay zero.
            if (areas[0] > 1E-06)
            {
                // Dividing the moments by the total area gives the centroid. For example, a web of
                // 90×10 = 900 at z = 45 and a flange of 100×10 = 1000 at z = 95 give 40500 + 95000
                // = 135500, and 135500 / 1900 ≈ 71.3.
                centroidsY[0] = (PfLengthValue)(centroidsY[0] / areas[0]);
                centroidsZ[0] = (PfLengthValue)(centroidsZ[0] / areas[0]);
                grossArea = areas[0];
                if (fabricationCode == 'C')
                {
                    // Shear area sums the web-like pieces and adds the web strip through the
                    // flange depth (tFlange times web thickness). The 'W' branch adds no strip
                    // because its web area already spans the full height.
                    shearArea = (PfAreaValue)(areas[1] + areas[6] + areas[7] + areas[8] + tFlange * tHeadWeb);
                }
                else if (formCode == ' ')
                {
                    shearArea = (PfAreaValue)(areas[1] + areas[4] + areas[7] + areas[8] + tFlange * tWeb);
                }
                else if ((formCode == 'W') || (oProf.ProfileType == ProfileType.AngleFlangeOnWeb))
                {
                    shearArea = (PfAreaValue)(areas[1] + areas[7] + areas[8]);
                }
                else if ((formCode == 'T') || (oProf.ProfileType == ProfileType.AngleFlangeOnTop))
                {
                    shearArea = (PfAreaValue)(areas[1] + areas[7] + areas[8] + tFlange * tWeb);
                }

                // The torsion guards below use this web height, which excludes the flange
                // thickness.
                webHeight = (PfLengthValue)(oDim.ProfileHeightLengthValue - tFlange);

                centroidY = centroidsY[0];
                centroidZ = centroidsZ[0];
                // Rotates the centroid into axes turned by the neck angle; a neck angle of 0
                // leaves y and z unchanged. These rotated values become the reported gravity
                // centre if the net pass is skipped.
                neckAxisY = (PfLengthValue)(centroidY * cosNeck + centroidZ * sinNeck);
                neckAxisZ = (PfLengthValue)(-centroidY * sinNeck + centroidZ * cosNeck);

                if (fabricationCode == 'C')
                {
                    // Own-axis inertias add b·h³/12 for each rectangular piece only. Fillets and
                    // radii enter only through the parallel-axis terms added below.
                    bendingInertia = new PfInertiaValue((tHeadWeb * (headHeight - tFlange) * (headHeight - tFlange) * (headHeight - tFlange) + tWeb * (height - headHeight) * (height - headHeight) * (height - headHeight) + bFlange * tFlange * tFlange * tFlange) / 12.0);
                    lateralInertia = new PfInertiaValue(((headHeight - tFlange) * tHeadWeb * tHeadWeb * tHeadWeb + (height - cut) * tWeb * tWeb * tWeb + tFlange * bFlange * bFlange * bFlange) / 12.0);
                    // The torsion constant sums l·t³/3 for each plate strip, with the flange term
                    // scaled by (1 − 0.63·tFlange/bFlange). The guard keeps that ratio from
                    // dividing by a near-zero flange width and skips the sum when any strip length
                    // is not positive.
                    if ((height - headHeight > 0.0001) && (headHeight - tFlange > 0.0001) && (bFlange > 0.0001))
                    {
                        torsionalInertia = new PfInertiaValue(((height - headHeight) * tWeb * tWeb * tWeb / 3.0) + ((headHeight - tFlange) * tHeadWeb * tHeadWeb * tHeadWeb / 3.0) + (bFlange * tFlange * tFlange * tFlange / 3.0 * (1 - (0.63 * tFlange / bFlange))));
                    }
                    else
                    {
                        torsionalInertia = new PfInertiaValue(0);
                    }
                }
                else if (formCode == ' ')
                {
                    bendingInertia = new PfInertiaValue((tWeb * (height - tFlange) * (height - tFlange) * (height - tFlange) + bFlange * tFlange * tFlange * tFlange) / 12.0);
                    lateralInertia = new PfInertiaValue(((height - tFlange) * tWeb * tWeb * tWeb + tFlange * bFlange * bFlange * bFlange) / 12.0);
                    // In these branches the torsion constant uses webHeight, the web below the
                    // flange, plus the reduced flange term; both lengths must exceed 0.0001.
                    if ((webHeight > 0.0001) && (bFlange > 0.0001))
                    {
                        torsionalInertia = new PfInertiaValue(webHeight * tWeb * tWeb * tWeb / 3.0 + bFlange * tFlange * tFlange * tFlange / 3.0 * (1 - (0.63 * tFlange / bFlange)));
                    }
                    else
                    {
                        torsionalInertia = new PfInertiaValue(0);
                    }
                }
                else if (formCode == 'W')
                {
                    bendingInertia = new PfInertiaValue((tWeb * height * height * height + (bFlange - tWeb) * tFlange * tFlange * tFlange) / 12.0);
                    lateralInertia = new PfInertiaValue((height * tWeb * tWeb * tWeb + tFlange * (bFlange - tWeb) * (bFlange - tWeb) * (bFlange - tWeb)) / 12.0);
                    if ((webHeight > 0.0001) && (bFlange > 0.0001))
                    {
                        torsionalInertia = new PfInertiaValue(webHeight * tWeb * tWeb * tWeb / 3.0 + bFlange * tFlange * tFlange * tFlange / 3.0 * (1 - (0.63 * tFlange / bFlange)));
                    }
                    else
                    {
                        torsionalInertia = new PfInertiaValue(0);
                    }
                }
                else if (formCode == 'T')
                {
                    bendingInertia = new PfInertiaValue((tWeb * (height - tFlange) * (height - tFlange) * (height - tFlange) + bFlange * tFlange * tFlange * tFlange) / 12.0);
                    lateralInertia = new PfInertiaValue(((height - tFlange) * tWeb * tWeb * tWeb + tFlange * bFlange * bFlange * bFlange) / 12.0);
                    if ((webHeight > 0.0001) && (bFlange > 0.0001))
                    {
                        torsionalInertia = new PfInertiaValue(webHeight * tWeb * tWeb * tWeb / 3.0 + bFlange * tFlange * tFlange * tFlange / 3.0 * (1 - (0.63 * tFlange / bFlange)));
                    }
                    else
                    {
                        torsionalInertia = new PfInertiaValue(0);
                    }
                }

                bendingInertia = (PfInertiaValue)(bendingInertia - ((cut * cut * cut + runOff * runOff * runOff * tWeb) / 12.0));
                lateralInertia = (PfInertiaValue)(lateralInertia - ((cut + runOff) * (tWeb * tWeb * tWeb) / 12.0));

                // transportation of inertia to the origin
                for (i = 1; i < 9; i++)
                {
                    // Adds A·z², A·y² and A·y·z for each piece, which moves every own-axis inertia
                    // to the origin at the web centre line and foot.
                    bendingInertia = (PfInertiaValue)(bendingInertia + (areas[i] * centroidsZ[i] * centroidsZ[i]));
                    lateralInertia = (PfInertiaValue)(lateralInertia + (areas[i] * centroidsY[i] * centroidsY[i]));
                    productInertia = (PfInertiaValue)(productInertia + (areas[i] * centroidsY[i] * centroidsZ[i]));
                }

                // transportation of inertia to the gravity axes
                grossBendingInertia = (PfInertiaValue)(bendingInertia - (areas[0] * centroidsZ[0] * centroidsZ[0]));
                grossLateralInertia = (PfInertiaValue)(lateralInertia - (areas[0] * centroidsY[0] * centroidsY[0]));
                grossProductInertia = (PfInertiaValue)(productInertia - (areas[0] * centroidsY[0] * centroidsZ[0]));

                // Only the neck angle differs from the plate-axis call below; this call works on
                // the same gross centroidal inertias.
                MainCalculations.ObsoleteSectScantInertiaIaxis(grossBendingInertia, grossLateralInertia, grossProductInertia, neckAngle, out principalAngle, out principalInertia1, out principalInertia2, out neckInertiaY, out neckInertiaZ, out neckProductInertia);

                if ((fabricationCode == 'R') || (fabricationCode == 'C'))
                {
                    // The paint area per metre equals the outline length. It starts from 2·(height
                    // + bFlange) minus the thicker web, and each radius replaces its two straight
                    // legs, 2r, with a quarter arc, πr/2. Without radii, height 0.2, bFlange 0.1
                    // and tWeb 0.01 give 0.59.
                    paintArea = new PfAreaValue(2 * (height + bFlange) - Math.Max((double)tWeb, (double)tHeadWeb) - 2 * rFlange + rFlange * Math.PI / 2 - 2 * rWebFlange + rWebFlange * Math.PI / 2);
                }
                else
                {
                    paintArea = new PfAreaValue(2 * (height + bFlange) - tWeb);
                }
            }

            // gross section with plate
            plateThickness = oProf.PlateBruttoThicknessLengthValue;
            plateWidth = oProf.PlateTotalWidthLengthValue;
            // The combined profile and plate area must exceed 1E-06 before the centroid is moved
            // to plate axes and the plate is attached.
            if (areas[0] + plateWidth * plateThickness > 1E-06)
            {
                // Rotates the gross centroid by the web angle into axes aligned with the plate.
                // With the perpendicular-web example above, cosWeb 1 and sinWeb 0 give back the
                // same y and z.
                plateAxisY = (PfLengthValue)(centroidY * cosWeb + centroidZ * sinWeb);
                plateAxisZ = (PfLengthValue)(-centroidY * sinWeb + centroidZ * cosWeb);
                MainCalculations.ObsoleteSectScantInertiaIaxis(grossBendingInertia, grossLateralInertia, grossProductInertia, webAngle, out principalAngle, out principalInertia1, out principalInertia2, out axisInertiaY, out axisInertiaZ, out axisProductInertia);
                MainCalculations.ObsoleteSectScantAddPlateToStiff(grossArea, plateAxisY, plateAxisZ, axisInertiaY, plateWidth, plateThickness, out crossSectionArea, out gravityCentreZ, out grossGravityCentreZ, out grossInertiaWithPlate);
            }

            // reduce the flange and web thickness with corrosion addition
            // and re-calculate
            tWeb = (PfLengthValue)Math.Max(((double)oDim.WebThicknessLengthValue) - ((double)oProf.CorrosionAdditionWebLengthValue), 0);
            tFlange = (PfLengthValue)Math.Max(
                ((double)oDim.FlangeThicknessLengthValue) - ((double)oProf.CorrosionAdditionFlangeLengthValue), 0);
            tHeadWeb = (PfLengthValue)Math.Max(
                ((double)oDim.HeadWebThicknessLengthValue) - ((double)oProf.CorrosionAdditionWebLengthValue), 0);
            bFlange = (PfLengthValue)Math.Max(((double)bFlange) - ((double)oProf.CorrosionAdditionWebLengthValue), 0);
            // Only the pieces and centroids that depend on the reduced thicknesses are recomputed.
            // The fillet and radius areas in slots 3 to 5 keep their gross values.
            if (fabricationCode == 'C')
            {
                areas[1] = (PfAreaValue)((headHeight - tFlange) * tHeadWeb); // web above slab
                areas[2] = (PfAreaValue)(bFlange * tFlange); // flange
                areas[6] = (PfAreaValue)((height - headHeight) * tWeb); // web under slab
                centroidsY[1] = (PfLengthValue)(sign * (tHeadWeb - tWeb) / 2);
                centroidsY[2] = (PfLengthValue)(sign * (bFlange - tWeb) / 2);
                centroidsY[3] = (PfLengthValue)(sign * (tHeadWeb - tWeb / 2 + 0.2233679389 * rWebFlange));
                centroidsY[5] = (PfLengthValue)(sign * (bFlange - 0.2233679389 * rFlange - tWeb / 2));
                centroidsZ[1] = (PfLengthValue)((2 * height - headHeight - tFlange) / 2);
                centroidsZ[2] = (PfLengthValue)(height - tFlange / 2);
                centroidsZ[3] = (PfLengthValue)(height - tFlange - 0.2233679389 * rWebFlange);
                centroidsZ[5] = (PfLengthValue)(height - tFlange + 0.2233679389 * rFlange);
            }
            else if (formCode == ' ')
            {
                areas[1] = (PfAreaValue)((height - tFlange) * tWeb); // web
                areas[2] = (PfAreaValue)(bFlange * tFlange); // flange
                centroidsY[2] = (PfLengthValue)(sign * (bFlange - tWeb) / 2);
                centroidsY[3] = (PfLengthValue)(sign * (tWeb / 2 + 0.2233679389 * rWebFlange));
                centroidsY[4] = (PfLengthValue)(sign * (tWeb / 2 - 0.2233679389 * rSlabWeb));
                centroidsY[5] = (PfLengthValue)(sign * (bFlange - 0.2233679389 * rFlange - tWeb / 2));
                centroidsZ[1] = (PfLengthValue)((height - tFlange) / 2);
                centroidsZ[2] = (PfLengthValue)(height - tFlange / 2);
                centroidsZ[3] = (PfLengthValue)(height - tFlange - 0.2233679389 * rWebFlange);
                centroidsZ[5] = (PfLengthValue)(height - tFlange + 0.2233679389 * rFlange);
            }
            else if ((oProf.ProfileType == ProfileType.AngleFlangeOnWeb) || (formCode == 'W'))
            {
                // In this branch only the areas and the flange z centroid are refreshed; the y
                // centroids stay as set in the gross pass.
                areas[1] = (PfAreaValue)(height * tWeb); // web
                areas[2] = (PfAreaValue)((bFlange - tWeb) * tFlange); // flange
                centroidsZ[2] = (PfLengthValue)(height - 0.012 - tFlange / 2);
            }
            else if (formCode == 'T')
            {
                areas[1] = (PfAreaValue)((height - tFlange) * tWeb); // web
                areas[2] = (PfAreaValue)(bFlange * tFlange); // flange
                centroidsY[2] = (PfLengthValue)(sign * (bFlange - 0.024 - tWeb) / 2);
                centroidsZ[1] = (PfLengthValue)((height - tFlange) / 2);
                centroidsZ[2] = (PfLengthValue)(height - tFlange / 2);
            }

            areas[7] = (PfAreaValue)(-cut * tWeb); // cut under slab
            areas[8] = (PfAreaValue)(-runOff * tWeb); // run off
            // Slot 0 still holds the gross totals and the divided gross centroid, so it must be
            // cleared or the net sums would be added on top of them.
            areas[0] = new PfAreaValue(0); // re-zero before summation
            centroidsY[0] = new PfLengthValue(0); // re-zero before summation
            centroidsZ[0] = new PfLengthValue(0); // re-zero before summation
            for (i = 1; i < 9; i++)
            {
                areas[0] = (PfAreaValue)(areas[0] + areas[i]); // summary element area
                centroidsY[0] = (PfLengthValue)(centroidsY[0] + centroidsY[i] * areas[i]); // static moment
                centroidsZ[0] = (PfLengthValue)(centroidsZ[0] + centroidsZ[i] * areas[i]); // static moment
            }

            // These fallbacks stand when the net area is too small: the gravity centre comes from
            // the gross neck-axis centroid, and the inertia comes from the gross plate-axis step,
            // or zero if that step was skipped.
            gravityCentreY = neckAxisY;
            gravityCentreZ = neckAxisZ;
            crossSectionArea = areas[0];
            inertiaWithPlate = axisInertiaY;

            // Net inertias follow the same per-form rectangle sums as the gross pass, but with the
            // reduced thicknesses.
            if (areas[0] > 1E-06)
            {
                centroidsY[0] = (PfLengthValue)(centroidsY[0] / areas[0]);
                centroidsZ[0] = (PfLengthValue)(centroidsZ[0] / areas[0]);
                if (fabricationCode == 'C')
                {
                    netBendingInertia = new PfInertiaValue((tHeadWeb * (headHeight - tFlange) * (headHeight - tFlange) * (headHeight - tFlange) + tWeb * (height - headHeight) * (height - headHeight) * (height - headHeight) + bFlange * tFlange * tFlange * tFlange) / 12.0);
                    netLateralInertia = new PfInertiaValue(((headHeight - tFlange) * tHeadWeb * tHeadWeb * tHeadWeb + (height - cut) * tWeb * tWeb * tWeb + tFlange * bFlange * bFlange * bFlange) / 12.0);
                }
                else if (formCode == ' ')
                {
                    netBendingInertia = new PfInertiaValue((tWeb * (height - tFlange) * (height - tFlange) * (height - tFlange) + bFlange * tFlange * tFlange * tFlange) / 12.0);
                    netLateralInertia = new PfInertiaValue(((height - tFlange) * tWeb * tWeb * tWeb + tFlange * bFlange * bFlange * bFlange) / 12.0);
                }
                else if (formCode == 'W')
                {
                    netBendingInertia = new PfInertiaValue((tWeb * height * height * height + (bFlange - tWeb) * tFlange * tFlange * tFlange) / 12.0);
                    netLateralInertia = new PfInertiaValue((height * tWeb * tWeb * tWeb + tFlange * (bFlange - tWeb) * (bFlange - tWeb) * (bFlange - tWeb)) / 12.0);
                }
                else if (formCode == 'T')
                {
                    netBendingInertia = new PfInertiaValue((tWeb * (height - tFlange) * (height - tFlange) * (height - tFlange) + bFlange * tFlange * tFlange * tFlange) / 12.0);
                    netLateralInertia = new PfInertiaValue(((height - tFlange) * tWeb * tWeb * tWeb + tFlange * bFlange * bFlange * bFlange) / 12.0);
                }

                netBendingInertia = (PfInertiaValue)(netBendingInertia - (((cut * cut * cut + runOff * runOff * runOff) * tWeb) / 12.0));
                netLateralInertia = (PfInertiaValue)(netLateralInertia - (((cut + runOff) * tWeb * tWeb * tWeb) / 12.0));
                netProductInertia = new PfInertiaValue(0);

                // transportation of inertia to the gravity axes
                for (i = 1; i < 9; i++)
                {
                    // This pass measures each piece from the net centroid directly, so unlike the
                    // gross pass no subtraction of the total-area term is needed afterwards.
                    netBendingInertia = (PfInertiaValue)(netBendingInertia + (areas[i] * (centroidsZ[i] - centroidsZ[0]) * (centroidsZ[i] - centroidsZ[0])));
                    netLateralInertia = (PfInertiaValue)(netLateralInertia + (areas[i] * (centroidsY[i] - centroidsY[0]) * (centroidsY[i] - centroidsY[0])));
                    netProductInertia = (PfInertiaValue)(netProductInertia + (areas[i] * (centroidsY[i] - centroidsY[0]) * (centroidsZ[i] - centroidsZ[0])));
                }

                plateAxisY = (PfLengthValue)(centroidsY[0] * cosWeb + centroidsZ[0] * sinWeb);
                plateAxisZ = (PfLengthValue)(-centroidsY[0] * sinWeb + centroidsZ[0] * cosWeb);

                // The net inertias are rotated to plate-aligned axes. The lateral and product
                // values found here become Izz and Iyz in the result.
                MainCalculations.ObsoleteSectScantInertiaIaxis(netBendingInertia, netLateralInertia, netProductInertia, webAngle, out principalAngle, out principalInertia1, out principalInertia2, out axisInertiaY, out axisInertiaZ, out axisProductInertia);

                plateWidth = oProf.PlateTotalWidthLengthValue;
                // The net plate thickness replaces the gross one here, and the plate-area
                // calculation below then picks up this value.
                plateThickness = oProf.PlateNettoThicknessLengthValue;

                // add plate
                MainCalculations.ObsoleteSectScantAddPlateToStiff(areas[0], plateAxisY, plateAxisZ, axisInertiaY, plateWidth, plateThickness, out crossSectionArea, out gravityCentreY, out gravityCentreZ, out inertiaWithPlate);
            }

            // gravity centre for section modulus is taken to the gross section area
            double plateArea = ((double)plateWidth) * ((double)plateThickness);
            PfLengthValue gravityOffset;
            PfSecModValue plasticModulus;
            // The web-based split applies only when the profile outweighs the plate and the web is
            // thicker than the zero-length tolerance; otherwise lever arms are measured from the
            // origin.
            if ((((double)areas[0]) > plateArea) && ((double)tWeb > (double)MainCalculations.IsZeroLengthTolerance))
            {
                // vertical distance from top of flange to flange centroid
                double ybar = (((double)areas[0]) - plateArea) / (2.0 * ((double)tWeb));

                // For a profile area of 1900, a plate area of 1000 and a tWeb of 10, ybar = 900 /
                // 20 = 45, and with cosWeb 1 the offset is also 45.
                gravityOffset = (PfLengthValue)(ybar * cosWeb);

                // section modulus of the web part
                plasticModulus = (PfSecModValue)(((ybar * ybar) + ((height - ybar) * (height - ybar))) * tWeb * Math.Abs(cosWeb) / 2.0);

                // add in the rest of the profile sections
                if (fabricationCode == 'C')
                {
                    for (i = 1; i < 6; i++)
                    {
                        plasticModulus = (PfSecModValue)(plasticModulus + (areas[i] * Math.Abs(-centroidsY[0] * sinWeb + centroidsZ[0] * cosWeb - gravityOffset)));
                    }
                }
                else
                {
                    for (i = 2; i < 7; i++)
                    {
                        plasticModulus = (PfSecModValue)(plasticModulus + (areas[i] * Math.Abs(-centroidsY[0] * sinWeb + centroidsZ[0] * cosWeb - gravityCentreZ)));
                    }
                }
            }
            else
            {
                // Without the split, the offset is zero and each piece's lever arm is its rotated
                // distance from the origin.
                gravityOffset = zeroLength;
                plasticModulus = new PfSecModValue(0);
                for (i = 1; i < 7; i++)
                {
                    plasticModulus = (PfSecModValue)(plasticModulus + (areas[i] * Math.Abs(-centroidsY[0] * sinWeb + centroidsZ[0] * cosWeb)));
                }
            }

            // The plate is treated as lying entirely on one side, at a lever arm of the offset
            // plus half the plate thickness.
            plasticModulus = (PfSecModValue)(plasticModulus + (plateArea * (Math.Abs((double)gravityOffset) + (((double)plateThickness) / 2.0))));

            // When the profile already holds a properties object, that object is filled and
            // returned instead of the new one, so the profile sees the results in place.
            PropertiesForInternalUse calcProp = new PropertiesForInternalUse(oProf);
            if (oProf.CalcProp != null)
            {
                calcProp = oProf.CalcProp;
            }

            calcProp.CrossSectionArea = crossSectionArea;
            calcProp.ShearAreaZ = shearArea;
            calcProp.PaintAreaPerMeter = paintArea;
            calcProp.GravityCentreY = gravityCentreY;
            calcProp.GravityCentreZ = gravityCentreZ;
            // Torsion comes from the gross pass, while the bending inertia, Izz and Iyz come from
            // the latest plate-axis step.
            calcProp.Ixx = torsionalInertia;
            calcProp.Iyy = inertiaWithPlate;
            calcProp.Izz = axisInertiaZ;
            calcProp.Iyz = axisProductInertia;
            calcProp.WyPlastic = plasticModulus;

            // now get the extreme bulb positions around our chosen origin
            PropertiesForBulb.GetExtremeBulbCoordinates(
                height, tWeb, (PfLengthValue)(bFlange - (tWeb / 2)), zeroLength, zeroLength, zeroLength, plateWidth, plateThickness, gravityCentreY, gravityCentreZ,
                (PfAngleValue)(oProf.WebSlopeAngleValue - oProf.PlateSlopeAngleValue - (Math.PI / 2)),
                oProf.FlangeToWebAngleValue, ref calcProp);
            // The same object may also be the profile's own CalcProp, per the choice above.
            return calcProp;
        }

        /// <summary>
        /// Gets the result for asymmetric profile.
        /// </summary>
        /// <param name="oProf">The original profile information.</param>
        /// <param name="mInpDim">The dimensions.</param>
        /// <returns>A calculation result.</returns>
        private static PropertiesForInternalUse GetLProfileResults(
            StiffenerProfile oProf,
            DimensionsForLprofile mInpDim)
        {
            // Converts the L dimensions into the shared parameter set, then routes by profile
            // type. Angle flanges and slab or double-plate heads go to the T-profile routine with
            // their own argument mapping, and every other type goes to the bulb routine.
            PfLengthValue hwei, tweb, bfla, tfla, baddpl, taddpl, cdim, r1, r2, r3, r4, snose, weldover, NeutrAxe;
            PfAngleValue alfa, gamm, bulb;
            bool bulbup;
            GetLprofileDimensions(
                oProf, 
                mInpDim, 
                out hwei, 
                out tweb, 
                out bfla, 
                out tfla, 
                out baddpl, 
                out taddpl, 
                out cdim, 
                out r1, 
                out r2, 
                out r3, 
                out r4, 
                out snose, 
                out weldover, 
                out alfa, 
                out gamm, 
                out bulb, 
                out NeutrAxe, 
                out bulbup);

            // The flange-to-web angle is read from the profile rather than from the converted
            // dimensions, and passed unchanged to every route.
            PfAngleValue flangeToWeb = oProf.FlangeToWebAngleValue;

            // For an angle flange on the web, the web height passed on excludes the weld overlap,
            // and the overlap is given in its own argument slot instead.
            if (oProf.ProfileType == ProfileType.AngleFlangeOnWeb)
            {
                PfLengthValue zero = new PfLengthValue(0);
                return PropertiesForTprofile.GetTprofileResults(
                    oProf,
                    (PfLengthValue)(hwei - weldover),
                    tweb,
                    zero,
                    tweb,
                    zero,
                    cdim,
                    zero,
                    r4,
                    zero,
                    r1,
                    zero,
                    r2,
                    tweb,
                    weldover,
                    bfla,
                    tfla,
                    new PfAngleValue(0),
                    bulb,
                    zero,
                    snose,
                    zero,
                    zero,
                    true,
                    alfa,
                    flangeToWeb);
            }

            // For an angle flange on top, the full web height is kept, and the overhang passed is
            // cdim shortened by the weld overlap.
            if (oProf.ProfileType == ProfileType.AngleFlangeOnTop)
            {
                PfLengthValue zero = new PfLengthValue(0);
                return PropertiesForTprofile.GetTprofileResults(
                    oProf,
                    hwei,
                    tweb,
                    zero,
                    tweb,
                    weldover,
                    (PfLengthValue)(cdim - weldover),
                    zero,
                    r4,
                    zero,
                    r1,
                    zero,
                    r2,
                    tweb,
                    zero,
                    bfla,
                    tfla,
                    new PfAngleValue(0),
                    bulb,
                    snose,
                    snose,
                    zero,
                    zero,
                    true,
                    alfa,
                    flangeToWeb);
            }

            if ((oProf.ProfileType == ProfileType.LheadOnSlab) || (oProf.ProfileType == ProfileType.LonDblPlate))
            {
                PfLengthValue zero = new PfLengthValue(0);
                // Half the difference between the head web and the lower web, both already reduced
                // by the same web addition. For example, a 12 mm head web on a 10 mm lower web
                // gives a margin of 1 mm whatever the addition.
                double toplateMargin = (tweb - bfla) / 2.0;
                if (oProf.ProfileType == ProfileType.LonDblPlate)
                {
                    // On a double plate the head is not offset, so the margin is zero.
                    toplateMargin = 0;
                }

                return PropertiesForTprofile.GetTprofileResults(
                    oProf,
                    hwei,
                    tweb,
                    tfla,
                    bfla,
                    zero,
                    cdim,
                    zero,
                    r4,
                    zero,
                    r1,
                    zero,
                    r2,
                    zero,
                    zero,
                    baddpl,
                    taddpl,
                    new PfAngleValue(0),
                    bulb,
                    zero,
                    snose,
                    zero,
                    (PfLengthValue)toplateMargin,
                    true,
                    alfa,
                    flangeToWeb);
            }

            // The bulb route receives the L values directly with four trailing zero lengths,
            // matching the zero lengths used for the bulb outline in GetLProfilePlotPoints.
            return PropertiesForBulb.GetResultsForBulb(
                oProf, 
                hwei, 
                tweb, 
                bfla, 
                tfla, 
                baddpl, 
                taddpl, 
                cdim, 
                r1, 
                r2, 
                r3, 
                r4, 
                snose, 
                alfa, 
                gamm, 
                flangeToWeb, 
                bulb, 
                (PfLengthValue)0, 
                (PfLengthValue)0, 
                (PfLengthValue)0, 
                (PfLengthValue)0);
        }

        /// <summary>
        /// Gets the lprofile dimensions.
        /// </summary>
        /// <param name="oProf">The o prof.</param>
        /// <param name="mInpDim">The m inp dim.</param>
        /// <param name="Hweb">The hweb.</param>
        /// <param name="TWeb">The t web.</param>
        /// <param name="BFl">The b fla.</param>
        /// <param name="TFl">The t fla.</param>
        /// <param name="BAddPl">The b add pl.</param>
        /// <param name="TAddPl">The t add pl.</param>
        /// <param name="cDim">The c dim.</param>
        /// <param name="R1">The R1.</param>
        /// <param name="R2">The R2.</param>
        /// <param name="R3">The R3.</param>
        /// <param name="R4">The R4.</param>
        /// <param name="StraightNose">The straight nose.</param>
        /// <param name="weldOverlap">The weld overlap.</param>
        /// <param name="WebToFlAngle">The web to fl angle.</param>
        /// <param name="FlangeAngle">The flange angle.</param>
        /// <param name="BulbAngle">The bulb angle.</param>
        /// <param name="NeutrAxis">The neutr axis.</param>
        /// <param name="bulbUpwards">if set to <c>true</c> [bulb upwards].</param>
        private static void GetLprofileDimensions(
            StiffenerProfile oProf,
            DimensionsForLprofile mInpDim,
            out PfLengthValue Hweb,
            out PfLengthValue TWeb,
            out PfLengthValue BFl,
            out PfLengthValue TFl,
            out PfLengthValue BAddPl,
            out PfLengthValue TAddPl,
            out PfLengthValue cDim,
            out PfLengthValue R1,
            out PfLengthValue R2,
            out PfLengthValue R3,
            out PfLengthValue R4,
            out PfLengthValue StraightNose,
            out PfLengthValue weldOverlap,
            out PfAngleValue WebToFlAngle,
            out PfAngleValue FlangeAngle,
            out PfAngleValue BulbAngle,
            out PfLengthValue NeutrAxis,
            out bool bulbUpwards)
        {
            // Bulb-upwards is fixed to true, and the neutral-axis output is always zero here.
            bulbUpwards = true;
            NeutrAxis = new PfLengthValue(0);

            // For slab and double-plate types, the part below the head plays the flange: its width
            // is the web thickness and its thickness is height minus head height, so height 300
            // with head height 250 gives 50. The attached plate becomes the additional plate.
            // Other types use the attached plate itself as the flange.
            switch (oProf.ProfileType)
            {
                case ProfileType.LheadOnSlab:
                case ProfileType.LonDblPlate:
                    BFl = mInpDim.WebThicknessLengthValue;
                    TFl = (PfLengthValue)(mInpDim.ProfileHeightLengthValue - mInpDim.HeadHeightAboveSlabLengthValue);
                    BAddPl = oProf.PlateTotalWidthLengthValue;
                    TAddPl = oProf.PlateNettoThicknessLengthValue;
                    Hweb = mInpDim.HeadHeightAboveSlabLengthValue;
                    TWeb = mInpDim.HeadWebThicknessLengthValue;
                    break;
                default:
                    BFl = oProf.PlateTotalWidthLengthValue;
                    TFl = oProf.PlateNettoThicknessLengthValue;
                    BAddPl = new PfLengthValue(0);
                    TAddPl = new PfLengthValue(0);
                    Hweb = mInpDim.ProfileHeightLengthValue;
                    TWeb = mInpDim.WebThicknessLengthValue;
                    break;
            }

            // The weld overlap on the flange is used by default; only an angle flange on the web
            // uses the overlap on the web.
            weldOverlap = mInpDim.WeldOverlapFlangeToWebOnFlangeLengthValue;
            if (oProf.ProfileType == ProfileType.AngleFlangeOnWeb)
            {
                weldOverlap = mInpDim.WeldOverlapFlangeToWebOnWebLengthValue;
            }

            // The overhang is the flange width minus the web thickness chosen above, which is the
            // head web for slab types; 100 − 10 gives 90.
            cDim = (PfLengthValue)(mInpDim.FlangeWidthLengthValue - TWeb);
            R1 = mInpDim.FlangeRadiusLengthValue;
            R2 = mInpDim.WebToFlangeRadiusLengthValue;
            R3 = new PfLengthValue(0);
            BulbAngle = mInpDim.FlangeNeckAngleValue;

            /* StraightNose - Length of the straight (till the radii under head) part of the bulb flange */
            StraightNose = (PfLengthValue)Math.Max((double)mInpDim.FlangeThicknessLengthValue - (double)mInpDim.FlangeRadiusLengthValue, 0);

            // The web angle is stored relative to the plate, and the plate slope is passed on as
            // the flange angle.
            WebToFlAngle = (PfAngleValue)(oProf.WebSlopeAngleValue - oProf.PlateSlopeAngleValue);
            FlangeAngle = oProf.PlateSlopeAngleValue;
            switch (oProf.ProfileType)
            {
                case ProfileType.RolledAngles:
                case ProfileType.LheadOnSlab:
                case ProfileType.JapaneseAngle:
                case ProfileType.LonDblPlate:
                case ProfileType.FundiaRolledAngle:
                    // These types get no second flange radius; every other type reuses R1 as R4.
                    R4 = new PfLengthValue(0);
                    break;
                default:
                    R4 = R1;
                    break;
            }

            PfLengthValue eps = (PfLengthValue)1E-06;

            // The web loses its full corrosion addition, and the height loses half the flange
            // addition. Slab types also narrow the lower web width used as the flange.
            switch (oProf.ProfileType)
            {
                case ProfileType.LheadOnSlab:
                case ProfileType.LonDblPlate:
                    BFl = (PfLengthValue)(BFl - oProf.CorrosionAdditionWebLengthValue);
                    Hweb = (PfLengthValue)(Hweb - (oProf.CorrosionAdditionFlangeLengthValue / 2.0));
                    TWeb = (PfLengthValue)(TWeb - oProf.CorrosionAdditionWebLengthValue);
                    break;
                default:
                    Hweb = (PfLengthValue)(Hweb - (oProf.CorrosionAdditionFlangeLengthValue / 2.0));
                    TWeb = (PfLengthValue)(TWeb - oProf.CorrosionAdditionWebLengthValue);
                    break;
            }

            // Half the flange addition comes off the radius. When the radius is smaller, the
            // shortfall comes off the straight nose instead: R1 = 2 with an addition of 6 removes
            // 1 from the nose and sets R1 to 0.
            if (R1 > (oProf.CorrosionAdditionFlangeLengthValue / 2.0))
            {
                R1 = (PfLengthValue)(R1 - (oProf.CorrosionAdditionFlangeLengthValue / 2.0));
            }
            else
            {
                StraightNose = (PfLengthValue)(StraightNose - ((oProf.CorrosionAdditionFlangeLengthValue / 2.0) - R1));
                R1 = new PfLengthValue(0);
            }

            // The same rule applies to R4, so both radii can shorten the nose one after the other.
            if (R4 > (oProf.CorrosionAdditionFlangeLengthValue / 2.0))
            {
                R4 = (PfLengthValue)(R4 - (oProf.CorrosionAdditionFlangeLengthValue / 2.0));
            }
            else
            {
                StraightNose = (PfLengthValue)(StraightNose - ((oProf.CorrosionAdditionFlangeLengthValue / 2.0) - R4));
                R4 = new PfLengthValue(0);
            }

            /* If TWeb is less than tolerance then we'll add TWeb to flange width */
            if (TWeb < eps)
            {
                cDim = (PfLengthValue)(cDim + TWeb);
            }

            // With a fillet, a web and some flange edge left, the fillet grows by half the web
            // addition; otherwise it shrinks by the mean of both half-additions. Web and flange
            // additions of 2 and 4 give +1 or −1.5.
            if ((R2 > eps) && (TWeb > eps) && ((R1 + R4) + StraightNose) > eps)
            {
                R2 = (PfLengthValue)(R2 + (oProf.CorrosionAdditionWebLengthValue / 2.0));
            }
            else
            {
                R2 = (PfLengthValue)(R2 - (((oProf.CorrosionAdditionWebLengthValue / 2.0) + (oProf.CorrosionAdditionFlangeLengthValue / 2.0)) / 2.0));
            }

            // The tolerance used for the clamps below is exactly zero, so they only remove
            // negative values.
            PfLengthValue zeroMetreTolerance = new PfLengthValue(0);

            if (TWeb < zeroMetreTolerance)
            {
                TWeb = zeroMetreTolerance;
            }

            if (Hweb < zeroMetreTolerance)
            {
                Hweb = zeroMetreTolerance;
            }

            // Keeping cDim at or above −TWeb means the implied flange width, cDim + TWeb, never
            // goes below zero.
            if (cDim < -TWeb)
            {
                cDim.ValueInMeter = -TWeb.ValueInMeter;
            }

            if (StraightNose < zeroMetreTolerance)
            {
                StraightNose = zeroMetreTolerance;
            }

            if (R2 < zeroMetreTolerance)
            {
                R2 = zeroMetreTolerance;
            }

            // When corrosion has consumed the lower web used as the flange but an additional plate
            // exists, the head web thickness stands in for the flange width.
            if (BFl <= 0.0 && BAddPl > 0.0)
            {
                BFl = TWeb;
            }
        }

        /// <summary>
        /// Calculates and gets all plotting points for geometry for the specified profile.
        /// </summary>
        /// <param name="oProf">The profile.</param>
        /// <param name="mInpDim">The inner profile dimensions.</param>
        /// <param name="oProp">The calculated profile properties (optional - set to null to disable section kind of calculation).</param>
        /// <returns>An array of the plot values</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static GeometryForPlot GetLProfilePlotPoints(
            StiffenerProfile oProf,
            DimensionsForLprofile mInpDim,
            PropertiesForInternalUse oProp)
        {
            // The outline uses the same dimension mapping as GetLProfileResults, so both routes
            // see identical corroded sizes.
            PfLengthValue Hweb, TWeb, BFl, TFl, BAddPl, TAddPl, cDim, R1, R2, R3, R4, snose, weldover, NeutrAxe;
            PfAngleValue alfa, gamm, bulb;
            bool bulbup;
            GetLprofileDimensions(oProf, mInpDim, out Hweb, out TWeb, out BFl, out TFl, out BAddPl, out TAddPl, out cDim, out R1, out R2, out R3, out R4, out snose, out weldover, out alfa, out gamm, out bulb, out NeutrAxe, out bulbup);

            // get the neutral axis positions
            PfLengthValue yBar = (PfLengthValue)0;
            PfLengthValue zBar = (PfLengthValue)0;
            // With null properties the centroid offsets stay zero and the outline is left
            // unshifted; the circumferential route relies on this on its first call.
            if (oProp != null)
            {
                yBar = oProp.GravityCentreY;
                zBar = oProp.GravityCentreZ;
            }

            // now calculate the point positions
            double[] xarr, yarr;
            double[] zarr = null;
            // These cases mirror the routing in GetLProfileResults with matching arguments. Only
            // the default bulb case fills a z array.
            switch (oProf.ProfileType)
            {
                case ProfileType.AngleFlangeOnWeb:
                    PropertiesForTprofile.TBulbPoints(out xarr, out yarr, (double)Hweb - (double)weldover, (double)TWeb, 0, (double)TWeb, 0, (double)cDim, 0, 0, 0, (double)R1, 0, (double)R2, (double)TWeb, (double)weldover, (double)BFl, (double)TFl, new PfAngleValue(0), bulb, 0, (double)snose, (double)yBar, (double)zBar, 0, bulbup, alfa, oProf.FlangeToWebAngleValue, gamm, (double)oProf.CorrosionAdditionPlateLengthValue);
                    break;
                case ProfileType.AngleFlangeOnTop:
                    PropertiesForTprofile.TBulbPoints(out xarr, out yarr, (double)Hweb, (double)TWeb, 0, (double)TWeb, (double)weldover, (double)cDim - (double)weldover, 0, 0, 0, (double)R1, 0, (double)R2, (double)TWeb, 0, (double)BFl, (double)TFl, new PfAngleValue(0), bulb, (double)snose, (double)snose, (double)yBar, (double)zBar, 0, bulbup, alfa, oProf.FlangeToWebAngleValue, gamm, (double)oProf.CorrosionAdditionPlateLengthValue);
                    break;
                case ProfileType.LheadOnSlab:
                case ProfileType.LonDblPlate:
                    double toplateMargin = ((double)TWeb - (double)BFl) / 2.0;
                    if (oProf.ProfileType == ProfileType.LonDblPlate)
                    {
                        toplateMargin = 0;
                    }

                    PropertiesForTprofile.TBulbPoints(out xarr, out yarr, (double)Hweb, (double)TWeb, (double)TFl, (double)BFl, 0, (double)cDim, 0, 0, 0, (double)R1, 0, (double)R2, 0, 0, (double)BAddPl, (double)TAddPl, new PfAngleValue(0), bulb, 0, (double)snose, (double)yBar, (double)zBar, toplateMargin, bulbup, alfa, oProf.FlangeToWebAngleValue, gamm, (double)oProf.CorrosionAdditionPlateLengthValue);
                    break;
                default:
                    PropertiesForBulb.BulbPoints(out xarr, out yarr, out zarr, (double)Hweb, (double)TWeb, (double)cDim, (double)R1, (double)R2, (double)R3, (double)BFl, (double)TFl, (double)BAddPl, (double)TAddPl, (PfLengthValue)0, (PfLengthValue)0, (PfLengthValue)0, (PfLengthValue)0, (double)yBar, (double)zBar, bulbup, bulb.ValueInDegrees, (double)snose, (double)R4, alfa, oProf.FlangeToWebAngleValue, oProf.PlateSlopeAngleValue, oProf.CorrosionAdditionPlateLengthValue);
                    break;
            }

            // final presentation
            GeometryForPlot geometry = new GeometryForPlot();
            // GetUpperBound returns the last index, so the point array has L + 1 entries; yarr and
            // zarr are read at the same indices as xarr.
            long L = xarr.GetUpperBound(0);
            PlottingPoint[] PlotPoints = new PlottingPoint[L + 1];

            for (int iter = 0; iter <= L; iter++)
            {
                PlottingPoint plotPoint;
                // The T-profile routines leave the z array null, and their points get a z of 0.
                if (zarr == null)
                {
                    plotPoint = new PlottingPoint(xarr[iter], yarr[iter], 0);
                }
                else
                {
                    plotPoint = new PlottingPoint(xarr[iter], yarr[iter], zarr[iter]);
                }

                PlotPoints[iter] = plotPoint;
            }

            // Only the outer points are set on a new geometry object, and the caller decides
            // whether to store it on the profile.
            geometry.OuterCircumferencialPoints = PlotPoints;
            return geometry;
        }
    }
}
