/*
 * Builds a propeller blade mesh as 13 radial sections, each a closed ring of 26 points stored at
 * index R * PointsPerSection + i. GeneratePropellerPoints derives chord, thickness, pitch and
 * offset curves per radius in PropellerData and lets each compute its chordwise sections. It then
 * wraps both blade sides around a cylinder at that radius. GenerateNormals and
 * GeneratePropellerIndex read that same 338-point layout, and their hard-coded 12 and 25 match
 * Divides - 1 and PointsPerSection - 1.
 */
using OBBEBEX.One.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GALDALOR.NMCP.Common.Graphics.Utilities
{
    public static class Model3DHelper
    {
        #region Propeller data

        /// <summary>
        /// Each ring holds the 13 chordwise stations twice, once per blade side, so it needs 2 *
        /// Divides points.
        /// </summary>
        public const int PointsPerSection = 26;
        public const int Divides = 13;

        public static double PropellerPitch = 0.6;

        public static IList<Point3D> GeneratePropellerPoints(double propellerDiameter, double hubDiameter, int bladeCount, PropellerSkew skew, object tag)
        {
            Point3D[] points = new Point3D[PointsPerSection * Divides];

            // Clamped to [0.4, 0.75] and used only in the tip chord width; a diameter of 1000
            // gives 1.62 before clamping (0.75), and 100000 gives -0.04 (0.4).
            double a = Math.Max(0.4, Math.Min(0.75, 0.18 * Math.Log(1e5 / ((0.7853981633974483 * Math.Pow(0.001 * propellerDiameter, 2.0)))) - 0.5));
            // Any skew other than Low or Normal falls to 0.2.
            double offsetRatio = skew == PropellerSkew.Low ? 0.07 : (skew == PropellerSkew.Normal ? 0.35 : 0.2);

            PropellerData[] ssd = new PropellerData[Divides];
            for (int i = 0; i < Divides; i++)
            {
                ssd[i] = new PropellerData();
            }

            // The radius ratio runs from the hub ratio to 1. Indices 11 and 12 are fixed at 0.975
            // and 1.
            ssd[0].rR = hubDiameter / propellerDiameter;
            ssd[11].rR = 0.975D;
            ssd[12].rR = 1D;
            for (int i = 1; i < 11; i++)
            {
                // Steps of (1 - hub ratio) / 11: a hub ratio of 0.2 gives a step of 0.0727, so
                // index 10 reaches 0.927.
                ssd[i].rR = ssd[i - 1].rR + (1D - hubDiameter / propellerDiameter) / 11D;
            }
            for (int i = 0; i < Divides; i++)
            {
                ssd[i].R = ssd[i].rR * propellerDiameter / 2D;
                // Thickness falls linearly with radius: 0.049 * diameter at ratio 0.2, 0.005 *
                // diameter at the tip.
                ssd[i].T = (0.06 - 0.055 * ssd[i].rR) * propellerDiameter;
            }

            double widthAtCenterShaft = Math.PI * hubDiameter / bladeCount * 0.7D;

            double rRatTipChord = ssd[8].rR;
            double widthAtTipChord = rRatTipChord * Math.PI * (propellerDiameter / bladeCount) * (a + 0.4 * Math.Pow(hubDiameter / propellerDiameter, 2.0));
            double widthAtHub = Math.PI * hubDiameter / bladeCount * 0.4;

            // Chord is pinned at three sections (0, 8 and 12); the two loops below fill the rest.
            ssd[0].C = widthAtCenterShaft;
            ssd[8].C = widthAtTipChord;
            ssd[12].C = widthAtHub;

            // With u the position between hub and section 8, the factor -1.3u² + 2.25u is 0 at u =
            // 0 and peaks near 0.97 at u = 0.87. Interior chords therefore stay below the section
            // 8 chord.
            for (int i = 1; i < 8; i++)
            {
                ssd[i].C = widthAtCenterShaft +
                    (widthAtTipChord - widthAtCenterShaft) *
                    (-1.3 * Math.Pow((ssd[i].rR - hubDiameter / propellerDiameter) /
                    (rRatTipChord - hubDiameter / propellerDiameter), 2.0)
                    + 2.25 * ((ssd[i].rR - hubDiameter / propellerDiameter) /
                    (rRatTipChord - hubDiameter / propellerDiameter)));
            }
            // The fourth power keeps sections 9 to 11 close to the section 8 chord and drops
            // toward the tip value only near ratio 1.
            for (int i = 9; i < 12; i++)
            {
                ssd[i].C = widthAtTipChord +
                        (widthAtHub - widthAtTipChord) * Math.Pow((ssd[i].rR - rRatTipChord) /
                        (1D - rRatTipChord), 4.0);
            }
            for (int i = 0; i < 12; i++)
            {
                // Negative values of the cubic clamp to 0, e.g. ratio 0.2 gives -0.0076, so F = 0.
                // Ratio 0.5 gives F = 0.35 * T.
                ssd[i].F = ssd[i].T *
                    Math.Max(0.0, -7.2 * Math.Pow(ssd[i].rR, 3.0) + 10.0 * Math.Pow(ssd[i].rR, 2.0) - 3.0 * ssd[i].rR + 0.25);
            }
            // Section 12 is excluded from the loop above and forced to 0.
            ssd[12].F = 0.0;
            for (int i = 0; i < Divides; i++)
            {
                // At ratio 1 the cubic is 0.85, so P = 0.85 * diameter.
                ssd[i].P = (-1.8 * Math.Pow(ssd[i].rR, 3.0) + 2.0 * Math.Pow(ssd[i].rR, 2.0) - 0.25 * ssd[i].rR + 0.9) * propellerDiameter;

                ssd[i].e = propellerDiameter *
                    (-5.2 * Math.Pow(ssd[i].rR, 3.0) + 5.5 * Math.Pow(ssd[i].rR, 2.0) - 1.4 * ssd[i].rR + 0.1) * offsetRatio;

                // DLE - DTE always equals C, so the two edges span the full chord shifted by e.
                ssd[i].DLE = ssd[i].C / 2.0 + ssd[i].e;
                ssd[i].DTE = -(ssd[i].C - ssd[i].DLE);
            }

            SectionStaticData[] ssdStatic = new SectionStaticData[Divides];
            for (int i = 0; i < Divides; i++)
            {
                ssdStatic[i] = new SectionStaticData();
            }

            // Thirteen chordwise stations, fractions 0 to 1 of the chord, each paired with a Curl
            // and Thickness factor; CalculateSections reads them by the same index.
            ssdStatic[0].c = 0.0; ssdStatic[1].c = 0.05;
            ssdStatic[2].c = 0.1; ssdStatic[3].c = 0.2;
            ssdStatic[4].c = 0.3; ssdStatic[5].c = 0.4;
            ssdStatic[6].c = 0.5; ssdStatic[7].c = 0.6;
            ssdStatic[8].c = 0.7; ssdStatic[9].c = 0.8;
            ssdStatic[10].c = 0.9; ssdStatic[11].c = 0.95;
            ssdStatic[12].c = 1D;

            ssdStatic[0].Curl = 0.0; ssdStatic[1].Curl = 0.2711;
            ssdStatic[2].Curl = 0.4482; ssdStatic[3].Curl = 0.6993;
            ssdStatic[4].Curl = 0.8633; ssdStatic[5].Curl = 0.9614;
            ssdStatic[6].Curl = 1.0; ssdStatic[7].Curl = 0.9785;
            ssdStatic[8].Curl = 0.889; ssdStatic[9].Curl = 0.7026;
            ssdStatic[10].Curl = 0.3687; ssdStatic[11].Curl = 0.1843;
            ssdStatic[12].Curl = 0.0;

            ssdStatic[0].Thickness = 0.0; ssdStatic[1].Thickness = 0.4182;
            ssdStatic[2].Thickness = 0.5762; ssdStatic[3].Thickness = 0.7773;
            ssdStatic[4].Thickness = 0.9028; ssdStatic[5].Thickness = 0.9758;
            ssdStatic[6].Thickness = 1.0; ssdStatic[7].Thickness = 0.9725;
            ssdStatic[8].Thickness = 0.8782; ssdStatic[9].Thickness = 0.6998;
            ssdStatic[10].Thickness = 0.4195; ssdStatic[11].Thickness = 0.2359;
            ssdStatic[12].Thickness = 0.0;

            // Must run before the point loop, which reads each section's T and t.
            for (int i = 0; i < Divides; i++)
            {
                ssd[i].CalculateSections(ssdStatic);
            }

            for (int R = 0; R < Divides; R++)
            {
                // Pitch angle from pitch over circumference at that radius.
                double theta = Math.Atan(ssd[R].P / (propellerDiameter * Math.PI * ssd[R].rR));

                for (int i = 0; i < Divides; i++)
                {
                    var t = ssd[R].Sections[i].t;
                    // Since t = T/2 - Curl * F, this equals Curl * F.
                    double halfTLessT = ssd[R].Sections[i].T / 2.0 - t;

                    // The chordwise distance DLE - c * C is rotated by theta. It then becomes an
                    // arc of radius r = 0.5 * diameter * rR, giving y = r sin(s/r) and z = r
                    // cos(s/r); 2 / (diameter * rR) is 1/r.
                    double _y = (0.5 * propellerDiameter * ssd[R].rR)
                        * Math.Sin(
                        ((ssd[R].DLE - ssdStatic[i].c * ssd[R].C) * Math.Cos(theta) -
                        (-1.0 * ssd[R].Sections[i].T / 2.0 + halfTLessT - ssd[R].F) * Math.Sin(theta)) * 2 / (propellerDiameter * ssd[R].rR));
                    double _z = (0.5 * propellerDiameter * ssd[R].rR)
                        * Math.Cos((((ssd[R].DLE - ssdStatic[i].c * ssd[R].C) * Math.Cos(theta) -
                        (-1.0 * ssd[R].Sections[i].T / 2.0 + halfTLessT - ssd[R].F) * Math.Sin(theta)) * 2 / (propellerDiameter * ssd[R].rR)));
                    double _x = (-(ssd[R].DLE - ssdStatic[i].c * ssd[R].C) * Math.Sin(theta) -
                        (-1.0 * ssd[R].Sections[i].T / 2.0 + halfTLessT - ssd[R].F) * Math.Cos(theta) + ssd[R].Rake);

                    // Added to every point, so the later subtraction of the section 0 mean X
                    // removes it again.
                    _y += 1 * 0.200;

                    // Stored as (y, z, x), so X and Y are the angular components and Z is axial;
                    // this side fills slots 0 to 12.
                    points[R * PointsPerSection + i] = new Point3D(_y, _z, _x);

                    // The other side uses +T/2 instead of -T/2, so the two sides sit T apart
                    // before wrapping.
                    _y = (0.5 * propellerDiameter * ssd[R].rR)
                        * Math.Sin(
                        ((ssd[R].DLE - ssdStatic[i].c * ssd[R].C) * Math.Cos(theta) -
                        (1.0 * ssd[R].Sections[i].T / 2.0 + halfTLessT - ssd[R].F) * Math.Sin(theta)) * 2 / (propellerDiameter * ssd[R].rR));
                    _z = (0.5 * propellerDiameter * ssd[R].rR) * Math.Cos(
                        (((ssd[R].DLE - ssdStatic[i].c * ssd[R].C) * Math.Cos(theta) -
                        (1.0 * ssd[R].Sections[i].T / 2.0 + halfTLessT - ssd[R].F) * Math.Sin(theta)) * 2 / (propellerDiameter * ssd[R].rR)));
                    _x = (-(ssd[R].DLE - ssdStatic[i].c * ssd[R].C) * Math.Sin(theta) -
                        (1.0 * ssd[R].Sections[i].T / 2.0 + halfTLessT - ssd[R].F) * Math.Cos(theta) + ssd[R].Rake);

                    _y += 1 * 0.200;

                    // Stored in reverse, so i = 0 lands in slot 25 and i = 12 in slot 13, making
                    // each ring run continuously around the section.
                    points[R * PointsPerSection + (PointsPerSection - 1) - i] = new Point3D(_y, _z, _x);
                }
            }

            // The mean is taken over section 0 only, the first 26 points.
            double averageX = 0, averageY = 0, averageZ = 0;
            for (int i = 0; i < PointsPerSection; i++)
            {
                averageX += points[i].X;
                averageY += points[i].Y;
                averageZ += points[i].Z;
            }

            averageX = averageX / PointsPerSection;
            averageY = averageY / PointsPerSection;
            averageZ = averageZ / PointsPerSection;

            for (int R = 0; R < Divides; R++)
            {
                for (int i = 0; i < PointsPerSection; i++)
                {
                    // Every section is shifted in X and Z by that mean; Y is left as computed.
                    points[R * PointsPerSection + i] =
                        new Point3D(points[R * PointsPerSection + i].X - averageX, points[R * PointsPerSection + i].Y, points[R * PointsPerSection + i].Z - averageZ);
                }
            }

            // Section 0 is then pulled onto a sphere of hub radius around the origin by
            // normalizing and scaling each point.
            for (int i = 0; i < PointsPerSection; i++)
            {
                Vector3D norm = new Vector3D(points[i].X, points[i].Y, points[i].Z);
                norm = norm.Normalized();
                norm *= (float)hubDiameter / 2.0f;
                points[i] = new Point3D(norm.X, norm.Y, norm.Z);
            }

            return points;
        }

        /// <summary>
        /// Expects points in the 338-point layout. Neighbours along the radius come from the
        /// adjacent sections, with the origin used beyond the first and last section. Neighbours
        /// around the ring come from the adjacent slots.
        /// </summary>
        public static IList<Vector3D> GenerateNormals(IList<Point3D> points)
        {
            Point3D _originPoint = new Point3D(0D, 0D, 0D);

            Vector3D[] normals = new Vector3D[PointsPerSection * Divides];
            for (int R = 0; R < Divides; R++)
            {
                for (int i = 0; i < PointsPerSection; i++)
                {
                    Point3D a = (R == 0) ? _originPoint : points[(R - 1) * PointsPerSection + i];
                    Point3D b = (R == 12) ? _originPoint : points[(R + 1) * PointsPerSection + i];

                    // Wraps around the ring: i = 25 pairs with slot 0, i = 0 with slot 25.
                    var f = i + 1;
                    var r = i - 1;
                    if (f == PointsPerSection)
                    {
                        f = 0;
                    }
                    if (r == -1)
                    {
                        r = PointsPerSection - 1;
                    }

                    Point3D c = points[R * PointsPerSection + f];
                    Point3D d = points[R * PointsPerSection + r];

                    // The cross product of the radial and ring tangents gives the normal, scaled
                    // to length 0.5.
                    Vector3D normal = Vector3D.CrossProduct(a - b, c - d);
                    normal = normal.Normalized();
                    normal *= 0.5;
                    normals[R * PointsPerSection + i] = normal;
                }
            }

            return normals;
        }

        public static int[] GeneratePropellerIndex()
        {
            int[] index = new int[2100];

            int cIndex = 0;
            // Each of sections 0 to 11 gets 25 quads of two triangles to the next ring; R = 0, J =
            // 0 gives (26,0,1) and (27,26,1).
            for (int R = 0; R < 12; R++)
            {
                for (int J = 0; J < 25; J++)
                {
                    index[cIndex++] = (ushort)(R * PointsPerSection + J + PointsPerSection);
                    index[cIndex++] = (ushort)(R * PointsPerSection + J);
                    index[cIndex++] = (ushort)(R * PointsPerSection + J + 1);
                    index[cIndex++] = (ushort)(R * PointsPerSection + J + (PointsPerSection + 1));
                    index[cIndex++] = (ushort)(R * PointsPerSection + J + PointsPerSection);
                    index[cIndex++] = (ushort)(R * PointsPerSection + J + 1);
                }

                // Closes the seam between slot 25 and slot 0; R = 0 gives (0,26,25) and
                // (25,26,51).
                index[cIndex++] = (ushort)(R * PointsPerSection);
                index[cIndex++] = (ushort)((R + 1) * PointsPerSection);
                index[cIndex++] = (ushort)((R + 1) * PointsPerSection - 1);
                index[cIndex++] = (ushort)((R + 1) * PointsPerSection - 1);
                index[cIndex++] = (ushort)((R + 1) * PointsPerSection);
                index[cIndex++] = (ushort)((R + 2) * PointsPerSection - 1);
            }

            // Fills the last ring, section 12, by pairing slots R and R+1 on one side with slots
            // 24-R and 25-R on the other; R = 0 gives (312,313,336) and (312,336,337).
            for (int R = 0; R < Divides; R++)
            {
                int a = 12 * PointsPerSection + R; // Point on L.E
                int b = a + 1; // Point on elevation of the shaft
                int c = b + (PointsPerSection - 3) - R * 2; // Point on T.E
                int d = c + 1; // Point on T.E

                index[cIndex++] = (ushort)a;
                index[cIndex++] = (ushort)b;
                index[cIndex++] = (ushort)c;

                index[cIndex++] = (ushort)a;
                index[cIndex++] = (ushort)c;
                index[cIndex++] = (ushort)d;
            }

            return index;
        }

        #endregion
    }
}
