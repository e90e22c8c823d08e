/*
 * Computes the section properties and plot outline of a welded corrugated stiffener: a lower
 * flange, two mirrored inclined webs, and an upper flange made of two halves, one above each web.
 * CalculateCorrugatedWeldedProfile picks one of two paths. The native path works out closed-form
 * properties first, then builds the outline and measures paint area on it. The circumferential
 * path builds the outline first and derives the properties from it. Both paths read
 * corrosion-reduced dimensions from GetDimensionsForCorrugatedWelded, and both write the outline
 * to the profile's Geometry, placed by the gravity centre of the properties.
 */
using System;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    using ProfileLibrary.ObjectModel;
    using ProfileLibrary.ProfileFastUnits;

    internal static class PropertiesForCorrugWeld
    {
        /// <summary>
        /// Returns null when the dimensions are not of the welded corrugated type or reading them
        /// throws, for example when stiffProf is null. Otherwise it sets stiffProf.Geometry as a
        /// side effect and returns the properties. Any calcOpt other than the two handled values
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        internal static PropertiesForInternalUse CalculateCorrugatedWeldedProfile(StiffenerProfile stiffProf, CalculationOptions calcOpt)
        {
            DimensionsForWeldCorrugated mInpDim;
            try
            {
                // The as-cast gives null rather than throwing for another dimension type, so the
                // null test rejects other profile kinds.
                mInpDim = stiffProf.Dimension as DimensionsForWeldCorrugated;
                if (mInpDim == null)
                    return null;
            }
            catch (Exception) // not a good one but what can we do?
            {
                return null;
            }
            PropertiesForInternalUse prp;
            switch (calcOpt)
            {
                case CalculationOptions.UseNativeCode:
                    // Properties come first because the outline needs their gravity centre. The
                    // paint area is then measured on that outline, replacing the zero that
                    // GetCorrugatedWeldedResults writes.
                    prp = GetCorrugatedWeldedResults(stiffProf, mInpDim);
                    stiffProf.Geometry = GetCorrugatedWeldedPlotPoints(stiffProf, mInpDim, prp);
                    prp.PaintAreaPerMeter = CommonCalculations.PaintAreaFromOuterGeometry(stiffProf.Geometry.OuterCircumferencialPoints, (PfLengthValue) 0.0, (PfLengthValue) 0.0);
                    break;
                case CalculationOptions.UseCircureferentialCode:
                    // No properties exist yet, so the first outline uses a zero gravity centre and
                    // BasicResults derives the properties from it. The second build places the
                    // outline with the now-known gravity centre, and GetCoordinatesFromGeometry
                    // reads that final geometry, so the order of these steps matters.
                    stiffProf.Geometry = GetCorrugatedWeldedPlotPoints(stiffProf, mInpDim, null);
                    prp = CircumferenceCalc.BasicResults(stiffProf);
                    stiffProf.Geometry = GetCorrugatedWeldedPlotPoints(stiffProf, mInpDim, prp);
                    prp.GetCoordinatesFromGeometry();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("calcOpt");
            }
            return prp;
        }

        /// <summary>
        /// Turns nominal dimensions into net ones by subtracting the profile's corrosion additions,
        /// so the outline and the closed-form properties share one section. Total height loses half
        /// the sum of the flange and plate additions, and web height gains the same amount;
        /// additions of 1.0 and 2.0 give 1.5, so a height of 300 becomes 298.5. Flange widths and
        /// web thickness lose the web addition. Upper and lower flange thicknesses lose the plate
        /// and flange additions.
        /// </summary>
        private static void GetDimensionsForCorrugatedWelded(StiffenerProfile oProf, DimensionsForWeldCorrugated mInpDim, 
            out PfLengthValue totH, out PfLengthValue totW, out PfLengthValue wTop, out PfLengthValue tTop, out PfLengthValue hWeb, out PfLengthValue tWeb, out PfLengthValue wBot, out PfLengthValue tBot, out PfAngleValue webAngle,
            out PfLengthValue outTop, out PfLengthValue outBot)
        {
            totH = mInpDim.ProfileHeightLengthValue;
            totW = mInpDim.FlangeWidthLengthValue;
            wTop = mInpDim.UpperFlangeWidthLengthValue;
            tTop = mInpDim.UpperFlangeThicknessLengthValue;
            hWeb = mInpDim.WebHeightLengthValue;
            tWeb = mInpDim.WebThicknessLengthValue;
            wBot = mInpDim.LowerFlangeWidthLengthValue;
            tBot = mInpDim.LowerFlangeThicknessLengthValue;
            webAngle = mInpDim.WebAngleValue;
            outTop = mInpDim.OverlapUpperFlangeLengthValue;
            outBot = mInpDim.OverlapLowerFlangeLengthValue;
            var halfCorRed = 0.5*((double)oProf.CorrosionAdditionFlangeLengthValue + (double)oProf.CorrosionAdditionPlateLengthValue);
            totH = (PfLengthValue)((double)totH - halfCorRed);
            hWeb = (PfLengthValue)((double)hWeb + halfCorRed);
            wTop = (PfLengthValue)((double)wTop - (double)oProf.CorrosionAdditionWebLengthValue);
            wBot = (PfLengthValue)((double)wBot - (double)oProf.CorrosionAdditionWebLengthValue);
            tWeb = (PfLengthValue)((double)tWeb - (double)oProf.CorrosionAdditionWebLengthValue);
            tTop = (PfLengthValue)((double)tTop - (double)oProf.CorrosionAdditionPlateLengthValue);
            tBot = (PfLengthValue)((double)tBot - (double)oProf.CorrosionAdditionFlangeLengthValue);
            // The tangent and secant of the web angle carry the thickness losses of the inclined
            // web into both overlap lengths. The cosine test keeps 1/cosa from dividing by zero.
            var cosa = Math.Cos(webAngle.ValueInRadians);
            var tana = Math.Tan(webAngle.ValueInRadians);
            if (Math.Abs(cosa) > 0)
            {
                outTop = (PfLengthValue)((double)outTop + (0.5*(double)oProf.CorrosionAdditionPlateLengthValue*tana + 0.5*(double)oProf.CorrosionAdditionWebLengthValue*(1/cosa - 1)));
                outBot = (PfLengthValue)((double)outBot + (0.5*(double)oProf.CorrosionAdditionFlangeLengthValue*tana + 0.5*(double)oProf.CorrosionAdditionWebLengthValue*(1/cosa - 1)));
            }

            // Only total height, the two flange widths and the three thicknesses are clamped at
            // zero. Web height, total width and the overlaps keep whatever the reductions gave.
            if ((double) totH < 0.0) totH = (PfLengthValue) 0.0;
            if ((double) wTop < 0.0) wTop = (PfLengthValue) 0.0;
            if ((double) wBot < 0.0) wBot = (PfLengthValue) 0.0;
            if ((double) tWeb < 0.0) tWeb = (PfLengthValue) 0.0;
            if ((double) tTop < 0.0) tTop = (PfLengthValue) 0.0;
            if ((double) tBot < 0.0) tBot = (PfLengthValue) 0.0;
        }

        /// <summary>
        /// Builds the outline with the neutral axis set to zero, so point heights are measured from
        /// the bottom of the lower flange. The gravity centre from oProp, or zero when oProp is
        /// null, goes to the converter with the point arrays.
        /// </summary>
        private static GeometryForPlot GetCorrugatedWeldedPlotPoints(StiffenerProfile oProf, DimensionsForWeldCorrugated mInpDim, PropertiesForInternalUse oProp)
        {
            PfLengthValue totH, totW, wTop, tTop, hWeb, tWeb, wBot, tBot, outTop, outBot;
            PfAngleValue webAngle;
            GetDimensionsForCorrugatedWelded(oProf, mInpDim, out totH, out totW, out wTop, out tTop, out hWeb, out tWeb, out wBot, out tBot, out webAngle, out outTop, out outBot);
            var gcy = (PfLengthValue)0.0;
            var gcz = (PfLengthValue)0.0;
            if (oProp != null)
            {
                gcy = oProp.GravityCentreY;
                gcz = oProp.GravityCentreZ;
            }

            double[] yVals, zVals;
            double[] outSym = null;
            var neutrAxis = (PfLengthValue) 0.0;
            WeldedCorrugatedPoints(out yVals, out zVals, totH, wTop, wBot, tTop, tBot, tWeb, outTop, outBot, webAngle, neutrAxis);
            return new GeometryForPlot {OuterCircumferencialPoints = MainCalculations.ConvertFromArraysToPlottingPoints(ref yVals, ref zVals, ref outSym,ref gcy, ref gcz)};
        }


        /// <summary>
        /// Fills 22 points. Indices 1 to 11 trace the right half: along the lower flange bottom, up
        /// the web's right face, around the right upper flange half, and down the web's left face
        /// to the lower flange top. y values are shifted down by neutrAxis.
        /// </summary>
        private static void WeldedCorrugatedPoints(out double[] xVals, out double[] yVals, PfLengthValue totH, PfLengthValue wTop, PfLengthValue wBot, PfLengthValue tTop,
                                                   PfLengthValue tBot, PfLengthValue tWeb, PfLengthValue outTop, PfLengthValue outBot, PfAngleValue webAngle, PfLengthValue neutrAxis)
        {
            xVals = new double[22];
            yVals = new double[22];
            var angle = webAngle.ValueInRadians;
            // Horizontal drift of the web over its clear height; a clear height of 280 at 10
            // degrees gives about 280 × 0.176 ≈ 49.4.
            var dispAlongAngle = ((double)totH - (double)tBot - (double)tTop)*Math.Tan(angle);

            xVals[1] = -(double)wBot/2 ;
            yVals[1] = 0 - (double)neutrAxis;
            xVals[2] = (double)wBot/2;
            yVals[2] = 0 - (double)neutrAxis;
            xVals[3] = (double)wBot/2;
            yVals[3] = (double)tBot - (double)neutrAxis;
            xVals[4] = (double)wBot/2 - (double)outBot;
            yVals[4] = (double)tBot - (double)neutrAxis;
            xVals[5] = (double)wBot/2 - (double)outBot + dispAlongAngle;
            yVals[5] = (double)totH - (double)tTop - (double)neutrAxis;
            // po is the outer end of the right upper flange half. Points 8 to 7 span exactly
            // wTop/2, made of the overlap outTop, the web's horizontal width tWeb/cos and the
            // remaining overhang.
            var po = xVals[5] + (double)wTop/2 - (double)outTop - (double)tWeb/Math.Cos(angle);
            xVals[6] = po;
            yVals[6] = (double)totH - (double)tTop - (double)neutrAxis;               
            xVals[7] = po;
            yVals[7] = (double)totH - (double)neutrAxis;
            xVals[8] = po - (double)wTop/2;
            yVals[8] = (double)totH - (double)neutrAxis;
            xVals[9] = po - (double)wTop/2;
            yVals[9] = (double)totH - (double)tTop - (double)neutrAxis;
            xVals[10] = po- (double)wTop/2 + (double)outTop;
            yVals[10] = (double)totH - (double)tTop - (double)neutrAxis;

            // Point 11 sits on the web's left face at the lower flange top, one horizontal web
            // width inside point 4. With wBot 200, outBot 20, tWeb 10 and zero angle, it lies at x
            // 70 and point 4 at x 80.
            po = (double)wBot/2 - (double)outBot - (double)tWeb/Math.Cos(angle);
            xVals[11] = po;
            yVals[11] = (double)tBot - (double)neutrAxis;

            // i=1 copies point 11 into 12 and i=10 copies point 2 into 21, mirrored in reverse so
            // the left half continues the outline. Index 21 therefore lands on point 1.
            for (var i = 1; i <= 10; i++)
            {
                xVals[11 + i] = -xVals[12-i];
                yVals[11 + i] = yVals[12-i];
            }
            // Index 0 also repeats point 1, so the array both starts and ends at the same corner.
            xVals[0] = xVals[1];
            yVals[0] = yVals[1];
        }

        /// <summary>
        /// The shear centre height from WeldCorrShearCenter is shifted by zNeutr before storing.
        /// Horizontal gravity and shear centre coordinates and Iyz stay zero, matching the mirrored
        /// outline. An existing CalcProp is overwritten in place and returned rather than replaced.
        /// </summary>
        private static PropertiesForInternalUse GetCorrugatedWeldedResults(StiffenerProfile oProf, DimensionsForWeldCorrugated mInpDim)
        {
            PfLengthValue totH, totW, wTop, tTop, hWeb, tWeb, wBot, tBot, outTop, outBot;
            PfAngleValue webAngle;
            GetDimensionsForCorrugatedWelded(oProf, mInpDim, out totH, out totW, out wTop, out tTop, out hWeb, out tWeb, out wBot, out tBot, out webAngle, out outTop, out outBot);


            PfAreaValue areaA, sav, saz;
            PfLengthValue zNeutr;
            PfInertiaValue izza, iyya, ixxa;
            PfSecModValue snay, snaz, wv;

            WeldedCorrugatedSectProp(totH, totW, wTop, wBot, tTop, tBot, tWeb, outTop, outBot, webAngle, out areaA, out zNeutr, out ixxa, out iyya, out izza, out snay, out snaz, out sav, out saz, out wv);

            // shear centre
            var gceny = (PfLengthValue)0.0;
            var gcenz = (PfLengthValue)0.0;
            var shaceny = (PfLengthValue)0.0;
            var ixya = (PfInertiaValue)0.0;
            shaceny =(PfLengthValue) WeldCorrShearCenter((double)totH, (double)totW, (double)wTop, (double)wBot, (double)tTop, (double)tBot, (double)tWeb, (double)outTop, (double)outBot, webAngle.ValueInDegrees, (double)zNeutr, (double)izza);
            shaceny = (PfLengthValue) ((double)shaceny - (double)zNeutr);
            PropertiesForInternalUse pus;
            if (oProf.CalcProp != null)
            {
                pus = oProf.CalcProp; //does nothing with our reference, but overwrites the values
            }
            else
            {
                pus = new PropertiesForInternalUse(oProf);
            }

            pus.CrossSectionArea = areaA;
            pus.PaintAreaPerMeter = new PfAreaValue(0.0);
            pus.Ixx = ixxa;
            pus.Iyy = iyya;
            pus.Izz = izza;
            pus.Iyz = ixya;
            pus.ShearAreaZ = saz;
            pus.ShearAreaY = sav;
            pus.ShearCentreY = gcenz;
            pus.ShearCentreZ = shaceny;
            pus.StaticMomentAtNeutralAxisY = snay;
            pus.StaticMomentAtNeutralAxisZ = snaz;
            pus.GravityCentreY = gceny;
            pus.GravityCentreZ = zNeutr;
            pus.Wx = wv;
            // Uses the flange with the larger span including both overlaps, less the web addition,
            // and its thickness, with tBot winning a tie. For example, wTop 100 with outTop 20
            // spans 140, while wBot 200 with outBot 20 spans 240, so 240 minus the addition is
            // used, with thickness tBot.
            pus.EquivFlangeWidth = (PfLengthValue) (Math.Max((double) wTop + (double) outTop*2, (double) wBot + (double) outBot*2) -
                                                    (double) oProf.CorrosionAdditionWebLengthValue);
            pus.EquivFlangeThick = (double) wTop + (double) outTop*2 > (double) wBot + (double) outBot*2 ? tTop : tBot;

            return pus;
        }

        /// <summary>
        /// Starts from the two webs alone, then adds the two upper halves and the lower flange
        /// through AddPlateToProfile. Its ref arguments update area, zna and the inertias, so zna
        /// ends as the neutral axis height from the lower flange bottom. areaWeb holds the clear
        /// vertical web height, not an area.
        /// </summary>
        private static void WeldedCorrugatedSectProp(PfLengthValue totH, PfLengthValue totW, PfLengthValue bup, PfLengthValue blo, PfLengthValue tuFl, PfLengthValue tlFl    ,
                                                     PfLengthValue tWeb, PfLengthValue outTop, PfLengthValue outBot, PfAngleValue angle, out PfAreaValue area, out PfLengthValue zna, out PfInertiaValue inertiaIxx, out PfInertiaValue inertiaIyy,
                                                     out PfInertiaValue inertiaIzz, out PfSecModValue snaY, out PfSecModValue snaZ, out PfAreaValue shearAreaY, out PfAreaValue shearAreaZ, out PfSecModValue wv)
        {
            var zeroInertia = (PfInertiaValue) 0.0;
            shearAreaY = (PfAreaValue) 0.0;
            shearAreaZ = (PfAreaValue) 0.0;
            wv = (PfSecModValue) 0.0;

            var angleRad = angle.ValueInRadians;
            // webs first
            var areaWeb = (double)totH - (double)tuFl - (double)tlFl;
            // Sloped web length. area counts two such webs of thickness tWeb, and zna starts at
            // the web mid-height.
            var lengthLongWeb = areaWeb/Math.Cos(angleRad);
            var verDist = (double)tWeb*Math.Sin(angleRad); // for steiners property
            area = (PfAreaValue) (lengthLongWeb*(double)tWeb*2);
            zna = (PfLengthValue) (areaWeb/2 + (double)tlFl); // re add of tlfl because origin is bottom of lower flange towards web 
            var i1 = (PfLengthValue) 0.0;
            // from neutral axis
            inertiaIxx = (PfInertiaValue) (2*lengthLongWeb*Math.Pow((double) tWeb, 3)/3);
            // iaa, ibb and icc are one web's second moments and product in its own axes, rotated
            // by the web angle to give Iyy for both webs.
            var iaa = (double)tWeb*lengthLongWeb*(Math.Pow(lengthLongWeb, 2) + Math.Pow(verDist, 2))/12;
            var ibb = lengthLongWeb*Math.Pow((double) tWeb, 3)/12;
            var icc = -verDist*lengthLongWeb*Math.Pow((double) tWeb, 2)/12;
            inertiaIyy = (PfInertiaValue) (2*(iaa*Math.Pow(Math.Cos(angleRad), 2) + ibb*Math.Pow(Math.Sin(angleRad), 2) - icc*Math.Sin(2*angleRad)));
            // x of the web midline at mid-height: the bottom centre wBot/2 - outBot - tWeb/(2cos),
            // plus half the clear height times tan.
            var distBetweenWeb = (double)blo/2 - (double)outBot - (double)tWeb/Math.Cos(angleRad)/2 + areaWeb/2*Math.Tan(angleRad);
            // Because iaa + ibb does not change under rotation, iaa + ibb - Iyy/2 is one web's own
            // inertia about the vertical axis. Each web is moved out by the midline distance with
            // its own area, area/2.
            inertiaIzz = (PfInertiaValue) ((iaa + ibb - (double)inertiaIyy/2)*2 + 2*Math.Pow(distBetweenWeb, 2)*(double)area/2);

            // if it is only one part, then these two calls will default to 0.0
            distBetweenWeb = (double)blo/2 - (double)outBot - (double)tWeb/Math.Cos(angleRad) - (double)outTop + areaWeb*Math.Tan(angleRad) + (double)bup/4;
            // The offset is the centre of a flange half, midway between outline points 8 and 7.
            // The two calls place the halves at plus and minus that offset.
            CommonCalculations.AddPlateToProfile((PfLengthValue) ((double)bup/2), tuFl, (PfLengthValue) distBetweenWeb, (PfLengthValue) ((double)totH - (double)tuFl/2), ref area, ref i1, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref zeroInertia, true, false);
            CommonCalculations.AddPlateToProfile((PfLengthValue) ((double)bup/2), tuFl, (PfLengthValue) (-distBetweenWeb), (PfLengthValue) ((double)totH - (double)tuFl/2), ref area, ref i1, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref zeroInertia, true, false);

            distBetweenWeb = 0.0;
            // The lower flange, full width blo, is centred on the vertical axis with its centroid
            // at half its thickness.
            CommonCalculations.AddPlateToProfile(blo, tlFl, (PfLengthValue) distBetweenWeb, (PfLengthValue) ((double)tlFl/2), ref area, ref i1, ref zna, ref inertiaIxx, ref inertiaIyy, ref inertiaIzz, ref zeroInertia, false, false);

            // First moment of the part below the neutral axis: one web's height zna - tlFl, with
            // sloped length (zna - tlFl)/cos and lever arm half that height, plus the lower flange
            // at lever arm zna - tlFl/2.
            snaY = (PfSecModValue) ((((double) zna - (double) tlFl)/2*(double) tWeb*((double) zna - (double) tlFl)/Math.Cos(angleRad)) +
                                    ((double) blo*(double) tlFl*((double) zna - (double) tlFl/2)));
            if ((double) snaY > 0)
            {
                // Follows I·b/S, with b the horizontal width of both webs, 2·tWeb/cos. wv is set
                // only on this branch and stays zero otherwise. A non-positive snaY falls back to
                // two thirds of the area.
                shearAreaZ = (PfAreaValue) ((double) inertiaIyy*(2*(double) tWeb/Math.Cos(angleRad))/(double) snaY);
                wv = (PfSecModValue) ((double) inertiaIxx/Math.Max((double) tWeb, Math.Max((double) tlFl, (double) tuFl)));
            }
            else
            {
                shearAreaZ = (PfAreaValue) (0.6666666666666666*(double) area);
            }

            distBetweenWeb = (double)blo/2 - (double)outBot - (double)tWeb/Math.Cos(angleRad)/2 + areaWeb/2*Math.Tan(angleRad);
            // First moment of one half about the vertical centre line: half the lower flange,
            // tlFl·(blo/2)·(blo/4), one web at its midline distance, and an upper half of width
            // bup/2 at lever arm totW/2 - bup/4.
            snaZ = (PfSecModValue) ((double) tlFl*Math.Pow((double) blo, 2)/8 + lengthLongWeb*(double) tWeb*distBetweenWeb +
                                    (double) tuFl*((double) bup/2)*((double) totW/2 - (double) bup/4));
            if ((double) snaZ > 0)
            {
                // Follows I·t/S with the lower flange thickness, with the same two-thirds-area
                // fallback.
                shearAreaY = (PfAreaValue) ((double) inertiaIzz*(double) tlFl/(double) snaZ);
            }
            else
            {
                shearAreaY = (PfAreaValue) (0.6666666666666666*(double) area);
            }
        }

        /// <summary>
        /// The angle arrives in degrees and is converted on each use; 20 degrees is about 0.349
        /// radians. z1 is the distance between flange mid-planes, z2 half the upper width, and z3
        /// the sloped web length between mid-planes. When |inertiaIzz| is 1e-9 or less it returns
        /// 0, which the caller still shifts by zNeutr.
        /// </summary>
        private static double WeldCorrShearCenter(double hDim, double totW, double bup, double blo, double tuFl, double tlFl, double tWeb,
                                                  double outTop, double outBot, double angleInDegrees, double zna, double inertiaIzz)
        {
            //Z (horizontal)coordinates relative to neutral axis
            double z1 = hDim - (tuFl + tlFl)/2;
            double z2 = bup/2;
            double z3 = z1/Math.Cos(angleInDegrees*Math.PI/180);
            double moment1 = z2*tuFl*(totW/2 - z2/2);
            double s3 = totW/2 - bup/2 + outTop + tWeb/Math.Cos(angleInDegrees*Math.PI/180)/2;
            double e3 = (blo/2 - outBot - tWeb/Math.Cos(angleInDegrees*Math.PI/180)/2)*Math.Cos(angleInDegrees*Math.PI/180);
            double factor1 = (Math.Pow(z2, 2)*totW*tuFl/4 - tuFl*Math.Pow(z2, 3)/6);
            double factor2 = moment1*z3 + s3*tWeb*Math.Pow(z3, 2)/2 - tWeb*Math.Sin(angleInDegrees*Math.PI/180)*Math.Pow(z3, 3)/6;
            if (Math.Abs(inertiaIzz) > 0.000000001)
                return (factor1*z1 - factor2*e3)/inertiaIzz;
            return 0;
        }
    }
}
