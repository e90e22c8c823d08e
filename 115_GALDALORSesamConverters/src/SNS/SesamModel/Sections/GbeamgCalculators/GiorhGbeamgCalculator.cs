namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections.GbeamgCalculators
{
    using System;

    using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;

    public class GiorhGbeamgCalculator : IGbeamgCalculator
    {
        private GIORH profile;

        public GiorhGbeamgCalculator(GIORH profile)
        {
            this.profile = profile;
        }

        public GBEAMG CalculateGbeamg()
        {
            int geono = profile.GEONO;
            double hz = profile.HZ;
            double bt = profile.BT;
            double tt = profile.TT;
            double ty = profile.TY;
            double bb = profile.BB;
            double tb = profile.TB;
            double sfy = profile.SFY;
            double sfz = profile.SFZ;

            // cg1 is the web height, and cg2, cg3 and cg4 are the centroid heights of the top
            // flange, web and bottom flange. With hz = 10, flanges 5 wide and all thicknesses 1,
            // these are 8, 9.5, 5 and 0.5, aarea is 18, and cs1 is 90/18 = 5.
            double cg1 = hz - tt - tb;
            double cg2 = tb + cg1 + tt / 2;
            double cg3 = tb + cg1 / 2;
            double cg4 = tb / 2;
            double aarea = (ty * cg1) + (bt * tt) + (bb * tb);

            // Returns Y direction centre of gravity distance from bottom of the girder
            double cs1 = (bt * tt * cg2 + cg1 * ty * cg3 + bb * tb * cg4) / aarea;
            // iz, iz1 and iz2 are each one plate's own term plus its area times its squared offset
            // from cs1; they are summed into izSum below.
            double iz = (bt * (Math.Pow(tt, 3) / 12)) + bt * tt * Math.Pow((hz - (tt / 2) - cs1), 2);
            double iz1 = ty * (Math.Pow(cg1, 3) / 12) + ty * cg1 * Math.Pow((cg1 / 2 + tb - cs1), 2);
            double iz2 = bb * (Math.Pow(tb, 3) / 12) + bb * tb * Math.Pow((tb / 2) - cs1, 2);

            double similarhtb;
            double sfya33;

            // For the example all thicknesses are 1, so similarhtb = (8 + 5 + 5 − 1.2)/3 = 5.6 and
            // sfya33 = 5.6.
            if ((tt == ty) && (tt == tb))
            {
                similarhtb = Math.Pow(tt, 3) * (cg1 + bt + bb - 1.2 * tt) / 3;
                sfya33 = similarhtb / tt;
            }
            else
            {
                similarhtb = 1.3 * (bt * Math.Pow(tt, 3) + cg1 * Math.Pow(ty, 3) + bb * Math.Pow(tb, 3)) / 3;
                sfya33 = similarhtb / Math.Max(Math.Max(tt, ty), tb);
            }

            double izSum = iz + iz1 + iz2;
            double amz = (tb * Math.Pow(bb, 3) + cg1 * Math.Pow(ty, 3) + tt * Math.Pow(bt, 3)) / 12;

            const double aiy = 0;
            // Takes the smaller modulus, so the fibre farther from cs1 governs.
            double awy = Math.Min((izSum / (hz - cs1)), (izSum / cs1));
            double awz = amz * 2 / Math.Max(bb, bt);
            double SHARY = (bb * tb * (cs1 - (tb / 2)) + Math.Pow((cs1 - tb), 2) * ty / 2 + bt * tt * (cg2 - cs1) + Math.Pow((cg1 - cs1 + tb), 2) * ty / 2) / 2;
            double SHARZ = (tt * Math.Pow(bt, 2) + tb * Math.Pow(bb, 2) + cg1 * Math.Pow(ty, 2)) / 8;
            double sfya = amz / SHARZ * (tt + tb) * sfy;
            double sfza = izSum * ty / SHARY * sfz;
            const double sfyaz = 0;

            double sfyc = ((hz - tt / 2) * tt * Math.Pow(bt, 3) + Math.Pow(tb, 2) * Math.Pow(bb, 3) / 2) /
                          (tt * Math.Pow(bt, 3) + tb * Math.Pow(bb, 3)) - cs1;

            // The argument order puts similarhtb in IX, izSum in IY, amz in IZ and aiy (0) in IYZ.
            // sfya33 goes to WXMIN, awy and awz to WYMIN and WZMIN, and sfya and sfza to SHARY and
            // SHARZ. sfyaz (0) goes to SHCENY and sfyc to SHCENZ, while the locals named SHARY and
            // SHARZ go to SY and SZ.
            GBEAMG pro = new GBEAMG(geono, aarea, similarhtb, izSum, amz, aiy, sfya33, awy, awz, sfya, sfza, sfyaz, sfyc, SHARY, SHARZ);

            return pro;
        }
    }
}
