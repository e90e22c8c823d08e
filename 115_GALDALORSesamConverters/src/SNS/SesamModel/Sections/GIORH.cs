/*
 * I-section whose top and bottom flanges are sized separately. The constructor maps the
 * descriptive arguments onto the short field names, GetFields emits them as a fixed-order double
 * array, and GetGbeamgCalculator wraps this instance in a GiorhGbeamgCalculator. GEONO is backed
 * by the private _geono field.
 */
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections.GbeamgCalculators;

namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections
{
    public class GIORH : ISectionProfileWithPhysicalProperties
    {
        private int _geono;
        public int GEONO { get { return _geono; } set { _geono = value; } }
        public double HZ;
        public double TY;
        public double BT;
        public double TT;
        public double BB;
        public double TB;
        public double SFY;
        public double SFZ;
        public double NLOBYT;
        public double NLOBYB;
        public double NLOBZ;
        public string NAME;

        public GIORH(int geono, double totalHeight, double webThickness, double topFlangeWidth, double topFlangeThickness,
                     double bottomFlangeWidth, double bottomFlangeThickness)
        {
            _geono = geono;
            HZ = totalHeight;
            TY = webThickness;
            BT = topFlangeWidth;
            TT = topFlangeThickness;
            BB = bottomFlangeWidth;
            TB = bottomFlangeThickness;
            // Shear factors start at 1 and the three NLOB values at 0. The parameterless
            // constructor leaves all of them at 0.
            SFY = 1;
            SFZ = 1;
            NLOBYT = 0;
            NLOBYB = 0;
            NLOBZ = 0;
        }

        [System.Obsolete("Please use the other cstr")]
        public GIORH() { }

        public double[] GetFields()
        {
            // Twelve values: GEONO first, then the dimensions in the constructor's argument order,
            // then SFY, SFZ, NLOBYT, NLOBYB and NLOBZ.
            return new double[]
                {
                    GEONO, HZ, TY, BT, TT, BB, TB, SFY, SFZ, NLOBYT, NLOBYB, NLOBZ
                };
        }

        public IGbeamgCalculator GetGbeamgCalculator()
        {
            return new GiorhGbeamgCalculator(this);
        }
    }
}
