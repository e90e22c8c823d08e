/*
 * Derives a GBEAMG property set for a GCHAN section, a channel of height HZ with two flanges of
 * width BY and thickness TZ and a web of thickness TY. The profile's K value, compared with
 * exactly 1, sets the sign of the shear-centre offset. Separate torsion and offset formulas are
 * used when TZ equals TY exactly.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections.GbeamgCalculators
{
    using System;

    using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;

    public class GchanGbeamgCalculator : IGbeamgCalculator
    {
        private GCHAN profile;

        public GchanGbeamgCalculator(GCHAN profile)
        {
            this.profile = profile;
        }

        public GBEAMG CalculateGbeamg()
        {
            // From the GCHAN from Sesam
            int geono = profile.GEONO;
            double hz = profile.HZ;
            double by = profile.BY;
            double ty = profile.TY;
            double tz = profile.TZ;
            double sfy = profile.SFY;
            double sfz = profile.SFZ;
            double ls = profile.K;
            // Only an exact 1 makes isSignZ true; any other K, such as 0 or 0.999, gives the
            // negated offset.
            bool isSignZ = (ls == 1);

            // Calculations;
            double hiz = hz - (2 * tz);
            // With hz = 10, by = 5 and ty = tz = 1: hiz = 8, areaSum = 18, and shcy = (50 + 8)/36
            // ≈ 1.61, measured from the side where the web lies.
            double areaSum = (2 * by * tz) + (hiz * ty);
            double shcy = ((2 * tz * Math.Pow(by, 2)) + hiz * Math.Pow(ty, 2)) / (2 * areaSum);

            double y33Sfy;
            double sfya33;
            // Equal thicknesses use the first formula. For the example, y33Sfy = (10 + 8 − 2.6)/3
            // ≈ 5.13, and sfya33 equals it because ty = 1.
            if (tz == ty)
            {
                y33Sfy = Math.Pow(ty, 3) * (2 * by + hiz - 2.6 * ty) / 3;
                sfya33 = y33Sfy / ty;
            }
            else
            {
                y33Sfy = 1.12 * (2 * by * Math.Pow(tz, 3) + hiz * Math.Pow(ty, 3)) / 3;
                sfya33 = y33Sfy / Math.Max(tz, ty);
            }

            double iz = (ty * Math.Pow(hiz, 3) / 12) + 2 * ((by * Math.Pow(tz, 3) / 12) + (by * tz * Math.Pow(((hiz + tz) / 2), 2)));
            double iy = 2 * ((tz * Math.Pow(by, 3) / 12) + (tz * by * Math.Pow((by / 2) - shcy, 2)))
                        + ((hiz * Math.Pow(ty, 3) / 12) + (hiz * ty * Math.Pow((shcy - (ty / 2)), 2)));
            double ixy = 0;
            double wz = 2 * iz / hz;
            // Takes the smaller modulus, so the side farther from shcy governs.
            double wy = Math.Min(iy / (by - shcy), iy / shcy);
            double ay = tz * Math.Pow((by - shcy), 2);
            double az = by * tz * (tz + hiz) / 2 + ty * Math.Pow(hiz, 2) / 8;

            double sfyaz = iy / ay * (2 * tz) * sfy;
            double sfzay = iz / az * ty * sfz;

            double caYp;
            // The formula is chosen by exact equality of tz and ty, so values that differ only by
            // rounding take the second formula.
            if (tz == ty)
            {
                caYp = Math.Pow(by - (ty / 2), 2) * Math.Pow(hz - tz, 2) * tz / (iz * Math.Pow(2, 2));
            }
            else
            {
                caYp = (Math.Pow(by - (ty / 2), 2) * tz) / (2 * (by - ty / 2) * tz + (hz - tz) * ty / 3);
            }

            double sfyc;
            if (isSignZ)
            {
                sfyc = shcy - (ty / 2) + caYp;
            }
            else
            {
                sfyc = (-(shcy - (ty / 2) + caYp));
            }

            double ws = 0;

            // The argument order puts y33Sfy in IX, iz in IY, iy in IZ and sfya33 in WXMIN. wz and
            // wy go to WYMIN and WZMIN, sfyaz and sfzay to SHARY and SHARZ, sfyc to SHCENY and ws
            // (0) to SHCENZ. az goes to SY and ay to SZ.
            GBEAMG pro = new GBEAMG(geono, areaSum, y33Sfy, iz, iy, ixy, sfya33, wz, wy, sfyaz, sfzay, sfyc, ws, az, ay);

            return pro;
        }
    }
}
