/*
 * Derives a GBEAMG property set for a GBARM section, a trapezoid of height HZ with bottom width BB
 * and top width BT, using closed-form expressions, and scales the shear terms by SFY and SFZ. The
 * profile is read only when CalculateGbeamg runs, and each call builds a new GBEAMG.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections.GbeamgCalculators
{
    using System;

    public class GbarmGbeamgCalculator : IGbeamgCalculator
    {
        private GBARM profile;

        public GbarmGbeamgCalculator(GBARM profile)
        {
            this.profile = profile;
        }

        public GBEAMG CalculateGbeamg()
        {
            // From the GBARM from Sesam
            int geono = profile.GEONO;
            double hz = profile.HZ;
            double bb = profile.BB;
            double bt = profile.BT;
            double sfy = profile.SFY;
            double sfz = profile.SFZ;

            // Calculations
            double flangeTaper = (bt - bb) / 2;
            // With bt = bb, flangeTaper is 0 and webgravityCenter is hz/2. For example, hz = 2 and
            // bb = bt = 1 give webgravityCenter 1, bottomFlanceHeight 1, shearYCenter 0.5,
            // webSharearea 1 and area 2. If bb + bt or hz is 0, the divisions give NaN or infinity
            // instead of throwing.
            double webgravityCenter = hz * (bb + 4 * flangeTaper / 3) / (bb + bt);
            double bottomFlanceHeight = hz - webgravityCenter;
            double shearYCenter = bt / 2 - flangeTaper * bottomFlanceHeight / hz;
            double webSharearea = 2 * shearYCenter * Math.Pow(hz, 2) / (Math.Pow(hz, 2) + Math.Pow(flangeTaper, 2));
            double area = (bb + bt) * hz / 2;
            // For that 2 by 1 rectangle only the first term is nonzero, giving I33 = 8/12 ≈ 0.667.
            double I33 = (bb * Math.Pow(hz, 3) / 12)
                         + (hz * bb * Math.Pow((hz / 2) - webgravityCenter, 2))
                         + (2 * flangeTaper * Math.Pow(hz, 3) / 36)
                         + (flangeTaper * hz * Math.Pow(((2 * hz / 3) - webgravityCenter), 2));
            double W33 = I33 / Math.Max(webgravityCenter, bottomFlanceHeight);
            double I22 = (hz * Math.Pow(bb, 3) / 12)
                         + (hz * Math.Pow(flangeTaper, 3) / 18)
                         + (flangeTaper * hz * Math.Pow((bb / 2) + (flangeTaper / 3), 2));
            double W22 = I22 * 2 / Math.Max(bt, bb);
            double shearMomentZ = (bb * Math.Pow(webgravityCenter, 2) / 2) + ((shearYCenter - (bb / 2)) * Math.Pow(webgravityCenter, 2) / 3);
            double shearMomentY = hz * ((Math.Pow(bb, 2) / 8) + flangeTaper * ((bb / 4) + flangeTaper / 6));

            double SF22 = I22 * hz * sfy / shearMomentY;
            double SF33 = I33 * 2 * shearYCenter * sfz / shearMomentZ;

            double R;
            double S;
            double X;
            double Y;
            double TC;
            double K;
            double psiep;
            // hz is compared with webSharearea exactly, and the larger is divided by the smaller
            // to form TC or R, so the series always gets a ratio of at least 1. The rectangle has
            // hz = 2 > 1 and takes the last branch with R = 2, giving TC ≈ 0.229, X ≈ 0.458 and Y
            // ≈ 0.49.
            if (hz == webSharearea)
            {
                R = 0.141;
                S = 0.208;
                X = R * Math.Pow(hz, 4);
                Y = S * Math.Pow(hz, 3);
            }
            else if (hz < webSharearea)
            {
                TC = webSharearea / hz;
                psiep = (1 - 0.63 / TC + 0.052 / Math.Pow(TC, 5)) / 3;
                K = psiep / (1 - 0.63 / (1 + Math.Pow(TC, 3)));

                X = psiep * webSharearea * Math.Pow(hz, 3);
                Y = K * webSharearea * Math.Pow(hz, 2);
            }
            else
            {
                R = hz / webSharearea;
                TC = (1 - 0.63 / R + 0.052 / Math.Pow(R, 5)) / 3;
                K = TC / (1 - 0.63 / (1 + Math.Pow(R, 3)));

                X = TC * hz * Math.Pow(webSharearea, 3);
                Y = K * hz * Math.Pow(webSharearea, 2);
            }

            // With bt = bb the first term is 0 and SCENY = hz/2 − webgravityCenter, which is 0 for
            // the rectangle.
            double SCENY = 0.354 * hz * (bt - bb) / (bt + bb) + hz / 2 - webgravityCenter;

            // The argument order puts X in IX, I33 in IY, I22 in IZ and Y in WXMIN. W33 and W22 go
            // to WYMIN and WZMIN, SF22 and SF33 to SHARY and SHARZ, and SCENY to SHCENZ.
            // shearMomentZ and shearMomentY go to SY and SZ, while IYZ and SHCENY are 0.
            GBEAMG pro = new GBEAMG(geono, area, X, I33, I22, 0.0, Y, W33, W22, SF22, SF33, 0.0, SCENY, shearMomentZ, shearMomentY);

            return pro;
        }
    }
}
