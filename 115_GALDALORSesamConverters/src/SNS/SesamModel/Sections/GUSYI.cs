/*
 * Record with no constructor, so every numeric field, SFY and SFZ included, starts at 0. It
 * implements only ISectionProfile and offers no GBEAMG calculator.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections
{
    public class GUSYI : ISectionProfile
    {
        public int GEONO { get; set; }
        public double HZ;
        public double TY;
        public double BT;
        public double B1;
        public double TT;
        public double BB;
        public double B2;
        public double TB;
        public string NAME;
        public double SFY;
        public double SFZ;
        public double NLOBYT;
        public double NLOBYB;
        public double NLOBZ;

        public double[] GetFields()
        {
            // Fourteen values in declaration order, with only NAME left out.
            return new double[]
                {
                    GEONO, HZ, TY, BT, B1, TT, BB, B2, TB, SFY, SFZ, NLOBYT, NLOBYB, NLOBZ
                };
        }
    }
}
