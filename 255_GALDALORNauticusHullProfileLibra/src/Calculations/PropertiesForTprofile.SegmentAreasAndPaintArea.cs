/*
 * Builds up the section properties of a T-profile piece by piece and measures its painted outline.
 * AddVerticalHalfSegment and AddTriangelArea each take the running area, centroid (Yna, Zna) and
 * inertias by ref, add one piece's own values, and shift everything to the new centroid with the
 * parallel-axis rule, so the values passed in must already describe the shape built so far.
 * TprofilePaintArea sums the outline lengths of the bottom part and of both sides of the main web
 * and returns that sum as an area.
 */
using System;
using System.Linq;
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    /// <summary>
    /// Calculate area and inertia moments for T-profiles
    /// </summary>
    static partial class PropertiesForTprofile
    {
        /// <summary>
        /// Adds the circular segment cut from a sector of radius R and opening angle by the
        /// triangle that runs from its apex along the chord, placed at (yDist, zDist) and mirrored
        /// in y when TowardsLeft is set.
        /// </summary>
        static void AddVerticalHalfSegment(PfLengthValue zDist, PfLengthValue yDist, PfAngleValue angle, PfLengthValue R, ref PfAreaValue area, ref PfLengthValue Yna, ref PfLengthValue Zna, ref PfInertiaValue Ixx, ref PfInertiaValue Iyy, ref PfInertiaValue Izz, ref PfInertiaValue Iyz, bool TowardsLeft)
        {
            // Returning here also avoids dividing by angle and by a zero Aadd further down.
            if (Math.Abs(angle) < 1E-6 || Math.Abs(R) < MainCalculations.IsZeroLengthTolerance)
                return;          
            // Example with R = 10 and angle = π/2: xCentrW = 0, rCirc = 10, Arect = 0, Acirc =
            // 78.54, so Aadd is the whole quarter circle.
            PfLengthValue xCentrW = R * Math.Cos(angle);
            PfLengthValue rCirc = R * Math.Sin(angle);
            PfAreaValue Arect = xCentrW * rCirc / 2;
            PfAreaValue Acirc = R * R * angle / 2;
            PfAreaValue Aadd = Acirc - Arect;
            PfLengthValue yCentrW = xCentrW * 2 / 3;
            PfLengthValue yAdd = rCirc * 1 / 3;
            // Sector centroid measured from the apex. With R = 10 and angle = π/2 this gives
            // 4.244, which is 4R/(3π).
            PfLengthValue yCentrCirc = R * 2.0 / 3.0 * Math.Sin(angle) / angle;
            PfLengthValue zCentrCirc = R * 2.0 / 3.0 * (1 - Math.Cos(angle)) / angle;
            // The segment centroid is the sector's first moment minus the triangle's, divided by
            // the segment area. The y value is then moved by -xCentrW so it is measured from the
            // foot of the chord.
            PfLengthValue yCentralcirc = -xCentrW + (yCentrCirc * Acirc - Arect * yCentrW) / Aadd;                               
            PfLengthValue zCentralcirc = (zCentrCirc * Acirc - yAdd * Arect) / Aadd;
            //Itot = I2 + A2*y2*y2
            //I2 = I1: Moment of inertia of circular segments, defined by EI_p =: (1 / 2) r2(([φ + y1]2 +r2 * φ2) (φ− sin(φ) cos(φ)) [5]). Also see Sec 3.3.4.4 in C-101 Design of Steel Structures of 2010
            //A2 = Asegment
            //y2 = yCentralSegment
            //Itot = ITsegment
            PfInertiaValue Isegment = (PfInertiaValue)((R * R / 2.0) * ((R * R / 4.0) * angle + zCentrCirc * zCentrCirc * angle - 4.0 / 3.0 * zCentrCirc * R * (1 - Math.Cos(angle)) - (R * R / 8.0) * Math.Sin(2 * angle)));
            // The sector's second moment about the vertical line through its centroid, built the
            // same way as Isegment.
            PfInertiaValue IsegmentZ = (PfInertiaValue)((R * R / 2.0) * ((R * R / 4.0) * angle + yCentrCirc * yCentrCirc * angle - 4.0 / 3.0 * yCentrCirc * R * Math.Sin(angle) + (R * R / 8.0) * Math.Sin(2 * angle)));
            //Rigid rom Ieditprofile 018.cpp
            PfInertiaValue IrectangleZ = (PfInertiaValue)(xCentrW * Math.Pow(rCirc, 3) / 36.0);
            //Rigid from Ieditprofile 018.cpp
            PfInertiaValue IrectangleZ2 = (PfInertiaValue)(rCirc * Math.Pow(xCentrW, 3) / 36.0);
            // Removes the triangle from the sector's centroidal moment, using its own moment plus
            // its offset squared, and then moves the result to the segment's centroid. What
            // remains is the segment's own centroidal moment.
            PfInertiaValue tempZ= (PfInertiaValue)(Isegment - IrectangleZ - Math.Pow(zCentrCirc - yAdd, 2) * Arect - Math.Pow(zCentrCirc - zCentralcirc, 2) * Aadd);
            PfInertiaValue tempZ2 = (PfInertiaValue)(IsegmentZ - IrectangleZ2 - Math.Pow(yCentrCirc - yCentrW, 2) * Arect - Math.Pow(yCentrCirc - (yCentralcirc + xCentrW), 2) * Aadd);

            // Only the horizontal offset flips for a left-facing segment. The local moments do not
            // change when mirrored.
            if (TowardsLeft)
                yCentralcirc = -yCentralcirc;

            // The previous area and centroid are kept so the old body can be moved to the new
            // centroid.
            PfAreaValue Area1 = area;
            area = (PfAreaValue)(area + Aadd);

            PfLengthValue Za1 = Zna;
            // The piece sits below zDist by its centroid offset, so its centroid is subtracted in
            // z and added in y.
            Zna = (PfLengthValue)((Area1 * Za1 + Aadd * (zDist - zCentralcirc)) / area);

            PfLengthValue Ya1 = Yna;
            Yna = (PfLengthValue)((Area1 * Ya1 + Aadd * (yDist + yCentralcirc)) / area);

            // Each sum is the old moment, plus the old body moved by the shift of the centroid,
            // plus the piece's own moment, plus the piece moved to the new centroid.
            Iyy = (PfInertiaValue)(Iyy + Area1 * (Zna - Za1) * (Zna - Za1) + tempZ + Aadd * (Zna - (zDist - zCentralcirc)) * (Zna - (zDist - zCentralcirc)));
            Izz = (PfInertiaValue)(Izz + Area1 * (Yna - Ya1) * (Yna - Ya1) + tempZ2 + Aadd * (Yna - (yDist + yCentralcirc)) * (Yna - (yDist + yCentralcirc)));
            // This product moment gets only transfer terms. No centroidal product of the segment
            // is added.
            Iyz = (PfInertiaValue)(Iyz + Area1 * (Ya1 - Yna) * (Za1 - Zna) + Aadd * (yDist + yCentralcirc - Yna) * (zDist - zCentralcirc - Zna));
        }
        /// <summary>
        /// Adds a triangle of width By and height Hz. Its centroid is placed directly at (yDist,
        /// zDist) because both offsets stay zero.
        /// </summary>
        static void AddTriangelArea(PfLengthValue zDist, PfLengthValue yDist, PfLengthValue By, PfLengthValue Hz, ref PfAreaValue area, ref PfLengthValue Yna, ref PfLengthValue Zna, ref PfInertiaValue Ixx, ref PfInertiaValue Iyy, ref PfInertiaValue Izz, ref PfInertiaValue Iyz, bool TowardsLeft)
        {
            //Type, Width (By), Height (Hz)
            if (Math.Abs(By) < 1E-6 || Math.Abs(Hz) < 1E-6)
                return;            
            // A negative By or Hz gives a negative area and negative moments, which takes the
            // triangle out of the running totals.
            PfAreaValue Aadd = By * Hz / 2;
            PfLengthValue yCentralAdd = 0;
            PfLengthValue zCentralAdd = 0;
            // bh³/36 is the triangle's moment about its own centroid, in each direction.
            PfInertiaValue IyyAdd = (PfInertiaValue)(By * Math.Pow(Hz, 3) / 36);
            PfInertiaValue IzzAdd = (PfInertiaValue)(Hz * Math.Pow(By, 3) / 36);
            // Both branches set the triangle's own product moment to zero, so Iyz changes only
            // through the transfer terms.
            PfInertiaValue IyzAdd;
            if (TowardsLeft)
                IyzAdd = (PfInertiaValue)0;
            else
                IyzAdd = (PfInertiaValue)0;
            PfAreaValue Area1 = area;
            area = (PfAreaValue)(area + Aadd);

            PfLengthValue Za1 = Zna;
            Zna = (PfLengthValue)((Area1 * Za1 + Aadd * (zDist + zCentralAdd)) / area);

            PfLengthValue Ya1 = Yna;
            Yna = (PfLengthValue)((Area1 * Ya1 + Aadd * (yDist + yCentralAdd)) / area);

            Iyy = (PfInertiaValue)(Iyy + Area1 * (Zna - Za1) * (Zna - Za1) + IyyAdd + Aadd * (Zna - (zDist + zCentralAdd)) * (Zna - (zDist + zCentralAdd)));
            Izz = (PfInertiaValue)(Izz + Area1 * (Yna - Ya1) * (Yna - Ya1) + IzzAdd + Aadd * (Yna - (yDist + yCentralAdd)) * (Yna - (yDist + yCentralAdd)));
            Iyz = (PfInertiaValue)(Iyz + Area1 * (Ya1 - Yna) * (Za1 - Zna) + IyzAdd + Aadd * (yDist + yCentralAdd - Yna) * (zDist + zCentralAdd - Zna));

        }
        /// <summary>
        /// Returns the largest of four values, comparing them as doubles. When two values tie, a
        /// later argument may be returned, but its value is the same.
        /// </summary>
        static PfLengthValue MaxVal(PfLengthValue length1, PfLengthValue length2, PfLengthValue length3, PfLengthValue length4)
        {
            if ((double)length1 >= (double)length2 && (double)length1 >= (double)length3 && (double)length1 >= (double)length4)
                return length1;
            else if ((double)length2 >= (double)length3 && (double)length2 > (double)length4)
                return length2;
            else
            {
                if ((double)length3 > (double)length4)
                    return length3;
                else
                    return length4;
            }
        }
        /// <summary>
        /// When the two values are equal, length2 is returned.
        /// </summary>
        static PfLengthValue MinVal(PfLengthValue length1, PfLengthValue length2)
        {
            return ((double)length1 < (double)length2 ? length1 : length2);
        }

        /// <summary>
        /// Paint area per unit length is the perimeter of the cross-section. Side 1 uses the
        /// "top"-named locals and side 2 the "bot"-named ones, and both sides use hWeb1, tWeb1,
        /// wTop and tTop.
        /// </summary>
        internal static PfAreaValue TprofilePaintArea(PfLengthValue hWeb1, PfLengthValue tWeb1, PfLengthValue hWeb2, PfLengthValue tWeb2,
            PfLengthValue cDim1, PfLengthValue cDim2, PfLengthValue topRadi1, PfLengthValue topRadi2, PfLengthValue noseRadi1, PfLengthValue noseRadi2,
            PfLengthValue fillRadi1, PfLengthValue fillRadi2, PfLengthValue wTop, PfLengthValue tTop, PfLengthValue wBot, PfAngleValue bulbAngle1, PfAngleValue bulbAngle2)
        {
            PfLengthValue _0 = new PfLengthValue(0.0);
            PfLengthValue perimeterLength = wBot;
            // With a lower web, this adds the flange edges beyond it, both of its faces, and the
            // step between the two web thicknesses.
            if ((double)hWeb2 > (double)_0)
            {
                perimeterLength += System.Math.Abs(wBot - tWeb2);
                perimeterLength += hWeb2 * 2;
                perimeterLength += System.Math.Abs(tWeb1 - tWeb2);
            }
            else
            {
                // With no lower web, a positive wBot adds only its overhang past the main web.
                if ((double)wBot > (double)_0)
                {
                    perimeterLength += System.Math.Abs(wBot - tWeb1);
                }
            }
            

            // The nose arc takes up a vertical span of noseRadi1·cos(bulbAngle1) and a horizontal
            // span of noseRadi1·(1 − sin(bulbAngle1)).
            double halfBulbHtop = noseRadi1 * (1 - Math.Cos(Math.PI / 2 - bulbAngle1));
            double halfBulbXtop = noseRadi1 * Math.Sin(Math.PI / 2 - bulbAngle1);
            PfLengthValue huelDeltaYtop = _0;
            PfLengthValue huelDeltaXtop = _0;
            // A positive fillet radius turns through π/2 − bulbAngle1. A negative one turns
            // through bulbAngle1 with the spans swapped. Radii within the tolerance add nothing.
            if ((double)fillRadi1 > (double)MainCalculations.IsZeroLengthTolerance)
            {
                huelDeltaYtop = fillRadi1 * (1 - Math.Cos(Math.PI / 2 - bulbAngle1));
                huelDeltaXtop = fillRadi1 * Math.Sin(Math.PI / 2 - bulbAngle1);
            }
            else if ((double)fillRadi1 < (-MainCalculations.IsZeroLengthTolerance))
            {
                huelDeltaYtop = -fillRadi1 * Math.Sin(bulbAngle1);
                huelDeltaXtop = -fillRadi1 * (1 - Math.Cos(bulbAngle1));
            }

            // The horizontal run of the sloped bulb edge is what remains of cDim1 after the nose
            // and fillet. Example: cDim1 = 20, bulbAngle1 = π/4, no nose or fillet gives a run of
            // 20 and a rise of 20.
            double bulbTipXtop = cDim1 - halfBulbHtop - huelDeltaYtop;
            double bulbTipYtop = bulbTipXtop * Math.Tan(bulbAngle1);
            // The straight part of the web is hWeb1 less every vertical span used by the corner,
            // nose, slope and fillet. In the example above it loses 20.
            perimeterLength += hWeb1 - topRadi1 - halfBulbXtop - bulbTipYtop - huelDeltaXtop;
            perimeterLength += (double)fillRadi1 < 0 ? -fillRadi1 * (double)bulbAngle1 : fillRadi1 * (Math.PI / 2 - bulbAngle1);

            // Length of the sloped edge. In the example this is √800 ≈ 28.28.
            perimeterLength += Math.Sqrt(bulbTipXtop * bulbTipXtop + bulbTipYtop * bulbTipYtop);

            perimeterLength += noseRadi1 * (Math.PI / 2 - bulbAngle1);
            perimeterLength += topRadi1 * (Math.PI / 2);

            // If half of wTop reaches past flangeTop, the flange run is wTop − flangeTop.
            // Otherwise flangeTop itself is used. tTop is added in both cases for the flange edge.
            double flangeTop = cDim1 - topRadi1 + tWeb1 / 2;
            if ((wTop / 2 > flangeTop))
                perimeterLength += wTop - flangeTop + tTop;
            else
                perimeterLength += flangeTop + tTop;

            // The second side repeats the steps above with cDim2, noseRadi2, fillRadi2, topRadi2
            // and bulbAngle2.
            double halfBulbHbot = noseRadi2 * (1 - Math.Cos(Math.PI / 2 - bulbAngle2));
            double halfBulbXbot = noseRadi2 * Math.Sin(Math.PI / 2 - bulbAngle2);
            PfLengthValue huelDeltaYbot = _0;
            PfLengthValue huelDeltaXbot = _0;
            if ((double)fillRadi2 > (double)MainCalculations.IsZeroLengthTolerance)
            {
                huelDeltaYbot = fillRadi2 * (1 - Math.Cos(Math.PI / 2 - bulbAngle2));
                huelDeltaXbot = fillRadi2 * Math.Sin(Math.PI / 2 - bulbAngle2);
            }
            else if ((double)fillRadi2 < (-MainCalculations.IsZeroLengthTolerance))
            {
                huelDeltaYbot = -fillRadi2 * Math.Sin(bulbAngle2);
                huelDeltaXbot = -fillRadi2 * (1 - Math.Cos(bulbAngle2));
            }

            double bulbTipXbot = cDim2 - halfBulbHbot - huelDeltaYbot;
            double bulbTipYbot = bulbTipXbot * Math.Tan(bulbAngle2);
            perimeterLength += hWeb1 - topRadi2 - halfBulbXbot - bulbTipYbot - huelDeltaXbot;
            perimeterLength += (double)fillRadi2 < 0 ? -fillRadi2 * (double)bulbAngle2 : fillRadi2 * (Math.PI / 2 - bulbAngle2);

            perimeterLength += Math.Sqrt(bulbTipXbot * bulbTipXbot + bulbTipYbot * bulbTipYbot);

            perimeterLength += noseRadi2 * (Math.PI / 2 - bulbAngle2);
            perimeterLength += topRadi2 * (Math.PI / 2);

            flangeTop = cDim2 - topRadi2 + tWeb1 / 2;
            if ((wTop / 2 > flangeTop))
                perimeterLength += wTop - flangeTop + tTop;
            else
                perimeterLength += flangeTop + tTop;

            // Multiplying by a unit length turns the perimeter into an area per unit length of
            // profile with the same number.
            return perimeterLength * new PfLengthValue(1);            
        }    
    }
}
