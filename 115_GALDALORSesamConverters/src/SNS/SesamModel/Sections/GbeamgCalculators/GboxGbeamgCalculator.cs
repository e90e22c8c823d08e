/*
 * Derives a GBEAMG property set for a GBOX section, a closed box of height HZ and width BY with
 * two webs of thickness TY and plates of thickness TB and TT, measuring heights from the bottom.
 * The plate and web areas and centroids give the neutral axis. Bending terms, section moduli,
 * shear terms scaled by SFY and SFZ, and a closed-cell torsion value are built from it.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections.GbeamgCalculators
{
    using System;

    public class GboxGbeamgCalculator : IGbeamgCalculator
    {
        private GBOX profile;

        public GboxGbeamgCalculator(GBOX profile)
        {
            this.profile = profile;
        }

        public GBEAMG CalculateGbeamg()
        {
            // From the GBOX from Sesam
            int geono = profile.GEONO;
            double hz = profile.HZ;
            double by = profile.BY;
            double ty = profile.TY;
            double tt = profile.TT;
            double tb = profile.TB;
            double sfy = profile.SFY;
            double sfz = profile.SFZ;

            // ttGravCentreDist, at tb/2, pairs with ttAreaSum = by·tb, and tyGravCentreDist, at hz
            // − tt/2, pairs with tbAreaSum = by·tt, so each plate's area and centroid use the same
            // thickness.
            double ttGravCentreDist = tb / 2;
            double tbGravCentreDist = ((hz + tb - tt) / 2);
            double tyGravCentreDist = (hz - (tt / 2));
            double hzDist = (hz - (tb + tt));

            double ttAreaSum = by * tb;
            double tbAreaSum = by * tt;
            double tyAreaSum = ty * hzDist;

            double totAreaSum = ttAreaSum + tbAreaSum + 2 * tyAreaSum;

            // Returns Y direction centre of gravity distance from bottom of the girder
            double y33Gravitycentre = (ttAreaSum * ttGravCentreDist
                                       + tbAreaSum * tyGravCentreDist
                                       + 2 * tyAreaSum * tbGravCentreDist)
                                      / totAreaSum;

            // These are the centre-line height and width of the cell. With hz = 10, by = 5 and all
            // thicknesses 1, the areas are 5, 5 and 8, totAreaSum is 26, y33Gravitycentre is
            // 130/26 = 5, caHe is 9 and caWi is 4.
            double caHe = hz - (tb + tt) / 2;
            double caWi = by - ty;

            // For that example, caIz = 4·(9·4)² / (4 + 4 + 18) = 5184/26 ≈ 199.4.
            double caIz = 4 * Math.Pow((caHe * caWi), 2) / ((caWi / tb) + caWi / tt + 2 * caHe / ty);

            double iz = (by * (Math.Pow(tb, 3) + Math.Pow(tt, 3)) + 2 * ty * Math.Pow(hzDist, 3)) / 12
                        + (ttAreaSum * Math.Pow(y33Gravitycentre - ttGravCentreDist, 2))
                        + (tbAreaSum
                           * Math.Pow(tyGravCentreDist - y33Gravitycentre, 2))
                        + (2 * tyAreaSum * Math.Pow((tbGravCentreDist - y33Gravitycentre), 2));

            double iy = ((tb + tt) * Math.Pow(by, 3) + 2 * hzDist * Math.Pow(ty, 3)) / 12
                        + tyAreaSum * (Math.Pow(caWi, 2)) / 2;
            double ixy = 0;
            double caJ = caIz * (caWi + caHe) / (caHe * caWi);
            // Takes the smaller of the two moduli, so the fibre farther from the neutral axis
            // governs.
            double wz = Math.Min(iz / (hz - y33Gravitycentre), iz / y33Gravitycentre);
            double wy = 2 * iy / by;

            // Shear area
            double ay = (ttAreaSum * (y33Gravitycentre - ttGravCentreDist)
                         + Math.Pow(y33Gravitycentre - tb, 2) * ty);
            double az = (tt + tb) * Math.Pow(by, 2) / 8 + tyAreaSum * caWi / 2;

            double sy = iy / az * (tb + tt) * sfy;
            double sz = iz / ay * 2 * ty * sfz;
            double yp = 0;

            double sfy_c = tyGravCentreDist - y33Gravitycentre - tb * caHe / (tb + tt);
            // The argument order puts caIz in IX, iz in IY, iy in IZ and caJ in WXMIN. wz and wy
            // go to WYMIN and WZMIN, and sy and sz to SHARY and SHARZ. yp (0) goes to SHCENY,
            // sfy_c to SHCENZ, and ay and az to SY and SZ.
            GBEAMG pro = new GBEAMG(geono, totAreaSum, caIz, iz, iy, ixy, caJ, wz, wy, sy, sz, yp, sfy_c, ay, az);

            return pro;
        }
    }
}
