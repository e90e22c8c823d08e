/*
 * Builds up the section properties of a stiffener profile one primitive shape at a time. The Add
 * and Subtract methods take the running area, neutral-axis coordinates and second moments, mostly
 * by ref, and fold one rectangle, triangle, rounded corner or circular segment in or out. Earlier
 * material is moved onto the new centroid with parallel-axis terms. Callers must carry the same
 * running variables from call to call, because each step measures against the centroid the
 * previous step left. RotateAxes turns the finished inertias and centroid about a point.
 * CheckEffectiveWidths removes ineffective flange, plate and web strips from a
 * PropertiesForInternalUse through AddPlateToProfile, and the remaining helpers return single
 * inertia or outline-length figures.
 */
using System;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations
{
    internal static class CommonCalculations
    {
        #region Public methods

        /// <summary>
        ///   Method to find effects on plate for cross-section properties calculations. yDist and zDist are
        ///   measured from 0 point of the ship global axis system to the gravity center of the plate. area is
        ///   area coordinate plate. yna and zna are the last coordinates of the cross section global gravitational
        ///   center. inertiaIxx, inertiaIyy and inertiaIzz are the cross sections moments of inertia.
        ///   inertiaIyz is section product of inertia. IsWeb is True when the end of the plate is
        ///   freely installed (Ixx= b^3 x t /3). If IsWeb is False ,Ixx= b x t^3/3. isCorner is True when
        ///   the geometric object must be removed instead of added.
        /// </summary>
        public static void AddPlateToProfile(PfLengthValue b, PfLengthValue t,
            PfLengthValue yDist, PfLengthValue zDist, ref PfAreaValue area, ref PfLengthValue yna, ref PfLengthValue zna,
            ref PfInertiaValue inertiaIxx, ref PfInertiaValue inertiaIyy, ref PfInertiaValue inertiaIzz,
            ref PfInertiaValue inertiaIyz, bool IsWeb = true, bool isCorner = false)
        {
            // A null yDist counts as zero, so callers that only track the vertical direction can
            // omit it; zDist has no such default.
            if (yDist == null)
            {
                yDist = new PfLengthValue(0.0);
            }
            // kAdd is the signed multiplier applied to every contribution of the rectangle: +1
            // adds it, and -1 (isCorner) removes it with the same formulas.
            double kAdd;
            if (isCorner)
            {
                kAdd = -1.0;
            }
            else
            {
                kAdd = +1.0;
            }
            // areaa keeps the area from before this plate so the old material can be shifted onto
            // the new centroid below.
            PfAreaValue areaa = area;
            area = area + b * t * kAdd;
            // If the plate exactly cancels the remaining area, the method stops here. Area is
            // already zero, but yna, zna and the inertias keep their previous values, and no
            // division by zero happens.
            if (area == 0.0)
            {
                return;
            }
            // The new centroid is the area-weighted mean of the old centroid and the plate centre.
            // Example: an empty section (area 0) plus b=0.1, t=0.01 at zDist=0.05 gives area 0.001
            // and zna = (0·0 + 0.001·0.05)/0.001 = 0.05.
            PfLengthValue oldZna = zna;
            zna = (areaa * oldZna + b * t * zDist * kAdd) / area;
            PfLengthValue oldYna = yna;
            yna = (areaa * oldYna + b * t * yDist * kAdd) / area;

            // Vertical Ixx is bxt3/3, Horizontal is txb3/3. 
            if (IsWeb)
            {
                // With IsWeb the Ixx term comes from PropertiesForBulb.IvRectangle, scaled by kAdd
                // for removal.
                inertiaIxx = inertiaIxx + PropertiesForBulb.IvRectangle(b, t)*kAdd;
            }
            else
            {
                // Otherwise Ixx takes the longer of b and t times the cube of the shorter, over 3.
                // For b=0.1, t=0.01 that is 0.1·0.01³/3 ≈ 3.3e-8.
                if (Math.Abs(b) > Math.Abs(t)) // Horizontal
                {
                    inertiaIxx = inertiaIxx + (b*t*t*t/3.0)*kAdd;
                }
                else // Vertical
                {
                    inertiaIxx = inertiaIxx + (b*b*b*t/3.0)*kAdd;
                }
            }

            // When adding, Izz and Iyy each gain three parts: the old area moved by the centroid
            // shift, the rectangle's own t·b³/12 or b·t³/12, and the rectangle moved to the new
            // centroid. In the example above, Izz gains 0.01·0.1³/12 ≈ 8.3e-7 and Iyy gains
            // 0.1·0.01³/12 ≈ 8.3e-9, because both offsets are zero.
            if (!isCorner)
            {
                inertiaIzz = inertiaIzz + new PfInertiaValue(
                    (areaa*(yna - oldYna)*(yna - oldYna) + (t*b*b*b)/12.0 +
                     b*t*(yna - yDist)*(yna - yDist))*kAdd);
                inertiaIyy = inertiaIyy + new PfInertiaValue(
                    (areaa*(zna - oldZna)*(zna - oldZna) + (b*t*t*t)/12.0 +
                     b*t*(zna - zDist)*(zna - zDist))*kAdd);
                // kAdd is +1 in this branch, so the old-area product term and the plate's product
                // about the new centroid both add to Iyz.
                inertiaIyz = inertiaIyz +
                             new PfInertiaValue((areaa*(oldYna - yna)*(oldZna - zna))) +
                             new PfInertiaValue(
                                 (b*t*(yDist - yna)*(zDist - zna)*kAdd));
            }
            else
            {
                // When removing, the transfer terms use the post-removal area and distances from
                // the old centroid. The whole bracket is multiplied by kAdd = -1, so each
                // increment is subtracted from the running inertias.
                PfInertiaValue inertiaIzzAdd = new PfInertiaValue(
                    (area*(yna - oldYna)*(yna - oldYna) + (t*b*b*b)/12.0 +
                     b*t*(oldYna - yDist)*(oldYna - yDist))*kAdd);
                inertiaIzz = inertiaIzz + inertiaIzzAdd;
                PfInertiaValue inertiaIyyAdd = new PfInertiaValue(
                    (area*(zna - oldZna)*(zna - oldZna) + (b*t*t*t)/12.0 +
                     b*t*(oldZna - zDist)*(oldZna - zDist))*kAdd);
                inertiaIyy = inertiaIyy + inertiaIyyAdd;
                PfInertiaValue inertiaIyzAdd =
                    new PfInertiaValue((area*(oldYna - yna)*(oldZna - zna)*kAdd)) +
                    new PfInertiaValue(
                        (b*t*(yDist - oldYna)*(zDist - oldZna)*kAdd));
                inertiaIyz = inertiaIyz + inertiaIyzAdd;
            }
        }

        /// <summary>
        ///   Method to find effects on plate for cross-section properties calculations. yDist and zDist are
        ///   measured from 0 point of the ship global axis system to the gravity center of the
        ///   triangle plate calculation. area is area coordinate plate. yna and zna are the last
        ///   coordinates of the cross section global gravitational center. inertiaIxx, inertiaIyy
        ///   and inertiaIzz are the cross sections moments of inertia. inertiaIyz is section product
        ///   of inertia. subtractInstead is True when the geometric object must be removed instead of added.
        /// </summary>
        public static void AddTriangleToProfile(PfLengthValue b, PfLengthValue t,
            PfLengthValue yDist, PfLengthValue zDist, ref PfAreaValue area, ref PfLengthValue yna, ref PfLengthValue zna,
            ref PfInertiaValue inertiaIxx, ref PfInertiaValue inertiaIyy, ref PfInertiaValue inertiaIzz,
            ref PfInertiaValue inertiaIyz, bool subtractInstead = false)
        {
            // Same null default for yDist as in AddPlateToProfile.
            if (yDist == null)
            {
                yDist = new PfLengthValue(0.0);
            }
            // subtractInstead maps to kAdd = -1, and every contribution below is scaled by it.
            double kAdd;
            if (subtractInstead)
            {
                kAdd = -1.0;
            }
            else
            {
                kAdd = +1.0;
            }
            PfAreaValue areaa = area;
            // The triangle counts as half of the b by t rectangle; for example, b=0.02 and t=0.01
            // give 0.0001 of area. The same zero-area early exit as the plate version leaves the
            // centroid and inertias untouched.
            area = area + 0.5*b*t*kAdd;
            if (area == 0.0)
            {
                return;
            }
            PfLengthValue oldZna = zna;
            // The triangle's half-area is weighted at (yDist, zDist), so callers pass the
            // triangle's own centroid there.
            zna = (areaa*oldZna + 0.5*b*t*zDist*kAdd)/area;
            PfLengthValue oldYna = yna;
            yna = (areaa*oldYna + 0.5*b*t*yDist*kAdd)/area;

            // table of standard shapes
            if (Math.Abs(b) > Math.Abs(t)) // Horizontal
            {
                inertiaIxx = inertiaIxx + 0.0515*b*t*t*t*kAdd;
            }
            else // Vertical
            {
                inertiaIxx = inertiaIxx + 0.0515*b*b*b*t*kAdd;
            }

            // The centroidal terms are b·t³/36 and t·b³/36, and the transfers use the half-area.
            // The rest mirrors AddPlateToProfile, including a removal branch that measures from
            // the old centroid.
            if (!subtractInstead)
            {
                inertiaIzz = inertiaIzz + new PfInertiaValue(
                    (areaa*(yna - oldYna)*(yna - oldYna) +
                     (t*b*b*b)/36.0 + 0.5*b*t*(yna - yDist)*(yna - yDist))*
                    kAdd);
                inertiaIyy = inertiaIyy + new PfInertiaValue(
                    (areaa*(zna - oldZna)*(zna - oldZna) +
                     (b*t*t*t)/36.0 + 0.5*b*t*(zna - zDist)*(zna - zDist))*
                    kAdd);
                inertiaIyz = inertiaIyz +
                             new PfInertiaValue((areaa*(oldYna - yna)*(oldZna - zna))) +
                             new PfInertiaValue(
                                 0.5*b*t*(yDist - yna)*(zDist - zna)*kAdd);
            }
            else
            {
                PfInertiaValue inertiaIzzAdd = new PfInertiaValue(
                    (area*(yna - oldYna)*(yna - oldYna) +
                     (t*b*b*b)/36.0 + 0.5*b*t*(oldYna - yDist)*(oldYna - yDist))*kAdd);
                inertiaIzz = inertiaIzz + inertiaIzzAdd;
                PfInertiaValue inertiaIyyAdd = new PfInertiaValue(
                    (area*(zna - oldZna)*(zna - oldZna) +
                     (b*t*t*t)/36.0 + 0.5*b*t*(oldZna - zDist)*(oldZna - zDist))*kAdd);
                inertiaIyy = inertiaIyy + inertiaIyyAdd;
                PfInertiaValue inertiaIyzAdd =
                    new PfInertiaValue((area*(oldYna - yna)*(oldZna - zna))*
                                       kAdd) +
                    new PfInertiaValue(
                        0.5*b*t*(yDist - oldYna)*(zDist - oldZna)*kAdd);
                inertiaIyz = inertiaIyz + inertiaIyzAdd;
            }
        }

        /// <summary>
        ///   Method to find cross sections subtracting the effect of the angle edges radius. This simple method do
        ///   NOT allow radi with a rotated central angle greater than 90. When angle is not 90, the radi
        ///   will not be tangent to the webmajor and minor folium, the the shape will not be used
        ///   in the sum to find cross-sections properties. If allowed radi angles greater than 90,
        ///   aboth radi will cut each others and the folium toward will be smaller. zDist and yDist
        ///   are distances from 0 point of the ship global axis system to the angle gravitational center.
        ///   area is area sddditional . yna and zna are the last coordinates of the cross section global gravitational
        ///   center. inertiaIxx, inertiaIyy and inertiaIzz are the cross sections moments of inertia.
        ///   inertiaIyz is section product of inertia. Angle is the central angle measured in radians.
        /// </summary>
        public static void SubtractRadiCorner(PfLengthValue zDist, PfLengthValue radius, ref PfAreaValue area,
            ref PfLengthValue yna, ref PfLengthValue zna,
            ref PfInertiaValue inertiaIxx, ref PfInertiaValue inertiaIyy, ref PfInertiaValue inertiaIzz,
            ref PfInertiaValue inertiaIyz, PfAngleValue angle = null, bool addInstead = false,
            bool specialUnderBulbNose = false, bool upsideDown = false, PfLengthValue yDist = null,
            bool towardsLeft = true)
        {
            // A null angle defaults to a right angle (π/2), and null yDist and yna default to
            // zero.
            if (angle == null)
            {
                angle = new PfAngleValue(Math.PI/2.0);
            }
            if (yDist == null)
            {
                yDist = new PfLengthValue(0);
            }
            if (yna == null)
            {
                yna = new PfLengthValue(0.0);
            }
            // A zero angle or radius means there is no rounding, so nothing changes.
            if (angle == 0.0 || radius == 0.0)
            {
                return;
            }
            PfInertiaValue inertiaIzzA;
            PfInertiaValue inertiaIyyA;
            PfInertiaValue inertiaIzzB;
            PfInertiaValue inertiaIyyB;
            PfLengthValue cc;
            PfLengthValue yc;
            PfLengthValue zf;
            PfLengthValue yf;
            PfLengthValue zc;
            PfLengthValue zd;
            PfLengthValue yd;

            // distSegmZ and distSegmY are the rise and run of the arc over the central angle.
            // triangleArea is the sector minus circSegmentArea, and subtractArea is the distSegmZ
            // by distSegmY box minus triangleArea. For a right angle with r=0.01: both sides are
            // 0.01, circSegmentArea ≈ 0 (cos 90° ≈ 0), triangleArea ≈ π·1e-4/4 ≈ 7.85e-5, and
            // subtractArea ≈ 2.15e-5.
            PfLengthValue distSegmZ = radius * (1 - Math.Cos(angle));
            PfLengthValue distSegmY = radius * Math.Sin(angle);
            PfAreaValue circSegmentArea = distSegmY * radius * Math.Cos(angle)/2.0;
            PfAreaValue circSectorArea = radius * radius * angle/2.0;
            PfAreaValue triangleArea = circSectorArea - circSegmentArea;
            PfAreaValue subtractArea = distSegmZ * distSegmY - triangleArea;
            // The old area and centroid are kept so every later formula can measure shifts from
            // them.
            PfAreaValue oldArea = area;
            PfLengthValue oldZna = zna;
            PfLengthValue oldYna = yna;
            // Sector and circular segment inertia
            if ((angle < Math.PI/2.0 + 0.000001) && (angle > Math.PI/2.0 - 0.000001))
            {
                inertiaIyyA = new PfInertiaValue(
                    distSegmZ*distSegmY*distSegmY*distSegmY/12.0);
                inertiaIzzA = new PfInertiaValue(
                    distSegmY*distSegmZ*distSegmZ*distSegmZ/12.0);

                PfInertiaValue ivclocalzSector =
                    new PfInertiaValue(0.10975696064646573*(radius*radius*radius*radius)/
                    2.0);
                inertiaIzzB = ivclocalzSector;
                PfInertiaValue ivclocalySector = new PfInertiaValue(0.10975696064646573*(radius*radius*radius*radius)/
                    2.0);
                inertiaIyyB = ivclocalySector;
                cc = 4*radius/(3.0*Math.PI);
                yc = cc;
            }
            else
            {
                // For any other angle the box inertias are the same, the B terms scale the same
                // coefficient by the box dimensions instead of r⁴, and cc and yc come from the
                // sector and circSegmentArea first moments divided by triangleArea.
                inertiaIyyA = new PfInertiaValue(
                    distSegmZ*distSegmY*distSegmY*distSegmY/12);
                inertiaIzzA = new PfInertiaValue(
                    distSegmY*distSegmZ*distSegmZ*distSegmZ/12);

                inertiaIzzB = new PfInertiaValue(
                    0.10975696064646573*
                    (distSegmZ*distSegmY*distSegmY*distSegmY)/
                    2.0);
                inertiaIyyB = new PfInertiaValue(
                    0.10975696064646573*
                    (distSegmZ*distSegmZ*distSegmZ*distSegmY)/
                    2.0);
                double sinasme = Math.Sin(angle/2.0);
                cc =
                    new PfLengthValue(
                        (((circSegmentArea + triangleArea)*4.0*radius*
                          (sinasme*sinasme)/
                          (3.0*angle)) -
                         (distSegmY/3.0*circSegmentArea))/triangleArea);
                yc =
                    new PfLengthValue(
                        radius - distSegmZ + cc);
                double sintetaover2 = Math.Cos(angle/2.0);
                double yy = 4.0/(3.0*angle)*radius*sinasme*
                            sintetaover2;
                double rly = (radius - distSegmZ)*2.0/3.0;
                double totAr = triangleArea + circSegmentArea;
                // yc is recomputed only when the summed areas are positive; otherwise the earlier
                // radius − distSegmZ + cc value stays.
                if (totAr > 0.0)
                {
                    yc =
                        new PfLengthValue(
                            (totAr*yy -
                             circSegmentArea*rly)/
                            triangleArea);
                }
            }

            // The first zf is the box first moment minus triangleArea·cc, over subtractArea. For
            // 90° this is (r³/2 − r³/3)/(r²(1−π/4)) ≈ 0.777r, or about 0.00777 for r=0.01. It is
            // only copied into zd/yd before zf is overwritten, so this order must hold.
            zf = (distSegmZ*distSegmY*distSegmY/2.0 - cc*triangleArea)/subtractArea;

            // upsideDown measures zd and yd back from the far end of distSegmY instead of from the
            // near end.
            if (!upsideDown)
            {
                zd = zf;
                yd = cc;
            }
            else
            {
                zd = distSegmY - zf;
                yd = distSegmY - cc;
            }


            // The second zf uses the lever radius − distSegmZ/2 and yc. In the 90° case the lever
            // is r/2 and yc = cc, so it gives the same ≈0.777r as the first.
            zf = (distSegmZ*distSegmY*(radius - distSegmZ/2.0) - yc*triangleArea)/subtractArea;

            // With towardsLeft the y offsets stay positive; otherwise yf and zc are negated, which
            // mirrors the corner across the z axis.
            if (towardsLeft)
            {
                yf = zf;
                zc = yc;
            }
            else
            {
                yf = -zf;
                zc = -yc;
            }

            // The default path removes subtractArea placed at (yDist + yf, zDist + zd). If what
            // remains is within 1e-6 of zero, the centroid is reset to (0, 0) instead of dividing
            // by a near-zero area.
            if (!addInstead)
            {
                area = oldArea - subtractArea;
                if (Math.Abs(area) >= 0.000001)
                {
                    zna = ((oldArea*oldZna) -
                           (subtractArea*(zDist + zd)))/area;
                    yna = ((oldArea*oldYna) -
                           (subtractArea*(yDist + yf)))/area;
                }
                else
                {
                    zna = new PfLengthValue(0);
                    yna = new PfLengthValue(0);
                }
				
                // Izz and Iyy lose the corner's own bracket (box inertia less the sector term,
                // with both pieces moved to the corner centroid), plus transfer terms for the
                // remaining area and the removed piece. Ixx is never changed by this method.
                inertiaIzz = inertiaIzz - (inertiaIzzA - inertiaIyyB -
                                           subtractArea*
                                           (distSegmZ/2.0 - zf)*
                                           (distSegmZ/2.0 - zf) -
                                           triangleArea*
                                           ((distSegmZ/2.0) - yc)*
                                           ((distSegmZ/2.0) - yc)) -
                            area*(oldYna - yna)*(oldYna - yna) -
                            subtractArea*(oldYna - (yDist + yf))*
                            (oldYna - (yDist + yf));

                inertiaIyy = inertiaIyy - (inertiaIyyA - inertiaIzzB -
                                           subtractArea*
                                           (distSegmY/2.0 - zf)*
                                           (distSegmY/2.0 - zf) -
                                           triangleArea*
                                           ((distSegmY/2.0) - cc)*
                                           ((distSegmY/2.0) - cc)) -
                            area*(oldZna - zna)*(oldZna - zna) -
                            subtractArea*
                            (oldZna - (zDist + zd))*(oldZna - (zDist + zd));
                // The product of inertia takes the remaining area's shift term and subtracts the
                // removed piece's offset product about the new centroid.
                inertiaIyz = inertiaIyz + (oldYna - yna)*(oldZna - zna)*
                             area -
                             subtractArea*(yDist + yf - yna)*
                             (zDist + zd - zna);
            }
            else
            {
                // addInstead adds the same corner piece at the same offsets, with the signs of
                // every term reversed.
                if (!specialUnderBulbNose)
                {
                    area = oldArea + subtractArea;
                    // An exact zero total area resets the centroid to (0, 0) rather than dividing
                    // by zero.
                    if (area != 0.0)
                    {
                        zna = ((oldArea*oldZna) +
                               (subtractArea*(zDist + zd)))/area;
                        yna = ((oldArea*oldYna) +
                               (subtractArea*(yDist + yf)))/area;
                    }
                    else
                    {
                        zna = new PfLengthValue(0);
                        yna = new PfLengthValue(0);
                    }
					inertiaIzz = inertiaIzz + (inertiaIzzA - inertiaIyyB -
                                               subtractArea*
                                               (distSegmZ/2.0 - zf)*
                                               (distSegmZ/2.0 - zf) -
                                               triangleArea*
                                               ((distSegmZ/2.0) - yc)*
                                               ((distSegmZ/2.0) - yc)) +
                                oldArea*(yna - oldYna)*(yna - oldYna) +
                                subtractArea*(yna - (yDist + yf))*
                                (yna - (yDist + yf));

                    inertiaIyy = inertiaIyy + (inertiaIyyA - inertiaIzzB -
                                               subtractArea*
                                               (distSegmY/2.0 - zf)*
                                               (distSegmY/2.0 - zf) -
                                               triangleArea*
                                               ((distSegmY/2.0) - cc)*
                                               ((distSegmY/2.0) - cc)) +
                                oldArea*(zna - oldZna)*(zna - oldZna) +
                                subtractArea*
                                (zna - (zDist + zd))*(zna - (zDist + zd));

                    inertiaIyz = inertiaIyz + oldArea*
                                 (oldYna - yna)*(oldZna - zna) +
                                 subtractArea*
                                 (yDist + yf - yna)*(zDist + zd - zna);
                }
                else
                {
                    // specialUnderBulbNose adds only triangleArea, not subtractArea. It is placed
                    // at (yDist + zc, zDist − yd), with inertiaIyyB and inertiaIzzB crossed over
                    // as its own terms. If the resulting area is not positive, area is updated but
                    // the centroid and inertias stay as they were.
                    area = oldArea + triangleArea;
                    if (area > 0.0)
                    {
                        zna = ((oldArea*oldZna) +
                               (triangleArea*
                                (zDist - yd)))/area;
                        yna = ((oldArea*oldYna) +
                               (triangleArea*(yDist + zc)))/
                              area;

                        inertiaIzz = inertiaIzz + inertiaIyyB +
                                     oldArea*(yna - oldYna)*
                                     (yna - oldYna) +
                                     triangleArea*(yna - (yDist + zc))*
                                     (yna - (yDist + zc));

                        inertiaIyy = inertiaIyy + inertiaIzzB +
                                     oldArea*(zna - oldZna)*
                                     (zna - oldZna) +
                                     triangleArea*(zna - (zDist - yd))*
                                     (zna - (zDist - yd));

                        inertiaIyz = inertiaIyz + oldArea*
                                     (oldYna - yna)*(oldZna - zna) +
                                     triangleArea*
                                     (yDist + zc - yna)*(zDist - yd - zna);
                    }
                }
            }
        }


        /// <summary>
        /// Works on plain doubles. area, zna, Iyy and Izz are ref, while yna and inertiaIxx are
        /// passed by value, so yna never moves here and yna − oldYna is always zero below.
        /// </summary>
        internal static void AddCorrugatedRadiAngleCorner(double zDist, double yDist, double r,
            double angle, ref PfAreaValue area,
            ref PfLengthValue zna, PfLengthValue yna,
            PfInertiaValue inertiaIxx, ref PfInertiaValue inertiaIyy,
            ref PfInertiaValue inertiaIzz,
            bool subtractInstead = false,
            bool upsideDown = false, bool towardsLeft = false)
        {
            // Angles or radii within 1e-9 of zero leave every total unchanged.
            if (Math.Abs(angle) < 1.0e-9 || Math.Abs(r) < 1.0e-9)
            {
                return;
            }
            // lineA = r·tan(angle/2), triArea = lineA·r/2 and corrArea = r²·angle/4, and the piece
            // handled is their difference. For angle = π/2 and r = 1: lineA = 1, triArea = 0.5,
            // corrArea ≈ 0.393, subtractArea ≈ 0.107.
            double lineA = r * Math.Tan(angle / 2.0);
            double lineASign;
            double sign;
            double upsidedownSign;
            double triArea = lineA * r / 2.0;
            double corrArea = r * r * (angle / 4.0);
            double subtractArea = triArea - corrArea;
            // iv1 and iv2 are multiplied by 0.0, so each piece contributes only through its
            // transfer terms.
            double iv1 = 0.0 * Math.Pow(r * angle, 4.0) / 180.0;
            double iv2 = 0.0 * Math.Pow(r * angle, 4.0) / 180.0;

            // Three ±1 switches: sign adds or removes, upsidedownSign flips the vertical offset,
            // and lineASign flips the horizontal one.
            if (subtractInstead == false) { sign = 1.0; } else { sign = -1.0; }
            if (upsideDown == false) { upsidedownSign = 1.0; } else { upsidedownSign = -1.0; }
            if (towardsLeft == false) { lineASign = 1.0; } else { lineASign = -1.0; }

            double myOldArea = area;
            double oldZna = zna;
            double oldYna = yna;

            // Each of yforsyldup and zforsyldup is (triangle centroid·triArea − arc
            // centroid·corrArea)/subtractArea. The triangle centroids are z1 = 2r/3 and z3 =
            // −lineA/3.
            double z1 = r * 2.0 / 3.0;
            double theta1 = angle / 4.0;
            double z2 = 2.0 * r * Math.Sin(theta1) / (3.0 * theta1) * Math.Cos(theta1);
            double yforsyldup = upsidedownSign * ((z1 * triArea) - (z2 * corrArea)) / subtractArea;

            double z3 = -lineA / 3.0;
            double theta2 = angle / 2;
            double theta3 = angle / 4;
            double z4 = -(4.0 * r * Math.Sin(theta2) / (3.0 * theta2)) * Math.Sin(theta3);
            double zforsyldup = lineASign * upsidedownSign * ((z3 * triArea) - (z4 * corrArea)) / subtractArea;

            // The first copy of the piece sits at (yDist + zforsyldup, zDist + yforsyldup). The
            // division by area is not guarded in this step.
            area = myOldArea + (sign * subtractArea);
            zna = (myOldArea * oldZna + (sign * subtractArea) * (zDist + yforsyldup)) / area;
            inertiaIyy = inertiaIyy + (myOldArea * Math.Pow(zna - oldZna, 2.0) + (iv2 * sign) + (sign * subtractArea) * Math.Pow(zna - (zDist + yforsyldup), 2.0));
            inertiaIzz = inertiaIzz + (myOldArea * Math.Pow(yna - oldYna, 2.0) + (iv1 * sign) + (sign * subtractArea) * Math.Pow(yna - (yDist + zforsyldup), 2.0));

            // The running totals are re-based, and the same piece is added a second time with its
            // offsets rotated by π/2 − angle. In total, area changes by 2·sign·subtractArea.
            myOldArea = area;
            oldZna = zna;
            oldYna = yna;

            // Circular sector and circular segment inertia.
            double ReIyAng = Math.PI / 2 - angle;

            var signz = lineASign * (yforsyldup * Math.Sin(ReIyAng) - zforsyldup * Math.Cos(ReIyAng));
            var signo = lineASign * (-yforsyldup * Math.Cos(ReIyAng) + zforsyldup * Math.Sin(ReIyAng));

            area = myOldArea + (sign * subtractArea);
            // The second zna update is skipped when the area is not positive, but Iyy and Izz
            // still update.
            if (area > 0.0) zna = (myOldArea * oldZna + (sign * subtractArea) * (zDist + signz)) / area;
            inertiaIyy = inertiaIyy + (myOldArea * Math.Pow(zna - oldZna, 2.0) + (iv2 * sign) + (sign * subtractArea) * Math.Pow(zna - (zDist + signz), 2.0));
            inertiaIzz = inertiaIzz + (myOldArea * Math.Pow(yna - oldYna, 2.0) + (iv1 * sign) + (sign * subtractArea) * Math.Pow(yna - (yDist + signo), 2.0));
        }

        internal static void AddHalfSegment(PfLengthValue zDist, PfLengthValue yDist, PfAngleValue angle,
            PfLengthValue r, ref PfAreaValue area, ref PfLengthValue yna, ref PfLengthValue zna,
            ref PfInertiaValue inertiaIxx, ref PfInertiaValue inertiaIyy, ref PfInertiaValue inertiaIzz,
            ref PfInertiaValue inertiaIyz, bool towardsLeft)
        {
            // Near-zero angles, or radii below MainCalculations.IsZeroLengthTolerance, leave every
            // total unchanged.
            if ((Math.Abs(angle) < 1.0e-6) || (Math.Abs(r) < MainCalculations.IsZeroLengthTolerance))
            {
                return;
            }
            // subtractArea is the sector minus the triangle, which is the circular segment that
            // gets added. For angle = π/2 and r = 1: dz = 1, dy ≈ 0, triArea ≈ 0, subtractArea ≈
            // 0.785.
            PfLengthValue dz = r*Math.Sin(angle); //Dist sin(angle)
            PfLengthValue dy = r*Math.Cos(angle); //Dist cos(angle)
            PfAreaValue triArea = dz*dy/2.0; // Area of triangle formed by flange
            PfAreaValue circSecArea = r*r*angle/2.0; // Area of circular sector
            PfAreaValue subtractArea = circSecArea - triArea; // Area of circular segment
            // yColSb and yRowSb place the triangle centroid at a third of dz and two thirds of dy.
            // dyBulgeCenter and dzBulgeCenter place the sector centroid, and in the example both
            // are (2/3)/(π/2) ≈ 0.424.
            PfLengthValue yColSb = dz*1.0/3.0;
            PfLengthValue yRowSb = dy*2.0/3.0;
            PfLengthValue dyBulgeCenter = r*2.0/3.0*(1.0 - Math.Cos(angle))/angle;
            PfLengthValue dzBulgeCenter = r*2.0/3.0*Math.Sin(angle)/angle;

            // The segment centroid is found by taking the triangle's first moment away from the
            // sector's. In the example zFromOldYna ≈ 0.424 and yFromOldZna = 1 − 0.424 ≈ 0.576.
            // zFromOldYna shifts y and yFromOldZna shifts z in the updates below.
            PfLengthValue zFromOldYna =
                (dyBulgeCenter*circSecArea - triArea*yColSb)/subtractArea;
            PfLengthValue yFromOldZna = r - (dzBulgeCenter*circSecArea - triArea*yRowSb)/subtractArea;

            // The r⁴/36 terms are multiplied by 0.0, so the sector and segment inertias rest only
            // on their first parts.
            PfInertiaValue inertiaCircSec =
                r*r/2.0*((dzBulgeCenter*dzBulgeCenter + r*r/4.0)*angle - 4.0/3.0*dzBulgeCenter*r*Math.Sin(angle) + r*r/8.0*Math.Sin(2*angle)) +
                r*r*r*r/36.0*(0.0*(2.0 + Math.Cos(angle)*Math.Cos(angle))*Math.Sin(angle));
            PfInertiaValue inertiaCircSegm =
                r*r/2.0*((dyBulgeCenter*dyBulgeCenter + r*r/4.0)*angle - 4.0/3.0*dyBulgeCenter*r*(1 - Math.Cos(angle)) -
                         r*r/8.0*Math.Sin(2*angle)) +
                r*r*r*r/36.0*(0.0 - 0.0*(2.0 + Math.Sin(angle)*Math.Sin(angle))*Math.Cos(angle));
            PfInertiaValue inertiaTriangle = dz*dy*dy*dy/36.0;
            PfInertiaValue inertiaTriangle2 = dy*dz*dz*dz/36.0;
            // The segment's own inertias are the sector's, less the triangle's own inertia and the
            // transfers of triangle and segment to the sector centroid.
            PfInertiaValue inertiaIyy3 = inertiaCircSec - inertiaTriangle -
                                         (dzBulgeCenter - yRowSb)*(dzBulgeCenter - yRowSb)*triArea -
                                         (dzBulgeCenter - (r - yFromOldZna))*(dzBulgeCenter - (r - yFromOldZna)) *
                                         subtractArea;
            PfInertiaValue inertiaIzz3 = inertiaCircSegm - inertiaTriangle2 -
                                         (dyBulgeCenter - yColSb)*(dyBulgeCenter - yColSb)*triArea -
                                         (dyBulgeCenter - zFromOldYna)*(dyBulgeCenter - zFromOldYna)*subtractArea;
            // towardsLeft mirrors only the horizontal offset. The local inertias above were
            // already computed and are not affected.
            if (towardsLeft)
            {
                zFromOldYna = -zFromOldYna;
            } // Distance of circular segment from Yna
            // This method only adds and has no zero-area guard before dividing by area.
            PfAreaValue oldArea1 = area;
            PfLengthValue oldZna1 = zna;
            PfLengthValue oldYna1 = yna;
            area = oldArea1 + subtractArea;
            zna = (oldArea1*oldZna1 + subtractArea*(zDist + yFromOldZna))/area;
            yna = (oldArea1*oldYna1 + subtractArea*(yDist + zFromOldYna))/area;
            inertiaIyy = inertiaIyy + oldArea1*Math.Pow(zna - oldZna1, 2.0) + inertiaIyy3 +
                         subtractArea*Math.Pow(zna - (zDist + yFromOldZna), 2.0);
            inertiaIzz = inertiaIzz + oldArea1*Math.Pow(yna - oldYna1, 2.0) + inertiaIzz3 +
                         subtractArea*Math.Pow(yna - (yDist + zFromOldYna), 2.0);
            inertiaIyz = inertiaIyz + oldArea1*(yna - oldYna1)*(zna - oldZna1) +
                         subtractArea*(yDist + zFromOldYna - yna)*(zDist + yFromOldZna - zna);
        }

        /// <summary>
        ///   Function to rotate plane (y,z) of the cross sections moments of ineria.
        ///   The positive rotation is clock-wise. Angle is circular angle in radians, yo and zo are
        ///   coordinates of ship axis system 0 point. yna and zna are coordinates of neutral axis.
        ///   inertiaIyy, inertiaIzz and inertiaIyz are rotation sensitive inertias of cross section.
        ///   The y and z are rotated with the cross section.
        /// </summary>
        public static void RotateAxes(PfAngleValue angle, ref PfInertiaValue inertiaIyy,
            ref PfInertiaValue inertiaIzz, ref PfInertiaValue inertiaIyz, PfLengthValue yo, PfLengthValue zo,
            ref PfLengthValue yna, ref PfLengthValue zna)
        {
            // a is the sine and b the cosine of the turn; both feed the inertia transform and the
            // centroid rotation.
            PfAngleValue theta = angle;
            double a = Math.Sin(theta);
            double b = Math.Cos(theta);
            PfLengthValue yf;
            PfLengthValue zf;

            // Within ±0.01 rad the inertias are kept, but the centroid rotation below still runs
            // with that small angle.
            if ((angle < 0.01) && (angle >= -0.01)) // 0.01 represent 0.5degrees
            {
                // No change , Alpha is zero.
            }
            else // Rotation has occurred angle is greate than 0.55 degrees.
            {
                // All three new values are computed from the old ones before any is assigned,
                // since assigning in place would mix rotated and unrotated terms. Example: angle
                // π/2 gives a=1, b=0, so Iyy and Izz swap and Iyz changes sign.
                PfInertiaValue newIyy = inertiaIyy*(b*b) + inertiaIzz*(a*a) - 2.0*inertiaIyz*b*a;
                PfInertiaValue newIzz = inertiaIyy*(a*a) + inertiaIzz*(b*b) + 2.0*inertiaIyz*b*a;
                PfInertiaValue newIyz = (inertiaIyy - inertiaIzz)*(a*b) +
                                        inertiaIyz*(b*b - a*a);
                inertiaIyy = newIyy;
                inertiaIzz = newIzz;
                inertiaIyz = newIyz;
            }
            // The centroid rotates about (yo, zo), and both formulas read the old yna and zna, so
            // the results pass through zf/yf first. Example: yo = zo = 0, yna = 1, zna = 0 and
            // angle π/2 give zna = −1 and yna = 0.
            zf = zo + (zna - zo)*b - (yna - yo)*a;
            yf = yo + (yna - yo)*b + (zna - zo)*a;
            zna = zf;
            yna = yf;
        }

        /// <summary>
        ///   In EffectiveWidth module is stated that force flow is
        ///   evenly distributed if the force application is in the
        ///   center of the area. Thus a design with rectangles
        ///   distribute the force equaly but in areas where height
        ///   and thickness may be of the same the intergration
        ///   of the y axis rectangle distribution is wrong.
        ///   This method is an enhancement used in Ixx calculation.
        /// </summary>
        /// <param name="height"> </param>
        /// <param name="thickness"> </param>
        /// <returns> </returns>
        internal static double RectangleIxx(double height, double thickness)
        {
            // A non-positive height returns 0. Otherwise the argument order does not matter
            // because max and min are taken, and a zero thickness also gives 0.
            if (height <= 0)
            {
                return 0;
            }
            double maxAh = Math.Max(height, thickness);
            double minAh = Math.Min(height, thickness);
            // The result is long·short³·(1/3 − 0.21·s/l·(1 − s⁴/(12·l⁴))). Example: height 100,
            // thickness 10 gives 1e5·(0.3333 − 0.0210) ≈ 31233.
            double iXX = maxAh*minAh*minAh*minAh*
                         ((1.0/3.0) - 0.210*minAh/maxAh*
                          (1.0 - (minAh*minAh*minAh*minAh)/
                           (12.0*maxAh*maxAh*maxAh*maxAh)));
            return iXX;
        }

        /// <summary>
        ///   In rectangular plate perpendicular to rectangular stiffener some overlapping
        ///   exists in 0.55 * Radius from stiffener profile center line . This is a corrective
        ///   method used after IbeamCore method to compenstate the earlier method. Corner squares
        ///   are also subtracted from this distance
        /// </summary>
        /// <param name="flangeThickness"> </param>
        /// <param name="webThickness"> </param>
        /// <param name="radius"> </param>
        /// <returns> </returns>
        internal static double IbeamCornerEffectForIxx(double flangeThickness, double webThickness,
            double radius)
        {
            // The thicknesses only gate the result: the minTh term is multiplied by zero, so the
            // value is (5/9·radius)⁴. Radius 9 gives 5⁴ = 625. A non-positive radius or smaller
            // thickness returns 0.
            double minTh = Math.Min(flangeThickness, webThickness);
            if ((radius > 0) && (minTh > 0))
            {
                double dist = 5.0/9.0*radius +
                              0.00000000000*minTh;
                double iXX = Math.Pow(dist, 4);
                return iXX;
            }
            return 0;
        }

        /// <summary>
        ///   In rectangular plate perpendicular to rectangular stiffener some overlapping
        ///   exists in 0.494 * Radius from stiffener profile center line . This is a corrective
        ///   method used after IbeamCore method to compensate the earlier method.
        /// </summary>
        /// <param name="flangeThickness"> </param>
        /// <param name="webThickness"> </param>
        /// <param name="radius"> </param>
        /// <returns> </returns>
        public static PfInertiaValue LBeamCornerEffectForIxx(PfLengthValue flangeThickness,
            PfLengthValue webThickness,
            PfLengthValue radius)
        {
            // Same pattern with factor 0.494: radius 10 gives 4.94⁴ ≈ 595.5. A zero inertia is
            // returned when radius or the smaller thickness is not positive.
            PfLengthValue minTh = new PfLengthValue(Math.Min(flangeThickness, webThickness));
            if ((radius > 0) && (minTh > 0))
            {
                PfLengthValue dist = 0.494*radius +
                                     0.00000000000*minTh;
                PfInertiaValue iXX = dist*dist*dist*dist;
                return iXX;
            }
            return new PfInertiaValue(0);
        }

        /// <summary>
        ///   This function takes the paint geometry points about 0 point and finds the area them form.
        ///   Arc segments use the radius of the segment to find the length along the arc. Thickness ot the
        ///   plate and web are needed as for flat bars we have plate, web and then plate again in the points.
        /// </summary>
        internal static PfAreaValue PaintAreaFromOuterGeometry(PlottingPoint[] plotPoints,
            PfLengthValue plateThick,
            PfLengthValue webThick)
        {
            // Fewer than three points (upper bound below 2) returns 0. Index 0 is never read,
            // because the walk starts at point 1.
            double are = 0.0;
            if (plotPoints.GetUpperBound(0) < 2)
            {
                return new PfAreaValue(are);
            }
            double xp = plotPoints[1].PosX;
            double yp = plotPoints[1].PosY;
            // rp is the radius stored on the previous point and applies to the segment leaving
            // that point.
            double rp = plotPoints[1].RadiusOfNextSegment;
            for (int i = 2; i <= plotPoints.GetUpperBound(0); i++)
            {
                double x = plotPoints[i].PosX;
                double y = plotPoints[i].PosY;
                // Go from point to point and just sum them up. Arc segment use radius to determine 
                // angular distance covered.
                double dx = x - xp;
                double dy = y - yp;
                double dr = Math.Sqrt(dx*dx + dy*dy);
                // For an arc, the chord dr becomes the arc length 2·rp·asin(dr/(2·rp)); chord 2
                // with radius 2 gives 2·2·π/6 ≈ 2.09. A chord longer than the diameter makes
                // Math.Asin return NaN, and that carries into the result.
                if (rp > 0.000001)
                {
                    double ang = Math.Asin(dr/2.0/rp);
                    are += (ang*rp*2.0);
                }
                else
                {
                    are += dr;
                }
                xp = x;
                yp = y;
                rp = plotPoints[i].RadiusOfNextSegment;
            }
            // Thickness is taken off the summed length: twice the plate thickness when a plate is
            // present, otherwise the web thickness once. The result is a length sum returned as a
            // PfAreaValue, and a short outline can make it negative.
            if (plateThick > 0.000001)
            {
                are -= (plateThick*2.0);
            }
            else
            {
                are -= webThick;
            }
            return new PfAreaValue(are);
        }

        /// <summary>
        ///   This procedure checks the widths of the stiffeners and plate, if they are
        ///   difined as having effective width. The eccentricity of the calculation is not
        ///   with respect to CGs of the individual effective width parts of the the profile,
        ///   it rather is done with respect to CG of the main part. The undesided CG location
        ///   is corrected after the calculative procees.
        /// </summary>
        internal static void CheckEffectiveWidths(StiffenerProfile stiffProf,
            ref PropertiesForInternalUse calcProp)
        {
            // mult mirrors every z position when the geometry is flipped about the horizontal
            // axis.
            double mult = 1.0;
            if (stiffProf.FlipGeometryAboutHorizontalAxis)
            {
                mult = -1.0;
            }

            // The starting centroid comes from the global-axis properties and also becomes the
            // geometry's translation distance, with z mirrored by mult.
            PfLengthValue oldCgY = calcProp.GravityCentreGlobalAxisY;
            PfLengthValue oldCgZ = calcProp.GravityCentreGlobalAxisZ;

            stiffProf.Geometry.TranslationDistance =
                new PlottingPoint(oldCgY.ValueInMeter, oldCgZ.ValueInMeter*mult, 0);

            // The flange block runs only when part of the flange is ineffective. A negative
            // fraction is clamped to 0 and written back into stiffProf.
            if (stiffProf.EffectiveFlangeWidthFraction < 1.0)
            {
                if (stiffProf.EffectiveFlangeWidthFraction < 0.0)
                {
                    stiffProf.EffectiveFlangeWidthFraction = 0.0;
                }

                // flangeWidth is the ineffective width in mm. Example: width 100, corrosion 0,
                // fraction 0.6 gives 40 mm to remove.
                double flangeWidth = (stiffProf.Dimension.FlangeWidthInMillimeter -
                                      stiffProf.CorrosionAdditionWebInMilliMeter)*
                                     (1.0 - stiffProf.EffectiveFlangeWidthFraction);

                double flangeNetThick = stiffProf.Dimension.FlangeThicknessInMillimeter -
                                        stiffProf.CorrosionAdditionFlangeInMilliMeter;
                if (flangeNetThick < 0.0)
                {
                    flangeNetThick = 0.0;
                }
                double widthOffset = stiffProf.EffectiveFlangeWidthOffsetInMillimeter;
                double dist1, dist2;

                if (stiffProf.Category == ProfileCategory.LprofilesCategory)
                {
                    // For L profiles the offset is clamped to plus or minus the effective width.
                    double maxLim =
                        (stiffProf.Dimension.FlangeWidthInMillimeter -
                         stiffProf.CorrosionAdditionWebInMilliMeter)*
                        stiffProf.EffectiveFlangeWidthFraction;
                    // Make calculations simple to just say offset minus or offset plus
                    if (widthOffset < -maxLim)
                    {
                        widthOffset = -maxLim;
                    }
                    if (widthOffset > maxLim)
                    {
                        widthOffset = maxLim;
                    }
                }

                // For non-L profiles with the offset inside half the removed width, the strip
                // splits as half±offset; offset 10 on 40 mm gives dist1 = 30 and dist2 = 10. L
                // profiles put the full width on both sides. Otherwise the whole width goes to one
                // side, chosen by the sign of the offset.
                if (Math.Abs(widthOffset) < flangeWidth/2.0 &&
                    stiffProf.Category != ProfileCategory.LprofilesCategory)
                {
                    dist1 = flangeWidth/2.0 + widthOffset;
                    dist2 = flangeWidth/2.0 - widthOffset;
                }
                else if (stiffProf.Category == ProfileCategory.LprofilesCategory)
                {
                    dist1 = flangeWidth;
                    dist2 = flangeWidth;
                }
                else if (widthOffset < 0.0)
                {
                    dist2 = flangeWidth;
                    dist1 = 0.0;
                }
                else
                {
                    dist2 = 0.0;
                    dist1 = flangeWidth;
                }

                double wid1, wid2;
                MainCalculations.GetLeftAndRightFlangeWidth(
                    stiffProf, out wid1,
                    out wid2);
                // After converting mm to m, each strip is capped at the side width from
                // MainCalculations.GetLeftAndRightFlangeWidth.
                double dist11 = dist1/1000.0;
                double dist22 = dist2/1000.0;
                if (dist11 > wid1)
                {
                    dist11 = wid1;
                }
                if (dist22 > wid2)
                {
                    dist22 = wid2;
                }

                PfLengthValue subArea1 = new PfLengthValue(dist11);
                PfLengthValue subArea2 = new PfLengthValue(dist22);

                PfLengthValue subThick = new PfLengthValue(flangeNetThick/1000.0);

                // Strip centres sit at the outer flange edges, −wid1 + dist11/2 and wid2 −
                // dist22/2. T profiles push both outward by half the web thickness, and L profiles
                // shift one strip by the offset.
                PfLengthValue oldCgY1 = new PfLengthValue(-wid1 + dist11/2.0);
                PfLengthValue oldCgY2 = new PfLengthValue(wid2 - dist22/2.0);
                if (stiffProf.Category == ProfileCategory.TprofilesCategory)
                {
                    oldCgY1 = oldCgY1 - stiffProf.Dimension.WebThicknessInMillimeter/2000.0;
                    oldCgY2 = oldCgY2 + stiffProf.Dimension.WebThicknessInMillimeter/2000.0;
                }
                else if (stiffProf.Category == ProfileCategory.LprofilesCategory)
                {
                    if (widthOffset < 0.0)
                    {
                        oldCgY1 = oldCgY1 + (widthOffset/1000.0);
                    }
                    else
                    {
                        oldCgY2 = oldCgY2 - (widthOffset/1000.0);
                    }
                }

                // Strip z is the profile height less half the net flange thickness and half the
                // corrosion addition, mirrored by mult.
                PfLengthValue subCgZ =
                    new PfLengthValue(
                        mult*(stiffProf.Dimension.ProfileHeightInMillimeter/1000.0 - subThick/2.0 -
                              stiffProf.CorrosionAdditionFlangeLengthValue/2.0));

                PfAreaValue area = calcProp.CrossSectionArea;
                PfInertiaValue ixx = calcProp.Ixx;
                PfInertiaValue iyy = calcProp.Iyy;
                PfInertiaValue izz = calcProp.Izz;
                PfInertiaValue iyz = calcProp.Iyz;

                // Each strip is removed through AddPlateToProfile with IsWeb and isCorner both
                // true, and is skipped when its size is not positive. The results are written back
                // as GravityCentreY/Z, which the plate and web blocks read next.
                if ((double) subArea1*(double) subThick > 0.0)
                {
                    AddPlateToProfile(subArea1, subThick, oldCgY1, subCgZ, ref area,
                        ref oldCgY,
                        ref oldCgZ, ref ixx, ref iyy, ref izz, ref iyz, true, true);
                }
                if ((double) subArea2*(double) subThick > 0.0)
                {
                    AddPlateToProfile(subArea2, subThick, oldCgY2, subCgZ, ref area,
                        ref oldCgY,
                        ref oldCgZ, ref ixx, ref iyy, ref izz, ref iyz, true, true);
                }
                calcProp.CrossSectionArea = area;
                calcProp.GravityCentreY = oldCgY;
                calcProp.GravityCentreZ = oldCgZ;
                calcProp.Ixx = ixx;
                calcProp.Iyy = iyy;
                calcProp.Izz = izz;
                calcProp.Iyz = iyz;
            }

            // In the plate block the offset is clamped to ± half the total width and written back;
            // the fraction itself is not clamped here.
            if (stiffProf.EffectivePlateWidthFraction < 1.0)
            {
                if (stiffProf.EffectivePlateWidthOffsetInMillimeter <
                    -stiffProf.PlateTotalWidthInMillimeter/2.0)
                {
                    stiffProf.EffectivePlateWidthOffsetInMillimeter =
                        -stiffProf.PlateTotalWidthInMillimeter/2.0;
                }
                if (stiffProf.EffectivePlateWidthOffsetInMillimeter >
                    stiffProf.PlateTotalWidthInMillimeter/2.0)
                {
                    stiffProf.EffectivePlateWidthOffsetInMillimeter =
                        stiffProf.PlateTotalWidthInMillimeter/2.0;
                }

                // The plate uses the same split rule. Example: total 600, fraction 0.5 and offset
                // 0 remove 150 mm on each side, centred at ∓225 mm.
                double plateWidth = stiffProf.PlateTotalWidthInMillimeter*
                                    (1.0 - stiffProf.EffectivePlateWidthFraction);
                double plateNetThick = stiffProf.PlateNettoThicknessLengthValue.ValueInMillimeter;
                double widthOffset = stiffProf.EffectivePlateWidthOffsetInMillimeter;
                double dist1, dist2;
                if (Math.Abs(widthOffset) < plateWidth/2.0)
                {
                    dist1 = plateWidth/2.0 + widthOffset;
                    dist2 = plateWidth/2.0 - widthOffset;
                }
                else if (widthOffset < 0.0)
                {
                    dist2 = plateWidth;
                    dist1 = 0.0;
                }
                else
                {
                    dist2 = 0.0;
                    dist1 = plateWidth;
                }

                PfLengthValue subArea1 = new PfLengthValue(dist1/1000.0);
                PfLengthValue subArea2 = new PfLengthValue(dist2/1000.0);

                PfLengthValue subThick = new PfLengthValue(plateNetThick/1000.0);

                PfLengthValue oldCgY1 =
                    new PfLengthValue((-stiffProf.PlateTotalWidthInMillimeter/2.0 +
                                       dist1/2.0)/1000.0);
                PfLengthValue oldCgY2 =
                    new PfLengthValue((stiffProf.PlateTotalWidthInMillimeter/2.0 -
                                       dist2/2.0)/1000.0);

                // The plate strip lies below z = 0 by half the net thickness plus half the
                // corrosion addition, mirrored by mult.
                PfLengthValue subCgZ =
                    new PfLengthValue(
                        mult*(-subThick/2.0 -
                              stiffProf.CorrosionAdditionPlateLengthValue/2.0));

                // Starts from GravityCentreY/Z, which hold the flange block's result when that
                // block ran.
                PfAreaValue area = calcProp.CrossSectionArea;
                oldCgY = calcProp.GravityCentreY;
                oldCgZ = calcProp.GravityCentreZ;
                PfInertiaValue ixx = calcProp.Ixx;
                PfInertiaValue iyy = calcProp.Iyy;
                PfInertiaValue izz = calcProp.Izz;
                PfInertiaValue iyz = calcProp.Iyz;

                if ((double) subArea1*(double) subThick > 0.0)
                {
                    AddPlateToProfile(subArea1, subThick, oldCgY1, subCgZ, ref area,
                        ref oldCgY,
                        ref oldCgZ, ref ixx, ref iyy, ref izz, ref iyz, true, true);
                }
                if ((double) subArea2*(double) subThick > 0.0)
                {
                    AddPlateToProfile(subArea2, subThick, oldCgY2, subCgZ, ref area,
                        ref oldCgY,
                        ref oldCgZ, ref ixx, ref iyy, ref izz, ref iyz, true,
                        true);
                }
                calcProp.CrossSectionArea = area;
                calcProp.GravityCentreY = oldCgY;
                calcProp.GravityCentreZ = oldCgZ;
                calcProp.Ixx = ixx;
                calcProp.Iyy = iyy;
                calcProp.Izz = izz;
                calcProp.Iyz = iyz;
            }

            // The web block clamps a negative fraction to 0. The offset is then limited to ±(H −
            // h)/2 so the removed height stays inside the net web. Example: H 200 mm and fraction
            // 0.75 give h = 50 and offsets limited to ±75 mm.
            if (stiffProf.EffectiveWebHeightFraction < 1.0)
            {
                if (stiffProf.EffectiveWebHeightFraction < 0.0)
                {
                    stiffProf.EffectiveWebHeightFraction = 0.0;
                }
                double webHeight = stiffProf.NetWebHeightInMilliMeter*
                                   (1.0 - stiffProf.EffectiveWebHeightFraction);
                double subThick = stiffProf.NetWebThicknessInMilliMeter;

                double widthOffset = stiffProf.EffectiveWebHeightOffsetInMillimeter;
                if (widthOffset < -stiffProf.NetWebHeightLengthValue.ValueInMillimeter/2.0 + (webHeight)/2.0)
                {
                    widthOffset = -stiffProf.NetWebHeightLengthValue.ValueInMillimeter/2.0+ (webHeight)/2.0;
                }
                if (widthOffset > stiffProf.NetWebHeightLengthValue.ValueInMillimeter/2.0 -(webHeight)/2.0)
                {
                    widthOffset = stiffProf.NetWebHeightLengthValue.ValueInMillimeter/2.0- (webHeight)/2.0;
                }

                PfLengthValue subArea1 = new PfLengthValue(webHeight/1000.0);
                PfLengthValue subThick1 = new PfLengthValue(subThick/1000.0);

                PfLengthValue oldCgY1 = new PfLengthValue(0);
                // The web strip is centred on y = 0 at mid-height of the web plus the offset,
                // mirrored by mult.
                PfLengthValue subCgZ = new PfLengthValue(mult*(stiffProf.NetWebHeightLengthValue/2.0+ widthOffset/1000.0));

                PfAreaValue area = calcProp.CrossSectionArea;
                oldCgY = calcProp.GravityCentreY;
                oldCgZ = calcProp.GravityCentreZ;
                PfInertiaValue ixx = calcProp.Ixx;
                PfInertiaValue iyy = calcProp.Iyy;
                PfInertiaValue izz = calcProp.Izz;
                PfInertiaValue iyz = calcProp.Iyz;

                // Thickness is passed as b and height as t, so b is the strip's horizontal size in
                // AddPlateToProfile's formulas.
                if ((double) subThick1*(double) subArea1 > 0.0)
                {
                    AddPlateToProfile(subThick1, subArea1, oldCgY1, subCgZ, ref area,
                        ref oldCgY,
                        ref oldCgZ, ref ixx, ref iyy, ref izz, ref iyz, true, true);
                }

                // Only this block's results are written back, so the three reductions build on
                // each other in the order flange, plate, web.
                calcProp.CrossSectionArea = area;
                calcProp.GravityCentreY = oldCgY;
                calcProp.GravityCentreZ = oldCgZ;
                calcProp.Ixx = ixx;
                calcProp.Iyy = iyy;
                calcProp.Izz = izz;
                calcProp.Iyz = iyz;
            }
        }
        #endregion
        }
}
