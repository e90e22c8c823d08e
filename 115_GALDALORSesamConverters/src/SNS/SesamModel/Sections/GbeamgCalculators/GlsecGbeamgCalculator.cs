/*
 * Derives a GBEAMG property set for a GLSEC section, an angle whose web of thickness TY rises to
 * HZ from a flange of width BY and thickness TZ. The fillet radius is fixed at 0, so every r term
 * drops out. The thicker leg selects the inputs to the torsion formula, and K above 0.5 flips the
 * signs of sfyaz and sfyc.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections.GbeamgCalculators
{
    using System;

    using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;
    public class GlsecGbeamgCalculator : IGbeamgCalculator
    {
        private GLSEC profile;

        public GlsecGbeamgCalculator(GLSEC profile)
        {
            this.profile = profile;
        }

        public GBEAMG CalculateGbeamg()
        {
            // From the GLSEC from Sesam
            int geono = profile.GEONO;
            double hz = profile.HZ;
            double by = profile.BY;
            double ty = profile.TY;
            double tz = profile.TZ;
            double sfy = profile.SFY;
            double sfz = profile.SFZ;
            double ls = profile.K;
            // K counts as set when it is above 0.5, so a stored 1 or 0 decides the sign.
            bool isSignZ = ls > 0.5;

            // From the MCScanU.c from Sesam
            double r = 0.0;  // Fillet radius (not used now)
            double hw = hz - tz; // Web height
            double cg1 = tz / 2; // Distance from bottom to gravity center of flange
            double cg2 = tz + hw / 2; // Distance from bottom to gravity center of web
            // arfi is atan(1) = π/4, but with r = 0 the term (1 − arfi)·r² adds nothing.
            double arfi = Math.Atan(1); // Fillet area factor

            // With hz = 10, by = 5 and ty = tz = 1: hw = 9, aarea = 14, alfa = 34/28 ≈ 1.21 and cs
            // = 52/14 ≈ 3.71.
            double aarea = ty * hw + by * tz + (1 - arfi) * r * r;
            double alfa = (hw * Math.Pow(ty, 2) + tz * Math.Pow(by, 2)) / (2 * aarea);
            double cs = (hw * cg2 * ty + tz * by * cg1) / aarea;

            // With r = 0 this reduces to 2(ty + tz − √(2·ty·tz)), about 1.17 for the example.
            double shcq = 6 * r + 2 * (ty + tz - Math.Sqrt(4 * r * (2 * r + ty + tz) + 2 * ty * tz));
            double hb = hw + tz - cs;
            double hua = hw - hb;
            double hal = alfa - ty;
            double hse = by - alfa;

            double cs1 = hal + 0.5 * ty;
            double cs2 = cs - cg1;

            double d, e, f;
            double shcb = 0;
            // The thicker leg becomes d. On a tie, as in the example, the else branch sets d = ty,
            // e = tz, f = hz and shcb = by − ty. If shcb is 0, the e/shcb division makes iy
            // non-finite.
            if (tz > ty)
            {
                d = tz;
                e = ty;
                f = by;
                shcb = hw;
            }
            else
            {
                d = ty;
                e = tz;
                f = hz;
                shcb = by - ty;
            }

            // With r = 0, K reduces to 0.07·e/d, which is 0.07 for equal legs.
            double K = e * (0.07 + 0.076 * r / d) / d;
            double iy = Math.Pow(d, 3) * (f - 0.63 * d * (1d - Math.Pow(d / f, 4) / 12)) / 3 + Math.Pow(e, 3) * (shcb - 0.315 * e * (1d - Math.Pow(e / shcb, 4) / 192)) / 3 + K * Math.Pow(shcq, 4);
            double iz = (ty * Math.Pow(hw, 3) + by * Math.Pow(tz, 3)) / 12 + (hw * ty * Math.Pow((cg2 - cs), 2)) + (by * tz * Math.Pow((cs - cg1), 2));
            double ixy = (hw * Math.Pow(ty, 3) + tz * Math.Pow(by, 3)) / 12 + hw * ty * Math.Pow(cs1, 2) + tz * by * Math.Pow((by / 2) - alfa, 2);

            double sfyaz = cs2 * tz / 2 * (Math.Pow(alfa, 2) - Math.Pow(hse, 2)) - cs1 * ty / 2 * (Math.Pow(hb, 2) - Math.Pow(hua, 2));
            double awy = iy / shcq;
            double awz = (iz / Math.Max(cs, hz - cs));
            double wz = ixy / Math.Max(alfa, hse);

            double sly = Math.Pow(hb, 2) * ty / 2;
            double slz = Math.Pow(hse, 2) * tz / 2;
            double sy = ixy * tz / slz * sfy;
            double sz = iz * ty / sly * sfz;

            double sfyc;
            // When isSignZ is true, sfyaz is negated and sfyc is +cs1; otherwise sfyaz keeps its
            // sign and sfyc is −cs1.
            if (isSignZ)
            {
                sfyaz = -sfyaz;
                sfyc = cs1;
            }
            else
            {
                sfyc = -cs1;
            }

            double shcy = -cs2;

            // The argument order puts iy in IX, iz in IY, ixy in IZ and sfyaz in IYZ. awy, awz and
            // wz go to WXMIN, WYMIN and WZMIN, and sy and sz to SHARY and SHARZ. sfyc goes to
            // SHCENY, shcy to SHCENZ, and sly and slz to SY and SZ.
            GBEAMG pro = new GBEAMG(geono, aarea, iy, iz, ixy, sfyaz, awy, awz, wz, sy, sz, sfyc, shcy, sly, slz);

            return pro;
        }
    }

}
