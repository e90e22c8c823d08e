/*
 * Computes the sectional properties of a T profile that stiffens an attached plate. The section is
 * built from signed area pieces (web, optional head web, flange, throat wedges and radii), whose
 * areas and centroid heights are summed to give the centroid and the moments of inertia. A first
 * pass uses the given gross dimensions to get the shear area, the torsion constant and fallback
 * values. A second pass repeats the pieces with thicknesses reduced by the corrosion additions and
 * adds the net plate through MainCalculations. The net results and a plastic section modulus are
 * written into the profile's CalcProp object when it has one, otherwise into a new one, and
 * PropertiesForBulb then adds the extreme coordinates.
 */
namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    using System;
    using GALDALOR.Brix.Units;
    using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;
    using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;

    /// <summary>
    /// This class calculates profile sectional properties for T profiles (symmetric and T-bulbs)
    /// </summary>
    internal static partial class PropertiesForTprofile
    {
        /// <summary>
        /// This method calculates sectional properties from the given:  
        /// ProfileDimensions, (dimensions of the base, before any correction for WebThicknessModif etc. are applied).
        /// StiffenerProfile, (this is the profile object itself (the calculated sectional properties will be assigned to this instance of the object)
        /// </summary>
        /// <param name="oDim">All dimensions for the profile </param>
        /// <param name="oProf">The profile used as a stiffener</param>
        [Obsolete]
        private static PropertiesForInternalUse TprofileProp(DimensionsForTprofile oDim, StiffenerProfile oProf)
        {
            // Declaration
            // -----------        
            #region declare
            int i = 0;
            // Zero length, used for the fixed zero offsets and for the throat of a bar flange.
            PfLengthValue nul = new PfLengthValue(0.0);
            PfLengthValue nU, h, r0, r1, s, n0, nU1, b0, ab, r2, ari, ar, nV, aT;
            PfAreaValue wArea;
            PfLengthValue avValue, gY;
            PfInertiaValue iyWithPlate;
            PfLengthValue plateDimensionA, plateDimensionB;
            PfAngleValue alfa1, nAlfa, alfa2, alfa3;
            double cos0, sin0, cos1, sin1, cos2, sin2, cos3, sin3;
            PfAngleValue angTemp = new PfAngleValue(0.0);
            PfInertiaValue ix = new PfInertiaValue(0.0);
            PfInertiaValue iy = new PfInertiaValue(0.0);
            PfInertiaValue iyRot = new PfInertiaValue(0.0);
            PfInertiaValue iz = new PfInertiaValue(0.0);
            PfInertiaValue iyz = new PfInertiaValue(0.0);
            PfInertiaValue ix1Net, iy1Net;
            PfLengthValue leverWebRadius, leverFlangeRadius, webHeight;
            // Slot 0 holds the running totals: total area, and first moment that later becomes the
            // centroid height. Slots 1 to 8 hold one signed piece each: 1 web, 2 flange rectangle,
            // 3 throat wedges, 4 web-to-flange radii, 5 flange edge radii, 6 head web, 7 and 8
            // pieces sized by s and ab.
            PfAreaValue[] area = new PfAreaValue[9];
            // Centroid height of each piece, measured from the web end opposite the flange (z =
            // 0), so the flange top sits at nU.
            PfLengthValue[] sri1 = new PfLengthValue[9];
            PfInertiaValue iyTemp, izTemp, iyzTemp, ix1, iy1;
            PfLengthValue zb = new PfLengthValue(0.0);
            PfLengthValue yb = new PfLengthValue(0.0);
            PfInertiaValue ixCentroid = new PfInertiaValue(0.0);
            PfInertiaValue iyCentroid = new PfInertiaValue(0.0);
            PfInertiaValue iyzCentroid = new PfInertiaValue(0.0);
            PfLengthValue zws;
            PfInertiaValue iPlate;
            // nA, ne and cs stay zero when the gross area is not above the area tolerance.
            PfAreaValue nA = new PfAreaValue(0.0);
            PfAreaValue ne = new PfAreaValue(0.0);
            PfAreaValue cs = new PfAreaValue(0.0);
            PfLengthValue zRotated = new PfLengthValue(0.0);
            // Stays zero unless the tolerance checks on the strip dimensions pass.
            PfInertiaValue ixTorsion = new PfInertiaValue(0.0);

            #endregion declare

            //Now follows the given ground dimensions of the base profile
            nU = oDim.ProfileHeightLengthValue;
            h = oDim.WebThicknessLengthValue;
            r0 = oDim.FlangeWidthLengthValue;
            r1 = oDim.FlangeThicknessLengthValue;
            n0 = oDim.HeadHeightAboveSlabLengthValue;
            nU1 = oDim.HeadWebThicknessLengthValue;

            // s, b0 and ab are fixed at zero, so pieces 7 and 8 have zero area here and add
            // nothing to any sum.
            s = nul;
            b0 = nul;
            ab = nul;
            r2 = oDim.WebToFlangeRadiusLengthValue;
            ari = oDim.FlangeRadiusLengthValue;
            alfa1 = oDim.FlangeNeckAngleValue;

            // nAlfa is half of (π/2 − alfa1) and feeds the radius area and lever formulas; alfa1 =
            // 0 gives π/4, where tan(nAlfa) = 1.
            nAlfa = (PfAngleValue)(Math.PI / 4.0 - (double)alfa1 / 2.0);
            alfa2 = (PfAngleValue)(Math.PI / 2.0 - (double)oProf.WebSlopeAngleValue);
            // With a web slope of π/2 and a plate slope of 0, alfa2 is 0 and alfa3 is 2π, so cos0
            // = cos1 = 1 and sin0 = sin1 = 0.
            alfa3 = (PfAngleValue)((double)oProf.WebSlopeAngleValue - (double)oProf.PlateSlopeAngleValue + 1.5 * Math.PI);

            cos0 = Math.Cos((double)alfa2);
            sin0 = Math.Sin((double)alfa2);
            cos1 = Math.Cos((double)alfa3);
            sin1 = Math.Sin((double)alfa3);
            cos2 = Math.Cos((double)alfa1);
            sin2 = Math.Sin((double)alfa1);
            cos3 = Math.Cos((double)nAlfa);
            sin3 = Math.Sin((double)nAlfa);

            #region Existing section areas and lengths

            for (i = 0; i < 9; i++)
            {
                area[i] = new PfAreaValue(0.0);
                sri1[i] = new PfLengthValue(0.0);
            }

            // The form and manufacture codes taken from ProfileType select the branches below.
            char tmpProfileFormCode = ProfileTypeEnums.GetProfileFormCode(oProf.ProfileType);
            char tmpProfileManifactureCode = ProfileTypeEnums.GetProfileManifactureCode(oProf.ProfileType);

            bool calculateFlangeShift;
            // When true, the flange sits on a head web of thickness nU1 and height n0, so the
            // overhang nV is measured from the head web instead of the web.
            calculateFlangeShift = (tmpProfileManifactureCode == 'C' || oProf.ProfileType == ProfileType.TheadOnSlab);

            if (calculateFlangeShift == true)
            {
                // Overhang on each side of the head web; for example r0 = 100 and nU1 = 20 give nV
                // = 40.
                nV = (PfLengthValue)(((double)r0 - (double)nU1) / 2.0);
            }
            else
            {
                nV = (PfLengthValue)(((double)r0 - (double)h) / 2.0);
            }

            // Calculate throat thickness
            if ((tmpProfileManifactureCode == 'F') || (Math.Abs(((Quantity)oDim.FlangeNeckAngle).Amount) > 1.0e-6))
            {
                // Flanged or curved flange
                // Throart thickness at side
                ar = (PfLengthValue)((double)nV * sin2 / cos2);

                // Throat thickness at top
                // Actual thickness plus thickness increase by curved transition
                aT = (PfLengthValue)((double)r1 + (double)ar * ((double)nV - (double)r0 / 4.0) / (double)nV);
            }
            else
            {
                // Bar
                ar = nul;
                // A bar flange has no wedge, so the throat thickness is just the flange thickness.
                aT = r1;
            }

            if (calculateFlangeShift == true)
            {
                // Web from z = 0 to nU − n0, then head web from there up to the flange underside
                // at nU − aT, with each centroid at its midpoint.
                area[1] = (PfAreaValue)(((double)nU - (double)n0) * (double)h);
                area[6] = (PfAreaValue)(((double)n0 - (double)aT) * (double)nU1);
                sri1[1] = (PfLengthValue)(((double)nU - (double)n0) / 2.0);
                sri1[6] = (PfLengthValue)((double)nU - ((double)n0 + (double)aT) / 2.0);
            }
            else
            {
                // Without a head web, the web runs from z = 0 up to the flange underside at nU −
                // aT.
                area[1] = (PfAreaValue)(((double)nU - (double)aT) * (double)h);
                sri1[1] = (PfLengthValue)(((double)nU - (double)aT) / 2.0);
            }

            // Full-width flange rectangle at throat thickness aT, centred at nU − aT/2.
            area[2] = (PfAreaValue)((double)r0 * (double)aT);
            // Negative area for the two side wedges, each nV·ar/2, taken out of the flange
            // rectangle.
            area[3] = (PfAreaValue)(-(double)ar * (double)nV);
            // For alfa1 = 0 this is 2·r2²·(1 − π/4), the two areas left between a right-angle
            // corner and a quarter circle. r2 = 10 gives about 42.9.
            area[4] = (PfAreaValue)(2.0 * (double)r2 * (double)r2 * (sin3 / cos3 - (double)nAlfa));
            // Same shape with radius ari, but subtracted, rounding off the flange edges.
            area[5] = (PfAreaValue)(-2.0 * (double)ari * (double)ari * (sin3 / cos3 - (double)nAlfa));
            area[7] = (PfAreaValue)(-(double)s * (double)h);
            area[8] = (PfAreaValue)(-(double)ab * (double)h);

            sri1[2] = (PfLengthValue)((double)nU - (double)aT / 2.0);
            // The wedge centroid lies ar/3 above the flange underside.
            sri1[3] = (PfLengthValue)((double)nU - (double)aT + (double)ar / 3.0);
            sri1[4] = (PfLengthValue)((double)nU - (double)aT + (double)r2 * sin3 * sin3 * (1.0 / (cos3 * cos3) - 1.0) / (3.0 * (sin3 / cos3 - (double)nAlfa)) - (double)r2 * sin3 / cos3);
            sri1[5] = (PfLengthValue)((double)nU - (double)aT + (double)ar - (double)ari * sin3 * sin3 * (1.0 / (cos3 * cos3) - 1.0) / (3.0 * (sin3 / cos3 - (double)nAlfa)) + (double)ari * sin3 / cos3);
            sri1[7] = (PfLengthValue)((double)b0 + (double)ab / 2.0);
            sri1[8] = (PfLengthValue)((double)s / 2.0);

            // After this loop, sri1[0] holds the first moment about z = 0, not yet a height.
            for (i = 1; i < 9; i++)
            {
                area[0] = (PfAreaValue)((double)area[0] + (double)area[i]);
                sri1[0] = (PfLengthValue)((double)sri1[0] + (double)sri1[i] * (double)area[i]);
            }

            #endregion

            #region Existing section inertiamoments            

            // Below the tolerance the centroid is never divided out, and all gross inertias, nA,
            // ne, cs and zRotated stay zero.
            if ((double)area[0] > (double)MainCalculations.IsZeroAreaTolerance)
            {
                sri1[0] = (PfLengthValue)((double)sri1[0] / (double)area[0]);
                nA = area[0];
                // ne is the gross area without pieces 7 and 8; it becomes the reported area when
                // the net pass is skipped.
                ne = (PfAreaValue)((double)area[0] - (double)area[7] - (double)area[8]);

                if (calculateFlangeShift == true)
                {
                    // Shear area is the web pieces plus a web-wide strip through the flange. For
                    // example nU = 200, aT = 12, h = 10 gives 1880 + 120 = 2000, which is nU·h.
                    cs = (PfAreaValue)((double)area[1] + (double)area[6] + (double)area[7] + (double)area[8] + (double)aT * (double)nU1);
                }
                else
                {
                    cs = (PfAreaValue)((double)area[1] + (double)area[7] + (double)area[8] + (double)aT * (double)h);
                }

                // Torsion uses the web height below the nominal flange thickness r1, not below aT.
                webHeight = (PfLengthValue)((double)nU - (double)r1);

                yb = new PfLengthValue(0.0);
                // yb is zero because the section is symmetric about the web centreline.
                zb = sri1[0];

                // With yb zero this is zb·sin0; a web slope of 0 gives alfa2 = π/2 and zRotated =
                // zb.
                zRotated = (PfLengthValue)((double)yb * cos0 + (double)zb * sin0);

                if (calculateFlangeShift == true)
                {
                    // Own inertias of the web and head web about their own centroids; the
                    // parallel-axis terms for z = 0 are added in the loop below.
                    ix1 = new PfInertiaValue((((double)n0 - (double)aT) * ((double)n0 - (double)aT) * ((double)n0 - (double)aT) * (double)nU1 + ((double)nU - (double)n0) * ((double)nU - (double)n0) * ((double)nU - (double)n0) * (double)h) / 12.0);
                    iy1 = new PfInertiaValue((((double)n0 - (double)aT) * (double)nU1 * (double)nU1 * (double)nU1 + ((double)nU - (double)n0) * (double)h * (double)h * (double)h) / 12.0);
                    // St. Venant torsion as the sum of b·t³/3 over the web, head web and flange
                    // strips. The flange term is reduced by (1 − 0.63·r1/r0).
                    if ((double)nU - (double)n0 > (double)MainCalculations.IsZeroLengthTolerance && (double)n0 - (double)r1 > (double)MainCalculations.IsZeroLengthTolerance && (double)r0 > (double)MainCalculations.IsZeroLengthTolerance)
                        ixTorsion = new PfInertiaValue(((double)nU - (double)n0) * (double)h * (double)h * (double)h / 3.0 + ((double)n0 - (double)r1) * (double)nU1 * (double)nU1 * (double)nU1 / 3.0 + (double)r0 * (double)r1 * (double)r1 * (double)r1 / 3.0 * (1.0 - 0.63 * (double)r1 / (double)r0));
                    // Horizontal distance from the web centreline to the centroid of the
                    // web-to-flange radii, starting at the head web face here.
                    leverWebRadius = (PfLengthValue)((double)nU1 / 2.0 + (double)r2 * (1.0 + sin3 * (cos3 - 1.0 / cos3) / (3.0 * (sin3 / cos3 - (double)nAlfa))));
                }
                else
                {
                    ix1 = (PfInertiaValue)(((double)nU - (double)aT) * ((double)nU - (double)aT) * ((double)nU - (double)aT) * (double)h / 12.0);
                    iy1 = (PfInertiaValue)(((double)nU - (double)aT) * (double)h * (double)h * (double)h / 12.0);
                    if ((double)webHeight > (double)MainCalculations.IsZeroLengthTolerance && (double)r0 > (double)MainCalculations.IsZeroLengthTolerance)
                        ixTorsion = new PfInertiaValue((double)webHeight * (double)h * (double)h * (double)h / 3.0 + (double)r0 * (double)r1 * (double)r1 * (double)r1 / 3.0 * (1.0 - 0.63 * (double)r1 / (double)r0));
                    leverWebRadius = (PfLengthValue)((double)h / 2.0 + (double)r2 * (1.0 + sin3 * (cos3 - 1.0 / cos3) / (3.0 * (sin3 / cos3 - (double)nAlfa))));
                }

                // Horizontal distance from the centreline to the centroid of the flange edge
                // radii, measured inward from the flange edge r0/2.
                leverFlangeRadius = (PfLengthValue)((double)r0 / 2.0 - (double)ari * (1.0 + sin3 * (cos3 - 1.0 / cos3) / (3.0 * (sin3 / cos3 - (double)nAlfa))));

                // Adds the flange rectangle's r0·aT³/12 and removes the wedges' nV·ar³/18, which
                // is two triangles of nV·ar³/36 each.
                ix1 = (PfInertiaValue)((double)ix1 + ((double)(PfInertiaValue)((double)r0 * (double)aT * (double)aT * (double)aT) - (double)(PfInertiaValue)((double)h * (double)ab * (double)ab * (double)ab) - (double)(PfInertiaValue)((double)h * (double)s * (double)s * (double)s)) / 12.0 - (double)(PfInertiaValue)((double)nV * (double)ar * (double)ar * (double)ar / 18.0));
                // Parallel-axis terms about z = 0, so the centroid shift is taken off afterwards.
                for (i = 1; i < 9; i++)
                    ix1 = (PfInertiaValue)((double)ix1 + (double)((PfInertiaValue)((double)area[i] * (double)sri1[i] * (double)sri1[i])));

                // Lateral inertia about the web centreline. Wedges act at r0/2 − nV/3, and the
                // radii act at their horizontal levers.
                iy1 = (PfInertiaValue)((double)iy1 + ((double)(PfInertiaValue)((double)aT * (double)r0 * (double)r0 * (double)r0) - (double)(PfInertiaValue)(((double)ab + (double)s) * (double)h * (double)h * (double)h)) / 12.0 - (double)(PfInertiaValue)((double)ar * (double)nV * (double)nV * (double)nV / 18.0) + (double)(PfInertiaValue)((double)area[3] * ((double)r0 / 2.0 - (double)nV / 3.0) * ((double)r0 / 2.0 - (double)nV / 3.0)) + (double)(PfInertiaValue)((double)area[4] * (double)leverWebRadius * (double)leverWebRadius) + (double)(PfInertiaValue)((double)area[5] * (double)leverFlangeRadius * (double)leverFlangeRadius));

                // Moves the inertia from z = 0 to the centroid by I − A·z̄²; for example 5.0e6 −
                // 2000·40² = 1.8e6.
                ixCentroid = (PfInertiaValue)((double)ix1 - (double)(PfInertiaValue)((double)area[0] * (double)sri1[0] * (double)sri1[0]));
                iyCentroid = iy1;
                // No product of inertia, since the pieces are symmetric about the web centreline.
                iyzCentroid = new PfInertiaValue(0.0);

                // Its outputs are overwritten by the later calls before being reported.
                MainCalculations.ObsoleteSectScantInertiaIaxis(ixCentroid, iyCentroid, iyzCentroid, alfa2, out angTemp, out ix, out iy, out iyTemp, out izTemp, out iyzTemp);
            }

            #endregion

            #region Plate section areas and lengths

            // Centroid offset resolved with the plate angle alfa3 for the gross plate step.
            double yRotated = (double)yb * cos1 + (double)zb * sin1;

            PfLengthValue gYplate = new PfLengthValue(0.0);
            // Gross plate: B is the width and A the brutto thickness.
            plateDimensionB = oProf.PlateTotalWidthLengthValue;
            plateDimensionA = oProf.PlateBruttoThicknessLengthValue;

            // Runs when the stiffener or the plate has area, so it can run with zero stiffener
            // inertias.
            if ((double)area[0] + (double)plateDimensionA * (double)plateDimensionB > (double)MainCalculations.IsZeroAreaTolerance)
            {
                avValue = (PfLengthValue)(-(double)yb * sin1 + (double)zb * cos1);

                // iyRot from this call is the fallback inertia with plate when the net pass is
                // skipped.
                MainCalculations.ObsoleteSectScantInertiaIaxis(ixCentroid, iyCentroid, iyzCentroid, alfa3, out angTemp, out ix, out iy, out iyRot, out iz, out iyz);

                // Of these outputs, only gYplate is kept if the net pass is skipped; wArea is
                // reset from ne below.
                MainCalculations.ObsoleteSectScantAddPlateToStiff(nA, (PfLengthValue)yRotated, avValue,
                    iyRot, plateDimensionA, plateDimensionB, out wArea, out gYplate, out zws, out iPlate);
            }

            #endregion

            #region re-Calculations of Stiffener const.

            // Net thicknesses are clipped at zero. For example 12 − 1.5 gives 10.5, and an
            // addition larger than the thickness gives 0.
            h = new PfLengthValue(Math.Max(((Quantity)((Quantity<Length>)oDim.WebThickness - (Quantity<Length>)oProf.CorrosionAdditionWeb)).Amount, 0.0));
            r1 = new PfLengthValue(Math.Max(((Quantity)((Quantity<Length>)oDim.FlangeThickness - (Quantity<Length>)oProf.CorrosionAdditionFlange)).Amount, 0.0));
            nU1 = new PfLengthValue(Math.Max(((Quantity)((Quantity<Length>)oDim.HeadWebThickness - (Quantity<Length>)oProf.CorrosionAdditionWeb)).Amount, 0.0));
            // The flange width is reduced by the web corrosion addition.
            r0 = new PfLengthValue(Math.Max((double)r0 - (double)oProf.CorrosionAdditionWebLengthValue, 0.0));

            // Same test as calculateFlangeShift, now applied to the net thicknesses.
            if (tmpProfileManifactureCode == 'C' || oProf.ProfileType == ProfileType.TheadOnSlab)
            {
                nV = (PfLengthValue)(((double)r0 - (double)nU1) / 2.0);
            }
            else
            {
                nV = (PfLengthValue)(((double)r0 - (double)h) / 2.0);
            }

            // This pass decides on the wedge by the form code or TheadOnSlab, not by the neck
            // angle, and reuses sin2 and cos2 from the gross neck angle.
            if (tmpProfileFormCode == 'F' || oProf.ProfileType == ProfileType.TheadOnSlab)
            {
                ar = (PfLengthValue)((double)nV * sin2 / cos2);
                // Example: nV = 45 and r0 = 100 give aT = r1 + ar·(45 − 25)/45 ≈ r1 + 0.444·ar,
                // with ar = 45·tan(alfa1).
                aT = (PfLengthValue)((double)r1 + (double)ar * ((double)nV - (double)r0 / 4.0) / (double)nV);
            }
            else
            {
                ar = nul;
                aT = r1;
            }

            if (tmpProfileManifactureCode == 'C' || oProf.ProfileType == ProfileType.TheadOnSlab)
            {
                area[1] = (PfAreaValue)(((double)nU - (double)n0) * (double)h);
                area[6] = (PfAreaValue)(((double)n0 - (double)aT) * (double)nU1);
                sri1[1] = (PfLengthValue)(((double)nU - (double)n0) / 2.0);
                sri1[6] = (PfLengthValue)((double)nU - ((double)n0 + (double)aT) / 2.0);
            }
            else
            {
                area[1] = (PfAreaValue)(((double)nU - (double)aT) * (double)h);
                sri1[1] = (PfLengthValue)(((double)nU - (double)aT) / 2.0);
            }

            area[2] = (PfAreaValue)((double)r0 * (double)aT);
            area[3] = (PfAreaValue)(-(double)ar * (double)nV);
            area[4] = (PfAreaValue)(2.0 * (double)r2 * (double)r2 * (sin3 / cos3 - (double)nAlfa));
            area[5] = (PfAreaValue)(-2.0 * (double)ari * (double)ari * (sin3 / cos3 - (double)nAlfa));
            area[7] = (PfAreaValue)(-(double)s * (double)h);
            area[8] = (PfAreaValue)(-(double)ab * (double)h);

            sri1[2] = (PfLengthValue)((double)nU - (double)aT / 2.0);
            sri1[3] = (PfLengthValue)((double)nU - (double)aT + (double)ar / 3.0);
            sri1[4] = (PfLengthValue)((double)nU - (double)aT + (double)r2 * sin3 * sin3 * (1.0 / (cos3 * cos3) - 1.0) / (3.0 * (sin3 / cos3 - (double)nAlfa)) - (double)r2 * sin3 / cos3);
            sri1[5] = (PfLengthValue)((double)nU - (double)aT + (double)ar - (double)ari * sin3 * sin3 * (1.0 / (cos3 * cos3) - 1.0) / (3.0 * (sin3 / cos3 - (double)nAlfa)) + (double)ari * sin3 / cos3);
            sri1[7] = (PfLengthValue)((double)b0 + (double)ab / 2.0);
            sri1[8] = (PfLengthValue)((double)s / 2.0);

            // The gross totals must be cleared here, or the loop below would add the net pieces
            // onto them.
            area[0] = new PfAreaValue(0.0);
            sri1[0] = new PfLengthValue(0.0);

            for (i = 1; i < 9; i++)
            {
                area[0] = (PfAreaValue)((double)area[0] + (double)area[i]);
                sri1[0] = (PfLengthValue)((double)sri1[0] + (double)sri1[i] * (double)area[i]);
            }

            // Fallbacks used when the net area is not above the tolerance: gross ne, the gross
            // iyRot with plate and zRotated.
            wArea = ne;
            iyWithPlate = iyRot;
            gY = zRotated;

            if ((double)area[0] > (double)MainCalculations.IsZeroAreaTolerance)
            {
                sri1[0] = (PfLengthValue)((double)sri1[0] / (double)area[0]);

                if (tmpProfileManifactureCode == 'C' || oProf.ProfileType == ProfileType.TheadOnSlab)
                {
                    // Head web and web own inertias, with the net thicknesses.
                    ix1Net = (PfInertiaValue)(((double)(PfInertiaValue)(((double)n0 - (double)aT) * ((double)n0 - (double)aT) * ((double)n0 - (double)aT) * (double)nU1) + (double)(PfInertiaValue)(((double)nU - (double)n0) * ((double)nU - (double)n0) * ((double)nU - (double)n0) * (double)h)) / 12.0);
                    iy1Net = (PfInertiaValue)(((double)(PfInertiaValue)(((double)n0 - (double)aT) * (double)nU1 * (double)nU1 * (double)nU1) + (double)(PfInertiaValue)(((double)nU - (double)n0) * (double)h * (double)h * (double)h)) / 12.0);
                    leverWebRadius = (PfLengthValue)((double)nU1 / 2.0 + (double)r2 * (1.0 + sin3 * (cos3 - 1.0 / cos3) / (3.0 * (sin3 / cos3 - (double)nAlfa))));
                }
                else
                {
                    ix1Net = (PfInertiaValue)(((double)nU - (double)aT) * ((double)nU - (double)aT) * ((double)nU - (double)aT) * (double)h / 12.0);
                    iy1Net = (PfInertiaValue)(((double)nU - (double)aT) * (double)h * (double)h * (double)h / 12.0);
                    leverWebRadius = (PfLengthValue)((double)h / 2.0 + (double)r2 * (1.0 + sin3 * (cos3 - 1.0 / cos3) / (3.0 * (sin3 / cos3 - (double)nAlfa))));
                }

                leverFlangeRadius = (PfLengthValue)((double)r0 / 2.0 - (double)ari * (1.0 + sin3 * (cos3 - 1.0 / cos3) / (3.0 * (sin3 / cos3 - (double)nAlfa))));
                ix1Net = (PfInertiaValue)((double)ix1Net + ((double)(PfInertiaValue)((double)r0 * (double)aT * (double)aT * (double)aT) - (double)(PfInertiaValue)((double)h * (double)ab * (double)ab * (double)ab) - (double)(PfInertiaValue)((double)h * (double)s * (double)s * (double)s)) / 12.0 - (double)(PfInertiaValue)((double)nV * (double)ar * (double)ar * (double)ar / 18.0));

                // Parallel-axis terms are taken about the net centroid directly, so no A·z̄²
                // subtraction follows, unlike the gross pass.
                for (i = 1; i < 9; i++)
                    ix1Net = (PfInertiaValue)((double)ix1Net + (double)((PfInertiaValue)((double)area[i] * ((double)sri1[i] - (double)sri1[0]) * ((double)sri1[i] - (double)sri1[0]))));

                iy1Net = (PfInertiaValue)((double)iy1Net + ((double)(PfInertiaValue)((double)aT * (double)r0 * (double)r0 * (double)r0) - (double)(PfInertiaValue)(((double)ab + (double)s) * (double)h * (double)h * (double)h)) / 12.0 - (double)(PfInertiaValue)((double)ar * (double)nV * (double)nV * (double)nV / 18.0) + (double)(PfInertiaValue)((double)area[3] * ((double)r0 / 2.0 - (double)nV / 3.0) * ((double)r0 / 2.0 - (double)nV / 3.0)) + (double)(PfInertiaValue)((double)area[4] * (double)leverWebRadius * (double)leverWebRadius) + (double)(PfInertiaValue)((double)area[5] * (double)leverFlangeRadius * (double)leverFlangeRadius));

                // Net centroid height split by alfa3; with cos1 = 1 and sin1 = 0, avValue is
                // sri1[0] and yRotated is 0.
                avValue = (PfLengthValue)((double)sri1[0] * cos1);
                yRotated = (double)sri1[0] * sin1;

                // iz and iyz from this call are reported as Izz and Iyz.
                MainCalculations.ObsoleteSectScantInertiaIaxis(ix1Net, iy1Net, new PfInertiaValue(0.0), alfa3, out angTemp, out ix, out iy, out iyRot, out iz, out iyz);

                // Net plate: here A is the width and B is the thickness less the plate corrosion
                // addition, clipped at zero.
                plateDimensionA = oProf.PlateTotalWidthLengthValue;
                plateDimensionB = new PfLengthValue(Math.Max((double)oProf.PlateBruttoThicknessLengthValue - (double)oProf.CorrosionAdditionPlateLengthValue, 0.0));

                // Gives the final area, gYplate, gY and the inertia with plate.
                MainCalculations.ObsoleteSectScantAddPlateToStiff(area[0], (PfLengthValue)yRotated, avValue,
                    iyRot, plateDimensionA, plateDimensionB, out wArea, out gYplate, out gY, out iyWithPlate);
            }
            #endregion

            #region Section modules
            // Plate area as width times thickness from the last assignment of the two dimensions.
            double wArea1 = (double)plateDimensionA * (double)plateDimensionB;
            PfLengthValue distanceFromFlangeToNAxis;
            PfSecModValue wyPlastic1;
            // The plastic neutral axis is placed in the web only when the stiffener area exceeds
            // the plate area and the web has thickness.
            if ((double)area[0] > wArea1 && (double)h > (double)MainCalculations.IsZeroLengthTolerance)
            {
                // Equal-area split: plate plus web up to s1 equals the rest. For example A = 3000,
                // plate 1000 and h = 10 give s1 = 100.
                double s1 = ((double)area[0] - wArea1) / (2.0 * (double)h);
                distanceFromFlangeToNAxis = (PfLengthValue)(s1 * cos1);
                // Web parts below and above the axis each add h·d²/2, projected by |cos1|.
                wyPlastic1 = (PfSecModValue)((s1 * s1 + ((double)nU - s1) * ((double)nU - s1)) * (double)h * Math.Abs(cos1) / 2.0);
                // Flange, wedge, radii and head web pieces act at their projected height's
                // distance from gY.
                for (i = 2; i < 7; i++)
                    wyPlastic1 = (PfSecModValue)((double)wyPlastic1 + (double)((PfSecModValue)((double)area[i] * Math.Abs((double)sri1[i] * cos1 - (double)gY))));
            }
            else
            {
                // Otherwise the axis sits at the plate-web junction; each piece then acts at the
                // lever |sri1[0]·cos1|.
                distanceFromFlangeToNAxis = nul;
                wyPlastic1 = new PfSecModValue(0.0);
                for (i = 1; i < 7; i++)
                    wyPlastic1 = (PfSecModValue)((double)wyPlastic1 + (double)((PfSecModValue)Math.Abs((double)area[i] * ((double)sri1[0] * cos1))));
            }

            // The plate acts at its mid-thickness, B/2 beyond the axis offset.
            wyPlastic1 = (PfSecModValue)((double)wyPlastic1 + (double)((PfSecModValue)(wArea1 * (Math.Abs((double)distanceFromFlangeToNAxis) + (double)plateDimensionB / 2.0))));

            #endregion

            // Return the calculated properties to the oProf object.
            PropertiesForInternalUse prop = new PropertiesForInternalUse(oProf);
            // Reusing CalcProp writes the results onto the object already attached to the profile;
            // a new object is only used when none exists.
            if (oProf.CalcProp != null)
            {
                prop = oProf.CalcProp;
            }

            prop.CrossSectionArea = wArea;
            // The shear area comes from the gross pass, not the net one.
            prop.ShearAreaZ = cs;
            prop.GravityCentreY = gYplate;
            prop.GravityCentreZ = gY;
            // Ixx carries the torsion constant from the gross dimensions.
            prop.Ixx = ixTorsion;
            prop.Iyy = iyWithPlate;
            prop.Izz = iz;
            prop.Iyz = iyz;
            prop.WyPlastic = wyPlastic1;

            // Calculate extreme bulb coordinates
            double db = ((double)r0 - (double)h) / 2.0;
            // The net overhang (r0 − h)/2 is passed for both sides. The angle is webSlope −
            // plateSlope − π/2, which is 0 for a web slope of π/2 on a plate slope of 0.
            PropertiesForBulb.GetExtremeBulbCoordinates(nU, h, (PfLengthValue)db, (PfLengthValue)db, nul, nul, plateDimensionA, plateDimensionB, gYplate, gY,
                (PfAngleValue)((double)oProf.WebSlopeAngleValue - (double)oProf.PlateSlopeAngleValue - Math.PI / 2.0), oProf.FlangeToWebAngleValue, ref prop);

            // When CalcProp existed, this is that same object.
            return prop;
        }

    }
}
