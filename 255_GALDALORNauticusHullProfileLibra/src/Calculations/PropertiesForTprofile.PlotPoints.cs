/*
 * Produces the closed outline of a stiffener section with a plate strip, a lower and an upper web,
 * shaped shoulders on both sides and a top flange, for plotting. GetTprofilePlotPoints reads the
 * section dimensions and takes the gravity centre from the supplied properties. It hands them to
 * TBulbPoints, which lays out 40 outline points in section coordinates and may mirror or flip
 * them. TBulbPoints then tilts the web about its foot, drops points through
 * MainCalculations.RemoveDoublePoints, shifts the outline to the gravity centre and turns it by
 * the plate slope. GetTprofileResults reads the same dimensions and forwards them, with the
 * flange-to-web angle, to the overload that takes explicit values.
 */
using System;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    internal static partial class PropertiesForTprofile
    {
        #region Outer points for T-profile
        /// <summary>
        /// Returns only the outer outline. The coordinates are relative to the gravity centre in
        /// oProp, or to the origin when oProp is null.
        /// </summary>
        public static GeometryForPlot GetTprofilePlotPoints(StiffenerProfile oProf, DimensionsForTprofile mInpDim, PropertiesForInternalUse oProp)
        {
            GetTprofileDimensions(oProf, mInpDim,
                out PfLengthValue Hweb1, out PfLengthValue TWeb1, out PfLengthValue Hweb2,
                out PfLengthValue TWeb2,
                out PfLengthValue cDim1,
                out PfLengthValue cDim2, out PfLengthValue TopRadi1,
                out PfLengthValue TopRadi2, out PfLengthValue NoseRadi1,
                out PfLengthValue NoseRadi2, out PfLengthValue FillRadi1,
                out PfLengthValue FillRadi2, out PfLengthValue WTop,
                out PfLengthValue TTop, out PfLengthValue WBot,
                out PfLengthValue TBot, out PfAngleValue BulbAngle1,
                out PfAngleValue BulbAngle2, out PfLengthValue Nose1,
                out PfLengthValue Nose2, out PfLengthValue TotalHeight,
                out PfLengthValue WebEccentr, out bool BulbUpwards, out PfAngleValue angleWebToPlate);

            // With no properties, the gravity centre stays at zero, so TBulbPoints subtracts only
            // its own TBot shift from y and nothing from x.
            PfLengthValue gravityCentreY = (PfLengthValue)0d;
            PfLengthValue gravityCentreZ = (PfLengthValue)0d;

            if (oProp != null)
            {
                gravityCentreY = oProp.GravityCentreY;
                gravityCentreZ = oProp.GravityCentreZ;
            }

            double[] xRotVals;
            double[] yRotVals;
            // The plate corrosion addition and the flange-to-web and plate slope angles come
            // directly from the stiffener, not from the dimension set.
            TBulbPoints(out xRotVals, out yRotVals, (double)Hweb1, (double)TWeb1, (double)Hweb2, (double)TWeb2, (double)cDim1, (double)cDim2, (double)TopRadi1, (double)TopRadi2, (double)NoseRadi1, (double)NoseRadi2, (double)FillRadi1, (double)FillRadi2, (double)WTop, (double)TTop, (double)WBot, (double)TBot, BulbAngle1, BulbAngle2, (double)Nose1, (double)Nose2, (double)gravityCentreY, (double)gravityCentreZ, (double)WebEccentr, BulbUpwards, angleWebToPlate, oProf.FlangeToWebAngleValue, oProf.PlateSlopeAngleValue, (double)oProf.CorrosionAdditionPlateLengthValue);
            GeometryForPlot gfp = new GeometryForPlot();
            // The array length follows whatever point count TBulbPoints returns after dropping
            // repeated points. Every point gets z = 0 because the outline is planar.
            PlottingPoint[] outerCircumferencialPoints = new PlottingPoint[xRotVals.GetUpperBound(0) + 1];
            for (int i = 0; i <= xRotVals.GetUpperBound(0); i++)
            {
                PlottingPoint p = new PlottingPoint(xRotVals[i], yRotVals[i], 0);
                outerCircumferencialPoints[i] = p;
            }
            gfp.OuterCircumferencialPoints = outerCircumferencialPoints;
            return gfp;
        }
        #endregion

        #region Definition of corner points
        /// <summary>
        /// Works in a frame where the upper web is centred on x = 0 and y = 0 is the underside of
        /// the plate strip. Missing angles default to a square web-to-plate joint, a square
        /// web-to-flange joint and a level plate. On return, both out arrays have the same length.
        /// </summary>
        internal static void TBulbPoints( out double[] xRotVals, out double[] yRotVals, double Hweb1, double TWeb1, double Hweb2, double TWeb2, double cDim1, double cDim2, double TopRadi1, double TopRadi2, double NoseRadi1, double NoseRadi2, double FillRadi1, double FillRadi2, double WTop, double TTop, double WBot, double TBot, PfAngleValue BulbAngle1, PfAngleValue BulbAngle2, double Nose1, double Nose2, double cogX = 0d, double cogY = 0d, double WebEccentr = 0d, bool BulbUpwards = true, PfAngleValue angleWebToPlate = null, PfAngleValue angleWebToFlange = null, PfAngleValue anglePlate = null, double plateCorrosion = 0d)
        {
            double Top, Radi1, Hbulb, Corn1Ini0, R1, R2, NoseDist2, b, Nose2Rx1_i, Nose2Ry1_i, Nose2Ry2_i, Nose2Rx2_i, d, e, f;
            double[] xRel, yRel;
            // Half the plate corrosion addition lowers the plate strip's points. It is not applied
            // when TBot is below -0.000001.
            double plateCorrosionInProfile = plateCorrosion / 2;
            if (TBot < -0.000001)
            {
                plateCorrosionInProfile = 0;
            }

            if (angleWebToPlate == null)
            {
                angleWebToPlate = new PfAngleValue(Math.PI / 2);
            }

            if (angleWebToFlange == null)
            {
                angleWebToFlange = new PfAngleValue(Math.PI / 2);
            }

            if (anglePlate == null)
            {
                anglePlate = new PfAngleValue(0);
            }

            // Slots 1 to 39 trace the outline: right to left along the strip underside, up the
            // left side, across the flange and down the right side. Slot 0 is later set equal to
            // slot 1, and slot 39 lands on the same coordinates, so the outline closes.
            double[] xAbs = new double[40];
            double[] yAbs = new double[40];
            xRel = new double[41];
            yRel = new double[41];

            xAbs[1] = WBot / 2 - WebEccentr;
            yAbs[1] = 0 - plateCorrosionInProfile;
            xAbs[2] = -WBot / 2 - WebEccentr;
            yAbs[2] = 0 - plateCorrosionInProfile;
            xAbs[3] = -WBot / 2 - WebEccentr;
            yAbs[3] = TBot - plateCorrosionInProfile;
            // Points 4 and 5 are the foot and top of the lower web's left face, offset sideways by
            // WebEccentr. The upper web and flange carry no such offset.
            xAbs[4] = -TWeb2 / 2 - WebEccentr;
            yAbs[4] = TBot - plateCorrosionInProfile;
            xAbs[5] = -TWeb2 / 2 - WebEccentr;
            yAbs[5] = TBot + Hweb2;

            // Point 6 steps from the lower web face to the upper web face at height TBot + Hweb2.
            // With equal web thicknesses and no eccentricity, it coincides with point 5.
            xAbs[6] = -TWeb1 / 2;
            yAbs[6] = TBot + Hweb2;
            Radi1 = TopRadi1;
            // R1 and R2 are the horizontal and vertical offsets from the top of the nose arc to
            // where it meets the sloped underside. For example, NoseRadi1 = 10 and BulbAngle1 =
            // 30° give R1 = 10 × (1 − cos 60°) = 5 and R2 = 10 × sin 60° ≈ 8.66.
            R1 = NoseRadi1 * (1 - Math.Cos(Math.PI / 2 - (double)BulbAngle1));
            R2 = NoseRadi1 * Math.Sin(Math.PI / 2 - (double)BulbAngle1);

            // A positive fillet radius sweeps 90° − BulbAngle1. A zero or negative one uses its
            // magnitude over BulbAngle1, with the sine and cosine roles swapped. NoseDist2 and b
            // are the arc's full horizontal and vertical extent. The _i values sample it at one
            // and two thirds. With FillRadi1 = 0 everything is zero, so points 8 to 10 collapse
            // onto point 7.
            if (FillRadi1 > 0)
            {
                NoseDist2 = FillRadi1 * (1 - Math.Cos(Math.PI / 2 - (double)BulbAngle1));
                b = FillRadi1 * Math.Sin(Math.PI / 2 - (double)BulbAngle1);

                Nose2Rx1_i = FillRadi1 * (1 - Math.Cos((Math.PI / 2 - (double)BulbAngle1) / 3));
                Nose2Ry1_i = FillRadi1 * Math.Sin((Math.PI / 2 - (double)BulbAngle1) / 3);
                Nose2Ry2_i = FillRadi1 * (1 - Math.Cos(2 * (Math.PI / 2 - (double)BulbAngle1) / 3));
                Nose2Rx2_i = FillRadi1 * Math.Sin(2 * (Math.PI / 2 - (double)BulbAngle1) / 3);
            }
            else
            {
                NoseDist2 = -FillRadi1 * Math.Sin((double)BulbAngle1);
                b = -FillRadi1 * (1 - Math.Cos((double)BulbAngle1));

                Nose2Rx1_i = -FillRadi1 * Math.Sin((double)BulbAngle1 / 3);
                Nose2Ry1_i = -FillRadi1 * (1 - Math.Cos((double)BulbAngle1 / 3));
                Nose2Ry2_i = -FillRadi1 * Math.Sin(2 * (double)BulbAngle1 / 3);
                Nose2Rx2_i = -FillRadi1 * (1 - Math.Cos(2 * (double)BulbAngle1 / 3));
            }


            // d is the horizontal run left for the sloped underside after the nose and fillet arcs
            // take their share of cDim1, and e is its rise. This puts point 11 at −TWeb1/2 − cDim1
            // + R1, exactly the end of the nose arc. For example, cDim1 = 20, R1 = 5 and NoseDist2
            // = 3 give d = 12 and, at 30°, e ≈ 6.93. Top is found by working down from the flange
            // underside.
            d = cDim1 - R1 - NoseDist2;
            e = d * Math.Tan((double)BulbAngle1);
            Top = TBot + Hweb2 + Hweb1 - Radi1 - Nose1 - R2 - e - b;

            xAbs[7] = -TWeb1 / 2;
            yAbs[7] = Top;
            xAbs[8] = -TWeb1 / 2 - Nose2Rx1_i;
            yAbs[8] = Top + Nose2Ry1_i;
            xAbs[9] = -TWeb1 / 2 - Nose2Ry2_i;
            yAbs[9] = Top + Nose2Rx2_i;
            xAbs[10] = -TWeb1 / 2 - NoseDist2;
            yAbs[10] = Top + b;
            xAbs[11] = -TWeb1 / 2 - NoseDist2 - d;
            yAbs[11] = Top + b + e;

            // The nose arc is sampled at two thirds and one third of its sweep (points 12 and 13).
            // It ends at point 14, which lies TopRadi1 + Nose1 below the flange underside.
            Corn1Ini0 = (Math.PI / 2 - (double)BulbAngle1) / 3;
            Hbulb = TBot + Hweb1 + Hweb2 - Radi1 - Nose1;
            //Bulb nose radii:
            xAbs[12] = -TWeb1 / 2 - cDim1 + NoseRadi1 * (1 - Math.Cos(Corn1Ini0 * 2));
            yAbs[12] = Hbulb - NoseRadi1 * Math.Sin(Corn1Ini0 * 2);
            xAbs[13] = -TWeb1 / 2 - cDim1 + NoseRadi1 * (1 - Math.Cos(Corn1Ini0));
            yAbs[13] = Hbulb - NoseRadi1 * Math.Sin(Corn1Ini0);
            xAbs[14] = -TWeb1 / 2 - cDim1;
            yAbs[14] = Hbulb;

            //Top material thickness
            Corn1Ini0 = Math.PI / 6.0;
            Hbulb = TBot + Hweb1 + Hweb2 - Radi1;
            xAbs[15] = -TWeb1 / 2 - cDim1;
            yAbs[15] = Hbulb;
            xAbs[16] = -TWeb1 / 2 - cDim1 + TopRadi1 * (1 - Math.Cos(Corn1Ini0));
            yAbs[16] = Hbulb + TopRadi1 * Math.Sin(Corn1Ini0);
            xAbs[17] = -TWeb1 / 2 - cDim1 + TopRadi1 * (1 - Math.Cos(Corn1Ini0 * 2));
            yAbs[17] = Hbulb + TopRadi1 * Math.Sin(Corn1Ini0 * 2);

            // Point 18 ends the top radius on the flange underside. Points 19 to 22 are the flange
            // rectangle, WTop wide and TTop thick, centred on the upper web.
            xAbs[18] = -TWeb1 / 2 - cDim1 + TopRadi1;
            yAbs[18] = TBot + Hweb1 + Hweb2;
            xAbs[19] = -WTop / 2;
            yAbs[19] = TBot + Hweb1 + Hweb2;
            xAbs[20] = -WTop / 2;
            yAbs[20] = TBot + Hweb1 + Hweb2 + TTop;
            xAbs[21] = WTop / 2;
            yAbs[21] = TBot + Hweb1 + Hweb2 + TTop;
            xAbs[22] = WTop / 2;
            yAbs[22] = TBot + Hweb1 + Hweb2;


            // The right side repeats the construction with the second set of values. It is traced
            // downward, so its arcs are listed in reverse order.
            Radi1 = TopRadi2;
            R1 = NoseRadi2 * (1 - Math.Cos(Math.PI / 2 - (double)BulbAngle2));
            R2 = NoseRadi2 * Math.Sin(Math.PI / 2 - (double)BulbAngle2);

            if (FillRadi2 > 0)
            {
                NoseDist2 = FillRadi2 * (1 - Math.Cos(Math.PI / 2 - (double)BulbAngle2));
                b = FillRadi2 * Math.Sin(Math.PI / 2 - (double)BulbAngle2);

                Nose2Rx1_i = FillRadi2 * (1 - Math.Cos((Math.PI / 2 - (double)BulbAngle2) / 3));
                Nose2Ry1_i = FillRadi2 * Math.Sin((Math.PI / 2 - (double)BulbAngle2) / 3);
                Nose2Ry2_i = FillRadi2 * (1 - Math.Cos(2 * (Math.PI / 2 - (double)BulbAngle2) / 3));
                Nose2Rx2_i = FillRadi2 * Math.Sin(2 * (Math.PI / 2 - (double)BulbAngle2) / 3);
            }
            else
            {
                NoseDist2 = -FillRadi2 * Math.Sin((double)BulbAngle2);
                b = -FillRadi2 * (1 - Math.Cos((double)BulbAngle2));

                Nose2Rx1_i = -FillRadi2 * Math.Sin((double)BulbAngle2 / 3);
                Nose2Ry1_i = -FillRadi2 * (1 - Math.Cos((double)BulbAngle2 / 3));
                Nose2Ry2_i = -FillRadi2 * Math.Sin(2 * (double)BulbAngle2 / 3);
                Nose2Rx2_i = -FillRadi2 * (1 - Math.Cos(2 * (double)BulbAngle2 / 3));
            }

            d = cDim2 - R1 - NoseDist2;
            e = d * Math.Tan((double)BulbAngle2);
            // Top is reused here as the height where the right top radius begins.
            Top = TBot + Hweb1 + Hweb2 - Radi1;

            xAbs[23] = TWeb1 / 2 + cDim2 - TopRadi2;
            yAbs[23] = Top + Radi1;

            // Corn1Ini0 still holds π/6 here and is reassigned for the nose only after point 26.
            // Moving that assignment earlier would change how this arc is sampled.
            xAbs[24] = TWeb1 / 2 + cDim2 - TopRadi2 * (1 - Math.Cos(Corn1Ini0 * 2));
            yAbs[24] = Top + TopRadi2 * Math.Sin(Corn1Ini0 * 2);
            xAbs[25] = TWeb1 / 2 + cDim2 - TopRadi2 * (1 - Math.Cos(Corn1Ini0));
            yAbs[25] = Top + TopRadi2 * Math.Sin(Corn1Ini0);

            xAbs[26] = TWeb1 / 2 + cDim2;
            yAbs[26] = Top;
            Corn1Ini0 = (Math.PI / 2 - (double)BulbAngle2) / 3;
            Hbulb = TBot + Hweb1 + Hweb2 - Radi1 - Nose2;
            xAbs[27] = TWeb1 / 2 + cDim2 - NoseRadi2 * (1 - Math.Cos(Corn1Ini0));
            yAbs[27] = Hbulb - NoseRadi2 * Math.Sin(Corn1Ini0);
            xAbs[28] = TWeb1 / 2 + cDim2 - NoseRadi2 * (1 - Math.Cos(Corn1Ini0 * 2));
            yAbs[28] = Hbulb - NoseRadi2 * Math.Sin(Corn1Ini0 * 2);
            xAbs[29] = TWeb1 / 2 + cDim2 - R1;
            yAbs[29] = Hbulb - R2;
            // Hbulb is reused as the right fillet's start height, matching Top on the left side.
            Hbulb = TBot + Hweb1 + Hweb2 - Radi1 - Nose2 - R2 - e - b;
            xAbs[30] = TWeb1 / 2 + NoseDist2 + d;
            yAbs[30] = Hbulb + b + e;
            xAbs[31] = TWeb1 / 2 + NoseDist2;
            yAbs[31] = Hbulb + b;
            xAbs[32] = TWeb1 / 2 + Nose2Ry2_i;
            yAbs[32] = Hbulb + Nose2Rx2_i;
            xAbs[33] = TWeb1 / 2 + Nose2Rx1_i;
            yAbs[33] = Hbulb + Nose2Ry1_i;
            xAbs[34] = TWeb1 / 2;
            yAbs[34] = Hbulb;
            // Points 34 to 39 go down the right web face, step to the lower web, and run down to
            // the strip and back to the start corner.
            xAbs[35] = TWeb1 / 2;
            yAbs[35] = TBot + Hweb2;
            xAbs[36] = TWeb2 / 2 - WebEccentr;
            yAbs[36] = TBot + Hweb2;
            xAbs[37] = TWeb2 / 2 - WebEccentr;
            yAbs[37] = TBot - plateCorrosionInProfile;
            xAbs[38] = WBot / 2 - WebEccentr;
            yAbs[38] = TBot - plateCorrosionInProfile;
            xAbs[39] = WBot / 2 - WebEccentr;
            yAbs[39] = 0 - plateCorrosionInProfile;

            xAbs[0] = xAbs[1];
            yAbs[0] = yAbs[1];

            // A flange-to-web angle above 180° mirrors the whole outline about x = 0.
            if (angleWebToFlange.ValueInDegrees > 180.0)
            {

                for (long i = 0; i <= 39; i++)
                {
                    xAbs[i] = -xAbs[i];
                }
            }

            // The outline is flipped upside down about its full height. For example, with TBot =
            // 10, webs totalling 200 and TTop = 15, f = 225, so y = 0 maps to 225 and the flange
            // top maps to 0.
            if (BulbUpwards == false)
            {
                f = Hweb1 + Hweb2 + TBot + TTop;
                for (long i = 0; i <= 39; i++)
                {
                    yAbs[i] = f - yAbs[i];
                }
            }

            long numMax;


            // Web-to-plate angles within a small tolerance of 90° skip the tilt and keep the 40
            // points as they are.
            if (angleWebToPlate.ValueInDegrees >= 89.999 && angleWebToPlate.ValueInDegrees <= 90.0001)
            {
                xRotVals = new double[40];
                yRotVals = new double[40];
                for (long i = 0; i <= 39; i++)
                {
                    xRotVals[i] = xAbs[i];
                    yRotVals[i] = yAbs[i];

                }
            }
            else
            {
                // The pivot is the web centreline at the height where the web meets the plate
                // strip. Points 0 to 3 and 36 to 39 are the plate strip and stay untilted.
                Radi1 = TBot;
                // Top and Radi1 are reused as the pivot: the lower web centreline at the top of
                // the strip. When flipped, the strip top moves to f − TBot = Hweb1 + Hweb2 + TTop,
                // and when mirrored the pivot x changes sign.
                if (BulbUpwards == false)
                {
                    Radi1 = Hweb1 + Hweb2 + TTop;
                }
                Top = 0 - WebEccentr;

                if (angleWebToFlange.ValueInDegrees > 180.0)
                {
                    Top = -Top;
                }

                xRotVals = new double[42];
                yRotVals = new double[42];

                // Final layout: slots 0 to 4 hold untilted points 0 to 4, slots 5 to 38 hold
                // tilted points 4 to 37, and slots 39 to 41 hold untilted points 37 to 39. Both
                // web feet therefore appear once untilted and once tilted, joining the web to the
                // flat strip.
                for (long i = 0; i <= 3; i++)
                {
                    xRotVals[i] = xAbs[i];
                    yRotVals[i] = yAbs[i];
                    xRotVals[i + 38] = xAbs[i + 36];
                    yRotVals[i + 38] = yAbs[i + 36];
                }
                xRotVals[4] = xAbs[4];
                yRotVals[4] = yAbs[4];
                xRotVals[5] = xAbs[4];
                yRotVals[5] = yAbs[4];
                xRotVals[38] = xAbs[37];
                yRotVals[38] = yAbs[37];
                for (long i = 4; i <= 37; i++)
                {


                    // At 90° this is the identity. At angle a, a point h straight above the pivot
                    // goes to (pivot x + h·cos a, pivot y + h·sin a). For example, a = 60° and h =
                    // 100 give an offset of (50, 86.6).
                    xRotVals[i + 1] = Top + (xAbs[i] - Top) * Math.Sin((double)angleWebToPlate) + (yAbs[i] - Radi1) * Math.Cos((double)angleWebToPlate);
                    yRotVals[i + 1] = Radi1 + (yAbs[i] - Radi1) * Math.Sin((double)angleWebToPlate) - (xAbs[i] - Top) * Math.Cos((double)angleWebToPlate);
                }
            }

            // The returned value is used as the last valid index of the arrays.
            numMax = MainCalculations.RemoveDoublePoints(ref xRotVals, ref yRotVals);

            // For an upright section with zero cog, yRel = y − TBot, so the strip top lands on y =
            // 0. For a flipped section, cogY becomes −TBot instead.
            if (BulbUpwards)
            {
                cogY += TBot;
            }
            else
            {
                cogY -= TBot;
            }


            for (long i = 0; i <= numMax; i++)
            {
                xRel[i] = xRotVals[i] - cogX;
                yRel[i] = yRotVals[i] - cogY;
            }

            // Fresh arrays sized numMax + 1, so the out arrays hold only the kept points.
            xRotVals = new double[numMax + 1];
            yRotVals = new double[numMax + 1];

            // Rotates counterclockwise about the gravity centre by the plate slope; for example,
            // 90° takes (1, 0) to (0, 1). Slopes of 0.5° or less are treated as level.
            if (Math.Abs(anglePlate.ValueInDegrees) > 0.5)
            {
                for (long i = 0; i <= numMax; i++)
                {
                    xRotVals[i] = xRel[i] * Math.Cos((double)anglePlate) - yRel[i] * Math.Sin((double)anglePlate);
                    yRotVals[i] = yRel[i] * Math.Cos((double)anglePlate) + xRel[i] * Math.Sin((double)anglePlate);
                }

            }
            else
            {
                for (long i = 0; i <= numMax; i++)
                {
                    xRotVals[i] = xRel[i];
                    yRotVals[i] = yRel[i];
                }
            }
        }
        #endregion Definition of corner points

        /// <summary>
        /// Reads the same dimensions as the plotting path and forwards them unchanged, adding the
        /// stiffener's flange-to-web angle.
        /// </summary>
        private static PropertiesForInternalUse GetTprofileResults(StiffenerProfile oProf, DimensionsForTprofile mInpDim)
        {
            GetTprofileDimensions(oProf, mInpDim,
                out PfLengthValue Hweb1, out PfLengthValue TWeb1, out PfLengthValue Hweb2,
                out PfLengthValue TWeb2,
                out PfLengthValue cDim1,
                out PfLengthValue cDim2, out PfLengthValue TopRadi1,
                out PfLengthValue TopRadi2, out PfLengthValue NoseRadi1,
                out PfLengthValue NoseRadi2, out PfLengthValue FillRadi1,
                out PfLengthValue FillRadi2, out PfLengthValue WTop,
                out PfLengthValue TTop, out PfLengthValue WBot,
                out PfLengthValue TBot, out PfAngleValue BulbAngle1,
                out PfAngleValue BulbAngle2, out PfLengthValue Nose1,
                out PfLengthValue Nose2, out PfLengthValue TotalHeight,
                out PfLengthValue WebEccentr, out bool BulbUpwards, out PfAngleValue angleWebToPlate);

            return GetTprofileResults(oProf, 
                        Hweb1, TWeb1, Hweb2, TWeb2, 
                        cDim1, cDim2, TopRadi1, TopRadi2,
                        NoseRadi1, NoseRadi2, FillRadi1, FillRadi2,
                        WTop, TTop, WBot, TBot,
                        BulbAngle1, BulbAngle2, Nose1, Nose2,
                        TotalHeight, WebEccentr, BulbUpwards, angleWebToPlate, oProf.FlangeToWebAngleValue);
        }

    }
}
