/*
 * Computes GBEAMG properties for a GPIPE from its outer diameter DY and wall thickness T alone. It
 * holds the profile passed at construction and reads it afresh on each CalculateGbeamg call.
 */
using System;

namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections.GbeamgCalculators
{
    public class GpipeGbeamgCalculator : IGbeamgCalculator
    {
        private GPIPE profile;

        public GpipeGbeamgCalculator(GPIPE profile)
        {
            this.profile = profile;
        }

        public GBEAMG CalculateGbeamg()
        {
            int geono = profile.GEONO;
            double ay = profile.DY;
            double t = profile.T;
            double sfry = profile.SFY;
            double sfrz = profile.SFZ;
            double ax = ay - 2 * t;
            double Pi = Math.PI;
            // Annular area. With DY 1.0 and T 0.1, ax is 0.8 and the area is pi times 0.1 times
            // 0.9, about 0.283.
            double ArealOpprinnelig = Pi * t * (ay - t);
            // This is pi(DY^4 - ax^4)/32. The next value is half of it and is reused for
            // Treghet3oppInput, Wz and Wt.
            double Treghet2oprinnelig = Pi * (Math.Pow(ay, 4) - Math.Pow(ay - 2 * t, 4)) / 32;
            double Torsjon2Original = Treghet2oprinnelig / 2;
            double Treghet3oppInput = Torsjon2Original;
            double Fiberavstand = 0;
            double Wy = 2 * Treghet2oprinnelig / ay;
            double Wz = 2 * Torsjon2Original / ay;
            double Wt = 2 * Treghet3oppInput / ay;
            // Iy and Iz both take (DY^3 - ax^3)/12, which divides into Aiy and Aiz. Fiberavstand,
            // Tk and Nip are passed as 0.
            double Treghetmomset1oprinnelig = (Math.Pow(ay, 3) - Math.Pow(ax, 3)) / 12;
            double Iy = Treghetmomset1oprinnelig;
            double Aiy = 2 * Treghet3oppInput * t / Iy * sfry;
            double Iz = Treghetmomset1oprinnelig;
            double Aiz = 2 * Treghet3oppInput * t / Iz * sfrz;
            double Tk = 0;
            double Nip = 0;
            return new GBEAMG(geono, ArealOpprinnelig, Treghet2oprinnelig, Torsjon2Original,
                Treghet3oppInput, Fiberavstand, Wy, Wz,
                Wt, Aiy, Aiz, Tk, Nip,
                Iy, Iz);
        }
    }
}
