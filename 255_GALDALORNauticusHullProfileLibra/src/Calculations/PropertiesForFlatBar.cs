/*
 * Computes the section properties and plot outline of a flat bar stiffener standing on a plate,
 * using one of three methods chosen by CalculationOptions. The entry method first makes sure the
 * profile carries a flat bar dimension object. It then dispatches to the chosen method, stores the
 * outline on the profile as Geometry and passes the results through the effective-width check. The
 * old method computes everything inline: the web's inertias rotated by the slope angles, combined
 * with the plate, then a plastic section modulus and corner coordinates. The new method reduces
 * the scantlings for corrosion and hands them to the bulb routine with every flange and bulb
 * dimension zero; the plot routine reuses the bulb point generator the same way.
 */
using System;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    /// <summary>
    /// Calculations for flat bar without collar
    /// </summary>
    internal static class PropertiesForFlatBar
    {
        #region Method for calculation of flat bar

        /// <summary>
        /// Calculates a flat bar profile
        /// </summary>
        /// <param name="stiffProf"></param>
        /// <param name="calcOpt"></param>
        /// <returns></returns>
        internal static PropertiesForInternalUse CalculateFlatBar(StiffenerProfile stiffProf, CalculationOptions calcOpt)
        {
            // A dimension of another type is rebuilt from its height and web thickness and written
            // back to the profile, so later code sees a flat bar dimension; any exception here,
            // such as a missing dimension, makes the method return null instead of results.
            DimensionsForFlatBar inputDim;
            //Check that this is a vaild calculation object
            try
            {
                inputDim = stiffProf.Dimension as DimensionsForFlatBar ??
                           new DimensionsForFlatBar(stiffProf.Dimension.ProfileHeightInMillimeter,
                                                    stiffProf.Dimension.WebThicknessInMillimeter);
                //This conversion is required since GUI has the circumferential method has a template for this section type.
                if (!(stiffProf.Dimension is DimensionsForFlatBar))
                    stiffProf.Dimension = inputDim;
            }
            catch (Exception)
            {
                return null;
            }

            PropertiesForInternalUse calcProp;
            //Based on the type of method get the results.
            switch (calcOpt)
            {
                // Results come first because the outline is built around the gravity centre they
                // contain.
                case CalculationOptions.UseOldSectScantCode:
                    calcProp = FlatBarProp(inputDim, stiffProf);

                    //Get the geometry
                    stiffProf.Geometry = GetFlatBarPlotPoints(stiffProf, inputDim, calcProp);
                    break;
                case CalculationOptions.UseNewVbCode:
                    calcProp = GetFlatBarResults(stiffProf, inputDim);
                    stiffProf.Geometry = GetFlatBarPlotPoints(stiffProf, inputDim, calcProp);
                    break;
                // The outline is built and stored first with no results, which leaves its centre
                // at zero, before BasicResults is called on the profile; it is then rebuilt around
                // the returned gravity centre and the corner coordinates are read from it.
                case CalculationOptions.UseCircureferentialCode:
                    stiffProf.Geometry = GetFlatBarPlotPoints(stiffProf, inputDim, null);

                    calcProp = CircumferenceCalc.BasicResults(stiffProf);
                    stiffProf.Geometry = GetFlatBarPlotPoints(stiffProf, inputDim, calcProp);
                    calcProp.GetCoordinatesFromGeometry();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("calcOpt");
            }
            // calcProp is passed by reference, so the check may replace the result object as well
            // as change it.
            CommonCalculations.CheckEffectiveWidths(stiffProf, ref calcProp);
            //Return the results if available
            return calcProp;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Calculates the properties for a flat bar without doing the preproccesing
        /// </summary>
        /// <param name="inputDim">Inputdata for a flatbar</param>
        /// <param name="stiffProf">The stiffener profils</param>
        /// <returns>Returns the calculated profile</returns>
        /// <remarks>
        /// <para>
        /// This method returnes the calculated profile. Calculated according to the 'old'
        /// SectScant calcuation program.
        /// </para>
        /// <para>
        /// This is name <b>FlatBar</b> in the code.
        /// </para>
        /// <para>
        /// For more information see:
        ///    - Source\Sect\Proflat.cpp
        ///    - Reference: prior version of QSHIPN, prior version of PLTMAN software tools
        /// </para>
        /// </remarks>
        private static PropertiesForInternalUse FlatBarProp(DimensionsForFlatBar inputDim, StiffenerProfile stiffProf)
        {
            //Local variable
            PfLengthValue zCent = new PfLengthValue(0.0);
            PfInertiaValue ix = new PfInertiaValue(0.0),
                           iy = new PfInertiaValue(0.0),
                           ixy = new PfInertiaValue(0.0),
                           ixdum = new PfInertiaValue(0.0);
            PfAreaValue aValue,
                        atottal,
                        aStiff = new PfAreaValue(0.0),
                        asave = new PfAreaValue(0.0),
                        atottal2 = new PfAreaValue(0.0);
            PfLengthValue xCent, zc;
            PfInertiaValue iYRoot;
            PfAngleValue angleMain;
            PfInertiaValue iMain1, iMain2, iStiff, izStiff, iyzStiff;
            PfSecModValue secmodplast;

            // Dimensions are in millimetres and are turned into metres here, so 200 mm becomes
            // 0.2.
            PfLengthValue height = new PfLengthValue(inputDim.ProfileHeightInMillimeter/1000.0),
                          thick = new PfLengthValue(inputDim.WebThicknessInMillimeter/1000.0);
            // The three adjustments stay zero throughout, so every (height - adj1 - adj3) term
            // reduces to the height, and zCent below reduces to height/2.
            PfLengthValue adj1 = new PfLengthValue(0.0), adj2 = new PfLengthValue(0.0), adj3 = new PfLengthValue(0.0);
            PfAngleValue ala = new PfAngleValue(0.0), alb = new PfAngleValue(0.0);

            // Example: a web slope of 90 and a plate slope of 0 give alb = 0 and ala = 360, so
            // cos(ala) = 1 and sin(ala) = 0, the upright case.
            alb.ValueInDegrees = -(stiffProf.WebSlopeAngleInDegrees - 90.0);
            ala.ValueInDegrees = ((stiffProf.WebSlopeAngleInDegrees - stiffProf.PlateSlopeAngleInDegrees) + 270.0);

            double xin1 = Math.Cos(alb);
            double yin2 = Math.Sin(alb);
            double zin3 = Math.Cos(ala);
            double uin4 = Math.Sin(ala);

            //We have changed calculation method beasically. In the previous code the center of gravity
            //where calculated from the inetial moment around an axis (IXX, IYY, IZZ IXY IXZ  IYZ). Instead we
            //first make the calculation of the center of gravity on the flatbar and then move on to calculating
            //the inertial moment around the center of gravity.
            aValue = (PfAreaValue) (thick*(height - adj1 - adj3));

            // A web whose area is at or below the tolerance keeps zero centroid, area and
            // inertias; this also keeps the division in zCent from hitting zero.
            if (aValue > MainCalculations.IsZeroAreaTolerance) //Avoid dividing by 0.
            {
                aStiff = aValue;
                asave = aStiff;
                // Painted length per metre of stiffener is the web's two faces plus its top edge;
                // for example 2*0.2 + 0.01 = 0.41.
                atottal2 = (PfAreaValue) (2*height + thick);
                zCent = (PfLengthValue) ((height*height - adj1*adj1 - adj3*(adj2 + adj2 + adj3))*thick/(2.0*aValue));

                // For h = 0.2 m and t = 0.01 m: A = 0.002, zCent = 0.1, and ix = 0.008*0.01/3 -
                // 0.002*0.01 = 6.667e-6, which equals h³t/12; iy = 0.2*1e-6/12 = 1.667e-8.
                ix =
                    (PfInertiaValue)
                    ((height*height*height - adj1*adj1*adj1 - adj3*adj3*adj3 - 0.003*adj2*adj3)*thick/3.0 -
                     aValue*zCent*zCent);
                iy = (PfInertiaValue) ((height - adj1 - adj3)*thick*thick*thick/12.0);
                ixy = new PfInertiaValue(0.0);

                //After the center of gravity is determined then calculate the inertia moment around the cgravity.
                MainCalculations.ObsoleteSectScantInertiaIaxis(ix, iy, ixy, alb, out angleMain, out iMain1,
                                                               out iMain2, out iStiff, out izStiff, out iyzStiff);
                // Uses the gross thickness and no centroid shift, giving h·t³/3 (6.667e-8 in the
                // example), the thin-strip torsion form; it is later stored as Ixx.
                ixdum = (PfInertiaValue) (height*thick*thick*thick/3.0);
            }
            // Position of the web centroid after rotation by ala; an upright web gives (0, h/2).
            xin1 = -zCent*uin4;
            yin2 = zCent*zin3;
            // This first plate addition uses the gross plate thickness; its outputs are
            // overwritten at the second call, so the stored values come from the net pass.
            PfLengthValue f7 = (PfLengthValue) (stiffProf.PlateTotalWidthInMillimeter/1000.0);
            PfLengthValue f5 = (PfLengthValue) (stiffProf.PlateBruttoThicknessInMilliMeter/1000.0);


            MainCalculations.ObsoleteSectScantInertiaIaxis(ix, iy, ixy, ala, out angleMain, out iMain1, out iMain2,
                                                           out iStiff, out izStiff, out iyzStiff);
            MainCalculations.ObsoleteSectScantAddPlateToStiff(aStiff, (PfLengthValue) xin1, (PfLengthValue) yin2, iStiff,
                                                              f5, f7, out atottal, out xCent, out zc, out iYRoot);

            // Net web thickness is the gross thickness minus the corrosion addition, clamped at
            // zero. zCent is kept because h/2 does not depend on thickness.
            thick = (PfLengthValue) Math.Max((inputDim.WebThickness - stiffProf.CorrosionAdditionWeb).Amount, 0.0);
            aValue = (PfAreaValue) (thick*(height - adj1 - adj3)); // Just read new thichness
            PfInertiaValue izFlat = (PfInertiaValue) ((height*height*height - adj1*adj1*adj1 - adj3*adj3*adj3 - 0.003*adj2*adj3)*thick/3.0 - aValue*zCent*zCent);
            PfInertiaValue ixFlat = (PfInertiaValue) ((height - adj1 - adj3)*thick*thick*thick/12.0);

            MainCalculations.ObsoleteSectScantInertiaIaxis(izFlat, ixFlat, new PfInertiaValue(0.0), ala, out angleMain,
                                                           out iMain1, out iMain2, out iStiff, out izStiff, out iyzStiff);

            // Final pass: the net web inertias rotated by ala are combined with the plate at its
            // net thickness to give the stored area, centre and Iyy.
            f5 = stiffProf.PlateTotalWidthLengthValue;
            f7 = stiffProf.PlateNettoThicknessLengthValue;
            MainCalculations.ObsoleteSectScantAddPlateToStiff(aValue, (PfLengthValue) xin1, (PfLengthValue) yin2, iStiff,
                                                              f5, f7, out atottal, out xCent, out zc, out iYRoot);

            f5 = stiffProf.PlateTotalWidthLengthValue;
            f7 = stiffProf.PlateNettoThicknessLengthValue;
            aValue = (PfAreaValue) (height*thick);
            double aPlate = f5*f7;
            PfLengthValue ayPlast = new PfLengthValue(0.0);
            secmodplast = new PfSecModValue(0.0);
            // When the web area exceeds the plate area, the plastic neutral axis lies in the web
            // at xH above the plate, where the areas on each side are equal. Example: h = 0.2, t =
            // 0.01 and a 0.1 × 0.01 plate give xH = (0.002 - 0.001)/0.02 = 0.05. The web term is
            // (0.0025 + 0.0225)*0.01/2 = 0.000125.
            if ((aValue > aPlate) && (thick > MainCalculations.IsZeroLengthTolerance))
            {
                PfLengthValue xH = (PfLengthValue) ((aValue - aPlate)/(2*thick));
                ayPlast = (PfLengthValue) (xH*zin3);
                secmodplast =
                    (PfSecModValue)
                    ((xH*xH + ((height - xH)*(height - xH)))*thick*zin3/(2.0));
            }
            else
            {
                // Otherwise the axis is taken at the plate top, and the whole web acts with lever
                // h/2; a 0.6 × 0.01 plate with the same web gives 0.0002 here.
                ayPlast = new PfLengthValue(0.0);
                secmodplast = (PfSecModValue) (height*thick*height/(2.0)*zin3);
            }

            // The plate adds its area times the distance from the axis to its mid-thickness:
            // 0.001*(0.05 + 0.005) = 0.000055 in the first example, for a total of 0.00018.
            secmodplast = (PfSecModValue) (secmodplast + aPlate*(ayPlast + f7/2.0));

            // ALA
            double temp_num1 = -f5/2.0;
            // The bottom corners default to the plate edges at ±width/2. The top corners are the
            // two edges of the web top, offset by ±(t/2)·cos(ala) from -h·sin(ala).
            double temp_num2 = f5/2.0;
            double temp_den1 = -height*uin4 - (thick/2.0)*zin3;
            double temp_den2 = -height*uin4 + (thick/2.0)*zin3;
            // If the web's footprint on the plate is wider than the plate, the bottom corners move
            // out to the web edges.
            if (thick*zin3 > f5)
            {
                temp_num1 = -(thick/2.0)*zin3;
                temp_num2 = (thick/2.0)*zin3;
            }
            //ALA
            PropertiesForInternalUse calcProp = new PropertiesForInternalUse(stiffProf);
            // A result object already held by the profile is reused and overwritten in place,
            // rather than the new one.
            if (stiffProf.CalcProp != null)
            {
                calcProp = stiffProf.CalcProp;
            }
            calcProp.CrossSectionArea = atottal;
            calcProp.ShearAreaZ = asave;
            calcProp.PaintAreaPerMeter = atottal2;
            calcProp.GravityCentreY = xCent;
            calcProp.GravityCentreZ = zc;
            calcProp.Ixx = ixdum;
            calcProp.Iyy = iYRoot;
            calcProp.Izz = izStiff;
            calcProp.Iyz = iyzStiff;
            // All corner Y values are measured from the gravity centre found by the plate
            // addition.
            calcProp.CoordinateBottomLeftY = (PfLengthValue) (temp_num1 - xCent);
            calcProp.CoordinateBottomRightY = (PfLengthValue) (temp_num2 - xCent);
            calcProp.CoordinateTopLeftY = (PfLengthValue) (temp_den1 - xCent);
            calcProp.CoordinateTopRightY = (PfLengthValue) (temp_den2 - xCent);

            // The bottom is the underside of the plate, at net thickness below the web foot,
            // measured from the gravity centre.
            calcProp.CoordinateBottomZ = (PfLengthValue) (-f7 - zc);
            // The top is the web height projected vertically plus half the thickness times
            // |sin(ala)| for a sloped web, measured from the gravity centre.
            calcProp.CoordinateTopZ =
                (PfLengthValue)
                (height*zin3 + thick/2.0*Math.Abs(uin4) - zc);

            calcProp.WyPlastic = secmodplast;
            calcProp.TotalHeight = (PfLengthValue) (calcProp.CoordinateTopZ - calcProp.CoordinateBottomZ);
            // Width spans the outermost left and right corners at top and bottom; an upright web
            // on a wider plate gives just the plate width.
            calcProp.TotalWidth =
                new PfLengthValue(Math.Max(temp_num2, temp_den2) - Math.Min(temp_num1, temp_den1)); 
            return calcProp;
        }

        /// <summary>
        /// Calculate all the results needed for a Flat Bar cross section
        /// </summary>
        /// <param name="stiffProf"></param>
        /// <param name="inputDimensions"></param>
        /// <returns></returns>
        private static PropertiesForInternalUse GetFlatBarResults(StiffenerProfile stiffProf,
                                                                  DimensionsForFlatBar inputDimensions)
        {
            //Variable declared
            PfLengthValue hw1 = new PfLengthValue(0.0), tw1 = new PfLengthValue(0.0),
                          tp1 = new PfLengthValue(0.0), tk1 = new PfLengthValue(0.0),
                          dp1 = new PfLengthValue(0.0), dk1 = new PfLengthValue(0.0),
                          df1 = new PfLengthValue(0.0), hf1 = new PfLengthValue(0.0), tf1 = new PfLengthValue(0.0),
                          fh1 = new PfLengthValue(0.0), ex1 = new PfLengthValue(0.0), ex2 = new PfLengthValue(0.0);
            PfAngleValue fpa1 = new PfAngleValue(0.0), pka1 = new PfAngleValue(0.0),
                         kwa1 = new PfAngleValue(0.0),
                         fwa1 = new PfAngleValue(0.0);
            PfLengthValue zeroLength = new PfLengthValue(0.0);

            //Initalize some values to zero
            tk1 = stiffProf.PlateTotalWidthLengthValue;
            tp1 = stiffProf.PlateNettoThicknessLengthValue;
            df1 = new PfLengthValue(0.0);
            hf1 = new PfLengthValue(0.0);

            // Net height loses half the flange corrosion addition, and net thickness loses the
            // whole web addition; for example 200 mm with a 2 mm flange addition becomes 199 mm.
            // Either value going negative is clamped to zero.
            hw1 =
                (PfLengthValue) (inputDimensions.ProfileHeightLengthValue - stiffProf.CorrosionAdditionFlangeLengthValue/2.0);
            tw1 = (PfLengthValue) (inputDimensions.WebThicknessLengthValue - stiffProf.CorrosionAdditionWebLengthValue);
            if (hw1 < zeroLength)
                hw1 = zeroLength;
            if (tw1 < zeroLength)
                tw1 = zeroLength;

            //No flange for a flat bar.
            tf1 = new PfLengthValue(0.0);
            // Every flange, bulb and offset input is zero, so the bulb routine sees a bare web on
            // the plate.
            fh1 = new PfLengthValue(0.0);
            dp1 = new PfLengthValue(0.0);
            dk1 = new PfLengthValue(0.0);
            ex1 = new PfLengthValue(0.0);
            pka1 = new PfAngleValue(0.0);
            ex2 = new PfLengthValue(0.0);

            // The web angle is passed relative to the plate; a web slope of 90 and a plate slope
            // of 0 give 90.
            fwa1 = (PfAngleValue) (stiffProf.WebSlopeAngleValue - stiffProf.PlateSlopeAngleValue);
            kwa1 = stiffProf.PlateSlopeAngleValue;
            fpa1 = stiffProf.FlangeToWebAngleValue;

            // Plate width and net plate thickness go in as tk1 and tp1, and the four trailing zero
            // lengths are passed in the same slots as the zeros given to BulbPoints.
            return PropertiesForBulb.GetResultsForBulb(stiffProf,
                                                       hw1, tw1, tk1, tp1, dp1, dk1, df1,
                                                       hf1, tf1, fh1, ex1, ex2, fwa1, kwa1, fpa1, pka1,
                                                       new PfLengthValue(0.0), new PfLengthValue(0.0),
                                                       new PfLengthValue(0.0), new PfLengthValue(0.0));
        }

        /// <summary>
        /// Gets the points needed for plotting of the flatbar cross section
        /// </summary>
        /// <param name="stiffProf"></param>
        /// <param name="inputDim"></param>
        /// <param name="calcProp"></param>
        /// <returns></returns>
        private static GeometryForPlot GetFlatBarPlotPoints(StiffenerProfile stiffProf, DimensionsForFlatBar inputDim,
                                                            PropertiesForInternalUse calcProp)
        {
            // Plate width comes from millimetres, while the net plate thickness and the web values
            // below are read through Amount.
            double tk1 = stiffProf.PlateTotalWidthInMillimeter/1000.0,
                   tp1 = stiffProf.PlateNettoThickness.Amount,
                   dp1 = 0.0,
                   dk1 = 0.0; //Flatbar has no draft angles.
            double hw1, tw1;
            // Uses the same corrosion reduction and zero clamping as GetFlatBarResults, so the
            // drawn outline matches the net section.
            hw1 = inputDim.ProfileHeight.Amount - stiffProf.CorrosionAdditionFlange.Amount/2.0;
            tw1 = inputDim.WebThickness.Amount - stiffProf.CorrosionAdditionWeb.Amount;
            if (hw1 < 0.0)
                hw1 = 0.0;
            if (tw1 < 0.0)
                tw1 = 0.0;

            double[] bulbX, bulbY, lipY;
            double tk1c = 0.0, tp1c = 0.0, hf1 = 0.0, tf1 = 0.0, fwa1 = 0.0, kwa1 = 0.0;
            double pka1;

            PfAngleValue gpa1 = (PfAngleValue) (stiffProf.WebSlopeAngleValue - stiffProf.PlateSlopeAngleValue);
            pka1 = 0.0;
            PfLengthValue tempCenterY = new PfLengthValue(0.0);
            PfLengthValue tempCenterZ = new PfLengthValue(0.0);
            // Without results the points are built around (0, 0); with results they are placed
            // relative to the gravity centre.
            if (calcProp != null)
            {
                tempCenterY = calcProp.GravityCentreY;
                tempCenterZ = calcProp.GravityCentreZ;
            }
            PropertiesForBulb.BulbPoints(out bulbX, out bulbY, out lipY,
                                         hw1, tw1,
                                         tk1c, tp1c,
                                         hf1, tf1,
                                         tk1, tp1,
                                         dp1, dk1,
                                         new PfLengthValue(0.0), new PfLengthValue(0.0),
                                         new PfLengthValue(0.0), new PfLengthValue(0.0),
                                         tempCenterY, tempCenterZ, true,
                                         fwa1, kwa1,
                                         pka1, gpa1,
                                         stiffProf.FlangeToWebAngleValue, stiffProf.PlateSlopeAngleValue,
                                         stiffProf.CorrosionAdditionPlateLengthValue);
            GeometryForPlot stiffGeometry = new GeometryForPlot();
            PlottingPoint[] pts;
            // GetUpperBound(0) + 1 is the length of the zero-based point array, so there is one
            // plotting point for each generated coordinate.
            pts = new PlottingPoint[bulbX.GetUpperBound(0) + 1];

            for (int i = 0; i <= bulbX.GetUpperBound(0); i++)
            {
                // A zero third argument, which the PlottingPoint constructor takes as
                // RadiusOfNextSegment, joins each point to the next with a straight segment.
                PlottingPoint pt = new PlottingPoint(bulbX[i], bulbY[i], 0.0);
                
                pts[i] = pt;
            }

            // Only the outer outline is filled in here.
            stiffGeometry.OuterCircumferencialPoints = pts;
            return stiffGeometry;
        }
        #endregion
    }
}
