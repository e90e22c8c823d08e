/*
 * Computes the section properties of a T-shaped profile by building its cross-section out of
 * simple pieces. The pieces are web 2 at the base, web 1 above it, two bulbs hanging left and
 * right of web 1, a top flange, a bottom flange and a corrosion strip. Every piece goes through
 * CommonCalculations or local helpers, which update the running area, centroid (Yna, Zna) and
 * inertias through ref parameters, so the order of calls is the order of accumulation. The result
 * is then mirrored for the bulb side and rotated for an inclined web. Torsion, shear areas and the
 * shear centre are derived from the accumulated totals, and the centroid height is shifted by TBot
 * for the bulb direction.
 */
using System;
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    internal static partial class PropertiesForTprofile
    {
        /// <summary>
        ///     Manuals says its ok to assume the T-profile behaves like an T-profile with the same flange.
        ///     Means: this means it can behave like a symmetric L-profile if defined as so
        /// </summary>
        private static void TprofileSectProp(PfLengthValue Hweb1, PfLengthValue TWeb1, PfLengthValue Hweb2, PfLengthValue TWeb2, PfLengthValue cDim1,
            PfLengthValue cDim2, PfLengthValue TopRadi1, PfLengthValue  TopRadi2, PfLengthValue NoseRadi1, PfLengthValue NoseRadi2, PfLengthValue FillRadi1,
            PfLengthValue  FillRadi2, PfLengthValue WTop, PfLengthValue TTop, PfLengthValue WBot, PfLengthValue TBot, PfAngleValue BulbAngle1, PfAngleValue  BulbAngle2,
            PfLengthValue Nose1, PfLengthValue Nose2, PfLengthValue  NeutrAxis, PfLengthValue  WebEccentr, bool BulbUpwards, PfAngleValue angleWebToPlate, 
            PfAngleValue angleBulbSide, PfLengthValue plateCorrosion, 
            out PfAreaValue csArea, out PfLengthValue Yna, out PfLengthValue Zna, out PfInertiaValue  Ixx, out PfInertiaValue Iyy, out PfInertiaValue Izz,
            out PfInertiaValue Iyz, out PfSecModValue SnaY, out PfSecModValue SnaZ, out PfAreaValue ShearAreaY, out PfAreaValue ShearAreaZ, 
            out PfLengthValue ShearCenterY, out PfLengthValue ShearCenterZ, out PfSecModValue Wv)
        {
            // Every out parameter is set here so it is assigned on all paths; later branches
            // overwrite only some of these.
            SnaY = new PfSecModValue(0);
            SnaZ = new PfSecModValue(0);
            ShearAreaY = new PfAreaValue(0);
            ShearAreaZ = new PfAreaValue(0);
            ShearCenterY = new PfLengthValue(0);
            ShearCenterZ = new PfLengthValue(0);
            Wv = new PfSecModValue(0);
            //Prepare
            csArea = Hweb2 * TWeb2;
            Yna = new PfLengthValue(0);
            // The accumulation starts from web 2 alone, centred on y = 0. Heights are measured
            // from the underside of the bottom flange, so web 2's centroid sits TBot plus half its
            // height up.
            Zna = TBot + Hweb2 / 2;

            // This is the thin-rectangle start (h·t³/3 for torsion, t·h³/12 and h·t³/12 for
            // bending), later fed to the helpers. Ixx is rebuilt from scratch further down, so
            // only Iyy, Izz and Iyz keep this seed.
            Ixx = Hweb2 * TWeb2 * TWeb2 * TWeb2 / 3;
            Iyy = TWeb2 * Hweb2 * Hweb2 * Hweb2/12;
            Izz = new PfInertiaValue(Hweb2*TWeb2*TWeb2*TWeb2/12);
            Iyz = new PfInertiaValue(0);

            //Web1
            CommonCalculations.AddPlateToProfile(TWeb1, Hweb1, WebEccentr, TBot + Hweb2 + Hweb1 / 2, ref csArea, ref Yna, ref Zna, ref Ixx, ref Iyy,
                ref Izz, ref Iyz, true, false);
            
            //FlangeDimensions
            //UpperFlange
            var r2 = NoseRadi1*(1-Math.Cos(Math.PI/2-BulbAngle1));
            // For the nose arc, r2 is its horizontal extent and c2 its vertical extent at the bulb
            // angle. For example, with BulbAngle1 = 0, cos(π/2) = 0 gives r2 = NoseRadi1 and c2 =
            // NoseRadi1.
            var c2 = NoseRadi1*Math.Sin(Math.PI/2-BulbAngle1);
            PfLengthValue r3, c3;
            // A fill radius above the tolerance is a convex fillet that is later subtracted.
            // Otherwise the negated radius gives the extents of a concave half-segment added at
            // the web root.
            if (FillRadi1 > MainCalculations.IsZeroLengthTolerance)
            { 
                r3 = FillRadi1*(1-Math.Cos(Math.PI/2-BulbAngle1));
                c3 = FillRadi1*Math.Sin(Math.PI/2-BulbAngle1);
            }
            else
            {
                r3 = -FillRadi1*Math.Sin(BulbAngle1);
                c3 = -FillRadi1*(1 - Math.Cos(BulbAngle1));
            }

            // c4 is the width of the sloped underside left after the nose (r2) and fillet (r3) are
            // taken off cDim1, and alpha is the drop over that width. For example, cDim1 = 0.05,
            // r2 = 0.01 and r3 = 0.005 give c4 = 0.035, and at 30° alpha ≈ 0.0202.
            var c4 = cDim1 - r2 - r3;
            var alpha = c4 * Math.Tan(BulbAngle1);
            //The rectangle
            var h = TBot + Hweb2 + Hweb1 - (TopRadi1 + Nose1) / 2;
            // This is the full-width block under the top of web 1, of height TopRadi1 + Nose1. It
            // is centred half of TWeb1 + cDim1 to the left of the web axis, which is why w is
            // negative for bulb 1.
            var w = -(TWeb1 + cDim1) / 2 + WebEccentr;
            CommonCalculations.AddPlateToProfile(cDim1, TopRadi1 + Nose1, w, h, ref csArea, ref Yna, ref Zna, ref Ixx, ref Iyy, ref Izz, ref Iyz, true, false);
            //The upper radi
            h = TBot + Hweb2 + Hweb1 - TopRadi1;
            // The rounded outer top corner is cut from the block just added, with its centre one
            // radius in from the bulb's outer edge.
            w = -TWeb1 / 2 - cDim1 + TopRadi1 + WebEccentr;
            CommonCalculations.SubtractRadiCorner(h, TopRadi1, ref csArea, ref Yna, ref Zna, ref Ixx, ref Iyy, ref Izz, ref Iyz, null, 
                false, false, false, w, false);
            //Nose radi
            h = TBot + Hweb2 + Hweb1 - TopRadi1 - Nose1;
            // The nose arc sits directly below the block, its reference point r2 in from the outer
            // edge.
            w = -(TWeb1 / 2) - cDim1 + r2 + WebEccentr;
            AddVerticalHalfSegment(h, w, (Math.PI / 2 - BulbAngle1), NoseRadi1, ref csArea, ref Yna, ref Zna, ref Ixx, ref Iyy, ref Izz, ref Iyz, true);
            //Triangle
            //first the rectangle
            var height = c2;
            // The band under the nose is split into a c2-high rectangle over width c4 plus a
            // triangle with legs c4 and alpha.
            h = TBot + Hweb2 + Hweb1 - TopRadi1 - Nose1 - height/ 2;
            w = -(TWeb1 / 2) - cDim1 + r2 + c4/2 + WebEccentr;
            CommonCalculations.AddPlateToProfile(c4, height, w, h, ref csArea, ref Yna, ref Zna, ref Ixx, ref Iyy, ref Izz, ref Iyz, true, false);
            //Then the triangle - does not work with Add Plate since its sides aren't vertical and/or horisontal
            h = TBot + Hweb2 + Hweb1 - TopRadi1 - Nose1 - alpha / 3;
            // The triangle centroid lies one third of alpha below its top edge and two thirds of
            // c4 across from the nose side.
            w = -(TWeb1 / 2) - cDim1 + r2 + 2*c4/3 + WebEccentr;
            AddTriangelArea(h, w, c4, alpha, ref csArea, ref Yna, ref Zna, ref Ixx, ref Iyy, ref Izz, ref Iyz, true);
            //The remaining rectangle
            h = TBot + Hweb2 + Hweb1 - TopRadi1 - Nose1 - c2 - alpha - c3;
            w = -(TWeb1 / 2) + WebEccentr;
            if (FillRadi1 > MainCalculations.IsZeroLengthTolerance)
            { 
                // For a convex fillet, the corner area is removed at the web root, with its centre
                // one radius to the left of the web face.
                CommonCalculations.SubtractRadiCorner(h, FillRadi1, ref csArea, ref Yna, ref Zna, ref Ixx, ref Iyy, ref Izz, ref Iyz, Math.PI / 2 - BulbAngle1,
                    true, false, false, w - FillRadi1, false);
            }
            else
            {
                if (FillRadi1 < MainCalculations.IsZeroLengthTolerance)
                {
                    // For a concave fillet, a half-segment of radius −FillRadi1 is added at the
                    // web face.
                    CommonCalculations.AddHalfSegment(h, w, BulbAngle1, -FillRadi1, ref csArea, ref Yna, ref Zna, ref Ixx, ref Iyy, ref Izz, ref Iyz, true);
                }
            }
            // This vertical strip of width r3 fills the gap between the sloped band and the web.
            // Its height c2 + alpha is kept as bulbHeight1 for the torsion correction and the
            // shear-area height.
            height = c2 + alpha;
            var bulbHeight1 = height;
            h = TBot + Hweb2 + Hweb1 - TopRadi1 - Nose1 - height/2;
            w = -(TWeb1 / 2 + r3/2) + WebEccentr;
            CommonCalculations.AddPlateToProfile(r3, height, w, h, ref csArea, ref Yna, ref Zna, ref Ixx, ref Iyy, ref Izz, ref Iyz, true, false);

            //Ltopflange
            h = TBot + Hweb2 + Hweb1 + (TTop / 2);
            // The top flange is centred on the web eccentricity, directly above web 1.
            CommonCalculations.AddPlateToProfile(WTop, TTop, WebEccentr, h, ref csArea, ref Yna, ref Zna, ref Ixx, ref Iyy, ref Izz, ref Iyz, true, false);


            //Lowertopflange
            
            var distance = TopRadi1 + Nose1 + c2 + alpha / 2;

            // Bulb 2 repeats the bulb-1 construction mirrored to the right of web 1: w takes the
            // opposite sign and the trailing flags are flipped. If FillRadi2 lies within the
            // tolerance of zero, r3 and c3 follow the concave formulas, as for bulb 1.
            r2 = NoseRadi2*(1-Math.Cos(Math.PI/2-BulbAngle2));
            // distance was captured above before r2, c2, c3, c4 and alpha are reassigned here.
            // From this point these variables hold bulb-2 values for the rest of the method.
            c2 = NoseRadi2*Math.Sin(Math.PI/2-BulbAngle2);
            if (FillRadi2 > MainCalculations.IsZeroLengthTolerance)
            {
                r3 = FillRadi2 * (1 - Math.Cos(Math.PI / 2 - BulbAngle2));
                c3 = FillRadi2 * Math.Sin(Math.PI / 2 - BulbAngle2);
            }
            else
            {
                r3 = -FillRadi2 * Math.Sin(BulbAngle2);
                c3 = -FillRadi2 * (1 - Math.Cos(BulbAngle2));
            }

            // These are the same width and drop as for bulb 1, now from cDim2 and BulbAngle2.
            c4 = cDim2 - r2 - r3;
            alpha = c4 * Math.Tan(BulbAngle2);
            //The rectangle
            h = TBot + Hweb2 + Hweb1 - (TopRadi2 + Nose2) / 2;
            // This mirrors the bulb-1 block: it sits to the right of web 1, so w is positive.
            w = (TWeb1 + cDim2) / 2 + WebEccentr;
            CommonCalculations.AddPlateToProfile(cDim2, TopRadi2 + Nose2, w, h, ref csArea, ref Yna, ref Zna, ref Ixx, ref Iyy, ref Izz, ref Iyz, true, false);
            //The upper radi
            h = TBot + Hweb2 + Hweb1 - TopRadi2;
            w = TWeb1 / 2 + cDim2 - TopRadi2 + WebEccentr;
            CommonCalculations.SubtractRadiCorner(h, TopRadi2, ref csArea, ref Yna, ref Zna, ref Ixx, ref Iyy, ref Izz, ref Iyz, null, false, false,
                false, w, true);
            //Nose radi
            h = TBot + Hweb2 + Hweb1 - TopRadi2 - Nose2;
            // The nose arc reference is r2 in from the right-hand outer edge.
            w = TWeb1 / 2 + cDim2 -r2 + WebEccentr;
            AddVerticalHalfSegment(h, w, Math.PI / 2 - BulbAngle2, NoseRadi2, ref csArea, ref Yna, ref Zna, ref Ixx, ref Iyy, ref Izz, ref Iyz, false);
            //Triangle
            //first the rectangle
            height = c2;
            // bulbHeight2 is kept for the corner torsion correction and the shear-area height.
            var bulbHeight2 = c2 + alpha;
            h = TBot + Hweb2 + Hweb1 - TopRadi2 - Nose2 - height / 2;
            w = TWeb1 / 2 + cDim2 - r2 - c4 / 2 + WebEccentr;
            CommonCalculations.AddPlateToProfile(c4, height, w, h, ref csArea, ref Yna, ref Zna, ref Ixx, ref Iyy, ref Izz, ref Iyz, true, false);
            //Then the triangle - does not work with Add Plate since its sides aren't vertical and/or horisontal
            h = TBot + Hweb2 + Hweb1 - TopRadi2 - Nose2 - alpha / 3;
            // The triangle centroid is again alpha/3 down, but now measured leftwards from the
            // right-hand nose side.
            w = TWeb1 / 2 + cDim2 - r2 - 2 * c4 / 3 + WebEccentr;
            AddTriangelArea(h, w, c4, alpha, ref csArea, ref Yna, ref Zna, ref Ixx, ref Iyy, ref Izz, ref Iyz, false);
            //The remaining rectangle
            h = TBot + Hweb2 + Hweb1 - TopRadi2 - Nose2 - c2 - alpha - c3;
            // The fillet and strip reference is the right face of web 1.
            w = TWeb1 / 2 + WebEccentr;
            if (FillRadi2 > MainCalculations.IsZeroLengthTolerance)
            {
                // The convex fillet's centre is one radius to the right of the web face.
                CommonCalculations.SubtractRadiCorner(h, FillRadi2, ref csArea, ref Yna, ref Zna, ref Ixx, ref Iyy, ref Izz, ref Iyz, Math.PI / 2 - BulbAngle2,
                    true, false, false, w + FillRadi2, true);
            }
            else
            {
                if (FillRadi2 < -MainCalculations.IsZeroLengthTolerance)
                {
                    CommonCalculations.AddHalfSegment(h, w, BulbAngle2, -FillRadi2, ref csArea, ref Yna, ref Zna, ref Ixx, ref Iyy, ref Izz, ref Iyz, false);
                }
            }

            height = c2 + alpha;
            h = TBot + Hweb2 + Hweb1 - TopRadi2 - Nose2 - height / 2;
            // The strip of width r3 lies against the right face of web 1.
            w = (TWeb1 + r3) / 2 + WebEccentr;
            CommonCalculations.AddPlateToProfile(r3, height, w, h, ref csArea, ref Yna, ref Zna, ref Ixx, ref Iyy, ref Izz, ref Iyz, true, false);

            //Note if the bulb is pointing downwards the profile is located at origo and the algorithm above adds plate x to the left and y to the same as the profile.
            //This is corrected below either turning the profile so that it is horisontal above base or by adjusting the positions when subtracting
            //and by mirroring NA about Y-axis in the opposite case (bulb downwards)
            if (angleBulbSide.ValueInDegrees > 180)
            {
                // Mirroring about the vertical axis changes the sign of y, so Iyz changes sign
                // with Yna while Iyy and Izz stay the same.
                Yna = -Yna;
                Iyz = -Iyz;
            }

            //Turning the axes
            var NAy = new PfLengthValue();
            // yNAOffset stays 1 for a perpendicular web. Otherwise it becomes sin of the web angle
            // and scales the lever arms in the shear-area sums below.
            var yNAOffset = 1.0;
            // Negative angles are wrapped into 0–360° before comparison and rotation.
            if (angleWebToPlate.ValueInDegrees < 0)
                angleWebToPlate.ValueInDegrees = angleWebToPlate.ValueInDegrees + 360;

            // The rotation pivot is (0, TBot), the top of the bottom flange.
            PfLengthValue NAz = TBot;
            if (Math.Abs(angleWebToPlate - Math.PI / 2) > 0.000001)
            {
                // The inertias and centroid are rotated by the deviation from a right angle. For
                // example, a web at 60° is rotated by +30°, and yNAOffset becomes sin 60° ≈ 0.866.
                CommonCalculations.RotateAxes(-(angleWebToPlate - Math.PI / 2), ref Iyy, ref Izz, ref Iyz, NAy, NAz, ref Yna,
                    ref Zna);
                yNAOffset = Math.Sin(angleWebToPlate);
            }

            // Ixx does not depend on the location of the axis
            Ixx = CommonCalculations.RectangleIxx(Hweb1, TWeb1);
            Ixx += CommonCalculations.RectangleIxx(Hweb2, TWeb2);

            // Each bulb counts as a rectangle cDim wide and distance deep, distance being its
            // depth down to half of the sloped drop. distance2 uses the bulb-2 c2 and alpha.
            Ixx += CommonCalculations.RectangleIxx(cDim1, distance);
            
            var distance2 = TopRadi2 + Nose2 + c2 + alpha / 2;
            Ixx += CommonCalculations.RectangleIxx(cDim2, distance2);

            // The fillet corner correction applies only to convex fillets; concave or zero fill
            // radii add nothing here.
            if (FillRadi1.ValueInMeter > MainCalculations.IsZeroLengthTolerance)
                Ixx += CommonCalculations.LBeamCornerEffectForIxx(TopRadi1 + Nose1 + bulbHeight1, TWeb1, FillRadi1);
            if (FillRadi2.ValueInMeter > MainCalculations.IsZeroLengthTolerance)
                Ixx += CommonCalculations.LBeamCornerEffectForIxx(TopRadi2 + Nose2 + bulbHeight2, TWeb1, FillRadi2);

            Ixx += CommonCalculations.RectangleIxx(WTop, TTop);

            // See mathcad document Structure_formulaes_integratedcalcs_concavebulbtprofiles for explanation on math
            // bottom flange and end plate
            PfLengthValue halfCorrosion = plateCorrosion / 2;
            // Half the plate corrosion is added as a strip of web-2 width centred half its
            // thickness below the TBot level. This only happens when TBot is not negative and the
            // corrosion is positive.
            if (TBot.ValueInMeter >= -0.000001 && halfCorrosion.ValueInMeter > 0.0)
            {
                CommonCalculations.AddPlateToProfile(TWeb2, halfCorrosion, new PfLengthValue(), TBot - halfCorrosion / 2, ref csArea, ref Yna,
                    ref Zna, ref Ixx, ref Iyy, ref Izz, ref Iyz, true, false);
            }
           
            //bottom
            if (TBot.ValueInMeter > 0.0)
            {
                // The bottom flange is shifted down by halfCorrosion, so it sits under the
                // corrosion strip.
                CommonCalculations.AddPlateToProfile(WBot, TBot, new PfLengthValue(0), TBot / 2 - halfCorrosion, ref csArea, ref Yna,
                    ref Zna, ref Ixx, ref Iyy, ref Izz, ref Iyz, true, false);
            }

            //Y(ShearAreaZ)

            h = TBot + Hweb1 + Hweb2 - new PfLengthValue(Math.Max(TopRadi1 + Nose1 + bulbHeight1, TopRadi2 + Nose2 + bulbHeight2));

            // h now holds the height where the deeper bulb's underside begins, which is the lower
            // limit of the bulb region for the shear checks.
            PfLengthValue t0, t1, t2, t3, t4, t5, t6, t7;
            PfInertiaValue t8, t9, t10, t11;
            PfLengthValue TopThick, BotThick, HeightWeb1, HeightWeb2;
            PfSecModValue SnaWeb1, SnaWeb2;

            // The shear area in z depends on where the neutral axis lies: between the bottom
            // flange and the bulbs (in the webs), inside the bottom flange, or in the bulb and
            // top-flange region.
            if (Zna.ValueInMeter > TBot.ValueInMeter && Zna < h)
            {
                ShearAreaZ = new PfAreaValue(0);
                if (Zna.ValueInMeter > TBot.ValueInMeter + Hweb2)
                {
                    // This is the first moment of everything below the neutral axis: all of web 2,
                    // the part of web 1 below the axis and the bottom flange. The shear area
                    // follows as Iyy·t/SnaY with the web thickness at the axis.
                    SnaY = Hweb2 * TWeb2 * (Zna - TBot - Hweb2 / 2) + (Zna / yNAOffset - Hweb2 - TBot) * TWeb1 * (Zna - Hweb2 - TBot) / 2 +
                                   WBot * TBot * (Zna - TBot / 2);
                    if (SnaY > 0.000001)
                        ShearAreaZ = Iyy * (TWeb1 / yNAOffset) / SnaY;
                }
                else
                {
                    // for the T-section at (Zna - TBot ) * TWeb2
                    SnaY = (Zna / yNAOffset - TBot) * TWeb2 * (Zna - TBot) / 2 + WBot * TBot * (Zna - TBot / 2);
                    if (SnaY > 0.0000000000000001)
                        ShearAreaZ = Iyy * (TWeb2 / yNAOffset) / SnaY;
                }

                // Wv divides Ixx by the thickest part's thickness, taken as the smaller dimension
                // of each plate.
                var maxthick = MaxVal(MinVal(TWeb1, Hweb1), MinVal(TWeb2, Hweb2), MinVal(TBot, WBot), MinVal(TTop, WTop));
                if (maxthick.ValueInMeter > MainCalculations.IsZeroLengthTolerance)
                    Wv = Ixx / maxthick;
                else
                    Wv = new PfSecModValue(0);
            }
            else if (Zna < TBot)
            {
                ShearAreaZ = new PfAreaValue(0);
                // When the axis lies inside the bottom flange, only the flange part below it
                // contributes, WBot·Zna²/2.
                SnaY = Zna * WBot * Zna / 2;
                if (SnaY > 0.0000000000000001)
                    ShearAreaZ = Iyy * WBot / SnaY;
                Wv = Ixx / MinVal(TBot, WBot);

                // [Moment Of Inertia] *  [Broad foot Tw ] / [sum [shearforce * geometry]]
                var tmp1 = TBot * WBot * TBot / 2;
                var tmp2 = ShearAreaZ;
                if (TWeb2 > 0)
                {
                    if (tmp1 > 0.0000000000000001)
                        tmp2 = Iyy * (TWeb2 / yNAOffset) / tmp1;
                }
                else if (Hweb2 <= 0 && TWeb1 > 0)
                {
                    if (tmp1 > 0.0000000000000001)
                        tmp2 = Iyy * (TWeb1 / yNAOffset) / tmp1;
                }

                if (tmp2 < ShearAreaZ)
                    ShearAreaZ = tmp2;
            }
            else
            {
                // greater than web+hweb2
                if (Zna > TBot + Hweb1 + Hweb2)
                {
                    ShearAreaZ = new PfAreaValue(0.0);
                    // When the axis lies above the webs and bulbs, the first moment is that of the
                    // top flange about its own mid-thickness.
                    SnaY = TTop * WTop * TTop / 2;
                    if (SnaY > 0.0000000000000001)
                        ShearAreaZ = Iyy * WTop / SnaY;

                    if (MinVal(TTop, WTop) > 0)
                        Wv = Ixx / MinVal(TTop, WTop);
                    else
                        Wv = new PfSecModValue(0);
                }
                else
                { //At the web
                    // y_up is the lever arm from the axis to the top flange centroid. t0 is how
                    // far the axis sits above the bulb underside h, taken over the combined width
                    // of both bulbs and the web.
                    var y_up = TBot + Hweb1 + Hweb2 + TTop * 0.5 - Zna;
                    SnaY = TTop * WTop * y_up * yNAOffset;
                    t0 = Zna - h;
                    SnaY += t0 * (cDim1 + TWeb2 + cDim2) * t0 * 0.5 * yNAOffset;

                    ShearAreaZ = new PfAreaValue(0);
                    if (SnaY > 0.0000000000000001)
                        ShearAreaZ = Iyy * (cDim1 + TWeb2 + cDim2) / yNAOffset / SnaY;

                    var maxthick = MaxVal(MinVal(TWeb1, Hweb1), MinVal(TWeb2, Hweb2), MinVal(TBot, WBot), MinVal(TTop, WTop));
                    if (maxthick.ValueInMeter > MainCalculations.IsZeroLengthTolerance)
                        Wv = Ixx / maxthick;
                    else
                        Wv = new PfSecModValue(0);
                }
// bottom flange and end plate ..
                double sumMoment = TBot * WBot * (h - TBot / 2) * yNAOffset + Hweb2 * TWeb2 * (h - TBot - Hweb2 / 2) * yNAOffset;
                var areaWeb1 = ShearAreaZ;
                var areaWeb2 = ShearAreaZ;
                if ((TWeb2 > 0) && (sumMoment > 0.000001))
                    areaWeb2 = Iyy * TWeb2 / sumMoment;

                sumMoment = sumMoment + (h - Hweb2 - TBot) * TWeb1 * (h - Hweb2 - TBot) * yNAOffset / 2;
                if ((TWeb1 > 0) && (sumMoment > 0.000001))
                    areaWeb1 = Iyy * TWeb1 / sumMoment;

                if (areaWeb1 < ShearAreaZ)
                    ShearAreaZ = areaWeb1;
                if (areaWeb2 < ShearAreaZ)
                    ShearAreaZ = areaWeb2;
            }

            // Any non-positive result falls back to two thirds of the section area.
            if (ShearAreaZ <= 0)
                ShearAreaZ.ValueInSquareMeter = 2d / 3 * csArea.ValueInSquareMeter;//:= !! HACK !! = 2/3 * area (ShearAreaZ)
            
            //(Y)ShearAreaY
            //estimate of lengths in Y axis
            var LeftTopL = Zna * Math.Cos(angleWebToPlate.ValueInRadians);
            var RightTopL = (TBot + Hweb1 + Hweb2 + TTop - Zna) * Math.Cos(angleWebToPlate.ValueInRadians);

            PfLengthValue LeftTopb, LeftMidL, RightTopb, RightMidL;

            //compute the moment arm for torsional stiffness for top flange
            if (WTop / 2 + RightTopL > Math.Abs(Yna))
            {
                RightTopb = WTop / 2 + RightTopL - Math.Abs(Yna);
                RightMidL = RightTopb / 2;
                TopThick = TTop;
            }
            else
            {
                RightTopb = new PfLengthValue(0);
                RightMidL = new PfLengthValue(0);
                TopThick = new PfLengthValue(0);
            }

            //compute the moment arm for torsional stiffness for base flange
            if (WBot / 2 + LeftTopL > Math.Abs(Yna))
            {
                LeftTopb = WBot / 2 + LeftTopL - Math.Abs(Yna);
                LeftMidL = LeftTopb / 2;
                BotThick = TBot;
            }
            else
            {
                LeftTopb = new PfLengthValue(0);
                LeftMidL = new PfLengthValue(0);
                BotThick = new PfLengthValue(0);
            }

            // SnaZ is the first moment about the vertical axis of the flange parts beyond it, each
            // taken as width·thickness·half-width.
            SnaZ = TTop * RightTopb * RightMidL + TBot * LeftTopb * LeftMidL;


            // Hweb2 Has Centre at the plates centre -> no initial value
            
            SnaWeb2 = new PfSecModValue(0);
            HeightWeb2 = new PfLengthValue(0);
            // used for torsional stiffness for y-axis.
            if ((Yna > -TWeb2 / 2) && (Yna < TWeb2 / 2))
            {
                SnaWeb2 = Hweb2 * (TWeb2 / 2 - Math.Abs(Yna)) * (TWeb2 / 2 - Math.Abs(Yna)) / 2;
                HeightWeb2 = Hweb2;
            }

            // Hweb1
            SnaWeb1 = new PfSecModValue(0);
            HeightWeb1 = new PfLengthValue(0);
            if ((Yna > -TWeb1 / 2) && (Yna < TWeb1 / 2))
            {
                // HeightWeb1 is web 1 less the bulb-2 depth, using the bulb-2 c2 and alpha.
                HeightWeb1 = Hweb1 - (TopRadi2 + Nose2 + c2 + alpha * 0.5);
                SnaWeb1 = Hweb1 * (TWeb1 / 2 - Math.Abs(Yna)) * (TWeb1 / 2 - Math.Abs(Yna)) / 2;
            }

            // M1 and M2 sections
            if ((Yna < 0 && angleBulbSide.ValueInDegrees < 180) ||
                (Yna > 0 && angleBulbSide.ValueInDegrees > 180) )
            {                
                t1 = cDim1 + TWeb1 * 0.5 - Math.Abs(Yna);
                t2 = TopRadi1 + Nose1 + c2 + alpha * 0.5;
                SnaZ = SnaZ + t1 * t2 * t1 * 0.5;
            }
            else
            {
                t1 = cDim2 + TWeb1 * 0.5 - Math.Abs(Yna);
                t2 = TopRadi2 + Nose2 + c2 + alpha * 0.5;
                SnaZ = SnaZ + t1 * t2 * t1 * 0.5;
            }

            if (SnaZ > 0)
            {
                // rule of thumb for shear area in form
                var ShearAreaYlocal1 = Izz * (t2 + TopThick + BotThick) / SnaZ;
                var ShearAreaYlocal2 = Izz * (t2 + TopThick + BotThick + HeightWeb2 + HeightWeb1) / (SnaZ + SnaWeb2 + SnaWeb1);
                ShearAreaY = new PfAreaValue(Math.Min(ShearAreaYlocal1, ShearAreaYlocal2));
                if (ShearAreaY > 0.85d * csArea)
                    ShearAreaY.ValueInSquareMeter = 0.85 * csArea.ValueInSquareMeter;
            }
            else
                ShearAreaY.ValueInSquareMeter = 2d / 3 * csArea.ValueInSquareMeter;

            // These are lower bounds: two thirds of the flange areas, and two thirds of each web's
            // height times its thickness.
            var ShearAreaYlocal3 = new PfAreaValue(2d / 3 * (WBot * TBot + WTop * TTop));
            PfLengthValue heightLocal1 = Hweb1;
            // A web's height is extended by each flange wider than it and by the other web if that
            // one is thicker. For example, Hweb1 = 0.2, TWeb1 = 0.01, WBot = 0.1 with TBot = 0.01,
            // and a thicker web 2 of height 0.1 give 0.31, so the bound is 0.00207.
            if (WBot > TWeb1)
                heightLocal1 += TBot;
            if (WTop > TWeb1)
                heightLocal1 += TTop;
            if (TWeb2 > TWeb1)
                heightLocal1 += Hweb2;
            var ShearAreaYlocal4 = new PfAreaValue(2d / 3 * heightLocal1 * TWeb1);

            PfLengthValue heightLocal2 = Hweb2;
            if (WBot > TWeb2)
                heightLocal2 += TBot;
            if (WTop > TWeb2)
                heightLocal2 += TTop;
            if (TWeb1 > TWeb2)
                heightLocal2 += Hweb1;
            var ShearAreaYlocal5 = new PfAreaValue(2d / 3 * heightLocal2 * TWeb2);

            // ShearAreaY is raised to the largest of these bounds.
            if (ShearAreaY < ShearAreaYlocal3)
                ShearAreaY = ShearAreaYlocal3;
            if (ShearAreaY < ShearAreaYlocal4)
                ShearAreaY = ShearAreaYlocal4;
            if (ShearAreaY < ShearAreaYlocal5)
                ShearAreaY = ShearAreaYlocal5;

            //Ycentreline
            t1 = Nose1 + NoseRadi1 + TopRadi1 + cDim1 * Math.Tan(BulbAngle1);
            t3 = Nose2 + NoseRadi2 + TopRadi2 + cDim2 * Math.Tan(BulbAngle2);

            t4 = TBot + Hweb1 + Hweb2 - t1 / 2 - Zna;
            t5 = TBot + Hweb1 + Hweb2 - t3 / 2 - Zna;
            t6 = Zna - TBot - Hweb2 / 2; //distance from the web2's centre
            t7 = Zna - TBot / 2; //distance from the foot's centre

            // The weights t8–t11 are depth times a cubic in half-width, shifted by Yna. They
            // weight the lever arms in the ShearCenterZ average, with the parts below the axis
            // entering negatively.
            t8 = t1 * (1.3333333333333333 * (cDim1 + TWeb1 / 2) * (cDim1 + TWeb1 / 2) * (cDim1 + TWeb1 / 2) - 2 * Yna * (cDim1 + TWeb1 / 2) * (cDim1 + TWeb1 / 2));

            t9 = t3 * (1.3333333333333333 * (cDim2 + TWeb1 / 2) * (cDim2 + TWeb1 / 2) * (cDim2 + TWeb1 / 2) - 2 * Yna * (cDim2 + TWeb1 / 2) * (cDim2 + TWeb1 / 2));

            t10 = TWeb2 * (TWeb2 * TWeb2 * TWeb2 / 3 - Yna * TWeb2 * TWeb2);

            t11 = TBot * (WBot * WBot * WBot / 3 - Yna * WBot * WBot);
            var t4b = t8 + t9 + t10 + t11;

            //calculate shearcenter location adjusted for side of Y-neutral axis
            if (t4b > 1e-12)
                ShearCenterZ = new PfLengthValue((t4 * t8 + t5 * t9 - t6 * t10 - t7 * t11) / t4b);
            else
                ShearCenterZ = new PfLengthValue(0);

            // ShearCenterY balances the two bulbs' squared overhangs times their lever arms from
            // ShearCenterZ, divided by Iyy and offset by −Yna.
            if (Iyy > 1e-12)
                ShearCenterY = -0.5 * ((TWeb1 / 2 + cDim1) * (TWeb1 / 2 + cDim1) * t4 * (t4 - ShearCenterZ) + (TWeb1 / 2 + cDim2) *
                                       (TWeb1 / 2 + cDim2) * t5 * (t5 - ShearCenterZ)) / Iyy - Yna;
            else
                ShearCenterY = -Yna;


            // With a negligible product of inertia, the section is treated as symmetric in y.
            if (Math.Abs(Iyz) <= 0.000000001)
                ShearCenterY = new PfLengthValue(0); //to avoid special cases


            // The result falls back to −Yna when the flanges together are wider than the webs, or
            // when it lands beyond the sum of all widths.
            if (WTop + WBot > TWeb1 + TWeb2 || Math.Abs(ShearCenterY) > WTop + WBot + TWeb1 +
                TWeb2 + cDim1 + cDim2)
                ShearCenterY = -Yna;




            // special cases for Shear Center Z
            // Only bulb(s) can be input
            var sandyx = 0.0000001;
            // sandyx is the area below which a part counts as absent. This branch handles sections
            // with web 1 but neither web 2 nor the bottom flange.
            if (Hweb2 * TWeb2 + TBot * WBot <= sandyx && TWeb1 * Hweb1 > sandyx)
            {
                if (cDim1 * (Nose1 + TopRadi1 + NoseRadi1) + cDim2 * (Nose2 + TopRadi2 + NoseRadi2) > sandyx)
                {
                    // height2 is the sloped drop of bulb 1 beyond its nose, clamped at zero. The
                    // shear centre is put at the mid-depth of the bulb region.
                    var height2 = (cDim1 - NoseRadi1) * Math.Sin(BulbAngle1);
                    if (height2 < 0)
                        height2 = 0;
                    ShearCenterZ = Hweb1 - (Nose1 + TopRadi1 + NoseRadi2 + height2) / 2 - Zna;
                }
                else
                {
                    // Without bulbs, only web 1 remains, so the centre is at its mid-height.
                    ShearCenterZ = -(Zna - Hweb1 / 2);
                }
            }
            else
            {
                // Only Web(s) can be input (no bulbs)
                if (cDim1 * (Nose1 + TopRadi1 + NoseRadi1) + cDim2 * (Nose2 + TopRadi2 + NoseRadi2) < sandyx)
                {
                    // Without bulbs, a lone web 2 or a lone bottom flange puts the centre at that
                    // part's mid-height.
                    if (TBot * WBot <= sandyx && TWeb2 * Hweb2 > sandyx)
                        ShearCenterZ = -(Zna - Hweb2 / 2);
                    else if (TWeb2 * Hweb2 <= sandyx && TBot * WBot > sandyx)
                        ShearCenterZ = -(Zna - TBot / 2);
                }
            }
            // For a downward bulb, the shear centre's z offset changes sign together with the
            // geometry.
            if (!BulbUpwards) // Flipping center if applicable
                ShearCenterZ = -ShearCenterZ;


            // Zna is shifted by TBot relative to the base: down for an upward bulb and up for a
            // downward one.
            if (BulbUpwards)
                Zna = Zna - TBot;
            else
                Zna = Zna + TBot;

        }
    }
}
