/*
 * Holds a box section's dimensions and hands out a GboxGbeamgCalculator bound to this instance, so
 * the calculator sees whatever field values are set when it runs. GetFields flattens GEONO and the
 * dimensions into doubles in a fixed order.
 */
using System;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections.GbeamgCalculators;

namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections
{
    public class GBOX : ISectionProfileWithPhysicalProperties
    {
        public int GEONO { get; set; }
        public double HZ;
        public double TY;
        public double TB;
        public double TT;
        public double BY;
        public double SFY;
        public double SFZ;
        public double NLOBY;
        public double NLOBZ;
        public string NAME;

        public double[] GetFields()
        {
            // The order is HZ, TY, TB, TT, BY, which is not the constructor's argument order, and
            // GEONO is converted to double.
            return new double[]
                {
                    GEONO, HZ, TY, TB, TT, BY, SFY, SFZ, NLOBY, NLOBZ
                };
        }

        public IGbeamgCalculator GetGbeamgCalculator()
        {
            return new GboxGbeamgCalculator(this);
        }

        public GBOX(int geono, double totalHeight, double totalWidth, double verticalWallsThickness, double topThickness, double bottomThickness)
        {
            GEONO = geono;
            HZ = totalHeight;
            BY = totalWidth;
            TY = verticalWallsThickness;
            TB = bottomThickness;
            TT = topThickness;
            // Shear factors default to 1 and the NLOB values to 0.
            SFY = 1;
            SFZ = 1;
            NLOBY = 0;
            NLOBZ = 0;
        }

        [Obsolete("Please use the other cstr")]
        public GBOX() { }
    }
}
